using System.Windows.Controls;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for TenantAddressEditView.xaml
	/// </summary>
	public partial class TenantAddressEditView : UserControl
	{
		/// <summary>
		/// The layout for this view is defined in its XAML file.
		/// </summary>
		public TenantAddressEditView()
		{
			InitializeComponent();
		}
	}
}
