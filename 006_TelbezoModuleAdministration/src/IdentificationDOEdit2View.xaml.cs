/*
 * Code-behind for a WPF user control. Its constructor only calls InitializeComponent, which builds
 * the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Data;
using Telbezo.Data.Adm;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for IdentificationDOEdit2View.xaml
	/// </summary>
	public partial class IdentificationDOEdit2View : UserControl
	{
		public IdentificationDOEdit2View()
		{
			InitializeComponent();
		}
	}
}
