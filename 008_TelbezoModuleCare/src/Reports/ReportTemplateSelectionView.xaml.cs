/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care.Reports;

public partial class ReportTemplateSelectionView : UserControl
{
	public ReportTemplateSelectionView()
	{
		InitializeComponent();
	}
}
