using System.Windows.Controls;

namespace Telbezo.Module.Fensavio;

public partial class FensavioStammdatenEditView : UserControl
{
    /// <summary>
    /// Builds the view of the Fensavio client master data from its XAML.
    /// </summary>
    public FensavioStammdatenEditView()
    {
        InitializeComponent();
    }
}
