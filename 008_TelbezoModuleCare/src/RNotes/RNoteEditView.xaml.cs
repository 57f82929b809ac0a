using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Care.RNotes
{
    /// <summary>
    /// Interaction logic for RNoteEditView.xaml
    /// </summary>
    public partial class RNoteEditView : UserControl
    {
        public RNoteEditView()
        {
            InitializeComponent();
        }
    }
}
