using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Anamneses
{
    public partial class NNNView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML: the NNN questions, titled by their number through
        /// NNN.Localization, each with its text answer.
        /// </summary>
        public NNNView()
        {
            InitializeComponent();
        }
    }
}
