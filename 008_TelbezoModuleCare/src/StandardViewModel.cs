/*
 * Loads the Markdown text of one standard reason by its Uid through the query engine and exposes
 * it for binding.
 */
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.Standards;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Care;

public class StandardViewModel : ScreenOfCurrent<StdReason>, IStandardViewModel
{
    private string _markdown;
    private readonly ICmdQryEngine _qryEngine;

    public StandardViewModel(ICmdQryEngine qryEngine)
    {
        _qryEngine = qryEngine;
    }

    public string Markdown
    {
        get => _markdown;
        set
        {
            // PropertyChanged is raised only when the value actually changes.
            if (_markdown != value)
            {
                _markdown = value;
                OnPropertyChanged(nameof(Markdown));
            }
        }
    }

    public void SetCurrent(object id)
    {
        // Anything that is not a Uid becomes null, which just clears Markdown.
        SetCurrent(id as Uid);
    }

    public void SetCurrent(Uid id)
    {
        SetCurrentAsync(id);
    }

    public async Task SetCurrentAsync(Uid id)
    {
        // Markdown is cleared first so the old text is not shown during loading. It stays null for
        // a null id or when nothing is found.
        Markdown = null;

        if (id != null)
        {
            var items = await _qryEngine.QueryEx(
                new FindStdReason(
                    new[] {id}));

            if (items.Any())
            {
                Markdown = items.First().Text;
            }
        }
    }
}
