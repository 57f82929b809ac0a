using System.Windows.Controls;

namespace Telbezo.Infrastructure.Dialog
{
    public partial class MessageBoxView : UserControl
    {
        /// <summary>
        /// Does not call InitializeComponent, so the XAML content is not loaded by this
        /// constructor.
        /// </summary>
        public MessageBoxView()
        {
        }
    }
}
