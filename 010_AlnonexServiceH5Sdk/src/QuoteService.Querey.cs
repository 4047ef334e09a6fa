using System;
using System.Collections.Generic;
using System.Data;
using COM.Model;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;

namespace Alnonex.Service.H5Sdk
{
    public partial class QuoteService
    {
        public static void Querey()
        {
            // Column names and values are passed as parallel lists, so the order of o and p must
            // match.
            var o = new List<string> { "prod_code", "init_date" };
            var p = new List<object>        {
                        GlobalData.UserId,
                        "5094"
                    };
            IT2ESBMessage request = null;
            try
            {
                request = UcfContext.T2.GetT2Esbmsg(305680, -1, -1, -1, -1);
                request.SystemNo = 2;
                UcfContext.T2.AsyncGetDataTable(request, new OnReceivedDataTableDelegate(OnQueryDataReceived), o, p);
            }
            catch (T2Exception e)
            {
                UcfContext.LogError(e.ToString(), null);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), null);
            }
            finally
            {
                // The request is released right after the asynchronous call is queued, and also
                // when the call throws.
                UcfContext.T2.ReleaseT2Esbmsg(request);
            }
        }

        private static void OnQueryDataReceived(IT2ESBMessage a, DataTable b)
        {
            if (b == null)
            {
                return;
            }
            string strProdcode = null;
            string strName = null;
            foreach (DataRow tempRow in b.Rows)
            {
                strProdcode = tempRow["PROD_CODE"].ToString();
                strName = tempRow["STK_NAME"].ToString();
                // Only names of 21 or more characters are cached in pairCodeName. Shorter names
                // come from the server replies instead.
                if (strName.Length >= 21)
                {
                    pairCodeName.Add(strProdcode, strName);
                }
            }

            if (OninitComplete != null)
            {
                // The listener's return value is stored as the global info-loaded flag. With
                // several listeners only the last result is kept.
                GlobalData.IsGetInfo = OninitComplete(b);
            }
        }
    }
}
