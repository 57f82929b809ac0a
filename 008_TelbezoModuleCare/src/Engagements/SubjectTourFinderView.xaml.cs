/*
 * Code-behind for the subject tour finder control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care.Engagements;

public partial class SubjectTourFinderView : UserControl
{
    public SubjectTourFinderView()
    {
        InitializeComponent();
    }
}
