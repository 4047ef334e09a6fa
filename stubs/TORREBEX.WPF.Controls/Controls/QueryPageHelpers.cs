// Stand-ins for the platform's page helpers 016's today's-deal page calls (TORREBEX.WPF.Controls):
// Toast (busy and short messages; here the status goes to the platform log and a message box),
// CommonAttachedPro (read-only grid, rows built off the UI thread and then shown) and CreateCol
// (the width of a range of a grid's columns).
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Core;

namespace TORREBEX.WPF.Controls
{
    public static partial class Toast
    {
        public static void ShowBusyMessage()
        {
            UcfContext.LogInfo("查询中…");
        }

        public static void CloseBusyMessage()
        {
        }

        public static void Show(string message)
        {
            Show(message, "系统提示", 0);
        }

        public static void Show(string message, string caption, int level)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(message, caption)));
        }
    }

    public static partial class CommonAttachedPro
    {
        public static void SetCanGridColumEditable(DataGrid grid, bool editable)
        {
            grid.IsReadOnly = !editable;
        }

        /// <summary>The rows are built on a worker thread, then shown and handed to done on the grid's thread.</summary>
        public static void SetDataGridAsyncItemSource<T>(DataGrid grid, Func<T> build, Action<Task<T>> done)
        {
            Task.Run(build).ContinueWith(t =>
            {
                if (t.Status == TaskStatus.RanToCompletion)
                    grid.ItemsSource = t.Result as System.Collections.IEnumerable;
                done(t);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /// <summary>A range of a grid's columns.</summary>
    public partial class CreateCol
    {
        private readonly DataGrid grid;
        private int end;

        private CreateCol(DataGrid grid)
        {
            this.grid = grid;
        }

        public static CreateCol First(ref HsDataGrid grid)
        {
            return new CreateCol(grid);
        }

        public CreateCol End(int index)
        {
            end = index;
            return this;
        }

        /// <summary>The mean shown width of the columns up to End (0 when the grid has none).</summary>
        public double GetColWidth()
        {
            var cols = grid.Columns.Take(end + 1).ToList();
            return cols.Count == 0 ? 0 : cols.Average(c => c.ActualWidth);
        }
    }
}
