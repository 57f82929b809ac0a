using System.Windows.Controls;

namespace Telbezo.Module.GKK;

/// <summary>
/// The ÖGK messages page (GKKNachrichtenViewModel): new and read messages of the chosen period.
/// </summary>
public partial class GKKNachrichtenView : UserControl
{
    public GKKNachrichtenView()
    {
        InitializeComponent();
    }
}
