/*
 * A WPF templated control for choosing tags. It keeps `_entries`, an ordered list of selectable
 * entries built from AllLabels and Labels, where each entry's IsSelected mirrors whether its text
 * is in Labels, ignoring case. When the user toggles an entry, Entry_PropertyChanged adds the
 * label to Labels or removes it. AddLabel and RemoveLabel write the state back to the entry, with
 * `_meChangesIsSelected` set so the handler does not run again. Pressing Enter in the template's
 * combo box writes Value, and its callback toggles or creates the matching entry and then clears
 * Value. OnApplyTemplate must run first, because the later handlers dereference `_comboBox` and
 * `_popup` with `!`.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Telbezo;
using Primitives = System.Windows.Controls.Primitives;

namespace Telbezo.Infrastructure.Controls {
  public class LabelsControl : Control {
    /// <summary>
    /// Wraps one label string and compares with plain strings ignoring case; the lookups in
    /// `_entries` rely on this.
    /// </summary>
    public class LabelsControlEntry : SelectableEntity<string>, IEquatable<string> {
      /// <summary>
      /// A null label is passed on as an empty string, so Entity is not null for comparisons and
      /// sorting.
      /// </summary>
      public LabelsControlEntry(string entity) : base(entity ?? string.Empty) {
      }

      /// <summary>
      /// For example, "urgent" equals an entry holding "Urgent".
      /// </summary>
      public bool Equals(string? other) {
        return string.Equals(other, Entity, StringComparison.OrdinalIgnoreCase);
      }

      public override string ToString() {
        return Entity;
      }

      public override int GetHashCode() {
        return Entity.GetHashCode();
      }
    }

    /// <summary>
    /// Entries is a read-only view over `_entries`, so bound views see every insertion while
    /// outside code cannot modify the list; the command casts its parameter to string.
    /// </summary>
    public LabelsControl() {
      _entries = new ObservableCollection<LabelsControlEntry>();
      Entries  = new ReadOnlyObservableCollection<LabelsControlEntry>(_entries);
      RemoveLabelCommand = new RelayCommand(o => RemoveLabel((string)o));
    }

    private static readonly DependencyPropertyKey EntriesPropertyKey
      = DependencyProperty.RegisterReadOnly("Entries", typeof(ReadOnlyObservableCollection<LabelsControlEntry>),
        typeof(LabelsControl), new PropertyMetadata(null));

    public static readonly DependencyProperty EntriesProperty = EntriesPropertyKey.DependencyProperty;

    public static readonly DependencyProperty AllLabelsProperty
      = DependencyProperty.Register("AllLabels", typeof(string[]), typeof(LabelsControl),
        new PropertyMetadata(Array.Empty<string>(), OnAllLabelsChanged));

    /// <summary>
    /// Set while AddLabel or RemoveLabel flips an entry, so Entry_PropertyChanged returns early
    /// instead of editing Labels again.
    /// </summary>
    private bool _meChangesIsSelected;

    /// <summary>
    /// When false, a typed Value that matches no entry is discarded and only cleared.
    /// </summary>
    public bool CanAddLabels {
      get;
      set;
    }

    public static readonly DependencyProperty LabelsProperty
      = DependencyProperty.Register("Labels", typeof(IEnumerable<string>), typeof(LabelsControl),
        new PropertyMetadata(Array.Empty<string>(), OnLabelsChanged));

    /// <summary>
    /// Acts as an input slot: a non-empty value is processed and then reset to empty.
    /// </summary>
    public static readonly DependencyProperty ValueProperty
      = DependencyProperty.Register("Value", typeof(string), typeof(LabelsControl),
        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty IsOpenProperty
      = DependencyProperty.Register("IsOpen", typeof(bool), typeof(LabelsControl),
        new PropertyMetadata(false, OnIsOpenChanged));

    private static readonly DependencyPropertyKey IsEmptyPropertyKey
      = DependencyProperty.RegisterReadOnly("IsEmpty", typeof(bool), typeof(LabelsControl),
        new PropertyMetadata(true));

    public static readonly DependencyProperty IsEmptyProperty = IsEmptyPropertyKey.DependencyProperty;

    public static readonly DependencyProperty ButtonLabelProperty
      = DependencyProperty.Register("ButtonLabel", typeof(string), typeof(LabelsControl),
        new PropertyMetadata("#"));

    private readonly ObservableCollection<LabelsControlEntry> _entries;

    private ComboBox?         _comboBox;

    private Primitives.Popup? _popup;

    public bool AutoUpperCase { get; set; } = true;

    static LabelsControl() {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(LabelsControl),
        new FrameworkPropertyMetadata(typeof(LabelsControl)));
    }

    public string Value {
      get => (string)GetValue(ValueProperty);
      set => SetValue(ValueProperty, value);
    }

    public string[] AllLabels {
      get => (string[])GetValue(AllLabelsProperty);
      set => SetValue(AllLabelsProperty, value);
    }

    public IEnumerable<string> Labels {
      get => (IEnumerable<string>)GetValue(LabelsProperty);
      set => SetValue(LabelsProperty, value);
    }

    public ReadOnlyObservableCollection<LabelsControlEntry> Entries {
      get => (ReadOnlyObservableCollection<LabelsControlEntry>)GetValue(EntriesProperty);
      private set => SetValue(EntriesPropertyKey, value);
    }

    public bool IsOpen {
      get => (bool)GetValue(IsOpenProperty);
      set => SetValue(IsOpenProperty, value);
    }

    public bool IsEmpty {
      get => (bool)GetValue(IsEmptyProperty);
      private set => SetValue(IsEmptyPropertyKey, value);
    }

    public string ButtonLabel {
      get => (string)GetValue(ButtonLabelProperty);
      set => SetValue(ButtonLabelProperty, value);
    }

    public RelayCommand RemoveLabelCommand { get; }

    /// <summary>
    /// SetLabels runs before SetAllLabels, so entries created from AllLabels already get their
    /// IsSelected from Labels in CreateEntry; missing template parts leave the events unhooked.
    /// </summary>
    public override void OnApplyTemplate() {
      SetLabels();
      SetAllLabels();
      _comboBox = GetTemplateChild("PART_ComboBox") as ComboBox;
      if (_comboBox != null) {
        _comboBox.PreviewKeyDown   += _comboBox_PreviewKeyDown;
        _comboBox.PreviewMouseDown += _comboBox_PreviewMouseDown;
        _comboBox.PreviewKeyUp     += _comboBox_PreviewKeyUp;
      }

      _popup = GetTemplateChild("PART_Popup") as Primitives.Popup;
      base.OnApplyTemplate();
    }

    protected override void
      OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) //async hack
    {
      base.OnIsKeyboardFocusWithinChanged(e);
      // IsOpen follows whether focus is still inside the control 100 ms after the change, not at
      // the moment of the event; the continuation runs on the UI context because it sets a
      // dependency property.
      Task.Delay(100)
        .ContinueWith(x => { IsOpen = IsKeyboardFocusWithin; }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Clicking an item toggles its entry instead of leaving it as the combo box selection; the
    /// work waits 100 ms so the combo box has already applied the clicked index.
    /// </summary>
    private void _comboBox_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      Task.Delay(100)
        .ContinueWith(x => {
          if (_comboBox!.SelectedIndex >= 0) {
            if (_comboBox.Items[_comboBox.SelectedIndex] is LabelsControlEntry entry) {
              // Returning to no selection means each click is read only as a toggle and the next
              // click on the same item selects it again.
              _comboBox.SelectedIndex = -1;
              entry.IsSelected        = !entry.IsSelected;
              _comboBox.IsDropDownOpen = true;
            }
          }

          // Closes the popup when the click landed outside the control.
          if (!IsMouseOver) {
            IsOpen = false;
          }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Setting Value runs OnValueChanged through the property callback, which toggles or creates
    /// the entry and then clears Value; the dropdown stays open for further input.
    /// </summary>
    private void _comboBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
      if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return) {
        if (!string.IsNullOrEmpty(_comboBox!.Text)) {
          Value                    = _comboBox.Text;
          _comboBox.IsDropDownOpen = true;
          e.Handled                = true;
        }
      }
    }

    /// <summary>
    /// Key release is handled the same way as key press.
    /// </summary>
    private void _comboBox_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
      if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return) {
        if (!string.IsNullOrEmpty(_comboBox!.Text)) {
          Value                    = _comboBox.Text;
          _comboBox.IsDropDownOpen = true;
          e.Handled                = true;
        }
      }
    }

    /// <summary>
    /// Adds each label in alphabetical order; labels that already have an entry are skipped, and
    /// entries missing from a new array stay in the list.
    /// </summary>
    private void SetAllLabels() {
      if (AllLabels != null) {
        foreach (var label in AllLabels.OrderBy(x => x)) {
          AddLabelToEntries(label);
        }

        SetIsEmpty();
      }
    }

    /// <summary>
    /// First resyncs the selection of every existing entry, then adds an entry for any label not
    /// yet listed.
    /// </summary>
    private void SetLabels() {
      if (Labels != null) {
        // A snapshot, because the flips below can run Entry_PropertyChanged, change Labels and
        // insert entries while the loop is still running.
        var rmvs = _entries.ToArray();
        foreach (var rmv in rmvs) {
          // For example, Labels ["urgent"] marks the entry "Urgent" as selected.
          rmv.IsSelected = Labels.Where(x => x.Equals(rmv.Entity, StringComparison.OrdinalIgnoreCase)).Any();
        }

        foreach (var label in Labels.OrderBy(x => x).ToArray()) {
          AddLabelToEntries(label);
        }

        SetIsEmpty();
      }
    }

    /// <summary>
    /// IsSelected is set in the initializer before the handler is attached, so creating an entry
    /// never edits Labels.
    /// </summary>
    private LabelsControlEntry CreateEntry(string entry) {
      var res = new LabelsControlEntry(entry) {
        IsSelected = Labels != null && Labels.Where(x => string.Equals(entry, x, StringComparison.OrdinalIgnoreCase)).Any()
      };
      res.PropertyChanged += Entry_PropertyChanged;
      return res;
    }

    /// <summary>
    /// Reacts to any property change of an entry, not only IsSelected, pushing the entry's state
    /// into Labels.
    /// </summary>
    private void Entry_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) {
      if (sender is LabelsControlEntry entry) {
        if (_meChangesIsSelected) {
          return;
        }

        if (entry.IsSelected) {
          AddLabel(entry.Entity);
        } else {
          RemoveLabel(entry.Entity);
        }

        if (IsOpen) {
          Task.Delay(100)
            .ContinueWith(x => {
              // Switching Placement away and back makes the open popup recompute its position
              // after the list changed.
              _popup!.Placement = Primitives.PlacementMode.Relative;
              _popup.Placement  = Primitives.PlacementMode.Bottom;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        SetIsEmpty();
      }
    }

    private void SetIsEmpty() {
      IsEmpty = !_entries.Where(x => x.IsSelected).Any();
    }

    /// <summary>
    /// Only a string array or an IList is updated; for any other sequence Labels stays as it is,
    /// but the entry is still marked.
    /// </summary>
    private void AddLabel(string? label) {
      if (string.IsNullOrEmpty(label))
        return;
      // Arrays cannot grow, so a new sorted array is assigned; Union drops duplicates ignoring
      // case.
      if (Labels is string[])
        SetCurrentValue(LabelsProperty, Labels.Union(new[] { label }, StringComparer.OrdinalIgnoreCase).OrderBy(x => x).ToArray());
      else {
        var list = Labels as IList<string>;
        if (list != null && !list.Where(x => string.Equals(x, label, StringComparison.OrdinalIgnoreCase)).Any()) {
          list.Add(label);
          if (list is not INotifyCollectionChanged) {
            // Assigning the same reference would not count as a change, so the property is set to
            // null first; SetLabels ignores the null, then runs again for the list.
            SetCurrentValue(LabelsProperty, null);
            SetCurrentValue(LabelsProperty, list);
          }
        }
      }

      var entry = _entries.Where(x => x.Equals(label)).FirstOrDefault();
      if (entry != null && entry.IsSelected == false) {
        _meChangesIsSelected = true;
        entry.IsSelected     = true;
        _meChangesIsSelected = false;
      }
    }

    /// <summary>
    /// For an array, every case-insensitive match is filtered out; for an IList, only the first
    /// match is removed.
    /// </summary>
    private void RemoveLabel(string label) {
      if (Labels is string[])
        SetCurrentValue(LabelsProperty, Labels.Where(x => !string.Equals(x, label, StringComparison.OrdinalIgnoreCase)).ToArray());
      else {
        var list = Labels as IList<string>;
        // The check ignores case, so a label differing only in case is also found.
        if (list != null && list.Any(x => string.Equals(x, label, StringComparison.OrdinalIgnoreCase))) {
          // The stored spelling is removed, so label "urgent" removes a stored "Urgent" even
          // though Remove uses ordinary equality.
          var match = list.Where(x => string.Equals(x, label, StringComparison.OrdinalIgnoreCase))
            .FirstOrDefault();
          if (match != null) {
            list.Remove(match);
            if (list is not INotifyCollectionChanged) {
              SetCurrentValue(LabelsProperty, null);
              SetCurrentValue(LabelsProperty, list);
            }
          }
        }
      }

      var entry = _entries.Where(x => x.Equals(label)).FirstOrDefault();
      if (entry != null && entry.IsSelected) {
        _meChangesIsSelected = true;
        entry.IsSelected     = false;
        _meChangesIsSelected = false;
      }
    }

    /// <summary>
    /// Inserts by String.CompareTo: appends when the label sorts after the last entry, prepends
    /// when it sorts before the first, otherwise inserts before the first entry that sorts after
    /// it. For example, with [Apple, Cherry, Date], "banana" becomes "Banana"; it is neither
    /// appended (Date &gt; Banana) nor prepended (Apple &lt; Banana), and at i = 1 Cherry &gt;=
    /// Banana, giving [Apple, Banana, Cherry, Date].
    /// </summary>
    private void AddLabelToEntries(string? label) {
      if (string.IsNullOrEmpty(label))
        return;
      // Capitalises when the first character equals its lower-case form: "urgent" becomes
      // "Urgent", while "9am" is unchanged.
      if (AutoUpperCase && label.Substring(0, 1) == label.Substring(0, 1).ToLower()) {
        label = $"{label.ToUpper()[0]}{label.Substring(1)}";
      }

      // The match ignores case, so "urgent" and "Urgent" share one entry.
      if (!_entries.Where(x => x.Equals(label)).Any()) {
        if (_entries.Count == 0) {
          _entries.Add(CreateEntry(label));
          return;
        }

        if (_entries[_entries.Count - 1].Entity.CompareTo(label) <= 0) {
          _entries.Add(CreateEntry(label));
          return;
        }

        if (_entries[0].Entity.CompareTo(label) >= 0) {
          _entries.Insert(0, CreateEntry(label));
          return;
        }

        for (int i = 1; i < _entries.Count - 1; i++) {
          if (_entries[i].Entity.CompareTo(label) >= 0) {
            _entries.Insert(i, CreateEntry(label));
            return;
          }
        }

        _entries.Add(CreateEntry(label));
      }
    }

    /// <summary>
    /// Toggles an existing entry, or, when CanAddLabels is set, adds and selects a new one;
    /// selecting it raises PropertyChanged, which adds the label to Labels.
    /// </summary>
    private void OnValueChanged() {
      if (!string.IsNullOrEmpty(Value)) {
        var entry = Entries.Where(x => x.Equals(Value)).FirstOrDefault();
        if (entry != null) {
          entry.IsSelected = !entry.IsSelected;
        } else if (CanAddLabels) {
          AddLabelToEntries(Value);
          // First() finds the new entry even after capitalisation, because the match ignores case.
          Entries.Where(x => x.Equals(Value)).First().IsSelected = true;
        }

        // Clearing Value runs the callback again, but the empty value is ignored.
        Value = string.Empty;
      }
    }

    /// <summary>
    /// Enter with nothing typed, or Escape, closes the popup.
    /// </summary>
    protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e) {
      if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return) {
        if (string.IsNullOrEmpty(Value)) {
          IsOpen    = false;
          e.Handled = true;
          return;
        }
      } else if (e.Key == System.Windows.Input.Key.Escape) {
        IsOpen    = false;
        e.Handled = true;
      }
    }

    /// <summary>
    /// Tab with empty combo text closes the control and moves focus onward; the control is hidden
    /// during MoveFocus so focus does not land inside it again.
    /// </summary>
    protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e) {
      if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return) {
        if (!string.IsNullOrEmpty(Value)) {
          OnValueChanged();
          e.Handled                = true;
          _comboBox!.IsDropDownOpen = true;
        }
      } else if (e.Key == System.Windows.Input.Key.Tab) {
        if (string.IsNullOrEmpty(_comboBox!.Text)) {
          IsOpen     = false;
          Visibility = Visibility.Hidden;
          MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
          Visibility = Visibility.Visible;
        }
      }
    }

    /// <summary>
    /// Routes the property change to the instance, which adds entries for the new labels.
    /// </summary>
    private static void OnAllLabelsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      var obj = d as LabelsControl;
      if (obj != null) {
        obj.SetAllLabels();
      }
    }

    private static void OnLabelsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      var obj = d as LabelsControl;
      if (obj != null) {
        obj.SetLabels();
      }
    }

    /// <summary>
    /// Empty values are skipped, so resetting Value inside OnValueChanged does not recurse.
    /// </summary>
    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      var obj = d as LabelsControl;
      if (obj != null) {
        if (!string.IsNullOrEmpty(obj.Value)) {
          obj.OnValueChanged();
        }
      }
    }

    /// <summary>
    /// Opening shows the dropdown and focuses the combo box; closing discards any pending Value.
    /// </summary>
    private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      var obj = d as LabelsControl;
      if (obj != null) {
        if (obj.IsOpen) {
          obj._comboBox!.IsDropDownOpen = true;
          System.Windows.Input.Keyboard.Focus(obj._comboBox);
        } else {
          obj.Value = string.Empty;
        }
      }
    }
  }
}
