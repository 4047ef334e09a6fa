using System;
using System.Windows;

namespace TORREBEX.WPF.WebBrowser
{
    /// <summary>
    /// 浏览器控件：对话框使用的导航、HTML 内容与打印（引擎只有 StartUrl，页面经它打开）
    /// </summary>
    public partial class HsWebBrowser
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register("Address", typeof(string), typeof(HsWebBrowser),
            new PropertyMetadata(null, (d, e) => ((HsWebBrowser)d).AddressChanged?.Invoke(d, e)));

        /// <summary>
        /// 当前地址
        /// </summary>
        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// 地址改变事件
        /// </summary>
        public event DependencyPropertyChangedEventHandler AddressChanged;

        /// <summary>
        /// 导航地址
        /// </summary>
        public string NavURL
        {
            get { return Address; }
            set
            {
                StartUrl = value;
                Address = value;
            }
        }

        /// <summary>
        /// 加载HTML内容
        /// </summary>
        public void HsLoadHtml(string html)
        {
            NavURL = "data:text/html;charset=utf-8," + Uri.EscapeDataString(html ?? string.Empty);
        }

        /// <summary>
        /// 设置页面内容
        /// </summary>
        public void SetDocContent(string html)
        {
            HsLoadHtml(html);
        }

        /// <summary>
        /// 打印为PDF（由引擎完成；无引擎时不打印）
        /// </summary>
        public void PrintToPDF(string fileName)
        {
            if (browser != null)
            {
                ((dynamic)browser).PrintToPDF(fileName);
            }
        }
    }
}
