// Stand-in for the platform's combo box (TORREBEX.WPF.Controls.HsComboBox): the text of the
// selected entry (the shortcut settings), item texts and clearing (005), the editable box's text
// changes, selecting an entry by its text (018), the caption (015, 016) and the account box's remark,
// select-all and popup (009).
using System.Windows.Controls;
using System;
using System.Windows.Controls.Primitives;

namespace TORREBEX.WPF.Controls
{
    public partial class HsComboBox : ComboBox
    {
        public string SelectedText
        {
            get
            {
                var item = SelectedItem as ComboBoxItem;
                object value = item != null ? item.Content : SelectedItem;
                return value == null ? null : value.ToString();
            }
        }

        /// <summary>第 index 项的文本 (无此项为 null)</summary>
        public string GetItemStringValue(int index)
        {
            return index >= 0 && index < Items.Count ? Convert.ToString(Items[index]) : null;
        }

        public void ClearItems()
        {
            Items.Clear();
        }

        /// <summary>清空选择与输入</summary>
        public void Clear()
        {
            SelectedIndex = -1;
            Text = string.Empty;
        }

        /// <summary>Text changes of the editable box inside the combo box.</summary>
        public event TextChangedEventHandler TextChanged
        {
            add { AddHandler(TextBoxBase.TextChangedEvent, value); }
            remove { RemoveHandler(TextBoxBase.TextChangedEvent, value); }
        }

        /// <summary>Selects the entry whose text (or value) is the given one; none when no entry has it.</summary>
        public void SelectedIndexChange(string value)
        {
            SelectedIndex = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i] as ComboBoxItem;
                if (System.Convert.ToString(item != null ? item.Content : Items[i]) == value || (item != null && System.Convert.ToString(item.Tag) == value))
                {
                    SelectedIndex = i;
                    return;
                }
            }
            if (IsEditable)
                Text = value;
        }

        public object LabelContent { get; set; }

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
}
