/*
 * Presents a list of choices built from ItemsSource (strings or KeyValuePair items) as Entry
 * objects, optionally gathered into named GroupOfEntries through GroupedItems, and keeps their
 * IsSelected flags in step with the two-way bound Value. Nothing is built or written until the
 * Loaded handler runs Initialize_Internal, which picks single- or multi-select, fills Entries and
 * syncs selection. A user pick flows from Entry.PropertyChanged through SetValues into Value, and
 * an outside change to Value, or to a bound collection's contents, flows back through
 * OnValueChanged into the entries. A private Protector holds three flags that stop these
 * directions, and the free-text link between EnterText and a NewEntry, from echoing into each
 * other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telbezo.Common;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Forms.Wpf.Controls {
    public class FormSelectItemsControl : FormControlBase {
        /// <summary>
        /// A named bucket of entries shown together; the control creates one per distinct group
        /// name found in GroupedItems, and IsExpanded is driven by the selection logic further
        /// down.
        /// </summary>
        public class GroupOfEntries : INotifyPropertyChanged {
            public GroupOfEntries(string name) {
                // A null name is stored as an empty string, so entries whose group name is null
                // all land in one group named "".
                _name = name ?? string.Empty;
            }

            private bool _isExpanded = false;
            public bool IsExpanded {
                get => _isExpanded;
                set {
                    if(_isExpanded != value) {
                        _isExpanded = value;
                        RaisePropertyChanged();
                    }
                }
            }

            private string _name;
            public virtual string Name {
                get => _name;
            }

            ObservableCollection<Entry> _entries = new ObservableCollection<Entry>();
            public ICollection<Entry> Entries { get => _entries; }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void RaisePropertyChanged([CallerMemberName] string propertyname = null) {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        /// <summary>
        /// One selectable choice: Key is what goes into Value, and the string is what is displayed.
        /// </summary>
        public class Entry : INotifyPropertyChanged {
            public Entry(object key, string value) {
                _key = key;
                _value = value;
            }

            public Entry(KeyValuePair<object, string> value)
                : this(value.Key, value.Value) { }

            private bool _isSelected = false;
            protected string _value = null;
            protected object _key = null;

            public virtual object Key { get => _key; }

            public virtual string Value { get => _value; }

            /// <summary>
            /// Raises PropertyChanged only on a real change, so assigning the current state does
            /// not reach Entry_PropertyChanged and cannot trigger a second write to Value.
            /// </summary>
            public bool IsSelected {
                get => _isSelected;
                set {
                    if(_isSelected != value) {
                        _isSelected = value;
                        RaisePropertyChanged();
                    }
                }
            }


            public event PropertyChangedEventHandler PropertyChanged;
            protected void RaisePropertyChanged([CallerMemberName] string propertyname = null) {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        /// <summary>
        /// The free-text choice whose displayed text is typed by the user through Value2 and
        /// mirrored to the control's EnterText.
        /// </summary>
        public class NewEntry : Entry {
            private readonly bool _hasKey;

            public NewEntry(object key, string hint = null)
                : base(key, string.Empty) {
                // A usable key is any non-null key except an empty string; for example key "other"
                // stays fixed, while key "" lets the typed text become the key.
                _hasKey = key != null && (!(key is string s) || !string.IsNullOrEmpty(s));
                Hint = hint;
            }

            public string Value2 {
                get => _value;
                set {
                    _value = value;
                    // Without a usable key the typed text itself becomes the key, so typing "abc"
                    // makes Key "abc" and that is what SetValues writes into Value.
                    if(!_hasKey) _key = value ?? string.Empty;
                    RaisePropertyChanged("Value2");
                    // Value is raised as well because Value2 and Value read the same field.
                    RaisePropertyChanged(nameof(Value));
                    // Raised after the Value2 notification, so listeners see the new text before
                    // the selection change; any non-empty text selects the entry and clearing it
                    // deselects it.
                    IsSelected = !string.IsNullOrEmpty(_value);
                }
            }
            /// <summary>
            /// AddEntry passes the display text of the key/value pair here, while the entry's own
            /// Value starts empty.
            /// </summary>
            public object Hint { get; }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                nameof(ItemsSource),
                typeof(IEnumerable),
                typeof(FormSelectItemsControl),
                new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// Set once in the constructor to the control's own collection; SetEntries refills that
        /// same collection instead of replacing it, so anything bound to Entries stays attached.
        /// </summary>
        private static readonly DependencyPropertyKey EntriesPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly
            (nameof(Entries), typeof(IEnumerable<object>), typeof(FormSelectItemsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty EntriesProperty =
            EntriesPropertyKey.DependencyProperty;

        /// <summary>
        /// Two-way by default so a selection made here is written back to the bound source
        /// property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(object),
                typeof(FormSelectItemsControl),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnValueChanged));

        private static readonly DependencyPropertyKey IsMultiselectPropertyKey =
            DependencyProperty.RegisterReadOnly
            (nameof(IsMultiselect), typeof(bool), typeof(FormSelectItemsControl), new PropertyMetadata(false));
        public static readonly DependencyProperty IsMultiselectProperty =
            IsMultiselectPropertyKey.DependencyProperty;

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(
                nameof(Orientation),
                typeof(Orientation),
                typeof(FormSelectItemsControl),
                new PropertyMetadata(Orientation.Vertical));

        public static readonly DependencyProperty CanEnterTextProperty =
            DependencyProperty.Register(
                nameof(CanEnterText),
                typeof(bool),
                typeof(FormSelectItemsControl),
                new PropertyMetadata(false, OnCanEnterTextChanged));

        /// <summary>
        /// Two-way by default; OnEnterTextChanged pushes outside changes into the free-text entry,
        /// and Entry_PropertyChanged pushes typing back here.
        /// </summary>
        public static readonly DependencyProperty EnterTextProperty =
            DependencyProperty.Register(
                nameof(EnterText),
                typeof(string),
                typeof(FormSelectItemsControl),
                new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnEnterTextChanged));

        /// <summary>
        /// Key of the free-text entry; the default empty string gives a NewEntry without a fixed
        /// key, whose key follows the typed text.
        /// </summary>
        public static readonly DependencyProperty EnterTextKeyProperty =
            DependencyProperty.Register(
                nameof(EnterTextKey),
                typeof(object),
                typeof(FormSelectItemsControl),
                new PropertyMetadata(string.Empty));

        private static readonly DependencyPropertyKey TemplateSelectorPropertyKey =
            DependencyProperty.RegisterReadOnly
            (nameof(TemplateSelector), typeof(DataTemplateSelector), typeof(FormSelectItemsControl), new PropertyMetadata (null));
        public static readonly DependencyProperty TemplateSelectorProperty =
            TemplateSelectorPropertyKey.DependencyProperty;

        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register(
                nameof(TextWrapping),
                typeof(TextWrapping),
                typeof(FormSelectItemsControl),
                new FrameworkPropertyMetadata (TextWrapping.NoWrap));


        private static readonly DependencyPropertyKey ResetCommandPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ResetCommand), typeof(ICommand), typeof(FormSelectItemsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty ResetCommandProperty =
            ResetCommandPropertyKey.DependencyProperty;

        /// <summary>
        /// Maps an item key to the name of the group it belongs to; keys missing from the map are
        /// listed at top level.
        /// </summary>
        public static readonly DependencyProperty GroupedItemsProperty =
            DependencyProperty.Register(
                nameof(GroupedItems),
                typeof(IDictionary<object, string>),
                typeof(FormSelectItemsControl),
                new PropertyMetadata(null));


        private static readonly DependencyPropertyKey HasItemsPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(HasItems), typeof(bool), typeof(FormSelectItemsControl), new PropertyMetadata(false));
        public static readonly DependencyProperty HasItemsProperty = HasItemsPropertyKey.DependencyProperty;

        static FormSelectItemsControl() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FormSelectItemsControl), new FrameworkPropertyMetadata(typeof(FormSelectItemsControl)));
        }

        /// <summary>
        /// Key type taken from the first ItemsSource item; SetValues needs it to cast keys before
        /// writing them to Value.
        /// </summary>
        private Type _type = null;
        /// <summary>
        /// Stays false until InitializeByValues runs on Loaded; SetEntries, SetValues,
        /// OnValueChanged and CanReset do nothing or return false before then.
        /// </summary>
        private bool _isInitialized = false;
        /// <summary>
        /// Holds Entry objects and GroupOfEntries in display order; GetAllEntries flattens it one
        /// level deep.
        /// </summary>
        ObservableCollection<object> _entries = new ObservableCollection<object>();
        private RelayCommand _resetCommand = null;

        public FormSelectItemsControl() {
            Entries = _entries;
            Loaded += FormSelectItemsControl_Loaded;
            // Its CanExecute is re-evaluated explicitly in InitializeByValues and OnValueChanged,
            // since it depends on Value and on _isInitialized.
            _resetCommand = new RelayCommand(_ => Reset(), _ => CanReset());
            ResetCommand = _resetCommand;
        }

        public override void OnApplyTemplate() {
            // A new selector bound to this control is created each time a template is applied.
            TemplateSelector = new FormSelectItemsDataTemplateSelector(this);
            base.OnApplyTemplate();
        }

        public object Value {
            get { return (object)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public IEnumerable ItemsSource {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public IDictionary<object, string> GroupedItems {
            get { return (IDictionary<object, string>)GetValue(GroupedItemsProperty); }
            set { SetValue(GroupedItemsProperty, value); }
        }

        public IEnumerable<object> Entries {
            get { return (IEnumerable<object>)GetValue(EntriesProperty); }
            private set { SetValue(EntriesPropertyKey, value); }
        }

        public bool IsMultiselect {
            get => (bool)GetValue(IsMultiselectProperty);
            private set => SetValue(IsMultiselectPropertyKey, value);
        }

        public Orientation Orientation {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool CanEnterText {
            get => (bool)GetValue(CanEnterTextProperty);
            set => SetValue(CanEnterTextProperty, value);
        }

        public string EnterText {
            get => (string)GetValue(EnterTextProperty);
            set => SetValue(EnterTextProperty, value);
        }

        public object EnterTextKey {
            get => (object)GetValue(EnterTextKeyProperty);
            set => SetValue(EnterTextKeyProperty, value);
        }

        public DataTemplateSelector TemplateSelector {
            get => (DataTemplateSelector)GetValue(TemplateSelectorProperty);
            private set => SetValue(TemplateSelectorPropertyKey, value);
        }

        public TextWrapping TextWrapping {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public ICommand ResetCommand {
            get => (ICommand)GetValue(ResetCommandProperty);
            private set => SetValue(ResetCommandPropertyKey, value);
        }
        /// <summary>
        /// Value that Reset assigns in single-select mode and that CanReset and IsEmptyValue treat
        /// as empty; computed in SetEntries from the key type or an enum member equal to 0.
        /// </summary>
        object _resetValue = null;

        public bool HasItems {
            get { return (bool)GetValue(HasItemsProperty); }
            private set { SetValue(HasItemsPropertyKey, value); }
        }

        /// <summary>
        /// Order matters: InitializeByValues sets IsMultiselect and _isInitialized, which
        /// SetEntries needs in order to build anything; OnValueChanged then syncs selection, group
        /// expansion and IsEmpty from the current Value.
        /// </summary>
        internal void Initialize_Internal() {
            InitializeByValues();

            SetEntries();
            OnValueChanged();
        }
        public int? FixedWidth { get; set; } = null;

        private void FormSelectItemsControl_Loaded(object sender, RoutedEventArgs e) {
            Initialize_Internal();
        }

        /// <summary>
        /// Looks up the generic overload by reflection and closes it over _type, so keys are cast
        /// to the real key type; Single throws unless exactly one such generic method exists.
        /// </summary>
        private void SetValues(IEnumerable<object> keys, object changed) {
            GetType()
                .GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(x => x.Name == nameof(SetValues) && x.IsGenericMethodDefinition)
                .Single()
                .MakeGenericMethod(_type)
                .Invoke(this, new object[] { keys, changed });
        }
        /// <summary>
        /// Writes the selected keys into Value; the Value guard makes the resulting OnValueChanged
        /// skip its re-sync from Value, while the group, reset and IsEmpty updates still run.
        /// </summary>
        private void SetValues<T>(IEnumerable<object> keys, T changed) {
            if(!_isInitialized) return;
            using(_protector.Protect(Protector.Proteced.Value)) {
                // Keys arrive in entry display order, which the list insertion below relies on.
                var newValue = keys.Cast<T>().ToArray();
                if(IsMultiselect) {
                    // A bound collection that is not an array is edited in place, so the source
                    // object keeps its identity: keys no longer selected are removed first, then
                    // missing keys are added.
                    if(Value is ICollection<T> col && !Value.GetType().IsArray) {
                        foreach(var v in col.Where(x => !newValue.Contains(x)).ToArray()) col.Remove(v);
                        foreach(var aa in newValue.Where(x => !col.Contains(x)).ToArray()) {
                            if(Value is IList<T> list) {
                                // A missing key is inserted at its position among the selected
                                // keys; for example list [A, C] with selection [A, B, C] gets B
                                // inserted at index 1. An empty list simply gets an Add.
                                var idx = list.Count > 0 ? Array.IndexOf(newValue, aa) : -1;
                                if(idx != -1) {
                                    list.Insert(Array.IndexOf(newValue, aa), aa);
                                } else {
                                    col.Add(aa);
                                }
                            } else col.Add(aa);
                        }
                        // A notifying collection raises Value_CollectionChanged, but its re-sync
                        // is blocked by the Value guard, so selection flags are refreshed here
                        // directly under the Selection guard.
                        if(Value is INotifyCollectionChanged) {
                            using(_protector.Protect(Protector.Proteced.Selection)) {
                                SetIsSelected();
                            }
                        } else {
                            // A plain collection raises nothing, so Value is set to null and back
                            // to force a property change that reaches the binding; a failure is
                            // only logged as a warning.
                            try {
                                Value = null;
                                Value = col;
                            } catch {
                                var binding = BindingOperations.GetBinding(this, ValueProperty);
                                this.Log().Warn($"Cannot set Value '{binding?.Path}' on {DataContext?.GetType()?.Name}");
                            }
                        }
                    } else {
                        // Arrays and values that are not an ICollection of T are replaced by a new
                        // array of the selected keys.
                        Value = newValue;
                    }
                } else {
                    // Single-select writes the one selected key, or default of T when nothing is
                    // selected; Entry_PropertyChanged first clears other selections so at most one
                    // key arrives here.
                    Value = newValue.SingleOrDefault();
                }
            }
        }

        /// <summary>
        /// Recomputes every entry's IsSelected from Value; callers hold the Selection guard so
        /// these changes are not treated as user picks. Groups are only ever expanded here, never
        /// collapsed.
        /// </summary>
        private void SetIsSelected() {
            foreach(var e in _entries) {
                if(e is Entry ent) {
                    ent.IsSelected = IsSelected(ent.Key);
                    continue;
                }
                if(e is GroupOfEntries g) {
                    foreach(var entry in g.Entries) {
                        entry.IsSelected = IsSelected(entry.Key);
                        g.IsExpanded |= entry.IsSelected;
                    }
                }
            }
        }
        /// <summary>
        /// A null key is never selected; single-select compares the key with Value via Equals,
        /// multi-select looks for it among the items of Value.
        /// </summary>
        private bool IsSelected(object key) {
            if(key == null) return false;
            if(!IsMultiselect) return key.Equals(Value);
            return Value is IEnumerable e && e.Cast<object>().Contains(key);
        }

        /// <summary>
        /// Yields top-level entries and the members of each group in display order; groups are not
        /// nested further.
        /// </summary>
        private IEnumerable<Entry> GetAllEntries() {
            foreach(var e in _entries) {
                if(e is Entry ent) yield return ent;
                else if(e is GroupOfEntries g) foreach(var v in g.Entries) yield return v;
            }
        }

        /// <summary>
        /// Reentrancy flags, one per sync direction; Protect sets a flag and disposing the result
        /// clears it.
        /// </summary>
        class Protector {
            public enum Proteced {
                Value, Selection, EnterText
            }
            private readonly Dictionary<Proteced, bool> _protecor = new Dictionary<Proteced, bool> {
                { Proteced.Value, false },
                { Proteced.Selection, false },
                { Proteced.EnterText, false }
            };

            public bool IsProtected(Proteced v) => _protecor[v];
            public IDisposable Protect(Proteced v) => new Disp(_protecor, v);

            class Disp : IDisposable {
                private readonly Dictionary<Proteced, bool> _dict;
                private readonly Proteced _v;
                public Disp(Dictionary<Proteced, bool> dict, Proteced v) {
                    _dict = dict;
                    _v = v;
                    // Taking a flag that is already held throws InvalidOperationException, so code
                    // must check IsProtected rather than nest a guard of the same kind.
                    if(_dict[_v]) {
                        throw new InvalidOperationException();
                    }
                    _dict[_v] = true;
                }

                public void Dispose() {
                    // Disposing when the flag is already clear also throws, so each Protect result
                    // must be disposed exactly once.
                    if(!_dict[_v]) throw new InvalidOperationException();
                    _dict[_v] = false;
                }
            }

        }
        private Protector _protector = new Protector();

        /// <summary>
        /// oldValue is only known when called from the dependency property callback; other callers
        /// pass null, which counts as empty.
        /// </summary>
        private void OnValueChanged(object oldValue = null) {
            if(!_isInitialized) return;
            // Skipped while SetValues is writing Value, since the entries already reflect that
            // selection.
            if(!_protector.IsProtected(Protector.Proteced.Value)) {
                using(_protector.Protect(Protector.Proteced.Selection)) {
                    SetIsSelected();
                }

                // A non-empty string Value with no matching selected entry means the text is not
                // among the entries; for example Value "xyz" with entries "a" and "b".
                var newValueChanged = (Value != null && Value is string s && !string.IsNullOrEmpty(s))
                    ? !GetAllEntries().Where(x => x.IsSelected).Any()
                    : false;

                // For a list of strings, a selected count differing from the list's count likewise
                // means some strings have no entry yet.
                var newValueChanged2 = !newValueChanged
                    ? (Value is IEnumerable<string> listOfSelectedValues && GetAllEntries().Where(x => x.IsSelected).Count() != listOfSelectedValues.Count())
                    : true; // Selected items changed

                // The rebuild adds entries for those unknown strings, which SetEntries marks as
                // selected.
                if(newValueChanged2) SetEntries();
                SetNewEntryValues();
            }

            _resetCommand.OnCanExecuteChanged();
            // In single-select, a non-empty Value expands only groups containing the selected
            // entry and collapses the rest; going from a non-empty to an empty Value expands every
            // group.
            if(!IsMultiselect) {
                if(!IsEmptyValue(Value)) {
                    foreach(var g in _entries.OfType<GroupOfEntries>()) {
                        g.IsExpanded = g.Entries.Where(x => x.IsSelected).Any();
                    }
                } else if(!IsEmptyValue(oldValue) && IsEmptyValue(Value)) {
                    foreach(var g in _entries.OfType<GroupOfEntries>()) {
                        g.IsExpanded = true;
                    }
                }
            }
            // IsEmpty follows the entries' selection rather than Value itself.
            IsEmpty = !GetAllEntries().Where(x => x.IsSelected).Any();
        }

        /// <summary>
        /// Clears free text that no longer belongs to a selected NewEntry; each write holds the
        /// EnterText guard so it does not bounce back through OnEnterTextChanged or
        /// Entry_PropertyChanged.
        /// </summary>
        private void SetNewEntryValues() {
            if(!string.IsNullOrEmpty(EnterText)) {
                if(!GetAllEntries().OfType<NewEntry>().Where(x => x.IsSelected).Any()) {
                    using(_protector.Protect(Protector.Proteced.EnterText)) {
                        EnterText = string.Empty;
                    }
                }
            }
            // Setting Value2 to null on an unselected NewEntry leaves it unselected and, for an
            // entry without a fixed key, resets its key to an empty string.
            foreach(var ne in GetAllEntries().OfType<NewEntry>().Where(x => !x.IsSelected)) {
                if(!string.IsNullOrEmpty(ne.Value2)) {
                    using(_protector.Protect(Protector.Proteced.EnterText)) {
                        ne.Value2 = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once on Loaded: chooses the selection mode and marks the control initialized.
        /// </summary>
        private void InitializeByValues() {
            if(Value == null) {
                var expr = BindingOperations.GetBindingExpression(this, ValueProperty);
                var boundPath = expr?.ResolvedSource;
                var fieldType = boundPath?.GetType().GetProperty(expr?.ResolvedSourcePropertyName)?.PropertyType;
                // With a null Value the mode comes from the bound source property: string means
                // single-select, and any other type, or an unresolved binding, means multi-select.
                IsMultiselect = fieldType != typeof(string);
            } else {
                // With a Value present, any non-string enumerable means multi-select; a string
                // counts as a single value.
                IsMultiselect = !(Value is string) && Value is IEnumerable;
            }
            _isInitialized = true;
            _resetCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// A null ItemsSource leaves the current entries in place.
        /// </summary>
        private void OnItemsSourceChanged() {
            if(ItemsSource != null) {
                // The key type is taken once, from the first non-empty source seen, and is not
                // recomputed for later sources.
                if(_type == null) _type = GetKeyType();
                SetEntries();
                // A source that is empty or starts with null gives no key type, so the value is
                // reset. Otherwise the selection is written back so keys missing from the new
                // source drop out of Value; free-text string lists and string values are left
                // alone because SetEntries adds entries for them.
                if(_type == null) {
                    Reset();
                } else if(_isInitialized
                 && !(CanEnterText && Value is IEnumerable<string>) && !(Value is string)) {
                    SetValues(GetAllEntries().Where(x => x.IsSelected).Select(x => x.Key).Where(x => x != null), null);
                }
            }
        }

        /// <summary>
        /// Rebuilds the entry list from ItemsSource, Value and the free-text settings; old entries
        /// are unsubscribed first so they no longer write to Value.
        /// </summary>
        private void SetEntries() {
            if(!_isInitialized) return;

            foreach(var e in GetAllEntries().ToArray()) e.PropertyChanged -= Entry_PropertyChanged;
            _entries.Clear();
            // Returning here leaves HasItems at its previous value.
            if(ItemsSource == null) return;

            // String keys reset to "", other key types to what GetDefault returns for _type; an
            // enum member equal to 0 found below replaces this.
            _resetValue = _type == typeof(string) ? (object)String.Empty : _type.GetDefault();
            foreach(var item in ItemsSource) {
                var kv = GetKV(item);
                // An enum member whose numeric value is 0 is hidden and becomes the reset value;
                // for example None = 0, A = 1, B = 2 shows only A and B.
                if(kv.Key is Enum e) {
                    if(Convert.ToInt32(e) == 0) { _resetValue = e; continue; }
                }
                AddEntry(kv);
            }
            // Strings in Value that the source does not list still get entries, so they are shown
            // and selected.
            switch(Value) {
                case string newValue:
                    if(!string.IsNullOrEmpty(newValue) && !GetAllEntries().Where(x => Equals(newValue, x.Key)).Any()) {
                        var kv = GetKV(newValue);
                        AddEntry(kv);
                    }
                    break;
                case IEnumerable<string> newValues:
                    foreach(var v in newValues) {
                        if(!GetAllEntries().Where(x => Equals(x.Key, v)).Any()) {
                            var kv = GetKV(v);
                            AddEntry(kv);
                        }
                    }
                    break;
            }
            // Reuses an existing free-text entry when one has the EnterTextKey key; AddEntry never
            // stores a null key, so Key.Equals is safe here.
            if(CanEnterText) {
                var existingEnterEntry = GetAllEntries().Where(x => x.Key.Equals(EnterTextKey)).OfType<NewEntry>().FirstOrDefault();
                if(existingEnterEntry == null) {
                    // A string or KeyValuePair key yields a usable pair; any other key type gives
                    // a pair of nulls and no free-text entry is added.
                    var kv = GetKV(EnterTextKey, true);
                    if(kv.Key != null || kv.Value != null) {
                        existingEnterEntry = AddEntry(kv, true) as NewEntry;
                        // Set without the EnterText guard; the text already equals EnterText, so
                        // nothing is echoed back, but non-empty text selects the entry and that
                        // selection is passed on to Value.
                        existingEnterEntry.Value2 = EnterText ?? string.Empty;
                    }
                } else {
                    // The guard stops Entry_PropertyChanged copying the same text back into
                    // EnterText; a resulting selection change is still handled.
                    using(_protector.Protect(Protector.Proteced.EnterText)) {
                        existingEnterEntry.Value2 = EnterText ?? string.Empty;
                    }
                }
            }
            HasItems = _entries.Any();
        }

        /// <summary>
        /// Creates an entry with its initial selection taken from Value before subscribing, so that
        /// initial state is not handled as a user pick; null keys are dropped and return null.
        /// </summary>
        private Entry AddEntry(KeyValuePair<object, string> kv, bool forceNew = false) {
            if(kv.Key == null) return null;
            // A key equal to EnterTextKey, or to "" when that is null, becomes the free-text entry
            // even without forceNew.
            var entry = (forceNew || kv.Key.Equals(EnterTextKey ?? string.Empty))
                ? new NewEntry(kv.Key, kv.Value)
                : new Entry(kv);
            entry.IsSelected = IsSelected(kv.Key);
            entry.PropertyChanged += Entry_PropertyChanged;
            // Groups are created in order of their first key and appended to the end of the list.
            if(IsGrouped(kv.Key)) {
                var groupName = GroupedItems[kv.Key];
                var groupOfEntries = _entries.OfType<GroupOfEntries>().Where(x => x.Name == groupName).FirstOrDefault();
                if(groupOfEntries == null) {
                    groupOfEntries = new GroupOfEntries(groupName);
                    _entries.Add(groupOfEntries);
                    // A newly created group starts expanded when nothing is selected, and any
                    // group holding a selected entry is expanded too.
                    groupOfEntries.IsExpanded |= IsEmptyValue(Value);
                }
                groupOfEntries.IsExpanded |= entry.IsSelected;
                groupOfEntries.Entries.Add(entry);
            } else {
                _entries.Add(entry);
            }
            return entry;
        }

        private bool IsGrouped(object key) => GroupedItems != null && GroupedItems.ContainsKey(key);

        /// <summary>
        /// Looks only at the first item: a KeyValuePair gives its key type, anything else its own
        /// type; an empty source or a null first item gives null.
        /// </summary>
        private Type GetKeyType() {
            Type type = null;
            var e = ItemsSource?.GetEnumerator();
            if(e != null && e.MoveNext()) {
                var item = e.Current;
                if(item == null) return null;
                type = item.GetType();
                if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>)) {
                    type = type.GetGenericArguments()[0];
                }
            }
            return type;
        }

        /// <summary>
        /// Turns an item into key and display text: strings are both, KeyValuePair values are
        /// formatted with string interpolation, and null gives a null key with empty text.
        /// </summary>
        private KeyValuePair<object, string> GetKV(object item, bool allowDefault = false) {
            if(item == null) return new KeyValuePair<object, string>(null, string.Empty);
            if(item is string str) return new KeyValuePair<object, string>(str, str);
            var type = item.GetType();
            if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>)) {
                var key = type.GetProperty("Key").GetValue(item);
                var value = type.GetProperty("Value").GetValue(item);
                return new KeyValuePair<object, string>(key, $"{value}");
            }
            // Only free-text creation asks for the null pair; any other item type throws
            // NotImplementedException, so ItemsSource must hold strings or KeyValuePair items.
            if(allowDefault) return new KeyValuePair<object, string>(null, null);
            throw new NotImplementedException($"FormSelectTextItemsControl.GetKV:{type}");
        }

        /// <summary>
        /// Handles changes raised by entries: Value2 changes feed EnterText, IsSelected changes
        /// feed Value.
        /// </summary>
        private void Entry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if(e.PropertyName == nameof(NewEntry.Value2)) {
                if(sender is NewEntry ne) {
                    if(_protector.IsProtected(Protector.Proteced.EnterText)) return;
                    // Null and empty text count as equal, so a mere null versus "" difference is
                    // not copied to EnterText.
                    if(!string.Equals(EnterText ?? string.Empty, ne.Value2 ?? string.Empty)) {
                        using(_protector.Protect(Protector.Proteced.EnterText)) {
                            EnterText = ne.Value2;
                        }
                    }
                    // A Value2 change never goes on to the selection handling below.
                    return;
                }
            }
            // Selection changes made by the control itself hold the Selection guard and stop here.
            if(!_protector.IsProtected(Protector.Proteced.Selection)) {
                if(e.PropertyName == nameof(Entry.IsSelected)) {
                    if(sender is Entry ent) {
                        if(!IsMultiselect) {
                            using(_protector.Protect(Protector.Proteced.Selection)) {
                                // Single-select: the other selected entries are cleared under the
                                // Selection guard, so those changes are not handled again as user
                                // picks. Matching is by entry instance, so only the entry just
                                // picked stays selected.
                                foreach(var v in GetAllEntries().Where(x => x.IsSelected && !ReferenceEquals(x, ent))
                                                                    .ToArray())
                                    v.IsSelected = false;
                            }
                        }
                        // Writes all selected non-null keys; the picked key is passed along but
                        // the generic overload does not read it.
                        SetValues(GetAllEntries().Where(x => x.IsSelected).Select(x => x.Key).Where(x => x != null), ent.Key);
                        // Deselecting the free-text entry clears its text and EnterText.
                        if(CanEnterText)
                            SetNewEntryValues();
                    }
                }
            }
        }

        /// <summary>
        /// Pushes an outside EnterText change into the free-text entry; skipped while entries are
        /// empty or while the control itself is writing EnterText.
        /// </summary>
        private void OnEnterTextChanged() {
            if(Entries.Any() && !_protector.IsProtected(Protector.Proteced.EnterText)) {
                // The entry is matched by its current key, so an entry without a fixed key is
                // found only while its key still equals EnterTextKey; otherwise a warning is
                // logged.
                var val = GetAllEntries().Where(x => x.Key.Equals(EnterTextKey)).OfType<NewEntry>().FirstOrDefault();
                if(val == null) {
                    this.Log().Warn($"OnEnterTextChanged can't set Value2 ({EnterTextKey})");
                } else {
                    val.Value2 = EnterText;
                }
            }
        }

        /// <summary>
        /// Syncs the control first, then moves the CollectionChanged subscription from the old
        /// collection to the new one, so in-place edits of a bound collection also re-sync the
        /// entries.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            if(d is FormSelectItemsControl control) {
                control.OnValueChanged(args.OldValue);
                if(args.OldValue is INotifyCollectionChanged nc) {
                    nc.CollectionChanged -= control.Value_CollectionChanged;
                }
                if(args.NewValue is INotifyCollectionChanged nc2) {
                    nc2.CollectionChanged += control.Value_CollectionChanged;
                }
            }
        }

        /// <summary>
        /// Re-syncs from Value after in-place edits; during SetValues the Value guard inside
        /// OnValueChanged keeps this from rebuilding entries.
        /// </summary>
        private void Value_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            if(!_protector.IsProtected(Protector.Proteced.EnterText))
                OnValueChanged();
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            if(d is FormSelectItemsControl control) {
                control.OnItemsSourceChanged();
            }
        }

        /// <summary>
        /// Rebuilding adds or drops the free-text entry to match the new setting.
        /// </summary>
        private static void OnCanEnterTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            if(d is FormSelectItemsControl control) {
                control.SetEntries();
            }
        }
        private static void OnEnterTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
            if(d is FormSelectItemsControl control) {
                control.OnEnterTextChanged();
            }
        }

        /// <summary>
        /// Multi-select can reset when the collection has items; single-select when a string is
        /// non-empty, an enum is non-zero, or another value is non-null and not the same object as
        /// _resetValue.
        /// </summary>
        private bool CanReset() {
            if(_isInitialized) {
                if(IsMultiselect) {
                    return Value is IEnumerable e && e.Cast<object>().Any();
                }
                if(!(Value is string))
                    if(!(Value is Enum e)) return (Value ?? _resetValue) != _resetValue;
                    else return Convert.ToInt32(e) != 0;
                else
                    return !string.IsNullOrEmpty((string)Value);
            }
            return false;
        }

        /// <summary>
        /// Collections are emptied in place so the bound object keeps its identity; an empty
        /// collection is left as is.
        /// </summary>
        public void Reset() {
            if(Value is ICollection c) {
                if(c.Count > 0) {
                    // ICollection has no Clear, so the public Clear method of the actual type is
                    // found by reflection.
                    Value.GetType().GetMethod("Clear", BindingFlags.Instance | BindingFlags.Public)?.Invoke(Value, null);
                    // A collection still holding items after Clear, or lacking a public Clear,
                    // makes this throw NotImplementedException.
                    if(c.Count > 0) throw new NotImplementedException("Reset: "+Value.GetType().Name);
                }
            } else {
                // Non-collection values, including null, are set to the reset value from
                // SetEntries.
                Value = _resetValue;
            }
        }
        /// <summary>
        /// Mirrors CanReset for any given value: multi-select is empty without items, and
        /// single-select is empty for null, "", an enum equal to 0 or the _resetValue object
        /// itself.
        /// </summary>
        private bool IsEmptyValue(object value) {
            if(IsMultiselect) {
                return !(value is IEnumerable e && e.Cast<object>().Any());
            }
            if(!(value is string))
                if(!(value is Enum e)) return (value ?? _resetValue) == _resetValue;
                else return Convert.ToInt32(e) == 0;
            else
                return string.IsNullOrEmpty((string)value);
        }
    }
}
