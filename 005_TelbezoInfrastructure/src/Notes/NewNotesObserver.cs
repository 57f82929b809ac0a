/*
 * Polls whether the current user's NewNote subject flag is set and highlights the notes navigation
 * tab to match. The timer first fires after one second. It stops itself on each tick and is
 * rearmed only after the query, at the slow interval of four minutes. Failures fall back to that
 * same interval. Trigger forces an earlier poll, and UnSet sends the flag command and then polls
 * at once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Infrastructure.Notes
{
    public class NewNotesObserver
    {
        public static readonly NavUri NotesNavUri =
            new(NavType.tab, NavScope.any, "Sonstiges", "Notizen");

        private const int fastInterval = 1000;
        private const int slowInterval = 240000;
        private readonly ICmdQryEngine _cmdQryEngine;
        private readonly INavigationFacade _navigationFacade;
        private readonly Timer _timer;
        private readonly IAuthenticationContext _authenticationContext;

        public NewNotesObserver(INavigationFacade navigationFacade, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext)
        {
            _navigationFacade = navigationFacade;
            _cmdQryEngine = cmdQryEngine;
            _authenticationContext = authenticationContext;
            _timer = new Timer { Interval = fastInterval };
            _timer.Elapsed += _timer_Elapsed;
            _timer.Start();
        }

        /// <summary>
        /// Restarting resets the countdown, so repeated calls keep postponing the poll; with the
        /// default, the poll follows one second after the last call.
        /// </summary>
        public void Trigger(int interval = fastInterval)
        {
            _timer.Stop();
            _timer.Interval = interval;
            _timer.Start();
        }

        /// <summary>
        /// Exceptions are caught here because an async void handler has no caller to observe them;
        /// after a failure the next poll is four minutes away.
        /// </summary>
        private async void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            try
            {
                await Query();
            }
            catch (Exception)
            {
                _timer.Interval = slowInterval;
                _timer.Start();
            }
        }

        private async Task Query()
        {
            var principal = await _authenticationContext.GetPrincipal();
            if (principal == null)
            {
                // Returns without rearming the timer, so polling stays stopped until Trigger or
                // UnSet starts it again.
                return;
            }

            var mySubjectId = principal.GetSubjectId();
            var query = new IsFlagSetForSubject
            {
                Flag = SubjectFlagNames.NewNote
            };
            query.SubjectIds.Add(mySubjectId);
            var suitables = await _cmdQryEngine.QueryEx(query);
            // Highlights only when the result holds an entry for this subject whose Value is true.
            var any = suitables.Where(x => x.Value && x.Id == mySubjectId).Any();
            _navigationFacade.SetHighlighted(NotesNavUri, any);
            _timer.Interval = slowInterval;
            _timer.Start();
        }

        public async Task UnSet()
        {
            _timer.Stop();
            // A failure in the command or in the follow-up query resumes slow polling and is then
            // rethrown to the caller.
            try
            {
                var cmd = new SetSubjectFlagCommand(
                    (await _authenticationContext.GetPrincipal()).GetSubjectId(),
                    SubjectFlagNames.NewNote);
                await _cmdQryEngine.ExecuteAsync(cmd);
                // Polling right after the command refreshes the highlight and rearms the timer.
                await Query();
            }
            catch (Exception)
            {
                _timer.Interval = slowInterval;
                _timer.Start();
                throw;
            }
        }
    }
}
