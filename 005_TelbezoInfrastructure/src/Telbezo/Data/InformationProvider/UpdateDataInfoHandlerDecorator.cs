/*
 * Wraps an instance of T as a subscriber for UpdateDataInfo messages on an event aggregator, and
 * calls a callback with that instance when a message passes a filter. The constructor subscribes
 * the wrapper and adds it to a static list, which keeps it referenced until Dispose unsubscribes
 * it and removes it from that list.
 */
using System.Windows;
using Telbezo.Common.Services;
using Telbezo.Data;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.InformationProvider
{
    public class UpdateDataInfoHandlerDecorator<T> : IHandle<UpdateDataInfo>, IDisposable
    {
        #region Fields (3)

        private readonly IEventAggregator _eventAggregator;
        private readonly Func<UpdateDataInfo, bool> _predicate;
        private readonly Action<T, UpdateDataInfo> _onEvent;
        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// This overload filters for messages whose DoInfo equals doInfo, so a null doInfo matches
        /// nothing.
        /// </summary>
        public UpdateDataInfoHandlerDecorator(IEventAggregator eventAggregator, T instance, DataObjectInfo doInfo, Action<T, UpdateDataInfo> onEvent)
            : this(eventAggregator, instance, i => UpdateDataInfoHandlerDecorator<T>.Is(doInfo, i), onEvent)
        { }

        public UpdateDataInfoHandlerDecorator(IEventAggregator eventAggregator, T instance, Func<UpdateDataInfo, bool> predicate, Action<T, UpdateDataInfo> onEvent)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);

            Instance = instance;
            _predicate = predicate;
            _onEvent = onEvent;

            HoldInstancesToPreventGarbageCollection.Add(this);
        }

        #endregion Constructors

        #region Properties (1)

        public T Instance { get; }

        #endregion Properties

        #region Methods (3)

        // Public Methods (2) 

        public Task HandleAsync(UpdateDataInfo message)
        {
            // A null predicate counts as no match, so the callback is then never called.
            if (_predicate?.Invoke(message) ?? false)
            {
                _onEvent?.Invoke(Instance, message);
            }

            return Task.CompletedTask;
        }

        public void Dispose()
        {
            _eventAggregator?.Unsubscribe(this);

            HoldInstancesToPreventGarbageCollection.Remove(this);
        }

        // Private Methods (1) 

        private static bool Is(DataObjectInfo d1, UpdateDataInfo i)
        {
            return d1?.Equals(i?.DoInfo) ?? false;
        }

        #endregion Methods
        /// <summary>
        /// Because the field is static in a generic class, each closed type T gets its own list.
        /// </summary>
        private static List<object> HoldInstancesToPreventGarbageCollection = new List<object>();
    }
}
