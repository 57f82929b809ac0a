/*
 * Engagement screen for all subjects, with two PDF exports. Configure wires the notes button to
 * the subjects view model when notes are enabled. Print sends the subjects that have a context in
 * the shown period together with the current date range and display options.
 * PrintWithoutEngagement sends only engaged entries on task days that have no linked subject, as
 * explicit SubjectEngagements without a date range.
 */
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Settings;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Infrastructure.Care.Engagements;

namespace Telbezo.Module.Care.Engagements
{
    public class OrderedEngagementsViewModel : EngagementsBaseViewModel
    {
        public OrderedEngagementsViewModel(SubjectsOfEngagementsViewModel subjectsOfEngagementsViewModel, SubjectEngagementsViewTourStrategy viewTour2Strategy, DbSettingsProvider settingsProvider, ICmdQryEngine cmdQryEngine) 
            : base(subjectsOfEngagementsViewModel, viewTour2Strategy, settingsProvider, cmdQryEngine)
        {
            // Setting changes on this screen are saved, unlike on MyEngagementsViewModel.
            _saveSettingChanges = true;
        }

        protected override void Configure(SubjectsOfEngagementsViewModel subjectsOfEngagementsViewModel)
        {
            // When notes are disabled, ShowNotesFunc stays unset, so ShowNotes does nothing.
            if (subjectsOfEngagementsViewModel.Engagements.AreNotesEnabled)
            {
                subjectsOfEngagementsViewModel.Engagements.ShowNotesFunc = () => subjectsOfEngagementsViewModel.ShowNotes();
            }
        }

        public async Task Print()
        {
	        // The settings panel is closed before printing starts.
	        IsSettingsVisible = false;
	        
	        // Subjects come from AllEngagements, not Entries. Only engagements with a non-zero
	        // ContextId count, and each subject is listed once.
	        var subjectIds = SubjectsOfEngagementsViewModel.Engagements.AllEngagements.Where(x => x.ContextId != 0).Select(x => x.SubjectId).Distinct().ToArray();

            var dateFrom = SubjectsOfEngagementsViewModel.Engagements.Settings.DateFrom.ToLocalDateEx();
			var days = SubjectsOfEngagementsViewModel.Engagements.Settings.Days;
			var showSpans = SubjectsOfEngagementsViewModel.Engagements.Settings.ShowSpans;

			// DateFrom on the 1st with Days set to 14 gives a range ending on the 14th. Notes are
			// included unless PrintWithoutNotes is set, and birthday info is always requested.
			var query = new GetSubjectEngagementPdfQuery { Query = new GetSubjectEngagementScopeQuery {From = dateFrom, To = dateFrom.AddDays(days - 1), WithNotes = !PrintWithoutNotes, WithAddress = ShowAddress, WithCity = ShowCity, WithPhone = ShowPhone, WithSpans = showSpans, WithBirthdayInfo = true }, Settings = new GetSubjectEngagementPdfQuerySettings {SpaceBetweenSubjects = SpaceBetweenSubjects, PageFormat = PageFormat, AsList = AsList, NewPagePerSubject = PagePerSubject}};
			query.Query.SubjectIds.AddRange(subjectIds);
	        await _viewTourStrategy.View(query);
        }

        /// <summary>
        /// Print engagement with no enganging information.
        /// </summary>
        public async Task PrintWithoutEngagement()
        {
	        IsSettingsVisible = false;

	        // One item with two unlinked engaged entries yields two SubjectEngagements, both with
	        // the item's date and subject.
	        var subjectEngagements = SubjectsOfEngagementsViewModel.Engagements.Entries.SelectMany(x => x.Items)   // All engagement items
														.Where(x => x.HasTask && !x.IsAbsent)                   // That have tasks and not absent
														.SelectMany(x => x.Engaged)                             // Get engaged (snapshot)
														.Where(x => x.SubjectId == (Telbezo.Data.Uid)null)              // Engaged without relation
														.Select(x => new SubjectEngagement                      // Map answer to a SubjectEngagement which is all the query wants
		                                                    {
			                                                    Date = x.Item.Date.ToLocalDateEx(),
			                                                    EngagedAtSubjectId = x.Item.Entry.SubjectId,
			                                                    Note = x.Info
		                                                    }
	                                                    )
	                                                    .ToArray();

	        // No date range or subject ids are set, so the content comes only from
	        // SubjectEngagements. Spans are not requested, and subjects never get separate pages.
	        var query = new GetSubjectEngagementPdfQuery { Query = new GetSubjectEngagementScopeQuery { WithNotes = !PrintWithoutNotes, WithAddress = ShowAddress, WithCity = ShowCity, WithPhone = ShowPhone, WithBirthdayInfo = true }, Settings = new GetSubjectEngagementPdfQuerySettings { SpaceBetweenSubjects = SpaceBetweenSubjects, NewPagePerSubject = false, AsList = AsList, PageFormat = PageFormat} };
	        query.Query.SubjectEngagements.AddRange(subjectEngagements);
	        await _viewTourStrategy?.View(query);
        }
    }
}
