using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Questions
{
    public partial class QuestionEntriesControl : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: the Entries of the question form view model it is
        /// placed in, one template per kind of entry.
        /// </summary>
        public QuestionEntriesControl()
        {
            InitializeComponent();
        }
    }
}
