/*
 * Backs a window for editing the quote grid: which columns are shown, the theme-wide colours and
 * grid lines, and each column's header and cell font, size, weight, colour and alignment. The
 * per-column editors write only into stockQuotaDict, keyed by the display name selected in
 * listShowCol, and none of it is applied until confirm. btnConfirm_Click saves the column list
 * through the view model, copies the colour pickers into GlobalData.G_OldColorStyleDict and the
 * theme's style XML, and, when any column was edited, pushes those edits into
 * GlobalData.G_OldDataGridDict and the per-column style XML. btnDefault_Click instead resets the
 * view model, the colour dictionary and both XML files to defaults. Localized labels and stored
 * tokens are translated both ways through application resources, so those resource keys must stay
 * in step with the strings compared here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using COM.XmlOperate;
using PRIVIRIO.Controls.Dialog.Model;
using TORREBEX.WPF.Controls;
using COM.Model;
using System.Xml;
using TORREBEX.WPF.Core;
using System.IO;

namespace PRIVIRIO.Controls
{
    public partial class QuotaSetting : HsWindow
    {
        #region 变量
        /// <summary>
        /// Pending per-column edits, keyed by the listShowCol display text rather than the internal
        /// column key. An entry is created on a column's first edit, and later edits overwrite only
        /// the one property they change. SetCustomStyle and SaveCustomToXML skip properties that
        /// are null, empty or not above zero, so untouched properties never reach the grid or the
        /// file.
        /// </summary>
        Dictionary<string, QuotaModel> stockQuotaDict = new Dictionary<string, QuotaModel>();
        /// <summary>
        /// Column configuration handed to the constructor. SaveCustomToXML writes a column's styles
        /// to the file only when the column's internal key equals the Name of one of its LstCols
        /// entries.
        /// </summary>
        private ConfigDatagrid stockColumnsname = new ConfigDatagrid();
        #endregion
        #region 属性

        /// <summary>
        /// Typed view of DataContext. The getter uses 'as', so it yields null when DataContext
        /// holds anything other than a QuotaSetViewModel, and the setter replaces the binding
        /// source of the whole window.
        /// </summary>
        public QuotaSetViewModel QuotaSetWM
        {
            get
            {
                return this.DataContext as QuotaSetViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// The same ConfigDatagrid instance feeds both the new view model and stockColumnsname, so
        /// the columns offered for editing and the set checked while saving come from one object.
        /// </summary>
        public QuotaSetting(ConfigDatagrid stockCol)
        {
            InitializeComponent();
            // DataContext is set after InitializeComponent and before any handler runs, so the
            // QuotaSetWM getter used by the handlers always finds the view model built here.
            this.QuotaSetWM = new QuotaSetViewModel(stockCol);
            this.stockColumnsname = stockCol;
            // Shows the stored grid-line mode as its localized label. If the string form of the
            // GridLinesVisibility resource is none of the four tokens, GetGridLinesTypeText
            // returns "". The box then starts empty, and confirm leaves the grid-line settings
            // alone because ColorSet and SaveQutoSetToXML both skip an empty cmbFrameSet.Text. A
            // missing resource makes ToString throw here.
            cmbFrameSet.Text = GetGridLinesTypeText(Application.Current.Resources["GridLinesVisibility"].ToString());
        }
        #region ColorPicker 事件
        /// <summary>
        /// Records a header font colour for the selected column. The picker's Background colour
        /// acts as the "no change" value: the selection handlers reset SelectedColor to it, and
        /// choosing exactly that colour is ignored. A reset therefore never creates or overwrites
        /// an entry.
        /// </summary>
        private void columnFontColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            if (listShowCol.SelectedItem != null)
            {
                if (columnFontColor.SelectedColor != ((SolidColorBrush)columnFontColor.Background).Color)
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    // Create-or-update pattern shared by every editor handler. A new QuotaModel
                    // carries only this one property, while an existing entry keeps whatever other
                    // properties were already recorded for the column.
                    if (!stockQuotaDict.Keys.Contains(columnName))
                    {
                        QuotaModel model = new QuotaModel();
                        model.ColumnFontColor = new SolidColorBrush();
                        // Converts SelectedColor through its "#AARRGGBB" string form into a new
                        // brush with the same colour, so the model never holds a brush shared with
                        // the picker.
                        model.ColumnFontColor.Color = (Color)ColorConverter.ConvertFromString(columnFontColor.SelectedColor.ToString());
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                    {
                        stockQuotaDict[columnName].ColumnFontColor = new SolidColorBrush();
                        stockQuotaDict[columnName].ColumnFontColor.Color = (Color)ColorConverter.ConvertFromString(columnFontColor.SelectedColor.ToString());
                    }
                }
            }
            else
            {
                // An edit made while no column is selected is not stored. The user is prompted
                // through HsMessageBox.Show with text from IniOperate.GetDisplaySetting, and focus
                // returns to the column list.
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }
        }


        #endregion

        #region ComboBox事件
        /// <summary>
        /// Stores the header font family name exactly as typed or picked. It is not checked here;
        /// SetCustomStyle later builds a FontFamily from it, and SaveCustomToXML writes it as
        /// element text.
        /// </summary>
        private void cmbColumnFontFamily_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (listShowCol.SelectedItem != null)
            {
                // Empty text is ignored, so clearing the box, as both selection handlers do before
                // loading, records nothing for the column.
                if (cmbColumnFontFamily.Text != "")
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if (!stockQuotaDict.Keys.Contains(columnName))
                    {
                        QuotaModel model = new QuotaModel();
                        model.ColumnFontFamily = cmbColumnFontFamily.Text;
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                    {
                        stockQuotaDict[columnName].ColumnFontFamily = cmbColumnFontFamily.Text;
                    }
                }
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }
        }
        #endregion

        #region NumericUpDown 事件
        /// <summary>
        /// Stores the header font size. The control reports a decimal?, which is stored as a
        /// double, so 12.5 becomes 12.5 in ColumnFontSize.
        /// </summary>
        private void numColumnFontSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            if (listShowCol.SelectedItem != null)
            {
                // Zero and null both mean "no size". The selection handlers reset the box to 0,
                // and SetCustomStyle and SaveCustomToXML also skip sizes that are not above 0.
                if (numColumnFontSize.Value != 0 && numColumnFontSize.Value != null)
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if (!stockQuotaDict.Keys.Contains(columnName))
                    {
                        QuotaModel model = new QuotaModel();
                        model.ColumnFontSize = (double)numColumnFontSize.Value;
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                    {
                        stockQuotaDict[columnName].ColumnFontSize = (double)numColumnFontSize.Value;
                    }
                }
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }
        }
        #endregion

        #endregion

        #region 方法
        /// <summary>
        ///  自动调整列的显示设置 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbColumnAlignment_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stores the header alignment as the token Left, Center or Right, recovered from the
            // localized label by ConvertStrtoalignment. A label that matches none of the three
            // resources is stored as "", and SetCustomStyle's switch then writes nothing for it.
            if (listShowCol.SelectedItem != null)
            {
                if (cmbColumnAlignment.Text != "")
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if (!stockQuotaDict.Keys.Contains(columnName))
                    {
                        QuotaModel model = new QuotaModel();
                        model.ColumnAlignment = ConvertStrtoalignment(cmbColumnAlignment.Text);
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                    {
                        stockQuotaDict[columnName].ColumnAlignment = ConvertStrtoalignment(cmbColumnAlignment.Text);
                    }
                }
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }
        }

        /// <summary>
        /// Stores the header font weight as one of ten weight names such as Bold or SemiBold,
        /// recovered from the label by COnvertStrtofontWeight. Unmatched text becomes "", which
        /// both apply steps skip.
        /// </summary>
        private void cmbColumnFontWeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (listShowCol.SelectedItem != null)
            {
                if (cmbColumnFontWeight.Text != "")
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if ((!stockQuotaDict.Keys.Contains(columnName)))
                    {
                        QuotaModel model = new QuotaModel();
                        model.ColumnFontWeight = COnvertStrtofontWeight(cmbColumnFontWeight.Text);
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                        stockQuotaDict[columnName].ColumnFontWeight = COnvertStrtofontWeight(cmbColumnFontWeight.Text);
                }

            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }
        }

        /// <summary>
        /// Cell counterpart of columnFontColor_SelectedColorChanged. It uses the same
        /// Background-colour guard and create-or-update logic and writes CellFontColor.
        /// </summary>
        private void cellFontColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            if (listShowCol.SelectedItem != null)
            {
                // Selecting the picker's own Background colour counts as no change, so the reset
                // to that colour in the selection handlers leaves CellFontColor untouched.
                if (cellFontColor.SelectedColor != ((SolidColorBrush)cellFontColor.Background).Color)
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if (!stockQuotaDict.Keys.Contains(columnName))
                    {
                        QuotaModel model = new QuotaModel();
                        model.CellFontColor = new SolidColorBrush();
                        model.CellFontColor.Color = (Color)ColorConverter.ConvertFromString(cellFontColor.SelectedColor.ToString());
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                    {
                        stockQuotaDict[columnName].CellFontColor = new SolidColorBrush();
                        stockQuotaDict[columnName].CellFontColor.Color = (Color)ColorConverter.ConvertFromString(cellFontColor.SelectedColor.ToString());
                    }
                }
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }
        }

        /// <summary>
        /// Cell font family, handled like the header family. Empty text is skipped, and the name is
        /// stored unchecked.
        /// </summary>
        private void cmbCellFontFamily_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (listShowCol.SelectedItem != null)
            {
                if (cmbCellFontFamily.Text != "")
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if (!stockQuotaDict.Keys.Contains(columnName))
                    {
                        QuotaModel model = new QuotaModel();
                        model.CellFontFamily = cmbCellFontFamily.Text;
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                        stockQuotaDict[columnName].CellFontFamily = cmbCellFontFamily.Text;
                }
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }

        }

        /// <summary>
        /// Cell font size. 0 and null are skipped, matching the reset to 0 made before a column's
        /// values are loaded.
        /// </summary>
        private void numCellFontSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal?> e)
        {
            if (listShowCol.SelectedItem != null)
            {
                // Both conditions must hold before the cast to double. A null Value fails the
                // second test, so the cast never sees null.
                if (numCellFontSize.Value != 0 && numCellFontSize.Value != null)
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if (!stockQuotaDict.Keys.Contains(columnName))
                    {
                        QuotaModel model = new QuotaModel();
                        model.CellFontSize = (double)numCellFontSize.Value;
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                    {
                        stockQuotaDict[columnName].CellFontSize = (double)numCellFontSize.Value;
                    }
                }
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }
        }

        /// <summary>
        /// Cell alignment, stored as Left, Center or Right via ConvertStrtoalignment. Unmatched
        /// labels are stored as "".
        /// </summary>
        private void cmbCellAlignment_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (listShowCol.SelectedItem != null)
            {
                if (cmbCellAlignment.Text != "")
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if (!stockQuotaDict.Keys.Contains(columnName))
                    {
                        QuotaModel model = new QuotaModel();
                        model.CellAlignment = (ConvertStrtoalignment(cmbCellAlignment.Text));
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                    {
                        stockQuotaDict[columnName].CellAlignment = ConvertStrtoalignment(cmbCellAlignment.Text);
                    }
                }
            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }


        }

        /// <summary>
        /// Cell font weight, stored as a weight name via COnvertStrtofontWeight. An unrecognised
        /// label is stored as "".
        /// </summary>
        private void cmbCellFontWeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (listShowCol.SelectedItem != null)
            {
                if (cmbCellFontWeight.Text != "")
                {
                    string columnName = listShowCol.SelectedItem.ToString();
                    if ((!stockQuotaDict.Keys.Contains(columnName)))
                    {
                        QuotaModel model = new QuotaModel();
                        model.CellFontWeight = COnvertStrtofontWeight(cmbCellFontWeight.Text);
                        stockQuotaDict.Add(columnName, model);
                    }
                    else
                        stockQuotaDict[columnName].CellFontWeight = COnvertStrtofontWeight(cmbCellFontWeight.Text);
                }

            }
            else
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                listShowCol.Focus();
            }
        }
        /// <summary>
        /// 设置样式
        /// </summary>
        private void ColorSet()
        {
            #region 颜色和表格线设置
            // Copies each picked colour into a fresh brush in G_OldColorStyleDict, under a key
            // named after its picker. A picker whose SelectedColor is null leaves its entry as it
            // was.
            if (RiseColor.SelectedColor != null)
            {
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString(RiseColor.SelectedColor.ToString());
                GlobalData.G_OldColorStyleDict["RiseColor"] = brush;
            }
            if (DropColor.SelectedColor != null)
            {
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString(DropColor.SelectedColor.ToString());
                GlobalData.G_OldColorStyleDict["DropColor"] = brush;
            }
            if (ParColor.SelectedColor != null)
            {
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString(ParColor.SelectedColor.ToString());
                GlobalData.G_OldColorStyleDict["ParColor"] = brush;
            }
            if (SelectRowColor.SelectedColor != null)
            {
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString(SelectRowColor.SelectedColor.ToString());
                GlobalData.G_OldColorStyleDict["SelectRowColor"] = brush;
            }
            if (FirstRowColor.SelectedColor != null)
            {
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString(FirstRowColor.SelectedColor.ToString());
                GlobalData.G_OldColorStyleDict["FirstRowColor"] = brush;
            }
            if (FirstColumnColor.SelectedColor != null)
            {
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString(FirstColumnColor.SelectedColor.ToString());
                GlobalData.G_OldColorStyleDict["FirstColumnColor"] = brush;
            }
            if (ArrowColor.SelectedColor != null)
            {
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString(ArrowColor.SelectedColor.ToString());
                GlobalData.G_OldColorStyleDict["ArrowColor"] = brush;
            }
            // Grid lines are changed only when the box has text. The localized label is first
            // mapped to a fixed token by GetGridLinesTypeStr, so the switch compares against the
            // same four strings whatever the resource texts are.
            if (cmbFrameSet.Text != "")
            {
                string gridText = GetGridLinesTypeStr(cmbFrameSet.Text);
                switch (gridText)
                {
                    case "全部线框":
                        GlobalData.G_OldColorStyleDict["GridLinesVisibility"] = System.Windows.Controls.DataGridGridLinesVisibility.All;
                        // BorderThickness is stored together with the line mode. Thickness takes
                        // left, top, right and bottom, so (0,1,1,1) gives top, right and bottom
                        // edges, while the horizontal case (0,1,0,1) gives only top and bottom.
                        Thickness thickness_all = new Thickness(0, 1, 1, 1);
                        GlobalData.G_OldColorStyleDict["BorderThickness"] = thickness_all;
                        break;
                    case "横线框":
                        GlobalData.G_OldColorStyleDict["GridLinesVisibility"] = System.Windows.Controls.DataGridGridLinesVisibility.Horizontal;
                        Thickness thickness_H = new Thickness(0, 1, 0, 1);
                        GlobalData.G_OldColorStyleDict["BorderThickness"] = thickness_H;
                        break;
                    case "竖线框":
                        GlobalData.G_OldColorStyleDict["GridLinesVisibility"] = System.Windows.Controls.DataGridGridLinesVisibility.Vertical;
                        Thickness thickness_V = new Thickness(0, 0, 1, 0);
                        GlobalData.G_OldColorStyleDict["BorderThickness"] = thickness_V;
                        break;
                    case "无线框":
                        GlobalData.G_OldColorStyleDict["GridLinesVisibility"] = System.Windows.Controls.DataGridGridLinesVisibility.None;
                        Thickness thickness_N = new Thickness(0, 0, 0, 0);
                        GlobalData.G_OldColorStyleDict["BorderThickness"] = thickness_N;
                        break;
                    // A label matching no resource yields "" from GetGridLinesTypeStr and lands
                    // here. It stores the same mode and zero thickness as the None case.
                    default:
                        GlobalData.G_OldColorStyleDict["GridLinesVisibility"] = System.Windows.Controls.DataGridGridLinesVisibility.None;
                        Thickness thickness_Non = new Thickness(0, 0, 0, 0);
                        GlobalData.G_OldColorStyleDict["BorderThickness"] = thickness_Non;
                        break;
                }
            }
            // The border colour is handled after the grid-line block and independently of it; a
            // null pick keeps the existing BorderBrushColor entry.
            if (BorderBrushColor.SelectedColor != null)
            {
                SolidColorBrush brush = new SolidColorBrush();
                brush.Color = (Color)ColorConverter.ConvertFromString(BorderBrushColor.SelectedColor.ToString());
                GlobalData.G_OldColorStyleDict["BorderBrushColor"] = brush;
            }
            #endregion
        }
        /// <summary>
        /// 保存颜色和表格线设置到XML样式文件中
        /// </summary>
        private void SaveQutoSetToXML()
        {
            // Chooses the style file for the current theme. Only "Dark" and "White" are mapped;
            // any other theme string leaves xmlUrl empty.
            string xmlUrl = "";
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    xmlUrl = "Style/DataGridStyle/DarkStyleSetting.xml";
                    break;
                case "White":
                    xmlUrl = "Style/DataGridStyle/WhiteStyleSetting.xml";
                    break;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With the resolver set to null, the document does not fetch external DTDs or entities
            // that the file refers to while it loads.
            xmlDoc.XmlResolver = null;
            // Loads by the relative path, which resolves against the current working directory.
            // Save below writes under AppDomain.CurrentDomain.BaseDirectory.
            xmlDoc.Load(xmlUrl);
            if (xmlDoc != null)
            {
                // Only direct children of the root are searched. Non-element nodes have null
                // Attributes and are passed over, but every element child must carry a Key
                // attribute, because Attributes["Key"].Value is read without a check.
                XmlNodeList elements = xmlDoc.DocumentElement.ChildNodes;
                #region 颜色和表格线设置
                if (RiseColor.SelectedColor != null)
                {
                    foreach (XmlNode xn in elements)
                    {
                        // Every child whose Key matches is updated, so duplicate keys all receive
                        // the same colour, written in Color.ToString form (#AARRGGBB) into the
                        // Value attribute.
                        if (xn.Attributes != null && xn.Attributes["Key"].Value == "RiseColor")
                        {
                            xn.Attributes["Value"].Value = RiseColor.SelectedColor.ToString();
                        }
                    }
                }
                if (DropColor.SelectedColor != null)
                {
                    foreach (XmlNode xn in elements)
                    {
                        if (xn.Attributes != null && xn.Attributes["Key"].Value == "DropColor")
                        {
                            xn.Attributes["Value"].Value = DropColor.SelectedColor.ToString();
                        }
                    }
                }
                if (ParColor.SelectedColor != null)
                {
                    foreach (XmlNode xn in elements)
                    {
                        if (xn.Attributes != null && xn.Attributes["Key"].Value == "ParColor")
                        {
                            xn.Attributes["Value"].Value = ParColor.SelectedColor.ToString();
                        }
                    }
                }
                if (SelectRowColor.SelectedColor != null)
                {
                    foreach (XmlNode xn in elements)
                    {
                        if (xn.Attributes != null && xn.Attributes["Key"].Value == "SelectRowColor")
                        {
                            xn.Attributes["Value"].Value = SelectRowColor.SelectedColor.ToString();
                        }
                    }
                }
                if (FirstRowColor.SelectedColor != null)
                {
                    foreach (XmlNode xn in elements)
                    {
                        if (xn.Attributes != null && xn.Attributes["Key"].Value == "FirstRowColor")
                        {
                            xn.Attributes["Value"].Value = FirstRowColor.SelectedColor.ToString();
                        }
                    }
                }
                if (FirstColumnColor.SelectedColor != null)
                {
                    foreach (XmlNode xn in elements)
                    {
                        if (xn.Attributes != null && xn.Attributes["Key"].Value == "FirstColumnColor")
                        {
                            xn.Attributes["Value"].Value = FirstColumnColor.SelectedColor.ToString();
                        }
                    }
                }
                if (ArrowColor.SelectedColor != null)
                {
                    foreach (XmlNode xn in elements)
                    {
                        if (xn.Attributes != null && xn.Attributes["Key"].Value == "ArrowColor")
                        {
                            xn.Attributes["Value"].Value = ArrowColor.SelectedColor.ToString();
                        }
                    }
                }

                // Grid-line entries keep their value as element text, not in a Value attribute.
                // The fixed token is written rather than the localized label, and the thickness
                // text mirrors the Thickness that ColorSet stores; for example, the horizontal
                // case writes "0,1,0,1".
                if (cmbFrameSet.Text != "")
                {
                    string gridText = GetGridLinesTypeStr(cmbFrameSet.Text);
                    switch (gridText)
                    {
                        case "全部线框":
                            foreach (XmlNode xn in elements)
                            {
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "GridLinesVisibility")
                                {
                                    // The fixed token written here is one of the four strings
                                    // GetGridLinesTypeText recognises.
                                    xn.InnerText = "全部线框";
                                }
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "BorderThickness")
                                {
                                    xn.InnerText = "0,1,1,1";
                                }
                            }
                            break;
                        case "横线框":
                            foreach (XmlNode xn in elements)
                            {
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "GridLinesVisibility")
                                {
                                    xn.InnerText = "横线框";
                                }
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "BorderThickness")
                                {
                                    xn.InnerText = "0,1,0,1";
                                }
                            }
                            break;
                        case "竖线框":
                            foreach (XmlNode xn in elements)
                            {
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "GridLinesVisibility")
                                {
                                    xn.InnerText = "竖线框";
                                }
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "BorderThickness")
                                {
                                    xn.InnerText = "0,0,1,0";
                                }
                            }
                            break;
                        case "无线框":
                            foreach (XmlNode xn in elements)
                            {
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "GridLinesVisibility")
                                {
                                    xn.InnerText = "无线框";
                                }
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "BorderThickness")
                                {
                                    xn.InnerText = "0,0,0,0";
                                }
                            }
                            break;
                        // Unrecognised labels are saved with the token and "0,0,0,0" thickness of
                        // the no-lines case, the same values ColorSet puts in memory.
                        default:
                            foreach (XmlNode xn in elements)
                            {
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "GridLinesVisibility")
                                {
                                    xn.InnerText = "无线框";
                                }
                                if (xn.Attributes != null && xn.Attributes["Key"].Value == "BorderThickness")
                                {
                                    xn.InnerText = "0,0,0,0";
                                }
                            }
                            break;
                    }
                }
                if (BorderBrushColor.SelectedColor != null)
                {
                    foreach (XmlNode xn in elements)
                    {
                        if (xn.Attributes != null && xn.Attributes["Key"].Value == "BorderBrushColor")
                        {
                            xn.Attributes["Value"].Value = BorderBrushColor.SelectedColor.ToString();
                        }
                    }
                }
                #endregion
                // Writes the whole document back, replacing the file for the current theme under
                // the application base directory.
                xmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + xmlUrl);

            }
        }

        /// <summary>
        /// 将个性化设置应用到表格样式
        /// </summary>
        private void SetCustomStyle()
        {
            // Applies the pending edits to GlobalData.G_OldDataGridDict. The keys there are the
            // internal column key plus a suffix: Col* suffixes for header settings and Data*
            // suffixes for cell settings. For example, a header size on column key "LastPrice" is
            // stored under "LastPriceColFontSize".
            foreach (var item in stockQuotaDict.Keys)
            {
                // Maps the display name back to its internal key through allColumns, whose entries
                // pair internal key with display text. A name with no match yields a null or empty
                // Key, and that entry is skipped.
                string columnName = this.QuotaSetWM.allColumns.FirstOrDefault(q => q.Value == item).Key;
                if (columnName != null && columnName != "")
                {
                    // The named columns below and every other column both go through the same
                    // property checks, but are split into two branches.
                    switch (columnName)
                    {
                        case "LastPrice":
                        case "PriceChg":
                        case "BuyPrice1":
                        case "BuyPrice2":
                        case "BuyPrice3":
                        case "BuyPrice4":
                        case "BuyPrice5":
                        case "SellPrice1":
                        case "SellPrice2":
                        case "SellPrice3":
                        case "SellPrice4":
                        case "SellPrice5":
                        case "Position":
                        case "StockAvlAmt":
                        case "BuyAmt":
                        case "ClosePrice":
                        case "StockName":
                        case "StockCat":
                        case "StockCode":
                        case "StockUp":
                        case "StockChg":
                        case "BalancePosition":
                        case "ProfitRatio":
                        case "ProfitPrice":
                        case "ProfitCost":
                        case "MarketValue":
                        case "MaximumFloatingPL":
                            // Alignment tokens other than Left, Center and Right, including ""
                            // from an unmatched label, hit no case and leave the stored value as
                            // it was.
                            if (stockQuotaDict[item].ColumnAlignment != null)
                            {
                                switch (stockQuotaDict[item].ColumnAlignment)
                                {
                                    case "Center":
                                        GlobalData.G_OldDataGridDict[columnName + "ColAlignment"] = HorizontalAlignment.Center;
                                        break;
                                    case "Left":
                                        GlobalData.G_OldDataGridDict[columnName + "ColAlignment"] = HorizontalAlignment.Left;
                                        break;
                                    case "Right":
                                        GlobalData.G_OldDataGridDict[columnName + "ColAlignment"] = HorizontalAlignment.Right;
                                        break;
                                }
                            }
                            if (stockQuotaDict[item].ColumnFontColor != null)
                            {
                                // The model's brush object itself is stored, not a copy.
                                GlobalData.G_OldDataGridDict[columnName + "ColFontColor"] = stockQuotaDict[item].ColumnFontColor;
                            }
                            if (stockQuotaDict[item].ColumnFontFamily != null && stockQuotaDict[item].ColumnFontFamily != "")
                            {
                                GlobalData.G_OldDataGridDict[columnName + "ColFontFamily"] = new FontFamily(stockQuotaDict[item].ColumnFontFamily);
                            }
                            // Sizes that are not above 0 count as unset and are not written.
                            if (stockQuotaDict[item].ColumnFontSize > 0)
                            {
                                GlobalData.G_OldDataGridDict[columnName + "ColFontSize"] = stockQuotaDict[item].ColumnFontSize;
                            }
                            if (stockQuotaDict[item].ColumnFontWeight != null && stockQuotaDict[item].ColumnFontWeight != "")
                            {
                                // FontWeightConverter turns names such as "Bold" or "SemiBold"
                                // into FontWeight values. Every name that COnvertStrtofontWeight
                                // can return is one of the FontWeights names it accepts.
                                GlobalData.G_OldDataGridDict[columnName + "ColFontWeight"] = (FontWeight)new FontWeightConverter().ConvertFromString(stockQuotaDict[item].ColumnFontWeight);
                            }
                            if (stockQuotaDict[item].CellAlignment != null)
                            {
                                switch (stockQuotaDict[item].CellAlignment)
                                {
                                    case "Center":
                                        GlobalData.G_OldDataGridDict[columnName + "DataAlignment"] = HorizontalAlignment.Center;
                                        break;
                                    case "Left":
                                        GlobalData.G_OldDataGridDict[columnName + "DataAlignment"] = HorizontalAlignment.Left;
                                        break;
                                    case "Right":
                                        GlobalData.G_OldDataGridDict[columnName + "DataAlignment"] = HorizontalAlignment.Right;
                                        break;
                                }
                            }
                            if (stockQuotaDict[item].CellFontColor != null)
                            {
                                GlobalData.G_OldDataGridDict[columnName + "DataFontColor"] = stockQuotaDict[item].CellFontColor;
                            }
                            if (stockQuotaDict[item].CellFontFamily != null && stockQuotaDict[item].CellFontFamily != "")
                            {
                                GlobalData.G_OldDataGridDict[columnName + "DataFontFamily"] = new FontFamily(stockQuotaDict[item].CellFontFamily);
                            }
                            if (stockQuotaDict[item].CellFontSize > 0)
                            {
                                GlobalData.G_OldDataGridDict[columnName + "DataFontSize"] = stockQuotaDict[item].CellFontSize;
                            }
                            if (stockQuotaDict[item].CellFontWeight != null && stockQuotaDict[item].CellFontWeight != "")
                            {
                                GlobalData.G_OldDataGridDict[columnName + "DataFontWeight"] = (FontWeight)new FontWeightConverter().ConvertFromString(stockQuotaDict[item].CellFontWeight);
                            }
                            break;
                        // Every column key not listed above takes this branch. It writes the same
                        // Col* keys plus Data* keys for alignment, family, size and weight.
                        default:
                            if (stockQuotaDict[item].ColumnAlignment != null)
                            {
                                switch (stockQuotaDict[item].ColumnAlignment)
                                {
                                    case "Center":
                                        GlobalData.G_OldDataGridDict[columnName + "ColAlignment"] = HorizontalAlignment.Center;
                                        break;
                                    case "Left":
                                        GlobalData.G_OldDataGridDict[columnName + "ColAlignment"] = HorizontalAlignment.Left;
                                        break;
                                    case "Right":
                                        GlobalData.G_OldDataGridDict[columnName + "ColAlignment"] = HorizontalAlignment.Right;
                                        break;
                                }
                            }
                            if (stockQuotaDict[item].ColumnFontColor != null)
                            {
                                GlobalData.G_OldDataGridDict[columnName + "ColFontColor"] = stockQuotaDict[item].ColumnFontColor;
                            }
                            if (stockQuotaDict[item].ColumnFontFamily != null && stockQuotaDict[item].ColumnFontFamily != "")
                            {
                                GlobalData.G_OldDataGridDict[columnName + "ColFontFamily"] = new FontFamily(stockQuotaDict[item].ColumnFontFamily);
                            }
                            if (stockQuotaDict[item].ColumnFontSize > 0)
                            {
                                GlobalData.G_OldDataGridDict[columnName + "ColFontSize"] = stockQuotaDict[item].ColumnFontSize;
                            }
                            if (stockQuotaDict[item].ColumnFontWeight != null && stockQuotaDict[item].ColumnFontWeight != "")
                            {
                                GlobalData.G_OldDataGridDict[columnName + "ColFontWeight"] = (FontWeight)new FontWeightConverter().ConvertFromString(stockQuotaDict[item].ColumnFontWeight);
                            }
                            // Here the cell alignment starts as AlignmentX.Center, so a token
                            // outside the three cases is stored as Center rather than skipped.
                            if (stockQuotaDict[item].CellAlignment != null)
                            {
                                AlignmentX cellAlignment = AlignmentX.Center;
                                switch (stockQuotaDict[item].CellAlignment)
                                {
                                    case "Center":
                                        cellAlignment = AlignmentX.Center;
                                        break;
                                    case "Left":
                                        cellAlignment = AlignmentX.Left;
                                        break;
                                    case "Right":
                                        cellAlignment = AlignmentX.Right;
                                        break;
                                }
                                GlobalData.G_OldDataGridDict[columnName + "DataAlignment"] = cellAlignment;
                            }
                            if (stockQuotaDict[item].CellFontFamily != null && stockQuotaDict[item].CellFontFamily != "")
                            {
                                GlobalData.G_OldDataGridDict[columnName + "DataFontFamily"] = new FontFamily(stockQuotaDict[item].CellFontFamily);
                            }
                            if (stockQuotaDict[item].CellFontSize > 0)
                            {
                                GlobalData.G_OldDataGridDict[columnName + "DataFontSize"] = stockQuotaDict[item].CellFontSize;
                            }
                            if (stockQuotaDict[item].CellFontWeight != null && stockQuotaDict[item].CellFontWeight != "")
                            {
                                GlobalData.G_OldDataGridDict[columnName + "DataFontWeight"] = (FontWeight)new FontWeightConverter().ConvertFromString(stockQuotaDict[item].CellFontWeight);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 保存个性化设置到XML
        /// </summary>
        private void SaveCustomToXML()
        {
            // Persists the pending edits to the per-column style file at
            // GlobalData.StyleSrttingPath. Any exception is logged and swallowed, and an exception
            // before Save leaves the file as it was.
            try
            {
                XmlDocument XmlDoc = new XmlDocument();
                XmlDoc.XmlResolver = null;
                // Loaded by relative path from the working directory; the document is saved under
                // the application base directory at the end.
                XmlDoc.Load(GlobalData.StyleSrttingPath);
                if (XmlDoc != null)
                {
                    XmlNodeList xmlList = XmlDoc.DocumentElement.ChildNodes;
                    // For each edited column, the loop scans LstCols for its key, then scans all
                    // root children once per property. Only entries whose Key already matches are
                    // updated, and a key absent from the file adds nothing.
                    foreach (var item in stockQuotaDict.Keys)
                    {
                        string columnName = this.QuotaSetWM.allColumns.FirstOrDefault(q => q.Value == item).Key;
                        if (columnName != null && columnName != "")
                        {
                            // A column missing from stockColumnsname.LstCols still reaches
                            // G_OldDataGridDict through SetCustomStyle, but is not written to this
                            // file.
                            foreach (ConfigCol col in stockColumnsname.LstCols)
                            {
                                if (columnName == col.Name)
                                {
                                    switch (columnName)
                                    {
                                        case "LastPrice":
                                        case "PriceChg":
                                        case "BuyPrice1":
                                        case "BuyPrice2":
                                        case "BuyPrice3":
                                        case "BuyPrice4":
                                        case "BuyPrice5":
                                        case "SellPrice1":
                                        case "SellPrice2":
                                        case "SellPrice3":
                                        case "SellPrice4":
                                        case "SellPrice5":
                                        case "Position":
                                        case "StockAvlAmt":
                                        case "BuyAmt":
                                        case "ClosePrice":
                                        case "StockName":
                                        case "StockCat":
                                        case "StockCode":
                                        case "StockUp":
                                        case "StockChg":
                                        case "BalancePosition":
                                        case "ProfitRatio":
                                        case "ProfitPrice":
                                        case "ProfitCost":
                                        case "MarketValue":
                                        case "MaximumFloatingPL":
                                            // Entry keys follow the same naming as
                                            // G_OldDataGridDict, for example
                                            // "StockCodeColAlignment". Alignment, family, size and
                                            // weight go into element text, and colours go into the
                                            // Value attribute.
                                            if (stockQuotaDict[item].ColumnAlignment != null)
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColAlignment")
                                                    {

                                                        xn.InnerText = stockQuotaDict[item].ColumnAlignment;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].ColumnFontColor != null)
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColFontColor")
                                                    {
                                                        // The brush is written in its string form, which for
                                                        // a SolidColorBrush is its colour as #AARRGGBB.
                                                        xn.Attributes["Value"].Value = stockQuotaDict[item].ColumnFontColor.ToString();
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].ColumnFontFamily != null && stockQuotaDict[item].ColumnFontFamily != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColFontFamily")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].ColumnFontFamily;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].ColumnFontSize > 0)
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColFontSize")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].ColumnFontSize.ToString();
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].ColumnFontWeight != null && stockQuotaDict[item].ColumnFontWeight != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColFontWeight")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].ColumnFontWeight;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellAlignment != null && stockQuotaDict[item].CellAlignment != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataAlignment")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].CellAlignment;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellFontColor != null)
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataFontColor")
                                                    {
                                                        xn.Attributes["Value"].Value = stockQuotaDict[item].CellFontColor.ToString();
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellFontFamily != null && stockQuotaDict[item].CellFontFamily != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataFontFamily")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].CellFontFamily;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellFontSize > 0)
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataFontSize")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].CellFontSize.ToString();
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellFontWeight != null && stockQuotaDict[item].CellFontWeight != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataFontWeight")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].CellFontWeight;
                                                    }
                                                }
                                            }
                                            break;
                                        // Other columns take this branch, where header alignment
                                        // is written only when it is neither null nor empty.
                                        default:
                                            if (stockQuotaDict[item].ColumnAlignment != null && stockQuotaDict[item].ColumnAlignment != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColAlignment")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].ColumnAlignment;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].ColumnFontColor != null)
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColFontColor")
                                                    {
                                                        xn.Attributes["Value"].Value = stockQuotaDict[item].ColumnFontColor.ToString();
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].ColumnFontFamily != null && stockQuotaDict[item].ColumnFontFamily != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColFontFamily")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].ColumnFontFamily;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].ColumnFontSize > 0)
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColFontSize")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].ColumnFontSize.ToString();
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].ColumnFontWeight != null && stockQuotaDict[item].ColumnFontWeight != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "ColFontWeight")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].ColumnFontWeight;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellAlignment != null && stockQuotaDict[item].CellAlignment != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataAlignment")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].CellAlignment;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellFontFamily != null && stockQuotaDict[item].CellFontFamily != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataFontFamily")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].CellFontFamily;
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellFontSize > 0)
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataFontSize")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].CellFontSize.ToString();
                                                    }
                                                }
                                            }
                                            if (stockQuotaDict[item].CellFontWeight != null && stockQuotaDict[item].CellFontWeight != "")
                                            {
                                                foreach (XmlNode xn in xmlList)
                                                {
                                                    if (xn.Attributes != null && xn.Attributes["Key"].Value == columnName + "DataFontWeight")
                                                    {
                                                        xn.InnerText = stockQuotaDict[item].CellFontWeight;
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // The base directory and the configured relative path are joined by plain
                // concatenation, so StyleSrttingPath must be relative and must not start with a
                // separator.
                XmlDoc.Save(AppDomain.CurrentDomain.BaseDirectory + GlobalData.StyleSrttingPath);
            }
            catch (Exception ex)
            {
                // The error is logged with the full exception text and otherwise dropped;
                // btnConfirm_Click still closes the window afterwards.
                UcfContext.LogError(ex.ToString());
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// Removes the column whose row holds the clicked button from the shown list and returns
        /// its name to the pool it belongs to.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The search starts from the button's logical Parent, and FindParent then climbs the
            // visual tree to the enclosing ListBoxItem. That item's Content, turned into a string,
            // is taken as the column's display name.
            ListBoxItem bcCol = FindParent<ListBoxItem>((sender as Control).Parent);
            if (bcCol == null) return;
            // The first three shown positions cannot be removed. IndexOf returns -1 for a name not
            // in showColName, which is also below 3 and gets the same message.
            if (QuotaSetWM.showColName.IndexOf(bcCol.Content.ToString()) < 3)
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Cannot Modify!"));
            }
            else
            {
                string columnName = bcCol.Content.ToString();
                string columnKey = QuotaSetWM.allColumns.FirstOrDefault(q => q.Value == columnName).Key;
                // The keys LastPrice, PriceChg and BuyPrice1 are protected wherever they sit. A
                // display name with no matching key is ignored without a message.
                if (columnKey != null && columnKey != "" && columnKey != "LastPrice" && columnKey != "PriceChg" && columnKey != "BuyPrice1")
                {
                    QuotaSetWM.showColName.Remove(columnName);
                    // dic_ColumnsName decides the pool: true returns the name to BasicColumns and
                    // false to ExtendColumns. The Contains checks keep either pool free of
                    // duplicates.
                    if (QuotaSetWM.dic_ColumnsName[columnKey])
                    {
                        if (!QuotaSetWM.BasicColumns.Contains(columnName))
                            QuotaSetWM.BasicColumns.Add(columnName);
                    }
                    else
                    {
                        if (!QuotaSetWM.ExtendColumns.Contains(columnName))
                            QuotaSetWM.ExtendColumns.Add(columnName);
                    }
                }
            }
        }

        /// <summary>
        /// Opens QuotaSelect modally over the main window and passes it this window's own view
        /// model instance. ShowDialog blocks this handler until that dialog closes.
        /// </summary>
        private void btnAddCol_Click(object sender, RoutedEventArgs e)
        {
            Window newQuotaSetting = new QuotaSelect(QuotaSetWM);
            newQuotaSetting.Owner = Application.Current.MainWindow;
            newQuotaSetting.ShowDialog();
        }

        /// <summary>
        /// Commits in a fixed order: the column layout, then the colour dictionary and theme file,
        /// then the per-column styles. The per-column steps run only when stockQuotaDict has
        /// entries, so a confirm without column edits leaves G_OldDataGridDict and the style file
        /// untouched.
        /// </summary>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            QuotaSetWM.SaveColumnsResult();
            // ColorSet and SaveQutoSetToXML read the same pickers and grid-line box, so memory and
            // the theme file receive the same values.
            ColorSet();
            SaveQutoSetToXML();
            if (stockQuotaDict.Count > 0)
            {
                SetCustomStyle();
                SaveCustomToXML();
            }
            this.Close();
        }

        /// <summary>
        /// Restores defaults without reading stockQuotaDict. It resets the view-model columns, the
        /// colour dictionary and pickers, overwrites both XML files from their source copies, and
        /// then reinitialises the grid styles.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            string xmlUrl = "";
            string srcXmlUrl = "";
            // Same theme mapping as SaveQutoSetToXML, plus the matching source file. Any other
            // theme leaves both paths empty.
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    xmlUrl = "Style/DataGridStyle/DarkStyleSetting.xml";
                    srcXmlUrl = "Style/DataGridStyle/DarkStyleSourceSetting.xml";
                    break;
                case "White":
                    xmlUrl = "Style/DataGridStyle/WhiteStyleSetting.xml";
                    srcXmlUrl = "Style/DataGridStyle/WhiteStyleSourceSetting.xml";
                    break;
            }
            this.QuotaSetWM.DefaultColumnsResult();
            SetDefaultColorStyle();
            // The theme file is replaced from its source only if the theme file already exists.
            // File.Copy with overwrite set to true replaces it, and throws if the source file is
            // missing.
            if (File.Exists(xmlUrl))
            {
                File.Copy(srcXmlUrl, (xmlUrl), true);
            }
            // Likewise, the per-column style file is reset from DefaultSrttingPath only when it
            // already exists.
            if (File.Exists(GlobalData.StyleSrttingPath))
            {
                File.Copy(GlobalData.DefaultSrttingPath, GlobalData.StyleSrttingPath, true);
            }
            // Runs last, after the colour dictionary and both files already hold their defaults.
            GlobalAction.InitDataGridSryle();
            this.Close();
        }

        /// <summary>
        /// 恢复默认的颜色和表格线设置
        /// </summary>
        private void SetDefaultColorStyle()
        {
            #region 颜色和表格线设置
            // Each default is stored in G_OldColorStyleDict and shown as the matching picker's
            // Background. Theme strings other than Dark and White leave the brush at its default
            // colour.
            SolidColorBrush riseBrush = new SolidColorBrush();
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    riseBrush.Color = (Color)ColorConverter.ConvertFromString("#FF20A700");
                    break;
                case "White":
                    riseBrush.Color = (Color)ColorConverter.ConvertFromString("#FF20A700");
                    break;
            }
            GlobalData.G_OldColorStyleDict["RiseColor"] = riseBrush;
            RiseColor.Background = riseBrush;

            SolidColorBrush dropBrush = new SolidColorBrush();
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    dropBrush.Color = (Color)ColorConverter.ConvertFromString("#FFD20000");
                    break;
                case "White":
                    dropBrush.Color = (Color)ColorConverter.ConvertFromString("#FFD20000");
                    break;
            }
            GlobalData.G_OldColorStyleDict["DropColor"] = dropBrush;
            DropColor.Background = dropBrush;

            SolidColorBrush parBrush = new SolidColorBrush();
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    parBrush.Color = (Color)ColorConverter.ConvertFromString("#FFFF8000");
                    break;
                case "White":
                    parBrush.Color = (Color)ColorConverter.ConvertFromString("#FF000000");
                    break;
            }
            GlobalData.G_OldColorStyleDict["ParColor"] = parBrush;
            ParColor.Background = parBrush;

            SolidColorBrush selectRowBrush = new SolidColorBrush();
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    selectRowBrush.Color = (Color)ColorConverter.ConvertFromString("#FF3A3AB9");
                    break;
                case "White":
                    selectRowBrush.Color = (Color)ColorConverter.ConvertFromString("#FFC0D8F0");
                    break;
            }
            GlobalData.G_OldColorStyleDict["SelectRowColor"] = selectRowBrush;
            SelectRowColor.Background = selectRowBrush;

            SolidColorBrush firstRowBrush = new SolidColorBrush();
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    firstRowBrush.Color = (Color)ColorConverter.ConvertFromString("#FF23CA06");
                    break;
                case "White":
                    firstRowBrush.Color = (Color)ColorConverter.ConvertFromString("#FF0050A0");
                    break;
            }
            GlobalData.G_OldColorStyleDict["FirstRowColor"] = firstRowBrush;
            FirstRowColor.Background = firstRowBrush;

            SolidColorBrush firstColumnBrush = new SolidColorBrush();
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    firstColumnBrush.Color = (Color)ColorConverter.ConvertFromString("#FF23CA06");
                    break;
                case "White":
                    firstColumnBrush.Color = (Color)ColorConverter.ConvertFromString("#FF0050A0");
                    break;
            }
            GlobalData.G_OldColorStyleDict["FirstColumnColor"] = firstColumnBrush;
            FirstColumnColor.Background = firstColumnBrush;

            // Selects the grid-line entry at index 3 and separately stores the no-lines mode and
            // zero thickness in the dictionary.
            this.cmbFrameSet.SelectedIndex = 3;
            SolidColorBrush tempBorderBrush = new SolidColorBrush();
            tempBorderBrush.Color = (Color)ColorConverter.ConvertFromString("#FF3A3A3A");
            GlobalData.G_OldColorStyleDict["GridLinesVisibility"] = System.Windows.Controls.DataGridGridLinesVisibility.None;
            Thickness thickness_non = new Thickness(0, 0, 0, 0);
            GlobalData.G_OldColorStyleDict["BorderThickness"] = thickness_non;
            GlobalData.G_OldColorStyleDict["BorderBrushColor"] = tempBorderBrush;

            // The arrow colour does not depend on the theme.
            SolidColorBrush arrowBrush = new SolidColorBrush();
            arrowBrush.Color = (Color)ColorConverter.ConvertFromString("#FF6495ED");
            GlobalData.G_OldColorStyleDict["ArrowColor"] = arrowBrush;
            ArrowColor.Background = arrowBrush;

            SolidColorBrush borderBrush = new SolidColorBrush();
            switch (GlobalData.CurrentThemeStr)
            {
                case "Dark":
                    borderBrush.Color = (Color)ColorConverter.ConvertFromString("#EE3A3A3A");
                    break;
                case "White":
                    borderBrush.Color = (Color)ColorConverter.ConvertFromString("#EE3A3A3A");
                    break;
            }
            // Replaces the BorderBrushColor entry written above, so this brush is the one left in
            // the dictionary.
            GlobalData.G_OldColorStyleDict["BorderBrushColor"] = borderBrush;
            BorderBrushColor.Background = borderBrush;
            #endregion
        }

        /// <summary>
        /// Closes without saving; pending edits in stockQuotaDict go with the window.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Loads the chosen column's current styles from application resources into the ten
        /// editors. The editors are first reset to their empty values ("", 0, or the picker's
        /// Background colour), which the edit handlers ignore, so the reset records nothing in
        /// stockQuotaDict.
        /// </summary>
        private void listShowCol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listShowCol.SelectedItem != null)
            {
                cmbColumnAlignment.Text = "";
                columnFontColor.SelectedColor = ((SolidColorBrush)columnFontColor.Background).Color;
                cmbColumnFontFamily.Text = "";
                numColumnFontSize.Value = 0;
                cmbColumnFontWeight.Text = "";

                cmbCellAlignment.Text = "";
                cellFontColor.SelectedColor = ((SolidColorBrush)cellFontColor.Background).Color;
                cmbCellFontFamily.Text = "";
                numCellFontSize.Value = 0;
                cmbCellFontWeight.Text = "";

                // Resource keys are built from the internal key; for example, internal key
                // "ClosePrice" reads "ClosePriceColAlignment", "ClosePriceDataFontSize" and the
                // rest.
                string columnName = listShowCol.SelectedItem.ToString();
                string columns = this.QuotaSetWM.allColumns.FirstOrDefault(q => q.Value == columnName).Key;
                // loadEleModel counts completed steps, 0 to 9, so the log shows where loading
                // stopped. For example, if the ColFontSize resource is missing or not a number,
                // the failure happens with loadEleModel = 3. Alignment, colour and family then
                // show loaded values, and the remaining editors keep their reset values.
                int loadEleModel = 0;//列文本框初始化记录
                try
                {
                    #region 设置列可用状态
                    if (columns != null && columns != "")
                    {
                        // A stored token of Left, Center or Right is shown as its localized label;
                        // any other value shows as empty text.
                        this.cmbColumnAlignment.Text = ConvertStrtoalignmentForuse(Application.Current.Resources[columns + "ColAlignment"].ToString());
                        loadEleModel = 1;
                        // A missing resource casts to null and falls back to the picker's
                        // Background colour. A resource of another type throws
                        // InvalidCastException into the catch.
                        SolidColorBrush temcolumnFontColor = (SolidColorBrush)Application.Current.Resources[columns + "ColFontColor"];
                        if (temcolumnFontColor != null)
                        {
                            columnFontColor.SelectedColor = temcolumnFontColor.Color;
                        }
                        else
                        {
                            columnFontColor.SelectedColor = ((SolidColorBrush)columnFontColor.Background).Color;
                        }
                        loadEleModel = 2;
                        this.cmbColumnFontFamily.Text = Application.Current.Resources[columns + "ColFontFamily"].ToString();
                        loadEleModel = 3;
                        this.numColumnFontSize.Value = decimal.Parse(Application.Current.Resources[columns + "ColFontSize"].ToString());
                        loadEleModel = 4;
                        // Weight names are shown as their localized labels; unknown names show as
                        // empty text.
                        this.cmbColumnFontWeight.Text = convstrtofontweidhtforUse(Application.Current.Resources[columns + "ColFontWeight"].ToString());
                        loadEleModel = 5;
                        this.cmbCellAlignment.Text = ConvertStrtoalignmentForuse(Application.Current.Resources[columns + "DataAlignment"].ToString());
                        loadEleModel = 6;
                        SolidColorBrush temcellFontColor = (SolidColorBrush)Application.Current.Resources[columns + "DataFontColor"];
                        if (temcellFontColor != null)
                        {
                            cellFontColor.SelectedColor = temcellFontColor.Color;
                        }
                        else
                        {
                            cellFontColor.SelectedColor = ((SolidColorBrush)cellFontColor.Background).Color;
                        }
                        loadEleModel = 7;
                        this.cmbCellFontFamily.Text = Application.Current.Resources[columns + "DataFontFamily"].ToString();
                        loadEleModel = 8;
                        this.numCellFontSize.Value = decimal.Parse(Application.Current.Resources[columns + "DataFontSize"].ToString());
                        loadEleModel = 9;
                        this.cmbCellFontWeight.Text = convstrtofontweidhtforUse(Application.Current.Resources[columns + "DataFontWeight"].ToString());
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Failures are logged with the internal key and step number and are otherwise
                    // ignored, so the selection still changes.
                    UcfContext.LogError(ex.Message + "Error!" + columns + "Modle:" + loadEleModel);
                }

            }
        }

        /// <summary>
        /// 下拉选择列后，加载该列的样式设置。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbReColumn_DropDownClosed(object sender, EventArgs e)
        {
            // Loads the styles of the column picked in cmbReColumn into the editors. The edit
            // handlers still key their changes to the item selected in listShowCol, so any value
            // recorded from these editors is attributed to that column, not to the one named in
            // cmbReColumn.
            if (this.listShowCol.SelectedItems.Count > 0)
            {
                if (cmbReColumn.Text != "")
                {
                    cmbColumnAlignment.Text = "";
                    columnFontColor.SelectedColor = ((SolidColorBrush)columnFontColor.Background).Color;
                    cmbColumnFontFamily.Text = "";
                    numColumnFontSize.Value = 0;
                    cmbColumnFontWeight.Text = "";

                    cmbCellAlignment.Text = "";
                    cellFontColor.SelectedColor = ((SolidColorBrush)cellFontColor.Background).Color;
                    cmbCellFontFamily.Text = "";
                    numCellFontSize.Value = 0;
                    cmbCellFontWeight.Text = "";

                    // cmbReColumn holds display names, which are mapped to the internal key
                    // through allColumns just as in the selection handler.
                    string columnName = cmbReColumn.Text;
                    string columns = this.QuotaSetWM.allColumns.FirstOrDefault(q => q.Value == columnName).Key;

                    // As in the selection handler, a failed resource read is logged.
                    try
                    {
                    // Same load sequence as listShowCol_SelectionChanged but without the step
                    // counter, so the log line carries only the message and the key.
                    if (columns != null && columns != "")
                    {
                        this.cmbColumnAlignment.Text = ConvertStrtoalignmentForuse(Application.Current.Resources[columns + "ColAlignment"].ToString());
                        SolidColorBrush temcolumnFontColor = (SolidColorBrush)Application.Current.Resources[columns + "ColFontColor"];
                        if (temcolumnFontColor != null)
                        {
                            columnFontColor.SelectedColor = temcolumnFontColor.Color;
                        }
                        else
                        {
                            columnFontColor.SelectedColor = ((SolidColorBrush)columnFontColor.Background).Color;
                        }

                        this.cmbColumnFontFamily.Text = Application.Current.Resources[columns + "ColFontFamily"].ToString();
                        this.numColumnFontSize.Value = decimal.Parse(Application.Current.Resources[columns + "ColFontSize"].ToString());
                        this.cmbColumnFontWeight.Text = convstrtofontweidhtforUse(Application.Current.Resources[columns + "ColFontWeight"].ToString());
                        this.cmbCellAlignment.Text = ConvertStrtoalignmentForuse(Application.Current.Resources[columns + "DataAlignment"].ToString());
                        SolidColorBrush temcellFontColor = (SolidColorBrush)Application.Current.Resources[columns + "DataFontColor"];
                        if (temcellFontColor != null)
                        {
                            cellFontColor.SelectedColor = temcellFontColor.Color;
                        }
                        else
                        {
                            cellFontColor.SelectedColor = ((SolidColorBrush)cellFontColor.Background).Color;
                        }
                        this.cmbCellFontFamily.Text = Application.Current.Resources[columns + "DataFontFamily"].ToString();
                        this.numCellFontSize.Value = decimal.Parse(Application.Current.Resources[columns + "DataFontSize"].ToString());
                        this.cmbCellFontWeight.Text = convstrtofontweidhtforUse(Application.Current.Resources[columns + "DataFontWeight"].ToString());
                    }
                    }
                    catch (Exception ex)
                    {
                        UcfContext.LogError(ex.Message + "Error!" + columns);
                    }
                }
            }
            else
            {
                // With no list column selected, the pick is discarded by clearing the box.
                this.cmbReColumn.Text = "";
            }



        }

        #endregion
        /// <summary>
        /// Maps a localized grid-line label, read from the resources AllBox, HBox, VBox and UnBox,
        /// to its fixed token. The checks are independent ifs, so if two resources share the same
        /// text the later one wins; an unmatched label returns "". All four resources must exist,
        /// since each is read on every call.
        /// </summary>
        private string GetGridLinesTypeStr(string type)
        {
            string text = "";
            if (type == System.Windows.Application.Current.Resources["AllBox"].ToString())
            {
                text = "全部线框";
            }
            if (type == System.Windows.Application.Current.Resources["HBox"].ToString())
            {
                text = "横线框";
            }
            if (type == System.Windows.Application.Current.Resources["VBox"].ToString())
            {
                text = "竖线框";
            }
            if (type == System.Windows.Application.Current.Resources["UnBox"].ToString())
            {
                text = "无线框";
            }
            return text;
        }

        /// <summary>
        /// Reverse of GetGridLinesTypeStr: turns a fixed token into the current localized label,
        /// and anything else into "". A resource is read only when its branch matches, so a missing
        /// key throws only for that token.
        /// </summary>
        private string GetGridLinesTypeText(string type)
        {
            string text = "";
            if (type == "全部线框")
            {
                text = System.Windows.Application.Current.Resources["AllBox"].ToString();
            }
            if (type == "横线框")
            {
                text = System.Windows.Application.Current.Resources["HBox"].ToString();
            }
            if (type == "竖线框")
            {
                text = System.Windows.Application.Current.Resources["VBox"].ToString();
            }
            if (type == "无线框")
            {
                text = System.Windows.Application.Current.Resources["UnBox"].ToString();
            }
            return text;
        }

        #region 值转换
        /// <summary>
        /// 数据转下拉框文字
        /// </summary>
        /// <param name="alignment"></param>
        /// <returns></returns>
        private string ConvertStrtoalignmentForuse(string alignment)
        {
            // Matches the three stored tokens exactly and case-sensitively, so "center" returns
            // "".
            string itemalignmentValue = "";
            if (alignment == "Left")
            {
                itemalignmentValue = Application.Current.Resources["Left"].ToString();
            }
            if (alignment == "Center")
            {
                itemalignmentValue = Application.Current.Resources["Center"].ToString();
            }
            if (alignment == "Right")
            {
                itemalignmentValue = Application.Current.Resources["Right"].ToString();
            }
            return itemalignmentValue;
        }

        /// <summary>
        /// Maps the ten weight names to the localized labels held in resources of the same key. Any
        /// other name returns "".
        /// </summary>
        private string convstrtofontweidhtforUse(string fontweight)
        {
            string fontweightValue = "";
            if (fontweight == "Normal")
            {
                fontweightValue = Application.Current.Resources["Normal"].ToString();
            }
            if (fontweight == "Light")
            {
                fontweightValue = Application.Current.Resources["Light"].ToString();
            }
            if (fontweight == "Medium")
            {
                fontweightValue = Application.Current.Resources["Medium"].ToString();
            }
            if (fontweight == "Thin")
            {
                fontweightValue = Application.Current.Resources["Thin"].ToString();
            }
            if (fontweight == "Bold")
            {
                fontweightValue = Application.Current.Resources["Bold"].ToString();
            }
            if (fontweight == "ExtraBold")
            {
                fontweightValue = Application.Current.Resources["ExtraBold"].ToString();
            }
            if (fontweight == "ExtraLight")
            {
                fontweightValue = Application.Current.Resources["ExtraLight"].ToString();
            }
            if (fontweight == "Heavy")
            {
                fontweightValue = Application.Current.Resources["Heavy"].ToString();
            }
            if (fontweight == "SemiBold")
            {
                fontweightValue = Application.Current.Resources["SemiBold"].ToString();
            }
            if (fontweight == "Black")
            {
                fontweightValue = Application.Current.Resources["Black"].ToString();
            }
            return fontweightValue;
        }
        /// <summary>
        /// 下拉框设置值
        /// </summary>
        /// <param name="alignment"></param>
        /// <returns></returns>
        private string ConvertStrtoalignment(string alignment)
        {
            // Inverse of ConvertStrtoalignmentForuse: compares the label with the current Left,
            // Center and Right resources to recover the token. All three resources are read on
            // every call, so each must exist.
            string itemalignmentValue = "";
            if (alignment == Application.Current.Resources["Left"].ToString())
            {
                itemalignmentValue = "Left";
            }
            if (alignment == Application.Current.Resources["Center"].ToString())
            {
                itemalignmentValue = "Center";
            }
            if (alignment == Application.Current.Resources["Right"].ToString())
            {
                itemalignmentValue = "Right";
            }
            return itemalignmentValue;
        }

        /// <summary>
        /// Inverse of convstrtofontweidhtforUse. All ten resources are read on every call, so every
        /// one must be present, and if two labels are identical the last match wins.
        /// </summary>
        private string COnvertStrtofontWeight(string fontweight)
        {
            string fontweightValue = "";
            if (fontweight == Application.Current.Resources["Normal"].ToString())
            {
                fontweightValue = "Normal";
            }
            if (fontweight == Application.Current.Resources["Light"].ToString())
            {
                fontweightValue = "Light";
            }
            if (fontweight == Application.Current.Resources["Medium"].ToString())
            {
                fontweightValue = "Medium";
            }
            if (fontweight == Application.Current.Resources["Thin"].ToString())
            {
                fontweightValue = "Thin";
            }
            if (fontweight == Application.Current.Resources["Bold"].ToString())
            {
                fontweightValue = "Bold";
            }
            if (fontweight == Application.Current.Resources["ExtraBold"].ToString())
            {
                fontweightValue = "ExtraBold";
            }
            if (fontweight == Application.Current.Resources["ExtraLight"].ToString())
            {
                fontweightValue = "ExtraLight";
            }
            if (fontweight == Application.Current.Resources["Heavy"].ToString())
            {
                fontweightValue = "Heavy";
            }
            if (fontweight == Application.Current.Resources["SemiBold"].ToString())
            {
                fontweightValue = "SemiBold";
            }
            if (fontweight == Application.Current.Resources["Black"].ToString())
            {
                fontweightValue = "Black";
            }
            return fontweightValue;
        }
        #endregion

        /// <summary>
        /// Opening the column chooser with nothing selected in listShowCol only prompts and
        /// refocuses the list. The drop-down itself is not cancelled, and DropDownClosed then
        /// clears whatever was picked.
        /// </summary>
        private void cmbReColumn_DropDownOpened(object sender, EventArgs e)
        {
            if (this.listShowCol.SelectedItems.Count <= 0)
            {
                HsMessageBox.Show(IniOperate.GetDisplaySetting("PlzChkInf", "Selct!"));
                this.listShowCol.Focus();
                return;
            }
        }

        /// <summary>
        /// Walks up the visual tree starting with child itself and returns the first node of type
        /// T. It returns null when child is null or the root is passed without a match.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            while (child != null && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }
            return child as T;
        }
    }
}
