/*
 * Code-behind for the log book view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Fensavio.Vodamep.MKKP;

public partial class LogBookView : UserControl
{
    public LogBookView()
    {
        InitializeComponent();
    }
}
