/*
 * Runs the delivery request for a selected spot-sale holding. It checks the entered quantity
 * against delivery rules and, when the user confirms, hands the request to DealDelivery. InitInfo
 * uses CheckT2Online to pick one of two back-end paths and stores the result in IsKeepAccount.
 * SubmitDelivery then calls GetDeliveryGoodsInfo, which loads the delivery unit, and
 * GetDeliveryAmount, which reloads the unit and step, sets CanUseAmount, asks for confirmation and
 * validates SpotAmount. CallbackAmount fills DeliveryAddr and CanUseAmount from the storehouse
 * rows that come back. Most of the remaining interface members return fixed values or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using COM.Interface;
using COM.Interface.TradeSP;
using COM.Model;
using COM.XmlOperate;
using DB.Database;
using Privirio.SpotSale.Pickup;
using Privirio.SpotSale.ViewModelBase;
using Privirio.Trade.HangCtrl;
using Privirio.Trade.Query.Common;
using Privirio.Trade.Query.Model;
using TORREBEX.Communication;
using TORREBEX.Communication.T2;
using TORREBEX.WPF.Controls;

namespace Privirio.Trade.Query.ViewModel
{
    /// <summary>
    /// 现货托管 -- 交割单查询 主VM classV1.0.1.1
    /// </summary>
    public partial class DeliveryViewModel : SpotSaleBase, ITradeFunc, IExport2FileWithName, IExport2File, ITradeSet, IDoubleClick,
        ITradeViewModelSet, IUpdataUC, IExTradeFunc

    {
        /// <remarks>是否可以生成预约单</remarks>
        protected bool IsKeepAccount = false;

        /// <summary>
        /// Backing field for MaketId, which is the only thing that writes it.
        /// </summary>
        private String marketId;


        /// <summary>
        /// Changing this raises the property notification first and then calls OnMarketIdChange
        /// with the new value.
        /// </summary>
        public String MaketId
        {
            get { return marketId; }
            set
            {
                SetProperty(ref marketId, value, () => MaketId);
                OnMarketIdChange(value);
            }
        }

        /// <summary>
        /// Filled in InitInfo from HangAssetAndHoldViewModel.GetHoldVm() and never set from
        /// outside.
        /// </summary>
        public HangAssetAndHoldViewModel EntrustDg { get; private set; }


        /// <summary>
        /// 资金账号列表
        /// </summary>
        public List<TradeAccountModel> LstTradeAccount { get; set; }

        /// <summary>
        /// Each time SubmitCmd is read, a new UserCommand bound to SubmitDelivery is built and
        /// stored here, so the field only holds the most recent instance.
        /// </summary>
        private UserCommand submitCmd = null;

        /// <summary>
        /// 进行交割命令
        /// </summary>
        public UserCommand SubmitCmd
        {
            get
            {
                submitCmd = new UserCommand(new Action<object>(SubmitDelivery));
                return submitCmd;
            }
        }

        private UserCommand cmdReset;

        /// <summary>
        /// 重置命令
        /// </summary>
        public UserCommand CmdReset
        {
            get
            {
                // Like SubmitCmd, every read makes a new command; this one runs Reset, which
                // reruns InitInfo.
                return cmdReset = new UserCommand(new Action<object>(Reset));
            }
        }

        private void Reset(object obj)
        {
            // Reset does the same work as the constructor: it picks the account again and clears
            // the selected hold and the amount and unit inputs.
            InitInfo();
        }

        /// <summary>
        /// Starts as null. SubmitDelivery refuses to continue while it is still null.
        /// </summary>
        protected TradeAccountModel selectAccount = null;
        /// <summary>
        /// 选择的资金账号
        /// </summary>
        public TradeAccountModel SelectAccount
        {
            get { return selectAccount; }
            set { SetProperty(ref selectAccount, value, () => SelectAccount); }
        }

        private string deliveryAddr;
        /// <summary>
        /// 交割库存地
        /// </summary>
        public string DeliveryAddr
        {
            get { return deliveryAddr; }
            set { SetProperty(ref deliveryAddr, value, () => DeliveryAddr); }
        }


        /// <summary>
        /// Set from the "Delta" column or from delta. GetDeliveryAmount reads it into tmpStep to
        /// check that SpotAmount is a multiple of it.
        /// </summary>
        public int stepAmount;
        /// <summary>
        /// 每递增加/减的变化量
        /// </summary>
        public int StepAmount
        {
            get { return stepAmount; }
            set { SetProperty(ref stepAmount, value, () => StepAmount); }
        }

        private DateTime date;
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { SetProperty(ref date, value, () => Date); }
        }

        private decimal unit;
        /// <summary>
        /// 交割单位
        /// </summary>
        public decimal Unit
        {
            get { return unit; }
            set { SetProperty(ref unit, value, () => Unit); }
        }

        /// <summary>
        /// Upper limit for SpotAmount in the final check. GetDeliveryAmount sets it to the hold
        /// quantity, and CallbackAmount may replace it.
        /// </summary>
        private decimal canUseAmount;
        /// <summary>
        /// 可交割数量
        /// </summary>
        public decimal CanUseAmount
        {
            get { return canUseAmount; }
            set { SetProperty(ref canUseAmount, value, () => CanUseAmount); }
        }

        /// <summary>
        /// All setup is in InitInfo, so building the object and pressing reset give the same state.
        /// </summary>
        public DeliveryViewModel()
        {
            InitInfo();
        }

        private bool _isLatest = false;

        /// <summary>
        /// Word put in front of the confirmation prompt. InitInfo picks a different word for each
        /// path.
        /// </summary>
        protected string strInfo = string.Empty;
        protected string m_amountStr;
        /// <summary>
        /// Queries the T2 online state and the trade accounts again every time it runs, so
        /// IsKeepAccount can change after a reset.
        /// </summary>
        protected virtual void InitInfo()
        {
            EntrustDg = HangAssetAndHoldViewModel.GetHoldVm();
            IsKeepAccount = CheckT2Online.IsT2Online();

            // IsKeepAccount picks the path for both queries. When true, goods info goes through
            // TradeCommand and the amount goes through UserInfoApi. When false, goods info goes
            // through UserInfoApi and the amount goes through a direct ESB request.
            if (IsKeepAccount)
            {
                strInfo = "交割";
                LstTradeAccount = T2BaseService.GetT2BaseService().GetTradeAccount();
                if (LstTradeAccount != null && LstTradeAccount.Count > 0)
                {
                    SelectAccount = LstTradeAccount[0];
                }
            }
            else
            {
                strInfo = "交割预约";
                LstTradeAccount = T2BaseService.GetT2BaseService().GetTradeAccount();
                if (LstTradeAccount != null && LstTradeAccount.Count > 0)
                {
                    // On this path the account with the lowest StockHolderID is chosen. The other
                    // path takes the first account in the order the service returns.
                    SelectAccount = LstTradeAccount.OrderBy(b => b.StockHolderID).ToList()[0];
                }
            }

            m_amountStr = "当前持仓数量";

            // Clears the previous selection and inputs, so the hold has to be picked again before
            // SubmitDelivery will go on.
            SelectedHold = null;
            SpotAmount = null;
            SpotUnit = null;
        }

        /// <summary>
        /// Only a HoldModel passes the cast. Any other object, or null, is ignored.
        /// </summary>
        public virtual void MouseDoubleClick(object obj)
        {
            var hold = obj as Privirio.SpotSale.Pickup.Model.HoldModel;
            if (hold != null)
                SelectHold(hold);
        }

        private void OnMarketIdChange(string value)
        {

        }


        /// <summary>
        /// 进行交割
        /// </summary>
        /// <param name="obj"></param>
        protected virtual void SubmitDelivery(object obj)
        {
            // Needs a hold and an account. Without them no query is sent.
            if (HoldInfo == null || SelectAccount == null)
            {
                MessageBoxX.Show("请选择持仓信息！");
                return;
            }
            // The goods-info query runs first and can set Unit. A failure there only shows a
            // message, so GetDeliveryAmount still runs and reloads Unit on its own path.
            GetDeliveryGoodsInfo(HoldInfo.Code);
            GetDeliveryAmount(HoldInfo.Code);
        }

        /// <summary>
        /// Both branches follow the same steps: load the unit, step and reserve, ask for
        /// confirmation, then run the checks in a fixed order (step, minimum, unit multiple, step
        /// multiple, available amount). The first failing check stops the method with a message.
        /// </summary>
        private void GetDeliveryAmount(string code)
        {
            var contract = HoldInfo;
            // Copies the step before any reload. Each branch copies it again after the response
            // may have changed StepAmount.
            int tmpStep = StepAmount;
            string strMsg = string.Empty;
            // Not-keep-account path: sends a blocking ESB request for the sell side of this holder
            // and commodity and reads the first row of the returned table.
            if (!IsKeepAccount)
            {
                TORREBEX.Communication.IT2ESBMessage message = new TORREBEX.Communication.T2.ESBMessage("10250057");
                message.AddParamValue("brh_no", Brh_No);
                message.AddParamValue("stockholder_id", SelectAccount.StockHolderID);
                message.AddParamValue("commodity_id", contract.Code);
                message.AddParamValue("b_s_flag", "S");
                //25007 卖
                DataTable dt_subscribie = TORREBEX.Communication.T2.T2ESBProxy.SendRequest(TORREBEX.Communication.ESBServerInfo.T2Instance, message);
                if (dt_subscribie != null && dt_subscribie.Rows.Count > 0)
                {
                    if (dt_subscribie.Rows[0]["can_delivery"] != null)
                    {
                        var data = dt_subscribie.Rows[0];

                        //1最小交割单位="Unit", 
                        //2步进量=""Delta"", 
                        //3交割单位="delivery_unit", 
                        //4可用现货="current_amount", 13reserve_amount
                        if (data["Unit"] != null)
                            this.Unit = Convert.ToDecimal(data["Unit"]);

                        // The step comes from the "Delta" column of the response. When that column
                        // is missing, the earlier StepAmount stays.
                        if (data["Delta"] != null)
                            StepAmount = Convert.ToInt32(data["Delta"]);

                        tmpStep = StepAmount;

                        // Example: Hold 100 and reserve_amount 30 give yushou 70, and strMsg
                        // reports 70 and 30. CanUseAmount is set to the hold either way; strMsg
                        // only adds detail to the final failure message.
                        if (data["reserve_amount"] != null && data["reserve_amount"] is decimal && (decimal)data["reserve_amount"] < (decimal)contract.Hold)
                        {
                            var reserve = Convert.ToDecimal(data["reserve_amount"]);
                            var yushou = (decimal)contract.Hold - reserve;
                            this.CanUseAmount = contract.Hold;
                            strMsg = $"仓单预受{yushou}吨,可用现货{reserve}吨";
                        }
                        else
                            this.CanUseAmount = contract.Hold;

                        MessageBoxResult result = MessageBoxResult.Yes;
                        // The user confirms before the quantity is checked. Answering No ends the
                        // method without a message.
                        result = MessageBoxX.Show($"{strInfo}申请,确认要进行{contract.Name}【{contract.Code}】交割吗?", "交割提示", MessageBoxButton.YesNo);
                        if (result == MessageBoxResult.Yes)
                        {
                            // A step of zero or less stops here, which also avoids the modulo by
                            // tmpStep further down.
                            if (tmpStep <= 0)
                            {
                                MessageBoxX.Show("步进量无效,请检查步进量！");
                                return;
                            }

                            // Example with Unit 5: empty, 0 or 3 is rejected here. 15 goes on to
                            // the multiple checks.
                            if (SpotAmount == null || SpotAmount <= 0 || SpotAmount < this.Unit)
                            {
                                MessageBoxX.Show("交割数量无效,请检查交割数量！");
                                return;
                            }
                            // Example with Unit 5: 12 is rejected, and 15 passes because 15 % 5 is
                            // 0.
                            if (SpotAmount % this.Unit != 0)
                            {
                                MessageBoxX.Show($"交割数量无效，请输入交割单位【{this.Unit}】的倍数！");
                                return;
                            }

                            // Unlike the checks above, a mismatch with the step only asks the
                            // user. Example with step 10: 15 % 10 is 5, so the user is prompted
                            // and can still go on.
                            if (SpotAmount % tmpStep != 0)
                            {
                                result = MessageBoxX.Show($"交割数量【{SpotAmount}】不是证券账户步进量【{tmpStep}】的整数倍,会导致交割数量不应对,是否要继续交割?", "交割提示", MessageBoxButton.YesNo);
                                if (result != MessageBoxResult.Yes)
                                {
                                    return;
                                }
                            }
                            // The last check before submitting. With CanUseAmount 100, a
                            // SpotAmount of 120 fails and shows strMsg when it was set.
                            if (CanUseAmount < SpotAmount)
                            {
                                MessageBoxX.Show($"交割数量无效{(string.IsNullOrEmpty(strMsg) ? string.Empty : $",{strMsg}")},交割失败！");
                                return;
                            }

                            // Reached only after confirmation and after every check has passed.
                            DealDelivery();
                        }


                    }
                }
            }
            else
            {
                // Keep-account path: gets the unit, step and reserve from UserInfoApi for this
                // commodity. A failed call stops before any prompt.
                result res = UserInfoApi.GetNewDelivery(GlobalAPI.NewAntnpUserInfoApi, contract.Code);
                if (!res.isSuccess)
                {
                    MessageBoxX.Show($"商品{contract.Code}无可交割数据！", "注意");
                    return;
                }
                var data = res.model as DeliverGet1;
                if (data != null)
                {
                    //1最小交割单位="Unit", 
                    //2步进量=""Delta"", 
                    //3交割单位="delivery_unit", 
                    //4可用现货="current_amount"
                    if (!string.IsNullOrWhiteSpace(data.delivery_unit))
                        Unit = Convert.ToDecimal(data.delivery_unit);
                    // A blank delta leaves StepAmount as it was, so tmpStep may still hold an
                    // earlier value.
                    if (!string.IsNullOrWhiteSpace(data.delta))
                        StepAmount = Convert.ToInt32(data.delta);

                    tmpStep = StepAmount;

                    // Same reserve logic as the ESB branch, except that reserve_amount arrives as
                    // a string and is converted before the comparison.
                    if (!string.IsNullOrWhiteSpace(data.reserve_amount) && Convert.ToDecimal(data.reserve_amount) < contract.Hold)
                    {
                        var reserve = Convert.ToDecimal(data.reserve_amount);
                        var yushou = (decimal)contract.Hold - reserve;
                        this.CanUseAmount = contract.Hold;
                        strMsg = $"仓单预受{yushou}吨,可用现货{reserve}吨";
                    }
                    else
                        this.CanUseAmount = contract.Hold;

                }
                else
                {
                    MessageBoxX.Show($"商品{contract.Code}获取可交割数据无结果！", "注意");
                    return;
                }

                // Passes CallbackAmount as the callback that handles the storehouse rows. The
                // callback can replace CanUseAmount and DeliveryAddr.
                var amountRes = UserInfoApi.CallbackAmount(GlobalAPI.NewAntnpUserInfoApi, CallbackAmount, SelectAccount.StockHolderID, contract.Code);
                // A failed storehouse query only shows a message. The confirmation and checks
                // below still run with the values already loaded.
                if (!amountRes.isSuccess)
                {
                    MessageBoxX.Show("查询交割地数据失败!", "注意");
                }

                // From here the steps match the ESB branch: confirm, then the same ordered checks,
                // then DealDelivery.
                MessageBoxResult mrresult = MessageBoxResult.Yes;
                mrresult = MessageBoxX.Show($"{strInfo}申请,确认要进行{contract.Name}【{contract.Code}】交割吗?", "交割提示", MessageBoxButton.YesNo);
                if (mrresult == MessageBoxResult.Yes)
                {
                    if (tmpStep <= 0)
                    {
                        MessageBoxX.Show("步进量无效,请检查步进量！");
                        return;
                    }
                    if (SpotAmount == null || SpotAmount <= 0 || SpotAmount < this.Unit)
                    {
                        MessageBoxX.Show("交割数量无效,请检查交割数量！");
                        return;
                    }
                    if (SpotAmount % this.Unit != 0)
                    {
                        MessageBoxX.Show($"交割数量无效，请输入交割单位【{this.Unit}】的倍数！");
                        return;
                    }
                    // A step mismatch asks the user here as well, instead of failing outright.
                    if (SpotAmount % tmpStep != 0)
                    {
                        mrresult = MessageBoxX.Show($"交割数量【{SpotAmount}】不是证券账户步进量【{tmpStep}】的整数倍,会导致交割数量不应对,是否要继续交割?", "交割提示", MessageBoxButton.YesNo);
                        if (mrresult != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }
                    if (CanUseAmount < SpotAmount)
                    {
                        MessageBoxX.Show($"交割数量无效{(string.IsNullOrEmpty(strMsg) ? string.Empty : $",{strMsg}")},交割失败！");
                        return;
                    }
                    DealDelivery();
                }
            }
        }

        /// <summary>
        /// 获取可用交割库存返回数据
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackAmount(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // Collects one line per storehouse row. The result ends up in DeliveryAddr.
            string strMsg = string.Empty;
            List<DeliverGet> lst = new List<DeliverGet>(); ;

            // Returns early with a message when the message is not an HSMessage<DataTable> or its
            // RetData has no rows.
            var model = esbmsg as HSMessage<DataTable>;
            if (model == null || model.RetData == null || model.RetData.Rows.Count <= 0)
            {
                MessageBoxX.Show("查询交割地数据无结果!", "注意");
                return;
            }
            // Reads the table again through GetValue. An empty result here shows the message's
            // ErrMsg.
            DataTable dt = esbmsg.GetValue<DataTable>();
            if (dt == null || dt.Rows.Count <= 0)
            {
                MessageBoxX.Show(esbmsg.ErrMsg);
                return;
            }
            // Every column is turned into a string with ToString, so DBNull values become empty
            // strings.
            foreach (DataRow row in dt.Rows)
            {
                DeliverGet nr = new DeliverGet();
                nr.store_house_id1 = row["store_house_id1"].ToString();
                nr.store_house_name1 = row["store_house_name1"].ToString();
                nr.commodity_id = row["commodity_id"].ToString();
                nr.stock_type = row["stock_type"].ToString();
                nr.brand_id = row["brand_id"].ToString();
                nr.brand_name = row["brand_name"].ToString();
                nr.producer = row["producer"].ToString();
                nr.place_origin = row["place_origin"].ToString();
                nr.amount = row["amount"].ToString();
                nr.unit = row["unit"].ToString();
                nr.quanlity_level = row["quanlity_level"].ToString();
                nr.weight_memo = row["weight_memo"].ToString();
                nr.price = row["price"].ToString();
                lst.Add(nr);
            }
            // Sorts by amount2 from largest to smallest before building the text.
            var data = lst.OrderByDescending(a => a.amount2).ToList();

            if (data.Count <= 0)
            {
                MessageBoxX.Show("查询交割地数据无结果!", "注意");
                return;
            }
            // Each row adds one line: storehouse, commodity and stock type, amount, brand,
            // producer, origin, weight memo, and price per unit. The format string ends with a
            // line break.
            foreach (var item in data)
            {
                strMsg += string.Format(@"{0}    {1}    {2}吨    {3}    {4}    {5}  {6}    {7}元/{8}
", item.store_house_id1 + "," + item.store_house_name1,
   item.commodity_id + "," + item.stock_type,
   item.amount,
   item.brand_id + "," + item.brand_name,
   item.producer,
   item.place_origin,
   item.weight_memo,
   item.price,
   item.unit);

                // Set on every pass, so after the loop CanUseAmount holds the amount2 of the last
                // row. After the descending sort, that is the smallest amount2.
                CanUseAmount = item.amount2;

                // Holds the accumulated text. After the loop it lists all rows in sorted order.
                DeliveryAddr = strMsg;
            }
        }

        /// <summary>
        /// 获取货品信息
        /// </summary>
        /// <param name="code"></param>
        private void GetDeliveryGoodsInfo(string code)
        {
            // Keep-account path: runs a query with TradeCommand and then reads its result back
            // from DbManager's customer store by key. Each step stops with a message if it fails.
            if (IsKeepAccount)
            {
                // Query with type code "12616". Its result is read back under "S12616".
                var res = COM.TradeCore.TradeCommand.ExecQuery(SelectAccount.StockHolderID, code, "12616");

                if (!res.isSuccess)
                {
                    MessageBoxX.Show($"查询商品{code}交割信息有误? {res.message}", "注意");
                    return;
                }

                // Reads back the table for the query above. The first row supplies delta,
                // delivery_unit and reserve_amount.
                var dbresult = DbManager.GetInstance().GetCustomer().GetValueByParam("S12616");


                if (!dbresult.isSuccess)
                {
                    MessageBoxX.Show($"查询商品{code}交割信息有误?", "注意");
                    return;
                }


                var dt = dbresult.obj as System.Data.DataTable;


                DeliverGet1 d1 = new DeliverGet1();

                d1.delta = dt.Rows[0]["delta"].Str();
                d1.delivery_unit = dt.Rows[0]["delivery_unit"].Str();
                d1.reserve_amount = dt.Rows[0]["reserve_amount"].Str();

                // The "07" query runs after the "12616" query, and the "S07" table is read after
                // it. Each step stops at the first failure, so later queries never run on a failed
                // earlier one.
                res = COM.TradeCore.TradeCommand.ExecQuery(SelectAccount.StockHolderID, code, "07");

                if (!res.isSuccess)
                {
                    MessageBoxX.Show($"查询商品{code}交割信息有误?", "注意");
                    return;
                }

                dbresult = DbManager.GetInstance().GetCustomer().GetValueByParam("S07");


                if (!dbresult.isSuccess)
                {
                    MessageBoxX.Show($"查询商品{code}交割信息有误?", "注意");
                    return;
                }

                DataTable dt2 = dbresult.obj as System.Data.DataTable;
                // A third query, with no type code. Its table is read back under TradeCommand.Key,
                // and its first row supplies can_thought.
                var ret = COM.TradeCore.TradeCommand.ExecQuery(SelectAccount.StockHolderID, code);
                if (!ret.isSuccess)
                {
                    MessageBoxX.Show($"查询商品{code}权限异常，请联系运维人员！", "注意");
                    return;
                }
                var dbresult2 = DbManager.GetInstance().GetCustomer().GetValueByParam(COM.TradeCore.TradeCommand.Key);
                if (!dbresult2.isSuccess)
                {
                    MessageBoxX.Show($"查询商品{code}权限异常，请联系运维人员！", "注意");
                    return;
                }
                var dtr = dbresult2.obj as System.Data.DataTable;
                string canThought = dtr.Rows[0]["can_thought"].Str();
                d1.can_delivery = dt2.Rows[0]["can_delivery"].Str();
                d1.can_delivery = string.IsNullOrWhiteSpace(d1.can_delivery) && "1".Equals(canThought) ? "1" : "0";

                List<DeliverGet1> lst = new List<DeliverGet1>();

                lst.Add(d1);

                // On this path, the only value taken into the view model is Unit, from
                // delivery_unit, and only when it is not blank.
                var data = lst[0];

                //1最小交割单位="Unit", 
                //2步进量=""Delta"", 
                //3交割单位="delivery_unit", 
                //4可用现货="current_amount", 
                if (!string.IsNullOrWhiteSpace(data.delivery_unit))
                    this.Unit = Convert.ToDecimal(data.delivery_unit);
            }
            else
            {
                // Not-keep-account path: the same UserInfoApi call that GetDeliveryAmount makes on
                // its keep-account path, used here only to set Unit.
                var res = UserInfoApi.GetNewDelivery(GlobalAPI.NewAntnpUserInfoApi, code);
                if (!res.isSuccess)
                {
                    MessageBoxX.Show($"查询商品{code}交割信息有误?", "注意");
                    return;
                }

                var data = res.model as DeliverGet1;
                if (data != null)
                {
                    //1最小交割单位="Unit", 
                    //2步进量=""Delta"", 
                    //3交割单位="delivery_unit", 
                    //4可用现货="current_amount", 
                    if (!string.IsNullOrWhiteSpace(data.delivery_unit))
                        this.Unit = Convert.ToDecimal(data.delivery_unit);
                }
                else
                {
                    MessageBoxX.Show($"查询商品{code}交割信息有误?", "注意");
                    return;
                }
            }
        }

        /// <summary>
        /// 获取货品信息回调
        /// </summary>
        /// <param name="esbmsg"></param>
        /// <param name="dataTable"></param>
        private void CallbackGoodsInfo(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            // A handler for an ESB table of delivery rows. It maps each row to a DeliverGet1 and
            // uses only the first row.
            DataTable dt = esbmsg.GetValue<DataTable>();
            if (dt == null || dt.Rows.Count <= 0)
            {
                MessageBoxX.Show($"查询商品{HoldInfo.Code}交割信息有误?", "注意");
                return;
            }

            List<DeliverGet1> lst = new List<DeliverGet1>();

            foreach (DataRow row in dt.Rows)
            {
                DeliverGet1 model = new DeliverGet1();
                model.commodity_id = row["commodity_id"].ToString();
                model.business_flag = row["business_flag"].ToString();
                model.open_flag = row["open_flag"].ToString();
                model.bourse_id = row["bourse_id"].ToString();
                model.plate_id = row["plate_id"].ToString();
                model.b_s_flag = row["b_s_flag"].ToString();
                model.position_id = row["position_id"].ToString();
                model.delivery_unit = row["delivery_unit"].ToString();
                model.delta = row["delta"].ToString();
                model.reserve_amount = row["reserve_amount"].ToString();
                model.can_delivery = row["can_delivery"].ToString();
                lst.Add(model);
            }

            if (lst.Count <= 0)
            {
                MessageBoxX.Show($"查询商品{HoldInfo.Code}交割信息无结果?", "注意");
                return;
            }
            // Only the first row counts, and only its delivery_unit is used, to set Unit when it
            // is not blank.
            var data = lst[0];

            //1最小交割单位="Unit", 
            //2步进量=""Delta"", 
            //3交割单位="delivery_unit", 
            //4可用现货="current_amount", 
            if (!string.IsNullOrWhiteSpace(data.delivery_unit))
                this.Unit = Convert.ToDecimal(data.delivery_unit);
        }

        protected virtual void AsyncQueryHold()
        {

        }

        /// <summary>
        /// Overrides the base reaction to a code change: it shows a prompt to pick a hold and start
        /// the delivery again, and loads nothing.
        /// </summary>
        protected override void OnCodeChange(String code)
        {
            MessageBoxX.Show("投资者交割，请选择持仓信息重新发起交割！");
            return;
        }

        public void SetIsLatest(bool set)
        {
            _isLatest = set;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void Refresh()
        {
            // Refresh goes through OnCodeChange, so refreshing shows the same prompt.
            OnCodeChange(Code);
        }

        public void LoadPage()
        {
        }

        public void UnLoadPage()
        {
        }

        /// <summary>
        /// Writes no file. It always reports success and gives back a null result.
        /// </summary>
        public virtual bool Export2Excel(string file, out string result)
        {
            result = null;
            return true;
        }

        public string GetUseFor()
        {
            // Returns the server config value stored under "UserFor".
            var x = HS.Framework.Common.Util.ServerConfig.GetSingleConfig().GetValueByKey("UserFor");
            return x;
        }

        public virtual bool CanExport()
        {
            return true;
        }

        public bool CanUseKeyboard()
        {
            return true;
        }

        public void Update()
        {
        }

        /// <summary>
        /// CanGetMore, HasMore and IsMoreGetting always return true. GetMore does nothing.
        /// </summary>
        public bool CanGetMore()
        {
            return true;
        }

        public void GetMore()
        {
        }

        public bool HasMore()
        {
            return true;
        }

        public bool IsMoreGetting()
        {
            return true;
        }
    }
}
