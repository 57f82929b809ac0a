/*
 * Renders the given signing schedules as one horizontal row of 16-pixel icons, grouped by SignCode
 * in the order each code first appears, and renders nothing when Schedules is null or empty.
 * Schedules in the SignCode.Frei group are merged into counted icons: one icon per Cause, with a
 * count prefix such as "3x" when more than one schedule shares it, and the owner text when the
 * group holds a single schedule. Every schedule with any other code gets its own icon, and the
 * owner text is added only when its task token is marked deleted. All icons come from
 * IconsTd.Create with the schedule's Cause and SignCode.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SigningScheduleComponent : ComponentBase
{
    [Parameter] public SigningSchedule[] Schedules { get; set; } = [];

    protected override void OnInitialized()
    {
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Schedules != null && Schedules.Any())
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "flex justify-around  w-full");
            foreach (IGrouping<SignCode, SigningSchedule> sc in
                     from x in Schedules
                     group x by x.SignCode)
            {
                // Frei schedules are collapsed into counts rather than drawn one by one. The
                // sequence numbers 2 to 27 are fixed per source position, as Blazor's diffing
                // requires, and are reused on each loop pass.
                if (sc.Key == SignCode.Frei)
                {
                    int height = sc.Count();
                    // A lone Frei schedule shows its icon followed by its task token's owner,
                    // which is null when the schedule has no task token.
                    if (height == 1)
                    {
                        SigningSchedule signingSchedule = sc.First();
                        __builder.OpenElement(2, "div");
                        __builder.AddAttribute(3, "class", "flex flex-row");
                        __builder.OpenComponent<FluentIcon<Icon>>(4);
                        __builder.AddComponentParameter(5, "Value",
                            IconsTd.Create(signingSchedule.Cause, signingSchedule.SignCode, IconSize.Size16));
                        __builder.AddComponentParameter(6, "Class", "bg-white");
                        __builder.CloseComponent();
                        __builder.AddMarkupContent(7, "\r\n                        ");
                        __builder.OpenElement(8, "div");
                        __builder.AddAttribute(9, "class", "text-xs max-sm:hidden");
                        __builder.AddContent(10, signingSchedule.TaskToken?.Owner);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    else
                    {
                        IEnumerable<IGrouping<Cause, SigningSchedule>> ig =
                            from x in sc
                            group x by x.Cause;
                        // All schedules in the group share one Cause, so one icon stands for all
                        // of them. For example, three Frei schedules with the same Cause render
                        // "3x" followed by that icon.
                        if (ig.Count() == 1)
                        {
                            // Any member can supply the icon, because SignCode and Cause are the
                            // same across the group.
                            SigningSchedule signingSchedule = sc.First();
                            __builder.OpenElement(11, "div");
                            __builder.AddAttribute(12, "class", "flex flex-row");
                            __builder.OpenElement(13, "div");
                            __builder.AddAttribute(14, "class", "text-xs max-sm:hidden");
                            __builder.AddContent(15, $"{height}x");
                            __builder.CloseElement();
                            __builder.AddMarkupContent(16, "\r\n                            ");
                            __builder.OpenComponent<FluentIcon<Icon>>(17);
                            __builder.AddComponentParameter(18, "Value",
                                IconsTd.Create(signingSchedule.Cause, signingSchedule.SignCode, IconSize.Size16));
                            __builder.AddComponentParameter(19, "Class", "bg-white");
                            __builder.CloseComponent();
                            __builder.CloseElement();
                        }
                        else
                        {
                            // Mixed causes get one block per Cause. For example, causes A, A, B
                            // render "2x" with icon A, and then icon B with no count.
                            foreach (IGrouping<Cause, SigningSchedule> cg in ig)
                            {
                                __builder.OpenElement(20, "div");
                                __builder.AddAttribute(21, "class", "flex flex-row");
                                // A count of 1 is left out, so single schedules show only their
                                // icon.
                                if (cg.Count() > 1)
                                {
                                    __builder.OpenElement(22, "div");
                                    __builder.AddAttribute(23, "class", "text-xs max-sm:hidden");
                                    __builder.AddContent(24, $"{cg.Count()}x");
                                    __builder.CloseElement();
                                }

                                __builder.OpenComponent<FluentIcon<Icon>>(25);
                                __builder.AddComponentParameter(26, "Value",
                                    IconsTd.Create(cg.First().Cause, cg.First().SignCode, IconSize.Size16));
                                __builder.AddComponentParameter(27, "Class", "bg-white");
                                __builder.CloseComponent();
                                __builder.CloseElement();
                            }
                        }
                    }
                }
                else
                {
                    // Non-Frei schedules are not merged, so each one renders its own icon.
                    foreach (SigningSchedule signingSchedule in sc)
                    {
                        // A missing task token counts as not deleted, so that schedule gets only
                        // the bare icon in the else branch.
                        if (signingSchedule.TaskToken?.Deleted ?? false)
                        {
                            __builder.OpenElement(28, "div");
                            __builder.AddAttribute(29, "class", "flex flex-row");
                            __builder.OpenComponent<FluentIcon<Icon>>(30);
                            __builder.AddComponentParameter(31, "Value",
                                IconsTd.Create(signingSchedule.Cause, signingSchedule.SignCode, IconSize.Size16));
                            __builder.AddComponentParameter(32, "Class", "bg-white");
                            __builder.CloseComponent();
                            __builder.AddMarkupContent(33, "\r\n                            ");
                            __builder.OpenElement(34, "div");
                            __builder.AddAttribute(35, "class", "text-xs max-sm:hidden");
                            __builder.AddContent(36, signingSchedule.TaskToken?.Owner);
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                        else
                        {
                            __builder.OpenComponent<FluentIcon<Icon>>(37);
                            __builder.AddComponentParameter(38, "Value",
                                IconsTd.Create(signingSchedule.Cause, signingSchedule.SignCode, IconSize.Size16));
                            __builder.AddComponentParameter(39, "Class", "bg-white");
                            __builder.CloseComponent();
                        }
                    }
                }
            }

            // Closes the outer flex div that was opened before the grouping loop.
            __builder.CloseElement();
        }
    }
}
