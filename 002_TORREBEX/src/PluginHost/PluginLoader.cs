/*
 * Finds a plugin assembly in a folder below the application base directory, loads it and creates
 * objects from it by reflection. The folder comes from an app setting whose key is read from
 * ResourceStrings. LoadPluginAssembly must run first, because it fills the static path and
 * assembly fields that CreateBrowserInstance reads. Type names are the file name without extension
 * plus ".Browser" or ".NativeBrowser".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PluginHost
{
    internal static class PluginLoader
    {
        /// <summary>
        /// Stays empty until LoadPluginAssembly picks a file.
        /// </summary>
        private static string pluginPath = string.Empty;
        /// <summary>
        /// Stays null until a load succeeds; calling CreateBrowserInstance before then throws
        /// inside its try, so it logs the error and returns null.
        /// </summary>
        private static Assembly pluginAssembly;

        public static object LoadPluginAssembly()
        {
            object instance = null;

            try
            {
                string folderSetting = System.Configuration.ConfigurationManager.AppSettings[Resources2.ResourceStrings.GetFirstMessage()];

                string folder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folderSetting);

                if (!Directory.Exists(folder))
                {
                    TORREBEX.WPF.WebBrowser.BrowserLog.Error("Directory does not exist: " + folder + ".");
                    return null;
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(folder);

                // The search pattern also comes from ResourceStrings.
                List<FileInfo> list = directoryInfo.GetFiles(Resources2.ResourceStrings.GetSecondMessage()).ToList<FileInfo>();

                // The loop runs backward, so removing an entry never shifts indices it has not
                // visited yet.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i].Extension.ToUpper() == ".XML")
                    {
                        list.Remove(list[i]);
                    }
                }

                if (list.Count == 0)
                {
                    throw new FileNotFoundException("There are no DLL files in " + folder + ".");
                }

                // Only the first remaining file is loaded, in the order GetFiles returns.
                pluginPath = list.FirstOrDefault<FileInfo>().FullName;

                pluginAssembly = Assembly.LoadFrom(pluginPath);

                // For example, a file named "Foo.dll" gives "Foo.Browser".
                string name = GetDefaultTypeName(Path.GetFileNameWithoutExtension(pluginPath));

                // Use the assembly to create an instance of the class
                instance = pluginAssembly.CreateInstance(name);
                // Assembly.CreateInstance returns null when no type has that name, so the method
                // can return null without throwing.
                TORREBEX.WPF.WebBrowser.BrowserLog.Error(string.Format("DynamicLibLoader[{0}]", instance));
            }
            catch (Exception ex)
            {
                TORREBEX.WPF.WebBrowser.BrowserLog.Exception(ex);

                instance = null;
                // Errors are rethrown after logging, whereas a missing folder returns null.
                throw;
            }

            return instance;
        }

        public static object CreateBrowserInstance(TORREBEX.WPF.WebBrowser.BrowserType browserType)
        {
            object browser;

            try
            {
                string typename = GetBrowserTypeName(Path.GetFileNameWithoutExtension(pluginPath), browserType);

                // Any requested type the assembly lacks falls back to the Chromium type name.
                if (!pluginAssembly.GetTypes().Any(x => x.FullName == typename))
                {
                    // Browser not found in assembly so revert to chromium browser
                    typename = GetBrowserTypeName(Path.GetFileNameWithoutExtension(pluginPath), TORREBEX.WPF.WebBrowser.BrowserType.Chromium);
                }

                browser = pluginAssembly.CreateInstance(typename);
            }
            catch (Exception ex)
            {
                // Errors here are logged and swallowed, so the caller gets null.
                TORREBEX.WPF.WebBrowser.BrowserLog.Exception(ex);
                browser = null;
            }

            return browser;
        }

        private static string GetDefaultTypeName(string assemblyName)
        {
            return assemblyName + ".Browser"; // Typename of WebBrowser
        }

        private static string GetBrowserTypeName(string assemblyName, TORREBEX.WPF.WebBrowser.BrowserType browserType)
        {
            switch (browserType)
            {
                case TORREBEX.WPF.WebBrowser.BrowserType.Chromium:
                    return assemblyName + ".Browser"; // Typename of Chromium

                case TORREBEX.WPF.WebBrowser.BrowserType.NativeChromium:
                    return assemblyName + ".NativeBrowser"; // Typename of NativeChromium
            }

            // Other browser types also map to ".Browser".
            return assemblyName + ".Browser";
        }
    }
}
