/*
 * Supplies base drag-source behaviour. StartDrag packs the dragged items into the drag payload and
 * offers copy or move. The other callbacks accept every drag, do nothing on drop, finish or
 * cancel, and return false for exceptions. Every member is virtual, so a subclass can replace
 * single steps.
 */
namespace PRIVIRIO.Controls.DragDrop
{
    using PRIVIRIO.Controls.DragDrop.Utilities;
    using System;
    using System.Linq;
    using System.Windows;

    public class DefaultDragHandler : IDragSource
    {
        public virtual void StartDrag(IDragInfo dragInfo)
        {
            // One item is passed as itself and several are wrapped in a list from TypeUtilities;
            // with no items Data is not assigned, so Effects depends on whatever Data already
            // held.
            int count = Enumerable.Count<object>(Enumerable.Cast<object>(dragInfo.SourceItems));
            if (count == 1)
            {
                dragInfo.Data = Enumerable.First<object>(Enumerable.Cast<object>(dragInfo.SourceItems));
            }
            else if (count > 1)
            {
                dragInfo.Data = TypeUtilities.CreateDynamicallyTypedList(dragInfo.SourceItems);
            }
            dragInfo.Effects = (dragInfo.Data != null) ? (DragDropEffects.Copy | DragDropEffects.Move) : DragDropEffects.None;
        }

        public virtual bool CanStartDrag(IDragInfo dragInfo)
        {
            return true;
        }

        public virtual void Dropped(IDropInfo dropInfo)
        {
        }

        public virtual void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo)
        {
        }

        public virtual void DragCancelled()
        {
        }

        public virtual bool TryCatchOccurredException(Exception exception)
        {
            return false;
        }
    }
}
