/*
 * Runs registered actions level by level, where a level is the integer value of an enum member.
 * MoveTo raises the target level and starts Kick. Under an async lock, Kick runs the actions whose
 * level lies above the current state and at or below the target, lowest level first, and then
 * advances the state. SetState raises OnStateChanged and completes the WaitFor tasks of every
 * level reached. An action registered for the current level runs at once, and one registered below
 * it throws. FinalizeAndReset runs everything up to the highest enum value and then resets state
 * and target to -1.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using Telbezo.Common;
using Telbezo.Utils;

namespace Telbezo.Infrastructure.Session;

public class SessionMediator<TEnum> : INotifyPropertyChanged, ISessionMediator<TEnum>, IHasStatusWatch
   where TEnum : struct, IConvertible
{
   public SessionMediator()
   {
      // int.MinValue lies below every enum value, so the first MoveTo to any level is accepted.
      _state = int.MinValue;
      _moveToCompletionNotification = new Dictionary<int, TaskCompletionSource<object>>();
   }

   private int _state;

   /// <summary>
   /// Maps the integer state back to the enum member with the same value, or null when none
   /// matches, such as -1 after a reset.
   /// </summary>
   public TEnum? State => Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Where(x => x.ToInt32(CultureInfo.InvariantCulture) == _state).Select(x => (TEnum?)x).FirstOrDefault();

   public TEnum? MovingToState
   {
      get => _movingToState;
      private set { _movingToState = value; OnPropertyChanged(); }
   }

   private TEnum? _movingToState;

   /// <summary>
   /// Highest level requested so far. It only grows until FinalizeAndReset lowers it, and Kick runs
   /// every level up to it.
   /// </summary>
   private int _movingToState2;

   public event EventHandler<EventArgs> OnStateChanged
   {
      add => _stateChanged += value;
      remove => _stateChanged -= value;
   }

   public IStatusWatch StatusWatch => Telbezo.Infrastructure.StatusWatch.CreateIfFieldIsNotSet(ref _statusInstance);

   public void Register(Action toDo, TEnum level, string info, bool doOnce = false)
   {
      AddInfo(new LoginToDoInfo()
      {
         Action = toDo,
         Level = level.ToInt32(CultureInfo.InvariantCulture),
         DoOnce = doOnce,
         Info = info
      });
   }

   public void RegisterAsync(Func<Task> toDo, TEnum level, string info, bool doOnce = false)
   {
      AddInfo(new LoginToDoInfo()
      {
         Action = toDo,
         Level = level.ToInt32(CultureInfo.InvariantCulture),
         DoOnce = doOnce,
         Info = info
      });
   }

   /// <summary>
   /// With throwFailedException, a failure of the action is passed on after it is logged, so the
   /// level's run sees it.
   /// </summary>
   public void RegisterAsync(Func<Task> toDo, TEnum level, string info, bool throwFailedException, bool doOnce = false)
   {
      AddInfo(new LoginToDoInfo()
      {
         Action = toDo,
         Level = level.ToInt32(CultureInfo.InvariantCulture),
         DoOnce = doOnce,
         Info = info,
         ThrowFailedException = throwFailedException
      });
   }

   public async Task FinalizeAndReset()
   {
      var last = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().OrderByDescending(x => x.ToInt32(CultureInfo.InvariantCulture)).First();
      MoveTo(last);
      await WaitFor(last);
      // After the drop to -1, later MoveTo calls run levels from 0 upward again; DoOnce actions
      // keep a null Action and are skipped.
      _state = -1;
      _movingToState2 = -1;
   }

   public void MoveTo(TEnum newState)
   {
      var val = newState.ToInt32(CultureInfo.InvariantCulture);

      if (val <= _state)
         return;

      // A jump from 22 or below to 34 or above sets the state to 33 directly, so actions at levels
      // 23 to 33 are not run. For example, with state 10, MoveTo(40) runs only levels 34 to 40.
      // Waiters at 33 or below are released by the next SetState.
      if (_state <= 22 && val >= 34)
      {
         this.Log().Info("Skipping logged in levels");
         _state = 33;
      }

      if (_movingToState2 < val)
         _movingToState2 = val;

      // A running Kick rereads _movingToState2 on each pass of its loop, so a raised target is
      // picked up without starting a second run.
      if (_movingToState is null)
         Kick();
   }

   public Task WaitFor(TEnum level)
   {
      var val = level.ToInt32(CultureInfo.InvariantCulture);

      lock (_moveToCompletionNotification)
      {
         // All callers waiting on the same unreached level share one task, which SetState
         // completes.
         if (val > _state)
         {
            // Wait for current request to finish
            if (!_moveToCompletionNotification.ContainsKey(val))
            {
               var _tcs = new TaskCompletionSource<object>();
               _moveToCompletionNotification.Add(val, _tcs);
            }

            return _moveToCompletionNotification[val].Task;
         }
         else
            return Task.CompletedTask;
      }
   }

   private async Task Kick()
   {
      using (await _lock.LockAsync())
      {
         int? nextLevel = null;

         while (true)
         {
            // Finds the lowest level that still has actions. For example, state 20, target 40 and
            // actions at 30 and 40 give 30.
            nextLevel = _infos.Where(x => x.Level > _state && x.Level <= _movingToState2 && x.Action is not null)
               .Select(x => (int?)x.Level)
               .Min();

            if (!nextLevel.HasValue)
               break;

            var nextState = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Where(x => x.ToInt32(CultureInfo.InvariantCulture) == nextLevel!.Value).FirstOrDefault();
            MovingToState = nextState;

            long doneToStamp = long.MinValue;
            while(true)
            {
               // Runs in batches by stamp. Actions registered while a batch runs have higher
               // stamps, so they run in a later batch of the same level before that level is
               // marked reached.
               var items = _infos.Where(x => x.Level == nextLevel && x.Stamp > doneToStamp && x.Action is not null).OrderBy(x => x.Stamp).ToList();

               if (items.Any())
               {
                  var tasks = new List<Task>();
                  foreach (var item in items)
                  {
                     try
                     {
                        Task t = ExecuteActionToDos(item);
                        tasks.Add(t);
                     }
                     catch (Exception e)
                     {
                        this.Log().Error($"{item.Level}: {item.Info}", e);
                     }
                     // DoOnce actions are cleared right after they start, so no later run or reset
                     // runs them again.
                     if (item.DoOnce)
                     {
                        item.Action = null!;
                     }
                  }

                  try
                  {
                     // Failures are only logged; the level still counts as reached.
                     await Task.WhenAll(tasks);
                  }
                  catch (Exception e)
                  {
                     this.Log().Error(e);
                  }

                  doneToStamp = items.Max(x => x.Stamp);
                  continue;
               }

               SetState(nextLevel!.Value);
               break;
            }
         }

         // Levels without actions are not visited one by one; the state jumps straight to the
         // target, which also releases their waiters.
         if (_movingToState2 > _state)
            SetState(_movingToState2);
         MovingToState = null;
      }
   }

   private void SetState(int newState)
   {
      _state = newState;

      _stateChanged?.Invoke(this, new EventArgs());

      lock (_moveToCompletionNotification)
      {
         // Every waiter at or below the new level is completed, including levels passed over by
         // the jump to 33 or without registered actions.
         foreach (var key in _moveToCompletionNotification.Keys.Where(k => k <= newState).ToList())
         {
            _moveToCompletionNotification[key].SetResult(null);
            _moveToCompletionNotification.Remove(key);
         }
      }
   }

   private void AddInfo(LoginToDoInfo info)
   {
      // Registering below the current state throws, because that level does not run again until a
      // reset.
      if (_state > info.Level)
      {
         var t = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Where(x => x.ToInt32(CultureInfo.InvariantCulture) == info.Level).FirstOrDefault();
         throw new InvalidOperationException(string.Format("SessionMediator.RegisterInfo: {0} > {1} {2}", t, this.State, info));
      }
      else if (_state == info.Level)
      {
         // An action registered at the current level runs now, and its task is handed to
         // StatusWatch.SetBusy. It is still added to the bag, so it runs again after a reset.
         var t = ExecuteActionToDos(info);
         this.StatusWatch.SetBusy(t, "AddInfo");
      }

      _infos.Add(info);
   }

   private async Task ExecuteActionToDos(LoginToDoInfo item)
   {
      this.Log().Debug(string.Format("SessionMediator: ToDo {0}", item.Info));
      try
      {
         // Dispatches on the exact delegate type; any other object in Action does nothing.
         if (item.Action.GetType() == typeof(Func<Task>))
            await ((Func<Task>)item.Action)();
         else if (item.Action.GetType() == typeof(Action))
            ((Action)item.Action)();
      }
      catch (Exception e)
      {
         this.Log().Error(e);
         // Without this flag, a failure ends after logging, and Kick's WhenAll does not see it.
         if (item.ThrowFailedException)
            throw;
      }

      this.Log().Debug(string.Format("SessionMediator: Done {0}", item.Info));
   }

   /// <summary>
   /// Being a ConcurrentBag, it allows registrations while Kick enumerates it.
   /// </summary>
   readonly ConcurrentBag<LoginToDoInfo> _infos = new ConcurrentBag<LoginToDoInfo>();

   readonly AsyncLock _lock = new AsyncLock();

   [field: NonSerialized]
   private event EventHandler<EventArgs> _stateChanged = null!;

   private IStatusWatch _statusInstance;

   /// <summary>
   /// Holds the pending WaitFor tasks, keyed by level; the dictionary also serves as the lock for
   /// them.
   /// </summary>
   readonly Dictionary<int, TaskCompletionSource<object>> _moveToCompletionNotification;

   public event PropertyChangedEventHandler PropertyChanged;

   protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
   {
      var handler = PropertyChanged;
      handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
   }
}

public class LoginToDoInfo
{
   private static long _lastStamp;

   /// <summary>
   /// Creation order, strictly increasing per registration. It orders actions within one level and
   /// marks which batch has already run.
   /// </summary>
   public long Stamp { get; } = Interlocked.Increment(ref _lastStamp);

   public int Level;

   public string Info;

   /// <summary>
   /// Holds either an Action or a Func&lt;Task&gt;; it is set to null after a DoOnce action has
   /// started.
   /// </summary>
   public object Action;

   public bool DoOnce;

   public bool ThrowFailedException;
}
