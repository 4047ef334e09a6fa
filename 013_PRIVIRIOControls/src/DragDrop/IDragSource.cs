namespace PRIVIRIO.Controls.DragDrop
{
    using System;
    using System.Collections;
    using System.Windows;

    /// <summary>
    /// What a drag carries: the items dragged, the data handed to the drop and the effects allowed.
    /// </summary>
    public interface IDragInfo
    {
        IEnumerable SourceItems { get; }

        object Data { get; set; }

        DragDropEffects Effects { get; set; }
    }

    /// <summary>
    /// Where a drag is dropped.
    /// </summary>
    public interface IDropInfo
    {
        object Data { get; }
    }

    /// <summary>
    /// Source side of a drag: starts it, and hears how it ended.
    /// </summary>
    public interface IDragSource
    {
        void StartDrag(IDragInfo dragInfo);

        bool CanStartDrag(IDragInfo dragInfo);

        void Dropped(IDropInfo dropInfo);

        void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo);

        void DragCancelled();

        bool TryCatchOccurredException(Exception exception);
    }
}

namespace PRIVIRIO.Controls.DragDrop.Utilities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public static class TypeUtilities
    {
        /// <summary>
        /// A List&lt;T&gt; of the items, T the nearest type they all share (object when none).
        /// </summary>
        public static IEnumerable CreateDynamicallyTypedList(IEnumerable source)
        {
            List<object> items = source.Cast<object>().ToList();
            Type type = items.FirstOrDefault(i => i != null)?.GetType() ?? typeof(object);
            while (items.Any(i => i != null && !type.IsInstanceOfType(i)))
                type = type.BaseType;
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (object item in items)
                list.Add(item);
            return list;
        }
    }
}
