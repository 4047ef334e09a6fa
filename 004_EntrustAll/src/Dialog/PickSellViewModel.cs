/*
 * Builds the list of trade accounts and account types that can be picked for one product code, for
 * a dialog that places an order. GetGoodsAccount first swaps in empty lists so the bound controls
 * clear. It then asks T2Func for the product's accounts and, in the callback, turns each row into
 * a TradeAccountModel and an AccountTypeModel entry. TradeAccountList keeps every account.
 * LstAccount is the visible subset, and the window later refilters it when the account type
 * changes. SelectAccount forwards each change to the base view model and raises a change for
 * FinanceCashNow.
 */
using COM.Model;
using COM.Layout;
using COM.QuotationDataBase;
using EntrustAll.ViewModel;
using Alnonex.Framework.H5Common;
using Alnonex.Framework.H5Service;
using System;
using System.Collections.Generic;
using COM.T2;
using TORREBEX.Communication;
using System.Data;
using COM.Interface;
using COM.XmlOperate;
using TORREBEX.WPF.Controls;
using System.Windows;
using COM.TradeCore;
using System.Linq;
using DB.Database;
using H5SDK.Connection;
using Galriro.SpotSale.T2;
using PRIVIRIO.Controls.ViewModel;

namespace PRIVIRIO.Controls.Dialog
{
    public class PickSellViewModel : HangEntrustViewModel
    {
        public PickSellViewModel()
            : base()
        {

        }



