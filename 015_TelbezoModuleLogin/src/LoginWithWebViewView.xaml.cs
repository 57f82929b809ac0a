/*
 * Code-behind for a WPF user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Login;

public partial class LoginWithWebViewView : UserControl
{
    public LoginWithWebViewView()
    {
        InitializeComponent();
    }
}
