using System.Windows.Controls;

namespace Telbezo.Infrastructure.Dialog
{
    public partial class MessageBoxView : UserControl
    {
        /// <summary>
        /// Loads the XAML content (the Message text block the view model binds to by name).
        /// </summary>
        public MessageBoxView()
        {
            InitializeComponent();
        }
    }
}
