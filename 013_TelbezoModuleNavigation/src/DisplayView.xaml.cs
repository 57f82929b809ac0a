using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Navigation
{
    /// <summary>
    /// Логика взаимодействия для DisplayView.xaml
    /// </summary>


    public partial class DisplayView : UserControl
    {
        /// <summary>
        /// Markup only; hosts the embedded browser control.
        /// </summary>
        public DisplayView()
        {
            InitializeComponent();
        }
    }
}
