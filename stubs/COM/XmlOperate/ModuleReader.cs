// Stand-in for the terminal's native module reader (DLLImport.CreateXmlReader over a module from
// XmlOperator.GetModuleInfoByPath): a plug-in reads the parameters the terminal configured for its
// module from there. This program has no terminal module configuration, so a module has no
// parameters and a reader bound to none gives no values.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace COM.XmlOperate
{
    public enum EnumXmlBindType { BindByPtr, BindByPath }

    /// <summary>A product in a module's settings.</summary>
    public class StockInfo
    {
        public int StockType { get; set; }
        public string StockCode { get; set; }
    }

    public class Module
    {
        public string Path { get; private set; }

        public static Module GetCurrentModule()
        {
            return new Module { Path = Assembly.GetCallingAssembly().Location };
        }
    }

    public class ModuleInfo
    {
        /// <summary>The configured parameter; none here (IntPtr.Zero).</summary>
        public IntPtr GetParamValue(string name)
        {
            return IntPtr.Zero;
        }
    }

    public interface IXmlReader
    {
        void BindData(IntPtr data, EnumXmlBindType type);
        IntPtr GetSubNodePtrByName(string name);
        T GetNodeValue<T>(IntPtr node, string name) where T : class;
    }

    public static class DLLImport
    {
        public static IXmlReader CreateXmlReader()
        {
            return new EmptyXmlReader();
        }

        private class EmptyXmlReader : IXmlReader
        {
            public void BindData(IntPtr data, EnumXmlBindType type) { }
            public IntPtr GetSubNodePtrByName(string name) { return IntPtr.Zero; }
            public T GetNodeValue<T>(IntPtr node, string name) where T : class { return null; }
        }
    }
}
