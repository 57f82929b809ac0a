/*
 * Code-behind for the log book edit view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Fensavio.Vodamep.MKKP;

public partial class EditLogBookView : UserControl
{
    public EditLogBookView()
    {
        InitializeComponent();
    }
}
