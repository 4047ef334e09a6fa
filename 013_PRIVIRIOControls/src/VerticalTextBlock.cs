/*
 * A WPF control that shows its Text one word per line by filling a templated TextBlock with a Run
 * for each space-separated piece and a LineBreak between pieces. Changes to Text and template
 * application both end in CreateVerticalText, which does nothing until the template part has been
 * found.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PRIVIRIO.Controls
{
    public class VerticalTextBlock : Control
    {
        private string sText;
        private TextBlock tb;

        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(VerticalTextBlock), new PropertyMetadata(new PropertyChangedCallback(OnTextChanged)));

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template lacks this part, tb stays null and no text is drawn; a part of
            // another type makes the cast throw.
            tb = (TextBlock)(base.GetTemplateChild("PART_TEXTBLOCK"));
            // Text set before the template was applied found tb null, so it is rendered here.
            this.OnTextChanged(this.Text);
        }

        private string _text
        {
            get
            {
                return sText;
            }
            set
            {
                if (sText != value)
                {
                    sText = value;
                    this.OnTextChanged(sText);
                }
            }
        }

        private TextBlock _textBlock
        {
            get
            {
                return tb;
            }
            set
            {
                if (tb != value)
                {
                    tb = value;
                    this.OnTextChanged(this.Text);
                }

            }
        }

        public string Text
        {
            get
            {
                return ((string)(GetValue(TextProperty)));
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        private static void OnTextChanged(object o, DependencyPropertyChangedEventArgs e)
        {
            VerticalTextBlock vb = (VerticalTextBlock)(o);
            vb.OnTextChanged((string)(e.NewValue));
        }

        private void OnTextChanged(string newValue)
        {
            this.CreateVerticalText(newValue);
        }

        private void CreateVerticalText(string text)
        {
            if (tb != null)
            {
                // Assigning Text clears the Inlines left by the previous rendering before new ones
                // are added.
                tb.Text = "";
                tb.LayoutTransform = null;
                if (text != null && text.Length > 0)
                {
                    // "Net Sales Total" gives three Runs separated by two LineBreaks; two spaces
                    // in a row yield an empty piece and so a blank line.
                    string[] sText = text.Split(new char[] { ' ' });
                    for (int i = 0; i < sText.Length; i++)
                    {
                        System.Windows.Documents.Run r = new System.Windows.Documents.Run(sText[i]);
                        tb.Inlines.Add(r);
                        // Only pieces before the last get a LineBreak, so no trailing empty line
                        // appears.
                        if (i != sText.Length - 1)
                        {
                            tb.Inlines.Add(new System.Windows.Documents.LineBreak());
                        }
                    }
                }
            }
        }

        public VerticalTextBlock()
        {

        }

        static VerticalTextBlock()
        {
        }
    }
}
