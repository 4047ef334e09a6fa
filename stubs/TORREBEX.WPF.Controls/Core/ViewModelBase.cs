// Stand-in for the platform's MVVM base (TORREBEX.WPF.Core.ViewModelBase): property-change
// notice in the forms its subclasses call, a property store for GetValue/SetValue (GetProperty/
// SetProperty in the continuous-trading queries' form), SetFoucs, which raises the named focus
// flag, a message to the bound view, and the parameters of a named query. Holds no WPF types.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using COM.Model;
using TORREBEX.Pub.DataAccess;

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

        public void Notify(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected T GetProperty<T>(Expression<Func<T>> property)
        {
            return GetValue(property);
        }

        protected void SetProperty<T>(Expression<Func<T>> property, T value)
        {
            SetValue(property, value);
        }

        protected void SetProperty<T>(ref T field, T value, Expression<Func<T>> property)
        {
            SetValue(property, ref field, value);
        }

        public ViewModelBase() { }

        /// <summary>The connection-status view model's constructor; the flag changes nothing here.</summary>
        public ViewModelBase(bool flag) { }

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

        /// <summary>Raised with a message name (e.g. "setint2Focus"), the sender and an argument for the view.</summary>
        public event Action<string, object, object> EvtSendMsg2UI;

        protected void OnEvtSendMsg2UI(string msg, object sender, object args)
        {
            EvtSendMsg2UI?.Invoke(msg, sender, args);
        }

        /// <summary>Announces that the named property changed (the row models' form).</summary>
        public void Refresh(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>Parameters of the view model's named query.</summary>
        public Param QueryParam { get; set; }
    }
}
