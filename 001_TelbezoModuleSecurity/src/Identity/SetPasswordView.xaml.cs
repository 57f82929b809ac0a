using System.Windows.Controls;

namespace Telbezo.Module.Security.Identity;

/// <summary>
/// Interaction logic for SetPasswordView.xaml
/// </summary>
public partial class SetPasswordView : UserControl
{

    /// <summary>
    /// The view is bound by name; the view model reads pwd1 and pwd2 directly.
    /// </summary>
    public SetPasswordView()
    {
        InitializeComponent();
    }

}
