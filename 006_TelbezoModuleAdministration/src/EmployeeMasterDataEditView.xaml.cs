/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Administration
{
	public partial class EmployeeMasterDataEditView : UserControl
	{
		public EmployeeMasterDataEditView()
		{
			InitializeComponent();
		}
	}
}
