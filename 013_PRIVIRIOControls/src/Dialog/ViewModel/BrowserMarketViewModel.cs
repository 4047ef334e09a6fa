/*
 * View model for a market-picking dialog. It holds two market name and id pairs plus the chosen
 * market id. On construction it scans the signed-in user's menu tree for an entry whose URL points
 * at T2neeq.html beside the running assembly. That entry's Id and Title are copied into the ys
 * pair.
 */
using TORREBEX.Tools;
using TORREBEX.WPF.Core;
using System;
using System.Reflection;
using H5Service;
using System.Windows;

namespace PRIVIRIO.Controls.Dialog.ViewModel
{
    internal class BrowserMarketViewModel : ViewModelBase
    {
        /// <summary>
        /// Plain backing fields, filled directly by GetMarketMenuName or through the setters.
        /// Unlike SelectedMarketId, these setters raise no change notification.
        /// </summary>
        private string _ddjyMarketName;
        private int _ddjyMarketId;
        private string _ysjyMarketName;
        private int _ysjyMarketId;

        public string marketName_ddjy
        {
            get
            {
                return this._ddjyMarketName;
            }
            set
            {
                this._ddjyMarketName = value;
            }
        }

        public int marketId_ddjy
        {
            get
            {
                return this._ddjyMarketId;
            }
            set
            {
                this._ddjyMarketId = value;
            }
        }

        public string marketName_ys
        {
            get
            {
                return this._ysjyMarketName;
            }
            set
            {
                this._ysjyMarketName = value;
            }
        }

        public int marketId_ys
        {
            get
            {
                return this._ysjyMarketId;
            }
            set
            {
                this._ysjyMarketId = value;
            }
        }

        /// <summary>
        /// The chosen market, a MARKETCONST market number; 0 while none is chosen, which the window
        /// shows as Shanghai.
        /// </summary>
        public int SelectedMarketId
        {
            // Unlike the other properties, this value is held by the base class's
            // GetValue/SetValue store rather than a field here.
            get { return GetValue(() => SelectedMarketId); }
            set { SetValue(() => SelectedMarketId, value); }
        }

        public BrowserMarketViewModel()
        {
            // The ys pair is resolved once, at construction. Later menu changes are not picked up.
            this.GetMarketMenuName();
        }

        private void GetMarketMenuName()
        {
            // With no menu info, the ys pair keeps its defaults, null and 0.
            if (null != UserInfoManager.menuInfo && null != UserInfoManager.menuInfo.TitleList)
            {
                for (int index = 0; index < UserInfoManager.menuInfo.TitleList.Count; ++index)
                {
                    if (null != UserInfoManager.menuInfo.TitleList[index].SubMenuList)
                    {
                        for (int n = 0; n < UserInfoManager.menuInfo.TitleList[index].SubMenuList.Count; ++n)
                        {
                            string url = UserInfoManager.menuInfo.TitleList[index].SubMenuList[n].Url;

                            if (string.Equals(url, ("file:///" + Assembly.GetExecutingAssembly().Location.Substring(0, Assembly.GetExecutingAssembly().Location.LastIndexOf("\\")) + "/" + "T2neeq.html").Replace("\\", "/")) || string.Equals(url, (Assembly.GetExecutingAssembly().CodeBase.Substring(0, Assembly.GetExecutingAssembly().CodeBase.LastIndexOf("/")) + "/" + "T2neeq.html")))
                            {
                                this._ysjyMarketId = UserInfoManager.menuInfo.TitleList[index].SubMenuList[n].Id;
                                this._ysjyMarketName = UserInfoManager.menuInfo.TitleList[index].SubMenuList[n].Title;
                            }
                        }
                    }
                }
            }
        }
    }
}
