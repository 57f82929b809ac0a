/*
 * Code-behind for a WPF user control. Its constructor only calls InitializeComponent, so the
 * layout and bindings all live in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.DataObject;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for PersonenstammblattEditView.xaml
	/// </summary>
	public partial class PersonenstammblattEditView : UserControl
	{
		public PersonenstammblattEditView()
		{
			InitializeComponent();
		}
	}
}
