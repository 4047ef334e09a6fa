// Stand-in members of the platform's editors (TORREBEX.WPF.Controls) that the continuous order
// panel (009 ucEntrustBase) uses: the code box's product fields (type, name, market, web-stock
// fields) and stepping through its code list, the account box's remark and popup, the number
// box's step up/down and bounds, and finding a parent of a given type; for the sell page (011) the
// code box's lock state and whether buttons take Enter themselves.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public partial class HsTextBox
    {
        /// <summary>证券类别</summary>
        public string Type { get; set; } = string.Empty;
        public string StockName { get; set; } = string.Empty;
        public string Market { get; set; } = string.Empty;
        /// <summary>短线交易品种 (否: Web* 为空)</summary>
        public bool IsWebStock { get; set; }
        public string WebCode { get; set; }
        public string WebType { get; set; }
        public string WebName { get; set; }
        public string WebMarket { get; set; }

        private bool isLocked;

        /// <summary>锁定所选代码; 改变时发出 LockChanged</summary>
        public bool IsLocked
        {
            get { return isLocked; }
            set
            {
                if (isLocked == value)
                    return;
                isLocked = value;
                RaiseEvent(new RoutedEventArgs(LockChangedEvent, this));
            }
        }

        /// <summary>上下键可选的代码</summary>
        public IList<string> StockCodes { get; set; } = new List<string>();

        /// <summary>选下一个代码 (sourceType 为代码来源, 本控件只有一个来源)</summary>
        public void SelectNextStock(int sourceType)
        {
            Step(1);
        }

        public void SelectPreStock(int sourceType)
        {
            Step(-1);
        }

        private void Step(int delta)
        {
            if (StockCodes.Count == 0)
                return;
            int i = StockCodes.IndexOf(Text) + delta;
            Text = StockCodes[(i % StockCodes.Count + StockCodes.Count) % StockCodes.Count];
        }
    }

    public partial class HsButton
    {
        /// <summary>按钮自行响应回车 (否: 由所在面板处理)</summary>
        public static bool EnterKeyEventEnabled { get; set; }
    }

    public partial class HsComboBox
    {
        /// <summary>所选项的备注</summary>
        public string Remark { get; set; }

        /// <summary>全选输入</summary>
        public void RequestAllInput()
        {
            Focus();
            var box = Template == null ? null : Template.FindName("PART_EditableTextBox", this) as TextBox;
            if (box != null)
                box.SelectAll();
        }

        /// <summary>打开下拉</summary>
        public void CoverSimplePopup()
        {
            IsDropDownOpen = true;
        }
    }

    public partial class HsNumericUpDown
    {
        /// <summary>有输入内容</summary>
        public bool hasContent { get; set; }

        public decimal? Minimum { get; set; }

        public decimal? Maximum { get; set; }

        /// <summary>加一个步长 (不超过上限)</summary>
        public void Increase()
        {
            decimal v = (Value ?? 0) + Interval;
            Value = Maximum.HasValue && v > Maximum.Value ? Maximum : v;
        }

        /// <summary>减一个步长 (不低于下限)</summary>
        public void Decrease()
        {
            decimal v = (Value ?? 0) - Interval;
            Value = Minimum.HasValue && v < Minimum.Value ? Minimum : v;
        }
    }

    public static class ParentFinder
    {
        /// <summary>最近的 T 类型的上级元素; 没有为 null</summary>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject p = Parent(child);
            while (p != null && !(p is T))
                p = Parent(p);
            return p as T;
        }

        /// <summary>可视树的上级, 没有时为逻辑树的上级</summary>
        public static DependencyObject Parent(DependencyObject child)
        {
            return (child is Visual ? VisualTreeHelper.GetParent(child) : null) ?? LogicalTreeHelper.GetParent(child);
        }
    }
}
