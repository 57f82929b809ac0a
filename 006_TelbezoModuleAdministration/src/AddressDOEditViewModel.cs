/*
 * Lets an Address be edited through a change-notifying AddressNPC wrapper. EndEdit turns a short
 * country value into a full country name. CountryNames and PostcodeSearchStrategy give the view
 * its country list and a postcode lookup. The lookup uses whichever country is selected at the
 * moment of the search.
 */
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.DataObject;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Geonames;

namespace Telbezo.Module.Administration
{
    public class AddressDOEditViewModel : NotifyPropertyChangedBase,
        IDataObjectEditVM, IDataObjectEndEditVM
    {
        private AddressNPC _address;

        public AddressNPC Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        public Task StartEdit(IDataObject d)
        {
            // The data object is cast straight to Address, so passing any other data object type
            // throws InvalidCastException.
            this.Address = new AddressNPC((Address)d);
            return Task.CompletedTask;
        }

        public Task EndEdit(IUnitOfWork uow)
        {
            // A country value of one or two characters is treated as a code. For example, "AT" is
            // looked up and replaced if a name comes back, while "Austria" is longer and is kept
            // as typed.
            if (!string.IsNullOrEmpty(Address?.Country) && Address.Country.Length <= 2)
            {
                var name = CountriesProvider.GetCountryName(Address.Country);
                if (!string.IsNullOrEmpty(name))
                {
                    Address.Country = name;
                }
                else if(string.Equals(Address.Country, "A"))
                {
                    // This is reached only when the lookup finds no name and the value is exactly
                    // "A"; that one value gets a fixed name.
                    Address.Country = "Österreich";
                }
            }
            return Task.CompletedTask;
        }

        public System.Collections.Generic.IEnumerable<string> CountryNames => CountriesProvider.List.Select(x => x.Value);

        public System.Func<string, Task<System.Collections.Generic.IEnumerable<object>>> PostcodeSearchStrategy
        {
            get
            {
                return (text) =>
                {
                    // The country name is turned back into a code at each search, so a search made
                    // after the country changes uses the new country.
                    var c = CountriesProvider.GetCountryCode(Address.Country);
                    return new PostcodeSearchStrategy().Search(c, text);
                };
            }
        }
    }
}
