/*
 * Edit view model for the signing strategy component, built on DocumentationEditViewModel. It
 * fills its containers before the base initialization runs. ChangeList moves a schedule message
 * container's entry from the list that now holds it to the list it now belongs to.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Common.Interval;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Microsoft.AspNetCore.Components;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Server.Components.Signing
{
    public class SignStrategyComponentEditViewModel : DocumentationEditViewModel
    {
        /// <summary>
        /// All injected services are forwarded to the base, and the sixth base argument is passed
        /// as null.
        /// </summary>
        public SignStrategyComponentEditViewModel(IEnumerable<IDocumentationMessageInitializer> signingMessageInitializer, IEnumerable<IDocumentationMessageCleaner> signingMessageCleaner, StandardTasksSearchStrategy standardTasksSearchStrategy, ICmdQryEngine standardQryEngine, IInformationProviderFactory informationProviderFactory, IAuthenticationContext authenticationContext, IDataCollectorFactory dataCollectorFactory, ITimingContextProvider timingContextProvider, ISystemClock systemClock) : base(signingMessageInitializer, signingMessageCleaner, standardTasksSearchStrategy, standardQryEngine, informationProviderFactory, null, authenticationContext, dataCollectorFactory, timingContextProvider, systemClock)
        {
            // Sets the inherited _changeList flag to false right after base construction.
            _changeList = false;
        }

        protected override Task OnInitialize(Uid subjectId, LocalDate date, IEnumerable<SigningSchedule> schedules, IEnumerable<PTask> ptasks)
        {
            // FillContainers runs synchronously before base.OnInitialize is called, so the
            // containers already exist when the base initialization starts.
            FillContainers();

            return base.OnInitialize(subjectId, date, schedules, ptasks);
        }

        public void ChangeList(SigningScheduleMessageContainer container)
        {
            // GetEntry returns both the entry and the list that holds it now, and GetList picks
            // the list the container should be in.
            var (entry, originalList) = GetEntry(container);
            var targetList = GetList(container);

            // Nothing moves when there is no target list or the entry is already in it; otherwise
            // the entry is removed from its old list and added again through AddContainer with
            // false.
            if (targetList != null && originalList != targetList)
            {
                originalList.Remove(entry);
                AddContainer(entry.Container, false);
            }
        }
    }
}
