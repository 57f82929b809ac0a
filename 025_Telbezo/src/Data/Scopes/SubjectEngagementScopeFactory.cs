/*
 * Builds a SubjectEngagementScope for display: engagements grouped into per-day entries, each with
 * name, badges and an info text, plus the list of dates covered and, optionally, notes. One entry
 * point takes engagements that are already loaded. The other queries engagements for each subject
 * over a date range. Both call GetEngagedAtInfos first to fill the name and badge caches and load
 * birthdays, absences and address text, and then GetInfo builds each entry's text from those
 * results. FillNotes runs last because it reads the finished Entries and Dates.
 */
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.Notes;

namespace Telbezo.Data.Scopes;

public class SubjectEngagementScopeFactory
{
  private readonly ICmdQryEngine              _cmdQryEngine;
  private readonly IInformationProviderFactory _informationProviderFactory;
  /// <summary>
  /// Created once in the constructor and shared by every call; each path calls Catch for a set of
  /// ids before reading those ids with GetSync.
  /// </summary>
  private readonly IInformationProvider<string, Uid> _subjectNameProvider;
  private readonly IInformationProvider<string, Uid> _subjectBadgeProvider;
  private readonly NoteViewModelDataFiller  _noteViewModelDataFiller;

  public SubjectEngagementScopeFactory(
    ICmdQryEngine cmdQryEngine,
    IInformationProviderFactory informationProviderFactory,
    NoteViewModelDataFiller noteViewModelDataFiller)
  {
    _cmdQryEngine = cmdQryEngine;
    _informationProviderFactory = informationProviderFactory;
    _subjectNameProvider = _informationProviderFactory.OfName();
    _subjectBadgeProvider = _informationProviderFactory.OfBadge();
    _noteViewModelDataFiller = noteViewModelDataFiller;
  }

  public async Task<SubjectEngagementScope> CreateForSubjectEngagements(
    IEnumerable<SubjectEngagement> engagements,
    bool showBirthdayInfo,
    bool showNotes,
    bool showAddress,
    bool showCity,
    bool showPhone)
  {
    var scope = new SubjectEngagementScope();
    // Default ids are left out of the lookups and duplicates are removed, so each engaged-at
    // subject is loaded once; engagements with a default id still become entries below.
    var engagedAtIds = engagements
      .Select(x => x.EngagedAtSubjectId)
      .Where(x => x != default)
      .Distinct()
      .ToArray();

    (IInformationProvider<LocalDate, Uid>? birthDayInfoProvider, var absencesResult, 
      Dictionary<Uid, string>? addressInfo) = await GetEngagedAtInfos(
        scope,
        engagedAtIds,
        showBirthdayInfo,
        showAddress,
        showCity,
        showPhone);

    // Days appear in the order of their first engagement. These per-day entries leave SubjectId at
    // its default, and FillNotes matches notes only against entries with a non-default SubjectId.
    scope.Entries.AddRange(engagements
      .GroupBy(x => x.Date)
      .Select(x =>
      {
        var perDay = new SubjectEngagementEntriesPerDay()
        {
          Date = x.Key
        };
        perDay.Entries.AddRange(x.Select(e => new SubjectEngagementEntry()
        {
          Date = e.Date,
          Info = GetInfo(e, birthDayInfoProvider, absencesResult, addressInfo),
          Name = _subjectNameProvider.GetSync(e.EngagedAtSubjectId),
          Badges = _subjectBadgeProvider.GetSync(e.EngagedAtSubjectId) ?? string.Empty,
          SubjectId = e.EngagedAtSubjectId
        }));
        return perDay;
      }));

    // if at least one entry exists, fix dates
    if (scope.Entries.Any())
    {
      // Dates is filled from the range between the earliest and latest entry date, not just the
      // dates that have entries.
      scope.Dates.AddRange(new DateRange(
        scope.Entries.Select(x => x.Date).Min(),
        scope.Entries.Select(x => x.Date).Max()).GetEnum());
    }

    // if set, show notes
    if (showNotes && scope.Dates.Any())
    {
      var min = scope.Dates.Min();
      var max = scope.Dates.Max();
      await FillNotes(scope, min, max);
    }
    return scope;
  }

