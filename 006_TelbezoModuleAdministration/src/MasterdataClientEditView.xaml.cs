/*
 * Code-behind for a WPF user control. InitializeComponent in the constructor creates the
 * XAML-declared elements, and the class adds nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Data;
using Telbezo.Data.Adm;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for MasterdataClientEditView.xaml
	/// </summary>
	public partial class MasterdataClientEditView : UserControl
	{
		public MasterdataClientEditView()
		{
			InitializeComponent();
		}
	}
}
