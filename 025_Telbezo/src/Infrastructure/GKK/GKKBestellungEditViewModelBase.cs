/*
 * Edits one order for one subject. It keeps a fixed list of selectable diagnoses and a table of
 * reason codes in step with the order's fields. It drives a three-way article filter (group, name,
 * number) whose setters clear one another and rebuild Articles. When ArticlesSourceIndex becomes 1
 * it loads an article history from the subject's orders of the past year. StartEdit sets the
 * subject id that the history query reads and fills in missing contact data. AddArticle and Delete
 * change the current order's article list, then set Bestellung to null and back so that bindings
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Module.GKK;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.GKK;
using Gkk = Telbezo.Data.Gkk;
using Adm = Telbezo.Data.Adm;

namespace Telbezo.Infrastructure.GKK;

public class GKKBestellungEditViewModelBase : INotifyPropertyChanged
{
    private Uid _subjectId;
    private Gkk.GKKBestellung _bestellung;
    /// <summary>
    /// Guard for the filter setters: while one of them clears the other filters, those setters skip
    /// their own clearing and their call to SetArticles, so only the outer setter rebuilds
    /// Articles, and it does so once.
    /// </summary>
    private bool _meChangesFilter;
    private string _selectedArticleGroup;
    private string _selectedArticleName;
    private string _selectedArticle;
    private string _selectedArticleNr;
    private IEnumerable<string> _articleNames;
    private IEnumerable<GKKArtikel> _articles;
    private IEnumerable<GKKArtikel> _articlesHistory;
    /// <summary>
    /// The value 1 selects the history view and starts its one-time load; no other value triggers
    /// loading.
    /// </summary>
    private int _articlesSourceIndex;

    private readonly GKKArtikelProvider _articleProvider;
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly IInformationProvider<string, Uid> _nameProvider;
    private readonly IInformationProvider<string, Uid> _ssnProvider;

    public List<SelectableDiagnose> Diagnosen { get; } = new List<SelectableDiagnose>();

    public Dictionary<string, string> Begründungen { get; } = new Dictionary<string, string>();

    public GKKBestellungEditViewModelBase(GKKArtikelProvider articleProvider, ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
    {
        _articleProvider = articleProvider;
        _cmdQryEngine = cmdQryEngine;
        _nameProvider = informationProviderFactory?.OfName();
        _ssnProvider = informationProviderFactory?.OfSsn();

        // The empty key maps to empty text, so an unselected reason is a valid entry in the table.
        Begründungen.Add(string.Empty, string.Empty);
        Begründungen.Add("01", "stark sezernierende Wunde");
        Begründungen.Add("02", "großflächige Wunde");
        Begründungen.Add("10", "Unterstützung bei regelm. Körperpflege wegen eingeschränkter Mobilität");
        Begründungen.Add("11", "Unterstützung bei regelm. Körperpflege wegen Unfallgefahr");
        Begründungen.Add("12", "Unterstützung bei regelm. Körperpflege wegen Erhalt der Selbständigkeit");

        AddDiagnose("01", "Inkontinenz");
        AddDiagnose("02", "Immobilität");
        AddDiagnose("03", "Parkinson");
        AddDiagnose("04", "Stomaversorgung");
        AddDiagnose("05", "Ulcus cruris");
        AddDiagnose("06", "Verbandswechsel PEG-Sonde");
        AddDiagnose("07", "Verbandswechsel Suprapubischer Katheter");
        AddDiagnose("08", "Verbandswechsel Dekubitus");
        AddDiagnose("09", "Z. n. Insult");
        AddDiagnose("10", "Z. n. Schenkelhalsfraktur");
        AddDiagnose("11", "Insulinpflichtiger Diabetes");
    }

    public Gkk.GKKBestellung Bestellung
    {
        get
        {
            return _bestellung;
        }

        protected set
        {
            if (Equals(_bestellung, value)) return;

            // The previous order is read before the field is overwritten, so that the change
            // handler can be detached from it below.
            var oldValue = Bestellung;
            if (_bestellung != value)
            {
                _bestellung = value;
                RaisePropertyChanged();

                if (oldValue is INotifyPropertyChanged oldNotifyPropertyChanged)
                    oldNotifyPropertyChanged.PropertyChanged -= Bestellung_PropertyChanged;

                if (_bestellung is INotifyPropertyChanged newNotifyPropertyChanged)
                    newNotifyPropertyChanged.PropertyChanged += Bestellung_PropertyChanged;

                if (_bestellung != null)
                {
                    // Diagnose holds codes joined by commas without spaces, for example "02,09",
                    // which marks Immobilität and Z. n. Insult as selected; each diagnosis is
                    // selected only on an exact string match.
                    var vs = (_bestellung?.Diagnose ?? string.Empty).Split(",");
                    foreach (var x in Diagnosen)
                    {
                        x.IsSelected = vs.Contains(x.Entity);
                    }
                }
            }
        }
    }

    public string SelectedArticleGroup
    {
        get
        {
            return _selectedArticleGroup;
        }
        set
        {
            if (_selectedArticleGroup != value)
            {
                _selectedArticleGroup = value;
                RaisePropertyChanged();
                // Selecting a group loads its names and clears the number; the guard stops that
                // clearing from resetting the group and name again.
                if (!_meChangesFilter)
                {
                    _meChangesFilter = true;
                    ArticleNames = _articleProvider.GetArticleNamesOfGroup(SelectedArticleGroup);
                    SelectedArticleNr = null;
                    _meChangesFilter = false;
                    // Called after the guard is reset, so Articles is rebuilt from the final state
                    // of all three filters.
                    SetArticles();
                }
            }
        }
    }

    public string SelectedArticleName
    {
        get
        {
            return _selectedArticleName;
        }
        set
        {
            if (_selectedArticleName != value)
            {
                _selectedArticleName = value;
                RaisePropertyChanged();
                if (!_meChangesFilter)
                {
                    _meChangesFilter = true;
                    // Naming an article drops any number filter, so SetArticles uses the
                    // group-and-name or name-only lookup.
                    SelectedArticleNr = null;
                    _meChangesFilter = false;
                    SetArticles();
                }
            }
        }
    }

    public string SelectedArticle
    {
        get
        {
            return _selectedArticle;
        }
        set
        {
            if (string.Equals(_selectedArticle, value, StringComparison.Ordinal))
                return;

            _selectedArticle = value;
            RaisePropertyChanged();
        }
    }

    public string SelectedArticleNr
    {
        get
        {
            return _selectedArticleNr;
        }
        set
        {
            if (_selectedArticleNr != value)
            {
                _selectedArticleNr = value;
                RaisePropertyChanged();
                if (!_meChangesFilter)
                {
                    _meChangesFilter = true;
                    // A number search replaces the group and name filters, so SetArticles falls
                    // through to its branch for lookup by number.
                    SelectedArticleGroup = null;
                    SelectedArticleName = null;
                    _meChangesFilter = false;
                    SetArticles();
                }
            }
        }
    }

    public IEnumerable<string> ArticleGroups => _articleProvider.Groups;

    public IEnumerable<string> ArticleNames
    {
        get
        {
            return _articleNames;
        }
        set
        {
            if (Equals(_articleNames, value)) return;
            _articleNames = value;
            RaisePropertyChanged();
        }
    }

    public IEnumerable<GKKArtikel> Articles
    {
        get
        {
            return _articles;
        }
        set
        {
            if (Equals(_articles, value)) return;
            _articles = value;
            RaisePropertyChanged();
        }
    }

    public IEnumerable<GKKArtikel> ArticlesHistory
    {
        get
        {
            return _articlesHistory;
        }
        set
        {
            if (Equals(_articlesHistory, value)) return;
            _articlesHistory = value;
            RaisePropertyChanged();
        }
    }

    public int ArticlesSourceIndex
    {
        get
        {
            return _articlesSourceIndex;
        }
        set
        {
            if (_articlesSourceIndex != value)
            {
                _articlesSourceIndex = value;
                RaisePropertyChanged();

                // The history is loaded only once. Setting it to an empty array first means a
                // later switch back to index 1 sees a non-null value and starts no second load.
                // The load is started without being awaited, and the list stays empty until it
                // finishes.
                if (ArticlesSourceIndex == 1 && ArticlesHistory == null)
                {
                    ArticlesHistory = Array.Empty<GKKArtikel>();
                    SetArticlesHistory();
                }
            }
        }
    }

    private void AddDiagnose(string key, string description)
    {
        var vm = new SelectableDiagnose(key, description);
        // Each diagnosis is watched, so any change to one of them rewrites the order's diagnosis
        // fields.
        vm.PropertyChanged += Diagnose_PropertyChanged;
        Diagnosen.Add(vm);
    }

    /// <summary>
    /// Rebuilds both fields from every selected diagnosis in list order. With 02 and 09 selected,
    /// DiagnoseText becomes "Immobilität, Z. n. Insult" and Diagnose becomes "02,09". Nothing is
    /// written while no order is set.
    /// </summary>
    private void Diagnose_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (_bestellung is not null)
        {
            _bestellung.DiagnoseText = string.Join(", ", Diagnosen.Where(x => x.IsSelected).Select(x => x.Description));
            _bestellung.Diagnose = string.Join(",", Diagnosen.Where(x => x.IsSelected).Select(x => x.Entity));
        }
    }

    /// <summary>
    /// Loads the provider's catalogue, then gathers the entries of the subject's orders from one
    /// year ago onward. It keeps only article numbers the catalogue knows and keeps one entry per
    /// number: the first in the order they arrive, since the sort is stable. Each kept entry is
    /// mapped to a GKKArtikel.
    /// </summary>
    private async Task SetArticlesHistory()
    {
        await _articleProvider.Load();

        var allNrs = _articleProvider.GetAllArticleNumbers().ToArray();
        var articles = (await new DataObjectAccess(_cmdQryEngine).GetDataObjectRepository<Gkk.GKKBestellung>().GetDataObjects(_subjectId, LocalDate.Today.AddYears(-1), null))
            .SelectMany(x => x.Artikel)
            .Where(x => allNrs.Contains(x.Nr))
            .OrderBy(x => x.Nr)
            .GroupBy(x => x.Nr)
            .Select(x => x.First())
            .Select(x => new GKKArtikel()
            {
                Artikelnr = x.Nr,
                Name = x.Bezeichnung,
                Inhalt = x.Einheit
            })
            .ToArray();

        ArticlesHistory = articles;
    }

    /// <summary>
    /// Priority: group and name together, then number, then name alone; with none of these set,
    /// Articles becomes null.
    /// </summary>
    private void SetArticles()
    {
        if (!string.IsNullOrEmpty(SelectedArticleName) && !string.IsNullOrEmpty(SelectedArticleGroup))
            Articles = _articleProvider.GetArticlesByName(SelectedArticleGroup, SelectedArticleName);
        else if (!string.IsNullOrEmpty(SelectedArticleNr))
            Articles = _articleProvider.GetArticlesByNr(SelectedArticleNr);
        else if (!string.IsNullOrEmpty(SelectedArticleName))
            Articles = _articleProvider.GetArticlesByName(SelectedArticleName);
        else
            Articles = null;
    }

    /// <summary>
    /// Missing contact data is looked up only when the name or the phone is empty. In that case the
    /// name is always replaced from the name provider. Address and phone are filled only when the
    /// address is empty, and the insurance number only when it is empty and the provider returns
    /// one.
    /// </summary>
    public async Task StartEdit(Uid subjectId, Gkk.GKKBestellung bestellung)
    {
        _subjectId = subjectId;
        Bestellung = bestellung;

        if (string.IsNullOrEmpty(bestellung.Name) || string.IsNullOrEmpty(bestellung.Telefon))
        {
            bestellung.Name = await _nameProvider.GetAsync(subjectId);
            if (string.IsNullOrEmpty(bestellung.Adresse))
            {
                var address = await new DataObjectAccess(_cmdQryEngine).GetDataObjectRepository<Adm.Address>().GetDataObject(subjectId);
                if (address != null)
                {
                    bestellung.Adresse = $"{address.Street}, {address.Postcode} {address.City}";
                    // Empty phone fields are skipped. Phone1 "123" and an empty Phone2 give "123";
                    // two empty fields give an empty string.
                    bestellung.Telefon = string.Join(", ", new[] { address.Phone1, address.Phone2 }.Where(x => !string.IsNullOrEmpty(x ))) ?? string.Empty;
                }
            }

            if (string.IsNullOrEmpty(bestellung.VNummer))
            {
                var ssn = await _ssnProvider.GetAsync(subjectId);
                if (!string.IsNullOrEmpty(ssn))
                    bestellung.VNummer = VNummerHelper.Format(ssn);
            }
        }
    }

    public bool CanAddArticle(GKKArtikel article, double amount)
    {
        // An article can be added only when one is chosen and the amount is positive; zero or
        // negative amounts are refused.
        return (article != null) && (amount > 0);
    }

    public async Task AddArticle(GKKArtikel article, double amount)
    {
        // This is the same order instance, not a copy; the entry is added to its live list.
        var clonedBestellung = Bestellung;
        // Name and detail are joined and trimmed, so a missing detail leaves no trailing space.
        var bezeichnung = (article.Name + " " + article.Detail).Trim();
        var articleEntry = new Gkk.GKKBestellungEntry() { Nr = article.Artikelnr ?? string.Empty, Bezeichnung = bezeichnung ?? string.Empty, Einheit = article.Inhalt ?? string.Empty, Menge = amount };
        // Only the exact, case-sensitive name "Krankenfahrstuhl" gets a wheelchair form attached
        // to its entry.
        if (article.Name.Equals("Krankenfahrstuhl"))
            articleEntry.RollstuhlFormular = new Gkk.RollstuhlFormular();
        clonedBestellung.Artikel.Add(articleEntry);

        // Setting null and then the same order again after 100 ms makes bindings see a new value.
        // The setter then also rewires the change handler and reapplies the diagnosis selection.
        Bestellung = null;
        await Task.Delay(100);
        Bestellung = clonedBestellung;
    }

    public async Task Delete(Gkk.GKKBestellungEntry article)
    {
        var clonedBestellung = Bestellung;
        // The entry is removed by the list's own equality; if the entry is not in the list,
        // nothing is removed but the refresh still runs.
        clonedBestellung.Artikel.Remove(article);

        Bestellung = null;
        await Task.Delay(100);
        Bestellung = clonedBestellung;
    }

    private void Bestellung_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Keeps the reason text in step with the reason code. An empty code or "00" clears the
        // text. Any other code is looked up in Begründungen, and a code missing from that table
        // makes the indexer throw KeyNotFoundException.
        if (e.PropertyName == nameof(Gkk.GKKBestellung.Begruendung))
        {
            if (string.IsNullOrEmpty(Bestellung.Begruendung))
            {
                Bestellung.BegruendungText = string.Empty;
                return;
            }

            if (Bestellung.Begruendung == "00")
            {
                Bestellung.BegruendungText = string.Empty;
                return;
            }

            Bestellung.BegruendungText = Begründungen[Bestellung.Begruendung];
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The calling property's name is filled in automatically when no name is passed.
    /// </summary>
    public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
