/*
 * Code-behind for the name edit user control. Its constructor runs InitializeComponent to build
 * the controls declared in XAML. Editing behavior comes from bindings in that markup rather than
 * from code here.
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
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;


	/// <summary>
	/// Interaction logic for NameDOEditView.xaml
	/// </summary>
	public partial class NameDOEditView : UserControl
	{
		public NameDOEditView()
		{
			InitializeComponent();
		}
	}
}
