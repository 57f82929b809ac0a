/*
 * Renders a signing screen from a SignStrategy's EditViewModel: a grid of open entries
 * (EntriesToDo), followed by a greyed grid of signed entries (EntriesDone). The type of each
 * entry's Container picks what is drawn: a dedicated sub-component, catalog buttons that open
 * modal dialogs, nothing, or a plain fallback line. The first time parameters arrive with a
 * non-null SignStrategy, the component subscribes to change events on both collections. These
 * events make it re-render through InvokeAsync, so the screen follows the view model without a new
 * parameter set. BuildRenderTree dereferences SignStrategy, so it must already be set at the first
 * render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;
using System.Collections.Specialized;
using Telbezo.Data.Care;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Module.Care;

namespace Telbezo.Server.Components.Signing
{
    public class SignComponent : ComponentBase
    {
        [Parameter] public SignStrategy SignStrategy { get; set; }
        [Parameter] public SignCode SignCode { get; set; }

        [Inject] IDialogService DialogService { get; set; } = default!;

        /// <summary>
        /// Keeps the collection handlers from being attached again on every parameter update. It is
        /// set only once a non-null strategy has arrived, so a first pass with null can still
        /// subscribe later. The handlers stay on the collections of that first strategy.
        /// </summary>
        bool _isInitialized = false;

        protected override void OnParametersSet()
        {
            if (!_isInitialized)
            {
                if (SignStrategy is { })
                {
                    _isInitialized = true;
                    // Only collections that raise change notifications are watched; others refresh
                    // only when the parent re-renders.
                    if (SignStrategy.EditViewModel.EntriesDone is INotifyCollectionChanged entriesDone)
                    {
                        entriesDone.CollectionChanged += CollectionChanged;
                    }
                    if (SignStrategy.EditViewModel.EntriesToDo is INotifyCollectionChanged entriesToDo)
                    {
                        entriesToDo.CollectionChanged += CollectionChanged;
                    }
                }
            }

            base.OnParametersSet();
        }

        void CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // InvokeAsync runs StateHasChanged on the component's dispatcher, whatever thread
            // raised the collection event.
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Opens the planning dialog with the whole strategy as its content. Only the cancel button
        /// is offered, because the primary action is empty and disabled. The task completes when
        /// the dialog closes, and its result is discarded.
        /// </summary>
        async Task ShowPlan()
        {
            var parameters = new DialogParameters()
            {
                Title = "Planung",
                PrimaryAction = "", PrimaryActionEnabled = false,
                SecondaryAction = "Abbruch", SecondaryActionEnabled = true,
                TrapFocus = true,
                Modal = true,
                PreventScroll = true,
            };

            IDialogReference dialog = await DialogService.ShowDialogAsync<PlanTasksTextDialogComponent>(SignStrategy, parameters);
            await dialog.Result;
        }

        /// <summary>
        /// Same modal setup as ShowPlan, but it opens the catalog dialog for the given catalog
        /// container.
        /// </summary>
        async Task ShowStandards(FromStandardTasksMessageContainer container)
        {
            var parameters = new DialogParameters()
            {
                Title = "Maßnahmenkatalog",
                PrimaryAction = "", PrimaryActionEnabled = false,
                SecondaryAction = "Abbruch", SecondaryActionEnabled = true,
                TrapFocus = true,
                Modal = true,
                PreventScroll = true,
            };

            IDialogReference dialog = await DialogService.ShowDialogAsync<StandardTasksDialogComponent>(container, parameters);
            await dialog.Result;
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "grid grid-cols-[32px_minmax(100px,1fr)_32px]");
            // Each open entry may start with a group heading, which spans all three grid columns
            // (32px, flexible, 32px).
            foreach (DocumentationEntry entry in SignStrategy.EditViewModel.EntriesToDo)
            {
                if (!string.IsNullOrEmpty(entry.Group))
                {
                    __builder.OpenElement(2, "div");
                    __builder.AddAttribute(3, "class", "col-span-full font-light");
                    __builder.AddContent(4, entry.Group);
                    __builder.CloseElement();
                }

                switch (entry.Container)
                {
                    case SigningScheduleMessageContainer schedule:
                        // Only DocumentationEntry2 carries a Count; for any other entry Info is
                        // null.
                        var info = (entry as DocumentationEntry2)?.Count;
                        __builder.OpenComponent<SigningScheduleMessageContainerComponent>(5);
                        __builder.AddComponentParameter(6, "Container", schedule);
                        __builder.AddComponentParameter(7, "Info", info);
                        __builder.AddComponentParameter(8, "SignStrategy", SignStrategy);
                        __builder.AddComponentParameter(9, "SignCode", SignCode);
                        __builder.CloseComponent();
                        break;

                    case OnDemandTaskMessageContainer onDemand:
                        __builder.OpenComponent<OnDemandTaskMessageContainerComponent>(10);
                        __builder.AddComponentParameter(11, "Container", onDemand);
                        __builder.AddComponentParameter(12, "SignStrategy", SignStrategy);
                        __builder.CloseComponent();
                        break;

                    // Fills one grid row with three items: icon, button bar and an empty trailing
                    // div.
                    case FromStandardTasksMessageContainer standards:
                        __builder.OpenComponent<FluentIcon<Icon>>(13);
                        __builder.AddComponentParameter(14, "Value", IconsTd.Create(Cause.Standard, default(SignCode), IconSize.Size24));
                        __builder.CloseComponent();
                        __builder.AddMarkupContent(15, "\r\n                    ");
                        __builder.OpenElement(16, "div");
                        __builder.AddAttribute(17, "class", "flex flex-row items-center bg-gray-100");
                        __builder.AddMarkupContent(18, "<div>zusätzlich aus:</div>\r\n                        ");
                        __builder.OpenComponent<FluentButton>(19);
                        __builder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPlan));
                        __builder.AddComponentParameter(21, "Class", "mx-1");
                        __builder.AddAttribute(22, "ChildContent", (RenderFragment)(__builder2 =>
                        {
                            __builder2.AddMarkupContent(23, "\r\n                            Planung\r\n                        ");
                        }));
                        __builder.CloseComponent();
                        __builder.AddMarkupContent(24, "\r\n                        ");
                        __builder.OpenComponent<FluentButton>(25);
                        // Each iteration's pattern variable is captured, so each Katalog button
                        // opens its own entry's container.
                        __builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowStandards(standards)));
                        __builder.AddAttribute(27, "ChildContent", (RenderFragment)(__builder2 =>
                        {
                            __builder2.AddMarkupContent(28, "\r\n                            Katalog\r\n                        ");
                        }));
                        __builder.CloseComponent();
                        __builder.CloseElement();
                        __builder.AddMarkupContent(29, "\r\n                    <div class=\"flex flex-cols\"></div>");
                        break;

                    // Sidebar toggle entries take no place in the grid.
                    case ToggleSideBarMessageContainer:
                        break;

                    default:
                        // Fallback for any other container type: shows its Keyword and runtime
                        // type name.
                        __builder.OpenElement(30, "p");
                        __builder.AddContent(31, entry.Container.Keyword);
                        __builder.AddMarkupContent(32, "\r\n\r\n                        ");
                        __builder.AddContent(33, entry.Container.GetType().Name);
                        __builder.CloseElement();
                        break;
                }
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(34, "\r\n\r\n");
            __builder.AddMarkupContent(35, "<p class=\"font-light\">Abgezeichnet</p>\r\n\r\n");

            __builder.OpenElement(36, "div");
            __builder.AddAttribute(37, "class", "grid grid-cols-[32px_minmax(100px,1fr)_32px] font-light bg-gray-200");
            // Signed entries get no group headings; schedule entries are rendered without Info or
            // SignCode.
            foreach (DocumentationEntry entry in SignStrategy.EditViewModel.EntriesDone)
            {
                if (entry.Container is SigningScheduleMessageContainer schedule)
                {
                    __builder.OpenComponent<SigningScheduleMessageContainerComponent>(38);
                    __builder.AddComponentParameter(39, "Container", schedule);
                    __builder.AddComponentParameter(40, "SignStrategy", SignStrategy);
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenElement(41, "p");
                    __builder.AddContent(42, entry.Container.Keyword);
                    __builder.AddMarkupContent(43, "\r\n\r\n                        ");
                    __builder.AddContent(44, entry.Container.GetType().Name);
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
        }
    }
}
