/*
 * Holds an endpoint's address string, port number and raw byte payload as settable properties.
 */
using System;

namespace Alnonex.Service.H5Sdk
{
    public class h5Endpoint
    {
        private String ip;
        private UInt16 port;
        private Byte[] userdata;

        public string IP { get => ip; set => ip = value; }
        /// <summary>
        /// UInt16 limits ports to 0–65535.
        /// </summary>
        public ushort Port { get => port; set => port = value; }
        public byte[] UserData { get => userdata; set => userdata = value; }
    }
}
