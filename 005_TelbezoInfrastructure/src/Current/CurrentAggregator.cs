/*
 * Keeps several ICurrent<T> sources pointing at one shared current item. Setting Current writes
 * the value into each source that differs, stores it and raises both change events. A change
 * reported by any source is fed back through the same setter, so the other sources follow it.
 * _meChangesCurrent stops a source's echo event from re-entering the setter while the setter
 * writes to the sources. The multiselect members forward to the first source that supports
 * multiselect, or fall back to empty and false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.Current
{
    /// <summary>
    /// Alle angegebenen Current sind gleich!
    /// </summary>
    public class CurrentAggregator<T> : ICurrentAggregator,
                                        ICurrentWithIsMultiselect<T>,
                                        ICurrent, IDisposable
    {
        private T _current;

        /// <summary>
        /// Holds every source in the order given; Dispose empties it, and GetCurrents returns this
        /// same list.
        /// </summary>
        private readonly List<ICurrent<T>> _currents;
        private readonly ICurrentWithIsMultiselect<T> _withIsMultiselect;

        /// <summary>
        /// True only while the Current setter is writing to the sources, so C_CurrentChanged2 can
        /// ignore the change events those writes cause.
        /// </summary>
        private bool _meChangesCurrent;

        private EventHandler<EventArgs> _selectedItemsChanged;
        private EventHandler<CurrentChanged2EventArgs<T>> _currentChanged3;
        private EventHandler<EventArgs> _currentChanged20;

        public CurrentAggregator(System.Collections.IEnumerable currents)
        {
            // Cast throws InvalidCastException if an element does not implement ICurrent<T>.
            _currents = currents.Cast<ICurrent<T>>().ToList();
            // für den Multiselect nehmen wir einfach den erst besten
            _withIsMultiselect = currents.OfType<ICurrentWithIsMultiselect<T>>().FirstOrDefault();
            if (_withIsMultiselect != null)
            {
                _withIsMultiselect.SelectedItemsChanged += _withIsMultiselect_SelectedItemsChanged;
            }

            // Takes the first source's value, or default(T) when there are none; if that equals
            // the initial default(T), the setter returns at once and raises nothing.
            Current = _currents.Select(x => x.Current).FirstOrDefault();

            // Subscribes only after the initial value is pushed, so that push raises nothing back
            // into this aggregator.
            foreach (var c in _currents)
            {
                c.CurrentChanged3 += C_CurrentChanged2;
            }
        }

        public T Current
        {
            get => _current;
            set
            {
                // The early return skips events for a no-op and ends the loop of a source's change
                // coming back through C_CurrentChanged2.
                if (Equals2(_current, value))
                {
                    return;
                }
                _meChangesCurrent = true;
                try
                {
                    // Example: sources A holding x and B holding y, set to x: A is skipped, B is
                    // assigned x, and B's resulting event is ignored because the flag is set.
                    foreach (var c in _currents)
                    {
                        if (!Equals2(c.Current, value))
                        {
                            c.Current = value;
                        }
                    }
                    // Stored only after every source accepted the value; if a source setter
                    // throws, _current keeps its old value and finally still clears the flag.
                    _current = value;
                    RaiseCurrentChanged();
                }
                finally
                {
                    _meChangesCurrent = false;
                }
            }
        }

        #region IWithIsMultiselect Members

        /// <summary>
        /// Returns an empty array when no source supports multiselect, so callers never get null.
        /// </summary>
        public IEnumerable<T> SelectedItems => _withIsMultiselect?.SelectedItems ?? Array.Empty<T>();

        public bool IsMultiselect
        {
            get => _withIsMultiselect?.IsMultiselect ?? false;
            set
            {
                // Without a multiselect source the assignment is silently dropped and the getter
                // keeps returning false.
                if (_withIsMultiselect != null)
                {
                    _withIsMultiselect.IsMultiselect = value;
                }
            }
        }

        public event EventHandler<EventArgs> SelectedItemsChanged
        {
            add => _selectedItemsChanged += value;
            remove => _selectedItemsChanged -= value;
        }

        #endregion

        /// <summary>
        /// Re-raises the source's event with the aggregator as sender.
        /// </summary>
        private void _withIsMultiselect_SelectedItemsChanged(object sender, EventArgs e)
        {
            _selectedItemsChanged?.Invoke(this, e);
        }

        #region ICurrent Members

        public event EventHandler<CurrentChanged2EventArgs<T>> CurrentChanged3
        {
            add => _currentChanged3 += value;
            remove => _currentChanged3 -= value;
        }

        event EventHandler<EventArgs> ICurrent.CurrentChanged2
        {
            add => _currentChanged20 += value;
            remove => _currentChanged20 -= value;
        }

        protected virtual void RaiseCurrentChanged()
        {
            // Raises the typed event carrying the new value, then the untyped
            // ICurrent.CurrentChanged2 event.
            _currentChanged3?.Invoke(this, new CurrentChanged2EventArgs<T>(this.Current));
            _currentChanged20?.Invoke(this, new EventArgs());
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            foreach (var c in _currents)
            {
                c.CurrentChanged3 -= C_CurrentChanged2;
            }
            _currents.Clear();
        }

        #endregion

        #region IRefreshAsync

        public Task RefreshAsync()
        {
            // Refreshes only the sources implementing IRefreshAsync, in parallel; with none,
            // WhenAll of an empty set completes at once.
            return Task.WhenAll(_currents.OfType<IRefreshAsync>().Select(x => x.RefreshAsync()));
        }

        #endregion

        public IEnumerable<ICurrent> GetCurrents()
        {
            return _currents;
        }


        object ICurrent.Current
        {
            get => Current;
            // The cast throws when value is not a T.
            set => Current = (T)value;
        }

        private void C_CurrentChanged2(object sender, CurrentChanged2EventArgs<T> e)
        {
            if (!_meChangesCurrent)
            {
                Current = e.ToEntity;
            }
        }

        /// <summary>
        /// Two nulls are equal, one null is not, then reference identity, then c1's own Equals
        /// override, which is how boxed value types compare by value.
        /// </summary>
        private static new bool Equals2(object c1, object c2)
        {
            if (c1 == null && c2 == null)
            {
                return true;
            }
            if (c1 == null || c2 == null)
            {
                return false;
            }
            if (ReferenceEquals(c1, c2))
            {
                return true;
            }
            if (Equals(c1, c2))
            {
                return true;
            }
            return false;
        }

    }
}
