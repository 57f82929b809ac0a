using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Care.RNotes
{
    /// <summary>
    /// Interaction logic for RNoteView.xaml
    /// </summary>
    public partial class RNoteView : UserControl
    {
        public RNoteView()
        {
            InitializeComponent();
        }
    }
}
