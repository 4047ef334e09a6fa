using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TORREBEX.WPF.Core
{
    public partial class ViewModelBase
    {
        /// <summary>Sets the backing field and announces the property when the value changes.</summary>
        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        /// <summary>Keeps the value in the property store under the name and announces it.</summary>
        protected void SetValue(string propertyName, object value)
        {
            values[propertyName] = value;
            OnPropertyChanged(propertyName);
        }
    }
}
