using System.Windows.Controls;

namespace Telbezo.Module.Navigation
{
    public partial class NavigationQatView : UserControl
    {
        /// <summary>
        /// Markup only; there is no code-behind logic.
        /// </summary>
        public NavigationQatView()
        {
            InitializeComponent();
        }
    }
}
