/*
 * Exposes the Personen text of a Personenstammblatt for editing in a Caliburn-style screen.
 * StartEdit casts the passed data object, stores it, and raises a change for Personen; the
 * Personen setter then writes straight into that stored object. StartEdit must run before Personen
 * is read or set, because until then the stored object is null.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Data.Adm;
using Telbezo.Data.DataObject;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration.StammdatenC
{
    public class PersonenstammblattVEditViewModel : ScreenTD, IDataObjectEditVM
    {
        public string Personen
        {
            get => _stammblatt.Personen;
            set
            {
                _stammblatt.Personen = value;
                NotifyOfPropertyChange(nameof(Personen));
            }
        }

        public Task StartEdit(IDataObject d)
        {
            _stammblatt = (Personenstammblatt) d;
            NotifyOfPropertyChange((Expression<Func<string>>) (() => Personen));
            return Task.CompletedTask;
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Raised again on activation so a view that binds after StartEdit still reads the
            // current value.
            NotifyOfPropertyChange((Expression<Func<string>>) (() => Personen));
            return base.OnActivateAsync(cancellationToken);
        }

        private Personenstammblatt _stammblatt;
    }
}
