/*
 * Lays out each documentation package as a responsive grid row with one column on narrow screens
 * and three from the md breakpoint. The package's notes, if it has any, fill the first two columns
 * through RNoteComponent. Its tokens, if any, go to the third column through
 * SubjectDossierTokensComponent. A null Packages renders nothing; a package with neither notes nor
 * tokens still emits an empty grid div.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using Telbezo.Data.Care;
using Telbezo.Data.Scopes.Care;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class ClusteredPackageComponent : ComponentBase
{
    [Parameter] public IEnumerable<DocumentationListScopeEntriesPackage> Packages { get; set; } = Array.Empty<DocumentationListScopeEntriesPackage>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Packages == null)
        {
            return;
        }

        foreach (var package in Packages)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "grid grid-cols-1 md:grid-cols-3");

            // The same null argument is passed to HasRNotes and GetRNotes, so the check and the
            // listing ask the package the same question.
            if (package.HasRNotes(null))
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "w-full md:col-span-2");
                foreach (var note in package.GetRNotes(null))
                {
                    builder.OpenComponent<RNoteComponent>(4);
                    builder.AddComponentParameter(5, "RNote", note.RNote);
                    builder.AddComponentParameter(6, "IsPinned", note.IsPinned);
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }

            if (package.HasTokens(null))
            {
                // SubjectDossierTokensComponent takes an array of token sets, so this package's
                // single set is wrapped in a one-element array.
                IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>>[] tokens = [package.GetTokens(null)];
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "md:col-start-3");
                builder.OpenComponent<SubjectDossierTokensComponent>(9);
                builder.AddComponentParameter(10, "Tokens", tokens);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
