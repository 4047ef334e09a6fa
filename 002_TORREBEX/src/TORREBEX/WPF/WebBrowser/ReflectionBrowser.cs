/*
 * Finds a CefSharp wrapper assembly in the directory named by the CefLibDir app setting, loads it
 * by reflection and creates its manager and browser objects by type name. CefManagerInit must run
 * first, because it sets the shared dllname and ably fields that CefBrowserInit reads. Both
 * methods log any exception and return null.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// 反射浏览器类
    /// </summary>
    internal static class ReflectionBrowser
    {
        /// <summary>
        /// Base name of the loaded assembly. It stays empty until CefManagerInit finds a file.
        /// </summary>
        private static string dllname = string.Empty;

        private static Assembly ably;

        /// <summary>
        /// 获取Cef浏览器管理对象
        /// </summary>
        /// <returns>返回浏览器管理对象</returns>
        public static object CefManagerInit()
        {
            object result = null;
            try
            {
                string cef_lib_dir = ConfigurationManager.AppSettings["CefLibDir"];
                string cef_lib_dir_full = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cef_lib_dir);
                if (!Directory.Exists(cef_lib_dir_full))
                    return null;
                DirectoryInfo CefSearchDir = new DirectoryInfo(cef_lib_dir_full);
                List<FileInfo> flist = CefSearchDir.GetFiles("TORREBEX.WPF.WebBrowser.CefSharp*").ToList();

                // Loops backwards so that removing an item does not shift the items still to be
                // checked.
                for (int i = flist.Count - 1; i >= 0; i--)
                {
                    if (flist[i].Extension.ToUpper() == ".C#UCF_TEMP")
                    {
                        flist.Remove(flist[i]);
                    }
                }

                // The first remaining match gives the base name, e.g.
                // TORREBEX.WPF.WebBrowser.CefSharp.pdb becomes TORREBEX.WPF.WebBrowser.CefSharp.
                // If nothing matches, the indexing throws and the method returns null.
                dllname = flist[0].Name.Replace(".dll","").Replace(".XML","").Replace(".pdb","");
                ably = Assembly.LoadFrom(cef_lib_dir_full + @"\" + dllname + ".dll");

                string managername = ToManagerName(dllname);
                result = ably.CreateInstance(managername);
            }

            catch (Exception ex)
            {
                BrowserLog.Exception(ex);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// 获取Cef浏览器视图
        /// </summary>
        /// <returns>返回浏览器视图对象</returns>
        public static object CefBrowserInit()
        {
            object result = null;
            try
            {
                string browsername = ToBrowserName(dllname);
                // If CefManagerInit has not loaded the assembly, ably is null, so this call throws
                // and null is returned.
                result = ably.CreateInstance(browsername);
            }
            catch (Exception ex)
            {
                BrowserLog.Exception(ex);
                result = null;
            }
            return result;
        }

        private static string ToManagerName(string _dllname)
        {
            // The type name is the assembly base name plus the class name, so the wrapper's
            // namespace must equal its file name.
            return _dllname + ".WebBrowserManager";
        }

        private static string ToBrowserName(string _dllname)
        {
            return _dllname + ".CefWebBrowser";
        }
    }
}
