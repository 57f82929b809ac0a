/*
 * Handles a sign command sent from the web report. It drops repeated calls that arrive within two
 * seconds, reads the subject id and an optional date from the arguments, and passes both to
 * WpfSignStrategy.Sign, which shows the signing dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Infrastructure.XReport;
namespace Telbezo.Module.Care;

public class SigningScopeSignCommand : IXReportCommand
{
    /// <summary>
    /// Static, so the two-second window is shared by every instance of this command rather than
    /// kept per instance.
    /// </summary>
    private static DateTime _lastCalled = DateTime.MinValue;

    private readonly WpfSignStrategy _signStrategy;

    public SigningScopeSignCommand(WpfSignStrategy signStrategy)
    {
        _signStrategy = signStrategy;
    }

    public async Task ExecuteAsync(Dictionary<string, string> args)
    {
        // A call within two seconds of the last accepted one is logged and ignored, and only
        // accepted calls move the timestamp.
        if (_lastCalled.AddSeconds(2) > DateTime.Now)
        {
            this.Log().Debug("Sign is called twice!");

            return;
        }

        _lastCalled = DateTime.Now;

        Uid subjectId =
            args.TryGetValue("subjectid", out string subjectIdArg)
            ? Uid.Parse(subjectIdArg)
            : Uid.Empty;

        // Without a subject id nothing is signed.
        if (subjectId.IsNullOrEmpty())
        {
            return;
        }

        // Tries yyyy.MM.dd, then dd-MM-yyyy, then yyyyMMdd. A missing date, or one that matches
        // none of these formats, falls back to today.
        DateTime date =
            args.TryGetValue("date", out string dateArg)
            ? DateTime.TryParseExact(dateArg, "yyyy.MM.dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate1)
            ? parsedDate1
            : DateTime.TryParseExact(dateArg, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate2)
            ? parsedDate2
            : DateTime.TryParseExact(dateArg, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate3)
            ? parsedDate3
            : DateTime.Today
            : DateTime.Today;

        if (date != DateTime.MinValue)
        {
            await _signStrategy.Sign(subjectId, new LocalDate(date.Date));
        }
    }
}
