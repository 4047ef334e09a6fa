/*
 * Fetches the trade accounts linked to a goods code and exposes them as bindable lists.
 * GetGoodsAccount first resets the lists. It then passes a callback to T2Func.GetGoodsAccount, and
 * that callback turns the returned data table into account entries and account-type entries. The
 * callback also builds a filtered account list and moves the selection indexes to the first entry.
 * SelectAccount passes each new selection to the inherited OnSelectAccountChange before raising
 * its change notification.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Linq;
using EntrustAll.ViewModel;
using COM.Model;
using TORREBEX.Communication;
using System.Data;
using Galriro.SpotSale.T2;
using TORREBEX.Tools.Log;


namespace PRIVIRIO.Controls.Dialog
{
    public class PickBuyViewModel : HangEntrustViewModel
    {
        public PickBuyViewModel()
        {
        }

        #region 属性
        

        /// <summary>
        /// 选中的交易账号
        /// </summary>
        TradeAccountModel _SelectAccount;

        /// <summary>
        /// 获取货物账号
        /// </summary>
        /// <param name="code">货物代码</param>
        public void GetGoodsAccount(string code)
        {
            // The same empty list goes to both TradeAccountList and LstAccount. Until the callback
            // replaces LstAccount, rows added to TradeAccountList also appear in LstAccount.
            List<TradeAccountModel> accounts = new List<TradeAccountModel>();
            TradeAccountList = accounts;
            LstAccount = accounts;
            // If the callback receives a null or empty table, the account-type list and both
            // account lists stay empty.
            AccountTypeList = new List<AccountTypeModel>();
            // Everything below runs inside the callback when T2Func delivers the table. The
            // transaction key is not used.
            T2Func.GetGoodsAccount(code, new OnReceivedDataTableDelegate(
                (transKey, dt) =>
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        List<AccountTypeModel> typeList = new List<AccountTypeModel>();
                        foreach (DataRow row in dt.Rows)
                        {
                            // Only rows whose AcountType is "0" are read. Any other row adds
                            // neither an account nor an account type.
                            if (row["AcountType"].ToString() == "0")
                            {
                                //自营账户
                                if (row["CustCont"].ToString() == "4" || row["CustCont"].ToString() == "5")
                                {
                                    // The count check and the Find on the else path both add a
                                    // type only when its TypeID is not yet present. For example,
                                    // rows with CustCont "4", "5", "4" give a single type "0".
                                    if (typeList.Count < 1)
                                    {
                                        AccountTypeModel model = new AccountTypeModel() { TypeID = "0", TypeName = "自营账户" };
                                        typeList.Add(model);
                                    }
                                    else
                                    {
                                        if (typeList.Find(a => a.TypeID == "0") == null)//判断结果是否包含此账户类型
                                        {
                                            AccountTypeModel model = new AccountTypeModel() { TypeID = "0", TypeName = "自营账户" };
                                            typeList.Add(model);
                                        }
                                    }
                                }
                                //代理商账户
                                if (row["CustCont"].ToString() == "1")
                                {
                                    if (typeList.Count < 1)
                                    {
                                        AccountTypeModel model = new AccountTypeModel() { TypeID = "1", TypeName = "代理商账户" };
                                        typeList.Add(model);
                                    }
                                    else
                                    {
                                        if (typeList.Find(a => a.TypeID == "1") == null)//判断结果是否包含此账户类型
                                        {
                                            AccountTypeModel model = new AccountTypeModel() { TypeID = "1", TypeName = "代理商账户" };
                                            typeList.Add(model);
                                        }
                                    }
                                }

                                // Each kept row becomes one account, whatever its CustCont.
                                // UserCode holds the CustCont value, which the filter below relies
                                // on.
                                TradeAccountModel accountModel = new TradeAccountModel()
                                {
                                    UserID = row["userid"].ToString(),
                                    UserCode = row["CustCont"].ToString(),
                                    TradeAccount = row["hsaccount"].ToString(),
                                    Prop = row["prop"].ToString(),
                                    MarketID = row["marketid"].ToString(),
                                    SettlementAccount = row["SettlementAccount"].ToString()
                                };
                                // For CustCont codes "1" to "5", ShowAccount is a fixed label,
                                // then hsaccount, then a fixed suffix. Any other code shows the
                                // bare hsaccount.
                                switch (row["CustCont"].ToString())
                                {
                                    case "1":
                                        accountModel.ShowAccount = "华商：" + row["hsaccount"].ToString() + "(委托)";
                                        break;
                                    case "2":
                                        accountModel.ShowAccount = "长城：" + row["hsaccount"].ToString() + "(委托)";
                                        break;
                                    case "3":
                                        accountModel.ShowAccount = "广期：" + row["hsaccount"].ToString() + "(委托)";
                                        break;
                                    case "4":
                                        accountModel.ShowAccount = "上海瑞港：" + row["hsaccount"].ToString() + "(委托)";
                                        break;
                                    case "5":
                                        accountModel.ShowAccount = "其他：" + row["hsaccount"].ToString() + "(委托)";
                                        break;
                                    default:
                                        accountModel.ShowAccount = row["hsaccount"].ToString();
                                        break;
                                }
                                TradeAccountList.Add(accountModel);
                            }
                        }
                        // When no type was found, AccountTypeList keeps the empty list set before
                        // the call.
                        if (typeList.Count > 0)
                        {
                            // This rebuild puts type "0" ahead of type "1", whatever order the
                            // rows came in. For example, rows with CustCont "1" then "4" make
                            // typeList [1, 0], which becomes AccountTypeList [0, 1].
                            AccountTypeList = typeList.FindAll((a) => a.TypeID == "0");
                            foreach (AccountTypeModel model in typeList)
                            {
                                if (model.TypeID == "1")
                                {
                                    AccountTypeList.Add(model);
                                }
                            }
                        }
                    }
                    // Accounts whose UserCode is "1" are left out here. They remain in
                    // TradeAccountList but never reach LstAccount. This step also runs when the
                    // table was null or empty, and then gives an empty list.
                    List<TradeAccountModel> lstdata = new List<TradeAccountModel>();
                    foreach (TradeAccountModel model in TradeAccountList)
                    {
                        if (model.UserCode != "1")
                        {
                            lstdata.Add(model);
                        }
                    }
                    LstAccount = lstdata;
                    // Both indexes are set to 0 only when LstAccount has entries. With none, the
                    // earlier index values are kept.
                    if (LstAccount.Count > 0)
                    {
                        SelectedIndex = 0;
                        SelectIndex = 0;
                    }
                }
                ));
        }

        /// <summary>
        /// GetGoodsAccount sets this together with SelectedIndex. Both are stored through the
        /// inherited GetValue and SetValue.
        /// </summary>
        public int SelectIndex
        {
            get { return GetValue(() => SelectIndex); }
            set { SetValue(() => SelectIndex, value); }
        }

        /// <summary>
        /// list交易账户
        /// </summary>
        public List<TradeAccountModel> TradeAccountList
        {
            get { return GetValue(() => TradeAccountList); }
            set { SetValue(() => TradeAccountList, value); }
        }

        /// <summary>
        /// 账户类型列表
        /// </summary>
        public List<AccountTypeModel> AccountTypeList
        {
            get { return GetValue(() => AccountTypeList); }
            set { SetValue(() => AccountTypeList, value); }
        }

        public int SelectedIndex
        {
            get { return GetValue(() => SelectedIndex); }
            set { SetValue(() => SelectedIndex, value); }
        }
        /// <summary>
        /// The setter compares references. Assigning the instance already held skips both
        /// OnSelectAccountChange and the notification. A new value first goes to
        /// OnSelectAccountChange, then "SelectAccount" is raised.
        /// </summary>
        public TradeAccountModel SelectAccount
        {
            get { return _SelectAccount; }
            set
            {
                if (_SelectAccount != value)
                {
                    _SelectAccount = value;
                    this.OnSelectAccountChange(value);
                    this.OnPropertyChanged("SelectAccount");
                }
            }
        }
        #endregion
    }
}
