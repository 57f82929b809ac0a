/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;

namespace Telbezo.Infrastructure.Notes;

public partial class NoteEditView : UserControl
{
    public NoteEditView()
    {
        InitializeComponent();
    }
}
