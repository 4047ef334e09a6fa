/*
 * One-way converter from a ResponseMsgType to a background brush. EntrustFinish, HQLinkStateFail
 * and TradeLinkStateFail map to red, EntrustState maps to green, and every other type maps to
 * blue. A new brush is created on each call.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;

namespace PRIVIRIO.Controls
{
    public class ResponseBgConvert : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The unboxing cast requires the bound value to be a boxed ResponseMsgType. A null or
            // a value of another type throws here.
            if ((ResponseMsgType)value == ResponseMsgType.EntrustFinish)
                return new SolidColorBrush(System.Windows.Media.Colors.Red);
            else if ((ResponseMsgType)value == ResponseMsgType.HQLinkStateFail)
                return new SolidColorBrush(System.Windows.Media.Colors.Red);
            else if ((ResponseMsgType)value == ResponseMsgType.TradeLinkStateFail)
                return new SolidColorBrush(System.Windows.Media.Colors.Red);
            else if ((ResponseMsgType)value == ResponseMsgType.EntrustState)
                return new SolidColorBrush(System.Windows.Media.Colors.Green);
            return new SolidColorBrush(System.Windows.Media.Colors.Blue);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting a brush back is not supported, so bindings using this converter must be
            // one-way.
            throw new NotSupportedException();
        }
    }
}
