using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Care.RNotes
{
    /// <summary>
    /// Interaction logic for RNoteView.xaml
    /// </summary>
    public partial class RNoteView : UserControl
    {
        /// <summary>
        /// InitializeComponent is not called here, so the XAML tree and its named controls are not
        /// built by this constructor.
        /// </summary>
        public RNoteView()
        {
        }
    }
}
