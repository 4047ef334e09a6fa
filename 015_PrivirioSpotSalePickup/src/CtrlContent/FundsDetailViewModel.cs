using System;
using System.Data;
using System.Windows;
using COM.T2;
using Galriro.SpotSale.T2;
using Privirio.SpotSale.ViewModelBase;
using TORREBEX.Communication;

namespace Privirio.SpotSale.CtrlContent
{
    /// <summary>
    /// 资金明细 (page PQFundsDetail): the account's fund movements over a date range, for one product
    /// or, with no code, for all; the rows are shown as the server answers them.
    /// </summary>
    public class FundsDetailViewModel : DatagridWithDateViewModel
    {
        public FundsDetailViewModel()
        {
            EndDate = DateTime.Now.Date;
            StartDate = EndDate.AddDays(-7);
        }

        public string ProdCode
        {
            get { return GetValue(() => ProdCode); }
            set { SetValue(() => ProdCode, value); }
        }

        public DataView LstFundsDetail
        {
            get { return GetValue(() => LstFundsDetail); }
            set { SetValue(() => LstFundsDetail, value); }
        }

        /// <summary>
        /// A start after the end is moved to the day before the end, as on the other date-span pages.
        /// </summary>
        protected override void Query(object obj)
        {
            if (DateTime.Compare(StartDate.Date, EndDate.Date) > 0)
                StartDate = EndDate.AddDays(-1);
            Visloading = Visibility.Visible;
            if (!T2Func.QueryFundsDetail(StartDate.ToString("yyyyMMdd"), EndDate.ToString("yyyyMMdd"), ProdCode, Callback))
            {
                T2Helper.ChangeCMDDateTable(T2FuncCons.QueryFundsDetail, null);
                LstFundsDetail = null;
                Visloading = Visibility.Collapsed;
            }
        }

        public override void RefreshCurrent()
        {
            Query(null);
        }

        private void Callback(IT2ESBMessage esbmsg, DataTable dataTable)
        {
            T2Helper.ChangeCMDDateTable(T2FuncCons.QueryFundsDetail, dataTable);
            LstFundsDetail = dataTable == null ? null : dataTable.DefaultView;
            Visloading = Visibility.Collapsed;
        }

        public override bool CanExport()
        {
            return LstFundsDetail != null && LstFundsDetail.Count > 0;
        }

        public override bool Export2Excel(string file, out string result)
        {
            result = null;
            new COM.Common.ExcelHelper(file).DatatableToExcel(LstFundsDetail.ToTable());
            return true;
        }
    }
}
