using System.Windows.Controls;

namespace Telbezo.Module.Fensavio.Vodamep
{
    public partial class VodamepView : UserControl
    {
        /// <summary>
        /// The constructor does not call InitializeComponent.
        /// </summary>
        public VodamepView()
        {
        }
    }
}
