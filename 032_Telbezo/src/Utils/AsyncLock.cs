/*
 * Provides mutual exclusion that works with await, built on a one-slot semaphore. LockAsync waits
 * for the slot and yields a disposable whose Dispose frees it, so callers hold the lock inside a
 * using block.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Telbezo.Utils
{
    public sealed class AsyncLock
    {
        /// <summary>
        /// A single releaser task, created once, so an uncontended acquisition allocates no new
        /// task.
        /// </summary>
        private readonly Task<IDisposable> releaser;

        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public AsyncLock()
        {
            releaser = Task.FromResult((IDisposable)new Releaser(this));
        }

        public Task<IDisposable> LockAsync()
        {
            var wait = semaphore.WaitAsync();

            // If the wait finished synchronously the cached task is returned; otherwise a
            // continuation hands back the same releaser once the slot is granted.
            return wait.IsCompleted
                ? releaser
                : wait.ContinueWith(
                    (_, state) => (IDisposable)state,
                    releaser.Result,
                    CancellationToken.None,
                    TaskContinuationOptions.ExecuteSynchronously,
                    TaskScheduler.Default);
        }

        public bool IsLocked()
        {
            return !(semaphore.CurrentCount == 1);
        }

        private sealed class Releaser : IDisposable
        {
            private readonly AsyncLock toRelease;

            internal Releaser(AsyncLock toRelease)
            {
                this.toRelease = toRelease;
            }

            public void Dispose()
            {
                toRelease.semaphore.Release();
            }
        }
    }
}
