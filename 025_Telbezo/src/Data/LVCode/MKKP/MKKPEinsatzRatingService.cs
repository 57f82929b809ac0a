using System.IO;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Data.LVCode.MKKP;

/// <summary>
/// Works out the MKKP code of an Einsatz from the keywords of the Einsatz and of the items done
/// with it, cleaned by MKKPLogic.
/// </summary>
public class MKKPEinsatzRatingService
{
    private readonly Keyword2MKKPMapper _mapper = new();
    private readonly SimpleLVRatingService _ratingService;

    public MKKPEinsatzRatingService()
    {
        _ratingService = new SimpleLVRatingService(_mapper);
    }

    public string GetCode(string keyword, IEnumerable<IScheduleItem> items)
    {
        var codes = new[] { _mapper.Map(keyword), _ratingService.ResolveAsync(items).Result }
            .Where(x => !string.IsNullOrEmpty(x));
        return new MKKPLogic().CleanCode(string.Join(",", codes));
    }

    private sealed class Keyword2MKKPMapper : Keyword2LVMapperBase
    {
        protected override Stream GetManifestResourceStream() =>
            GetType().Assembly.GetManifestResourceStream("Telbezo.Data.LVCode.MKKP.Keyword2LVMapping.txt")!;
    }
}
