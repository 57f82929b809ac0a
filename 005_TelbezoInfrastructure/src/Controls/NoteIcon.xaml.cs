/*
 * Code-behind for a XAML user control; the constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Infrastructure.Controls {
  public partial class NoteIcon : UserControl {
    public NoteIcon() {
      InitializeComponent();
    }
  }
}
