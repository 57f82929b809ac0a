/*
 * Code-behind for a WPF user control. Its constructor builds the XAML-declared elements through
 * InitializeComponent and does nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.DataObject;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for EditDataObjectView.xaml
	/// </summary>
	public partial class EditDataObjectView : UserControl
	{
		public EditDataObjectView()
		{
			InitializeComponent();
		}
	}
}
