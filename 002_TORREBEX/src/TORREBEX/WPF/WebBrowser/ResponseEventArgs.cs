/*
 * Holds read-only event data for a response: a status code and status text plus a CefSharp error
 * code, all set once by the constructor through readonly fields and exposed through getters only.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;

using CefSharp;
using CefSharp.Wpf;

namespace TORREBEX.WPF.WebBrowser
{
    public class ResponseEventArgs : EventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int _responseStatusCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string _responseStatusText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CefErrorCode _cefErrorCode;

        public int ResponseStatusCode
        {
            get { return _responseStatusCode; }
        }

        public string ResponseStatusText
        {
            get { return _responseStatusText; }
        }

        public CefErrorCode CefErrorCode
        {
            get { return _cefErrorCode; }
        }

        /// <summary>
        /// The parameters come in the order text, code, error, which differs from the property
        /// order, so callers must pass the status text first.
        /// </summary>
        public ResponseEventArgs(string text, int code, CefErrorCode _cefErrorCode)
        {
            this._responseStatusCode = code;
            this._responseStatusText = text;
            this._cefErrorCode = _cefErrorCode;
        }
    }
}
