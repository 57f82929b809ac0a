/*
 * Dialog screen that shows one editor at a time, chosen by title. Init stores the titles and
 * editor factories as parallel lists. Each change of SelectedTitle launches SetVM, which swaps the
 * shown editor under a lock. Commit and Cancel close the hosting dialog with Ok or Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Data.DataObject;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Utils;

namespace Telbezo.Module.Administration;

public class EditDataObjectViewModel : ScreenTD, IHideDialogTitle
{
    private readonly AsyncLock _lock = new AsyncLock();
    private string _selectedTitle;
    private object _vm;
    private Lazy<Task<IDataObjectEditBySubjectIdVM>>[] _factories;

    public List<string> Titles
    {
        get => _titles;
        private set => this.SetProperty(ref _titles, value, nameof(Titles));
    }
    public string SelectedTitle
    {
        get => _selectedTitle;
        set
        {
            // SetVM runs only on a real change and is not awaited here; StatusWatch tracks it as
            // busy work.
            if (SetProperty(ref _selectedTitle, value, () => SelectedTitle))
            {
                StatusWatch.SetBusy(SetVM(), nameof(SetVM));
            }
        }
    }
    
    public object VM
    {
        get => _vm;
        set => SetProperty(ref _vm, value, () => VM);
    }
    private List<string> _titles;

    public void SetSelectedTitle(string title)
    {
        SelectedTitle = title;
    }

    public void Init(IEnumerable<Tuple<string,Lazy<Task<IDataObjectEditBySubjectIdVM>>>> factories, string selectedTitle)
    {
        // Clearing first makes the next assignment a change, so SetVM also runs when the new title
        // equals the previous one.
        SelectedTitle = null;
        _factories = factories.Select(x => x.Item2).ToArray();
        Titles = factories.Select(x => x.Item1).ToList();
        SelectedTitle = selectedTitle;
    }

    private async Task SetVM()
    {
        // Serializes swaps so that fast selections cannot interleave deactivation and activation.
        using var locked = await _lock.LockAsync();
        
        int? index = null;
        // An empty or unknown title leaves index null, so VM is cleared.
        if (!string.IsNullOrEmpty(SelectedTitle) && Titles.Contains(SelectedTitle))
        {
            index = Titles.IndexOf(SelectedTitle);
        }

        if (VM is IDeactivate deactivate)
        {
            await deactivate.DeactivateAsync(false);
        }
            
        if (index != null)
        {
            // Revisiting a tab reuses the same Lazy task, so the editor is not started a second
            // time.
            VM = await _factories[index.Value].Value;
            if (VM is IActivate activate)
            {
                await activate.ActivateAsync();
            }
        }
        else
        {
            VM = null;
        }
    }

    public void Commit()
    {
        Close(DialogResult.Ok);
    }

    public void Cancel()
    {
        Close(DialogResult.Cancel);
    }

    public void Close(object dialogResult)
    {
        DialogHostViewModel.GetCurrent(this)?.TryClose(dialogResult);
    }
}
