/*
 * Code-behind for a WPF user control. Its constructor runs InitializeComponent, so the XAML markup
 * defines the content and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Index;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for CurrentClient2View.xaml
	/// </summary>
	public partial class CurrentClient2View : UserControl
	{
		public CurrentClient2View()
		{
			InitializeComponent();
		}
	}
}
