/*
 * Fetches the agreements for the current user and passes them, with a mode string, to a callback
 * supplied by the window. QueryAgree first asks for agreements still to sign. Only when that
 * returns nothing does it ask for agreements that can be released, whose rows arrive packed in a
 * single field. A non-empty result is reported as "Agree" or "Release" respectively, and an empty
 * result from the release query reports nothing. GetData turns the rows of either query into
 * AgreeModel objects.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TORREBEX.WPF.Core;
using COM.T2;
using TORREBEX.Communication;
using COM.Model;

namespace PRIVIRIO.Controls.View
{
    /// <summary>
    /// 协议书管理
    /// </summary>
    public class AgreeManger : ViewModelBase
    {
        /// <summary>
        /// 查询到协议书的事件
        /// </summary>
        private Action<List<AgreeModel>, string> OnGetAgree;
        /// <summary>
        /// 构造函数
        /// </summary>
        public AgreeManger(Action<List<AgreeModel>, string> getagree)
        {
            // The handler receives the agreement list and the matching mode string, "Agree" or
            // "Release", which WndStockAgreement compares against.
            OnGetAgree = getagree;
        }

        public void QueryAgree()
        {
            List<string> key = new List<string> {
                "trade_user_account",
                "request_num",
                "position_int",
                "query_direction"
            };
            // Paired by position with the keys: at most 500 records, starting from position 0.
            List<object> value = new List<object> {
                GlobalData.Account,
                500,
                0,
                0
            };
            SendT2Msg.AsyncSendT2(305646, key, value, CallBack, "查询协议书", true);
        }
        /// <summary>
        /// 查询协议书结果
        /// </summary>
        private void CallBack(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            List<AgreeModel> result;
            // A null or empty reply, whether an error or simply no pending agreements, is not
            // reported; it leads to the release query instead.
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                result = null;
            }
            else
            {
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    result = null;
                }
                else
                {
                    result = GetData(dataTable);
                }
            }
            // Signable agreements take priority; releasable ones are queried only when there are
            // none to sign.
            if(result != null)
            {
                OnGetAgree(result, "Agree");
            }
            else
            {
                QueryAgreement();
            }            
        }
        /// <summary>
        /// 查询可解除的协议书
        /// </summary>
        private void QueryAgreement()
        {
            List<string> key = new List<string> {
                    "user_id",
                    "market_id"
                };
            List<object> value = new List<object> {
                    GlobalData.UserId,
                    GlobalData.LoginMarkets[0].MarketID
                };
            SendT2Msg.AsyncSendT2(307092, key, value, CallBackQuery, "查询待解除的协议书", true);
        }
        /// <summary>
        /// 查询到达可解除的协议书
        /// </summary>
        private void CallBackQuery(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            List<AgreeModel> result;
            if (dataTable == null || dataTable.Rows.Count < 1)
            {
                result = null;
            }
            else
            {
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    result = null;
                }
                else
                {
                    DataRow row = dataTable.Rows[0];
                    // The first row's agreement_list field holds a nested table that
                    // GetDtFromByteArray unpacks; its rows carry the same columns that GetData
                    // reads.
                    Object obj = row["agreement_list"];
                    DataTable dt = T2Operate.GetDtFromByteArray(obj);
                    if(dt != null && dt.Rows.Count>0)
                    {
                        result = GetData(dt);
                    }
                    else
                    {
                        result = null;
                    }                    
                }
            }
            // With no releasable agreements, the handler is not called at all, so the window keeps
            // whatever it last showed.
            if(result != null)
            {
                OnGetAgree(result, "Release");
            }
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        private List<AgreeModel> GetData(DataTable dataTable)
        {
            // Each row must contain all five columns, since the DataRow indexer throws on an
            // unknown column name; a DBNull value becomes an empty string through ToString.
            List<AgreeModel> result = new List<AgreeModel>(dataTable.Rows.Count);
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                AgreeModel me = new AgreeModel();
                me.MarketID = row["market_id"].ToString();
                me.TradeAccount = row["trade_account"].ToString();
                me.StockCode = row["goods_code"].ToString();
                me.AgreeNo = row["agreement_no"].ToString();
                me.TempleteNo = row["agreement_template_no"].ToString();
                result.Add(me);
            }
            return result;
        }
    }

    /// <summary>
    /// 协议书
    /// </summary>
    public class AgreeModel
    {
        public string MarketID
        {
            get;
            set;
        }

        public string TradeAccount
        {
            get;
            set;
        }

        public string StockCode
        {
            get;
            set;
        }

        public string AgreeNo
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only, and the same fixed text for every instance, since it comes from the static
        /// field below.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
        }

        public string TempleteNo
        {
            get;
            set;
        }

        private static string description = "阅读协议书";
    }

}
