/*
 * Exposes the inherited Value, JSON text read and written by DCSpansHelper, as a read-only
 * observable list of named entries with nullable spans. When Value changes, the list is reconciled
 * rather than rebuilt: entries missing from the new text are removed and new ones appended.
 * Editing an entry's Span raises PropertyChanged, which serializes the whole list back into Value.
 * Handlers are attached in AddEntry and detached in RemoveEntry, so entries should be added and
 * removed through those two methods.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Module.Care
{
    public class DCSpans : DCBase
    {
        /// <summary>
        /// Backing list for Spans; the public property wraps it read-only so outside code cannot
        /// add or remove entries.
        /// </summary>
        private readonly ObservableCollection<Entry> _spans;

        #region Public dependency properties

        private static readonly DependencyPropertyKey SpansPropertyKey
            = DependencyProperty.RegisterReadOnly(nameof(Spans), typeof(IEnumerable<Entry>), typeof(DCSpans), new PropertyMetadata(null));

        public static readonly DependencyProperty SpansProperty = SpansPropertyKey.DependencyProperty;

        public IEnumerable<Entry> Spans
        {
            get => (IEnumerable<Entry>)GetValue(SpansProperty);
            private set => SetValue(SpansPropertyKey, value);
        }

        #endregion Public dependency properties

        protected override void AfterValueChanged()
        {
            if (string.IsNullOrEmpty(Value))
            {
                _spans.Clear();
            }
            else
            {
                var newList =
                    DCSpansHelper
                    .ParseJson(Value)
                    .Select(x => new Entry(x.Key) { Span = x.Value })
                    .ToArray();

                // Entries compare by name and span, so an entry whose span changed counts as gone
                // here and is re-added below; {A:5} to {A:10} swaps the A entry for a new object.
                // The array copy is needed because RemoveEntry changes _spans during the loop.
                foreach (var k in _spans.Where(x => !newList.Contains(x)).ToArray())
                {
                    RemoveEntry(k);
                }

                // Unchanged entries keep their positions while new or changed ones are appended,
                // so list order can differ from the order in the text.
                foreach (var e in newList)
                {
                    if (!_spans.Contains(e))
                    {
                        AddEntry(e);
                    }
                }
            }
        }

        private static string AsJson(IEnumerable<Entry> v)
        {
            return DCSpansHelper.AsJson(v.Select(x => new KeyValuePair<string, int?>(x.Name, x.Span)));
        }

        public class Entry : INotifyPropertyChanged, IEquatable<Entry>
        {
            private int? _span;

            public Entry(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public int? Span
            {
                get => _span;
                set
                {
                    if (_span != value)
                    {
                        _span = value;
                        RaisePropertyChanged();
                    }
                }
            }

            public event PropertyChangedEventHandler? PropertyChanged;

            /// <summary>
            /// Equality covers both Name and Span, which is what makes the reconcile in
            /// AfterValueChanged replace an entry whose span alone changed.
            /// </summary>
            public bool Equals(Entry? other)
            {
                return Name == other?.Name && Span == other?.Span;
            }

            /// <summary>
            /// Hashes the same two fields Equals compares, keeping hashing consistent with
            /// equality.
            /// </summary>
            public override int GetHashCode() => (Name, Span).GetHashCode();

            private void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public DCSpans()
        {
            IsTabStop = false;

            _spans = [];
            // Spans is set only here; later changes go through _spans, and the read-only wrapper
            // forwards their change notifications.
            Spans = new ReadOnlyObservableCollection<Entry>(_spans);
        }

        static DCSpans()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DCSpans),
                new FrameworkPropertyMetadata(typeof(DCSpans)));
        }

        private void AddEntry(Entry? e)
        {
            if (e == null)
            {
                return;
            }

            _spans.Add(e);
            // Subscribing lets an edit of this entry's Span rewrite Value through
            // OnEntryValueChanged.
            e.PropertyChanged += E_PropertyChanged;
        }

        private void E_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnEntryValueChanged();
        }

        private void RemoveEntry(Entry? e)
        {
            if (e == null)
            {
                return;
            }

            // Unsubscribing before removal stops a discarded entry from still writing Value.
            e.PropertyChanged -= E_PropertyChanged;
            _ = _spans.Remove(e);
        }

        private void OnEntryValueChanged()
        {
            // Serializes every current entry, not only the edited one, so the written Value holds
            // the full list.
            var text = AsJson(_spans);

            Value = text;
        }
    }
}
