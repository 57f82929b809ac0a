/*
 * Code-behind for the ordered engagements control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care.Engagements;

public partial class OrderedEngagementsView : UserControl
{
    public OrderedEngagementsView()
    {
        InitializeComponent();
    }
}
