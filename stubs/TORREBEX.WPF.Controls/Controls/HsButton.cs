// Stand-in for the platform's skinned button (TORREBEX.WPF.Controls.HsButton): its template puts the
// content on a border named "Border" in the button's own (solid) background, the template part the
// spot-sale panel's menu looks up before it colours the selected button; a menu button's text
// wrapping and background reset (012), a two-state index (013's dialogs), and the skin brushes kept
// as set.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TORREBEX.WPF.Controls
{
    public partial class HsButton : Button
    {
        private static readonly ControlTemplate skin = Skin();
        private static readonly SolidColorBrush skinBackground = Frozen(Color.FromRgb(0xDD, 0xDD, 0xDD));
        private static readonly SolidColorBrush skinBorder = Frozen(Colors.Gray);

        public HsButton()
        {
            Template = skin;
            Background = skinBackground;
            BorderBrush = skinBorder;
            BorderThickness = new Thickness(1);
            Padding = new Thickness(4, 2, 4, 2);
        }

        private static ControlTemplate Skin()
        {
            var border = new FrameworkElementFactory(typeof(Border), "Border");
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(MarginProperty, new TemplateBindingExtension(PaddingProperty));
            content.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            content.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            border.AppendChild(content);
            var template = new ControlTemplate(typeof(HsButton)) { VisualTree = border };
            template.Seal();
            return template;
        }

        private static SolidColorBrush Frozen(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }

        /// <summary>Wrapping of the button's text (a string content is shown in a TextBlock).</summary>
        public TextWrapping TextWrapping
        {
            get { return (Content as TextBlock)?.TextWrapping ?? TextWrapping.NoWrap; }
            set
            {
                if (Content is string text)
                    Content = new TextBlock { Text = text };
                if (Content is TextBlock block)
                    block.TextWrapping = value;
            }
        }

        /// <summary>Drops a background set in code, so the skin's background shows again.</summary>
        public void ResetBackground()
        {
            ClearValue(BackgroundProperty);
        }

        /// <summary>两态按钮的状态: 每次点击在 0 与 1 之间切换 (在 Click 之前)</summary>
        public int SelIndex { get; set; }

        protected override void OnClick()
        {
            SelIndex = 1 - SelIndex;
            base.OnClick();
        }

        public Thickness ContentMargin { get; set; }
        public Brush ForegroundMouseOverBrush { get; set; }
        public Brush BackgroundMouseOverBrush { get; set; }
        public Brush ForegroundPressedBrush { get; set; }
        public Brush BackgroundPressedBrush { get; set; }

        /// <summary>按钮自行响应回车 (否: 由所在面板处理)</summary>
        public static bool EnterKeyEventEnabled { get; set; }
    }
}
