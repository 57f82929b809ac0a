/*
 * WPF user control code-behind that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Administration.Stammdaten;

public partial class GroupsGridView : UserControl
{
	public GroupsGridView()
	{
		InitializeComponent();
	}
}