        /// <summary>
        /// 查询商品对应的交易账户
        /// </summary>
        public void GetGoodsAccount(string code)
        {
            List<TradeAccountModel> tradeAccountList;
            List<TradeAccountModel> tradeStockList = new List<TradeAccountModel>();
            // TradeAccountList and LstAccount point to the same empty list here, so the bound
            // account lists are cleared before the query answers.
            TradeAccountList = tradeStockList;
            //先清理一个账户号
            LstAccount = tradeStockList;

            List<AccountTypeModel> emptyTypeList = new List<AccountTypeModel>();
            AccountTypeList = emptyTypeList;

            // The lambda does all the filling. TradeAccountList is read and appended to inside it,
            // so it must still be the list set above when the callback runs.
            T2Func.GetGoodsAccount(code, (iESBMessage, result) =>
            {
                if (result != null && result.Rows.Count > 0)
                {
                    List<AccountTypeModel> accountTypeList = new List<AccountTypeModel>();

                    foreach (DataRow reader in result.Rows)
                    {
                        // Rows whose bank_open_flag is not "1" are skipped entirely, so they never
                        // appear as accounts and never add a type.
                        if (reader["bank_open_flag"].ToString() == "1")
                        {
                           
                            // Exchange types "H" and "S" both map to type "1". The Count and Find
                            // checks add that type only once, however many such rows arrive.
                            if (reader["exchange_type"].ToString() == "H" || reader["exchange_type"].ToString() == "S")
                            {
                                if (accountTypeList.Count < 1)
                                {
                                    var accountModelC = new AccountTypeModel()
                                    {
                                        TypeID = "1",
                                        TypeName = "信用账户"
                                    };
                                    accountTypeList.Add(accountModelC);
                                }
                                else if (accountTypeList.Find(a => a.TypeID == "1") == null)
                                {
                                    var accountModelCD = new AccountTypeModel()
                                    {
                                        TypeID = "1",
                                        TypeName = "信用账户"
                                    };
                                    accountTypeList.Add(accountModelCD);
                                }
                            }
                            // Exchange type "8" maps to type "8" and uses the same add-once check,
                            // so accountTypeList holds at most one entry per type ID.
                            if (reader["exchange_type"].ToString() == "8")
                            {
                                if (accountTypeList.Count < 1)
                                {
                                    var accountModelP = new AccountTypeModel()
                                    {
                                        TypeID = "8",
                                        TypeName = "担保账户"
                                    };
                                    accountTypeList.Add(accountModelP);
                                }
                                else if (accountTypeList.Find(a => a.TypeID == "8") == null)
                                {
                                    var accountModelGFT = new AccountTypeModel()
                                    {
                                        TypeID = "8",
                                        TypeName = "担保账户"
                                    };
                                    accountTypeList.Add(accountModelGFT);
                                }
                            }
                            // UserCode holds the raw exchange type. The window and the filter
                            // below compare it with type ID "8" to separate these accounts from
                            // the others.
                            var tradeAccount = new TradeAccountModel()
                            {
                                UserID = reader["cust_serial_no"].ToString(),
                                UserCode = reader["exchange_type"].ToString(),
                                TradeAccount = reader["fund_account"].ToString(),
                                Prop = reader["fund_prop"].ToString(),
                                MarketID = reader["market_no"].ToString(),
                                SettlementAccount = reader["cash_account"].ToString(),
                            };
                            // ShowAccount gets a bracketed label prefix per exchange type. For
                            // example, exchange type "A" with fund account 123 shows as "[深A]123".
                            // Unknown types show the bare fund account.
                            switch (reader["exchange_type"].ToString())
                            {
                                case "8":
                                    tradeAccount.ShowAccount = "[担保]" + reader["fund_account"].ToString() + "";
                                    break;

                                case "9":
                                    tradeAccount.ShowAccount = "[沪A]" + reader["fund_account"].ToString() + "";
                                    break;

                                case "A":
                                    tradeAccount.ShowAccount = "[深A]" + reader["fund_account"].ToString() + "";
                                    break;

                                case "H":
                                    tradeAccount.ShowAccount = "[沪B]" + reader["fund_account"].ToString() + "";
                                    break;

                                case "S":
                                    tradeAccount.ShowAccount = "[深B]" + reader["fund_account"].ToString() + "";
                                    break;

                                default:
                                    tradeAccount.ShowAccount = reader["fund_account"].ToString();
                                    break;
                            }

                            TradeAccountList.Add(tradeAccount);
                        }
                    }

                    // The types are reordered so type "1" comes before type "8", whatever order
                    // the rows arrived in. If no row qualified, AccountTypeList stays as the empty
                    // list set earlier.
                    if (accountTypeList.Count > 0)
                    {
                        AccountTypeList = accountTypeList.FindAll(a => a.TypeID == "1");
                        foreach(var acc in accountTypeList)
                        {
                            if(acc.TypeID =="8")
                            {
                                AccountTypeList.Add(acc);
                            }
                        }
                    }

                }

                // This runs even when the query returned nothing. In that case LstAccount becomes
                // a fresh empty list and nothing is selected.
                tradeAccountList = new List<TradeAccountModel>();

                // The initial visible list holds every account except exchange type "8". This
                // matches what the window shows when a non-"8" type is selected.
                foreach (var acc in TradeAccountList)
                {
                    if (acc.UserCode != "8")
                    {
                        tradeAccountList.Add(acc);
                    }
                }

                LstAccount = tradeAccountList;
                if (LstAccount.Count > 0)
                {
                    // Both index properties are set to 0 so that whichever one the view binds to
                    // lands on the first account.
                    SelectedIndex = 0;
                    SelectIndex = 0;
                }


            });
        }

        /// <summary>
        /// Written together with SelectedIndex after a load, and left unchanged when the account
        /// type is switched.
        /// </summary>
        public int SelectIndex
        {
            get { return GetValue(() => SelectIndex); }
            set { SetValue(() => SelectIndex, value); }
        }
        /// <summary>
        /// Holds every qualifying account from the last query. It is the source the window filters
        /// LstAccount from.
        /// </summary>
        public List<TradeAccountModel> TradeAccountList
        {
            get { return GetValue(() => TradeAccountList); }
            set { SetValue(() => TradeAccountList, value); }
        }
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


        private TradeAccountModel _selectAccount;

        /// <summary>
        /// A plain backing field is used here instead of GetValue/SetValue, because the setter must
        /// run side effects.
        /// </summary>
        public TradeAccountModel SelectAccount
        {
            get { return _selectAccount; }
            set
            {
                // Assigning the same instance again does nothing, so OnSelectAccountChange runs
                // only on a real change.
                if (_selectAccount != value)
                {
                    _selectAccount = value;
                    OnSelectAccountChange(value);
                    // FinanceCashNow is raised right after the base handler runs, so the view
                    // rereads it for the new account.
                    OnPropertyChanged("FinanceCashNow");
                }
            }
        }

    }
}