  public async Task<SubjectEngagementScope> CreateForSubjectIds(
    IEnumerable<Uid> subjectIds,
    LocalDate from,
    LocalDate to,
    bool showBirthdayInfo,
    bool showNotes,
    bool showAddress,
    bool showCity,
    bool showPhone,
    bool showSpans)
  {
    var scope = new SubjectEngagementScope();
    // fill name dictionary
    await _subjectNameProvider.Catch(subjectIds);

    var subjectsWithNames = subjectIds.Select(x => new
    {
      Id = x,
      Name = _subjectNameProvider.GetSync(x)
    }).ToArray();

    var restultList = new List<SubjectEngagementEntriesPerDay>();

    // get every subject's engagements
    foreach (var subject in subjectsWithNames.OrderBy(x => x.Name))
    {
      scope.Names.Add(new IdWithText(subject.Id, subject.Name));
      var query = new GetSubjectEngagementsOfSourceQuery()
      {
        DateFrom = from,
        DateTo = to.DayEndDate(),
        OfSubjectId = subject.Id,
        ShowSpans = showSpans
      };
      var enagements = await _cmdQryEngine.QueryEx(query);
      // Engagements whose ContextId is 0 are dropped before any lookup or grouping.
      var resultX = enagements.Where(x => x.ContextId != (uint)0).ToArray();

      var engagedAtIds = resultX.Select(x => x.EngagedAtSubjectId).Distinct().ToArray();
      (IInformationProvider<LocalDate, Uid>? birthDayInfoProvider, var absencesResult, 
        Dictionary<Uid, string>? addressInfo) = await GetEngagedAtInfos(
          scope,
          engagedAtIds,
          showBirthdayInfo,
          showAddress,
          showCity,
          showPhone);

      // Sorting by Date and then Sort before GroupBy keeps each day's entries in Sort order,
      // because GroupBy preserves the source order inside each group. Each per-day entry carries
      // the owning subject's id, which FillNotes uses to match notes.
      var list = resultX
        .OrderBy(x => x.Date)
        .ThenBy(x => x.Sort)
        .Select(x => new SubjectEngagementEntry()
        {
          SubjectId = x.EngagedAtSubjectId,
          Name = _subjectNameProvider.GetSync(x.EngagedAtSubjectId) ?? string.Empty,
          Info = GetInfo(x, birthDayInfoProvider, absencesResult, addressInfo) ?? string.Empty,
          Date = x.Date,
          Sort = x.Sort,
          Badges = _subjectBadgeProvider.GetSync(x.EngagedAtSubjectId) ?? string.Empty,
        })
        .GroupBy(x => x.Date)
        .Select(x =>
        {
          var resx = new SubjectEngagementEntriesPerDay()
          {
            Date = x.Key,
            SubjectId = subject.Id,
          };
          resx.Entries.AddRange(x);
          return resx;
        });
        // AddRange enumerates the lazy query right away, while this iteration's birthday provider,
        // absences and address data are still the current ones.
        restultList.AddRange(list);
    }

    // if at least one entry exists, fix dates
    if (restultList.Any())
    {
      scope.Entries.AddRange(restultList);
      scope.Dates.AddRange(new DateRange(
        restultList.Select(x => x.Date).Min(),
        restultList.Select(x => x.Date).Max()).GetEnum());
    }

    // if set, show notes
    if (showNotes)
    {
      // Unlike the other entry point, notes are loaded over the requested from/to range even when
      // no entries were found.
      await FillNotes(scope, from, to);
    }

    return scope;
  }

