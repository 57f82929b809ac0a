/*
 * Code-behind for a WPF view whose constructor only loads its XAML components.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Administration.CreateSubject;

public partial class SearchSubjectView
{
    public SearchSubjectView()
    {
        InitializeComponent();
    }
}
