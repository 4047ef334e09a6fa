// ViewModelBase member 016's delivery view model calls: set a field and announce the property.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace TORREBEX.WPF.Core
{
    public partial class ViewModelBase
    {
        protected void SetProperty<T>(ref T field, T value, Expression<Func<T>> property)
        {
            SetValue(property, ref field, value);
        }
    }
}
