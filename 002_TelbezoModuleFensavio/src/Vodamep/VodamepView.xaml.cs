using System.Windows.Controls;

namespace Telbezo.Module.Fensavio.Vodamep
{
    public partial class VodamepView : UserControl
    {
        /// <summary>
        /// The constructor calls InitializeComponent.
        /// </summary>
        public VodamepView()
        {
            InitializeComponent();
        }
    }
}
