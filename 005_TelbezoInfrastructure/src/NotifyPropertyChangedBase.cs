/*
 * Two base classes for view models and models. Both store property values through SetProperty,
 * raise change notifications and deactivate registered child instances. NotifyPropertyChangedBase
 * builds on Caliburn.Micro's PropertyChangedBase and its NotifyOfPropertyChange.
 * NotifyPropertyChangedBase2 implements INotifyPropertyChanged itself and captures the dispatcher
 * of the thread that constructs it. In both, SetProperty runs a fixed sequence: compare,
 * OnBeforePropertySet, assign, notify, OnAfterPropertySet. In both, Deactivate2 unregisters each
 * instance added through AddDependent and passes it to DeactivationHelper.
 */
using Telbezo.Common;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Telbezo.Infrastructure {
    /// <summary>
    /// Basisklasse für alle ViewModels und Models
    /// </summary>
    public abstract class NotifyPropertyChangedBase : PropertyChangedBase, IDeactivate2 {
        /// <summary>
        /// Created on the first AddDependent call; if no dependent is ever added it stays null and
        /// Deactivate2 does nothing.
        /// </summary>
        private IList<object> _dependents;

        /// <summary>
        /// Der Property-Getter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        protected T GetProperty<T>(ref T value, Expression<Func<T>> expression) {
            // Reflect.GetProperty resolves the name from the lambda, so () => Title gives "Title".
            // OnBeforePropertyGet receives the backing field by ref, so an override can change the
            // stored field itself before it is returned.
            var propname = Reflect.GetProperty(expression).Name;
            OnBeforePropertyGet(ref value, propname);
            return value;
        }

        protected virtual void OnBeforePropertyGet<T>(ref T value, string propertyName) {
        }

        /// <summary>
        /// Returns true only when the new value was actually stored; the property name defaults to
        /// the calling member through CallerMemberName.
        /// </summary>
        protected bool SetProperty<T>(ref T value, T newValue, [CallerMemberName] string propertyName = null) {
            var ret = false;
            // When CompareHelper.Equals2 treats the two values as equal, nothing is stored or
            // raised and the result is false.
            if (!CompareHelper.Equals2(value, newValue)) {
                // An override can veto the change by returning false, or adjust newValue through
                // the ref; the adjusted value is the one stored and passed on.
                if (OnBeforePropertySet(ref newValue, propertyName)) {
                    value = newValue;
                    // Listeners are notified before OnAfterPropertySet runs, so change handlers
                    // see the new value but none of the after-hook's effects.
                    NotifyOfPropertyChange(propertyName);
                    OnAfterPropertySet(value, propertyName);
                    ret = true;
                }
            }
            return ret;
        }

        protected bool SetProperty<T>(ref T value, T newValue, Expression<Func<T>> expression) {
            var propname = Reflect.GetProperty(expression).Name;
            return SetProperty(ref value, newValue, propname);
        }

        protected virtual void OnAfterPropertySet<T>(T value, string propertyName) {
        }

        protected virtual bool OnBeforePropertySet<T>(ref T newValue, string propertyName) {
            return true;
        }

        /// <summary>
        /// Stelle sicher, dass die Instanz bei Deactivate auch beendet wird.
        /// </summary>
        /// <param name="instance"></param>
        protected internal void AddDependent(object instance) {
            if (instance != null) {
                {
                    if (_dependents == null) {
                        _dependents = new List<object>();
                    }
                    // Duplicates are not checked. An instance added twice stays in the list twice,
                    // and Deactivate2 removes and deactivates it once per entry.
                    _dependents.Add(instance);
                }
            }
        }

        protected void RemoveDependent(object instance, bool deactivate) {
            if (instance != null && _dependents != null) {
                // Only registered instances reach DeactivationHelper; unknown or already removed
                // instances are ignored.
                if (_dependents.Contains(instance)) {
                    _dependents.Remove(instance);
                    if (deactivate) {
                        DeactivationHelper.Instance.Deactivate(instance);
                    }
                }
            }
        }

        /// <summary>
        /// If a subclass overrides this, it MUST call base.Deactivate2()
        /// Otherwise, deactivation of dependents (aka child instances) is done here.
        /// </summary>
        public virtual void Deactivate2() {
            if (_dependents != null) {
                // Remove Dependent
                foreach (var instance in _dependents.ToList()) {
                    RemoveDependent(instance, true);
                }
            }
        }
    }

    /// <summary>
    /// Basisklasse für alle ViewModels und Models
    /// </summary>
    public abstract class NotifyPropertyChangedBase2 : System.ComponentModel.INotifyPropertyChanged, IDeactivate2 {
        /// <summary>
        /// Captured from the thread that runs the constructor and kept for subclasses;
        /// ReportPropertyChanged itself raises the event on whichever thread calls it.
        /// </summary>
        protected readonly System.Windows.Threading.Dispatcher _currentDispatcher;
        private IList<object> _dependents;

        public NotifyPropertyChangedBase2() {
            _currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void ReportPropertyChanged<T>(Expression<Func<T>> expression) {
            ReportPropertyChanged(Reflect.GetProperty(expression).Name);
        }

        protected virtual void ReportPropertyChanged(string propertyName) {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate, even if a subscriber detaches on another thread in between.
            var evt = PropertyChanged;
            if (evt != null) {
                var args = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                evt(this, args);
            }
        }

        /// <summary>
        /// Stelle sicher, dass die Instanz bei Deactivate auch beendet wird.
        /// </summary>
        /// <param name="instance"></param>
        protected internal void AddDependent(object instance) {
            if (instance != null) {
                {
                    if (_dependents == null) {
                        _dependents = new List<object>();
                    }
                    _dependents.Add(instance);
                }
            }
        }

        protected void RemoveDependent(object instance, bool deactivate) {
            if (instance != null && _dependents != null) {
                if (_dependents.Contains(instance)) {
                    _dependents.Remove(instance);
                    if (deactivate) {
                        DeactivationHelper.Instance.Deactivate(instance);
                    }
                }
            }
        }

        /// <summary>
        /// If a subclass overrides this, it MUST call base.Deactivate2()
        /// Otherwise, deactivation of dependents (aka child instances) is done here.
        /// </summary>
        public virtual void Deactivate2() {
            if (_dependents != null) {
                // Remove Dependent
                foreach (var instance in _dependents.ToList()) {
                    RemoveDependent(instance, true);
                }
            }
        }

        /// <summary>
        /// Der Property-Getter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        protected T GetProperty<T>(ref T value, Expression<Func<T>> expression) {
            string propname = Reflect.GetProperty(expression).Name;
            OnBeforePropertyGet(ref value, propname);
            return value;
        }

        protected virtual void OnBeforePropertyGet<T>(ref T value, string propertyName) {
        }

        /// <summary>
        /// Unlike the first class, there is no CallerMemberName here: callers must pass the name or
        /// use the expression overload.
        /// </summary>
        protected bool SetProperty<T>(ref T value, T newValue, string propertyName) {
            bool ret = false;
            if (!CompareHelper.Equals2(value, newValue)) {
                if (OnBeforePropertySet(ref newValue, propertyName)) {
                    value = newValue;
                    // Same order as in NotifyPropertyChangedBase: veto or adjust, store, raise
                    // PropertyChanged, then run the after-hook.
                    ReportPropertyChanged(propertyName);
                    OnAfterPropertySet(value, propertyName);
                    ret = true;
                }
            }
            return ret;
        }

        protected bool SetProperty<T>(ref T value, T newValue, Expression<Func<T>> expression) {
            string propname = Reflect.GetProperty(expression).Name;
            return SetProperty(ref value, newValue, propname);
        }

        protected virtual void OnAfterPropertySet<T>(T value, string propertyName) {
        }

        protected virtual bool OnBeforePropertySet<T>(ref T newValue, string propertyName) {
            return true;
        }
    }
}
