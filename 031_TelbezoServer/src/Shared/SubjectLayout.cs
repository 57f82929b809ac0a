using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Poco.RazorComponents;

namespace Telbezo.Server.Shared;

/// <summary>
/// Layout of a subject's pages: the subject header (doku, master data, plan, pinned, dossier), the
/// subject's name and badge, then the page.
/// </summary>
public class SubjectLayout : SubjectLayoutBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container mx-auto px-3 py-1");
        builder.OpenComponent<SubjectHeader>(2);
        builder.AddComponentParameter(3, nameof(SubjectHeader.SubjectId), SubjectId);
        builder.CloseComponent();
        SubjectName.Build(builder, 4, Name, Badge);
        builder.OpenElement(5, "main");
        builder.AddContent(6, Body);
        builder.CloseElement();
        builder.CloseElement();
    }
}

/// <summary>
/// Layout of a subject's setting pages: only the subject's name and badge above the page.
/// </summary>
public class SubjectSettingsLayout : SubjectLayoutBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container mx-auto px-3 py-1");
        SubjectName.Build(builder, 2, Name, Badge);
        builder.OpenElement(3, "main");
        builder.AddContent(4, Body);
        builder.CloseElement();
        builder.CloseElement();
    }
}

internal static class SubjectName
{
    public static void Build(RenderTreeBuilder builder, int sequence, string? name, string? badge)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex my-1");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "mx-1 text-xl");
        builder.AddContent(4, name);
        builder.CloseElement();
        builder.OpenComponent<BagesComponent>(5);
        builder.AddComponentParameter(6, nameof(BagesComponent.BadgeText), badge);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
