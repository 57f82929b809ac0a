/*
 * Dialog view model that shows selectable entries and disabled entries, each a dictionary from key
 * to name, and closes its hosting dialog with Ok or Cancel. After Ok, Selected holds the chosen
 * key, or null when the empty choice was taken.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;


namespace Telbezo.Module.Forms.Wpf;

public class ChooseTemplateViewModel : Screen, IHideDialogTitle
{
    private string _selected;
    public ChooseTemplateViewModel(Dictionary<string, string> chooseFrom, Dictionary<string, string> disabled)
    {
        ChooseFrom = chooseFrom;
        Disabled = disabled;
    }

    public Dictionary<string, string> ChooseFrom
    {
        get;
    }

    public Dictionary<string, string> Disabled
    {
        get;
    }

    public string Selected
    {
        get => _selected;
        set => this.SetProperty(ref _selected, value);
    }

    public void Choose(KeyValuePair<string, string> entry)
    {
        Selected = entry.Key;
        // A null key leaves the dialog open instead of closing it with Ok.
        if(Selected != null) Close(DialogResult.Ok);
    }

    public void ChooseEmpty()
    {
        Selected = null;
        Close(DialogResult.Ok);
    }

    public void Close(object dialogResult)
    {
        // Without a current dialog host the call does nothing and the dialog stays open.
        var dialogHost = DialogHostViewModel.GetCurrent(this);
        dialogHost?.TryClose(dialogResult);
    }

    public void Close()
    {
        Close(DialogResult.Ok);
    }

    public void Cancel()
    {
        Close(DialogResult.Cancel);
    }
}
