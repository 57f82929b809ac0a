/*
 * Exposes a multi-choice answer as an observable list of strings that stays in step with the
 * stored answer. Each collection change writes the whole list back through SetTextValues and then
 * recomputes which options the selection rules disable. The constructor computes DisabledValues
 * once for the initial selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Telbezo.Data.Forms.Questions
{
    public class QuestionMultiSelectEntry : QuestionEntry
    {
        private readonly OptionSelectionRules _rules;

        public QuestionMultiSelectEntry(IQuestionAnswerSet qaSet, int key) : base(qaSet, key)
        {
            _rules = OptionSelectionRules.For(Options);
            Values = new ObservableCollection<string>(this.GetTextValues());
            Values.CollectionChanged += Values_CollectionChanged;
            DisabledValues = new ObservableCollection<string>();
            UpdateDisabledValues();
        }

        public ObservableCollection<string> Values { get; init; }
        public ObservableCollection<string> DisabledValues { get; init; }

        private void Values_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The full current list is written on every change, so the stored answer always
            // mirrors Values.
            this.SetTextValues(Values);
            UpdateDisabledValues();
        }

        private void UpdateDisabledValues()
        {
            if (_rules.IsEmpty) { return; }
            var disabled = _rules.DisabledOptions(SelectItems.Select(x=>x.Key), Values).ToArray();
            // DisabledValues is edited in place, with stale entries removed first and new ones
            // added after. Bound views see small changes instead of a replaced collection.
            foreach (var s in DisabledValues.Where(x => !disabled.Contains(x)).ToArray())
            { DisabledValues.Remove(s); }
            foreach (var s in disabled.Where(x => !DisabledValues.Contains(x)))
            { DisabledValues.Add(s); }
        }

    }
}
