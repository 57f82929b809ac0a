/*
 * Extends the Caliburn.Micro screen with a list of dependent objects that follow its lifecycle,
 * plus property helpers with overridable hooks. The status watch and the decorations are created
 * on first access and registered as dependents. Activating the screen then activates every
 * dependent that implements IActivate, and closing it removes each dependent and passes it to
 * DeactivationHelper. SetProperty and GetProperty route writes and reads through virtual hooks, so
 * derived screens can veto or alter values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Linq.Expressions;
using Telbezo;
using Telbezo.Common;
using Caliburn.Micro;

namespace Telbezo.Infrastructure
{
    public class ScreenTD : Screen, IHasStatusWatch, IHasDecorations, IDeactivate2
    {
        /// <summary>
        /// Created by AddDependent on the first add, so every reader checks it for null.
        /// </summary>
        private IList<object> _dependents;

        public void Deactivate2()
        {
            if (_dependents != null)
                foreach (var e in _dependents.ToList())
                    RemoveDependent(e, true);
        }

        IStatusWatch _statusInstance;
        public IStatusWatch StatusWatch => Telbezo.Infrastructure.StatusWatch.CreateIfFieldIsNotSet(
            ref _statusInstance,
            i =>
            {
                AddDependent(i);
            });

        ScreenDecorations _screenDecorations;
        protected ScreenDecorations ScreenDecorations => ScreenDecorations.CreateIfFieldIsNotSet(
            ref _screenDecorations,
            i =>
            {
                AddDependent(i);
            });
        public IEnumerable<IScreenDecoration> Decorations => _screenDecorations.GetDecorations() ?? new IScreenDecoration[0];

        protected internal void AddDependent(object instance)
        {
            if (instance != null)
            {
                if (_dependents == null) _dependents = new List<object>();
                _dependents.Add(instance);
            }
        }

        protected internal void RemoveDependent(object instance, bool deactivate)
        {
            // Objects not in the list are ignored, so a second removal of the same object does
            // nothing.
            if (instance != null && _dependents != null && _dependents.Contains(instance))
            {
                _dependents.Remove(instance);
                if (deactivate)
                    DeactivationHelper.Instance.Deactivate(instance);
            }
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Dependents are released only on close, before the base deactivation runs; a plain
            // deactivation keeps them.
            if (close)
                Deactivate2();

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Dependents are activated after the screen itself, one at a time, in the order they
            // were added.
            await base.OnActivateAsync(cancellationToken);
            if (_dependents != null)
                foreach (var a in _dependents.OfType<IActivate>())
                    await a.ActivateAsync();
        }

        protected T GetProperty<T>(
          ref T value,
          Expression<Func<T>> expression)
        {
            var name = Reflect.GetProperty<T>(expression).Name;
            // The hook gets the field by reference, so an override can fill or replace the backing
            // value before it is returned.
            OnBeforePropertyGet<T>(ref value, name);
            return value;
        }

        protected virtual void OnBeforePropertyGet<T>(ref T value, string propertyName)
        {
        }

        protected bool SetProperty<T>(
          ref T value,
          T newValue,
          [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            bool changed = false;
            // Equal values change nothing. Otherwise OnBeforePropertySet may alter newValue or
            // return false to reject it. The change notification fires before OnAfterPropertySet,
            // and true is returned only when the value was stored.
            if (!CompareHelper.Equals2(value, newValue))
            {
                if (OnBeforePropertySet<T>(ref newValue, propertyName))
                {
                    value = newValue;
                    NotifyOfPropertyChange(propertyName);
                    OnAfterPropertySet<T>(value, propertyName);
                    changed = true;
                }
            }
            return changed;
        }

        protected bool SetProperty<T>(
          ref T value,
          T newValue,
          Expression<Func<T>> expression)
        {
            var name = Reflect.GetProperty<T>(expression).Name;
            return SetProperty<T>(ref value, newValue, name);
        }

        protected virtual void OnAfterPropertySet<T>(T value, string propertyName)
        {
        }

        protected virtual bool OnBeforePropertySet<T>(ref T newValue, string propertyName)
        {
            return true;
        }
    }
}
