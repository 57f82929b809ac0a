/*
 * Code-behind for the group edit user control. The constructor calls InitializeComponent to create
 * the elements declared in its XAML. It adds no state, event handlers or other logic beyond that
 * call.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Module.Administration
{
using System.Windows;
using System.Windows.Controls;


	/// <summary>
	/// Interaction logic for GroupsDOEditView.xaml
	/// </summary>
	public partial class GroupsDOEditView : UserControl
	{
		public GroupsDOEditView()
		{
			InitializeComponent();
		}
	}
}
