/*
 * WPF control that edits a string through a pattern. It parses Regex with SimpleRegexParser and
 * fills its template's "panel" with a TextBlock for each literal part and a TextBox for each named
 * input, prefilled from Text. Each TextBox is bound two-way to its entry's Value, and any edit
 * recomposes Text through GetText. An outside change of Regex or Text rebuilds the whole panel.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MahApps.Metro.Controls;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Controls;
public class TextBoxRegex : Control
{
  public static readonly DependencyProperty RegexProperty = DependencyProperty.Register(
    "Regex", typeof(string), typeof(TextBoxRegex), new PropertyMetadata(default(string), OnRegexChanged));
  /// <summary>
  /// Text binds two-way by default, so a plain binding receives the composed string.
  /// </summary>
  public static readonly DependencyProperty TextProperty =
    DependencyProperty.Register("Text", typeof(string), typeof(TextBoxRegex),
                                new FrameworkPropertyMetadata(default(string),
                                                              FrameworkPropertyMetadataOptions.
                                                                BindsTwoWayByDefault,
                                                              OnTextChanged));
  static TextBoxRegex()
  {
    DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxRegex),
                                             new FrameworkPropertyMetadata(typeof(TextBoxRegex)));
  }
  public string Text
  {
    get => (string) GetValue(TextProperty);
    set => SetValue(TextProperty, value);
  }
  public string Regex
  {
    get => (string) GetValue(RegexProperty);
    set => SetValue(RegexProperty, value);
  }
  private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
  {
    var tb = d as TextBoxRegex;
    tb.OnTextChanged();
  }
  private static void OnRegexChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
  {
    var tb = d as TextBoxRegex;
    tb.OnRegexChanged();
  }
  private readonly SimpleRegexParser _parser = new SimpleRegexParser();
  /// <summary>
  /// Set while SetText writes Text, so the control's own update does not rebuild the panel and
  /// discard the TextBox being typed in.
  /// </summary>
  private bool _meChangesText;
  internal Panel _panel;
  public override void OnApplyTemplate()
  {
    base.OnApplyTemplate();
    // Rebuilds are skipped until the template supplies a part named "panel"; this call catches up
    // on values set earlier.
    _panel = GetTemplateChild("panel") as Panel;
    OnRegexChanged();
  }
  private void OnTextChanged()
  {
    if (_meChangesText)
    {
      return;
    }
    OnRegexChanged();
  }
  private void OnRegexChanged()
  {
    if (_panel != null)
    {
      _panel.Children.Clear();
      // An empty Regex counts as unset. Text itself is then used as the pattern, and with both
      // unset the single input "(?<default>.*)" is shown.
      var regex = Regex != string.Empty ? Regex : null;
      _entries = _parser.Parse(regex ?? Text ?? "(?<default>.*)", Text);
      foreach (var e in _entries)
      {
        if (string.IsNullOrEmpty(e.Name))
        {
          _panel.Children.Add(new TextBlock {Text = e.Value, FontWeight = FontWeight, FontSize = FontSize,
                                             VerticalAlignment = VerticalAlignment.Center});
        }
        else
        {
          var tb = new TextBox
               {
                 MinWidth = 50,FontSize = FontSize,
                 FontWeight = FontWeight
               };
          TextBoxHelper.SetWatermark(tb, e.Name);
          tb.Text = e.Value;
          tb.SetBinding(TextBox.TextProperty, new Binding("Value") {Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Source = e});
          _panel.Children.Add(tb);
          DependencyPropertyDescriptor.FromProperty(TextBox.TextProperty, typeof(TextBox)).AddValueChanged(tb,
          (a, c) =>
          {
            SetText();
          });
        }
      }
      // Writes the composed text back at once. For example, with Regex and Text both null, Text
      // becomes an empty string.
      SetText();
    }
  }
  private IEnumerable<SimpleRegexParser.Entry> _entries;
  private void SetText()
  {
    if (_parser != null && _entries != null)
    {
      _meChangesText = true;
      Text = _parser.GetText(_entries);
      _meChangesText = false;
    }
  }
}