  /// <summary>
  /// Copies a filled view model into the scope's note type. Null strings become empty and a null
  /// IsNew becomes false. From, To and the tagged feed come from Note, and the remaining fields
  /// come from Data.
  /// </summary>
  private SubjectEngagementNote CreateNoteData(NoteViewModelBase x)
  {
    var noteData = new SubjectEngagementNote()
    {
      Id = x.Id,
      Ats = x.Data.Ats ?? string.Empty,
      Author = x.Data.Author ?? string.Empty,
      CurrentNr = x.Data.CurrentNr,
      From = x.Note.From,
      To = x.Note.To,
      IsDeleted = x.Data.IsDeleted,
      IsMine = x.Data.IsMine,
      IsNew = x.Data.IsNew ?? false,
      ReadBy = x.Data.ReadBy ?? string.Empty,
      Tagged = x.Data.Tagged ?? string.Empty,
      Text = x.Data.Text ?? string.Empty,
    };
    noteData.ReadByIds.AddRange(x.Data.ReadByIds);
    noteData.SubjectTaggedFeed.AddRange(x.Note.SubjectTaggedFeed);
    var commentData = x.Data.Comments.Select(xx => new SubjectEngagementNoteComment()
    {
      Author = xx.Author ?? string.Empty,
      Text = xx.Text ?? string.Empty,
      Date = xx.Date ?? string.Empty,
      Id = xx.Id,
      IsMine = xx.IsMine,
      IsNew = xx.IsNew ?? false
    });
    noteData.Comments.AddRange(commentData);
    return noteData;
  }

  private async Task FillNotes(
    SubjectEngagementScope scope,
    LocalDate from,
    LocalDate to)
  {
    _ = new DateRange(from, to);

    // get our notes (i.e. where we are a tagged participant, empty if error)
    var qu = new GetTagedNotesQuery()
    {
      From = from.Date,
      To = to.DayEndDate()
    };
    // The tagged-notes query filters on the engaged-at subjects inside the day entries. The
    // @-notes query below filters on the owning subjects of the day entries instead.
    qu.SubjectIds.AddRange(scope.Entries
      .SelectMany(x => x.Entries)
      .Select(x => x.SubjectId)
      .Distinct()
      .ToArray());
    var notesResult = await _cmdQryEngine.QueryEx(qu);

    // get other notes (i.e. where we are @ participant, empty if error)
    var qa = new GetAtNotesQuery()
    {
      From = from.Date,
      To = to.DayEndDate(),
    };
    qa.SubjectIds.AddRange(scope.Entries
      .Where(x => x.SubjectId != default)
      .Select(x => x.SubjectId)
      .Distinct());
    var notesResultAt = await _cmdQryEngine.QueryEx(qa);

    var sharedIds = notesResult.Select(x => x.Id)
      .Union(notesResultAt.Select(x => x.Id))
      .Distinct()
      .ToArray();

    // create viewmodels to get Ats and Tagged fields, using our shared ids
    var notesVms = sharedIds.Select(x => new NoteViewModelBase(x, default, default, default, default)).ToArray();

    // we fill our noteVMs Ats and Tagged fields, which are used by the SubjectEngagementEntry
    await _noteViewModelDataFiller.Fill(notesVms);

    // iterate entries: if entry has an subject id, then those notes which are tagged with the id
    // and which have the same date as the entry will be added to the entry
    foreach (var entry in scope.Entries.Where(x => x.SubjectId != default))
    {
      var date = entry.Date.Date;
      var engagedAt = entry.Entries.Select(x => x.SubjectId).ToArray();
      // A note joins a day entry when its From date equals the entry's date and it either tags one
      // of that day's engaged-at subjects or @-mentions the entry's owning subject. One note can
      // therefore join several entries.
      var notes = notesVms
        .Where(x => x.Note.From.Date == date && (x.Note.SubjectTaggedFeed.Intersect(engagedAt).Any() || x.Note.SubjectAtFeed.Contains(entry.SubjectId)))
        .Select(CreateNoteData);
      entry.Notes.AddRange(notes);
      // Engaged-at subjects tagged by any note attached to this day get " *" appended to their
      // displayed name.
      var subjectTagged = entry.Notes.SelectMany(x => x.SubjectTaggedFeed).ToArray();
      foreach (var subjectEntry in entry.Entries)
      {
        if (subjectTagged.Contains(subjectEntry.SubjectId))
        {
          subjectEntry.Name = subjectEntry.Name + " *";
        }
      }
    }

    // handle notes which are not shown yet
    var shownNotes = scope.Entries.SelectMany(x => x.Notes.Select(a => a.Id)).Distinct().ToArray();
    // Notes that matched no day entry, for example an @-note on a date where its subject has no
    // engagements.
    var missingNotes = notesVms.Where(x => !shownNotes.Contains(x.Id)).Select(x => x.Id).ToArray();
    if (missingNotes.Any())
    {
      // now we iterate subject ids and fill in notes for subject ids
      var subjectIds = scope.Entries.Where(x => x.SubjectId != default).Select(x => x.SubjectId).Distinct().ToArray();
      for (int i = 0; i < subjectIds.Length; i++)
      {
        var subjectId = subjectIds[i];
        // group our entries by date
        var notes = notesVms
          .Where(x => missingNotes.Contains(x.Note.Id))
          .Where(x => x.Note.SubjectAtFeed.Contains(subjectId))
          .Select(CreateNoteData)
          .ToArray()
          .GroupBy(x => x.From.Date);

        foreach (var date in notes)
        {
          // if no entries for a note, add it
          if (!scope.Dates.Contains(date.Key))
          {
            // Dates is rebuilt in sorted order with the new date, so after this step it may
            // contain dates outside the original range.
            var dates = scope.Dates.Append(date.Key).OrderBy(x => x).ToArray();
            scope.Dates.Clear();
            scope.Dates.AddRange(dates);
          }
          // add our notes to a new entry
          var resx = new SubjectEngagementEntriesPerDay()
          {
            Date = date.Key,
            SubjectId = subjectId,
          };
          resx.Notes.AddRange(date);
          // The added entry holds notes only and no engagement rows. It is appended after the
          // existing entries, so Entries is not sorted by date overall.
          scope.Entries.Add(resx);
        }
      }
    }
  }

