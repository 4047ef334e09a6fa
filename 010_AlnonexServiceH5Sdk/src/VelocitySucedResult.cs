/*
 * Pairs an endpoint with an integer delay value, exposed as plain get/set properties.
 */
using Alnonex.H5.SDK;

namespace Alnonex.Service.H5Sdk
{
    public class VelocitySucedResult
    {
        private int delayTime;
        private h5Endpoint endpoint;

        public int delayload { get => delayTime; set => delayTime = value; }
        public h5Endpoint endpointData { get => endpoint; set => endpoint = value; }
    }
}
