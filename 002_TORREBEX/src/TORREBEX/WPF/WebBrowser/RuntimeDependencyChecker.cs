/*
 * Checks that a Visual C++ runtime is installed by reading the registry, and throws
 * RuntimeDependencyException when it is not. CheckRuntimeDependency builds a key from three parts:
 * a Visual Studio root chosen by operating-system bitness, a version number chosen by runtime
 * type, and an x86 or x64 suffix chosen by process bitness. The Installed value under that key
 * must read as 1. A missing key, a missing value, a non-numeric value or any read error all count
 * as absent.
 */
using System;

using Microsoft.Win32;

namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// 实现依赖环境检测的工具类
    /// </summary>
    public sealed class RuntimeDependencyChecker
    {
        /// <summary>
        /// 32位时visual studio的注册表根路径 2015/2017/2019 
        /// </summary>
        public const string Win32RootRegisterPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\VisualStudio\";

        /// <summary>
        /// 64位时visual studio的注册表根路径 2015/2017/2019 
        /// </summary>
        public const string Win64RootRegisterPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\VisualStudio\";

        /// <summary>
        /// 检测相关依赖是否完整
        /// </summary>
        /// <param name="runtimeType"></param>
        /// <exception cref="RuntimeDependencyException">缺少指定版本的运行时库</exception>
        public static void CheckRuntimeDependency(RuntimeType runtimeType)
        {
            /*
             * 不进行 ARM 架构的检测（Store App版本）
             * */
            string arcTail;
            // Process bitness picks the runtime flavour that is needed, so a 32-bit process on
            // 64-bit Windows checks x86.
            if (Environment.Is64BitProcess)
            {
                arcTail = "x64";
            }
            else
            {
                arcTail = "x86";
            }
            string sysHead;
            // The root follows the OS: a 64-bit OS keeps the runtimes' entries under WOW6432Node,
            // a 32-bit OS has no such node.
            if (Environment.Is64BitOperatingSystem)
            {
                sysHead = Win32RootRegisterPath;
            }
            else
            {
                sysHead = Win64RootRegisterPath;
            }

            string runtimeIdentifier;
            switch (runtimeType)
            {
                // VC2015 and VC2019 share 14.0, and any other value falls back to it as well. For
                // example, VC2013 in a 64-bit process on 64-bit Windows yields
                // HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\VisualStudio\12.0\VC\Runtimes\x64.
                case RuntimeType.VC2010:
                    runtimeIdentifier = "10.0"; break;
                case RuntimeType.VC2012:
                    runtimeIdentifier = "11.0"; break;
                case RuntimeType.VC2013:
                    runtimeIdentifier = "12.0"; break;
                case RuntimeType.VC2015:
                case RuntimeType.VC2019:
                    runtimeIdentifier = "14.0"; break;
                default:
                    runtimeIdentifier = "14.0"; break;
            }
            //拼接成注册表检测路径
            string checkedRegKey = sysHead + runtimeIdentifier + @"\VC\Runtimes\" + arcTail;
            //验证获取值是否为1
            bool ok;
            try
            {
                // Registry.GetValue returns null when the key does not exist, and the default 0
                // when the key exists without an Installed value, so both cases end as not
                // installed.
                var tmp = Registry.GetValue(checkedRegKey, "Installed", 0);
                if (tmp == null)
                {
                    ok = false;
                }
                else
                {
                    // A DWORD value converts directly. A string that is not a number throws, and
                    // the catch below treats that as not installed.
                    int installValue = Convert.ToInt32(tmp);
                    ok = installValue == 1;
                }
            }
            catch
            {
                ok = false;
            }
            if (!ok)
            {
                // Thrown outside the try block so that the catch-all above cannot swallow it.
                throw new RuntimeDependencyException(checkedRegKey, runtimeType);
            }
        }
    }

    /// <summary>
    /// 指定缺失依赖的异常
    /// </summary>
    public class RuntimeDependencyException : Exception
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly string _checkedKey;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly RuntimeType _runtimeType;

        public RuntimeDependencyException(string checkedKey, RuntimeType runtimeType)
        {
            this._checkedKey = checkedKey;
            this._runtimeType = runtimeType;
        }

        /// <summary>
        /// 被检测的注册表项
        /// </summary>
        public string CheckedKey { get { return _checkedKey; } }


        /// <summary>
        /// 错误相关的类型
        /// </summary>
        public RuntimeType RuntimeType { get { return _runtimeType; } }

        /// <summary>
        /// 获取异常消息
        /// </summary>
        public override string Message
        {
            get
            {
                // The message names the enum value, for example VC2013, rather than the registry
                // path, which CheckedKey holds.
                return string.Format("VC / VS RuntimeEnvironment (version:  {0}) loss.",this.RuntimeType);
            }
        }
    }
}
