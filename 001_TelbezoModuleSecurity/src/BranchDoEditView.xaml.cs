using System.Windows.Controls;

namespace Telbezo.Module.Security;

/// <summary>
/// Interaction logic for BranchDoEditView.xaml
/// </summary>
public partial class BranchDOEditView : UserControl
{
	/// <summary>
	/// The view is bound by name; the constructor only loads the XAML.
	/// </summary>
	public BranchDOEditView()
	{
		InitializeComponent();
	}
}
