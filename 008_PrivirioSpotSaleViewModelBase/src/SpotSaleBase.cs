/*
 * Holds the product being traded in a spot-sale view model, and a paged order grid. For the
 * product, stock data from a code lookup or a pushed quote flows through UpdataStock. UpdataStock
 * records tradeStock, sets IsLinkHq and, via UpdateUI, copies the code and name into ProdCode and
 * ProdName. LockCode freezes all of this except tradeStock. For the grid, QueryCmd runs Query to
 * load a first page into Datas, GetMore appends further pages starting at index, and Refresh
 * clears both before querying again. A dated grid variant adds notifying start and end dates.
 */
using COM.Common;
using COM.Interface;
using COM.Model;
using TORREBEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Data;

namespace Privirio.SpotSale.ViewModelBase
{
    public partial class SpotSaleBase:TORREBEX.WPF.Core.ViewModelBase
    {

      /// <summary>
      /// Last stock passed to UpdataStock, stored even when LockCode is set or the stock is null.
      /// </summary>
      protected  Stock tradeStock;

      public bool LockCode { get; set; }

      public bool SubmitFailed { get; set; }

      private string prodCode;

      public string ProdCode
      {
          get { return prodCode; }
          set { prodCode = value; OnPropertyChanged("ProdCode"); }
      }
      public string ProdName { get; set; }

      public int Amount{ get; set; }

      public bool IsLinkHq { get; set; }

      /// <summary>
      /// Asks the quote helper to take tradeStock; if it refuses, the code is looked up again
      /// through OnCodeChange, which may replace ProdCode.
      /// </summary>
      protected void ManualUpdata()
      {
          if (QuoteRpcHelper.GetInstance().OnSetCode(tradeStock))
          {
              IsLinkHq = true;
          }
          else
          {
              this.OnCodeChange(tradeStock.Code);
          }
      }

      /// <summary>
      /// Only a pushed quote whose code equals ProdCode is applied, and it is applied with false so
      /// ProdCode is not rewritten.
      /// </summary>
      protected void MsgHandle(COM.Model.Stock value, EventArgs args)
      {
          if (value != null && (value.Code == this.ProdCode))
          {
              UpdataStock(value, false);
          }
          else
          {
              if ((value != null) && COM.Context.CoreContext.GetUserDataCenter().StockIt.ContainsKey(value.Code) && (value.Code == this.ProdCode))
              {
                  Stock stock = COM.Context.CoreContext.GetUserDataCenter().StockIt[value.Code];
                  this.UpdataStock(stock, false);
              }
          }
      }

      protected void SetFocus()
      {
          this.OnEvtSendMsg2UI("setint2Focus", this, null);
      }

      /// <summary>
      /// With LockCode set a code change is ignored; otherwise the looked-up stock, possibly null,
      /// goes to UpdataStock with ProdCode replaced.
      /// </summary>
      protected virtual void OnCodeChange(string code)
      {
          if (this.LockCode)
          {
              
          }
          else
          {
              this.UpdataStock(QuoteRpcHelper.GetInstance().GetStockByCode(code), true);
          }
      }

      private void UpdateWhenNotLinkHq()
      {
          if (tradeStock == null)
          {
              return;
          }
          if (string.IsNullOrEmpty(tradeStock.Code))
          {
              this.ProdCode = tradeStock.Code;
              this.ProdName = tradeStock.Name;
          }
          else
          {
              Stock stock = QuoteRpcHelper.GetInstance().GetStockByCode(tradeStock.Code);
              this.UpdateUI(stock, true);
          }
      }

      protected virtual void UpdataStock(Stock curStock, bool IsNeedChangeProdCode = true)
      {
          this.tradeStock = curStock;
          // Under LockCode only tradeStock changes; a non-null stock sets IsLinkHq and refreshes
          // the UI, while null clears it and falls back to UpdateWhenNotLinkHq.
          if (this.LockCode)
          {

          }
          else if (curStock != null)
          {
              IsLinkHq = true;
              this.UpdateUI(curStock, IsNeedChangeProdCode);
          }
          else
          {
              IsLinkHq = false;
              this.UpdateWhenNotLinkHq();
          }
      }

