/*
 * Wraps text into minimal UTF-8 HTML pages for the notice and statement views. The content is
 * inserted unchanged, so any markup in it is rendered.
 */
namespace PRIVIRIO.MobileTrading.Controller
{
    /// <summary>
    /// 页面HTML生成
    /// </summary>
    public static class PrivirioHtmlBuilder
    {
        /// <summary>
        /// 公告内容页面：公告内容（可含HTML标记）放入页面主体
        /// </summary>
        public static string CreateNoticeHtml(string content)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"/></head><body>" + content + "</body></html>";
        }

        /// <summary>
        /// 结算单页面：所选日期的结算单标题
        /// </summary>
        public static string CreateStatementHtml(string statement)
        {
            // The statement page is the notice page with a level-3 heading as its whole body.
            return CreateNoticeHtml("<h3>结算单 " + statement + "</h3>");
        }
    }
}
