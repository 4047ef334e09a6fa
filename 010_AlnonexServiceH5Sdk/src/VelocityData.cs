/*
 * Collects per-endpoint outcomes into separate success and failure lists, alongside a boolean
 * flag.
 */
using System;
using System.Collections.Generic;
using Alnonex.H5.SDK;

namespace Alnonex.Service.H5Sdk
{
    public class VelocityData
    {
        public Boolean velocityflag;
        public List<VelocitySucedResult> SucceedData;
        public List<VelocityFailResult> FailData;
        /// <summary>
        /// Both lists start empty rather than null; velocityflag stays false until set.
        /// </summary>
        public VelocityData()
        {
            SucceedData = new List<VelocitySucedResult>();
            FailData = new List<VelocityFailResult>();
        }
    }
}
