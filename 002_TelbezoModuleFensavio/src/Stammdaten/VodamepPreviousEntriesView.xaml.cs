/*
 * Code-behind for the previous-entries view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Fensavio.Stammdaten;

public partial class VodamepPreviousEntriesView : UserControl
{
    public VodamepPreviousEntriesView()
    {
        InitializeComponent();
    }
}
