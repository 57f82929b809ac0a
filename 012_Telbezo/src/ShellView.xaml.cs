using System.Windows;

namespace Telbezo;

/// <summary>
/// Interaction logic for ShellView.xaml
/// </summary>
public partial class ShellView
{
    /// <summary>
    /// Only loads the XAML; behaviour lives in ShellViewModel.
    /// </summary>
    public ShellView()
    {
      InitializeComponent();
    }
}
