/*
 * Lists the labels of one label kind and lets the user hide or show them, edit a badge color and
 * text, and add new names. It also shows which subjects carry the selected label. Choosing a kind
 * in SelectedLabelType reloads Entries through Fill, and choosing an entry in SelectedEntry loads
 * Names through FillSubjects and refreshes the badge properties. Every change goes out as a
 * command through the engine. Fill then rebuilds all entries, and the entry with the same name is
 * selected again because the old Entry objects are replaced. The constructor and the setters start
 * Fill and FillSubjects without awaiting them, so the lists arrive after the call returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Media;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SubjectsQuery;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Module.Administration.Labels;

public class LabelsViewModel : INotifyPropertyChanged
{
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly IInformationProvider<string, Uid> _nameProvider;
    private Entry _selectedEntry;
    private Entry[] _entries;
    private string[] _names;
    private string _addLabelName;
    private string _selectedLabelType = "Berichte";

    /// <summary>
    /// Maps the display name of a label kind to the (label type, category) pair sent with every
    /// query and command; CanAdd and CanSetColor are true only for the pair whose type is 4.
    /// </summary>
    public Dictionary<string, (int, string)> AllLabelTypes { get; } = new()
    {
        { "Klienten", (4, "Label") },
        { "Berichte", (3, "Label") },
    };

    public LabelsViewModel(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
    {
        _cmdQryEngine = cmdQryEngine;
        _nameProvider = informationProviderFactory.OfName();
        Fill();
    }


    public string SelectedLabelType
    {
        get => _selectedLabelType;
        set
        {
            _selectedLabelType = value;
            // CanAdd and CanSetColor depend on the kind, so their notices go out with it; Fill
            // then runs unawaited, and Entries changes once both of its queries finish.
            OnPropertyChanged();
            OnPropertyChanged(nameof(CanAdd));
            OnPropertyChanged(nameof(CanSetColor));
            Fill();
        }
    }

    public Entry[] Entries
    {
        get => _entries;
        private set
        {
            _entries = value;
            OnPropertyChanged();
        }
    }

    public Entry SelectedEntry
    {
        get => _selectedEntry;
        set
        {
            _selectedEntry = value;
            // Starts loading the subject names for the new entry without waiting; BadgeColor and
            // BadgeText are computed from the entry on each read, so they only need to be
            // re-announced.
            FillSubjects();
            OnPropertyChanged();
            OnPropertyChanged(nameof(BadgeColor));
            OnPropertyChanged(nameof(BadgeText));
        }
    }

    public string[] Names
    {
        get => _names;
        private set
        {
            _names = value;
            OnPropertyChanged();
        }
    }

    public string AddLabelName
    {
        get => _addLabelName;
        set
        {
            _addLabelName = value;
            OnPropertyChanged();
        }
    }

    public bool CanSetColor => GetSelectedLabelType().Item1 == 4;

    public Color? BadgeColor
    {
        get => GetBadgeColorFromSelectedEntry();
        set
        {
            // A null color is stored as an empty string, which the getter reads back as null;
            // SetBadge is not awaited and reads SelectedEntry.Name, so it needs an entry to be
            // selected.
            var color = value.HasValue ? new ColorConverter().ConvertToString(value.Value) : string.Empty;
            var newBadge = LabelHelper.SetBadgeColor(SelectedEntry?.Badge, color);
            SetBadge(newBadge);
        }
    }

    public string BadgeText
    {
        get => GetBadgeTextFromSelectedEntry();
        set
        {
            var newBadge = LabelHelper.SetBadgeText(SelectedEntry?.Badge, value);
            SetBadge(newBadge);
        }
    }

    public async Task ToggleIsHidden()
    {
        if (SelectedEntry == null)
        {
            return;
        }

        // The name is kept because Fill builds new Entry objects, so the old reference would not
        // be found in Entries and the selection is restored by name.
        var name = SelectedEntry.Name;
        var labelType = GetSelectedLabelType();
        // Value is the inverse of the current flag, so a visible label becomes hidden and a hidden
        // one becomes visible.
        var cmd = new SetLabelIsHidden
        {
            LabelType = labelType.Item1, Category = labelType.Item2, Name = name, Value = !SelectedEntry.IsHidden
        };
        await _cmdQryEngine.ExecuteAsync(cmd);
        await Fill();

        SelectedEntry = Entries.Where(x => x.Name == name).FirstOrDefault();
    }

    /// <summary>
    /// Returns the pair for SelectedLabelType; a name that is not a key falls back to the first
    /// pair the dictionary enumerates.
    /// </summary>
    private (int, string) GetSelectedLabelType()
    {
        if (!AllLabelTypes.TryGetValue(SelectedLabelType, out var selected))
        {
            return AllLabelTypes.First().Value;
        }

        return selected;
    }

    private string GetBadgeTextFromSelectedEntry()
    {
        return LabelHelper.GetBadgeValues(SelectedEntry?.Badge).Item2 ?? string.Empty;
    }

    private Color? GetBadgeColorFromSelectedEntry()
    {
        var c = LabelHelper.GetBadgeValues(SelectedEntry?.Badge).Item1;
        // A badge with no color part, or no selected entry, yields no color.
        if (string.IsNullOrEmpty(c))
        {
            return null;
        }

        return (Color)new ColorConverter().ConvertFrom(c);
    }

    private async Task SetBadge(string badge)
    {
        var (t, cat) = GetSelectedLabelType();
        var name = SelectedEntry.Name;
        var cmd = new SetLabelBadge { LabelType = t, Category = cat, Name = name, Value = badge };
        await _cmdQryEngine.ExecuteAsync(cmd);
        await Fill();
        SelectedEntry = Entries.Where(x => x.Name == name).FirstOrDefault();
    }

    private async Task Fill()
    {
        var selected = GetSelectedLabelType();
        // The same query object runs twice, first without hidden labels and then with them; an
        // element of the full result counts as hidden when the visible result does not contain it.
        // Example: full {A, B} and visible {A} give A shown and B hidden. The entries are sorted
        // by name.
        var qry = new GetLabelNameAndBadges { InludeHidden = false, LabelType = selected.Item1, Category = selected.Item2 };
        var visible = await _cmdQryEngine.QueryEx(qry);
        qry.InludeHidden = true;
        var all = await _cmdQryEngine.QueryEx(qry);
        Entries = all.OrderBy(x => x.Item1).Select(x => new Entry { Name = x.Item1, Badge = x.Item2, LabelType = selected.Item1, IsHidden = !visible.Contains(x) }).ToArray();
    }

    private async Task FillSubjects()
    {
        // With nothing selected, the name list is emptied instead of queried.
        if (SelectedEntry == null)
        {
            Names = [];
            return;
        }

        var item = GetSelectedLabelType();
        // Finds the subjects that carry the selected label from one year before today onward.
        var qry = new GetSubjectIdsByLabelsQuery
        {
            LabelType = item.Item1,
            Category = item.Item2,
            Name = SelectedEntry.Name,
            From = LocalDate.Today.AddYears(-1)
        };
        var subjectIds = await _cmdQryEngine.QueryEx(qry);
        // The names are fetched for all ids in one batch first, so that GetSync can answer each
        // id; the result is sorted alphabetically.
        await _nameProvider.Catch(subjectIds);
        Names = subjectIds.Select(x => _nameProvider.GetSync(x)).ToArray().OrderBy(x => x).ToArray();
    }

    public bool CanAdd => GetSelectedLabelType().Item1 == 4;

    public async Task Add()
    {
        // Null or empty input is ignored; input of only whitespace passes this check and is sent
        // as an empty name after Trim.
        if (!string.IsNullOrEmpty(AddLabelName))
        {
            var addName = AddLabelName.Trim();
            var labelType = GetSelectedLabelType();
            var cmd = new AddLabelName { Category = labelType.Item2, LabelType = labelType.Item1, Name = addName };
            await _cmdQryEngine.ExecuteAsync(cmd);
            await Fill();
            // The new entry is found by its trimmed name and selected, and then the input box is
            // cleared.
            SelectedEntry = Entries.Where(x => x.Name == addName).FirstOrDefault();
            AddLabelName = string.Empty;
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public class Entry
    {
        public string Name { get; set; }

        public string Badge { get; set; }

        public bool IsHidden { get; set; }

        public int LabelType { get; set; }
    }
}
