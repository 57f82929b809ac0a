using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Data.LVCode;

/// <summary>
/// Rates schedule items by their keywords alone: the codes the mapper gives them, in the items'
/// order, joined to one comma-separated code.
/// </summary>
public class SimpleLVRatingService
{
    private readonly Keyword2LVMapperBase _mapper;

    public SimpleLVRatingService(Keyword2LVMapperBase mapper)
    {
        _mapper = mapper;
    }

    public Task<string> ResolveAsync(IEnumerable<IScheduleItem> items)
    {
        var codes = items.Select(x => _mapper.Map(x.Keyword)).Where(x => !string.IsNullOrEmpty(x));
        return Task.FromResult(string.Join(",", codes));
    }
}
