/*
 * Wires the sell page to its view model in both directions. Control edits push code and amount
 * into vm, and vm PropertyChanged events are copied back to the controls on the dispatcher. Init
 * must run before the page loads, because it sets the shared instance and hooks Loaded to call
 * vm.RtTrigger. Each direction compares values before it writes, so an update echoed back from the
 * other side stops there instead of looping.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Privirio.Continuous.T2;
using Privirio.Continuous.VMBase;

namespace Privirio.Continuous.Sell
{
    /// <summary>
    /// 卖出页与其视图模型的连接: 代码、价格、数量进视图模型; 数量、可委托量、资金与应答回到页面
    /// </summary>
    public partial class PgSell
    {
        private void Init()
        {
            instance = this;
            vm.TabPriceType = TabID.STW_ContinuousEntrust;
            vm.TabSelectedID = TabID.query;
            if (!string.IsNullOrEmpty(T2Service.Account))
            {
                cmbAccount.Items.Add(T2Service.Account);
                cmbAccount.SelectedIndex = 0;
            }
            cmbStockCode.TextChanged += (s, e) => vm.StockCode = cmbStockCode.Text.Trim();
            numUPDAmount.ValueChanged += (s, e) =>
            {
                // A null numeric value counts as 0. The comparison keeps a change that came from
                // the view model from being written back to it again.
                if (vm.Amount != (numUPDAmount.Value ?? 0))
                {
                    vm.Amount = numUPDAmount.Value ?? 0;
                }
            };
            vm.PropertyChanged += OnVmChanged;
            // Fund updates may arrive off the UI thread, so the balance text is set through
            // Dispatcher.BeginInvoke with two decimals. For example, 1234.5 shows as 1,234.50
            // under a culture that groups with commas.
            vm.FundInfoUpdated += (s, e) => Dispatcher.BeginInvoke(new Action(() => tblkExpandableFund.Text = e.NewBalance.ToString("N2")));
            Loaded += (s, e) => vm.RtTrigger();
        }

        private void OnVmChanged(object sender, PropertyChangedEventArgs e)
        {
            // The switch runs later on the UI thread, so it reads the vm value current at that
            // time, not at the moment the event was raised.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.PropertyName)
                {
                    case "Amount":
                        if (numUPDAmount.Value != vm.Amount)
                        {
                            numUPDAmount.Value = vm.Amount;
                        }
                        break;
                    case "MaxBuySellCounts":
                        tblkReportableQuantity.Text = vm.MaxBuySellCounts.ToString();
                        break;
                    case "StockCode":
                        if (cmbStockCode.Text.Trim() != vm.StockCode)
                        {
                            cmbStockCode.Text = vm.StockCode;
                        }
                        break;
                }
            }));
        }
    }
}
