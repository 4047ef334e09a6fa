// Stand-in for the framework's order-slip document (COM.XmlOperate.WordHelper): there is no Word
// here; the slip is written as a text file in the temp folder and opened with the shell.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace COM.XmlOperate
{
    public static partial class WordHelper
    {
        public static bool OpenWord(string bs, string code, string name, string price, string amount, string dealAmount,
            string time, string date, string no, string extra1, string extra2, out string msg)
        {
            try
            {
                string file = Path.Combine(Path.GetTempPath(), "Order_" + no + ".txt");
                File.WriteAllText(file, string.Join(Environment.NewLine, "委托编号: " + no, "买卖: " + bs, "商品: " + code + " " + name,
                    "价格: " + price, "数量: " + amount, "成交数量: " + dealAmount, "日期: " + date + " " + time, extra1, extra2), Encoding.UTF8);
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true });
                msg = file;
                return true;
            }
            catch (Exception e)
            {
                msg = e.Message;
                return false;
            }
        }
    }
}
