/*
 * Lets the user edit one hotkey, a key from GlobalData.Keys plus Ctrl, Shift and Alt checkboxes.
 * SetCurKey pushes a key and modifier set into the controls. GetCurHotKey reads the controls back
 * into the public fields curKey and modifierKeys, so callers must call it before reading them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using COM.Model;
using TORREBEX.WPF.Controls;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// Interaction logic for ucDefHotKey.xaml
    /// </summary>
    public partial class ucDefHotKey
    {
        #region 实例化
        /// <summary>
        /// Filled by GetCurHotKey; it keeps its previous value when no key is selected.
        /// </summary>
        public Key curKey;
        public ModifierKeys modifierKeys;

        public ucDefHotKey()
        {
            InitializeComponent();
            // The item source is set here so a later SetCurKey can match SelectedValue against
            // these keys.
            cmbKey.ItemsSource = GlobalData.Keys;
        }
        #endregion

        #region 函数
        /// <summary>
        /// 设置当前热键
        /// </summary>
        /// <param name="key"></param>
        public void SetCurKey(Key key, ModifierKeys modifierKeys)
        {
            cmbKey.SelectedValue = key;

            // Tests flag names in the enum text, e.g. Control|Shift gives "Control, Shift", which
            // checks Ctrl and Shift and clears Alt.
            if (modifierKeys.ToString().Contains("Control"))
            {
                ckCtrl.IsChecked = true;
            }
            else
            {
                ckCtrl.IsChecked = false;
            }

            if(modifierKeys.ToString().Contains("Shift"))
            {
                ckShift.IsChecked = true;
            }
            else
            {
                ckShift.IsChecked = false;
            }

            if (modifierKeys.ToString().Contains("Alt"))
            {
                ckAlt.IsChecked = true;
            }
            else
            {
                ckAlt.IsChecked = false;
            }
        }

        /// <summary>
        /// 获取当前热键
        /// </summary>
        public void  GetCurHotKey()
        {
            // With no key selected, curKey is left unchanged while the modifiers are still
            // rebuilt.
            if (cmbKey.SelectedValue != null)
            {
                curKey = (Key)cmbKey.SelectedValue;
            }
            modifierKeys = ModifierKeys.None;
            // IsChecked is nullable, so comparing with true treats an unset or indeterminate box
            // as unchecked.
            if (ckAlt.IsChecked == true)
            {
                // ORs each checked modifier into the field, which starts empty on every call.
                modifierKeys = modifierKeys | ModifierKeys.Alt;
            }
            if (ckCtrl.IsChecked == true)
            {
                modifierKeys = modifierKeys | ModifierKeys.Control;
            }
            if (ckShift.IsChecked == true)
            {
                modifierKeys = modifierKeys | ModifierKeys.Shift;
            }
        }
        #endregion
    }
}
