using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging.Abstractions;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Telbezo.Common.Services;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Documents;
using Telbezo.Data.Forms.Wunde;
using Telbezo.Data.Scopes;
using Telbezo.Server.Components;
using Telbezo.Server.Controllers;

namespace Telbezo.Tests;

/// <summary>
/// The forms and documents of the api2 stand-in (demo tenant), hosted as Api2Tests hosts it.
/// </summary>
public class Api2FormsDocumentsTests
{
    private static readonly Uid Client = Uid.Parse("7e1a0000-0000-4000-8000-0000000000c1");
    private static readonly Uid Reason = Uid.Parse("7e1a0000-0000-4000-8ab1-00000000a001");
    private static readonly Uid WoundNote = Uid.Parse("7e1a0000-0000-4000-8000-0000000000d1");

    /// <summary>
    /// The demo wound note's form, as the plan reason's forms (PlanReasonsFormStrategy, 027
    /// PlanReasonForms) and as the client's wounds (WundenViewModel, 027 wounds) find it.
    /// </summary>
    [Fact]
    public async Task The_forms_of_the_stored_notes_are_found_by_reason_and_by_form_type()
    {
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;

        var container = await new PlanReasonsFormStrategy(client).Resolve(Reason);
        Assert.IsType<WundbeschreibungenViewModel>(Assert.Single(container.FormVMs));
        Assert.Equal(WoundNote, Assert.Single(container.FormReferences).SubjectTextId);

        var wounds = new WundenViewModel(client);
        await wounds.SetSubjectId(Client);
        Assert.Equal("Dekubitus, Sakrum", Assert.Single(wounds.Entries).Name);
    }

    /// <summary>
    /// A photo posted to 031's upload (RNoteEditComponent.UploadFile, in parts of 512 KB) and
    /// referred to by a stored report note comes back through 031's StImagesController scaled to the
    /// asked size.
    /// </summary>
    [Fact]
    public async Task A_photo_of_a_report_note_is_uploaded_in_parts_and_shown_scaled()
    {
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;
        using var photo = new MemoryStream();
        using (var image = new Image<Rgb24>(1200, 900))
        {
            image.ProcessPixelRows(rows =>
            {
                for (var y = 0; y < rows.Height; y++) Random.Shared.NextBytes(System.Runtime.InteropServices.MemoryMarshal.AsBytes(rows.GetRowSpan(y)));
            });
            await image.SaveAsPngAsync(photo);
        }
        Assert.True(photo.Length > 0x80000);

        var request = new DefaultHttpContext().Request;
        request.ContentType = "multipart/form-data; boundary=x";
        photo.Position = 0;
        request.Form = new FormCollection(new() { ["subjectid"] = Client.ToGuidString() },
            new FormFileCollection { new FormFile(photo, 0, photo.Length, "file", "wunde.png") });
        var documentId = await RNoteEditComponent.UploadFile(client, new EventAggregator(), request, NullLogger<RNoteEditComponent>.Instance);

        var note = new RNote { Id = Uid.NewGuid(), SubjectId = Client, From = LocalDate.Today, To = LocalDate.Today, Keyword = "Foto", DocumentReferencesCount = 1 };
        var docRef = new DocumentRef { DocumentId = Uid.Parse(documentId), Sort = 100 };
        note.DocumentReferences.Add("1", docRef);
        Assert.True((await client.UpdateData(note)).IsSuccess);

        var result = await new StImagesController(client, NullLogger<StImagesController>.Instance)
            .Get(note.Id.ToGuid(), docRef.GetUniqueHashCode(), 1, DocumentSize.Small);
        var file = Assert.IsType<FileContentResult>(result);
        Assert.Equal("image/jpeg", file.ContentType);
        var info = Image.Identify(file.FileContents);
        Assert.Equal((400, 300), (info.Width, info.Height));
    }

}
