/*
 * Drives a page that lists hold records for a chosen product code, lets the user tick rows one by
 * one or in bulk, and submits the ticked rows as a single request. The view model's EntryList is
 * the shared state: querying fills it, each row's isChecked marks it for submission, and a
 * successful submission clears it. Before submitting, the code checks that all ticked rows share
 * one non-null cogntype and asks for confirmation. It then sends the same package to two trade
 * services in turn, stopping at the first failure. Each tick change, single or bulk, recomputes
 * the holdamount sum over ticked grid rows.
 */
using HSCFCom = TORREBEX.Communication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;
using COM.Model;
using Privirio.Continuous.T2.Com.ComModel;
using System.Data;
using Privirio.Continuous.T2.Com.ComBusmanage;
using Privirio.Continuous.T2.Com.ComEnum;
using Privirio.Continuous.Query;

namespace Privirio.Continuous.Query
{
    /// <summary>
    /// 冻结支解
    /// </summary>
    public partial class SupportApply : Page
    {
        #region Property
        /// <summary>
        /// Set as the page's DataContext; EntryList holds the rows that querying loads and
        /// submission reads.
        /// </summary>
        private HoldDetailViewModel vm = new HoldDetailViewModel();
        /// <summary>
        /// Re-entry guard: while true, the row Checked and Unchecked handlers return at once, so
        /// events raised during HandleItemCheckChanged are not handled again.
        /// </summary>
        private bool _isHandlingCheck = false;
        #endregion

        #region Method

        public SupportApply()
        {
            InitializeComponent();
            this.DataContext = this.vm;
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void btnReceiptQuery_Click(object sender, RoutedEventArgs e)
        {
            // A product code is required; the selected item's ToString value is what gets passed
            // to the lookup.
            if (this.cmbProdCode.SelectedItem == null || String.IsNullOrEmpty(this.cmbProdCode.SelectedItem.ToString()))
            {
                HSPublicFunction.ShowInformation("请选择查询条件:产品代码");
                return;
            }

            List<HoldDetailModel> model = ComFunc.GetSupportApplyInfo(this.cmbProdCode.SelectedItem.ToString());
            // Replaces the whole list rather than merging into it.
            this.vm.EntryList = model;
        }

        /// <summary>
        /// 支取申请
        /// </summary>
        private void btnSupportRevoke_Click(object sender, RoutedEventArgs e)
        {
            // A null EntryList, as before any query or after a successful submission, is treated
            // as empty.
            var selectedList = (this.vm.EntryList ?? new List<HoldDetailModel>()).Where(x => x.isChecked).ToList();
            if (!selectedList.Any())
            {
                HSPublicFunction.ShowInformation("请至少选择一个冻结记录。");
                return;
            }

            // Only the first row is tested for null here; a later null row fails the next check
            // instead, e.g. cogntypes 1, 1, null give the conflict message.
            int? firstCogntype = selectedList.First().cogntype;
            if (firstCogntype == null)
            {
                HSPublicFunction.ShowInformation("存在业务方式未配置的记录（cogntype为空），请先配置。");
                return;
            }

            bool allSameCogntype = selectedList.All(x => x.cogntype == firstCogntype);
            if (!allSameCogntype)
            {
                HSPublicFunction.ShowInformation("存在多个业务方式相互冲突，请保证一致后再继续。");
                return;
            }

            QueryDialog queryDialog = new QueryDialog("", "是否确认处理冻结支解申请？");
            if (queryDialog.ShowDialog() != true)
            {
                return;
            }

            HSCFCom.SendPackage send = new HSCFCom.SendPackage();
            send.Type = (long)COM.Func.PackageType.Message;
            send.MessageSubType = 1;
            // The one package built from all ticked rows is sent to both services below.
            send.AddStruct("INRPINFO", 0, ComFunc.SetBusiSubIndexStruct(selectedList));

            // The value was checked non-null above, so the explicit cast from int? does not throw;
            // it selects the inner trade type for the second call.
            COM.XmlOperate.enumBizType enumBizType = (COM.XmlOperate.enumBizType)firstCogntype;

            HSCFCom.SendPackage receive1 = new HSCFCom.SendPackage();
            // First call; if it fails, the second call is never made.
            int iResult1 = TeamWorkAPI.getInstance().PerformeTradeEx((int)COM.MessageType.TMMessageTypeTradeInnerB, (int)COM.Func.ServiceName.Topublicservice, (int)COM.TradeType.DealCuzstoCnclaim, ref send, ref receive1);
            if (!CreditParseModel.bCommSucc(iResult1, receive1, "调用核心交易服务失败"))
            {
                return;
            }

            HSCFCom.SendPackage receive2 = new HSCFCom.SendPackage();
            int iResult2 = TeamWorkAPI.getInstance().PerformeTradeEx((int)COM.MessageType.TMMessageTypeTradeInnerB, (int)COM.Func.ServiceName.Innerservice, (int)ComFunc.GetInnerTradetype(enumBizType), ref send, ref receive2);
            if (!CreditParseModel.bCommSucc(iResult2, receive2, "调用内部交易服务失败"))
            {
                return;
            }

            HSPublicFunction.ShowInformation("支取成功");
            // Clearing the list means a new query is needed before another submission.
            this.vm.EntryList = null;
        }
        #endregion

        #region========单个按钮选中释放===== 

        private void chkRow_Checked(object sender, RoutedEventArgs e)
        {
            if (_isHandlingCheck) return;
            if ((sender as CheckBox)?.DataContext is HoldDetailModel item)
            {
                _isHandlingCheck = true;
                HandleItemCheckChanged(item, isChecked: true);
                _isHandlingCheck = false;
            }
        }

        private void chkRow_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_isHandlingCheck) return;
            if ((sender as CheckBox)?.DataContext is HoldDetailModel item)
            {
                _isHandlingCheck = true;
                HandleItemCheckChanged(item, isChecked: false);
                _isHandlingCheck = false;
            }
        }

