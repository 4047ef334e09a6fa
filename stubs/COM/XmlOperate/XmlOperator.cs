// Stand-in for the terminal's module and layout lookup (COM.XmlOperate.XmlOperator): a module's
// info by its path (with no parameters: this program has no terminal module configuration, see
// ModuleReader.cs) and the layout in use, which 013's statement window asks for.
namespace COM.XmlOperate
{
    public static partial class XmlOperator
    {
        public static ModuleInfo GetModuleInfoByPath(string path)
        {
            return new ModuleInfo();
        }

        public static ConfigEntity GetLayout()
        {
            return new ConfigEntity();
        }
    }
}
