/*
 * Code-behind for a WPF user control whose constructor only runs InitializeComponent to build the
 * layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for BranchAttributeDOEditRolemodelsView.xaml
	/// </summary>
	public partial class BranchAttributeDOEditRolemodelsView : UserControl
	{
		public BranchAttributeDOEditRolemodelsView()
		{
			InitializeComponent();
		}
	}
}
