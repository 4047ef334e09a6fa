/*
 * Runs a dialog in which the user picks column headers and adds them to the view model's list of
 * shown columns. The QuotaSetViewModel passed in becomes the DataContext, and the handlers read
 * and change its collections directly. The combo box sets allColName to either the basic or the
 * extended header pool. Both add buttons put the chosen headers into showColName, remove them from
 * the pool their column belongs to, and close the window, while cancel only closes it.
 */
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// QuotaSelect.xaml 的交互逻辑
    /// </summary>
    public partial class QuotaSelect : HsWindow
    {
        public QuotaSelect(QuotaSetViewModel quotaSetWM)
        {
            InitializeComponent();
            // Stored only as DataContext; the getter casts it back, so a DataContext that is not a
            // QuotaSetViewModel makes QuotaSetWM null for every handler.
            this.QuotaSetWM = quotaSetWM;
        }
        public QuotaSetViewModel QuotaSetWM
        {
            get
            {
                return DataContext as QuotaSetViewModel;
            }
            set { DataContext = value; }
        }

        #region 事件

        private void cla_ComboxSelect_Changed(object sender, SelectionChangedEventArgs e)
        {

            string a = (sender as HsComboBox).SelectedItem.ToString();
            // allColName is assigned the pool collection itself, not a copy, so later removals
            // from BasicColumns or ExtendColumns also change allColName; a selection matching
            // neither name leaves it unchanged.
            if (a.Equals(COM.XmlOperate.XmlGrobal.GB_MarQuotField["基础列"]))
            {
                this.QuotaSetWM.allColName = this.QuotaSetWM.BasicColumns;
                return;
            }

            if (a.Equals(COM.XmlOperate.XmlGrobal.GB_MarQuotField["附加列"]))
            {
                this.QuotaSetWM.allColName = this.QuotaSetWM.ExtendColumns;
                return;
            }
        }

        private void Btn_Add_Click(object sender, RoutedEventArgs e)
        {
            if (lb_allOption.SelectedItem == null)
            {
                return;
            }
            if (lb_allOption.SelectedItems.Count < 1)
                return;
            // Selected headers are copied first so the loop below does not walk SelectedItems
            // while the pool collections are being changed.
            List<string> temp = new List<string>();
            foreach (var item in this.lb_allOption.SelectedItems)
            {
                string item_cur = item.ToString();
                temp.Add(item_cur);
            }

            foreach (var item in temp)
            {
                // Headers already shown are skipped, so showColName never gets a duplicate from
                // this handler.
                if (!this.QuotaSetWM.showColName.Contains(item))
                {
                    this.QuotaSetWM.showColName.Add(item);
                    // The column's Basic flag, found by matching header text, decides which pool
                    // loses the header.
                    if (this.QuotaSetWM.stockColumn.LstCols.FirstOrDefault(q => q.Header == item).Basic)
                    {
                        if (this.QuotaSetWM.BasicColumns.Contains(item))
                        {
                            this.QuotaSetWM.BasicColumns.Remove(item);
                        }
                    }
                    else
                    {
                        if (this.QuotaSetWM.ExtendColumns.Contains(item))
                        {
                            this.QuotaSetWM.ExtendColumns.Remove(item);
                        }
                    }
                }
            }
            this.Close();
        }
        private void Btn_All_Add_Click(object sender, RoutedEventArgs e)
        {
            // A copy is needed because allColName may be the same object as BasicColumns or
            // ExtendColumns, and removing from a collection during its own foreach would throw.
            ObservableCollection<string> temp = new ObservableCollection<string>(this.QuotaSetWM.allColName);
            foreach (var item in temp)
            {
                if (!this.QuotaSetWM.showColName.Contains(item))
                {
                    this.QuotaSetWM.showColName.Add(item);
                    if (this.QuotaSetWM.stockColumn.LstCols.FirstOrDefault(q => q.Header == item).Basic)
                    {
                        if (this.QuotaSetWM.BasicColumns.Contains(item))
                        {
                            this.QuotaSetWM.BasicColumns.Remove(item);
                        }
                    }
                    else
                    {
                        if (this.QuotaSetWM.ExtendColumns.Contains(item))
                        {
                            this.QuotaSetWM.ExtendColumns.Remove(item);
                        }
                    }
                }
            }
            this.Close();

        }
        /// <summary>
        /// Closes without touching the view model.
        /// </summary>
        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

    }
}
