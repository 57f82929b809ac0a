using Microsoft.AspNetCore.Components;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Scopes;
using Telbezo.Utils;

namespace Telbezo.Data.Poco.RazorComponents.Care
{
    /// <summary>
    /// Displays signing schedule information for a person, including absences, badges and a schedule grid
    /// </summary>
    public partial class SigningDataComponent
    {
        /// <summary>
        /// Gets or sets the date ranges to display in the schedule grid (defaults to yesterday + 3 days)
        /// </summary>
        [Parameter]
        public DateRange[] Ranges { get; set; } = [];

        /// <summary>
        /// Gets or sets the person whose signing schedule should be displayed
        /// </summary>
        [Parameter]
        public SigningSubject? SigningSubject { get; set; }

        /// <summary>
        /// Gets or sets the container that defines which actions the user can execute
        /// </summary>
        [CascadingParameter]
        public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;

        [Inject]
        private ISystemClock? SystemClock { get; set; }

        [Inject]
        private IInformationProviderFactory? InformationProviderFactory { get; set; }

        [Inject]
        private SigningDataScope? SigningDataScope { get; set; }

        [Inject]
        private ITimingContextProvider? TimingContextProvider { get; set; }

        /// <summary>
        /// Gets the grid structure for rendering the signing schedule (columns = days and time slots, rows = tasks)
        /// </summary>
        public SigningScheduleGrid? SigningScheduleGrid { get; private set; }
        private string Name { get; set; } = string.Empty;
        private string Badges { get; set; } = string.Empty;

        private Dictionary<DateTime, string> BackGroundClass = new();

        /// <inheritdoc/>
        protected override async Task OnParametersSetAsync()
        {
            // Initialize only once when data scope is available
            if (SigningScheduleGrid is null)
                await Init();
        }
        /// <summary>
        /// Initializes the component with schedule data, names, badges, and cell styling
        /// </summary>
        private async Task Init()
        {
            // Skip if already initialized or dependencies not ready
            if (SigningScheduleGrid is not null ||
                SigningDataScope is null ||
                SigningSubject is null ||
                TimingContextProvider is null)
                return;

            var i = await TimingContextProvider.Get();

            // Build grid structure organizing schedules by day and time slot columns
            SigningScheduleGrid = new(i);

            // Set default range if not provided (starting yesterday, spanning three days)
            if (Ranges.Length == 0)
            {
                // With no clock injected, the machine's local date is used.
                var t = SystemClock?.LocalNow.Date ?? DateTime.Today;
                // Covers yesterday onward for three days. For example, if today is the 10th, the
                // range starts at midnight on the 9th.
                Ranges = [new DateRange(t.AddDays(-1), TimeSpan.FromDays(3))];
            }

            // Create encompassing date range from first to last range
            var range = new DateRange(Ranges.First().Date, Ranges.Last().To);
            // The subject and the full span are loaded into the scope before Initialize, so the
            // grid is built from this person's schedules across all ranges.
            await SigningDataScope.SetSigningSubject(SigningSubject, range.From, range.To);
            SigningScheduleGrid.Initialize(SigningDataScope, Ranges);

            // Load person's name and badges from information provider
            Uid subjectId = SigningDataScope.SubjectId;
            // Without a factory, Name and Badges stay empty and the header shows no name.
            if (InformationProviderFactory is not null)
            {
                Name = await InformationProviderFactory.OfName().GetAsync(subjectId);
                Badges = await InformationProviderFactory.OfBadge().GetAsync(subjectId);
            }



            // Build background color cache for quick lookup during rendering
            var bh = new PublicHoliday.AustriaPublicHoliday();
            // Holidays are looked up per calendar year because the range can cross New Year. For
            // example, Dec 30 to Jan 2 queries both years and keeps only dates inside the range.
            var hd = range
                .SplitYears()
                .Select(t => t.From.Year)
                .SelectMany(x => bh
                    .PublicHolidays(x)
                    .Where(x => range.IsWithin(x))
                    .Select(x => x.ToLocalDateEx()))
                .ToArray() ?? [];

            // One class per day. TryAdd keeps the first value if a date repeats.
            foreach (var isoMonday in range.GetEnum())
            {
                BackGroundClass.TryAdd(isoMonday.ToDateTime(), Test(isoMonday));
            }

            string Test(LocalDate date)
            {
                // Absence bounds are inclusive, and an absence with no end date applies to every
                // later day.
                var isAbsent = SigningSubject?
                    .Absences
                    .Where(x => x.From <= date && (x.To is null || x.To >= date))
                    .Any() ?? false;

                // Absence takes precedence over all other shading. Among absent days, today wins
                // over holiday.
                if (isAbsent)
                {
                    if (date == LocalDate.Today)
                        return "bg-todayabsent";
                    if (hd.Contains(date))
                        return "bg-holidayabsent";
                    return "bg-absent-300/50";
                }

                // Color by date type with opacity for subtle shading
                if (hd.Contains(date))
                    return "bg-holiday-200/50";
                // A holiday that falls on today or a Sunday is shaded as a holiday.
                if (date == LocalDate.Today)
                    return "bg-today-200/50";
                if (date.DayOfWeek == DayOfWeek.Sunday)
                    return "bg-sunday-100/50";

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the Tailwind background class for a given date
        /// </summary>
        private string GetBackGroundClass(DateTime date)
        {
            // Lookup uses only the date part, and days outside the loaded range get no class.
            return BackGroundClass.TryGetValue(date.Date, out var a) ? a : string.Empty;
        }


    }
}
