using System.Windows.Controls;

namespace Telbezo.Module.Security;

/// <summary>
/// Interaction logic for BranchGroupDoEditView.xaml
/// </summary>
public partial class BranchGroupDOEditView : UserControl
{
	/// <summary>
	/// The view is bound by name; the constructor only loads the XAML.
	/// </summary>
	public BranchGroupDOEditView()
	{
		InitializeComponent();
	}
}
