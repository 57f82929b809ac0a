using System.Windows.Controls;

namespace Telbezo.Module.Care;

/// <summary>
/// Interaction logic for DocumentationDossierView.xaml
/// </summary>
public partial class DocumentationDossierView : UserControl
{
    public DocumentationDossierView()
    {
        InitializeComponent();
    }
}