  private async Task<(IInformationProvider<LocalDate, Uid>? birthDayInfoProvider, Absences[] absencesResult, Dictionary<Uid, string>? addressInfo)> GetEngagedAtInfos(
    SubjectEngagementScope scope,
    Uid[] engagedAtIds,
    bool showBirthdayInfo,
    bool showAddress,
    bool showCity,
    bool showPhone)
  {
    // Fills the name and badge caches for all ids in one call each, so the GetSync calls in both
    // entry points and in the loop below can read them.
    await _subjectNameProvider.Catch(engagedAtIds);
    await _subjectBadgeProvider.Catch(engagedAtIds);

    foreach (var engagedAt in engagedAtIds)
    {
      scope.Names.Add(new IdWithText(engagedAt, _subjectNameProvider.GetSync(engagedAt)));
    }

    var birthDayInfoProvider = showBirthdayInfo
      ? _informationProviderFactory.OfBirthdate()
      : null;
    if (birthDayInfoProvider != null)
    {
      await birthDayInfoProvider.Catch(engagedAtIds);
    }
    // Absences are always queried, whatever the flags, because GetInfo always adds active absence
    // keywords.
    var queryAbsences = new DataObjectQuery(new DataObjectQueryPredicateParameterBuilder()
      .SetDataObjectInfo<Absences>()
      .SetSubjectIds(engagedAtIds)
      .Build(), null, false);
    var absencesResult = await _cmdQryEngine.QueryEx<Absences>(queryAbsences);

    var addressInfo = default(Dictionary<Uid, string>);
    if (showAddress || showCity || showPhone)
    {
      var queryAddress = new DataObjectQuery(new DataObjectQueryPredicateParameterBuilder()
        .SetDataObjectInfo<Address>()
        .SetSubjectIds(engagedAtIds)
        .Build(), null, false);
      // show city and/or address
      addressInfo = (await _cmdQryEngine.QueryEx<Address>(queryAddress)).ToDictionary(x => x.SubjectId, x =>
      {
        // The flags choose the fields, and empty parts are dropped before joining with spaces. For
        // example, address and phone without city gives "Street Phone1 Phone2". City alone or
        // address alone returns the raw field, which may be null or empty.
        var info = showCity && showAddress && showPhone
          ? string.Join(" ", new[] { x.Street, x.City, x.Phone1, x.Phone2 }.Where(x => !string.IsNullOrEmpty(x)))
          : showCity && showAddress
          ? string.Join(" ", new[] { x.Street, x.City }.Where(x => !string.IsNullOrEmpty(x)))
          : showCity && showPhone
          ? string.Join(" ", new[] { x.City, x.Phone1, x.Phone2 }.Where(x => !string.IsNullOrEmpty(x)))
          : showCity
          ? x.City
          : showAddress && showPhone
          ? string.Join(" ", new[] { x.Street, x.Phone1, x.Phone2 }.Where(x => !string.IsNullOrEmpty(x)))
          : showAddress
          ? x.Street
          : showPhone
          ? string.Join(" ", new[] { x.Phone1, x.Phone2 }.Where(x => !string.IsNullOrEmpty(x)))
          : string.Empty;
        return info;
      });
    }

    return (birthDayInfoProvider, absencesResult, addressInfo);
  }

