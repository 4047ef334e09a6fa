/*
 * Base class for the main trading window's view model. It holds the menu list LstMenu and a
 * protected latestID, and declares abstract members that each subclass fills in: the page for an
 * ID, the layout state, whether to refresh, the main window, a settings string, the ID for a
 * shortcut key, and content refresh by ID.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;
using TORREBEX.WPF.Core;
using COM.Model;
using TORREBEX.WPF.WebBrowser;
using COM.T2;
using TORREBEX.Tools;
using System.Windows;
using COM.Layout;
using TORREBEX.WPF.Controls;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using PRIVIRIO.Controls.UIHelp;
using COM.XmlOperate;
namespace PRIVIRIO.Controls.ViewModel
{
    public abstract class TradeMainViewModelBase : ViewModelBase
    {
        #region 菜单项目

        private List<MenuInfo> lstMenu;

        /// <summary>
        /// 菜单
        /// </summary>
        public List<MenuInfo> LstMenu
        {
            get { return lstMenu; }
            set
            {
                // Notification is raised only when the whole list is replaced; adding to or
                // removing from the List raises nothing.
                lstMenu = value;
                this.OnPropertyChanged("LstMenu");
            }
        }

        #endregion

        /// <summary>
        /// Protected so subclasses can read and set it; each subclass decides through GetLatestID
        /// what value it reports.
        /// </summary>
        protected int latestID;

        public abstract int GetLatestID();

        public abstract Page GetPage(int id);

        public abstract LayoutOperation.TrendState GetTradeLayout();

        public abstract bool IsNeedRefresh();
        /// <summary>
        /// 获取主界面
        /// </summary>
        /// <returns></returns>
        public abstract Window GetSysWind();

        /// <summary>
        /// 获取配置字符串
        /// </summary>
        /// <returns></returns>
        public abstract string GetSetStr();

        /// <summary>
        /// 获取快捷键id
        /// </summary>
        /// <returns></returns>
        public abstract int GetQuickKeyId(Key shutKey);
        public abstract void RefreshContent(int id);
    }
}
