/*
 * Pairs an endpoint with an error number of type VelocimetryErrorNo, exposed as plain get/set
 * properties.
 */
using Alnonex.H5.SDK;

namespace Alnonex.Service.H5Sdk
{
    public class VelocityFailResult
    {
        private VelocimetryErrorNo errorNo;
        private h5Endpoint endpoint;

        public VelocimetryErrorNo errorNoData { get => errorNo; set => errorNo = value; }
        public h5Endpoint endpointData { get => endpoint; set => endpoint = value; }
    }
}