  private string GetInfo(
    SubjectEngagement se,
    IInformationProvider<LocalDate, Uid>? birthDayInfoProvider,
    Absences[] absences,
    IDictionary<Uid, string>? addressInfo)
  {
    // Parts are joined with ", " in this order: timing, span, note, absence keywords, birthday,
    // address.
    var res = new List<string>();

    // add timing, span and note
    if (!string.IsNullOrEmpty(se.Timing))
    {
      res.Add(se.Timing);
    }
    if (se.Span != default)
    {
      res.Add(se.Span.ToString());
    }
    if (!string.IsNullOrEmpty(se.Note))
    {
      res.Add(se.Note);
    }

    // add absences
    var keywords = absences
      .Where(x => x.SubjectId == se.EngagedAtSubjectId)
      .SelectMany(x => x.Entries)
      .Where(x => x.From <= se.Date && (x.To >= se.Date || x.To == null))
      .Select(x => x.Keyword);
    res.AddRange(keywords);

    // birthdates
    var birthdate = birthDayInfoProvider?.GetSync(se.EngagedAtSubjectId);
    if (birthdate != null)
    {
      // The birthday is moved into the current calendar year via the first day of its month plus
      // AddDays. A 29 February birthday in a non-leap year therefore becomes 1 March.
      var thisYear = new DateTime(DateTime.Today.Year, birthdate!.Month, 1);
      var date0 = thisYear.AddDays(birthdate.Day - 1);
      var date = se.Date.ToDateTime();
      // Distances to the birthday in the current, next and previous year cover engagements around
      // the turn of the year. For an engagement on 28 December and a birthday on 2 January, the
      // next-year distance is 5 days, which is below 7, so the note is added. The printed date is
      // still the current year's date0.
      var datesToCheck = new[]
      {
        Math.Abs(date0.Subtract(date).TotalDays),
        Math.Abs(date0.AddYears(1).Subtract(date).TotalDays),
        Math.Abs(date0.AddYears(-1).Subtract(date).TotalDays)
      };
      if (datesToCheck.Min() < 7)
      {
        res.Add($"Geburtstag am {date0:dd.MM.yyyy}");
      }
    }

    // addresses
    if (addressInfo != null && addressInfo.TryGetValue(se.EngagedAtSubjectId, out var info))
    {
      res.Add(info);
    }

    return string.Join(", ", res);
  }
}
