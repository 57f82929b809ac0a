using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.GKK;

/// <summary>
/// Polls the ÖGK messages and highlights the "Nachrichten lesen" page while new (unread) ones are
/// waiting. Starts when it is created; the first check runs after one second, later ones every
/// four minutes.
/// </summary>
public class NewMessagesObserver
{
    public static readonly NavUri MessagesNavUri = new(NavType.Page, NavScope.Admin, "ÖGK", "Nachrichten lesen");

    private const int fastInterval = 1000;
    private const int slowInterval = 240000;
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly INavigationFacade _navigationFacade;
    private readonly Timer _timer;

    public NewMessagesObserver(INavigationFacade navigationFacade, ICmdQryEngine cmdQryEngine)
    {
        _navigationFacade = navigationFacade;
        _cmdQryEngine = cmdQryEngine;
        _timer = new Timer { Interval = fastInterval };
        _timer.Elapsed += (_, _) =>
        {
            _timer.Stop();
            _ = Query();
        };
        _timer.Start();
    }

    private async Task Query()
    {
        // As GKKNachrichtenViewModel: the messages of the last 14 days.
        var r = await _cmdQryEngine.QueryOneEx(new GetGkkNachrichtenQuery { From = DateTime.Today.AddDays(-14).ToLocalDateEx() });
        _navigationFacade.SetHighlighted(MessagesNavUri, r?.NewFiles.Any() ?? false);
        _timer.Interval = slowInterval;
        _timer.Start();
    }
}
