/*
 * Wraps a SigningDataScope for one subject and date range: most properties read straight through
 * to it, and SetSubject loads the data scope first, then builds a schedule grid from it. Callers
 * must await SetSubject before reading SigningScheduleGrid or SubjectId.
 */
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Scopes.Care
{
    public class SigningScope
    {
        /// <summary>
        /// Holds the subject last passed to SetSubject, including an empty one.
        /// </summary>
        Uid _subjectId;
        private readonly ISystemClock _systemClock;
        private readonly IInformationProviderFactory _informationProviderFactory;
        private readonly SigningDataScope _signingDataScope;

        public SigningScope(IInformationProviderFactory informationProviderFactory, ISystemClock systemClock, SigningDataScope signingDataScope)
        {
            _systemClock = systemClock;
            _informationProviderFactory = informationProviderFactory;
            _signingDataScope = signingDataScope;
        }

        public SigningScheduleGrid SigningScheduleGrid { get; private set; }

        public SigningSchedulesTokenNoteScope NotesScope => _signingDataScope.NotesScope;
        public SigningSubjectRNotesScope RNotesScope => _signingDataScope.RNotesScope;
        public string Name => _signingDataScope.Name;
        public string Labels => _signingDataScope.Labels;
        public LocalDate From => _signingDataScope.From;
        public LocalDate To => _signingDataScope.To;
        public int WidthInMM { get; set; }
        public Uid[] PinnedRNotes => _signingDataScope.PinnedRNotes;

        public Uid SubjectId => _subjectId;

        public async Task<object> SetSubject(Uid subjectId, LocalDate from, LocalDate to, int widthInMM)
        {
            // Awaited before the grid is built, because Initialize reads the data scope that this
            // call fills.
            await _signingDataScope.SetSubject(subjectId, from, to, null);

            _subjectId = subjectId;
            WidthInMM = widthInMM;

            // With an empty subject no grid is built, so SigningScheduleGrid keeps its earlier
            // value, which is null before any call.
            if (!subjectId.IsNullOrEmpty())
            {
                var grid = new SigningScheduleGrid
                {
                    GroupingStrategy = new SigningScheduleGroupingStrategy(),
                };
                grid.Initialize(_signingDataScope);
                SigningScheduleGrid = grid;
            }
            return this;
        }
    }
}
