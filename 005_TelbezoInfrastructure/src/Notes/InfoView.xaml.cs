/*
 * Code-behind for a WPF user control that only loads its XAML content.
 */
using System.Windows.Controls;

namespace Telbezo.Infrastructure.Notes;

public partial class InfoView : UserControl
{
    public InfoView()
    {
        InitializeComponent();
    }
}
