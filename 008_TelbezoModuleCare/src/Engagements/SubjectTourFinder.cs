/*
 * Suggests ordered lists of Uid stops from past tours. Both strategies drop the subject's own tour
 * on the given date when they are constructed. The first strategy scores stops that appear in the
 * first three positions of each tour. Its GetNext first reorders each tour around the last stop it
 * shares with the current sequence. The second strategy, only when current is empty, returns whole
 * tours from the same weekday that keep at least 80% of their stops within allIds.
 */
using Telbezo.Data;
using Telbezo.Data.Cqrs.Engagements;

namespace Telbezo.Module.Care.Engagements;

public class SubjectTourFinderStrategy
{
    public class Entry
    {
        public Uid[] Tour { get; set; }
        public bool IsMine { get; set; }
        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// Base score: 2 for the subject's own tours and 0 for other subjects' tours.
        /// </summary>
        public virtual int O()
        {
            return IsMine ? 2 : 0;
        }
    }

    public class Entry2 : Entry
    {
        public int MatchLevel { get; set; }

        /// <summary>
        /// Adds the number of current stops found in the tour, so tours that overlap more rank
        /// higher.
        /// </summary>
        public override int O()
        {
            return base.O() + MatchLevel;
        }
    }

    private readonly Entry[] _allTours;
    private readonly Uid[] _allIds;
    private readonly LocalDate _date;

    public SubjectTourFinderStrategy(IEnumerable<GetSubjectToursResult> allTours, Uid[] allIds, DateTime date, Uid subjectId)
    {
        var ld = date.ToLocalDateEx();
        // Each tour's stops are filtered to allIds and keep their original order.
        _allTours = allTours.Where(x => x.SubjectId != subjectId || x.Date != ld)
            .Select(x => new Entry
            {
                Tour = x.EngagedAtSubjectIds.Where(xx => allIds.Contains(xx)).ToArray(),
                IsMine = x.SubjectId == subjectId,
                DayOfWeek = x.Date.DayOfWeek
            })
            .ToArray();
        _allIds = allIds;
        _date = ld;
    }

    public Uid[] GetStarts(int count)
    {
        return GetStarts(count, _allTours, _allIds, _date.DayOfWeek);
    }

    internal static Uid[] GetStarts(int count, IEnumerable<Entry> allTours, Uid[] allIds, DayOfWeek dayOfWeek)
    {
        // Phase 1
        List<Uid> starts = [];
        // Sort key is the best O, plus 2 if any occurrence is on the same weekday, plus 1, minus
        // the smallest distance, plus occurrences/3 in integer division. For example, a stop at
        // position 1 in three other-subject tours, one of them on the same weekday, scores
        // 0+2+1-1+1 = 3.
        var group = allTours
            .SelectMany(x =>
            {
                // Only the first three stops count. Distance is their position, 0 to 2, and
                // IndexOf yields the earliest position for a repeated stop.
                var first3 = x.Tour.Take(3).ToArray();
                return first3.Select(xx => new { EngagedAt = xx, Distance = Array.IndexOf(first3, xx), O = x.O(), IsSameDay = x.DayOfWeek == dayOfWeek });
            })
            .GroupBy(x => x.EngagedAt)
            .Select(x => new { EngagedAt = x.Key, Distance = x.Min(xx => xx.Distance), O = x.Max(xx => xx.O), IsSameDay = x.Any(xx => xx.IsSameDay), Weight = x.Count() })
            .OrderByDescending(x => x.O + (x.IsSameDay ? 2 : 0) + 1 - x.Distance + x.Weight / 3);

        // Keys are already unique after GroupBy, and Distinct keeps the sorted order.
        var candidates = group.Select(x => x.EngagedAt).Distinct();

        starts.AddRange(candidates);

        // Phase 2
        var matches = starts.Where(x => allIds.Contains(x))
            .Take(count)
            .ToArray();
        return matches;
    }

    public Uid[] GetNext(int count, Uid[]? current)
    {
        IEnumerable<Entry> allTours = _allTours;
        if (current != null && current.Length > 0)
        {
            allTours = PivotTourAroundLastIndex(current, _allTours);
        }
        return GetStarts(count, allTours, _allIds, _date.DayOfWeek);
    }

    internal static List<Entry2> PivotTourAroundLastIndex(Uid[] current, Entry[] allTours)
    {
        List<Entry2> newOnes = [];
        // For each tour, gives the positions of the stops it shares with current.
        var gigi0 =
            allTours.Select(x => new { x.Tour, Common = current.Intersect(x.Tour).ToArray() })
            .Select(x => x.Common.Select(xx => Array.IndexOf(x.Tour, xx)).ToArray())
            .ToArray();
        for (int i = 0; i < allTours.Length; i++)
        {
            Entry2 newOne = new Entry2()
            {
                DayOfWeek = allTours[i].DayOfWeek,
                IsMine = allTours[i].IsMine,
                MatchLevel = gigi0[i].Length,
            };
            if (newOne.MatchLevel > 0)
            {
                var lastIndex = gigi0[i].Max();
                // The new tour starts with the stops after the last shared one. Earlier stops not
                // in current are then woven in at lastIndex - ii. For Tour [A,B,C,D,E] and current
                // [C], lastIndex is 2: A is appended to give [D,E,A], then B is inserted at 1 to
                // give [D,B,E,A].
                List<Uid> newTour = allTours[i].Tour.Skip(lastIndex + 1).ToList();
                for (int ii = 0; ii < lastIndex; ii++)
                {
                    if (!current.Contains(allTours[i].Tour[ii]))
                    {
                        int insertAt = lastIndex - ii;
                        if (insertAt < newTour.Count)
                        {
                            newTour.Insert(insertAt, allTours[i].Tour[ii]);
                        }
                        else
                        {
                            newTour.Add(allTours[i].Tour[ii]);
                        }
                    }
                }
                newOne.Tour = newTour.ToArray();
            }
            else
            {
                // Tours with no overlap stay unchanged with MatchLevel 0.
                newOne.Tour = allTours[i].Tour;
            }
            newOnes.Add(newOne);
        }

        return newOnes;
    }
}

public class SubjectTourFinderStrategy2
{
    private readonly GetSubjectToursResult[] _allTours;
    private readonly Uid[] _allIds;
    private readonly LocalDate _date;

    public SubjectTourFinderStrategy2(IEnumerable<GetSubjectToursResult> allTours, Uid[] allIds, DateTime date, Uid subjectId)
    {
        var ld = date.ToLocalDateEx();
        _allTours = allTours.Where(x => x.SubjectId != subjectId || x.Date != ld).ToArray();
        _allIds = allIds;
        _date = ld;
    }

    public Uid[][] GetNext(Uid[] current)
    {
        if (current.Length == 0)
        {
            return _allTours.Where(x => x.Date.DayOfWeek == _date.DayOfWeek)
                .Select(x => new { x.EngagedAtSubjectIds.Count, Tour = x.EngagedAtSubjectIds.Intersect(_allIds).ToArray() })
                .Where(x => x.Tour.Length >= x.Count * 0.8)
                .Select(x => x.Tour)
                .ToArray();
        }
        // A non-empty current always yields no tours.
        return [];
    }
}
