/*
 * Lets a user pick an existing client or register a new one through a search dialog, and returns
 * the subject's Uid to the base strategy. After the dialog is confirmed, the origins of the
 * selected item are normalised. If one of them is a Telbezo origin, the existing subject is reused
 * and linked to the current branch. Otherwise a new client is created and filled with name,
 * address and, when present, Vmgr data from the selection. All changes are made on the passed unit
 * of work, and null is returned when nothing was chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Connect;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.Cqrs.Vmgr;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.Poco.CQRS;
using Telbezo.Data.Poco.CQRS.Connect;
using Telbezo.Data.Services;
using Telbezo.Data.Sewobe;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Administration.CreateSubject
{
    public class CreateClientStrategy : CreateSubjectStrategy
    {
        private readonly IDialogManager _dialogManager;
        private readonly Func<SearchSubjectViewModel> _searchVMFactory;
        private readonly ICurrent<Uid> _currentBranch;
        private readonly ICmdQryEngine _engine;
        private readonly IAuthenticationContext _authenticationContext;

        public CreateClientStrategy(IUnitOfWorkManager uoWManager,
            IAuthenticationContext authenticationContext,
                IEditDataObjectStrategy editDataObjectStrategy,
            ICurrentEntityMediator currentEntityMediator,
            IInformationProviderFactory informationProviderFactory,
            IDialogManager dialogManager,
            Func<SearchSubjectViewModel> searchVMFactory,
            ICurrent<Uid> currentBranch,
            ICmdQryEngine engine) : base(uoWManager, editDataObjectStrategy, currentEntityMediator, informationProviderFactory)
        {
            _authenticationContext = authenticationContext;
            // Base-class field, set here to the export key used for clients.
            _currentExportKey = "current_client";
            _dialogManager = dialogManager;
            _searchVMFactory = searchVMFactory;
            _currentBranch = currentBranch;
            _engine = engine;
        }

        protected override async Task<Uid> Create(IUnitOfWork uow, bool showDialog)
        {
            // The index update is started without awaiting it, so the dialog opens without waiting
            // for the update to finish.
            _engine.ExecuteAsync(new KickIndexUpdate());

            SearchSubjectViewModel ssvm = _searchVMFactory();
            ssvm.AutoEntryForNewEntityEnabled = true;
            ssvm.DescriptionOk = "vorhandenen Eintrag übernehmen";
            ssvm.DescriptionOkNew = "neuen Eintrag erstellen";
            ssvm.Description = @"# Neuer Klient
Um einen neuen Eintrag anzulegen, füllen Sie die Felder **vollständig** aus.

Oder **wählen** Sie einen vorhandenen Eintrag.";

            // The principal is needed later as the fallback tenant for origins and as the fallback
            // branch.
            var principal = await _authenticationContext.GetPrincipal();

            // Any result other than Ok, including Cancel, ends the method with null before the
            // unit of work is touched.
            if (await _dialogManager.ShowDialogAsync(ssvm, DialogResults.Hidden, "Neu:", DialogResult.Ok, DialogResult.Cancel) != DialogResult.Ok)
            {
                return null;
            }

            // Aus dem Ergebnis der SubjectSearch sollen noch die IDs bestimmt werden. Dazu müssen die 
            // Origins entschlüsselt werden.
            Uid subjectId = null;
            // Origin is a comma-separated list. Entries without '@' get the principal's tenant
            // appended, so "A,B@K" with tenant T becomes "A@T" and "B@K" before GetName rebuilds
            // each one. A null SelectedItem or Origin makes the whole array null.
            string[] allOrigins = ssvm.SelectedItem?.Origin?.Split(',')
                                                            .Select(x => x.Contains('@') ? x : x + "@" + principal.Tenant)
                                                            .Select(x => new { Provider = OriginHelper.GetProvider(x), Tenant = OriginHelper.GetTenant(x) })
                                                            .Select(x => OriginHelper.GetName(x.Provider, string.IsNullOrEmpty(x.Tenant) ? principal.Tenant : x.Tenant)).ToArray();
            // A null or empty origin array skips every branch below, so subjectId stays null.
            if (allOrigins?.Any() ?? false)
            {
                // wenns einen Telbezo-Eintrag gibt, dann biste "fertich" und setzt den Eintrag in den aktuellen Branch

                if (allOrigins.Where(x => OriginHelper.GetProvider(x) == Providers.Telbezo).Any())
                {
                    // fertig
                    subjectId = Uid.Parse(ssvm.SelectedItem.Id);

                    // GetDataObjectOrNew means a subject without branch attributes still gets an
                    // object to which entries can be added.
                    BranchAttribute ba = await uow.GetDataObjectOrNew<BranchAttribute>(subjectId);
                    // The branch chosen in the UI takes precedence, and the principal's own branch
                    // is used only when none is current.
                    Guid currentBranch = _currentBranch.Current?.ToGuidEx2() ?? principal.BranchId;

                    var found = true;
                    // ToArray copies the entries so that Remove can run inside the loop without
                    // invalidating the enumeration.
                    foreach (var x in ba.Entries.ToArray())
                    {
                        var val = x.BranchId.ToGuid().GetSub1();
                        // Entries whose branch is in the archive or bin sub-area are dropped
                        // instead of being checked against the current branch.
                        if (val == BranchHelper.Sub1Archive || val == BranchHelper.Sub1Bin)
                        {
                            ba.Entries.Remove(x);
                        } else if (currentBranch.IsEqualOrSubBranch(x.BranchId.ToGuidEx2()))
                        {
                            // One matching entry is enough to suppress adding a new one.
                            found = false;
                        }
                    }

                    if (found)
                    {
                        // The subject is marked as managed in the current branch only when no
                        // remaining entry matched in the loop.
                        ba.Entries.Add(new BranchAttributeEntry { BranchId = currentBranch.ToUidEx(), Attribute = (int)SubjectAttribute.ManagedInBranch });
                    }
                }
                else
                {
                    if (ssvm.SelectedItem != null)
                    {
                        // eigentlich ein Telbezo-Client-Datensatz, der mit initialisiert werden muss 


                        var client = await uow.ClientFactory.CreateAsync();
                        // The new client's SubjectId becomes the key for the Name, Address and
                        // Vmgr objects created below.
                        subjectId = client.SubjectId;

                        var n = await uow.GetDataObjectOrNew<Telbezo.Data.Adm.Name>(subjectId);
                        n.Name1 = ssvm.SelectedItem.Name1 ?? string.Empty;
                        n.Name2 = ssvm.SelectedItem.Name2 ?? string.Empty;
                        var a = await uow.GetDataObjectOrNew<Telbezo.Data.Adm.Address>(subjectId);
                        a.Street = ssvm.SelectedItem.Street ?? string.Empty;
                        a.City = ssvm.SelectedItem.City ?? string.Empty;
                        a.Postcode = ssvm.SelectedItem.Postcode ?? string.Empty;
                        // Country comes from the dialog's own Country property, while the other
                        // address fields come from the selected item.
                        a.Country = ssvm.Country ?? string.Empty;

                        // vmgr sewobe
                        var vmgrKey = allOrigins.Where(x => OriginHelper.GetProvider(x) == Providers.Vmgr).FirstOrDefault();
                        // Vmgr data is written only when one of the normalised origins has the
                        // Vmgr provider, and its tenant is taken from that origin.
                        if (!string.IsNullOrEmpty(vmgrKey))
                        {
                            var s = await uow.GetDataObjectOrNew<Vmgr>(subjectId);
                            // The selected item's Id is parsed as an int here, so a non-numeric Id
                            // throws FormatException; in the Telbezo case above the same Id is
                            // parsed as a Uid instead.
                            s.ApadrId = int.Parse(ssvm.SelectedItem.Id);
                            s.Tenant = OriginHelper.GetTenant(vmgrKey);

                            // Der Account muss nicht vorhanden sein.
                            var account = await _engine.QueryOneEx(new AccountByApAdrIdQuery() { ApadrId = s.ApadrId, Tenant = s.Tenant });
                            if (account != null)
                            {
                                // MitgliedNr is left unchanged when the query finds no account.
                                s.MitgliedNr = account.AccountId;
                            }
                        }
                    }
                }
            }

            // This is either the reused subject's Id, the new client's SubjectId, or null when no
            // origins were found.
            return subjectId;
        }
    }
}
