/*
 * Edits one tenant's contribution entry. Fee, price, account and format properties write straight
 * through to the entry. The discount table by years of membership and the keyword price table are
 * edited through sorted working copies. Input fields collect one row, SetDiscount or
 * SetKeywordPrice fold that row into the working copy, and the Apply methods then replace the
 * entry's collection with the working copy. Remove methods drop a row passed from the view and
 * apply the same way.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telbezo.Data.Kpv;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Administration.Kpv
{
    public class ContributionsSettingsEntryEditViewModel : NotifyPropertyChangedBase
    {
        readonly ContributionsSettingsEntry _entry;
        int? _discount = null;
        int? _years = null;
        IDictionary<int, int> _discounts;
        float? _keywordPrice = null;
        string _keyword;
        string _keywordPriceLabel;
        int? _keywordPriceAccount = null;
        string _keywordPriceName;
        IDictionary<string, ContributionsSettingsKeywordPriceEntry> _keywordPrices;

        public ContributionsSettingsEntryEditViewModel(ContributionsSettingsEntry entry, string[] labels)
        {
            _entry = entry;
            // An empty label is always offered first; Union also removes duplicate labels.
            Labels = new string[] { string.Empty }.Union(labels).ToArray();
            // The sorted copy keeps the discount rows ordered by years of membership regardless of
            // the stored order.
            _discounts = new SortedDictionary<int, int>(_entry.YearsOfMembershipToDiscount.ToDictionary(x => x.Key, x => x.Value));
            NotifyOfPropertyChange(() => Discounts);
            Discount = null;
            Years = null;
            KeywordPrice = null;
            Keyword = null;
            // Values are copied by reference, so changing an existing row in SetKeywordPrice also
            // changes the object held by the entry.
            _keywordPrices = new SortedDictionary<string, ContributionsSettingsKeywordPriceEntry>(_entry.KeywordPrices.ToDictionary(x => x.Key, x => x.Value));
            NotifyOfPropertyChange(() => KeywordPrices);
        }

        public string[] Labels { get; }
        public float BasicFeeWorkday
        {
            get => _entry.BasicFeeWorkday;
            set
            {
                _entry.BasicFeeWorkday = value;
                NotifyOfPropertyChange(() => BasicFeeWorkday);
            }
        }
        public float BasicFeeWeekend
        {
            get => _entry.BasicFeeWeekend;
            set
            {
                _entry.BasicFeeWeekend = value;
                NotifyOfPropertyChange(() => BasicFeeWeekend);
            }
        }
        public bool BasicFeeOnlyOncePerDay
        {
            get => _entry.BasicFeeOnlyOncePerDay;
            set
            {
                _entry.BasicFeeOnlyOncePerDay = value;
                NotifyOfPropertyChange(() => BasicFeeOnlyOncePerDay);
            }
        }

        public float Price
        {
            get => _entry.Price;
            set
            {
                _entry.Price = value;
                NotifyOfPropertyChange(() => Price);
            }
        }
        public float PriceWeekend
        {
            get => _entry.PriceWeekend;
            set
            {
                _entry.PriceWeekend = value;
                NotifyOfPropertyChange(() => PriceWeekend);
            }
        }
        public float Offset
        {
            get => _entry.Offset;
            set
            {
                _entry.Offset = value;
                NotifyOfPropertyChange(() => Offset);
            }
        }
        public float Threshold
        {
            get => _entry.Threshold;
            set
            {
                _entry.Threshold = value;
                NotifyOfPropertyChange(() => Threshold);
            }
        }
        public int Account
        {
            get => _entry.Account;
            set
            {
                _entry.Account = value;
                NotifyOfPropertyChange(() => Account);
            }
        }
        public int DueDays
        {
            get => _entry.DueDays;
            set
            {
                _entry.DueDays = value;
                NotifyOfPropertyChange(() => DueDays);
            }
        }
        public string DiscountTextMembership
        {
            get => _entry.DiscountTextMembership;
            set
            {
                _entry.DiscountTextMembership = value ?? string.Empty;
                NotifyOfPropertyChange(() => DiscountTextMembership);
            }
        }
        /// <summary>
        /// Only these two formats are offered for selection.
        /// </summary>
        public ContributionsTextFormatDE[] Formats { get { return new[] { ContributionsTextFormatDE.Standard, ContributionsTextFormatDE.Kurz }; } }
        public ContributionsTextFormatDE Format
        {
            // The two enums are converted by underlying value, so the members of
            // ContributionsTextFormatDE must keep the same order as the matching members of
            // ContributionsTextFormat.
            get => (ContributionsTextFormatDE)_entry.Format;
            set
            {
                _entry.Format = (ContributionsTextFormat)value;
                NotifyOfPropertyChange(() => Format);
            }
        }
        public int? Discount { get => _discount; set => SetProperty(ref _discount, value, () => Discount); }
        public int? Years { get => _years; set => SetProperty(ref _years, value, () => Years); }
        /// <summary>
        /// Each read wraps the live working map, so the view sees current rows, but it redraws only
        /// when the change notification is raised.
        /// </summary>
        public IReadOnlyDictionary<int, int> Discounts { get => new ReadOnlyDictionary<int, int>(_discounts); }
        public float? KeywordPrice { get => _keywordPrice; set => SetProperty(ref _keywordPrice, value, () => KeywordPrice); }
        public int? KeywordPriceAccount { get => _keywordPriceAccount; set => SetProperty(ref _keywordPriceAccount, value, () => KeywordPriceAccount); }
        public string KeywordPriceName { get => _keywordPriceName; set => SetProperty(ref _keywordPriceName, value, () => KeywordPriceName); }
        public string Keyword { get => _keyword; set => SetProperty(ref _keyword, value, () => Keyword); }
        public string KeywordPriceLabel { get => _keywordPriceLabel; set => SetProperty(ref _keywordPriceLabel, value, () => KeywordPriceLabel); }
        public IReadOnlyDictionary<string, ContributionsSettingsKeywordPriceEntry> KeywordPrices { get => new ReadOnlyDictionary<string, ContributionsSettingsKeywordPriceEntry>(_keywordPrices); }
        /// <summary>
        /// Accepts the row passed from the view; any other parameter type or an unknown key leaves
        /// everything unchanged.
        /// </summary>
        public void RemoveDiscount(object parameter)
        {
            if (parameter is KeyValuePair<int, int> entry)
            {
                if (_discounts.ContainsKey(entry.Key))
                {
                    _discounts.Remove(entry.Key);
                    NotifyOfPropertyChange(() => Discounts);
                    ApplyDiscounts();
                }
            }
        }
        /// <summary>
        /// Same pattern as RemoveDiscount, keyed by keyword.
        /// </summary>
        public void RemoveKeywordPrice(object parameter)
        {
            if (parameter is KeyValuePair<string, ContributionsSettingsKeywordPriceEntry> entry)
            {
                if (_keywordPrices.ContainsKey(entry.Key))
                {
                    _keywordPrices.Remove(entry.Key);
                    NotifyOfPropertyChange(() => KeywordPrices);
                    ApplyKeywordPrices();
                }
            }
        }
        /// <summary>
        /// Loads a keyword row into the input fields for editing, including its label.
        /// </summary>
        public void SetKeywordPrice2(object context)
        {
            // Parameters of any other type are ignored and the input fields keep their values.
            if (context is KeyValuePair<string, ContributionsSettingsKeywordPriceEntry> entry)
            {
                Keyword = entry.Key;
                KeywordPriceAccount = entry.Value.Account;
                KeywordPrice = entry.Value.Price;
                KeywordPriceName = entry.Value.Name;
                KeywordPriceLabel = entry.Value.Label;
            }
        }
        public void SetDiscount()
        {
            // A missing Years becomes −1 and aborts without clearing the inputs; zero years is a
            // valid key.
            var years = Years ?? -1;
            var discount = Discount ?? 0;
            if (years < 0)
            {
                return;
            }
            // The inputs are cleared before the table changes, so the fields are ready for the
            // next row.
            Years = null;
            Discount = null;
            if (_discounts.ContainsKey(years))
            {
                // A discount of zero or less removes the row for those years; for example, years 5
                // with discount 10 adds or updates 5→10, and years 5 with discount 0 deletes it.
                if (discount > 0)
                {
                    _discounts[years] = discount;
                }
                else
                {
                    _discounts.Remove(years);
                }
            }
            else
            {
                // A new row is added only with a positive discount, so entering zero for an absent
                // year changes nothing but still reapplies the table.
                if (discount > 0)
                {
                    _discounts.Add(years, discount);
                }
            }
            NotifyOfPropertyChange(() => Discounts);
            ApplyDiscounts();
        }
        public void SetKeywordPrice()
        {
            var keyWord = Keyword ?? string.Empty;
            var price = KeywordPrice ?? 0;
            var account = KeywordPriceAccount ?? 0;
            var name = KeywordPriceName ?? string.Empty;
            var label = KeywordPriceLabel ?? string.Empty;
            // Without a keyword nothing is cleared or saved.
            if (string.IsNullOrEmpty(keyWord))
            {
                return;
            }
            Keyword = null;
            KeywordPrice = null;
            KeywordPriceAccount = null;
            KeywordPriceName = null;
            KeywordPriceLabel = null;
            if (_keywordPrices.ContainsKey(keyWord))
            {
                // A price of zero or less deletes the keyword row; otherwise the existing row is
                // updated in place with all four fields.
                if (price > 0)
                {
                    _keywordPrices[keyWord].Price = price;
                    _keywordPrices[keyWord].Account = account;
                    _keywordPrices[keyWord].Name = name;
                    _keywordPrices[keyWord].Label = label;
                }
                else
                {
                    _keywordPrices.Remove(keyWord);
                }
            }
            else
            {
                if (price > 0)
                {
                    _keywordPrices.Add(keyWord, new ContributionsSettingsKeywordPriceEntry() { Price = price, Account = account, Name = name, Label = label });
                }
            }
            NotifyOfPropertyChange(() => KeywordPrices);
            ApplyKeywordPrices();
        }
        private void ApplyDiscounts()
        {
            // The entry's collection is rebuilt from the working copy, so the entry always matches
            // what the view shows.
            _entry.YearsOfMembershipToDiscount.Clear();
            _entry.YearsOfMembershipToDiscount.Add(_discounts);
        }
        private void ApplyKeywordPrices()
        {
            _entry.KeywordPrices.Clear();
            _entry.KeywordPrices.Add(_keywordPrices);
        }

        /// <summary>
        /// Selectable text formats; their order must match ContributionsTextFormat because Format
        /// casts between the two.
        /// </summary>
        public enum ContributionsTextFormatDE
        {
            Standard,
            Kurz
        }
    }
}
