/*
 * Code-behind for the subject engagements dossier control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care.Engagements;

public partial class SubjectEngagementsViewDossierView : UserControl
{
    public SubjectEngagementsViewDossierView()
    {
        InitializeComponent();
    }
}
