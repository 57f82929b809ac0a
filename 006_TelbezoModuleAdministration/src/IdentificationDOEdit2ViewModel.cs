/*
 * Edits the identity stored on an `Identification` data object and accepts an entered identity
 * only when its "name" claim matches the subject's name from the name provider.
 * `StartEditBySubjectId` or `StartEdit` must run first: they load the object, fetch `Name`, and
 * then run `SetProperties` for the stored identity. Assigning `Identity` does not store the value
 * directly. It starts `SetProperties` through `StatusWatch`, which clears the shown claims, looks
 * them up again, and writes the possibly zero-padded identity back only on a match. Messages go to
 * `Infos` newest first, and each one is removed after ten seconds. `SetPassword` clears the
 * password of the stored identity and shows that identity without leading zeros as the password.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Identity;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using InformationProvider = Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Administration
{
    public class IdentificationDOEdit2ViewModel : ScreenTD, IDataObjectEditVM, IDataObjectEditBySubjectIdVM
    {
        /// <summary>
        /// The object being edited. It stays null until `StartEdit` runs, and while it is null
        /// `SetProperties` clears the fields and returns.
        /// </summary>
        private Identification _identificationDO;
        /// <summary>
        /// Number of the latest `SetProperties` call. It is compared after each lookup.
        /// </summary>
        private int _setPropertiesCount;

        #region Constructor
        public ObservableCollection<string> Infos { get; } = new ObservableCollection<string>();

        private readonly ICmdQryEngine _cmdQueryEngine;
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;

        public IdentificationDOEdit2ViewModel(
            ICmdQryEngine cmdQueryEngine,
            InformationProvider.IInformationProviderFactory informationProviderFactory)
        {
            _cmdQueryEngine = cmdQueryEngine;
            // Supplies the subject's name by `Uid`. `CheckName` compares that name with the
            // identity's "name" claim.
            _subjectNameProvider = informationProviderFactory?.OfName();
        }
        #endregion

        #region IDataObjectEditBySubjectIdVM
        private IUnitOfWork _uow;
        #endregion

        #region Properties
        /// <summary>
        /// The "name" claim of the last identity looked up. It is empty while a lookup runs.
        /// </summary>
        public string IdentityName { get; private set; }
        public string Identity
        {
            get { return _identificationDO?.Identity; }
            // The getter keeps returning the old identity until `SetProperties` finds a matching
            // name and stores the new value.
            set { StatusWatch.SetBusy(SetProperties(value), "setname"); }
        }

        private string _birthdate;
        public string Birthdate
        {
            get => _birthdate;
            private set => this.SetProperty(ref _birthdate, value);
        }

        private string _username;
        public string Username
        {
            get => _username;
            private set => this.SetProperty(ref _username, value);
        }

        private bool _isValid;
        public bool IsValid
        {
            get => _isValid;
            private set => this.SetProperty(ref _isValid, value);
        }
        #endregion

        #region Name
        private string _name;
        public string Name
        {
            get => _name;
            private set => this.SetProperty(ref _name, value);
        }
        #endregion

        #region Methods: IDataObjectEditVM Implementation
        public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
        {
            _uow = uow;
            // The edited object is taken from the unit of work for this subject. `StartEdit` then
            // fills `Name` and the claim fields.
            Identification identification = await _uow.GetDataObjectOrNew<Identification>(subjectId);
            await StartEdit(identification);
            return new[] {_identificationDO};
        }

        private async Task SetName()
        {
            string name = await _subjectNameProvider.GetAsync(_identificationDO?.SubjectId);
            Name = name;
        }

        public async Task StartEdit(IDataObject d)
        {
            // The cast throws `InvalidCastException` if `d` is not an `Identification`. `SetName`
            // must finish before `SetProperties`, because the claim check compares against `Name`.
            _identificationDO = (Identification) d;
            await SetName();
            await SetProperties(_identificationDO.Identity);
        }
        #endregion

        #region SetProperties
        private async Task SetProperties(string subject)
        {
            string requested = subject;
            // Each call takes a number; a call that a later one has overtaken stops after its
            // lookups, so an earlier entry cannot overwrite the fields of a later one.
            int call = ++_setPropertiesCount;
            // Clearing the fields first means an empty, rejected or overtaken entry shows nothing
            // from the previous identity.
            IdentityName = string.Empty;
            Username = string.Empty;
            IsValid = false;

            if (_identificationDO == null)
                return;

            if (string.IsNullOrEmpty(subject))
            {
                // An empty entry is stored as is, with no lookup, and `IsValid` stays false.
                _identificationDO.Identity = subject;
            }
            else
            {
                int idInt;
                if (int.TryParse(subject, out idInt))
                {
                    // Numeric input is padded to six digits, so "42" becomes "000042". Non-numeric
                    // input is queried unchanged.
                    subject = idInt.ToString("D6");
                }

                GetClaimQuery nameQuery = new GetClaimQuery(subject, "name");
                string identityName = await _cmdQueryEngine.QueryOneEx(nameQuery);
                if (call != _setPropertiesCount)
                    return;
                IdentityName = identityName;

                // Acceptance needs both names to be non-empty and equal. Otherwise three messages
                // are shown and the stored identity stays as it was.
                if (!string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(IdentityName) && CheckName(Name, IdentityName))
                {
                    GetClaimQuery usernameQuery = new GetClaimQuery(subject, "username");
                    // Username and birthdate are fetched one after the other. The check below
                    // discards both if a later call has started meanwhile.
                    string username = await _cmdQueryEngine.QueryOneEx(usernameQuery);

                    GetClaimQuery birthdateQuery = new GetClaimQuery(subject, "birthdate");
                    string birthdate = await _cmdQueryEngine.QueryOneEx(birthdateQuery);
                    if (call != _setPropertiesCount)
                        return;
                    Username = username;
                    Birthdate = birthdate;

                    // The padded form is stored. The notification is needed because the `Identity`
                    // setter never assigns the value itself.
                    _identificationDO.Identity = subject;
                    NotifyOfPropertyChange(() => Identity);
                    IsValid = true;
                }
                else
                {
                    SetInfo("Name in der Datenbank: " + Name);
                    SetInfo("Name in der Anmeldung: " + IdentityName);
                    SetInfo("ungültige ID: Die Namen stimmen nicht überein!");
                }
            }

            // When the entered value was rejected or reformatted, claims are reloaded for the
            // identity still stored, so the displayed fields describe that one; a stored identity
            // that is the entered value itself was just looked up and is not reloaded.
            if (_identificationDO.Identity != subject && _identificationDO.Identity != requested)
            {
                // For example, entering "42" while "000017" is stored: if the names match,
                // "000042" is stored, which equals `subject`, so nothing is reloaded. If they
                // mismatch, "000017" differs from both values, so its claims are looked up again
                // and refill the fields.
                await SetProperties(_identificationDO.Identity);
            }
        }

        private bool CheckName(string name1, string name2)
        {
            // The comparison ignores case using the current culture, so "müller" and "Müller"
            // count as the same name.
            return string.Equals(name1, name2, StringComparison.CurrentCultureIgnoreCase);
        }
        #endregion

        public async Task SetPassword()
        {
            // Without a stored identity no password is cleared.
            if (string.IsNullOrEmpty(Identity))
                return;
            await _cmdQueryEngine.ExecuteAsync(new ClearPasswordCommand(Identity));

            // Only leading zeros are dropped, so "000042" gives "42".
            string newPassword = Regex.Replace(Identity, @"^0*", "");

            // `SetInfo` inserts at the top, so these lines appear in reverse order, with the
            // "zurücksetzen" line first.
            SetInfo("---");
            SetInfo("Der Benutzer kann nun mit Kennwort '" + newPassword + "' einsteigen.");
            SetInfo("---");
            SetInfo("Das Kennwort wurde zurücksetzen!");
        }

        private void SetInfo(string text)
        {
            Infos.Insert(0, text);
            // The removal is scheduled on the caller's synchronization context, so `SetInfo` has
            // to be called on a thread that has one. `Remove` takes out the first equal string, so
            // each call removes exactly one copy of a repeated message.
            Task.Delay(10000).ContinueWith(x => Infos.Remove(text), TaskScheduler.FromCurrentSynchronizationContext());
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            // The name is refreshed on every activation. Before `StartEdit`, the subject id passed
            // to the provider is null.
            await SetName();
        }
    }
}
