using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Questions
{
    public partial class QuestionFormView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: the question forms without a view model of their own
        /// (Notfall, HkpVAssessment) with their keyword and questions.
        /// </summary>
        public QuestionFormView()
        {
            InitializeComponent();
        }
    }
}
