/*
 * Code-behind that only loads the control's XAML-defined layout.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care;

public partial class EngagementItemControl : UserControl
{
    public EngagementItemControl()
    {
        InitializeComponent();
    }
}
