/*
 * Code-behind that only loads the view's XAML.
 */
using System.Windows.Controls;

namespace Telbezo.AppUpdate;

public partial class UserInteractionView : UserControl
{
    public UserInteractionView()
    {
        InitializeComponent();
    }
}
