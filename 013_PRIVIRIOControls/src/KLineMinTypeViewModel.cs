/*
 * Builds the minute-period choices for a K-line chart as bindable view models. The constructor
 * fills KLineMinTypes with five periods (1, 5, 15, 30 and 60 minutes), each starting with
 * IsSelected set to Hidden, and resetKLineMinType sets every item back to Hidden. Each
 * KLineMinType keeps its name and selection state through ViewModelBase's GetValue and SetValue,
 * keyed by a property expression.
 */
using System.Collections.ObjectModel;
using TORREBEX.WPF.Core;
using System.Linq.Expressions;
using System.Windows;

namespace PRIVIRIO.Controls
{
    /// <summary>
    /// 分钟 周期
    /// </summary>
    public class KLineMinTypeViewModel : ViewModelBase
    {
        public KLineMinTypeViewModel()
        {
            initKLineMinType();
        }

        private void initKLineMinType()
        {
            //常用周期
            KLineMinTypes = new ObservableCollection<KLineMinType>();
            // Adding order sets display order, and every entry starts Hidden so none is marked as
            // selected.
            KLineMinType min1 = new KLineMinType(); min1.TypeName = "1分"; min1.IsSelected = Visibility.Hidden; KLineMinTypes.Add(min1);
            KLineMinType min5 = new KLineMinType(); min5.TypeName = "5分"; min5.IsSelected = Visibility.Hidden; KLineMinTypes.Add(min5);
            KLineMinType min15 = new KLineMinType(); min15.TypeName = "15分"; min15.IsSelected = Visibility.Hidden; KLineMinTypes.Add(min15);
            KLineMinType min30 = new KLineMinType(); min30.TypeName = "30分"; min30.IsSelected = Visibility.Hidden; KLineMinTypes.Add(min30);
            KLineMinType min60 = new KLineMinType(); min60.TypeName = "60分"; min60.IsSelected = Visibility.Hidden; KLineMinTypes.Add(min60);
        }

        /// <summary>
        /// 重置分钟周期
        /// </summary>
        public void resetKLineMinType()
        {
            // This relies on the collection created in the constructor; if the setter has assigned
            // null, the loop throws.
            foreach (var item in KLineMinTypes)
            {
                item.IsSelected = Visibility.Hidden;
            }
        }

        /// <summary>
        /// K线分钟周期类型
        /// </summary>
        public ObservableCollection<KLineMinType> KLineMinTypes
        {
            get { return GetValue(() => KLineMinTypes); }
            set { SetValue(() => KLineMinTypes, value); }
        }
        
    }
    /// <summary>
    /// K线分钟周期
    /// </summary>
    public class KLineMinType : ViewModelBase
    {
        public KLineMinType()
        {
            
        }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName
        {
            get { return GetValue(() => TypeName); }
            set { SetValue(() => TypeName, value); }
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public Visibility IsSelected
        {
            // The selection state is stored as a Visibility rather than a bool, so Visible marks
            // the chosen period.
            get { return GetValue(() => IsSelected); }
            set { SetValue(() => IsSelected, value); }
        }
    }
}
