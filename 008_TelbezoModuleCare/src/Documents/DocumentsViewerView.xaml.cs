/*
 * Code-behind for the documents viewer control; it only loads the XAML content.
 */
using System.Windows.Controls;

namespace Telbezo.Module.Care.Documents;

public partial class DocumentsViewerView : UserControl
{
    public DocumentsViewerView()
    {
        InitializeComponent();
    }
}
