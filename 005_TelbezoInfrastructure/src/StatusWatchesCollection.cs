/*
 * Combines several status watches into one IsBusy flag that is true while any added watch is busy.
 * Every add, every remove and any property change of a watch triggers Eval, which rescans all
 * watches and stores the result through SetProperty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Telbezo;

namespace Telbezo.Infrastructure
{
    public class StatusWatchesCollection : NotifyPropertyChangedBase2
    {
        private readonly List<IStatusWatch> _watches = new List<IStatusWatch>();

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            private set { SetProperty(ref _isBusy, value, () => IsBusy); }
        }

        public void AddStatusWatch(IStatusWatch watch)
        {
            _watches.Add(watch);
            watch.PropertyChanged += Watch_PropertyChanged;
            Eval();
        }

        private void Watch_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Eval();
        }

        public void RemoveStatusWatch(IStatusWatch watch)
        {
            // Unsubscribes before removing, so a removed watch no longer triggers Eval.
            watch.PropertyChanged -= Watch_PropertyChanged;
            _watches.Remove(watch);
            Eval();
        }

        private void Eval()
        {
            bool busy = false;
            // Stops at the first busy watch; with no watches the result is false.
            foreach (var w in _watches)
                if (w.IsBusy)
                {
                    busy = true;
                    break;
                }

            IsBusy = busy;
        }
    }
}
