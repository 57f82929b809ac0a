/*
 * Engagement screen limited to the logged-in user. Configure restricts the subjects to the user,
 * hides the date strip and switches the settings to the personal key, which reloads stored values.
 * It also fixes the group to the user's own subjects. Print starts from the tour query built from
 * database settings, overrides it with the screen's range and options, adds the user's subject id
 * and opens the result.
 */
using System;
using System.Threading.Tasks;
using Google.Protobuf.Collections;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Module.Care.Settings;
using Telbezo.Common;
using Telbezo.Data.Settings;
using Telbezo.Common.Session;

namespace Telbezo.Module.Care.Engagements
{
    public class MyEngagementsViewModel : EngagementsBaseViewModel
    {
        private readonly IAuthenticationContext _authenticationContext;
        public MyEngagementsViewModel(SubjectsOfEngagementsViewModel subjectsOfEngagementsViewModel, SubjectEngagementsViewTourStrategy viewTour2Strategy, DbSettingsProvider settingsProvider, ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext)
            : base(subjectsOfEngagementsViewModel, viewTour2Strategy, settingsProvider, cmdQryEngine)
        {
            // OrderedEngagementsViewModel sets this to true.
            _saveSettingChanges = false;
            _authenticationContext = authenticationContext;
        }

        protected override void Configure(SubjectsOfEngagementsViewModel subjectsOfEngagementsViewModel)
        {
            // The settings cast below assumes the Settings object is an
            // EngagementsSettingsViewModel. Assigning its SettingsName triggers a reload under the
            // personal key.
            subjectsOfEngagementsViewModel.JustMe = true;
            subjectsOfEngagementsViewModel.Engagements.ShowDates = false;
            ((EngagementsSettingsViewModel)subjectsOfEngagementsViewModel.Engagements.Settings).SettingsName = EngagementsSettingsViewModelSettings.MySettingsKey;
            subjectsOfEngagementsViewModel.Engagements.Settings.CanSelectGroupId = true;
            subjectsOfEngagementsViewModel.Engagements.Settings.SelectedGroupId = EngagementsSettingsViewModelBase.MySubjectsGroupId;
        }

        public async Task Print()
        {
            var dateFrom = SubjectsOfEngagementsViewModel.Engagements.Settings.DateFrom.ToLocalDateEx();
            var days = SubjectsOfEngagementsViewModel.Engagements.Settings.Days;

            var principal = await _authenticationContext?.GetPrincipal();
            // The query starts from database-stored settings, and the lines below overwrite the
            // range and display options.
            var query = await _viewTourStrategy.CreateQueryWithDbSettings();

            query.Query.From = dateFrom;
            // The range includes both ends: a DateFrom of Monday with Days set to 7 ends on
            // Sunday.
            query.Query.To = dateFrom.AddDays(days - 1);
            query.Query.WithNotes = true;
			query.Query.WithSpans = SubjectsOfEngagementsViewModel.Engagements.Settings.ShowSpans;
            query.Query.WithAddress = ShowAddress;
            query.Query.WithCity = ShowCity;
            query.Query.WithPhone = ShowPhone;
            
            query.Settings.AsList = AsList;
            query.Settings.PageFormat = PageFormat;
            query.Settings.SpaceBetweenSubjects = SpaceBetweenSubjects;
            
            // Only the logged-in user's subject is added to the query.
            query.Query.SubjectIds.Add(principal?.GetSubjectId());

            await _viewTourStrategy?.View(query);
        }
    }
}
