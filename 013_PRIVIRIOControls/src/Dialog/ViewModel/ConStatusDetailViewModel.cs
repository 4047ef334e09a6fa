/*
 * Defines a view model that adds nothing beyond its base class.
 */
namespace PRIVIRIO.Controls.Dialog.ViewModel
{
	public class ConStatusDetailViewModel : TORREBEX.WPF.Core.ViewModelBase
	{
		/// <summary>
		/// Passes false, the value of default(bool), to the base constructor.
		/// </summary>
		public ConStatusDetailViewModel()
			: base(default(bool))
		{ }
	}
}
