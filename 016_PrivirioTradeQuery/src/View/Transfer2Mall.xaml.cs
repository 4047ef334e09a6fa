/*
 * Fills a grid with one fixed mall-transfer row when the page is constructed. The row combines a
 * fixed mall name, two client codes from CustomCreatorAttribute.Default() and the client's check
 * date. It is built on a worker task, and a continuation binds it to the grid and closes the busy
 * message.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Controls;
using Privirio.Trade.Query.Model;
using COM.TradeCore;
using TORREBEX.Communication;
using COM.Model;
using Privirio.Trade.HangT2;
using COM.TradeCore.Utilities;
using System.Threading.Tasks;
using TORREBEX.WPF.Controls;

namespace Privirio.Trade.Query.View
{
    public partial class Transfer2Mall : Page
    {
        #region 构造函数
        public Transfer2Mall()
        {
            InitializeComponent();

            ClientModel client = PublicVariable.Container.GetInstance<ClientModel>();
            // Read here on the constructing thread, then captured by the worker task below.
            DateTime checkdate = client.Properties["CURRENT_CHECK_DATE"].ToString().ToDateTime("yyyy-MM-dd");
            Task.Factory.StartNew(() =>
            {
                ObservableCollection<Transfer2MallModel> obj = new ObservableCollection<Transfer2MallModel>();
                obj.Add(new Transfer2MallModel()
                {
                    ALT_S_NAME = "示例商城",
                    INVE_CD=CustomCreatorAttribute.Default().ClientCodeSource.ToString(),
                    INVE_CD1=CustomCreatorAttribute.Default().ClientCodeCredit.ToString(),
                    BIZ_DT= checkdate.ToString("yyyy-MM-dd")
                });


                return obj;
            }, CancellationToken.None).ContinueWith(r =>
            {
                dgData.ItemsSource =  r.Result;
                Toast.CloseBusyMessage();
            }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());

        }
        #endregion
    }
}
