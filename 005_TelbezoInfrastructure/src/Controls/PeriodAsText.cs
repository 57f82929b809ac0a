/*
 * A text block that shows a date period: a MultiBinding feeds its own From and To properties
 * through PeriodToStringConverter into Text, so setting either date updates the shown text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telbezo.Data;
using Telbezo.Infrastructure.Converter;

namespace Telbezo.Infrastructure.Controls {
  public class PeriodAsText : TextBlock {
    public PeriodAsText() {
      // Both bindings use this instance as their source, so the text follows the control's own
      // properties and not its DataContext.
      var b = new MultiBinding();
      b.Bindings.Add(new Binding("From") { Source = this });
      b.Bindings.Add(new Binding("To") { Source   = this });
      b.Converter = new PeriodToStringConverter();
      BindingOperations.SetBinding(this, TextProperty, b);
    }

    public LocalDate From {
      get => (LocalDate)GetValue(FromProperty);
      set => SetValue(FromProperty, value);
    }

    public LocalDate To {
      get => (LocalDate)GetValue(ToProperty);
      set => SetValue(ToProperty, value);
    }

    public static readonly DependencyProperty ToProperty =
      DependencyProperty.Register(
        "To", typeof(LocalDate), typeof(PeriodAsText),
        new UIPropertyMetadata(null));

    public static readonly DependencyProperty FromProperty =
      DependencyProperty.Register(
        "From", typeof(LocalDate), typeof(PeriodAsText),
        new UIPropertyMetadata(null));
  }
}
