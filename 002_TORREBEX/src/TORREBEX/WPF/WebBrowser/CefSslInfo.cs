/*
 * Holds the details of a certificate in two forms: raw serial number, DER and PEM bytes with a
 * validity window, or a .NET X509Certificate2 object alongside a CefSharp CertStatus. Every
 * property is a plain get/set over a private field that the debugger view hides, so callers may
 * fill any subset after construction.
 */
using System;
using System.Diagnostics;
using CefSharp;

using X509Cert2 = System.Security.Cryptography.X509Certificates.X509Certificate2;

namespace TORREBEX.WPF.WebBrowser
{
    public class CefSslInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _serialNumber;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _validStart;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _validExpiry;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _derEncoded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _pemEncoded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CertStatus _certStatus;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private X509Cert2 _x509Certificate;

        /// <summary>
        /// Fills the raw-byte form. The arrays are stored as given, not copied, so later changes
        /// made by the caller show through here.
        /// </summary>
        public CefSslInfo(byte[] _serialNumber, byte[] _derEncoded, byte[] _pemEncoded, DateTime? _validStart, DateTime? _validExpiry)
        {
            this.SerialNumber = _serialNumber;
            this.DerEncoded = _derEncoded;
            this.PemEncoded = _pemEncoded;
            // Either date may be null, and nothing here checks that the start comes before the
            // expiry.
            this.ValidStart = _validStart;
            this.ValidExpiry = _validExpiry;
        }

        /// <summary>
        /// Fills only the certificate object. CertStatus and the byte and date properties keep
        /// their default values (null, or the enum's default) until they are set.
        /// </summary>
        public CefSslInfo(object _certStatus, X509Cert2 _x509Certificate)
        {
            this.X509Certificate = _x509Certificate;
        }

        public byte[] SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public DateTime? ValidStart
        {
            get { return _validStart; }
            set { _validStart = value; }
        }

        public DateTime? ValidExpiry
        {
            get { return _validExpiry; }
            set { _validExpiry = value; }
        }

        public byte[] DerEncoded
        {
            get { return _derEncoded; }
            set { _derEncoded = value; }
        }

        public byte[] PemEncoded
        {
            get { return _pemEncoded; }
            set { _pemEncoded = value; }
        }

        public CertStatus CertStatus
        {
            get { return _certStatus; }
            set { _certStatus = value; }
        }

        public X509Cert2 X509Certificate
        {
            get { return _x509Certificate; }
            set { _x509Certificate = value; }
        }
    }
}
