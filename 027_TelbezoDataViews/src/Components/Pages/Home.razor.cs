/*
 * Landing page that loads one signing subject for a date window taken from the Diff and tvr query
 * values, then renders its plan. OnInitializedAsync builds a list of DateRanges, merges them into
 * one span and asks the signing-subject repository for the subject with the Absences, RNotes,
 * PTasks and Tokens flags set. The result lands in signingSubject, which gates the plan part of
 * the render. Rendering always emits the hidden antiforgery input and the title. The plan is
 * wrapped in a cascading DisableField2 flag and a CanExecuteComponent that receives AlwaysFalse.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Views.Components.Layout;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Care;

namespace Telbezo.Data.Views.Components.Pages
{
    [Authorize]
    [Route("/")]
    [Layout(typeof(CanExecuteLayout))]
    public class Home : ComponentBase
    {
        /// <summary>
        /// Stays null until the repository call returns a subject; while it is null,
        /// BuildRenderTree skips both the plan and the script tag.
        /// </summary>
        private SigningSubject? signingSubject;

        /// <summary>
        /// Fixed subject id, so every request to this page loads the same subject regardless of the
        /// query.
        /// </summary>
        private Guid subjectId = Guid.Parse("3B03BA2E-2CDF-400A-A9CE-569BE48F0123");

        DateTime date = DateTime.Today;

        DateRange[] Ranges = Array.Empty<DateRange>();

        [SupplyParameterFromQuery(Name = "tvr")]
        public string TaskViewRange { get; set; } = string.Empty;

        /// <summary>
        /// Day offset from today; when absent from the query it is 0, so the window starts today.
        /// </summary>
        [SupplyParameterFromQuery]
        public int Diff { get; set; }

        [Inject]
        public ITimingContextProvider? TimingContextProvider { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var tokens = contextAccessor?.HttpContext != null
                ? antiforgery?.GetAndStoreTokens(contextAccessor.HttpContext)
                : null;

            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "name", tokens?.FormFieldName);
            builder.AddAttribute(2, "type", "text");
            builder.AddAttribute(3, "value", tokens?.RequestToken);
            builder.AddAttribute(4, "hidden");
            builder.CloseElement();
            builder.AddMarkupContent(5, "\r\n\r\n");

            builder.OpenComponent<PageTitle>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(8, "Telbezo");
            }));
            builder.CloseComponent();

            if (signingSubject != null)
            {
                // The bool cascades under the name DisableField2, so descendants declaring a
                // cascading parameter with that name receive true.
                builder.OpenComponent<CascadingValue<bool>>(9);
                builder.AddComponentParameter(10, "Name", "DisableField2");
                builder.AddComponentParameter(11, "Value", true);
                builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(cascadeBuilder =>
                {
                    cascadeBuilder.OpenComponent<CanExecuteComponent>(13);
                    cascadeBuilder.AddComponentParameter(14, "CanExecute", CanExecuteContainer.AlwaysFalse);
                    cascadeBuilder.AddAttribute(15, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.OpenComponent<SubjectPlanComponent>(16);
                        childBuilder.AddComponentParameter(17, "SubjectId", (Guid?)subjectId);
                        childBuilder.CloseComponent();
                    }));
                    cascadeBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                builder.AddMarkupContent(18, "<script src=\"lib/htmx.min.js\" defer></script>");
            }
        }

        protected override async Task OnInitializedAsync()
        {
            date = DateTime.Today.AddDays(Diff);


            var tctx = TimingContextProvider != null ? await TimingContextProvider.Get() : TimingContext.Default;
            tctx = TimingContext.Default;

            // GetRanges receives the offset and the raw tvr string; an empty tvr is passed through
            // as is.
            Ranges = tctx.GetRanges(Diff, TaskViewRange).ToArray();
            if (Ranges.Length == 0)
            {
                // Fallback when no ranges come back: one range starting at today plus Diff days,
                // paired with a TimeSpan of one day minus one minute (23:59). With Diff = 3 it
                // starts at midnight three days from today.
                Ranges = [new DateRange(DateTime.Today.AddDays(Diff),
                        TimeSpan.FromDays(1).Subtract(TimeSpan.FromMinutes(1)))];
            }
            // The query window runs from the first range's Date to the last range's To, so it
            // relies on the ranges being in order. With the fallback, both ends come from the
            // single range.
            var range = new DateRange(Ranges.First().Date, Ranges.Last().To);

            // The id is converted with ToUidEx for the repository, and the fill callback switches
            // on the extra data to load alongside the subject.
            var s = await ssr.GetAsync(subjectId.ToUidEx(), range, fill => {
                fill.Absences = true;
                fill.RNotes = true;
                fill.PTasks = true;
                fill.Tokens = true;
            });

            // Assigned after the awaits complete, so the render that follows initialization is the
            // first to include the plan.
            signingSubject=s;
        }

        /// <summary>
        /// antiforgery impl. attributes and dependency injection
        /// wie im blazor-book:
        /// https://github.com/dotnet/blazor-samples/blob/d5788f30e33c7503ed30a09aab91cade47d17786/8.0/BlazorWebAppOidc/BlazorWebAppOidc/Client/Pages/ExternalAuthenticationInjection.razor#L76
        /// https://github.com/dotnet/aspnetcore/blob/2bdb4a6d05c6064f41d1dad8d0d1d6c7a1aa2779/src/Mvc/Mvc.ViewFeatures/src/AntiforgeryApplicationModelConvention.cs#L116-L120
        /// </summary>
        [Inject]
        IAntiforgery? antiforgery { get; set; }

        [Inject]
        IHttpContextAccessor? contextAccessor { get; set; }

        [Inject]
        ISigningSubjectRepository ssr { get; set; }
    }
}
