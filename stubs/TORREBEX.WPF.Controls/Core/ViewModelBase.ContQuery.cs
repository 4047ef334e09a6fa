// Stand-in members of the platform's MVVM base (TORREBEX.WPF.Core.ViewModelBase) in the form the
// continuous-trading hold-detail view model (018) calls them: the property store under the
// names GetProperty/SetProperty.
using System;
using System.Linq.Expressions;

namespace TORREBEX.WPF.Core
{
    public partial class ViewModelBase
    {
        protected T GetProperty<T>(Expression<Func<T>> property)
        {
            return GetValue(property);
        }

        protected void SetProperty<T>(Expression<Func<T>> property, T value)
        {
            SetValue(property, value);
        }
    }
}
