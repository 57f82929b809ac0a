/*
 * Contracts for a session state machine keyed by an enum: callers move it to a new state, register
 * synchronous or asynchronous work at a level (optionally run once) and await a level.
 */
using System;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.Session
{
    public interface ISessionMediator<TEnum>
        where TEnum : struct
    {
        TEnum? State { get; }
        TEnum? MovingToState { get; }

        void MoveTo( TEnum newState );
        void Register(Action toDo, TEnum level, string info, bool doOnce = false);
        void RegisterAsync(Func<Task> toDo, TEnum level, string info, bool doOnce = false);
        Task WaitFor(TEnum level);
        event EventHandler<EventArgs> OnStateChanged;
    }

    public interface ISessionController: ISessionMediator<SessionLevel>
    {
        Task Init();
    }
}
