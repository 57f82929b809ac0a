using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.A
{
    public partial class AnleitungView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: the steps of the Anleitung per phase, with the
        /// suggested descriptions of the current phase.
        /// </summary>
        public AnleitungView()
        {
            InitializeComponent();
        }
    }
}
