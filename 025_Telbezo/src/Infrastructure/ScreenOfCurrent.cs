/*
 * Holds one current value of type T and announces changes through PropertyChanged, a typed event
 * that carries the new value, and an untyped event on the ICurrent interface. The typed Current
 * setter is the only place that stores the value. The object-typed interface property casts and
 * delegates to it. A value is stored only when both Equals and CompareHelper.Equals2 say it
 * differs. Each stored change raises both property names, then both events.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telbezo.Common;

namespace Telbezo.Infrastructure
{
    public class ScreenOfCurrent<T> : INotifyPropertyChanged, ICurrent<T>, ICurrent
    {
        private T _current;
        private EventHandler<CurrentChanged2EventArgs<T>> _currentChanged3;
        private EventHandler<EventArgs> _currentChanged2;

        public T Current
        {
            get => _current;
            set
            {
                if (Equals(_current, value))
                {
                    return;
                }
                // This second check can still reject a value that Equals treats as different. In
                // that case nothing is stored and nothing is raised.
                if (!CompareHelper.Equals2(value, _current))
                {
                    _current = value;
                    // Raised under the interface-qualified name as well, for listeners bound
                    // through ICurrent.
                    OnPropertyChanged("Telbezo.Infrastructure.ICurrent.Current");
                    OnPropertyChanged(nameof(Current));
                    RaiseCurrentChanged();
                }
            }
        }
        object ICurrent.Current
        {
            get => Current;
            set
            {
                if (Equals(Current, value))
                {
                    return;
                }
                // A value that is not a T makes this cast throw before anything is stored.
                Current = (T)value;
                OnPropertyChanged("Telbezo.Infrastructure.ICurrent.Current");
            }
        }

        public event EventHandler<CurrentChanged2EventArgs<T>> CurrentChanged3
        {
            add => _currentChanged3 += value;
            remove => _currentChanged3 -= value;
        }
        event EventHandler<EventArgs> ICurrent.CurrentChanged2
        {
            add => _currentChanged2 += value;
            remove => _currentChanged2 -= value;
        }

        protected virtual void RaiseCurrentChanged()
        {
            // The typed event fires first and carries the value just stored. The untyped event
            // follows with empty arguments.
            _currentChanged3?.Invoke(this, new CurrentChanged2EventArgs<T>(Current));
            _currentChanged2?.Invoke(this, new EventArgs());
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property, could be null.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
