using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Care.RNotes
{
    /// <summary>
    /// Interaction logic for RNoteEditView.xaml
    /// </summary>
    public partial class RNoteEditView : UserControl
    {
        /// <summary>
        /// The constructor never calls InitializeComponent, so the named elements declared in the
        /// XAML are not created by this code.
        /// </summary>
        public RNoteEditView()
        {
        }
    }
}
