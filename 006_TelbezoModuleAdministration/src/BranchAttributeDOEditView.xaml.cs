using System.Windows.Controls;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for BranchAttributeDOEditView.xaml
	/// </summary>
	public partial class BranchAttributeDOEditView : UserControl
	{
		/// <summary>
		/// The layout for this view is defined in its XAML file.
		/// </summary>
		public BranchAttributeDOEditView()
		{
			InitializeComponent();
		}
	}
}
