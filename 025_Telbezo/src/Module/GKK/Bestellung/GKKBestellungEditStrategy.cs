using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Gkk;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.GKK;

namespace Telbezo.Module.GKK.Bestellung;

/// <summary>
/// Creates and edits ÖGK orders: a copy of the order is edited in the order dialog and stored
/// through the unit of work when the dialog ends with Ok. Orders already transmitted are not
/// edited.
/// </summary>
public class GKKBestellungEditStrategy(
    IUnitOfWorkManager uowManager,
    IDialogManager dialogManager,
    Func<GKKBestellungEditViewModelBase> editViewModelFactory,
    ISystemClock systemClock)
{
    public Task<GKKBestellung?> AddNew(Uid subjectId, GKKBestellung? previous) => AddNew(uowManager.GetUoW(), subjectId, previous);

    /// <summary>
    /// A new order of today for the subject; the recipient data (name, phone, addresses,
    /// insurance number) come from <paramref name="previous"/> when given. Null when the dialog is
    /// cancelled or storing fails.
    /// </summary>
    public async Task<GKKBestellung?> AddNew(IUnitOfWork uow, Uid subjectId, GKKBestellung? previous)
    {
        var bestellung = new GKKBestellung
        {
            Id = Uid.NewGuid(),
            SubjectId = subjectId,
            OwnerId = (await uow.AuthContext.GetPrincipal())?.GetSubjectId(),
            Date = new LocalDate(systemClock.LocalNow.Date),
            Name = previous?.Name ?? string.Empty,
            Telefon = previous?.Telefon ?? string.Empty,
            Adresse = previous?.Adresse ?? string.Empty,
            Lieferadresse = previous?.Lieferadresse ?? string.Empty,
            VNummer = previous?.VNummer ?? string.Empty,
        };
        return await EditAndStore(uow, subjectId, bestellung) ? bestellung : null;
    }

    public async Task<bool> Edit(Uid id)
    {
        var uow = uowManager.GetUoW();
        var bestellung = await uow.DoE.GetDataObjectRepository<GKKBestellung>().GetDataObjectById(id);
        return bestellung != null && await Edit(uow, bestellung);
    }

    public Task<bool> Edit(IUnitOfWork uow, GKKBestellung bestellung) =>
        bestellung.UebertragenAm != null ? Task.FromResult(false) : EditAndStore(uow, bestellung.SubjectId, bestellung.Clone());

    private async Task<bool> EditAndStore(IUnitOfWork uow, Uid subjectId, GKKBestellung bestellung)
    {
        var vm = editViewModelFactory();
        await vm.StartEdit(subjectId, bestellung);
        if (await dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, "GKK-Bestellung") != DialogResult.Ok)
            return false;

        uow.DoE.AddEntity(bestellung);
        return (await uow.DoE.CommitAsync()).IsSuccess;
    }
}
