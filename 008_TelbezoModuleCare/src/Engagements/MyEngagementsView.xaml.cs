/*
 * Code-behind for the "my engagements" control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care.Engagements;

public partial class MyEngagementsView : UserControl
{
    public MyEngagementsView()
    {
        InitializeComponent();
    }
}
