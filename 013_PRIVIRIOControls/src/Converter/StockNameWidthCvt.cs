/*
 * Multi-value converter that turns the current widths of several bound columns into a percentage
 * width for one column. It sums the bound widths, picks a table of design widths by the parameter,
 * and gives the second design column whatever actual width is left beyond the design total,
 * expressed as a share of the actual total.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace PRIVIRIO.Controls.Converter
{
    public class StockNameWidthCvt : IMultiValueConverter
    {
        #region IMultiValueConverter 成员

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //各列的宽度比
            double[] w = null;
            // Every bound value must be a boxed double; a width not yet resolved (an unset value)
            // leaves the target at its fallback.
            double[] inputW = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                if (!(values[i] is double))
                {
                    return System.Windows.DependencyProperty.UnsetValue;
                }
                inputW[i] = (double)values[i];
            }
            // SumW is the actual total width available.
            double SumW = 0.0;
            foreach (var item in inputW)
            {
                SumW = SumW + item;
            }

            //保留字段
            if (parameter != null)
            {
                // Each case selects a design-width table, and index 1 is the column whose width is
                // computed.
                switch (parameter.ToString())
                {
                    case "0":
                        w = new double[2];
                        w[0] = 50;
                        w[1] = 160;
                        break;
                    case "1":
                        w = new double[10];
                        w[0] = 50;
                        w[1] = 65;
                        w[2] = 95;
                        w[3] = 125;
                        w[4] = 95;
                        w[5] = 125;
                        w[6] = 95;
                        w[7] = 60;
                        w[8] = 60;
                        w[9] = 45;
                        break;
                    case "2":
                        w = new double[11];
                        w[0] = 60;
                        w[1] = 60;
                        w[2] = 65;
                        w[3] = 95;
                        w[4] = 125;
                        w[5] = 95;
                        w[6] = 125;
                        w[7] = 95;
                        w[8] = 60;
                        w[9] = 60;
                        w[10] = 60;
                        break;

                }
                //各列宽度总和
                double SumWidth = 0.0;
                // SumWidth is the design total: 210 for "0", 815 for "1" and 900 for "2".
                foreach (var item in w)
                {
                    SumWidth = SumWidth + item;
                }
                double pWidth = (double)0.0;
                // For example, with parameter "0" and bound widths summing to 400, the result is
                // (400 - 210 + 160) / 400 * 100 = 87.5; when the actual total is less than the
                // design total minus w[1], the result is clamped to 0.
                pWidth = System.Math.Max((SumW - SumWidth + w[1]) / SumW * 100, 0);
                return pWidth;

            }
            // Without a parameter, a fixed width of 135 is returned whatever the inputs are.
            return 135.0;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

        #region IMultiValueConverter 成员

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
