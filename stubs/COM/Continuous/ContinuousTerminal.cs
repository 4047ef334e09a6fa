// Stand-ins for the trading terminal's pieces the continuous panel (012 ContinuousMain) uses:
// menu keys and client settings (CONSTANT, APPCONTROL), the terminal's event bus (MainEvent; the
// host subscribes to it), the refresh worker thread, background work, export files, the main
// window, tree look-ups, the revoke-refresh contract and the export helpers of IExport2File.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using COM.Layout;

namespace COM.Model
{
    /// <summary>Menu keys of the continuous panel (a plug-in page is found under its key) and terminal settings.</summary>
    public static class CONSTANT
    {
        public const string MENU_TRADE_NAME = "TRADE";
        public const string MENU_KEY_BUY = "BUY";
        public const string MENU_KEY_SELL = "SELL";
        public const string MENU_KEY_REVOKE = "REVOKE";
        public const string MENU_KEY_ASSET = "ASSET";
        public const string MENU_KEY_HOLD = "HOLD";
        public const string MENU_KEY_ORDER = "UNMATCH";
        public const string MENU_KEY_DEAL = "FLOWWATER";
        public const string MENU_KEY_PRODUCTINFO = "NOTICE";
        public const string MENU_KEY_SUMMARYDEAL = "PRODUCTINFO";
        public const string MENU_KEY_DETAILCHNAGE = "OUTOFASSET";
        public const string MENU_KEY_REVOKEBUY = "REVOKEBUY";
        public const string MENU_KEY_REVOKESELECT = "REVOKESELECT";

        /// <summary>The terminal's background refresh thread is off here (the host refreshes on its events).</summary>
        public static bool isNeedWorkerThread = false;
        public static int workerThreadInterval = 5000;
        public const string BAK_FILE_EXT = ".bak";
    }

    public static class APPCONTROL
    {
        public static class CLIENTINFO
        {
            /// <summary>Menu key the panel opens first (empty: buy).</summary>
            public static string KEY_MENU_TO_OPEN;
        }
    }

    /// <summary>Timer raising the terminal's data refresh every interval.</summary>
    public class WorkerThread
    {
        public static WorkerThread Instance { get; } = new WorkerThread();
        private Timer timer;

        public void Start(int interval)
        {
            Stop();
            timer = new Timer(_ => COM.EventBus.MainEvent.InvokeMainDataRefresh(), null, interval, interval);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    public static class GeneralWorker
    {
        /// <summary>Runs the work (on a worker thread when async); onError when it throws, else onDone.</summary>
        public static void ExcuteWork(Action work, Action onError, Action onDone, bool async)
        {
            Action run = () =>
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                    onError?.Invoke();
                    return;
                }
                onDone?.Invoke();
            };
            if (async)
                Task.Run(run);
            else
                run();
        }
    }

    public static class FileOperation
    {
        /// <summary>Appends the text as a line (GBK); an empty text creates or empties the file.</summary>
        public static void WriteToFile(string text, string path)
        {
            Encoding gbk = Encoding.GetEncoding("GBK");
            if (string.IsNullOrEmpty(text))
                File.WriteAllText(path, string.Empty, gbk);
            else
                File.AppendAllText(path, text + Environment.NewLine, gbk);
        }

        /// <summary>Writes the GBK file's text to the target as UTF-8; false when the source is empty.</summary>
        public static bool ConvertGBKToUTF8(string source, string target)
        {
            string text = File.ReadAllText(source, Encoding.GetEncoding("GBK"));
            File.WriteAllText(target, text, Encoding.UTF8);
            return text.Length > 0;
        }

        public static void File_Show(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }
    }

    public class MSFolderManager
    {
        public static MSFolderManager Instance { get; } = new MSFolderManager();

        public string LatestBakFile { get; set; }

        public void clearBakFile(string path)
        {
            FileOperation.DeleteFile(path);
        }
    }

    public static class MainWindow
    {
        public static Window GetInstance()
        {
            return Application.Current?.MainWindow;
        }
    }
}

namespace COM.EventBus
{
    /// <summary>The terminal's event bus: a panel raises these, the host (and pages) subscribe.</summary>
    public static class MainEvent
    {
        public delegate void delegateVoidVoid();

        public static event delegateVoidVoid InvokeRefreshTradeMenu;
        public static event delegateVoidVoid InvokeRefresh;
        public static event Action Minimize, MainDataRefresh, ContinuousRefresh, DataRefresh, UnLock;
        public static event Action<string> RevokeTypeChange;

        public static void InvokeMinimize() { Minimize?.Invoke(); }
        public static void InvokeMainDataRefresh() { MainDataRefresh?.Invoke(); }
        public static void InvokeContinuousRefresh() { ContinuousRefresh?.Invoke(); }
        public static void InvokeDataRefresh() { DataRefresh?.Invoke(); }
        public static void InvokeUnLock() { UnLock?.Invoke(); }
        /// <summary>Opens the terminal's trade frame (this host has none).</summary>
        public static void InvokeTradeFrameOpen(string frame) { }
        public static void InvokeRevokeTypeChange(string menuId) { RevokeTypeChange?.Invoke(menuId); }
    }
}

namespace COM.Controls
{
    public static class WpfHelper
    {
        /// <summary>The named element under the parent (logical tree), or null.</summary>
        public static T FindChild<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            return LogicalTreeHelper.FindLogicalNode(parent, name) as T;
        }
    }

    public static class XamlTreeOperation
    {
        /// <summary>The value under the alias in the client settings (LayoutOperation.ClientResource.GetResourceValue("")).</summary>
        public static object GetObjByAlias(object resource, string alias)
        {
            var values = resource as System.Collections.Generic.IDictionary<string, object>;
            return values != null && values.TryGetValue(alias, out object value) ? value : null;
        }
    }
}

namespace COM.Interface
{
    /// <summary>A panel that refreshes its funds after a cancel.</summary>
    public interface IContinuousRevokeRefresh
    {
        void RefreshAfterRevoke();
    }

    /// <summary>The export steps the host runs on an exporting page: target file, title row, rows.</summary>
    public static class Export2FileExtensions
    {
        public static string GetFilePath(this IExport2File exporter)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = "Excel|*.xls;*.csv|*.*|*.*" };
            return dialog.ShowDialog() == true ? dialog.FileName : string.Empty;
        }

        public static string GetTitle(this IExport2File exporter)
        {
            return string.Empty;
        }

        public static void GetDataByExport(this IExport2File exporter, string time, string file)
        {
            string result;
            if (!exporter.Export2Excel(file, out result))
                throw new IOException(result);
        }
    }
}
