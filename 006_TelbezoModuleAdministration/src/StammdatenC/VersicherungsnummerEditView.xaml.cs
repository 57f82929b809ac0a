/*
 * Code-behind that loads the XAML layout of the insurance number editor.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Administration.StammdatenC;

public partial class VersicherungsnummerEditView : UserControl
{
    public VersicherungsnummerEditView()
    {
        InitializeComponent();
    }
}
