using Telbezo.Data.Care.Signing;
using Telbezo.Common.Session;
using Telbezo.Data.Care;
using Telbezo.Infrastructure.Care.Documentation;
using System.Linq;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Telbezo.Common;

namespace Telbezo.Data.LVCode.HKP
{
    public class HausbesuchRatingService
    {
        private readonly SimpleLVRatingService _ratingService = new SimpleLVRatingService(new Keyword2LVMapper());

        /// <summary>
        /// "Leistungspunkte" counts as a home visit as well, besides any keyword starting with
        /// "Hausbesuch".
        /// </summary>
        public static bool IsHausbesuch(string keyword)
        {
            return !string.IsNullOrEmpty(keyword) && (keyword.StartsWith("Hausbesuch") || keyword.Equals("Leistungspunkte"));
        }

        public async Task<string> InitializeAsync(ITelbezoPrincipal principal, SigningMessageSetDone setDoneMsg, IEnumerable<IScheduleItem> all)
        {
            //filter so that after 'done' with Hausbesuch only tasks signed as done after are rated
            var doneAll = all.Where(x => x.SignCode == SignCode.Done).ToArray();
            // When a home visit is among the done items, only done task containers and set-done
            // messages are kept; otherwise every done item is.
            if (doneAll.Where(x => IsHausbesuch(x.Keyword)).Any())
            {
                //tasks after 'done' with HB or messages 
                all = all.Where(x => (x is FromStandardTasksMessageContainer sc && sc.SignCode == SignCode.Done)
                        || (x is OnDemandTaskMessageContainer od && od.SignCode == SignCode.Done)
                        || (x is SigningScheduleMessageContainer sm && sm.Message is SigningMessageSetDone && x.SignCode == SignCode.Done));//performed/done tasks and messages
            }
            else
            {
                all = doneAll;
            }

            var keyword = setDoneMsg.GetKeyword();
            // Non-visit keywords produce no code, but filtering above still runs first.
            if (!IsHausbesuch(keyword))
            {
                return string.Empty;
            }

            //last hausbesuch leistung in doneList
            var orderedList = all.OrderBy(x => x.Date).ToArray();
            // Trainees get medical codes stripped by HKPLogic.ApplyRules.
            var medLpEnabled = !principal.TdIsInRole("Auszubildend");
            //resolve from the last HB in this list. This is necessary because if messages are in between, this would result in a separate stack
            int lastHbIndex = Array.FindLastIndex(orderedList, x => IsHausbesuch(x.Keyword));
            // Without any home visit in the list, everything in it is rated.
            if (lastHbIndex >= 0)
            {
                //if HB is last in the list, its the current HB, so no need to rate, break here
                if (lastHbIndex >= orderedList.Length - 1)
                    return string.Empty;
                //resolve from the first entry after the HB, not the hb itself (LV rating handles the HB in a special way)
                orderedList = orderedList[(lastHbIndex + 1)..];
            }

            // Example: visit at index 2 of 5 rates only indices 3 and 4.
            string code = await _ratingService.ResolveAsync(orderedList);

            var instance = new HKPLogic.Instance();
            var logic = new HKPLogic(medLpEnabled);
            logic.ApplyCode(instance, code);

            // Each visit type forces its own visit code and at least one of 15 while keeping a
            // larger count the tasks produced.
            if (keyword == "Hausbesuch")
            {
                instance.H02 = true;
                instance.H15 = (instance.H15 == null || instance.H15 <= 0) ? 1 : instance.H15;

            }
            else if (keyword == "Hausbesuch mit bes. Wegzeit")
            {
                instance.H03 = true;
                instance.H15 = (instance.H15 == null || instance.H15 <= 0) ? 1 : instance.H15;
            }
            else if (keyword == "Hausbesuch mit geringer Wegzeit")
            {
                // Short travel is billed as 01 instead of 02/03, so both flags are cleared.
                instance.H01 = (instance.H01 == null || instance.H01 <= 0) ? 1 : instance.H01;
                instance.H02 = false;
                instance.H03 = false;
                instance.H15 = (instance.H15 == null || instance.H15 <= 0) ? 1 : instance.H15;

            }

            // GetCode reapplies the rules, so a visit code set here cannot coexist with a
            // conflicting one.
            return logic.GetCode(instance);
        }
    }
}
