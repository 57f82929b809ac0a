/*
 * Opens a tabbed edit dialog for one data object of a subject. It resolves the subject's attribute
 * and keeps the editors the user may use for that attribute. It then picks the one matching the
 * requested object and adds same-group editors as more tabs. After OK, each started editor that
 * supports it finishes its edit on the same unit of work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Services;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Dialog;
using Tuple = System.Tuple;

namespace Telbezo.Module.Administration;

public class EditDataObjectStrategy : IEditDataObjectStrategy
{
    private readonly IEnumerable<Lazy<IDataObjectEditBySubjectIdVM,DataObjectEditVMMetadata>> _editBySubjectIdvm;
    private readonly IContextPolicyClient _policyClient;
    private readonly Func<EditDataObjectViewModel> _editDataObjectViewModel;
    private readonly IDialogManager _dialogManger;
    private readonly IInformationProvider<long, Uid> _subjectAttributeInformationProvider;

    public EditDataObjectStrategy(
        IEnumerable<Lazy<IDataObjectEditBySubjectIdVM,DataObjectEditVMMetadata>> editBySubjectIdvm,
        IContextPolicyClient policyClient,
        Func< EditDataObjectViewModel> editDataObjectViewModel,
        IDialogManager dialogManger,
        IInformationProviderFactory informationProviderFactory)
    {
        _editBySubjectIdvm = editBySubjectIdvm;
        _policyClient = policyClient;
        _editDataObjectViewModel = editDataObjectViewModel;
        _dialogManger = dialogManger;
        _subjectAttributeInformationProvider = informationProviderFactory.OfSubjectAttribute();
    }

    public async Task<bool> Edit(IUnitOfWork uow, Uid subjectId, DataObjectInfo info)
    {
        bool result = false;
        var intId = await _subjectAttributeInformationProvider.GetAsync(subjectId);
        // The provider yields a long, which is narrowed to int before it becomes the enum value.
        var attribute = (SubjectAttribute)(int)intId;
        var permissions = await _policyClient.GetPermissions(_editBySubjectIdvm.Select(x => x.Metadata.Permission));

        // Editors without a permission always pass, while others pass only if granted; all must
        // also list this subject attribute in their metadata.
        var list = _editBySubjectIdvm.Where(x => x.Metadata.Permission == null || permissions.Contains(x.Metadata.Permission))
            .Where(x => x.Metadata.SubjectAttribute.Contains(attribute, false)).ToList();
        
        // Without an editor for this info, no dialog is shown and Edit returns false.
        var vm =  list.FirstOrDefault(x => x.Metadata.DataObjectInfo == info);

        if (vm != null)
        {
            List<Lazy<IDataObjectEditBySubjectIdVM, DataObjectEditVMMetadata>> hilfsVms = new List<Lazy<IDataObjectEditBySubjectIdVM, DataObjectEditVMMetadata>>(){vm};
            if (!string.IsNullOrEmpty(vm.Metadata.Group))
            {
                foreach (var candidate in list.Where(x => x.Metadata.Group == vm.Metadata.Group))
                {
                    // Deduplicates by title, so the requested editor keeps its tab and any group
                    // member with a title already in use is dropped.
                    if (!hilfsVms.Where(x => x.Metadata.Title == candidate.Metadata.Title).Any())
                    {
                        hilfsVms.Add(candidate);
                    }
                }
            }
            // Tabs are ordered by Sort, then Title, and each Lazy defers StartEdit, so
            // StartEditBySubjectId runs only for tabs that are actually opened.
            var factories = hilfsVms.OrderBy(x => x.Metadata.Sort).ThenBy(x => x.Metadata.Title).Select(x =>
                new Tuple<string, Lazy<Task<IDataObjectEditBySubjectIdVM>>>(x.Metadata.Title,
                    new Lazy<Task<IDataObjectEditBySubjectIdVM>>(()=>StartEdit(x.Value, uow, subjectId)))).ToList();
                
            var model = _editDataObjectViewModel();
            model.Init(factories, vm.Metadata.Title);

            if (await _dialogManger.ShowDialogAsync(model, DialogResults.OkCancel, "Bearbeiten",DialogResult.Ok, DialogResult.Cancel) == DialogResult.Ok)
            {
                // Only editors whose start was triggered and succeeded, and that implement
                // IDataObjectEndEditVM, get EndEdit, one after another.
                foreach (var vm_result in factories.Where(x=>x.Item2.IsValueCreated && x.Item2.Value != null && x.Item2.Value.IsSuccess()).Select(x=>x.Item2.Value.Result).Where(x=>x is IDataObjectEndEditVM).Select(x=>x as IDataObjectEndEditVM))
                {
                    await vm_result.EndEdit(uow);
                }

                result = true;
            }
        }

        return result;
    }
    
    /// <summary>
    /// Hands back the same editor once it has loaded the subject, so the tab's task yields a ready
    /// instance.
    /// </summary>
    private async Task<IDataObjectEditBySubjectIdVM> StartEdit(IDataObjectEditBySubjectIdVM vm, IUnitOfWork uow, Uid subjectId)
    {
        await vm.StartEditBySubjectId(uow, subjectId);
        return vm;
    }
}
