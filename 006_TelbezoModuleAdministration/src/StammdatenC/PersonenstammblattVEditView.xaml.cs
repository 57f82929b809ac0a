/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Administration.StammdatenC;

public partial class PersonenstammblattVEditView : UserControl
{
    public PersonenstammblattVEditView()
    {
        InitializeComponent();
    }
}
