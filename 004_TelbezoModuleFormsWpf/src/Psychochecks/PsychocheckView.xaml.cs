using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Psychochecks
{
    public partial class PsychocheckView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: one text per item of the psychosocial check.
        /// </summary>
        public PsychocheckView()
        {
            InitializeComponent();
        }
    }
}
