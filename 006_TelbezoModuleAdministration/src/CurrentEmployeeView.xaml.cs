using System.Windows.Controls;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for CurrentEmployeeView.xaml
	/// </summary>
	public partial class CurrentEmployeeView : UserControl
	{
		/// <summary>
		/// The layout for this view is defined in its XAML file.
		/// </summary>
		public CurrentEmployeeView()
		{
			InitializeComponent();
		}
	}
}
