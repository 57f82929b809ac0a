/*
 * Code-behind for the address edit user control. The constructor calls InitializeComponent, which
 * builds the controls declared in the matching XAML. All display and editing behavior comes from
 * that markup and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Data;
using Telbezo.Data.Adm;

namespace Telbezo.Module.Administration
{
using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs.CountriesCountryAddresses;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;


	/// <summary>
	/// Interaction logic for AddressDOEditView.xaml
	/// </summary>
	public partial class AddressDOEditView : UserControl
	{
		public AddressDOEditView()
		{
			InitializeComponent();
		}
	}
}
