/*
 * Shows the signed-in user's activity for the last two weeks as a table with one row per day,
 * newest first. Fill reads the user's subjectid claim and queries LvReportQuery for the range from
 * 14 days before today up to today. It then groups the results by calendar day, summing Lp and
 * counting distinct clients per day. Until Data holds rows, nothing is rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.LvReports;

namespace Telbezo.Server.Components
{
    public class UserLvReportComponent : ComponentBase
    {
        const string HeaderCellClass = "px-6 py-3 text-left text-xs font-medium text-gray-500 uppercase tracking-wider";

        [Inject] AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject] ICmdQryEngine cmdQryEngine { get; set; }
        (DateTime Date, int Lp, int Clients)[] Data { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await Fill();
        }


        async Task Fill()
        {
            var authstate = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            var user = authstate.User;
            // Takes the first claim of type subjectid.
            var subjectid = Uid.Parse(user.Claims
                .Where(x => x.Type == "subjectid")
                .Select(x => x.Value)
                .FirstOrDefault());

            var d = await cmdQryEngine.QueryEx(
                new LvReportQuery(
                    LocalDate.Today.AddDays(-14),
                    LocalDate.Today,
                    subjectid));

            // GroupBy keeps groups in order of first appearance, so the descending sort leaves the
            // days newest first. Example: on one day, entries (Lp 2, client A), (Lp 3, client A)
            // and (Lp 1, client B) give that day's row Lp 6 and Clients 2.
            Data =
                d.OrderByDescending(x => x.Date)
                 .GroupBy(x => x.Date.Date)
                 .Select(x => (
                    x.Key.ToDateTime().Date,
                    x.Select(y => y.Lp).Sum(),
                    x.Select(y => y.ClientId).Distinct().Count()
                 ))
                 .ToArray()
             ;
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Covers the time before Fill finishes as well as an empty result. No empty table is
            // drawn.
            if (Data is null || Data.Length == 0)
            {
                return;
            }

            // Uses three sequence numbers (sequence, +1, +2), which is why the calls below start
            // at 6, 10 and 14 and leave 9 and 13 for the spacing markup.
            void Cell(int sequence, string cssClass, object value)
            {
                __builder.OpenElement(sequence, "td");
                __builder.AddAttribute(sequence + 1, "class", cssClass);
                __builder.AddContent(sequence + 2, value);
                __builder.CloseElement();
            }

            __builder.OpenElement(0, "table");
            __builder.AddAttribute(1, "class", "table-auto divide-y divide-gray-200 border border-gray-200");
            __builder.AddMarkupContent(2,
                "<thead class=\"bg-gray-50\"><tr>"
                + "<th scope=\"col\" class=\"" + HeaderCellClass + "\">\r\n                    Datum\r\n                </th>\r\n                "
                + "<th scope=\"col\" class=\"" + HeaderCellClass + "\">\r\n                    Summe LP\r\n                </th>\r\n                "
                + "<th scope=\"col\" class=\"" + HeaderCellClass + "\">\r\n                    Anzahl KlientInnen\r\n                </th>"
                + "</tr></thead>\r\n        ");

            __builder.OpenElement(3, "tbody");
            __builder.AddAttribute(4, "class", "bg-white divide-y divide-gray-200");
            foreach (var row in Data)
            {
                __builder.OpenElement(5, "tr");
                // ddd writes the weekday abbreviation of the current culture before the date.
                Cell(6, "px-6 py-4 whitespace-nowrap text-sm font-medium text-gray-900", row.Date.ToString("ddd dd.MM.yyyy"));
                __builder.AddMarkupContent(9, "\r\n                    ");
                Cell(10, "px-6 py-4 whitespace-nowrap text-sm text-gray-500", row.Lp);
                __builder.AddMarkupContent(13, "\r\n                    ");
                Cell(14, "px-6 py-4 whitespace-nowrap text-sm text-gray-500", row.Clients);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
