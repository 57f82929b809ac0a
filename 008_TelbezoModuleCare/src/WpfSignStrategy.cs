/*
 * Shows the signing editor from SignStrategy in an OK/Cancel dialog for one client and day, and
 * commits only when the user confirms. Sign runs Prepare, looks up the client's name for the
 * dialog title, shows the dialog, and then calls Commit on Ok.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Services;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.Dialog;
namespace Telbezo.Module.Care;

public class WpfSignStrategy : SignStrategy
{
    private readonly IDialogManager _dialogManager;
    private readonly IInformationProvider<string, Uid> _subjectNameProvider;

    public WpfSignStrategy(
        IDialogManager dialogManager,
        ISigningSubjectRepository ssR,
        SigningEditViewModel editViewModel,
        Func<IDocumentationUoW> documentationUoWFactory,
        IInformationProviderFactory informationProviderFactory,
        DataCollectorStandardsInitializer dataCollectorStandardsInitializer
    ) : base(ssR, editViewModel, documentationUoWFactory, dataCollectorStandardsInitializer)
    {
        _dialogManager = dialogManager;
        _subjectNameProvider = informationProviderFactory?.OfName()!;
    }

    public async Task Sign(Uid subjectId, LocalDate date)
    {
        await Prepare(subjectId, date);

        var subjectName = await _subjectNameProvider.GetAsync(subjectId);

        DialogResult result = DialogResult.None;

        try
        {
            // The title carries the client name and the date as weekday plus dd.MM.yyyy.
            result = await _dialogManager
                .ShowDialogAsync(
                    EditViewModel,
                    DialogResults.OkCancel,
                    $"Abzeichnen - {subjectName} - {date.ToString("dddd dd.MM.yyyy")}",
                    DialogResult.Ok,
                    DialogResult.Cancel);
        }
        catch { }

        // Any exception from the dialog leaves the result at None, so it is treated like a cancel
        // and nothing is committed.
        if (result == DialogResult.Ok)
        {
            await Commit();
        }
    }
}