        /// <summary>
        /// 单个选中释放，及判断统计金额
        /// </summary>
        private void HandleItemCheckChanged(HoldDetailModel item, bool isChecked)
        {
            // Writes the tick into the row model, which both the amount sum and submission read.
            item.isChecked = isChecked;
            UpdateSelectedHoldAmountSum();
        }
        #endregion

        #region 按产品代码全选
        private void btnSelectAllByProdCode_Click(object sender, RoutedEventArgs e)
        {
            // 获取当前筛选下的第一个产品代码作为默认值
            var firstProdCode = dgHoldSupport.Items.Cast<HoldDetailModel>()
                .Select(x => x.prodcode)
                .Distinct()
                .FirstOrDefault();

            // The prompt is prefilled with the first distinct product code among the grid's
            // current items, or null when the grid is empty.
            string selectedProdCode = HsPromptDialog.PromptSimple(
                title: "输入产品代码",
                message: "请输入要全选的产品代码：",
                defaultValue: firstProdCode,
                owner: Application.Current.MainWindow
            );

            if (string.IsNullOrWhiteSpace(selectedProdCode))
            {
                MessageBox.Show("未输入产品代码或已取消操作。", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Matching uses exact string equality, and only rows with importflag 1 and
            // freezeunfrozenchildstatus 2 qualify, so a code whose rows all fail these filters
            // still reports not found.
            var targetItems = dgHoldSupport.Items.Cast<HoldDetailModel>()
                .Where(x => x.prodcode == selectedProdCode)
                .Where(x => x.importflag == 1) //导入件
                .Where(x => x.freezeunfrozenchildstatus == 2)
                .ToList();

            if (!targetItems.Any())
            {
                MessageBox.Show($"未找到产品代码为 {selectedProdCode} 的记录。", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Only sets ticks; rows already ticked under other product codes stay ticked.
            foreach (var item in targetItems)
            {
                item.isChecked = true;
            }
            UpdateSelectedHoldAmountSum();
        }
        #endregion

        #region 当前勾选的项的HoldAmount总和
        /// <summary>
        /// 当前勾选的项的HoldAmount总和
        /// </summary>
        private void UpdateSelectedHoldAmountSum()
        {
            // Sums holdamount over ticked rows among the grid's items; with nothing ticked, Sum
            // returns 0.
            decimal total = dgHoldSupport.Items
            .Cast<HoldDetailModel>()
            .Where(x => x.isChecked)
            .Sum(x => x.holdamount);

        }
        #endregion
    }
}
