/*
 * Static helpers that each open a FluentOption<TOption> component at the caller's sequence number,
 * add each parameter under the sequence number passed beside it, set a key only when one is given,
 * and close the component; the caller picks TOption through the generic call.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;

// The generic-type helpers the Razor compiler writes beside a component; LoginsComponent's
// compiled render code calls them to render its FluentOption<string> items.
namespace __Blazor.Telbezo.Identity.IdSrv.Bravizo.LoginsComponent
{
    internal static class TypeInference
    {
        public static void CreateFluentOption_0<TOption>(RenderTreeBuilder __builder, int seq, object? __key, int __seq0, string __arg0, int __seq1, bool __arg1)
        {
            __builder.OpenComponent<FluentOption<TOption>>(seq);
            __builder.AddComponentParameter(__seq0, nameof(FluentOption<TOption>.Value), __arg0);
            __builder.AddComponentParameter(__seq1, nameof(FluentOption<TOption>.Selected), __arg1);
            // A null key leaves the option unkeyed, so Blazor's diff matches it to the previous
            // render by its position.
            if (__key is not null) __builder.SetKey(__key);
            __builder.CloseComponent();
        }

        public static void CreateFluentOption_1<TOption>(RenderTreeBuilder __builder, int seq, object? __key, int __seq0, string __arg0, int __seq1, string __arg1, int __seq2, string __arg2, int __seq3, RenderFragment __arg3)
        {
            __builder.OpenComponent<FluentOption<TOption>>(seq);
            // The click handler goes in under the literal name onclick as a string value, unlike
            // the parameters below, which are named with nameof.
            __builder.AddComponentParameter(__seq0, "onclick", __arg0);
            __builder.AddComponentParameter(__seq1, nameof(FluentOption<TOption>.Class), __arg1);
            __builder.AddComponentParameter(__seq2, nameof(FluentOption<TOption>.Value), __arg2);
            __builder.AddComponentParameter(__seq3, nameof(FluentOption<TOption>.ChildContent), __arg3);
            if (__key is not null) __builder.SetKey(__key);
            __builder.CloseComponent();
        }
    }
}
