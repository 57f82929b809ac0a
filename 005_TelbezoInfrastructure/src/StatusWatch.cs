/*
 * Tracks busy states as a list of entries and reports IsBusy while any entry exists. Callers mark
 * work with SetBusy(name) and dispose the returned object to end it, or with SetBusy(task), where
 * a continuation removes the entry when the task ends. PropertyChanged for IsBusy is raised only
 * when the count goes from zero to one and from one to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure
{
    public class StatusWatch : NotifyPropertyChangedBase, IStatusWatch
    {
        private readonly IList<StatusEntry> _statusEntries = new List<StatusEntry>();

        public bool IsBusy => _statusEntries.Any();

        public static IStatusWatch CreateIfFieldIsNotSet(ref IStatusWatch field, Action<IStatusWatch> onCreateNewInstance = null)
        {
            // Fills the caller's field on first use. The callback runs only for a newly created
            // instance, which lets the owner register it, as ScreenTD does.
            if (field == null)
            {
                field = new StatusWatch();
                if (onCreateNewInstance != null) onCreateNewInstance(field);
            }

            return field;
        }

        private sealed class StatusEntry
        {
            public StatusEntry(string name)
            {
                ID = GuidHelper.New();
                Name = name;
            }

            public Guid ID { get; }

            public string Name { get; private set; }
        }

        public IDisposable SetBusy([CallerMemberName] string name = null)
        {
            // A null or empty name is replaced by the current DateTime tick count as text.
            name = string.IsNullOrEmpty(name) ? DateTime.Now.Ticks.ToString() : name;
            var id = AddStatus(name);
            if (id != Guid.Empty)
                return new Releaser(this, id);
            return null;
        }

        private sealed class Releaser : IDisposable
        {
            private readonly Guid _toRelease;
            private readonly StatusWatch _watch;

            internal Releaser(StatusWatch watch, Guid id)
            {
                _toRelease = id;
                _watch = watch;
            }

            public void Dispose()
            {
                // Disposing twice throws InvalidOperationException from RemoveStatus, because the
                // entry is already gone.
                _watch.RemoveStatus(_toRelease);
            }
        }

        public Task SetBusy(Task task, string comment = null)
        {
            Guid c;
            Task t = null;
            // A task that is null, faulted, canceled or already completed adds no entry, and the
            // method then returns null.
            if (task != null && !task.IsFaulted && !task.IsCanceled &&
                task.Status != TaskStatus.RanToCompletion)
            {
                c = AddStatus(comment);
                // The continuation runs on the caller's synchronization context when one exists,
                // so the IsBusy notification is raised there.
                t = task.ContinueWith(x =>
                {
                    RemoveStatus(c);
                }, CancellationToken.None, TaskContinuationOptions.None,
                    SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current);
            }
            return t;
        }

        private Guid AddStatus(string name)
        {
            StatusEntry s = new StatusEntry(name);
            _statusEntries.Add(s);

            if (_statusEntries.Count == 1)
                NotifyOfPropertyChange(() => IsBusy);

            return s.ID;
        }

        private void RemoveStatus(Guid id)
        {
            StatusEntry s = _statusEntries.FirstOrDefault(x => x.ID == id);
            if (s == null) throw new InvalidOperationException($"{nameof(RemoveStatus)}: {id}");
            try { _statusEntries.Remove(s); } catch { }

            if (_statusEntries.Count == 0)
                NotifyOfPropertyChange(() => IsBusy);
        }
    }
}
