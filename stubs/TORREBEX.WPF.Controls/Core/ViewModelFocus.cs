// Stand-in for the platform's focus request (COM.Model.ViewModelFocus) that view models hand to
// ViewModelBase.SetFoucs: it names the bool property that a view binds to the field's focus.
namespace COM.Model
{
    public partial class ViewModelFocus
    {
        public ViewModelFocus(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
