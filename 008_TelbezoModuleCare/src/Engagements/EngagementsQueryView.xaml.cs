/*
 * Code-behind for the engagements query control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care.Engagements;

public partial class EngagementsQueryView : UserControl
{
    public EngagementsQueryView()
    {
        InitializeComponent();
    }
}
