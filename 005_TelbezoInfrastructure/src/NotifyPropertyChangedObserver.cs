/*
 * Runs one action whenever an observed object raises PropertyChanged for one of its chosen
 * property names, or for any property when no names were given. Subscriptions go through
 * WeakEventManager. Each observed object is kept in _observedObjects with its name filter until
 * Deactivate2 removes every handler and drops the action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Telbezo.Infrastructure {
    /// <summary>
    /// Action, wenn ein Objekt eine bestimmte Eigenschaft (oder mehrere) bekommt.
    /// Bitte explizit am ende des Gebraps <code>Deactivate2();</code>asufrufen, damit der Watcher 
    /// bei der nächten größeren Gelegenheit gelöscht wird.
    /// </summary>
    public class NotifyPropertyChangedObserver : IDeactivate2 {
        private Action _toDo;
        private List<KeyValuePair<INotifyPropertyChanged, string[]>> _observedObjects;

        public NotifyPropertyChangedObserver(Action toDo) {
            _toDo = toDo;
            _observedObjects = new List<KeyValuePair<INotifyPropertyChanged, string[]>>();
        }

        public NotifyPropertyChangedObserver(Action toDo, INotifyPropertyChanged observeObject, params string[] propertyNames)
            : this(toDo) {
            ObservePropertyChanged(observeObject, propertyNames);
        }

        public void ObservePropertyChanged(INotifyPropertyChanged observeObject, params string[] propertyNames) {
            if (observeObject != null) {
                // An empty name list is stored as null, which the handler reads as "any property".
                if (propertyNames != null && !propertyNames.Any()) {
                    propertyNames = null;
                }
                // With the weak event manager, the source holds this observer only weakly, while
                // _observedObjects still holds a strong reference to the source.
                WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.AddHandler(observeObject, "PropertyChanged", observeObject_PropertyChanged);
                _observedObjects.Add(new KeyValuePair<INotifyPropertyChanged, string[]>(observeObject, propertyNames));
            }
        }

        void observeObject_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The sender is compared by reference. A notification with a null or empty property
            // name only matches objects observed without a filter.
            if (_observedObjects.Any(x => x.Key == sender && (x.Value == null || x.Value.Contains(e.PropertyName)))) {
                if (_toDo != null) {
                    _toDo();
                }
            }
        }

        /// <summary>
        /// Afterwards _observedObjects is null, so ObservePropertyChanged must not be called again;
        /// a second Deactivate2 call does nothing further.
        /// </summary>
        public void Deactivate2() {
            if (_observedObjects != null) {
                foreach (var objectValuePair in _observedObjects) {
                    WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.RemoveHandler(objectValuePair.Key, "PropertyChanged", observeObject_PropertyChanged);
                }
                _observedObjects.Clear();
                _observedObjects = null;
            }
            _toDo = null;
        }
    }
}
