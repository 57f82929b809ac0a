/*
 * Keeps a registry of "current" objects per type, optional key and screen region, and connects
 * them to subscribers that want to hear when a current's value changes. Subscribe first records
 * the subscriber. It then resolves the current, reusing an instance, calling a registered factory
 * or asking the composition provider. After that it notifies subscriber-count listeners and adds
 * the instance to the region collection that lists currents with subscribers. When resolution
 * yields more than one current, a CurrentAggregator is built over them and returned instead.
 * Change events from currents or aggregators are forwarded to every subscriber action for the
 * matching type and key. A trailing "_s" on a key marks a multi-select subscription and is
 * stripped before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telbezo.Common.Composition;
using Telbezo.Common.Configuration;
using Telbezo.Utils;
using Telbezo.Utils.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Telbezo.Infrastructure.Current
{
    /// <summary>
    /// All state lives in the four collections declared below and is only read or changed through
    /// the members of this class.
    /// </summary>
    public class CurrentEntityMediator : ICurrentEntityMediator1, IDeactivate2
    {
        /// <summary>
        /// Each call creates a new read-only wrapper, but every wrapper for a region views the same
        /// observable collection, so later adds and removes show through it.
        /// </summary>
        public ReadOnlyObservableCollection<ICurrent> GetSubscribedCurrents(MediatedCurrentRegion region)
        {
            return new ReadOnlyObservableCollection<ICurrent>(GetSubscribedCurrents2(region));
        }

        /// <summary>
        /// Only the first registration for a given type, region and key is stored; a later call for
        /// the same triple is ignored, keeping the first factory and predicate. The factory is not
        /// called here but lazily in ResolveCurrent, when the entry has no instance.
        /// </summary>
        public void RegisterFactory<T>(Func<ICurrent> factory, MediatedCurrentRegion region, string key = null, Func<bool> predicate = null)
        {
            key = ParseKey(key).Item1;
            var e = GetRegistryEntry(typeof(T), region, key);
            if (null == e)
            {
                this._instances.Add(
                    e = new TypeKeyRegionAndInstance(typeof(T), key, region)
                    {
                        Factory = factory,
                        Predicate = predicate
                    });
            }
        }

        /// <summary>
        /// Passes a null action, so this subscriber only counts toward the subscriber number and
        /// receives no change calls; the master lets UnSubscribeAll find it later.
        /// </summary>
        public ICurrent<T> Subscribe<T>(object master, string key = null)
        {
            return Subscribe<T>(null, master, key);
        }

        /// <summary>
        /// Example: key "Orders_s" gives key1 "Orders" with IsMultiSelect true. The subscriber is
        /// added before resolving, so that GetRegistryEntries already sees its multi-select flag
        /// and CheckSubscribedCurrents sees a count above zero.
        /// </summary>
        public ICurrent<T> Subscribe<T>(Action<object> action, object master = null, string key = null)
        {
            var (key1, multiSelect) = ParseKey(key);
            this.GetSubscriberEntry(typeof(T), key1, true)
                .Subscribers.Add(new MasterWithAction() { TypeOfCurrent = typeof(T), Master = master, Action = action, IsMultiSelect = multiSelect });
            var result = this.ResolveCurrent<T>(key1);
            InvokeNrSubscriberChangedActions(typeof(T), key1);
            // Must follow ResolveCurrent, because a current is only added to its region collection
            // once an instance has been stored.
            CheckSubscribedCurrents(typeof(T), key1);
            // The action is called only when something resolved. The result is null when every
            // predicate fails, creation returns null, or the resolved object is not an
            // ICurrent<T>.
            if (null != result && action != null)
                action(result.Current);

            return result;
        }

        /// <summary>
        /// Examples: null or "" gives (null, false), "Orders" gives ("Orders", false), and
        /// "Orders_s" gives ("Orders", true). Only one suffix is removed, so "A_s_s" gives ("A_s",
        /// true). The match is case-sensitive, so "_S" is kept, and "_s" alone gives an empty key.
        /// </summary>
        private static (string, bool) ParseKey(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (key.EndsWith("_s"))
                {
                    const int length = 2;

                    return (key.Substring(0, key.Length - length), true);
                }

                return (key, false);
            }
            else
            {
                return (null, false);
            }
        }

        /// <summary>
        /// The cast selects the object overload, which matches a subscriber whose Master is this
        /// delegate or whose Action equals it.
        /// </summary>
        public void UnSubscribe<T>(Action<object> action, string key = null)
        {
            UnSubscribe<T>((object)action, key);
        }

        /// <summary>
        /// Matches are collected into an array first, because UnSubscribe removes items from the
        /// same Subscribers lists. The action is passed when present, otherwise the master, since
        /// UnSubscribe matches either way.
        /// </summary>
        public void UnSubscribeAll(object obj)
        {
            var found = this._subscriber
                .SelectMany(entry => entry.Subscribers, (entry, sub) => new { entry, sub })
                .Where(a => a.sub.Master == obj)
                .Select(a => new { a.entry.TypeOfCurrent, a.entry.Key, act = a.sub.Action ?? (object)a.sub.Master })
                .ToArray();

            foreach(var a in found)
            {
                UnSubscribe(a.TypeOfCurrent, a.act, a.Key); 
            }
        }

        /// <summary>
        /// A subscriber matches by reference to its Master or by equality with its Action. Count
        /// listeners and region collections are refreshed even when no entry or no match exists.
        /// </summary>
        public void UnSubscribe(Type typeOfCurrent, object master, string key = null)
        {
            key = ParseKey(key).Item1;

            var entry = this.GetSubscriberEntry(typeOfCurrent, key, false);

            if (null != entry)
            {
                // ToArray makes a copy, so removing from the list inside the loop does not disturb
                // the enumeration.
                foreach (var e in entry.Subscribers.Where(e => master == e.Master || master.Equals(e.Action)).ToArray())
                {
                    entry.Subscribers.Remove(e);
                    e.Action = null;
                    e.Master = null;
                }
            }

            InvokeNrSubscriberChangedActions(typeOfCurrent, key);
            CheckSubscribedCurrents(typeOfCurrent, key);
        }

        public void UnSubscribe<T>(object obj, string key = null)
        {
            UnSubscribe(typeof(T), obj, key);
        }

        /// <summary>
        /// With a null key, GetRegistryEntries returns entries of the type under every key, so
        /// several keyed registrations can lead to an aggregator.
        /// </summary>
        public ICurrent ResolveCurrent(Type typeOfCurrent, string key = null)
        {
            key = ParseKey(key).Item1;
            var existing = new List<ICurrent>();
            var resolved = new List<ICurrent>();



            // When no entry exists, an Undefined-region entry without a factory is added, so the
            // loop below falls back to the composition provider.
            if (!this.GetRegistryEntries(typeOfCurrent, key).Any())
            {
                var noMultiSelectInstance = new TypeKeyRegionAndInstance(typeOfCurrent, key, MediatedCurrentRegion.Undefined);
                this._instances.Add(noMultiSelectInstance);
            }

            // The entries are taken as a list because RegisterCurrent can add to _instances during
            // the loop.
            foreach (var entry in this.GetRegistryEntries(typeOfCurrent, key).ToList())
            {
                // An entry whose predicate returns false is skipped completely. Even a stored
                // instance is then neither returned nor counted.
                if (null != entry.Predicate && !entry.Predicate()) continue;

                var current = entry.Instance;

                if (current == null)
                {
                    if (entry.Factory != null)
                    {
                        current = entry.Factory();
                    }
                    else
                    {
                        // Uses TypeOfInstance when set, otherwise ICurrent<T> built for the
                        // entry's type, and looks it up under the entry's key.
                        current =
                            CreateInstanceOfMediatedCurrent(entry.TypeOfInstance ??
                                                            typeof(ICurrent<>).MakeGenericType(entry.TypeOfCurrent),
                                                            entry.Key);
                    }

                    // A null result leaves the entry empty, so creation is tried again on the next
                    // resolve.
                    if (null != current)
                    {
                        // RegisterCurrent finds this same entry by region. An entry still in the
                        // Undefined region, such as the one added above, is moved to Left there.
                        this.RegisterCurrent(entry.TypeOfCurrent, current, entry.Region, entry.Key);
                        resolved.Add(current);
                    }
                }
                else
                {
                    existing.Add(current);
                }
            }

            return this.GetSingleCurrentForType(typeOfCurrent, key, existing, resolved);
        }

        /// <summary>
        /// No currents gives null. One distinct current is returned directly, and any aggregator
        /// for this type and key is disposed. More than one returns an aggregator; once recorded,
        /// it is reused as is and not rebuilt from the currents found now.
        /// </summary>
        private ICurrent GetSingleCurrentForType(Type typeOfCurrent, string key, List<ICurrent> existing, List<ICurrent> newones)
        {
            ICurrent result = null;

            if (existing.Any() || newones.Any())
            {
                var aggregatorEntry = this.GetAggregatorEntry(typeOfCurrent, key);

                // Union drops duplicates, so the same instance found as both existing and new
                // counts once.
                if (existing.Union(newones).Count() == 1)
                {
                    if (existing.Any())
                    {
                        result = existing.First();
                    }
                    else
                    {
                        result = newones.Single();
                        // Only a newly created current is hooked here; an existing one was hooked
                        // when it was first resolved or is hooked below when an aggregator is
                        // dropped, and hooking again would notify subscribers twice per change.
                        result.CurrentChanged2 += Current_CurrentChanged2;
                    }

                    // When going from an aggregator back to a single current, the aggregator's
                    // handler is removed. The remove-then-add on the current leaves exactly one
                    // handler, since removing an absent handler does nothing.
                    if (null != aggregatorEntry)
                    {
                        aggregatorEntry.Aggregator.CurrentChanged2 -= Current_CurrentChanged2;
                        result.CurrentChanged2 -= Current_CurrentChanged2;
                        result.CurrentChanged2 += Current_CurrentChanged2;
                    }

                    this.RemoveAggregator(typeOfCurrent, key);
                }
                else
                {
                    if (null == aggregatorEntry)
                    {
                        // The combined currents are passed as the constructor argument of
                        // CurrentAggregator<T> for the current type. Its handler is attached only
                        // here, when the aggregator is created.
                        var agg = (ICurrentAggregator)Activator.CreateInstance(typeof(CurrentAggregator<>)
                            .MakeGenericType(typeOfCurrent), existing.Union(newones));

                        aggregatorEntry = new TypeKeyCurrentAggregator()
                        {
                            TypeOfCurrent = typeOfCurrent,
                            Key = key,
                            Aggregator = agg
                        };

                        this._aggregators.Add(aggregatorEntry);

                        aggregatorEntry.Aggregator.CurrentChanged2 += Current_CurrentChanged2;
                    }

                    result = aggregatorEntry.Aggregator;
                }
            }


            return result;
        }

        public ICurrent<T> ResolveCurrent<T>(string key = null)
        {
            return ResolveCurrent(typeof(T), key) as ICurrent<T>;
        }

        /// <summary>
        /// Resolves first so that instances exist, then returns the first entry instance that
        /// implements ICurrentOptions&lt;T&gt;. With a null key, entries under every key are
        /// searched.
        /// </summary>
        public ICurrentOptions<T> GetOptions<T>(string key = null)
        {
            key = ParseKey(key).Item1;
            if (null != this.ResolveCurrent<T>(key))
            {
                return this.GetRegistryEntries(typeof(T), key).Select(x => x.Instance).OfType<ICurrentOptions<T>>().FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Creates the subscriber record if needed, so a listener can register before anyone
        /// subscribes. It is called with the new count after each Subscribe and UnSubscribe for
        /// this type and key. An action added twice is called twice, and UnRegister removes every
        /// copy.
        /// </summary>
        public void RegisterNrSubscriberChange<T>(Action<int> action, string key = null)
        {
            key = ParseKey(key).Item1;
            this.GetSubscriberEntry(typeof(T), key, true).InformWhenNrSubscriberChanged.Add(action);
        }

        public void UnRegisterNrSubscriberChange<T>(Action<int> action, string key = null)
        {
            key = ParseKey(key).Item1;
            this.GetSubscriberEntry(typeof(T), key)?.InformWhenNrSubscriberChanged.RemoveAll(x => x == action);
        }

        /// <summary>
        /// The key is not stripped here, but GetSubscriberEntry strips it, so "X_s" and "X" give
        /// the same count.
        /// </summary>
        public int GetNrSubscribers(Type type, string key = null)
        {
            var result = 0;
            var entry = this.GetSubscriberEntry(type, key);
            if (null != entry)
            {
                result = entry.Subscribers.Count;
            }
            return result;
        }

        /// <summary>
        /// Each stored instance is unregistered before the registry, with its factories and
        /// predicates, is cleared. Subscriber records and aggregator records are left in place.
        /// </summary>
        public void Deactivate2()
        {
            if (null != this._instances)
            {
                foreach (var e in this._instances.Where(x => x.Instance != null).ToList())
                {
                    this.UnRegisterCurrent(e.Instance);
                }

                this._instances.Clear();
            }
        }

        internal void RegisterCurrent<T>(ICurrent<T> current, MediatedCurrentRegion region, string key = null)
        {
            key = ParseKey(key).Item1;
            this.RegisterCurrent(typeof(T), current, region, key);
        }

        /// <summary>
        /// An aggregator is taken apart by unregistering each member and then disposing it; its
        /// record in _aggregators is not removed here. A plain current is removed from every region
        /// collection and cleared from each entry holding it, while the factory stays, so the next
        /// resolve creates it again.
        /// </summary>
        internal void UnRegisterCurrent(ICurrent current)
        {
            if (current is ICurrentAggregator agg)
            {
                foreach (var e in agg.GetCurrents())
                {
                    this.UnRegisterCurrent(e);
                }

                agg.Dispose();

                return;
            }

            foreach (var entry in this._instances.Where(x => x.Instance == current).ToList())
            {
                NullLogger.Instance.LogDebug($"CurrentEntityManager: UnRegisterInstance: {entry.Instance.GetType()}");

                foreach (var coll in this._subscribedCurrents.Where(x => x.Value.Contains(entry.Instance)).Select(x => x.Value))
                {
                    coll.Remove(entry.Instance);
                }

                entry.Instance = null;
                current.CurrentChanged2 -= Current_CurrentChanged2;
            }
        }

        /// <summary>
        /// Registry entries, one per type, key and region, each holding factory, predicate and the
        /// resolved instance.
        /// </summary>
        private readonly List<TypeKeyRegionAndInstance> _instances = new List<TypeKeyRegionAndInstance>();
        /// <summary>
        /// One record per type and key, holding its subscribers and count listeners.
        /// </summary>
        private readonly List<SubscriberOfType> _subscriber = new List<SubscriberOfType>();
        /// <summary>
        /// Aggregators in use, at most one per type and key, since lookup uses SingleOrDefault.
        /// </summary>
        private readonly List<TypeKeyCurrentAggregator> _aggregators = new List<TypeKeyCurrentAggregator>();
        /// <summary>
        /// Per region, the resolved currents that have at least one subscriber and pass their
        /// predicate; kept up to date by CheckSubscribedCurrents.
        /// </summary>
        private readonly Dictionary<MediatedCurrentRegion, ObservableCollection<ICurrent>> _subscribedCurrents = new Dictionary<MediatedCurrentRegion, ObservableCollection<ICurrent>>();

        private class TypeKeyCurrentAggregator
        {
            public Type TypeOfCurrent { get; set; }
            public string Key { get; set; }
            public ICurrentAggregator Aggregator { get; set; }
        }

        /// <summary>
        /// Creates the region's collection on first request, so callers always receive the same
        /// instance for a region.
        /// </summary>
        private ObservableCollection<ICurrent> GetSubscribedCurrents2(MediatedCurrentRegion region)
        {
            if (!this._subscribedCurrents.ContainsKey(region))
                this._subscribedCurrents.Add(region, new ObservableCollection<ICurrent>());

            return _subscribedCurrents[region];
        }

        /// <summary>
        /// Reuses or adds the entry for this exact region. An entry found in Undefined takes the
        /// given region, or Left when the given region is also Undefined, and matching items are
        /// moved from the Left collection to the new region.
        /// </summary>
        private void RegisterCurrent(Type typeOfCurrent, ICurrent current, MediatedCurrentRegion region, string key)
        {
            NullLogger.Instance.LogDebug($"CurrentEntityManager.RegisterInstance: {typeOfCurrent.Name}");

            var entry = GetRegistryEntry(typeOfCurrent, region, key);

            if (null == entry)
            {
                entry = new TypeKeyRegionAndInstance(typeOfCurrent, key, region);
                _instances.Add(entry);
            }
            else
            {
                if (entry.Region == MediatedCurrentRegion.Undefined)
                {
                    entry.Region = region != MediatedCurrentRegion.Undefined ? region : MediatedCurrentRegion.Left;
                    if (this._subscribedCurrents.ContainsKey(MediatedCurrentRegion.Left))
                    {
                        foreach (var x in this._subscribedCurrents[MediatedCurrentRegion.Left].Where(x => x.Current == current).ToList())
                        {
                            this._subscribedCurrents[MediatedCurrentRegion.Left].Remove(x);
                            GetSubscribedCurrents2(entry.Region).Add(x);
                        }
                    }
                }
            }

            entry.Instance = current;
            // With the instance now stored, the region collections are brought in line with the
            // current subscriber count.
            CheckSubscribedCurrents(typeOfCurrent, key);
        }

        

        /// <summary>
        /// For an aggregator sender, the subscribers of its recorded type and key get the
        /// aggregator's value. For a plain current, every registry entry holding it is found,
        /// possibly under several keys, and each entry's subscribers are called. Null actions are
        /// skipped. The lists are copied so an action may subscribe or unsubscribe during the call.
        /// </summary>
        private void Current_CurrentChanged2(object sender, EventArgs e)
        {
            var currentSender = sender as ICurrent;

            if (sender is ICurrentAggregator)
            {
                var aggregatorEntry = _aggregators.Where(x => x.Aggregator == sender).FirstOrDefault();

                if (null != aggregatorEntry)
                {
                    var entry = this.GetSubscriberEntry(aggregatorEntry.TypeOfCurrent, aggregatorEntry.Key);
                    
                    if (null != entry)
                    {
                        foreach (var action in entry.Subscribers.Where(x => null != x.Action).Select(x => x.Action).ToList())
                        {
                            action(currentSender.Current);
                        }
                    }
                }
            }
            else
            {
                foreach (var instance in this._instances.Where(x => x.Instance == currentSender).ToList())
                {
                    var entry = this.GetSubscriberEntry(instance.TypeOfCurrent, instance.Key);

                    if (null != entry)
                    {
                        foreach (var action in entry.Subscribers.Where(x => null != x.Action).Select(x => x.Action).ToList())
                        {
                            action(currentSender.Current);
                        }
                    }
                }
            }
        }

        private class MasterWithAction
        {
            public object Master { get; set; }
            public Action<object> Action { get; set; }
            public Type TypeOfCurrent { get; set; }
            public string Key { get; set; }
            public bool IsMultiSelect { get; set; }
        }

        private class SubscriberOfType
        {
            public SubscriberOfType(Type typeofCurrent, string key)
            {
                this.TypeOfCurrent = typeofCurrent;
                this.Key = key;
                this.Subscribers = new List<MasterWithAction>();
                this.InformWhenNrSubscriberChanged = new List<Action<int>>();
            }

            public Type TypeOfCurrent { get; }
            public string Key { get; }
            public List<MasterWithAction> Subscribers { get; }
            public List<Action<int>> InformWhenNrSubscriberChanged { get; }
        }

        /// <summary>
        /// Region can change because Undefined entries receive a region on first registration.
        /// Instance stays null until resolved and again after UnRegisterCurrent.
        /// </summary>
        private class TypeKeyRegionAndInstance
        {
            public TypeKeyRegionAndInstance(Type typeofCurrent, string key, MediatedCurrentRegion region)
            {
                this.TypeOfCurrent = typeofCurrent;
                this.Key = key;
                this.Region = region;
            }

            public Type TypeOfCurrent { get; }
            public string Key { get; }
            public MediatedCurrentRegion Region { get; set; }
            public Type TypeOfInstance { get; set; }
            public ICurrent Instance { get; set; }
            public Func<ICurrent> Factory { get; set; }
            public Func<bool> Predicate { get; set; }
        }

        /// <summary>
        /// Does nothing when no subscriber record exists; otherwise passes the current count to
        /// each listener.
        /// </summary>
        private void InvokeNrSubscriberChangedActions(Type type, string key)
        {
            var entry = this.GetSubscriberEntry(type, key, false);

            if (null != entry)
            {
                var nr = this.GetNrSubscribers(type, key);

                foreach (var action in entry.InformWhenNrSubscriberChanged)
                {
                    action(nr);
                }
            }
        }

        /// <summary>
        /// Keys compare case-insensitively in the current culture here, while GetRegistryEntries
        /// compares them with exact ordinal equality.
        /// </summary>
        private TypeKeyCurrentAggregator GetAggregatorEntry(Type type, string key)
        {
            return this._aggregators.Where(x => x.TypeOfCurrent == type && string.Equals(x.Key, key, StringComparison.CurrentCultureIgnoreCase)).SingleOrDefault();
        }

        private void RemoveAggregator(Type type, string key)
        {
            var aggregatorEntry = GetAggregatorEntry(type, key);
            if (null != aggregatorEntry)
            {
                this._aggregators.Remove(aggregatorEntry);
                aggregatorEntry.Aggregator.Dispose();
            }
        }

        /// <summary>
        /// The effective count is the subscriber count for the given type and key, forced to zero
        /// when the entry's predicate is false. Example: one subscriber with a false predicate
        /// gives zero, so the instance is removed from its region collection and the aggregator is
        /// dropped. A count above zero adds a stored instance not yet listed.
        /// </summary>
        private void CheckSubscribedCurrents(Type type, string key)
        {
            foreach(var entry in this.GetRegistryEntries(type, key))
            {
                var subscribedCurrents = this.GetSubscribedCurrents2(entry.Region);
                var found = subscribedCurrents.SingleOrDefault(x => x == entry.Instance);

                int nr = GetNrSubscribers(type, key);

                if (nr > 0 && entry.Predicate != null && !entry.Predicate())
                    nr = 0;

                if (nr == 0 && null != found)
                {
                    subscribedCurrents.Remove(found);

                    RemoveAggregator(type, key);
                }
                else if (nr > 0 && found == null && null != entry.Instance)
                {
                    subscribedCurrents.Add(entry.Instance);
                }
            }
        }

        /// <summary>
        /// The key is stripped of "_s" and matched case-insensitively, so "Orders_s" and "orders"
        /// find the same record.
        /// </summary>
        private SubscriberOfType GetSubscriberEntry(Type type, string key, bool createIfNotexists = false)
        {
            var (key1, _) = ParseKey(key);
            key = key1;
            var result = this._subscriber.Where(x => x.TypeOfCurrent == type && string.Equals(x.Key, key, StringComparison.CurrentCultureIgnoreCase)).SingleOrDefault();
            
            if (null == result && createIfNotexists)
            {
                result = new SubscriberOfType(type, key);
                this._subscriber.Add(result);
            }

            return result;
        }

        private TypeKeyRegionAndInstance GetRegistryEntry(Type typeofCurrent, MediatedCurrentRegion region, string key)
        {
            key = ParseKey(key).Item1;
            return this.GetRegistryEntries(typeofCurrent, key).Where(x => x.Region == region).FirstOrDefault();
        }

        /// <summary>
        /// A null or empty key returns every entry of the type under any key. A non-empty key also
        /// sets IsMultiselect on matching instances, true when any subscriber under that key, of
        /// any type, is multi-select. The result is a lazy query, run again on each enumeration.
        /// </summary>
        private IEnumerable<TypeKeyRegionAndInstance> GetRegistryEntries(Type typeofCurrent, string key)
        {
            IEnumerable<TypeKeyRegionAndInstance> result;

            if (string.IsNullOrEmpty(key))
            {
                result = this._instances.Where(x => x.TypeOfCurrent == typeofCurrent);
            }
            else
            {
                var multiSelect = this._subscriber.Where(x => x.Key == key).SelectMany(x => x.Subscribers).Any(x => x.IsMultiSelect);

                result = this._instances.Where(x => x.TypeOfCurrent == typeofCurrent && x.Key == key);

                foreach(var current in result.Select(x => x.Instance).OfType<IWithIsMultiselect>())
                {
                    current.IsMultiselect = multiSelect;
                }
            }

            return result;
        }

        /// <summary>
        /// Asks the composition provider of the application context for the type under the stripped
        /// key. A result that is not an ICurrent comes back as null.
        /// </summary>
        private static ICurrent CreateInstanceOfMediatedCurrent(Type type, string key)
        {
            key = ParseKey(key).Item1;

            var instance = TdAppContext.Instance.Get<ICompositionProvider>().GetInstance(type, key) as ICurrent;

            return instance;
        }
    }
}
