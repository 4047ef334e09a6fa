// Stand-in for the platform's MVVM base (TORREBEX.WPF.Core.ViewModelBase): property-change
// notice in the forms its subclasses call, a property store for GetValue/SetValue, and SetFoucs,
// which raises the named focus flag. Holds no WPF types.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using COM.Model;

namespace TORREBEX.WPF.Core
{
    public partial class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>The property is named by a delegate that reads it, which carries no name, so every
        /// property is announced as changed (an empty name).</summary>
        public void RaisePropertyChanged<T>(Func<T> property)
        {
            OnPropertyChanged(string.Empty);
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        public void DoPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected T GetValue<T>(Expression<Func<T>> property)
        {
            object value;
            return values.TryGetValue(NameOf(property), out value) ? (T)value : default(T);
        }

        protected void SetValue<T>(Expression<Func<T>> property, T value)
        {
            string name = NameOf(property);
            object old;
            if (values.TryGetValue(name, out old) && Equals(old, value))
                return;
            values[name] = value;
            OnPropertyChanged(name);
        }

        protected void SetValue<T>(Expression<Func<T>> property, ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(NameOf(property));
        }

        /// <summary>Moves the focus to the field whose bool flag the focus names: the flag is
        /// cleared and set again, so a bound view focuses it even when it was set before.</summary>
        protected void SetFoucs(ViewModelFocus focus)
        {
            var prop = focus == null ? null : GetType().GetProperty(focus.PropertyName);
            if (prop == null || prop.PropertyType != typeof(bool) || !prop.CanWrite)
                return;
            prop.SetValue(this, false);
            prop.SetValue(this, true);
        }

        private static string NameOf(LambdaExpression property)
        {
            var body = property.Body as MemberExpression;
            return body != null ? body.Member.Name : null;
        }
    }
}
