/*
 * Builds a menu settings window from the XML menu configuration loaded through
 * DESCryptoService.GetDocument. Each first-level node becomes a labelled row with a group
 * checkbox, plus one HsCheckBox for each child menu item; items flagged IsHotButton start checked,
 * up to FUNC_BUTTON_COUNT. DrawCheckedItems mirrors every checked item into wrpPnlResult as a
 * label and a function-key combo box, and records the combos in cmbHotList. On OK or closing,
 * VerifHotKey rebuilds each FuncMenuModel's visibility and hot key from those combos and rejects
 * duplicate keys. SaveFuncMenuSet then writes HotKey and IsHotButton back into the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Controls;
using System.Windows;
using COM.Model;
using COM.XmlOperate;
using TORREBEX.WPF.Controls;
using System.Windows.Media;
using TORREBEX.Tools;

namespace PRIVIRIO.Controls.Dialog
{
    /// <summary>
    /// 基本功能菜单设置窗口
    /// </summary>
    public partial class frmFuncMenuSet : Window
    {
        /// <summary>
        /// Cap on how many items may be checked and shown in the result panel; it is enforced while
        /// building, in the check handlers and in DrawCheckedItems.
        /// </summary>
        public const int FUNC_BUTTON_COUNT = 15;

        public CeateFuncMenuDelegate ceateFuncMenu;

        /// <summary>
        /// 功能菜单集合
        /// </summary>
        public List<FuncMenuModel> funcMenuList = new List<FuncMenuModel>();
        /// <summary>
        /// 快捷按钮集合
        /// </summary>
        public List<FuncMenuModel> funcMenuHotList = new List<FuncMenuModel>();
        /// <summary>
        /// CheckBox(必选列表)菜单项集合
        /// </summary>
        public List<CheckModel> funcChkList = new List<CheckModel>();
        /// <summary>
        /// CheckBoxList控件菜单项集合
        /// </summary>
        public List<HsCheckBox> funcChkbList = new List<HsCheckBox>();
        /// <summary>
        /// comboBox菜单项集合
        /// </summary>
        public List<ComboBox> cmbHotList = new List<ComboBox>();

        /// <summary>
        /// Number of entries currently drawn in the result panel; DrawCheckedItems recounts it, and
        /// the check handlers compare it with FUNC_BUTTON_COUNT. The build method uses a local of
        /// the same name instead.
        /// </summary>
        private int chkCount = 0; //已选中


        public frmFuncMenuSet()
        {

            // The menu is built right after InitializeComponent, because it fills funcPnl and
            // wrpPnlResult, which must already exist.
            InitializeComponent();
            createFuncMenu();
        }

        public void redrawFuncSet()
        {
            // Rebuilds everything from the file; unsaved checkbox and combo choices are lost
            // because cmbHotList is cleared before redrawing.
            createFuncMenu();
        }

        /// <summary>
        /// 生成功能菜单配置
        /// </summary>
        private void createFuncMenu()
        {
            // Clearing every list and both panels first keeps a rebuild from duplicating rows or
            // leaving stale controls behind.
            funcMenuList.Clear();
            funcMenuHotList.Clear();
            funcChkbList.Clear();
            cmbHotList.Clear();
            funcPnl.Children.Clear();
            wrpPnlResult.Children.Clear();

            HSXmlReader xmlReader = new HSXmlReader();
            xmlReader.Document = DESCryptoService.GetDocument("Config\\sys\\SystemFuncAll\\ChAgricNetworkMenu.xml");

            // countMenu numbers the groups for the striped background; this local chkCount counts
            // pre-checked items across all groups, so the initial selection stops at the cap.
            Int32 countMenu = 0;
            Int32 chkCount = 0;
            XmlNode xnode = xmlReader.GetXmlNode("ChAgricNetworkMenu", 0);
            if (xnode.ChildNodes == null) return;
            foreach (XmlNode xnodeD1 in xnode.ChildNodes)
            {
                countMenu++;
                if (xnodeD1.ChildNodes == null) continue;
                Label lbl = new Label();
                lbl.Content = xnodeD1.Attributes["Name"].Value;
                lbl.Name = xnodeD1.Attributes["ID"].Value;

                //菜单项组合
                WrapPanel wpnl = new WrapPanel();
                wpnl.Width = 850;
                wpnl.Height = 20;
                wpnl.Margin = new Thickness(10, 5, 10, 0);
                wpnl.Orientation = Orientation.Horizontal;
                // Even-numbered groups (2nd, 4th, …) get the AliceBlue stripe.
                if (countMenu % (int)2 == 0) wpnl.Background = Brushes.AliceBlue;

                //菜单项组合容器高度
                if ((xnodeD1.ChildNodes.Count) % 6 == 0)
                {
                    // Allots 22 units of height per started row of six items: 12 items give 22*2 =
                    // 44, and 13 items give 13/6 = 2, plus 1, so 22*3 = 66.
                    wpnl.Height = ((wpnl.Height + 2) * (xnodeD1.ChildNodes.Count / 6));
                }
                else
                {
                    wpnl.Height = ((wpnl.Height + 2) * (xnodeD1.ChildNodes.Count / 6 + 1));
                }
                // Counts the pre-checked items in this group only; it decides whether the group
                // checkbox starts checked.
                int chkItemCount = 0;

                //生成菜单Label的CheckBox(必选项)
                foreach (XmlNode xnodeD2 in xnodeD1.ChildNodes)
                {
                    bool isHotKey = false;

                    #region 处理快捷按钮

                    // A missing attribute makes the indexer return null, so .Value throws and the
                    // item is skipped. Each item therefore needs IsHotButton, ID, ShortName,
                    // HotKey and No, and also Name when ShortName is empty.
                    try
                    {
                        string menuVisible = "";//按钮是否可见
                        string menuHotKey = "";//按钮热健
                        menuVisible = xnodeD2.Attributes["IsHotButton"].Value;
                        // An empty or non-boolean IsHotButton counts as false; Convert.ToBoolean
                        // accepts "True"/"False" in any letter case.
                        if (menuVisible != "")
                        {
                            try
                            {
                                isHotKey = Convert.ToBoolean(menuVisible);
                            }
                            catch (Exception)
                            {
                                isHotKey = false;
                            }
                        }

                        FuncMenuModel funcInfo = new FuncMenuModel();
                        funcInfo.MenuID = xnodeD2.Attributes["ID"].Value;

                        // ShortName is the display name when present; otherwise Name is used.
                        menuHotKey = xnodeD2.Attributes["ShortName"].Value;
                        if (menuHotKey == "")
                        {
                            menuHotKey = xnodeD2.Attributes["Name"].Value;
                        }
                        funcInfo.MenuName = menuHotKey;
                        funcInfo.MenuHotKey = xnodeD2.Attributes["HotKey"].Value;
                        funcInfo.MenuNO = xnodeD2.Attributes["No"].Value;
                        funcInfo.IsVisble = isHotKey;

                        funcInfo.MenuParentID = lbl.Name;
                        funcInfo.MenuCompName = funcInfo.MenuName + funcInfo.MenuHotKey;

                        //生成必选Checkbox
                        HsCheckBox ckb = new HsCheckBox();

                        ckb.Content = funcInfo.MenuName + " ";
                        if (funcInfo.MenuHotKey == "")
                        {
                            // The name encodes "chk" + ID + "_" + hot key, for example ID "A1"
                            // with "F3" gives "chkA1_F3" and no key gives "chkA1_".
                            // DrawCheckedItems and VerifHotKey parse the ID and key back out of
                            // it, so an ID containing "_" would be cut at that character.
                            ckb.Name = "chk" + funcInfo.MenuID + "_";
                        }
                        else
                        {
                            ckb.Name = "chk" + funcInfo.MenuID + "_" + funcInfo.MenuHotKey;
                        }
                        ckb.Width = 150;
                        // The group ID goes in Tag; the group checkbox handlers find their items
                        // by matching this tag.
                        ckb.Tag = lbl.Name;//组名
                        // A flagged item starts checked only while fewer than FUNC_BUTTON_COUNT
                        // items are already checked across all groups; later flagged items start
                        // unchecked.
                        if (chkCount < FUNC_BUTTON_COUNT)
                        {
                            ckb.IsChecked = isHotKey;
                            if (isHotKey)
                            {
                                chkItemCount++;
                                chkCount++;
                            }
                        }
                        else
                        {
                            ckb.IsChecked = false;
                        }

                        // Handlers are attached after IsChecked is set, so the initial state does
                        // not fire Ckb_Checked or trigger a redraw for every item.
                        ckb.Checked += new RoutedEventHandler(Ckb_Checked);
                        ckb.Unchecked += new RoutedEventHandler(Ckb_Unchecked);

                        wpnl.Children.Add(ckb);
                        // Both lists grow in step here, but funcMenuList is sorted afterwards, so
                        // later code matches models to controls by ID, not by index.
                        funcMenuList.Add(funcInfo);
                        funcChkbList.Add(ckb);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    #endregion
                }

                //生成菜单按钮组合容器
                StackPanel spnl = new StackPanel();
                spnl.Orientation = Orientation.Horizontal;

                //生成菜单分组Check
                CheckBox chkP = new CheckBox();
                chkP.Margin = new Thickness(1, 7, 0, 0);
                // The "chkP" prefix is four characters; the group handlers strip it with
                // Substring(4) to recover the group ID.
                chkP.Name = "chkP" + lbl.Name;
                chkP.Tag = Convert.ToString(xnodeD1.ChildNodes.Count);
                // The group box starts checked when at least one of its items is pre-checked; its
                // handlers are attached afterwards, so this fires nothing.
                if (chkItemCount >= 1)
                {
                    chkP.IsChecked = true;
                }

                chkP.Checked += new RoutedEventHandler(ChkP_Checked);
                chkP.Unchecked += new RoutedEventHandler(chkP_Unchecked);

                spnl.Children.Add(lbl);
                spnl.Children.Add(chkP);

                funcPnl.Children.Add(spnl);
                funcPnl.Children.Add(wpnl);
            }

            // Sorts the models by MenuNO, then draws the result panel from the checkboxes' initial
            // state.
            sortFuncMenuList();
            DrawCheckedItems();
        }

        private void Ckb_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking only redraws; the recount lowers chkCount and frees a slot under the cap.
            DrawCheckedItems();
        }

        private void chkP_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;
            // Unchecks every item whose tag contains the group ID; each change raises
            // Ckb_Unchecked and redraws. Matching is by substring, so group "M1" also matches
            // items tagged "M10".
            String chkGroupName = ((CheckBox)sender).Name.Substring(4);
            for (Int32 i = 0; i <= funcChkbList.Count - 1; i++)
            {
                String chkGroup = "";
                chkGroup = funcChkbList[i].Tag.ToString();
                if (chkGroup.Contains(chkGroupName))
                {
                    funcChkbList[i].IsChecked = false;
                }
            }
        }

        /// <summary>
        /// 重新设置分类菜单全选菜单
        /// </summary>
        /// <param name="chkGroupName"></param>
        private void resetCheckAllParent(String chkGroupName)
        {
            Int32 ckdCount = 0;
            for (Int32 i = 0; i <= funcChkbList.Count - 1; i++)
            {
                String chkGroup = "";
                chkGroup = funcChkbList[i].Tag.ToString();
                if (chkGroup.Contains(chkGroupName))
                {
                    if (funcChkbList[i].IsChecked == true) ckdCount++;
                }
            }
        }

        /// <summary>
        /// 分类菜单全选改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkP_Checked(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;

            // If the cap is already reached, the group box is reverted. chkP_Unchecked is detached
            // during the revert so the group's already-ticked items stay checked.
            String chkGroupName = ((CheckBox)sender).Name.Substring(4);
            if (chkCount >= FUNC_BUTTON_COUNT)
            {
                System.Windows.MessageBox.Show("最多只能勾选" + FUNC_BUTTON_COUNT.ToString() + "个菜单。");
                ((CheckBox)sender).Unchecked -= chkP_Unchecked;
                ((CheckBox)sender).IsChecked = false;
                ((CheckBox)sender).Unchecked += chkP_Unchecked;
            }
            else
            {
                // Each item set to true raises Ckb_Checked, which redraws and raises chkCount, so
                // this loop sees the growth and stops with a message once the cap is hit. Items
                // already checked raise no event.
                for (Int32 i = 0; i <= funcChkbList.Count - 1; i++)
                {
                    if (chkCount >= FUNC_BUTTON_COUNT)
                    {
                        System.Windows.MessageBox.Show("最多只能勾选" + FUNC_BUTTON_COUNT.ToString() + "个菜单。");
                        return;
                    }
                    String chkGroup = "";
                    chkGroup = funcChkbList[i].Tag.ToString();
                    if (chkGroup.Contains(chkGroupName))
                    {
                        funcChkbList[i].IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// 生成快捷键配置组合框
        /// </summary>
        /// <returns></returns>
        private ComboBox CreateHotKeyCombox()
        {
            ComboBox combox = new ComboBox();
            combox.SelectedIndex = 0;
            combox.Height = 20;
            combox.Width = 45;
            // Offers F1–F9 and F12, ten entries in all: indices 0–8 are F1–F9, and index 9 is F12.
            for (int i = 1; i <= 12; i++)
            {
                //清空和导出类型隐藏
                if (i == 10 || i == 11) continue;
                combox.Items.Add("F" + i.ToString());
            }
            return combox;
        }
        /// <summary>
        /// 菜单信息框重绘
        /// </summary>
        private void DrawCheckedItems()
        {
            // chkCount is rebuilt from zero. Each existing combo's selection is remembered by name
            // before the panel is cleared, so a user's choice survives the redraw for items still
            // checked.
            this.chkCount = 0;
            Dictionary<string, int> oldIndex = new Dictionary<string, int>();
            foreach (ComboBox oldCmb in cmbHotList) oldIndex[oldCmb.Name] = oldCmb.SelectedIndex;
            wrpPnlResult.Children.Clear();
            cmbHotList.Clear();
            // Entries follow funcChkbList order, that is the file order, and stop at
            // FUNC_BUTTON_COUNT even if more boxes are checked.
            foreach (CheckBox chkbox in funcChkbList)
            {
                if (chkbox.IsChecked == true)
                {
                    if (this.chkCount >= FUNC_BUTTON_COUNT)
                    {
                        break;
                    }

                    StackPanel spnl = new StackPanel();
                    // The content includes the trailing space added when the checkbox was built,
                    // so a 7-character name gives length 8 and the 150 cell, while an 8-character
                    // name gives the 200 cell.
                    if (chkbox.Content.ToString().Length > 8)
                    {
                        spnl.Width = 200;
                    }
                    else
                    {
                        spnl.Width = 150;
                    }
                    spnl.Orientation = Orientation.Horizontal;
                    Label lbl = new Label();
                    lbl.Content = chkbox.Content;
                    ComboBox combox = CreateHotKeyCombox();
                    combox.Width = 50;
                    // Strips "chk", so "chkA1_F3" becomes "cmbA1_F3"; VerifHotKey later recovers
                    // the ID from this name.
                    combox.Name = "cmb" + chkbox.Name.Substring(3);
                    // The key is taken from after the last "_": "chkA1_F3" gives "F3", which is
                    // index 2, and "chkA1_" gives "", so nothing is selected. A key missing from
                    // the list, such as F10, also yields -1.
                    string hotKey = chkbox.Name.Substring(chkbox.Name.LastIndexOf("_") + 1);
                    if (hotKey == "")
                    {
                        combox.SelectedIndex = -1;
                    }
                    else
                    {
                        combox.SelectedIndex = getHotKeyIndex(combox, hotKey);
                    }
                    // A remembered selection overrides the configured key, including -1 when the
                    // user had cleared it.
                    if (oldIndex.ContainsKey(combox.Name)) combox.SelectedIndex = oldIndex[combox.Name];
                    if (chkbox.Name.Contains("CANHoriBuy") || chkbox.Name.Contains("CANArbEntrust"))
                    {
                        // Items whose name contains these two markers keep their configured key;
                        // the disabled combo still takes part in VerifHotKey.
                        combox.IsEnabled = false;
                    }

                    spnl.Children.Add(lbl);
                    spnl.Children.Add(combox);
                    wrpPnlResult.Children.Add(spnl);
                    cmbHotList.Add(combox);
                    this.chkCount++;
                }
            }

        }
        /// <summary>
        /// 获取热健所在下拉控件的索引
        /// </summary>
        /// <param name="cmbMenu"></param>
        /// <param name="hotKEY"></param>
        /// <returns></returns>
        private int getHotKeyIndex(ComboBox cmbMenu, string hotKEY)
        {
            // Linear search that returns -1 once it runs past the item count; the ten-item combos
            // built here end the search at that check.
            for (int i = 0; i <= 14; i++)
            {
                if (cmbMenu.Items.Count == i) return -1;
                if (cmbMenu.Items[i].ToString() == hotKEY)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// 菜单CheckBox改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ckb_Checked(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;
            // At the cap the new tick is reverted, which raises Ckb_Unchecked and redraws without
            // it. Otherwise the loop re-sets the same-named box, which is already true and so
            // fires nothing, and the redraw adds the item.
            String chkName = ((CheckBox)sender).Name;
            if (chkCount >= FUNC_BUTTON_COUNT)
            {
                System.Windows.MessageBox.Show("最多只能勾选" + FUNC_BUTTON_COUNT.ToString() + "个菜单。");
                ((CheckBox)sender).IsChecked = false;
            }
            else
            {
                for (Int32 i = 0; i <= funcChkbList.Count - 1; i++)
                {
                    if (funcChkbList[i].Name == chkName)
                    {
                        funcChkbList[i].IsChecked = true;
                    }
                }
                DrawCheckedItems();
            }
        }

        /// <summary>
        /// 保存配置的菜单
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // On a duplicate key nothing is saved and the window stays open. Hide, not Close,
            // keeps the window object and does not run Window_Closing.
            if (!VerifHotKey()) return;
            sortFuncMenuList();
            Hide();
            SaveFuncMenuSet();
        }

        /// <summary>
        /// 验证快捷键设置是否合理
        /// </summary>
        /// <returns></returns>
        private bool VerifHotKey()
        {
            // Every model is first reset to hidden with no key, so only items with a combo in the
            // result panel end up visible. This reset persists even when the check fails.
            string menuID = "";
            //验证快捷键
            for (Int32 i = 0; i <= funcMenuList.Count - 1; i++)
            {
                funcMenuList[i].IsVisble = false;
                funcMenuList[i].MenuHotKey = "";
            }

            string hotKEYList = "";
            foreach (ComboBox combox in cmbHotList)
            {
                // Recovers the ID: "cmbA1_F3" becomes "A1_F3", then everything up to the first "_"
                // gives "A1".
                menuID = combox.Name.Substring(3);
                int pos = menuID.IndexOf("_");
                menuID = menuID.Substring(0, pos);
                for (Int32 i = 0; i <= funcMenuList.Count - 1; i++)
                {
                    if (menuID == funcMenuList[i].MenuID)
                    {
                        funcMenuList[i].IsVisble = true;
                        // With no key chosen, the item stays visible with an empty hot key and
                        // skips the duplicate test.
                        if (combox.SelectedValue != null)
                        {
                            funcMenuList[i].MenuHotKey = combox.SelectedValue.ToString();
                            // Keys are collected as "F3_ " tokens; the trailing underscore keeps
                            // "F1_" from matching inside "F12_ ".
                            if (hotKEYList.Contains(funcMenuList[i].MenuHotKey + "_"))
                            {
                                System.Windows.MessageBox.Show(funcMenuList[i].MenuHotKey + "快捷键重复设置，请修改。");
                                combox.Focus();
                                return false;
                            }
                            else
                            {
                                hotKEYList = hotKEYList + funcMenuList[i].MenuHotKey + "_ ";
                            }
                        }
                        funcMenuList[i].MenuCompName = funcMenuList[i].MenuName + funcMenuList[i].MenuHotKey;
                        // Stops at the first model with this ID.
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        ///  按照MenuNo排序
        /// </summary>
        private void sortFuncMenuList()
        {
            // Exchange sort ascending by MenuNO read as Int16; an empty number is replaced in the
            // model by "888", so for example "3", "", "1" become "1", "3", "888". A non-numeric or
            // out-of-range number throws from Convert.ToInt16, and nothing here catches it.
            for (int i = 0; i < funcMenuList.Count - 1; i++)
            {
                for (int j = i; j < funcMenuList.Count; j++)
                {
                    if (funcMenuList[i].MenuNO == "") funcMenuList[i].MenuNO = "888";
                    if (funcMenuList[j].MenuNO == "") funcMenuList[j].MenuNO = "888";
                    if (Convert.ToInt16(funcMenuList[i].MenuNO) > Convert.ToInt16(funcMenuList[j].MenuNO))
                    {
                        FuncMenuModel funcMenu = funcMenuList[i];
                        funcMenuList[i] = funcMenuList[j];
                        funcMenuList[j] = funcMenu;
                    }
                }
            }
        }

        /// <summary>
        /// 保存菜单设置
        /// </summary>
        private void SaveFuncMenuSet()
        {
            // Rereads the file and, for each second-level node, copies HotKey and IsHotButton
            // ("True"/"False") from the model with the same ID; nodes with no matching model keep
            // their attributes.
            XmlDocument xmlDoc = DESCryptoService.GetDocument("Config\\sys\\SystemFuncAll\\ChAgricNetworkMenu.xml");
            XmlNodeList docNodeList = xmlDoc.SelectSingleNode("ChAgricNetworkMenu").ChildNodes;
            for (int i = 0; i <= docNodeList.Count - 1; i++)//一级菜单
            {
                for (int j = 0; j <= docNodeList[i].ChildNodes.Count - 1; j++)//二级菜单
                {
                    XmlNode node = docNodeList[i].ChildNodes[j];
                    XmlElement newValue = (XmlElement)node;
                    foreach (FuncMenuModel nd in funcMenuList)
                    {
                        string ID = node.Attributes["ID"].Value;
                        if (nd.MenuID == ID)
                        {
                            newValue.SetAttribute("HotKey", nd.MenuHotKey);
                            newValue.SetAttribute("IsHotButton", nd.IsVisble.ToString());
                            break;
                        }
                    }
                }
            }
            // Saves to the same relative path, so the file written depends on the process's
            // current directory.
            xmlDoc.Save("Config\\sys\\SystemFuncAll\\ChAgricNetworkMenu.xml");
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing runs the same check; a duplicate key cancels the close, and otherwise the
            // settings are saved without re-sorting, which matters little because the save matches
            // nodes by ID.
            if (!VerifHotKey())
            {
                e.Cancel = true;
            }
            else
            {
                SaveFuncMenuSet();
            }
        }
    }
}
