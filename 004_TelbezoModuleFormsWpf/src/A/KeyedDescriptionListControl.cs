/*
 * A WPF control base for editing a flat list of items, each with an enum key and a description, by
 * grouping them per key. Init builds Entries from Keys and Items. For each key it wraps the
 * matching items, and it gives a key with no items one empty placeholder that reaches Items only
 * after its first property change. Keyboard focus sets CurrentKey and CurrentEntry, and a change
 * of CurrentKey refills Descriptions from DescriptionsProvider. AddDescriptionCommand merges a
 * chosen string into the current entry. When focus leaves, items with empty descriptions leave
 * Items and Text is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telbezo.Data.Forms;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Forms.Wpf.A
{
  /// <summary>
  /// T needs a parameterless constructor so that empty items can be created for a key with `new T {
  /// Key = ... }`; E is the enum that groups them.
  /// </summary>
  public abstract class KeyedDescriptionListControl<T, E> : UserControl where T : IKeyedDescription<E>, new() where E : Enum
  {
    /// <summary>
    /// Setting Items rebuilds Entries through Init, so the wrappers that were shown before are
    /// discarded.
    /// </summary>
    public static readonly DependencyProperty ItemsProperty =
      DependencyProperty.Register(
        "Items",
        typeof(IList<T>),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null,
          OnItemsChanged)
      );

    /// <summary>
    /// The order of Keys also decides where a placeholder entity is inserted into Items (see
    /// Empty_PropertyChanged).
    /// </summary>
    public static readonly DependencyProperty KeysProperty =
      DependencyProperty.Register(
        "Keys",
        typeof(IEnumerable<E>),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null,
          OnKeysChanged)
      );

    /// <summary>
    /// Read-only from outside; it is reset to default(E) when focus leaves, and every change
    /// refills Descriptions.
    /// </summary>
    private static readonly DependencyPropertyKey CurrentKeyPropertyKey =
      DependencyProperty.RegisterReadOnly(
        "CurrentKey",
        typeof(E),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          default(E),
          OnCurrentKeyChanged)
      );

    public static readonly DependencyProperty CurrentKeyProperty =
      CurrentKeyPropertyKey.DependencyProperty;

    /// <summary>
    /// Stays null until both Keys and Items are set (see Init).
    /// </summary>
    private static readonly DependencyPropertyKey EntriesPropertyKey =
      DependencyProperty.RegisterReadOnly(
        "Entries",
        typeof(Dictionary<E, ObservableList<KeyedDescriptionWrapper<E>>>),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null)
      );

    public static readonly DependencyProperty EntriesProperty =
      EntriesPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey CurrentEntryPropertyKey =
      DependencyProperty.RegisterReadOnly(
        "CurrentEntry",
        typeof(KeyedDescriptionWrapper<E>),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null)
      );

    public static readonly DependencyProperty CurrentEntryProperty =
      CurrentEntryPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey AddEntryCommandPropertyKey =
      DependencyProperty.RegisterReadOnly(
        "AddEntryCommand",
        typeof(ICommand),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null)
      );

    public static readonly DependencyProperty AddEntryCommandProperty =
      AddEntryCommandPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey AddDescriptionCommandPropertyKey =
      DependencyProperty.RegisterReadOnly("AddDescriptionCommand",
        typeof(ICommand),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null)
      );

    public static readonly DependencyProperty AddDescriptionCommandProperty =
      AddDescriptionCommandPropertyKey.DependencyProperty;

    /// <summary>
    /// Holds the single _descriptions collection that the constructor assigns, so bindings see the
    /// in-place refills from SetDescriptions.
    /// </summary>
    private static readonly DependencyPropertyKey DescriptionsPropertyKey =
      DependencyProperty.RegisterReadOnly("Descriptions",
        typeof(IEnumerable<string>),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null)
      );

    public static readonly DependencyProperty DescriptionsProperty =
      DescriptionsPropertyKey.DependencyProperty;

    /// <summary>
    /// Called with CurrentKey; SetDescriptions enumerates the returned array, so it must not return
    /// null.
    /// </summary>
    public static readonly DependencyProperty DescriptionsProviderProperty =
      DependencyProperty.Register(
        "DescriptionsProvider",
        typeof(Func<E, string[]>),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null,
          OnDescriptionsProviderChanged)
      );

    /// <summary>
    /// Rebuilt only when keyboard focus leaves the control.
    /// </summary>
    private static readonly DependencyPropertyKey TextPropertyKey =
      DependencyProperty.RegisterReadOnly("Text",
        typeof(string),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null)
      );

    public static readonly DependencyProperty TextProperty =
      TextPropertyKey.DependencyProperty;

    public static readonly DependencyProperty ToolTipDictProperty =
      DependencyProperty.Register(
        "ToolTipDict",
        typeof(Dictionary<E, string>),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null)
      );

    /// <summary>
    /// GetText calls TryGetValue on this dictionary directly, so it must be set before focus first
    /// leaves the control.
    /// </summary>
    public static readonly DependencyProperty TitleDictProperty =
      DependencyProperty.Register(
        "TitleDict",
        typeof(Dictionary<E, string>),
        typeof(KeyedDescriptionListControl<T, E>),
        new PropertyMetadata(
          null)
      );
    /// <summary>
    /// The template's "root" ItemsControl; it stays null until OnApplyTemplate runs, and SetFocus
    /// depends on it.
    /// </summary>
    private ItemsControl _ic;

    private readonly ObservableCollection<string> _descriptions;

    public KeyedDescriptionListControl()
    {
      // Parameters that are not an E are ignored, and CanExecute is always true.
      AddEntryCommand = new RelayCommand(p =>
                                         {
                                           if (p is E e)
                                           {
                                             AddEntry(e);
                                           }
                                         },
                                         p => true);
      // Only non-null string parameters reach AddDescription.
      AddDescriptionCommand = new RelayCommand(
        p =>
        {
          if (p is string s)
          {
            AddDescription(s);
          }
        }
      );

      _descriptions = new ObservableCollection<string>();
      Descriptions = _descriptions;
    }

    public IList<T> Items
    {
      get => (IList<T>)GetValue(ItemsProperty);
      set => SetValue(ItemsProperty, value);
    }

    public IEnumerable<E> Keys
    {
      get => (IEnumerable<E>)GetValue(KeysProperty);
      set => SetValue(KeysProperty, value);
    }

    public Func<E, string[]> DescriptionsProvider
    {
      get => (Func<E, string[]>)GetValue(DescriptionsProviderProperty);
      set => SetValue(DescriptionsProviderProperty, value);
    }

    public KeyedDescriptionWrapper<E> CurrentEntry
    {
      get => (KeyedDescriptionWrapper<E>)GetValue(CurrentEntryProperty);
      private set => SetValue(CurrentEntryPropertyKey, value);
    }

    public ICommand AddEntryCommand
    {
      get => (ICommand)GetValue(AddEntryCommandProperty);
      private set => SetValue(AddEntryCommandPropertyKey, value);
    }

    public IEnumerable<string> Descriptions
    {
      get => (IEnumerable<string>)GetValue(DescriptionsProperty);
      private set => SetValue(DescriptionsPropertyKey, value);
    }

    public ICommand AddDescriptionCommand
    {
      get => (ICommand)GetValue(AddDescriptionCommandProperty);
      private set => SetValue(AddDescriptionCommandPropertyKey, value);
    }

    public Dictionary<E, ObservableList<KeyedDescriptionWrapper<E>>> Entries
    {
      get => (Dictionary<E, ObservableList<KeyedDescriptionWrapper<E>>>)GetValue(EntriesProperty);
      private set => SetValue(EntriesPropertyKey, value);
    }

    public E CurrentKey
    {
      get => (E)GetValue(CurrentKeyProperty);
      private set => SetValue(CurrentKeyPropertyKey, value);
    }

    public string Text
    {
      get => (string)GetValue(TextProperty);
      private set => SetValue(TextPropertyKey, value);
    }

    public Dictionary<E, string> TitleDict
    {
      get => (Dictionary<E, string>)GetValue(TitleDictProperty);
      set => SetValue(TitleDictProperty, value);
    }

    public Dictionary<E, string> ToolTipDict
    {
      get => (Dictionary<E, string>)GetValue(ToolTipDictProperty);
      set => SetValue(ToolTipDictProperty, value);
    }

    public override void OnApplyTemplate()
    {
      // If the template has no ItemsControl named "root", the next line throws.
      _ic = GetTemplateChild("root") as ItemsControl;
      _ic!.GotKeyboardFocus += Ic_GotKeyboardFocus;
      // Rebuilds Entries again now that the template exists, which replaces any wrappers built
      // earlier by the Items or Keys callbacks.
      Init();

      // handledEventsToo is true, so B_Click also sees clicks that the buttons inside the template
      // have already handled.
      _ic.AddHandler(
        ButtonBase.ClickEvent,
        new RoutedEventHandler(B_Click),
        true);

      base.OnApplyTemplate();
    }

    protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue is bool focussed)
      {
        if (!focussed)
        {
          // Resetting the key also refills Descriptions through OnCurrentKeyChanged, so they fall
          // back to what the provider returns for default(E).
          CurrentKey = default;
          // The ToList snapshot is needed because Items is modified inside the loop. The matching
          // wrapper stays in Entries and subscribes again to Empty_PropertyChanged, so an edit
          // made later puts its entity back into Items at the position of its key.
          foreach (var remove in Items.Where(x => string.IsNullOrEmpty(x.Description)).ToList())
          {
            if (Entries.TryGetValue(remove.Key, out var list) &&
              list
              .Where(x => ReferenceEquals(x.Entity, remove))
              .FirstOrDefault() is { } entry)
            {
              entry.PropertyChanged += Empty_PropertyChanged;
              Items.Remove(remove);
            }
          }

          // Built after the removal, so items that were just removed as empty add no lines.
          Text = GetText();
        }
      }

      base.OnIsKeyboardFocusWithinChanged(e);
    }

    /// <summary>
    /// Writes one line per item, in Items order. For example, TitleDict {K1: "Pain"} and an item
    /// (K1, "left knee") give "Pain: left knee". An item with a missing or empty title gives only
    /// its description.
    /// </summary>
    private string GetText()
    {
      var sb = new System.Text.StringBuilder();
      foreach (var item in Items)
      {
        string title = TitleDict.TryGetValue(item.Key, out var result) ? result : string.Empty;
        if (!string.IsNullOrEmpty(title))
        {
          sb.AppendLine($"{title}: {item.Description}");
        }
        else
        {
          sb.AppendLine(item.Description);
        }
      }

      return sb.ToString();
    }


    /// <summary>
    /// Keeps exactly one empty entry under the key and makes it current; keys that are not in
    /// Entries are ignored. With no empty entry, it creates a new T, wraps it and adds it, and the
    /// list's add callback puts the entity into Items. With three empty entries, the last two are
    /// removed and the first becomes current.
    /// </summary>
    private void AddEntry(E hp)
    {
      if (Entries.ContainsKey(hp))
      {
        if (Entries[hp]
            .Where(x => string.IsNullOrEmpty(x.Description))
            .Any() == false)
        {
          var entry = new KeyedDescriptionWrapper<E>(new T { Key = hp });
          Entries[hp].Add(entry);
          CurrentEntry = entry;
          return;
        }

        foreach (var remove in Entries[hp]
                 .Where(x => string.IsNullOrEmpty(x.Description))
                 .Skip(1)
                 .ToList())
        {
          Entries[hp].Remove(remove);
        }

        CurrentEntry = Entries[hp]
          .Where(x => string.IsNullOrEmpty(x.Description))
          .FirstOrDefault();
      }
    }

    /// <summary>
    /// Does nothing without a current entry or with a null or empty string. The trimmed current
    /// description and the string go to AddKeyedDescriptionStrategy together with _descriptions.
    /// The result replaces the description, and the entry's text box gets focus again.
    /// </summary>
    private void AddDescription(string s)
    {
      if (CurrentEntry is not null && !string.IsNullOrEmpty(s))
      {
        var currentDescription = CurrentEntry.Description?.Trim();
        var value = AddKeyedDescriptionStrategy.Add(_descriptions, currentDescription, s);

        CurrentEntry.Description = value;
        SetFocus(CurrentEntry);
      }
    }

    /// <summary>
    /// Removes an empty entry when any button inside it is clicked, but only while its key has more
    /// than one empty entry, so each key keeps at least one.
    /// </summary>
    private void B_Click(object sender, RoutedEventArgs e)
    {
      if (e.OriginalSource is FrameworkElement fe &&
          fe.DataContext is KeyedDescriptionWrapper<E> entry &&
          string.IsNullOrEmpty(entry.Description) &&
          Entries[entry.Key]
          .Where(x => string.IsNullOrEmpty(x.Description))
          .Count() > 1)
      {
        Entries[entry.Key].Remove(entry);
      }
    }

    /// <summary>
    /// Focus on a key group's header, whose DataContext is the KeyValuePair, selects that key and
    /// its first entry. Focus inside an entry selects that entry and its key.
    /// </summary>
    private void Ic_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      if (e.OriginalSource is FrameworkElement fe)
      {
        if (fe.DataContext is KeyValuePair<E, ObservableList<KeyedDescriptionWrapper<E>>> set)
        {
          CurrentKey = set.Key;
          CurrentEntry = set.Value.FirstOrDefault();
        }
        else if (fe.DataContext is KeyedDescriptionWrapper<E> entry)
        {
          CurrentKey = entry.Key;
          CurrentEntry = entry;
        }
      }
    }

    /// <summary>
    /// Searches the generated containers for the group of CurrentKey, then its nested ItemsControl
    /// "value", then the container of CurrentEntry and its TextBox "tbDescription". Containers that
    /// have not been generated are skipped. The search stops after the first matching group,
    /// whether or not a text box was found.
    /// </summary>
    private void SetFocus(KeyedDescriptionWrapper<E> entry)
    {
      for (var index1 = 0; index1 < _ic.Items.Count; index1++)
      {
        if (_ic.ItemContainerGenerator.ContainerFromIndex(index1) is not ContentPresenter cp)
        {
          continue;
        }

        if (cp.Content is not KeyValuePair<E, ObservableList<KeyedDescriptionWrapper<E>>> head)
        {
          continue;
        }

        if (!CurrentKey.Equals(head.Key))
        {
          continue;
        }

        if (cp.ContentTemplate.FindName("value", cp) is not ItemsControl nested)
        {
          break;
        }

        for (var index2 = 0; index2 < nested.Items.Count; index2++)
        {
          if (nested.ItemContainerGenerator.ContainerFromIndex(index2) is not ContentPresenter child)
          {
            continue;
          }

          if (child.Content is not KeyedDescriptionWrapper<E> desc)
          {
            continue;
          }

          if (desc != CurrentEntry)
          {
            continue;
          }

          if (child.ContentTemplate.FindName("tbDescription", child) is not TextBox tb)
          {
            continue;
          }

          Keyboard.Focus(tb);
          // Placing the caret at the end lets further typing extend the merged description.
          tb.SelectionStart = tb.Text.Length;
          tb.SelectionLength = 0;
        }

        return;
      }
    }

    private void Init()
    {
      // Cleared first, so Entries is null whenever Keys or Items is missing.
      Entries = null;
      if (Keys is null || Items is null)
      {
        return;
      }

      var dict = new Dictionary<E, ObservableList<KeyedDescriptionWrapper<E>>>();
      foreach (var key in Keys)
      {
        var entries = Items.Where(x => x.Key.Equals(key))
                       .Select(x => new KeyedDescriptionWrapper<E>(x))
                       .ToList();

        // The placeholder is not added to Items here. Empty_PropertyChanged inserts its entity on
        // the first change.
        if (!entries.Any())
        {
          var entry = new KeyedDescriptionWrapper<E>(new T { Key = key });
          entry.PropertyChanged += Empty_PropertyChanged;
          entries.Add(entry);
        }

        dict.Add(
          key,
          new ObservableList<KeyedDescriptionWrapper<E>>(entries,
                                                         (_, entry) => Items.Add((T)entry.Entity),
                                                         (_, entry) => Items.Remove((T)entry.Entity)));
      }

      Entries = dict;
    }

    /// <summary>
    /// Fires on the first property change of any kind. It inserts the entity before the first item
    /// whose key comes later in Keys, then unsubscribes, so the insertion happens once. For Keys
    /// [A, B, C], Items [A1, C1] and a changed B placeholder, A1 counts (0 ≤ 1) and C1 stops the
    /// scan (2 &gt; 1), which gives index 1 and Items [A1, B, C1].
    /// </summary>
    private void Empty_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (sender is KeyedDescriptionWrapper<E> wrapper)
      {
        int index = 0;
        var keys = Keys.ToArray();
        int sender_index = Array.IndexOf(keys, wrapper.Key);
        foreach (var item in Items)
        {
          if (Array.IndexOf(keys, item.Key) > sender_index)
          {
            break;
          }
          index++;
        }

        Items.Insert(index, (T)wrapper.Entity);
      }

      if (sender is System.ComponentModel.INotifyPropertyChanged npc)
      {
        npc.PropertyChanged -= Empty_PropertyChanged;
      }
    }

    /// <summary>
    /// A new Keys value rebuilds Entries.
    /// </summary>
    private static void OnKeysChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      if (d is KeyedDescriptionListControl<T, E> fcuc)
      {
        fcuc.Init();
      }
    }

    /// <summary>
    /// A new Items value rebuilds Entries.
    /// </summary>
    private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      if (d is KeyedDescriptionListControl<T, E> fcuc)
      {
        fcuc.Init();
      }
    }

    /// <summary>
    /// A new provider refills Descriptions for the current key.
    /// </summary>
    private static void OnDescriptionsProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      if (d is KeyedDescriptionListControl<T, E> fcuc)
      {
        fcuc.SetDescriptions();
      }
    }

    /// <summary>
    /// A key change refills the suggestions for the newly focused key.
    /// </summary>
    private static void OnCurrentKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      if (d is KeyedDescriptionListControl<T, E> fcuc)
      {
        fcuc.SetDescriptions();
      }
    }

    /// <summary>
    /// Refills the same collection instead of replacing it; with no provider the list stays empty.
    /// </summary>
    private void SetDescriptions()
    {
      _descriptions.Clear();
      if (DescriptionsProvider is not null)
      {
        foreach (var s in DescriptionsProvider(CurrentKey))
        {
          _descriptions.Add(s);
        }
      }
    }
  }
}
