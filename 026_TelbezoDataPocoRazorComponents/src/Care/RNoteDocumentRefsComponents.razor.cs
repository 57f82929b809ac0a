/*
 * Renders a wrapping row of clickable thumbnail images, one per page of each document reference on
 * the note, with PDFs giving up to five pages and any other kind giving one. Each image carries
 * the note id, the reference's hash and the page both as data attributes for the "ViewDocs"
 * command and in the query of its stimages source URL.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;
using Telbezo.Data.Documents;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class RNoteDocumentRefsComponents : ComponentBase
{
	[Parameter]
	[EditorRequired]
	public RNote RNote { get; set; }

	private static int[] GetPages(DocumentRef docRef)
	{
		// A 12-page PDF gives pages 1 to 5 and a 3-page PDF gives 1 to 3, while a PDF reporting 0
		// pages gives an empty array and so no image.
		return docRef.DescriptionCase != DocumentRef.DescriptionOneofCase.PdfDescription ? [1] : [.. Enumerable.Range(1, System.Math.Min(5, docRef.PdfDescription.Pages))];
	}

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		// A null note, or one without references, renders nothing at all, not even the wrapping
		// div.
		if(RNote?.HasDocumentRefs() ?? false) {
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "flex flex-wrap items-start");
		// References with equal Sort values are ordered by dictionary key, so the image order
		// stays fixed between renders.
		foreach(var docRef in RNote.DocumentReferences.OrderBy(x=>x.Value.Sort).ThenBy(x=>x.Key)) {
			var pages = GetPages(docRef.Value);
			foreach(var page in pages) {
			var hash = docRef.Value.GetUniqueHashCode();
			var small = docRef.Value.Size == DocumentSize.Small;
			__builder.OpenElement(2, "img");
			// Small documents are capped at 32rem high and request size=1, while all others get a
			// fixed 8rem height and request size=3.
			__builder.AddAttribute(3, "class", "m-1 " + (small ? "max-h-[32rem]" : "h-[8rem]")+" object-contain cursor-pointer");
			__builder.AddAttribute(4, "data-commandid", "ViewDocs");
			__builder.AddAttribute(5, "data-subjecttextid", RNote.Id.ToGuidString());
			__builder.AddAttribute(6, "data-hash2", hash);
			__builder.AddAttribute(7, "data-page", page);
			__builder.AddAttribute(8, "src", $"./stimages/{RNote.Id.ToGuidString()}?hash2={hash}&page={page}&size={(small ? 1 : 3)}");
			__builder.CloseElement();
			}
		}
		__builder.CloseElement();
		}
	}
}
