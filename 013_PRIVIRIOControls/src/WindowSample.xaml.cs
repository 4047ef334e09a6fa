/*
 * Code-behind for the column-chooser window. It builds a WinSampleViewModel from the passed
 * ConfigDatagrid and makes it the DataContext. The button handlers edit the view model's
 * userColName collection directly: adding, removing, clearing, moving items up or down, or
 * replacing the whole selection with the basic columns. Confirm writes the selection back into the
 * ConfigDatagrid and sets DialogResult to true; cancel closes without saving, so the Beshow flags
 * stay as they were.
 */
using System.Collections.Generic;
using COM.XmlOperate;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls
{
  /// <summary>
  /// WindowSample.xaml 的交互逻辑
  /// </summary>
  public partial class WindowSample : HsWindow
  {
    #region MyRegion
    public WindowSample(ConfigDatagrid stockCol)
    {
      InitializeComponent();
      winSampleWM = new WinSampleViewModel(stockCol);
      DataContext = winSampleWM;
    }

    public WinSampleViewModel winSampleWM { get; set; }

    #region Event bt_add/bt_delete/bt_allAdd/bt_allDelete/bt_confirm/bt_cancel
    //添加字段
    private void bt_add_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      if (lb_allOption.SelectedIndex > -1)
      {
        string value = ((string)lb_allOption.SelectedItem);
        // Duplicates are refused with a message, so each title appears at most once in
        // userColName.
        if (!winSampleWM.userColName.Contains(value))
        {
          winSampleWM.userColName.Add(value);
        }
        else
        {
          HsMessageBox.Show("该项已经选择");
        }
      }
      else
        HsMessageBox.Show("请选择添加项");
    }
    //添加全部
    private void bt_allAdd_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // Replaces the current selection rather than appending to it, so earlier picks that are not
      // basic columns are dropped.
      winSampleWM.SetColumnList(new List<string>(winSampleWM.BasicColumns), winSampleWM.userColName);
    }
    //删除字段
    private void bt_delete_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      if (lb_userOption.SelectedIndex > -1)
      {
        // Removes the entry at the list box's selected position.
        winSampleWM.userColName.RemoveAt(lb_userOption.SelectedIndex);
      }
      else
        HsMessageBox.Show("请选择删除项");
    }
    //删除全部
    private void bt_allDelete_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      winSampleWM.userColName.Clear();
    }
    //确认
    private void bt_confirm_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      winSampleWM.SaveColumnsResult();
      DialogResult = true;
      Close();
    }
    //关闭
    private void bt_cancel_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      Close();
    }
    //上移
    private void bt_up_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      string value = (string)lb_userOption.SelectedItem;
      // The item is found by value, which is unambiguous because userColName holds no duplicates;
      // it is then removed and reinserted one place earlier, and the first item stays first.
      int index = winSampleWM.userColName.IndexOf(value);//得到选中项的下标
      if (index < 0)
        return;
      winSampleWM.userColName.RemoveAt(index);//在序列中，移除该项
      if (index > 0)
        winSampleWM.userColName.Insert(index - 1, value);//将该项放到上一位置
      else
        winSampleWM.userColName.Insert(0, value);//保持在首部
      // Reselecting keeps the moved item highlighted, so repeated clicks keep moving the same
      // item.
      lb_userOption.SelectedItem = value;
    }
    //下移
    private void bt_down_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      string value = (string)lb_userOption.SelectedItem;
      int index = winSampleWM.userColName.IndexOf(value);//得到选中项的下标
      if (index < 0)
        return;
      winSampleWM.userColName.RemoveAt(index);//在序列中，移除该项
      // After removal Count is one less, so index < Count means an item followed it: for [a,b,c]
      // with b selected, removal gives [a,c], and b is inserted at 2, giving [a,c,b]; a last item
      // is reinserted at the end.
      if (index < winSampleWM.userColName.Count)
        winSampleWM.userColName.Insert(index + 1, value);//将该项放到下一位置
      else
        winSampleWM.userColName.Insert(winSampleWM.userColName.Count, value);//保持在尾部
      lb_userOption.SelectedItem = value;
    }

    private void cb_fieldType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {

    }
    #endregion
    #endregion
  }
}
