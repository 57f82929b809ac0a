namespace Telbezo.Module.Care.SigningHistory
{
    /// <summary>
    /// Interaction logic for SigningHistoryOptionsView.xaml
    /// </summary>
    public partial class SigningHistoryOptionsView
    {
        /// <summary>
        /// The view has no controls of its own.
        /// </summary>
        public SigningHistoryOptionsView()
        {
            InitializeComponent();
        }
    }
}
