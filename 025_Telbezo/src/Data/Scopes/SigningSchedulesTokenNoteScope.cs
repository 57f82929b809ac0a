/*
 * Turns signing schedules and absences into Markdown-style text blocks and stores them in Texts.
 * SetData first adds one bold-headed absence block. It then filters the schedules' task tokens,
 * groups them by keyword and writes one bullet per token with date, owner initials, sign code,
 * data collection text and short note. The initials provider must be primed before the loop's
 * synchronous lookups. Each call replaces Texts with a fresh list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Scopes;

public class SigningSchedulesTokenNoteScope
{
    /// <summary>
    /// Turns a line break followed by a list dash into a comma separator, so "A\n- B\n- C" becomes
    /// "A, B, C".
    /// </summary>
    private static readonly Regex _replace = new("\\s*- (\\n|\\r)*");
    private readonly IInformationProvider<string, Uid> _initialProvider;

    public SigningSchedulesTokenNoteScope(
        IInformationProvider<string, Uid> initialProvider)
    {
        _initialProvider = initialProvider;
    }

    /// <summary>
    /// Stays null until the first SetData call completes.
    /// </summary>
    public List<string> Texts
    {
        get;
        private set;
    }

    public async Task SetData(
        IEnumerable<SigningSchedule> schedules,
        IEnumerable<Tuple<DateRange, string>> absences)
    {
        List<string> text = [];
        DataCollectionOfToken2StringFormater dcsf = new();
        IOrderedEnumerable<TToken> token = schedules.Select(x => x.TaskToken)
            .Where(x => x != null)
            .Where(x => !x.Deleted)
            .Where(x => !string.IsNullOrEmpty(x.Note) ||
                        x.DataCollection is not null &&
                        x.DataCollection.Any())
            .Where(x => x.SignCode != SignCode.Postpone)
            .OrderBy(x => x.Keyword)
            .ThenByDescending(x => x.Date);
        if (absences is not null && absences.Any())
        {
            StringBuilder sb = new();
            sb.AppendLine("**Abwesenheit**");
            foreach (Tuple<DateRange, string> a in absences)
            {
                sb.AppendLine($"- {a.Item1.ToFormatedString()}: {a.Item2} ");
            }

            text.Add(sb.ToString());
        }

        // Prefetches initials for every distinct owner in one call so GetSync inside the loop can
        // answer without awaiting.
        await _initialProvider.Catch(token.Select(x => x.OwnerId).Distinct());
        // GroupBy keeps the keyword order of the sorted sequence and the newest-first date order
        // inside each group.
        foreach (IGrouping<string, TToken> gt in token.GroupBy(x => x.Keyword))
        {
            // Shared by every token in the group, so a long note gets "..." once any earlier token
            // in the group, or this token's data collection, has produced text.
            bool hasInfo = false;
            StringBuilder sb = new();
            sb.AppendLine($"**{gt.Key}**");
            foreach (TToken t in gt)
            {
                sb.Append($"- *{t.Date.ToDateTime():dd.MM.yyyy}, {_initialProvider.GetSync(t.OwnerId)}:* ");
                List<string> builder = [];
                if (t.SignCode != SignCode.Done)
                {
                    builder.Add(new SignCode2StringConverter().Convert(t.SignCode));
                }

                if (t.DataCollection is not null)
                {
                    string dc = dcsf.Resolve(t);
                    if (!string.IsNullOrEmpty(dc))
                    {
                        hasInfo = true;
                        dc = _replace.Replace(dc, ", ");
                        if (dc.StartsWith(", "))
                        {
                            // Drops the leading separator left when the resolved text itself began
                            // with a dash item.
                            dc = dc.Substring(2);
                        }

                        builder.Add(dc);
                    }
                }

                if (!string.IsNullOrEmpty(t.Note))
                {
                    if (t.Note.Length < 50)
                    {
                        hasInfo = true;
                        builder.Add(t.Note);
                    }
                    else if (hasInfo)
                    {
                        builder.Add("...");
                    }
                }

                _ = builder.RemoveAll(x => string.IsNullOrEmpty(x));
                if (builder.Any())
                {
                    _ = sb.AppendLine(string.Join(", ", builder));
                }

                _ = sb.AppendLine();
            }

            // A group whose tokens carry only sign codes or long notes is left out.
            if (hasInfo)
            {
                text.Add(sb.ToString());
            }
        }

        Texts = text;
    }
}
