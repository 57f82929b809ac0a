/*
 * Models a multi-select in which each option can carry a note. NotedOptionItem keeps selection and
 * note consistent: a filled note selects the item, and deselecting a checkbox item clears its
 * note. Note-only items, which have no checkbox, are selected exactly when their note is
 * non-empty. QuestionNotedMultiSelectEntry builds one item per option from the stored value/note
 * pairs. Any item change rewrites the whole selected set through SetNotedValues, and enabled
 * states are re-evaluated only when a selection changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Telbezo.Data.Forms.Questions
{
    public class NotedOptionItem : INotifyPropertyChanged
    {
        private bool _isSelected;
        private string _note;
        private bool _isEnabled = true;

        public NotedOptionItem(string display, bool isSelected = false, string note = "", string key = null, bool showCheckBox = true)
        {
            Display = display;
            // Key defaults to the display text when no option key is given.
            Key = key ?? display;
            ShowCheckBox = showCheckBox;
            _isSelected = isSelected;
            _note = note ?? "";
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        public string Display { get; }
        public string Key { get; }
        public bool ShowCheckBox { get; }
        public bool IsEnabled
        {
            get => _isEnabled;
            set { if (value!=_isEnabled) { _isEnabled = value; RaisePropertyChanged(nameof(IsEnabled)); } }
        }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value!=_isSelected)
                {
                    _isSelected = value;
                    // Only checkbox items clear their note on deselect; for note-only items,
                    // selection follows the note instead.
                    if (!_isSelected && ShowCheckBox) { Note = ""; }
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
        }
        public string Note
        {
            get => _note; 
            set {
                value ??= "";
                if (!string.Equals(_note,value))
                {
                    _note = value;
                    // Example: for an unselected checkbox item, setting the note to "x" selects
                    // it, and clearing the note again leaves it selected. For a note-only item,
                    // the note going from "x" to "" deselects it.
                    var newIsSelectedValue = ShowCheckBox ? _isSelected || !string.IsNullOrEmpty(_note) : !string.IsNullOrEmpty(_note);
                    if (newIsSelectedValue!=_isSelected)
                    {
                        _isSelected = newIsSelectedValue;
                        RaisePropertyChanged(nameof(IsSelected));
                    }
                    RaisePropertyChanged(nameof(Note));
                }
            }
        }
    }


    public class QuestionNotedMultiSelectEntry : QuestionEntry
    {
        private readonly OptionSelectionRules _rules;

        public QuestionNotedMultiSelectEntry(IQuestionAnswerSet qaSet, int key) : base(qaSet, key)
        {
            _rules = OptionSelectionRules.For(Options);
            var dbValues = this.GetNotedValues().ToDictionary(x => x.Value, x => x.Note);
            // Stored pairs are matched to options by display text, not by key, so an option is
            // preselected only if its display equals a stored value.
            var selectItems = Options.ToSelectItems().Select(x => new NotedOptionItem(x.Value, dbValues.ContainsKey(x.Value), dbValues.GetValueOrDefault(x.Value, string.Empty), x.Key, !_rules.IsNoteOnly(x.Key)));
            Values = new ObservableCollection<NotedOptionItem>(selectItems);
            foreach (var item in Values) { item.PropertyChanged += Item_PropertyChanged; }
            UpdateIsEnabled();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Stores Display, not Key, as the value, which matches the constructor's lookup. Note
            // edits also rewrite the answer.
            this.SetNotedValues(Values.Where(x => x.IsSelected).Select(x => (x.Display, x.Note)));
            if (e.PropertyName == nameof(NotedOptionItem.IsSelected)) { UpdateIsEnabled(); }
        }

        private void UpdateIsEnabled()
        {
            if (_rules.IsEmpty) { return; }
            // Each item's enabled state is recomputed from the keys of all currently selected
            // items.
            var selectedKeys = Values.Where(x => x.IsSelected).Select(x => x.Key).ToArray();
            foreach (var item in Values) { item.IsEnabled = _rules.IsEnabled(item.Key, selectedKeys); }
        }

        public ObservableCollection<NotedOptionItem> Values { get; init; }


    }
}
