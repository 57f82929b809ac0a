/*
 * Builds the list of tenant subjects that are not yet linked to any Identification record and
 * shows each one with its "name" claim. Init runs the subject query and the Identification load at
 * the same time, then fetches names one by one and looks up existing employees whose names match,
 * so an existing record can be linked instead of creating a new one. Setting Identity starts
 * CheckIdentity, which loads further claims and decides IsValid. Commit and Cancel only close the
 * host dialog with a result, while TakeExistingEntry writes the link itself and closes with
 * Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Data.Org;
using Telbezo.Data.Read;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Administration.CreateSubject;

public class CreateEmployeeByIdentityViewModel(
    ICmdQryEngine cmdQryEngine,
    IUnitOfWorkManager uowManager,
    IUnitOfWorkManager unitOfWorkManager,
    IIsBusyController isBusyController,
    IDialogManager dialogManager) : ScreenTD, IHideDialogTitle
{
    /// <summary>
    /// Captured at construction so the delayed message in TakeExistingEntry, which continues on a
    /// pool thread, can be marshalled back to the thread that created this view model.
    /// </summary>
    private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
    private readonly ICmdQryEngine cmdQryEngine = cmdQryEngine ?? throw new ArgumentNullException(nameof(cmdQryEngine));
    private readonly IUnitOfWorkManager uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
    private readonly IUnitOfWorkManager unitOfWorkManager = unitOfWorkManager ?? throw new ArgumentNullException(nameof(unitOfWorkManager));
    private readonly IIsBusyController isBusyController = isBusyController ?? throw new ArgumentNullException(nameof(isBusyController));
    private readonly IDialogManager dialogManager = dialogManager ?? throw new ArgumentNullException(nameof(dialogManager));

    private string _identity;
    private string _identityName;
    private IEnumerable<KeyValuePair<string, string>> _identities;
    private ExistingEntry[] _existing = Array.Empty<ExistingEntry>();
    private string _username;
    private string _birthdate;
    private string _qualification;
    private bool _isValid;

    /// <summary>
    /// Pairs an existing employee subject with the identity whose name claim equals that employee's
    /// name.
    /// </summary>
    public record ExistingEntry(Uid SubjectId, string Identity, string Name);

    #region Properties

    public string Identity
    {
        get { return _identity; }
        set
        {
            if (SetProperty(ref _identity, value))
            {
                // Runs on every change of the selection, including the automatic preselection at
                // the end of Init.
                CheckIdentity();
            }
        }
    }

    public ExistingEntry[] Existing
    {
        get { return _existing; }
        set { SetProperty(ref _existing, value); }
    }

    public string IdentityName
    {
        get { return _identityName; }
        set { SetProperty(ref _identityName, value); }
    }

    public IEnumerable<KeyValuePair<string, string>> Identities
    {
        get { return _identities; }
        set { SetProperty(ref _identities, value); }
    }

    public string Username
    {
        get { return _username; }
        set { SetProperty(ref _username, value); }
    }

    public string Birthdate
    {
        get { return _birthdate; }
        set { SetProperty(ref _birthdate, value); }
    }

    public string Qualification
    {
        get { return _qualification; }
        set { SetProperty(ref _qualification, value); }
    }

    public bool IsValid
    {
        get { return _isValid; }
        set { SetProperty(ref _isValid, value); }
    }

    #endregion

    public void Close(object dialogResult)
    {
        var hostViewModel = DialogHostViewModel.GetCurrent(this);
        hostViewModel?.TryClose(dialogResult);
    }

    public async Task Init()
    {
        using var sw = StatusWatch.SetBusy("Init");

        var subjectsQuery = new GetAllSubjectsOfTenantQuery();
        var taskSubjectids = cmdQryEngine.QueryAsync(subjectsQuery);
        // Started before the await so both reads run at the same time; WhenAll then waits for
        // both.
        var taskIdentificationTexts = uowManager.DoA
            .GetDataObjectRepository<Identification>()
            .GetDataObjects();

        await Task.WhenAll(taskSubjectids, taskIdentificationTexts);

        // subjects with identification
        var identifications = taskIdentificationTexts.Result
            .Select(x => x.Identity)
            .Where(x => !string.IsNullOrEmpty(x)).ToList();

        // first step subjectIds of this Tenant without identification
        var ids = subjectsQuery.UnpackMany(taskSubjectids.Result)
            .Except(identifications)
            .ToList();

        List<KeyValuePair<string, string>> list = new();

        // second step the real identities
        foreach (var subject in ids)
        {
            var nameQuery = new GetClaimQuery(subject, "name");
            var queryResult = await cmdQryEngine.QueryAsync(nameQuery);
            // A missing name claim is stored as an empty string so sorting and matching below
            // never see null.
            list.Add(new KeyValuePair<string, string>(subject, nameQuery.UnpackOne(queryResult) ?? string.Empty));
        }

        if (list.Count > 0)
        {
            FindExistingEmployeesByNameQuery nameQuery = new();
            nameQuery.Names.AddRange(list.Select(x => x.Value));
            var result = await cmdQryEngine.QueryEx(nameQuery);

            // For each matched employee, the first identity with an equal name is taken, so of two
            // identities sharing one name only the first is linked; an employee with no equal name
            // gets a null Identity.
            Existing = result.Select(x => new ExistingEntry(x.Id, list.Where(xx => xx.Value.Equals(x.Value)).Select(a => a.Key).FirstOrDefault(), x.Value)).ToArray();
        }

        var id = new List<KeyValuePair<string, string>>();
        // Sorted by display name, for example entries named "Meier" and "Huber" become "Huber",
        // "Meier".
        id.AddRange(list.OrderBy(x => x.Value));
        Identities = id.AsReadOnly();

        // With exactly one candidate the selection is made automatically, which also runs
        // CheckIdentity.
        if (Identities.Count() == 1)
        {
            Identity = Identities.First().Key;
        }
    }

    private async Task CheckIdentity()
    {
        using var sw = StatusWatch.SetBusy("Check");

        // Reset first so IsValid stays false while claims for a new selection are still loading.
        IsValid = false;
        var subject = Identity;

        var name = await cmdQryEngine.QueryOneEx(new GetClaimQuery(subject, "name")) ?? string.Empty;
        // The selection may have changed during the await; the stale result is dropped so it
        // cannot overwrite data for the newer selection.
        if (subject != Identity)
        {
            return;
        }

        IdentityName = name;
        // Username, birthdate and qualification are loaded only when a name exists; otherwise
        // those fields keep their previous values and IsValid stays false.
        if (!string.IsNullOrEmpty(IdentityName))
        {
            var username = await cmdQryEngine.QueryOneEx(new GetClaimQuery(subject, "username")) ?? string.Empty;
            var birthdate = await cmdQryEngine.QueryOneEx(new GetClaimQuery(subject, "birthdate")) ?? string.Empty;
            var qualification = await cmdQryEngine.QueryOneEx(new GetClaimQuery(subject, "q")) ?? string.Empty;
            if (subject != Identity)
            {
                return;
            }

            Username = username;
            Birthdate = birthdate;
            Qualification = qualification;
            IsValid = true;
        }
    }

    public void Commit()
    {
        Close(DialogResult.Ok);
    }

    public void Cancel()
    {
        Close(DialogResult.Cancel);
    }

    /// <summary>
    /// Links the chosen identity to an existing employee's Identification record and commits it at
    /// once.
    /// </summary>
    public async Task TakeExistingEntry(ExistingEntry entry)
    {
        using (isBusyController.Start())
        {
            var x = entry;
            var uow = unitOfWorkManager.GetUoW();
            var account = await uow.DoE.GetDataObjectRepository<Identification>().GetDataObject(x.SubjectId);
            account.Identity = x.Identity;

            await uow.DoE.CommitAsync();
            // Closing with Cancel makes CreateEmployeeStrategy.Create return Uid.Empty, so no new
            // employee is created after the link.
            Close(DialogResult.Cancel);

            // The short delay lets the dialog close before the message is shown through the
            // captured dispatcher.
            Task.Delay(300)
                .ContinueWith(_ => _dispatcher.Invoke(() => dialogManager.ShowMessageAsync("Der Eintrag wurde angepasst!")));
        }
    }
}
