/*
 * Creates a new employee subject and, when a dialog is requested, fills it from claims of an
 * identity chosen in CreateEmployeeByIdentityViewModel. Create first runs the view model's Init
 * and stops with Uid.Empty when no unlinked identities exist, when the dialog is not confirmed,
 * when the chosen identity has no family_name claim, or when no identity was chosen and the caller
 * lacks Permissions.All. Otherwise the employee is created through the unit of work and, for a
 * chosen identity, its claims are copied into the Name, EmployeeMasterData and Identification data
 * objects of the new subject.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Name = Telbezo.Data.Adm.Name;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Data.Org;
using Telbezo.Data.Services;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.DataObject;
using Autofac;

namespace Telbezo.Module.Administration.CreateSubject;

public class CreateEmployeeStrategy : CreateSubjectStrategy
{
    /// <summary>
    /// Called once per Create so each dialog gets a fresh view model.
    /// </summary>
    private readonly Func<CreateEmployeeByIdentityViewModel> _byIdentityVMFactory;
    private readonly ICmdQryEngine _cmdQueryEngine;
    private readonly IContextPolicyClient _policyClient;
    private readonly IDialogManager _dialogManager;

    public CreateEmployeeStrategy(
        IUnitOfWorkManager uoWManager,
        IEditDataObjectStrategy editDataObjectStrategy,
        ICurrentEntityMediator currentEntityMediator,
        IInformationProviderFactory informationProviderFactory,
        IDialogManager dialogManager,
        Func<CreateEmployeeByIdentityViewModel> byIdentityVMFactory,
        ICmdQryEngine cmdQueryEngine,
        IContextPolicyClient policyClient)
        : base(uoWManager, editDataObjectStrategy, currentEntityMediator, informationProviderFactory)
    {
        _currentExportKey = "current_employee";
        _dialogManager = dialogManager;
        _byIdentityVMFactory = byIdentityVMFactory;
        _cmdQueryEngine = cmdQueryEngine;
        _policyClient = policyClient;
    }

    protected override async Task<Uid> Create(IUnitOfWork uow, bool showDialog)
    {
        string identity = null;

        if (showDialog)
        {
            var byIdentityVm = _byIdentityVMFactory();

            await byIdentityVm.Init();

            // An empty list shows a notice and creates nothing.
            if (!byIdentityVm.Identities.Any())
            {
                string message = "Es sind keine neuen Einträge vorhanden.\r\n\r\n" +
                                 "Die Person muss zuerst im Identitätsverzeichnis erfasst werden.\r\n\r\n" +
                                 "Wenden Sie sich an die Identitätsverwaltungsstelle.\r\n";

                await _dialogManager.ShowMessageAsync(message, DialogResults.Ok, "Hinweis");
                return Uid.Empty;
            }

            var dialogResult = await _dialogManager.ShowDialogAsync(byIdentityVm, DialogResults.OkCancel);
            if (dialogResult != DialogResult.Ok)
            {
                return Uid.Empty;
            }

            if (!string.IsNullOrEmpty(byIdentityVm.Identity))
            {
                identity = byIdentityVm.Identity;

                // A chosen identity without a family_name claim ends creation with Uid.Empty and
                // no message.
                if (string.IsNullOrEmpty(await GetClaim(identity, "family_name")))
                {
                    return Uid.Empty;
                }
            }
            else
            {
                // Without a chosen identity, an employee with no directory data may be created
                // only with Permissions.All.
                if (!await _policyClient.HasPermission(Permissions.All))
                {
                    return Uid.Empty;
                }
            }
        }

        // Also reached with showDialog false, which skips all checks and creates an employee with
        // no directory data.
        var createRes = await uow.EmployeeFactory.CreateAsync();
        var subjectId = createRes.SubjectId;

        if (!string.IsNullOrEmpty(identity))
        {
            var (name, initial, username, birthdate, qualification) = await GetDataFromIdentificationDirectory(identity);

            var nameDo = await uow.DoE.GetDataObjectRepository<Name>()
                .GetDataObject(subjectId);
            // Mapping: family_name goes to Name1, given_name to Name2, username to Initial.
            nameDo.Name1 = name;
            nameDo.Name2 = initial;
            nameDo.Initial = username;

            DateTime date = default;
            // Because && binds tighter than ||, the record is made when the birthdate parses or a
            // qualification exists; for example an empty birthdate with qualification "X" creates
            // it without a birthdate, while an unparsable birthdate with no qualification creates
            // none.
            if (!string.IsNullOrEmpty(birthdate)
                && DateTime.TryParse(birthdate, out date)
                || !string.IsNullOrEmpty(qualification))
            {
                // create employee master data record
                var md = await uow.GetDataObjectOrNew<EmployeeMasterData>(subjectId);

                // date keeps its default when the birthdate was empty or did not parse, so
                // Birthdate is then left unset.
                if (date != default)
                {
                    md.Birthdate = new LocalDate(date);
                }

                if (!string.IsNullOrEmpty(qualification))
                {
                    // The new employment starts today with zero weekly hours.
                    md.Employments.Add(new Employment() { From = LocalDate.Today, Qualification = qualification, HoursPerWorkweek = 0f });
                }
            }

            // Storing the identity here links the subject, so it no longer appears in the view
            // model's list of unlinked identities.
            var identDo = await uow.GetDataObjectOrNew<Identification>(subjectId);
            identDo.Identity = identity;
        }

        return subjectId;

        // Fetches the five claims one after another, each returning an empty string when missing.
        async Task<(string name, string initial, string username, string birthdate, string qualification)> GetDataFromIdentificationDirectory(string identity)
        {
            var nameStr = await GetClaim(identity, "family_name");
            var initial = await GetClaim(identity, "given_name");
            var username = await GetClaim(identity, "username");
            var birthdate = await GetClaim(identity, "birthdate");
            var qualification = await GetClaim(identity, "q");

            return (nameStr, initial, username, birthdate, qualification);
        }
    }

    /// <summary>
    /// Turns a missing claim into an empty string so callers only need IsNullOrEmpty checks.
    /// </summary>
    private async Task<string> GetClaim(string identity, string claimType)
    {
        return await _cmdQueryEngine
            .QueryOneEx(new GetClaimQuery(identity, claimType))
            ?? string.Empty;
    }
}
