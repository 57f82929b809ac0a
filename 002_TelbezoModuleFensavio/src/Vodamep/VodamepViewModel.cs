/*
 * A screen model for one year of monthly reports. It loads a log entry per month through the query
 * engine, lets the user validate, send or resend months, and shows validation feedback or an HTML
 * summary. Message and Html exclude each other: setting either one to a non-empty value clears the
 * other. The report type is read from the tenant on the first load, and setting it loads the
 * summary descriptions. Engine calls run inside the busy controller. Send and SendAll compare
 * stored and sent hashes of other months, and resend those that differ.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using Autofac;
using Caliburn.Micro;
using Telbezo.Data;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Fensavio;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Controls;
using Telbezo.Common;
using Telbezo.Common.Session;
using Google.Protobuf.WellKnownTypes;

namespace Telbezo.Module.Fensavio.Vodamep;

public partial class VodamepViewModel : Screen
{
    private readonly ICmdQryEngine _engine;

    private string _message;
    private string _html;
    private int _year;
    /// <summary>
    /// SetEntries and the send methods write these fields directly and raise the change
    /// notifications themselves, which bypasses the SelectedEntry setter's automatic validation.
    /// </summary>
    private VodamepViewModel.Entry _selectedEntry;
    private VodamepViewModel.Entry[] _entries;
    
    private readonly IIsBusyController _isBusyController;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly IInformationProviderFactory _informationProviderFactory;

    /// <summary>
    /// Null while validation runs or when no entry is selected.
    /// </summary>
    private bool? _isValid;
    private VodamepReportType _reportType;
    
    /// <summary>
    /// Year starts at the current year. SetEntries is started without awaiting, so Entries fills in
    /// after construction returns.
    /// </summary>
    public VodamepViewModel(ICmdQryEngine engine, IIsBusyController isBusyController, 
        IAuthenticationContext authenticationContext, IInformationProviderFactory informationProviderFactory)
    {
        _engine = engine;
        _year = DateTime.Today.Year;

        _isBusyController = isBusyController;
        _authenticationContext = authenticationContext;
        _informationProviderFactory = informationProviderFactory;

        SetEntries();
    }

    /// <summary>
    /// Copies the entry's validity and message into the view state. A selected entry that is
    /// invalid and has no message, such as a placeholder month added by SetEntries, triggers
    /// validation. A value reported as unchanged by SetProperty causes no work.
    /// </summary>
    public VodamepViewModel.Entry SelectedEntry
    {
        get => _selectedEntry;
        set
        {
            if(this.SetProperty(ref _selectedEntry, value) == false)
                return;

            IsValid = _selectedEntry?.IsValid;
            Message = _selectedEntry?.Message;

            if (_selectedEntry != null && _selectedEntry.IsValid == false && string.IsNullOrEmpty(_selectedEntry.Message))
                Validate();
        }
    }

    /// <summary>
    /// Clamps to 2019 up to YearMax: 2015 becomes 2019. If the clamped value equals the current
    /// year, SetProperty reports no change. The extra notification then makes a bound input show
    /// the clamped value again instead of the typed one.
    /// </summary>
    public int Year
    {
        get => _year;
        set
        {
            var newValue = value;

            if (newValue > YearMax)
                newValue = YearMax;
            else if (newValue < 2019)
                newValue = 2019;

            if (this.SetProperty(ref _year, newValue) == true)
            {
                this.SelectedEntry = null;
                this.SetEntries();
            }
            else if (newValue != value)
                this.NotifyOfPropertyChange(nameof(Year));
        }
    }

    public VodamepViewModel.Entry[] Entries
    {
        get => _entries;
        private set => this.SetProperty(ref _entries, value);
    }

    /// <summary>
    /// Clearing Html here sets it to empty, which does not clear Message again, so the two setters
    /// do not loop.
    /// </summary>
    public string Message
    {
        get => _message;
        set
        {
            this.SetProperty(ref _message, value);
            base.NotifyOfPropertyChange(() => CanPrint);

            if (string.IsNullOrEmpty(value) == false)
                Html = string.Empty;
        }
    }

    public string Html
    {
        get => _html;
        set
        {
            this.SetProperty(ref _html, value);

            if (string.IsNullOrEmpty(value) == false)
                Message = string.Empty;
        }
    }

    /// <summary>
    /// Raises MessageInfo and CanSend so the view re-reads them whenever validity changes.
    /// </summary>
    public bool? IsValid
    {
        get => _isValid;
        set
        {
            this.SetProperty(ref _isValid, value);
            base.NotifyOfPropertyChange(() => MessageInfo);
            base.NotifyOfPropertyChange(() => CanSend);
        }
    }

    /// <summary>
    /// A change reloads the summary descriptions; the returned task is not awaited.
    /// </summary>
    public VodamepReportType ReportType
    {
        get => _reportType;
        private set
        {
            if (this.SetProperty(ref _reportType, value))
            {
                base.NotifyOfPropertyChange(() => ReportType2);
                FillDescriptions();
            }
        }
    }

    public string ReportType2 => ReportType switch
    {
        VodamepReportType.Valmetra => "Valmetra",
        VodamepReportType.Mkkp => "Mkkp",
        VodamepReportType.Hkp => "Hkp",
        VodamepReportType.Unknown => "",
        _ => ""
    };

    /// <summary>
    /// A null IsValid counts as valid here, so the extra instruction appears only after a failed
    /// validation.
    /// </summary>
    public string MessageInfo => $"""
                                  ### Hinweis
                                  
                                   {(IsValid.GetValueOrDefault(true) ? "" : "Bearbeiten Sie alle Einträge unter **Fehler**.")}

                                  """;

    public string[] Descriptions { get; private set; }

    public void Help() => ProcessHelper.OpenBrowser("https://help.example/fensavio/#monatliche-meldung");

    /// <summary>
    /// Resets IsValid first so the hint and send state update, then validates the selected month of
    /// the displayed Year.
    /// </summary>
    public async Task Validate()
    {
        IsValid = null;

        if (SelectedEntry != null)
            await Validate(Year, SelectedEntry.Month);
    }

    /// <summary>
    /// Returns false without querying when entries are not loaded or month is below 1. A null
    /// result yields an empty message and false. For an invalid result, the text is cut at the
    /// first line that starts with optional '#' and spaces followed by "Warnung". Multiline makes
    /// '^' match every line start, so "## Fehler ... ## Warnung ..." keeps only the part before "##
    /// Warnung".
    /// </summary>
    public async Task<bool> Validate(int year, int month)
    {
        if (_entries == null || month < 1)
            return false;

        using (_isBusyController.Start())
        {
            this.Message = "Validierung wurde gestartet...";
            IsValid = null;

            var result = await _engine.QueryOneEx(new ValidateVodamepReportQuery { Year = year, Month = month, Type = ReportType });

            var message = result?.Message ?? string.Empty;

            if (result?.IsValid == false)
            {
                var regex = new Regex(@"^#* *Warnung", RegexOptions.Multiline);
                var match = regex.Match(message);

                if (match.Success)
                    message = message.Substring(0, match.Index);
            }

            this.Message = message;
            IsValid = result?.IsValid;

            return result?.IsValid ?? false;
        }
    }

    /// <summary>
    /// Any month before the current calendar month is sendable. The current month or a later one is
    /// sendable only when Year lies in an earlier year. In month 3, month 2 is sendable, while
    /// month 3 is sendable only for a past Year.
    /// </summary>
    public bool CanSend
    {
        get
        {
            if (SelectedEntry == null)
                return false;

            if (SelectedEntry.Month < DateTime.Today.Month)
                return true;

            var result = Year < DateTime.Today.Year;

            return result;
        }
    }
    
    /// <summary>
    /// Sends the selected month and reloads without auto-selection. If the previous month started
    /// less than 90 days ago, it is checked first. Then each later month up to the month before the
    /// current one is checked. A failed check returns early, leaving that month's notice and
    /// selection in place.
    /// </summary>
    public async Task Send()
    {
        if (CanSend == false)
            return;

        using (_isBusyController.Start())
        {
            var cmd = new SendVodamepReportCommand { Year = Year, Month = SelectedEntry.Month, Type = ReportType };

            await _engine.ExecuteAsync(cmd);

            _selectedEntry = null;
            await SetEntries(false);

            // Sending month 5 makes date the first day of month 4, the previous month.
            var firstDate = new DateTime(cmd.Year, cmd.Month, 1);
            var date = firstDate.AddMonths(-1);

            // Check previous month?
            if (DateTime.Today.Subtract(date).TotalDays < 90)
                await EnsureMonthIsSentAndValid(date);

            // Check next months

            var nextMonth = new DateTime(cmd.Year, cmd.Month, 1).AddMonths(1);

            // DateTime arithmetic crosses year ends. Sending month 2 while today is in month 5
            // checks months 3 and 4.
            while (nextMonth < DateTimeHelper.FirstDateInMonth(DateTime.Today))
            {
                var result = await EnsureMonthIsSentAndValid(nextMonth);

                if (result == false)
                    return;

                nextMonth = nextMonth.AddMonths(1);
            }

            this.Message = null;
            // The entries array was replaced by the reload, so the sent month is looked up again
            // by its number.
            this.SelectedEntry = _entries.Where(x => x.Month == cmd.Month).FirstOrDefault();
        }
    }

    /// <summary>
    /// Walks the entries in month order and sends each past month, reporting progress through
    /// Message. Entries with Lp above 0 are resent only when the hash check returns null or
    /// different hashes. Entries with Lp 0 are sent without a check.
    /// </summary>
    public async Task SendAll()
    {
        using (_isBusyController.Start())
        {
            foreach (var entry in Entries)
            {
                // überspringe die aktuellen Monate
                if (Year >= DateTime.Today.Year && entry.Month >= DateTime.Today.Month)
                    break;

                this.Message = $"Prüfe {entry.Month} {Year}";
                
                var send = true;
                
                if (entry.Lp > 0)
                {
                    this.Message = $"Prüfe Hash {entry.Month} {Year}";

                    var hashResult = await _engine.QueryOneEx(new CheckHashVodamepReportQuery { Year = Year, Month = entry.Month, Type = ReportType });

                    send = hashResult == null || hashResult.HashDb != hashResult.HashSent;
                }
                
                if (send)
                {
                    this.Message = $"Sende {entry.Month} {Year}";

                    var cmd = new SendVodamepReportCommand { Year = Year, Month = entry.Month, Type = ReportType };

                    await _engine.ExecuteAsync(cmd);

                    this.Log().Info("Send month after check all");
                }
            }

            // The field is cleared directly so that no validation starts before the reload.
            _selectedEntry = null;
            await SetEntries(false);
            this.Message = string.Empty;
        }
    }

    /// <summary>
    /// Returns true without action when the stored and sent hashes match. Otherwise it shows a
    /// notice, marks the month invalid in the displayed list when it belongs to Year, resends,
    /// reloads and revalidates it. If revalidation fails, that month is selected through the field
    /// plus a notification, which avoids a second validation run, and false is returned.
    /// </summary>
    private async Task<bool> EnsureMonthIsSentAndValid(DateTime month)
    {
        var query = new CheckHashVodamepReportQuery { Year = month.Year, Month = month.Month, Type = ReportType };
        var result = await _engine.QueryOneEx(query);

        // Wenn der Datensstz nicht übereinstimmt, dann muss er erneut gesendet werden
        if (result == null || result.HashDb != result.HashSent)
        {
            this.Message = $"Hinweis:\r\n\r\nDie Daten vom Monat ***{month:M yyyy}*** haben sich geändert.\r\n\r\n- Wählen Sie den Monat ***{month:M yyyy}***. \r\n- Klicken Sie auf ***erneut validieren***.\r\n- ***Senden*** Sie dann die Daten.";
            
            if (month.Year == this.Year)
                Entries = Entries
                   .Select(x => x.Month == month.Month ? new VodamepViewModel.Entry(new VodamepReportLogEntry { IsValid = false, Lp = x.Lp, Month = x.Month, Message = "Die Daten haben sich geändert, klicken sie auf 'erneut validieren'."}) : x).ToArray();

            var cmd = new SendVodamepReportCommand { Year = month.Year, Month = month.Month, Type = ReportType };

            await _engine.ExecuteAsync(cmd);
            await SetEntries(false);

            if (await Validate(month.Year, month.Month) == false)
            {
                _selectedEntry = Year == month.Year ? _entries.Where(x => x.Month == month.Month).FirstOrDefault() : null;

                this.NotifyOfPropertyChange(() => SelectedEntry);

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// On the first call, ReportType is resolved from the principal's tenant; an Unknown type ends
    /// the load with nothing listed. The query covers all of Year. Entries are kept when their type
    /// matches, and for Hkp also when their type is Unknown. Missing months become placeholders
    /// with Lp 0 and invalid state: January to today's month for the current year, all twelve for
    /// the previous year, December for 2018. Other years list only logged months.
    /// </summary>
    private async Task SetEntries(bool setEntry = true)
    {
        using (_isBusyController.Start())
        {
            if (ReportType == VodamepReportType.Unknown) // lazy lade die tenant.type um mich nicht ein zu mergen wenn der UserManager beim Start noch nicht laufen ist
            {
                var principal = await _authenticationContext.GetPrincipal();

                var tenantType = (TenantType) await _informationProviderFactory.OfTenantType().GetAsync(principal.TenantId.ToUidEx());

                ReportType = tenantType.ToVodamepReportType();

                if (ReportType == VodamepReportType.Unknown)
                    return;
            }

            var query = new DataObjectQuery
            {
                Where = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<VodamepReportLog>()
                    .SetPeriod(new LocalDate(Year, 1, 1), new LocalDate(Year, 12, 31).DayEndDate()).Build()
            };

            var reports = await _engine.QueryAsync(query);
            var entries = reports.UnpackMany<VodamepReportLog>().SelectMany(x => x.Entries.Where(xx => xx.Type == ReportType || (ReportType == VodamepReportType.Hkp && xx.Type == VodamepReportType.Unknown))).ToList();

            if (Year == DateTime.Today.Year)
            {
                var missingMonths = new DateRange(new DateTime(Year, 1, 1), DateTime.Today).SplitMonths().Select(x => x.Date.Month);

                foreach (var m in missingMonths)
                    if (entries.Where(x => x.Month == m).Any() == false && DateTime.Today.Month >= m)
                        entries.Add(new VodamepReportLogEntry { Month = m, Lp = 0, IsValid = false });
            }
            else if (Year == 2018)
            {
                if (entries.Where(x => x.Month == 12).Any() == false)
                    entries.Add(new VodamepReportLogEntry { Month = 12 });
            }
            else if (Year == DateTime.Today.Year - 1)
            {
                foreach (var m in Enumerable.Range(1, 12))
                    if (entries.Where(x => x.Month == m).Any() == false)
                        entries.Add(new VodamepReportLogEntry { Month = m, Lp = 0, IsValid = false });
            }


            // Sorting by month is what the early break in SendAll relies on.
            _entries = entries.OrderBy(x => x.Month).Select(x => new VodamepViewModel.Entry(x)).ToArray();

            // Selects the first unsent (Lp 0) or invalid month, or null when there is none.
            if (setEntry)
                SelectedEntry = _entries.Where(x => x.Lp == 0 || x.IsValid == false).FirstOrDefault();

            NotifyOfPropertyChange(() => Entries);
            NotifyOfPropertyChange(() => SelectedEntry);
            NotifyOfPropertyChange(() => CanSend);
        }
    }

    /// <summary>
    /// Loads the summary descriptions available for the report type; nothing is loaded while the
    /// type is Unknown.
    /// </summary>
    private async Task FillDescriptions()
    {
        if (ReportType == VodamepReportType.Unknown)
            return;

        var query = new GetVodamepSummaryDescriptionsQuery { Type = ReportType };

        Descriptions = await _engine.QueryEx(query);

        this.NotifyOfPropertyChange(nameof(Descriptions));
    }

    /// <summary>
    /// Shows "..." while loading, then sets the summary HTML for the selected month. A non-empty
    /// result clears Message; an empty one leaves "..." shown.
    /// </summary>
    public async Task View(string description)
    {
        if (SelectedEntry == null || string.IsNullOrEmpty(description))
            return;

        using (_isBusyController.Start())
        {
            Message = "...";
            IsValid = null;

            var query = new GetVodamepSummaryQuery { Year = Year, Month = SelectedEntry.Month, Type = ReportType, Description = description };

            var result = await _engine.QueryOneEx(query);

            Html = result;
        }
    }

    /// <summary>
    /// An immutable snapshot of one log entry. Message is built as markdown only when the log has a
    /// message: a heading chosen by validity, the local timestamp, the name and the raw response in
    /// a code block. Otherwise Message stays null. Equality and hashing use IsValid, Lp and Month
    /// and ignore Message.
    /// </summary>
    public class Entry : IEquatable<Entry>
    {
        public Entry(VodamepReportLogEntry e)
        {
            IsValid = e.IsValid;
            Lp = e.Lp;
            Month = e.Month;

            if (!string.IsNullOrEmpty(e.Message))
            {
                Message = $"""
                    ## {(e.IsValid ? "Erfolgreich gesendet" : "Fehler bei der Übermittlung")}
                    
                    - am {e.Date?.ToDateTime().ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss") ?? string.Empty}
                    - von {e.Name}
                    
                    Rückmeldung von fensavio:
                    ```
                    {e.Message}
                    ```
                    """;
            }
        }

        public bool IsValid { get; }
        public int Lp { get; }
        public int Month { get; }
        public string Message { get; }
        public bool Equals(Entry? other)
        {
            if (other == null)
                return false;

            return (this.IsValid, this.Lp, this.Month).Equals((other.IsValid, other.Lp, other.Month));
        }
        public override int GetHashCode()
        {
            return (this.IsValid, this.Lp, this.Month).GetHashCode();
        }
    }
}
