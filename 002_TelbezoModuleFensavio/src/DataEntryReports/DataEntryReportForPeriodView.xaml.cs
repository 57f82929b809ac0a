/*
 * Code-behind for a WPF user control whose constructor only loads the content defined in its XAML.
 */
using Telbezo.Infrastructure.Controls;
using System.Windows.Controls;

namespace Telbezo.Module.Fensavio.DataEntryReports;

public partial class DataEntryReportForPeriodView : UserControl {

	public DataEntryReportForPeriodView() {
		InitializeComponent();
	}
}
