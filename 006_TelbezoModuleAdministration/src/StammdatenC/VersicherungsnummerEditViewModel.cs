/*
 * StartEdit must supply the record before any setter runs, because the setters write straight into
 * it; until then the getters return null. Entering a number while no birth date is set may derive
 * a birth date from the number. Changing either value otherwise re-evaluates the warning through
 * EvalSVNummer. Editing starts unlocked, and Unlock re-enables editing only after the user
 * confirms a dialog.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Fensavio;
using Telbezo.Data.DataObject;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Administration.StammdatenC;

/// <summary>
/// Edits the insurance number and birth date of one FensavioStammdaten record, raising
/// ShowWarningSV when the two disagree according to VNummerHelper.
/// </summary>
public class VersicherungsnummerEditViewModel : ScreenTD, IDataObjectEditVM
{
    private readonly IDialogManager _dialogManager;
    private FensavioStammdaten _stammdaten;
    private bool _showWarningSV;
    private bool _lockData;

    public VersicherungsnummerEditViewModel(IDialogManager dialogManager)
    {
        _dialogManager = dialogManager;
    }

    public bool ShowWarningSV
    {
        get => _showWarningSV;
        set => SetProperty(ref _showWarningSV, value, () => ShowWarningSV);
    }


    public string VersicherungsNummer
    {
        get => _stammdaten?.VersicherungsNummer;
        set
        {
            _stammdaten.VersicherungsNummer = value;
            // Without a birth date, a date is derived instead of a warning being checked. When the
            // pattern matches and its mm group reads 13, the jj group is read as 19jj, and that
            // year is used if the age this year is 21 to 79. Example: jj 60 gives 1960, and
            // January 1 of 1960 is set through the Geburtsdatum setter, which then evaluates the
            // warning.
            if (Geburtsdatum == null)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    var m = VNummerHelper.VNummerPattern().Match(value);
                    if (m.Success && m.Groups["mm"].Value == "13")
                    {
                        var birthYear = int.Parse("19" + m.Groups["jj"].Value);
                        var age = DateTime.Today.Year - birthYear;
                        if (age is > 20 and < 80)
                        {
                            Geburtsdatum = new LocalDate(birthYear, 1, 1);
                        }
                    }
                }
            }
            else
            {
                EvalSVNummer();
            }

            NotifyOfPropertyChange(() => VersicherungsNummer);
        }
    }

    public LocalDate Geburtsdatum
    {
        get => _stammdaten?.Geburtsdatum;
        set
        {
            // A date today or later is moved back 100 years, so the day after today becomes the
            // same day a century earlier.
            if (value >= LocalDate.Today)
            {
                _stammdaten.Geburtsdatum = value.AddYears(-100);
            }
            else
            {
                _stammdaten.Geburtsdatum = value;
            }

            EvalSVNummer();
            NotifyOfPropertyChange(() => Geburtsdatum);
        }
    }

    public bool LockData
    {
        get => _lockData;
        set
        {
            _lockData = value;
            NotifyOfPropertyChange(() => LockData);
            NotifyOfPropertyChange(() => CanEditData);
        }
    }

    /// <summary>
    /// Editing starts allowed because _lockData defaults to false.
    /// </summary>
    public bool CanEditData => !_lockData;

    public DateTime Since { get; set; }

    public async Task Unlock()
    {
        var dr = await _dialogManager.ShowMessageAsync(
            "Stammdaten dürfen nur korrigiert und nicht überschrieben werden. Achten Sie darauf, dass Sie durch die Änderung nicht die Person ändern! Sie können alternativ eine neue Person anlegen." +
            Environment.NewLine + Environment.NewLine + "Wollen Sie wirklich die Stammdaten dieser Person korrigieren?",
            DialogResults.YesNo);
        // Only Yes unlocks; any other answer leaves LockData unchanged.
        if (dr == DialogResult.Yes)
        {
            LockData = false;
        }
    }

    public Task StartEdit(IDataObject d)
    {
        // The cast throws for any record that is not a FensavioStammdaten; the notices make the
        // bindings read the new record.
        _stammdaten = (FensavioStammdaten)d;
        NotifyOfPropertyChange(() => Geburtsdatum);
        NotifyOfPropertyChange(() => VersicherungsNummer);
        return Task.CompletedTask;
    }

    private void EvalSVNummer()
    {
        var showWarning = false;
        // Without a record, no warning is shown.
        if (_stammdaten != null)
        {
            showWarning = VNummerHelper.HasDifferentBirthdate(_stammdaten.VersicherungsNummer,
                _stammdaten.Geburtsdatum);
        }

        ShowWarningSV = showWarning;
    }

    protected override Task OnActivateAsync(CancellationToken cancellationToken)
    {
        // Re-announcing both values on activation refreshes the bindings to the record that
        // StartEdit set.
        NotifyOfPropertyChange(() => Geburtsdatum);
        NotifyOfPropertyChange(() => VersicherungsNummer);
        return base.OnActivateAsync(cancellationToken);
    }
}