      /// <summary>
      /// The name is always copied, but the code only when IsNeedChangeProdCode is true, so pushed
      /// quotes keep the current ProdCode; curStock must not be null.
      /// </summary>
      protected virtual void UpdateUI(Stock curStock, bool IsNeedChangeProdCode)
      {
          if (IsNeedChangeProdCode)
          {
              this.ProdCode = curStock.Code;
          }
          this.ProdName = curStock.Name;
      }
    }


    public partial class DataGridViewModelBase : TORREBEX.WPF.Core.ViewModelBase, ITradeFunc, IExport2File, IExTradeFunc
    {

        /// <summary>
        /// Resets the more-data flags, then runs the query asynchronously; the result replaces
        /// Datas and index becomes its count, the offset used by GetMore.
        /// </summary>
        protected virtual void Query(object obj)
        {
            int count = obj is int ? (int)obj : 20;
            isMoreGetting = false;
            queryCmd.RequestMoreData = false;
            queryCmd.AnsyCommand<List<Order>>(cmd=>cmd.RequestComplete=false,r => { 
                this.Datas = r;
                 index = Datas.Count;
            }); // 查
        }

        public virtual void RefreshCurrent()
        {

        }
        /// <summary>
        /// Empties Datas and zeroes index before running Query again.
        /// </summary>
        public void Refresh()
        {
            Datas = new List<Order>();
            index = 0;
            Query(null);
        }

        public virtual void LoadPage()
        {

        }
        public virtual void UnLoadPage()
        {

        }
        public bool CanGetMore()
        {
            return HasMore();
        }
        /// <summary>
        /// Sends index as BeginIndex and appends the returned page; e.g. with 20 rows loaded
        /// BeginIndex is "20", and 15 more rows make index 35.
        /// </summary>
        public virtual void GetMore()
        {
            queryCmd.BeginIndex = index.ToString();
            queryCmd.AnsyCommand<List<Order>>(cmd => cmd.RequestComplete=false,r =>
            {
                System.Windows.MessageBox.Show("go on~");
                this.Datas.AddRange(r);
                index = Datas.Count;
            }); // 查
        }
        /// <summary>
        /// CanGetMore delegates here; the answer is the inverse of isLast, which starts false.
        /// </summary>
        public virtual bool HasMore()
        {
            return !isLast;
        }
        public virtual bool IsMoreGetting()
        {
            return isMoreGetting;
        }
        /// <summary>
        /// Converts Grid's model to a DataTable and writes it to file through ExcelHelper; Grid
        /// must be set first, result stays null and true is returned.
        /// </summary>
        public virtual bool Export2Excel(string file, out string result)
        {
            result = null;
            ExcelHelper excelHelper = new ExcelHelper(file);
            DataTable table = Grid.Model.ToTable(false);
            excelHelper.DatatableToExcel(table);
            return true;
        }


        /// <summary>
        /// Binds QueryCmd to Query, so executing the command runs a first-page load.
        /// </summary>
        public DataGridViewModelBase()
        {
            queryCmd = new UserCommand(Query);
        }

        protected List<Order> Datas = new List<Order>();

        public TORREBEX.WPF.Controls.HsDataGrid Grid { get; set; }

        private UserCommand queryCmd;

        public UserCommand QueryCmd
        {
            get { return queryCmd; }
        }

        private System.Windows.Visibility visloading = System.Windows.Visibility.Visible;

        public System.Windows.Visibility Visloading
        {
            get { return visloading; }
            set { visloading = value; OnPropertyChanged("Visloading"); }
        }

        protected int index = 0;

        protected bool isLast = false;

        protected bool isMoreGetting = false;

        public virtual bool CanExport()
        {
            return true;
        }
    }
    public class DatagridWithDateViewModel : DataGridViewModelBase
    {
        private DateTime startDate;

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; OnPropertyChanged("StartDate"); }
        }
        private DateTime endDate;

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; OnPropertyChanged("EndDate"); }
        }

        private bool isEnable = true;

        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; OnPropertyChanged("IsEnable"); }
        }

        protected string lastQueryStartDate = null;
        protected string lastQueryEndDate = null;
    }
}
