/*
 * Shows one page of a subject text as an inline PNG image for an authorized user. During
 * initialization it uses the route's id, hash and page number to query the image bytes, then
 * renders them as a base64 data URL.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Common;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Server.Shared;
using System.Threading.Tasks;


namespace Telbezo.Server.Pages;

[Authorize]
[Layout(typeof(SubjectLayout))]
[Route("/imagest/{subjectTextId:guid}/{hash2:int}/{page:int}")]
public class ImageOfSubjectText : ComponentBase
{
    [Parameter] public Guid SubjectTextId { get; set; }
    [Parameter] public int Hash2 { get; set; }
    [Parameter] public int Page { get; set; }
    [Inject] private ICmdQryEngine cmdQryEngine { get; set; }

    public string ImageDataUrl { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // An empty id or a zero hash skips the query, leaving ImageDataUrl null so the img gets no
        // image data.
        if (SubjectTextId != Guid.Empty && Hash2 != 0)
        {
            var q = new GetSubjectTextImageQuery()
            {
                SubjectTextId = SubjectTextId.ToUidEx(),
                Hash2 = Hash2,
                Page = Page
            };
            var gsdr = await cmdQryEngine.QueryOneEx(q);
            if (gsdr?.Image != null)
            {
                // The bytes are embedded directly in the src, so no separate image request is
                // made; a null result or missing image leaves the URL null.
                ImageDataUrl = $"data:image/png;base64,{gsdr.Image.ToBase64()}";
            }
        }

        await base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "img");
        builder.AddAttribute(1, "src", ImageDataUrl);
        builder.CloseElement();
    }
}
