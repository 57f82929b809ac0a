/*
 * Code-behind for a WPF user control; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Administration
{
	public partial class AbsencesEditView : UserControl
	{
		public AbsencesEditView()
		{
			InitializeComponent();
		}
	}
}
