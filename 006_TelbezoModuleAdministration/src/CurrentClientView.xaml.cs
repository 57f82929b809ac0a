/*
 * Code-behind for a WPF user control whose only logic is loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Index;

namespace Telbezo.Module.Administration
{
	public partial class CurrentClientView : UserControl
	{
		public CurrentClientView()
		{
			InitializeComponent();
		}
	}
}
