/*
 * Builds a window that turns a statement table into a list of StateInfo entries and shows HTML for
 * the date chosen in the picker in an embedded browser. Each row becomes one entry, marked "W"
 * when its progress cell is "0" and "R" otherwise. The constructor picks the first entry's date
 * and calls ShowContent. ShowContent runs again on Query, and for a "W" entry it also asks
 * T2FuncCtrl to review the paper. Confirm writes the version and the click time to a per-user XML
 * file, then closes with DialogResult true.
 */
using COM.Layout;
using COM.Model;
using COM.T2;
using COM.TradeCore;
using COM.XmlOperate;
using PRIVIRIO.MobileTrading.Controller;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PRIVIRIO.Controls.Dialog.View
{
	/// <summary>
	/// StatementWnd.xaml 的交互逻辑
	/// </summary>
	public partial class StatementWnd : HsWindow
	{
		/// <summary>
		/// Holds one entry per table row, in row order. ShowContent takes the first entry whose
		/// DisplayDate equals the picker text.
		/// </summary>
		ObservableCollection<StateInfo> statementList;
		/// <summary>
		/// Holds the last HTML built by ShowContent, which wbContent_AfterBrowserCreated loads into
		/// the browser document again.
		/// </summary>
		string strHtml;
		bool isLoad;
		string tradeDay;

		public StatementWnd(DataTable dtStatement)
		{
			InitializeComponent();

			wbContent.AfterBrowserCreated += new EventHandler(wbContent_AfterBrowserCreated);
			wbContent.AddressChanged += new DependencyPropertyChangedEventHandler(wbContent_AddressChanged);
			statementList = new ObservableCollection<StateInfo>();

			foreach (DataRow item in dtStatement.Rows)
			{
				StateInfo info = new StateInfo();
				info.TradeDate = item["姓名"].ToString();
				// Reformats the date as yyyy-MM-dd so it can equal the picker text. If
				// DateTime.Parse cannot read the cell, it throws and the window is not built.
				info.DisplayDate = DateTime.Parse(item["准考证号"].ToString()).ToString("yyyy-MM-dd");
				info.StatementContent = item["偏离情况"].ToString();
				// Compares the cell as text, so only exactly "0" gives "W".
				if (item["完成进度"].ToString() == "0")
				{
					info.StatementState = "W";
				}
				else
				{
					info.StatementState = "R";
				}
				statementList.Add(info);
			}
			// Changes only the first non-null entry with a non-empty TradeDate: it copies
			// TradeDate into StatementCode, clears the content and stops the loop.
			foreach (var info2 in statementList)
			{
				if (info2 == null)
					continue;
				string id = info2.TradeDate;
				if (!string.IsNullOrEmpty(id))
				{
					info2.StatementCode = id;
					info2.StatementContent = "";
					break;
				}

			}
			// If the table is empty, the picker keeps its own text and ShowContent shows the
			// no-question message.
			if (statementList.Count > 0)
			{
				dtpDate.HsText = statementList[0].DisplayDate;
			}

			isLoad = false;
			// Runs during construction, so a matching "W" entry starts the review call before the
			// window is shown.
			ShowContent();
		}

		#region WebBroswer
		void wbContent_AfterBrowserCreated(object sender, EventArgs e)
		{
			wbContent.SetDocContent(strHtml);
		}

		void wbContent_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			isLoad = true;
		}
		#endregion

		void btnConfirm_Click(object sender, RoutedEventArgs e)
		{
			// KH_INFO names the file under CONFIG, and KH is the key for both stored items.
			string KH_INFO = DataInterface.GetVariableIfc("KH_INFO").ToString().Trim();
			string file_path;
			file_path = @"CONFIG\" + KH_INFO + ".xml";
			string KH = DataInterface.GetVariableIfc("KH").ToString().Trim();
			string SJTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			string CurrentDate = DateTime.Now.ToString("yyyyMMdd");

			try
			{
				XmlConfig stu_xml = new XmlConfig(file_path, "PRIVIRIO_AdvConfig", "Set");//创建XML

				stu_xml.SetItem("PRIVIRIO_Ver", KH, (string)DataInterface.GetVariableIfc("PRIVIRIO_Ver"));
				// Stores the value in the form "yyyy-MM-dd HH:mm:ss=yyyyMMdd".
				stu_xml.SetItem("QuestionSubmitTime", KH, SJTime + "=" + CurrentDate);//储存 点击确定时间
			}
			catch (Exception ex)
			{
				XTrace.WriteLine(ex.Message);
			}

			DialogResult = true;
			Close();
		}

		void ShowContent()
		{
			ConfigEntity config = XmlOperator.GetLayout();
			string statement = "";
			string pdfName;
			StateInfo info = statementList.FirstOrDefault(q => q.DisplayDate == dtpDate.HsText);
			if (info != null)
			{
				if (string.IsNullOrEmpty(info.BarCode))
				{
					pdfName = info.TradeDate + ".pdf";
				}
				else
				{
					pdfName = info.BarCode;
				}
				statement = dtpDate.HsText;

				tradeDay = statement;
				if (info.StatementState == "W")
				{
					// Uses TradeDate when StatementCode is empty. Only the entry changed by the
					// constructor's second loop has StatementCode set.
					string id = string.IsNullOrEmpty(info.StatementCode) ? info.TradeDate : info.StatementCode;

					System.Action action = () =>
					{
						HsMessageBox.Show("无法查看试卷！", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Question);
						Close();
					};
					// PrivirioReviewPaper decides when to run the action. Both "W" and "R" entries
					// then go on to build the HTML.
					T2FuncCtrl.PrivirioReviewPaper(id, statement, action);
				}
				// Builds the HTML from the date text alone.
				strHtml = PrivirioHtmlBuilder.CreateStatementHtml(statement);
				wbContent.HsLoadHtml(strHtml);
				isLoad = true;
			}
			else
			{
				HsMessageBox.Show("当前日期无考题！", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Question);
			}
		}

		void btnQuery_Click(object sender, RoutedEventArgs e)
		{
			ShowContent();
		}

		void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
