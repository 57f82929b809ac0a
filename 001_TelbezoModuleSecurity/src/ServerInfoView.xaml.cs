using System.Windows.Controls;

namespace Telbezo.Module.Security;

/// <summary>
/// Interaction logic for ServerInfoView.xaml
/// </summary>
public partial class ServerInfoView : UserControl
{
    /// <summary>
    /// The view is bound by name; the constructor only loads the XAML.
    /// </summary>
    public ServerInfoView()
    {
        InitializeComponent();
    }
}
