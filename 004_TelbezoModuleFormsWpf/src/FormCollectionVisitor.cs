/*
 * Base for visitors that add one new form of a fixed type to a forms collection, by default only
 * when the collection holds no forms yet. Apply gets the form type's factory from a global
 * locator. Template factories query earlier form references for the subject, keep one per name,
 * and build the new form from one of them: directly when the factory is single, otherwise through
 * a ChooseTemplateViewModel dialog. IsValid rejects day-span templates that the current user
 * already owns for the collection's date. When no template is used, a reference-aware factory or
 * the plain factory creates the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.Forms;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Forms.Wpf;

public abstract class FormCollectionVisitor<T> : IFormCollectionVisitor where T : IForm
{
    private readonly ICmdQryEngine engine;
    private readonly IDialogManager dialogManager;

    /// <summary>
    /// Also exposed through the protected AuthenticationContext property. When it is null, IsValid
    /// skips the ownership check.
    /// </summary>
    protected IAuthenticationContext authenticationContext;
    public abstract string Name
    {
        get;
    }
    public abstract int FormType
    {
        get;
    }
    /// <summary>
    /// When set, this is the earliest date in the reference query; null leaves the query without a
    /// lower date limit.
    /// </summary>
    public abstract DateTime? FormReferenceDateFromLowerLimit
    {
        get;
    }

    protected FormCollectionVisitor(ICmdQryEngine engine, IDialogManager dialogManager, IAuthenticationContext authenticationContext)
    {
        this.engine = engine;
        this.dialogManager = dialogManager;
        this.authenticationContext = authenticationContext;
    }

    protected IAuthenticationContext AuthenticationContext
    {
        get => authenticationContext;
        set => authenticationContext = value;
    }
    public virtual async Task Apply(IFormsCollection formsCollection)
    {
        // With the default CanVisit, nothing is added to a collection that already has forms.
        if(!await CanVisit(formsCollection)) return;
        var flc = FormLocatorsContainer.Instance;
        var factory = flc.CreateFactory(FormType);
        IForm add = null;
        if(factory is IFormByTemplateFactory ft)
        {
            var c = new Telbezo.Data.Cqrs.References.GetFormReferencesOfFormTypeQuery
            {
                FormType = FormType,
                SubjectId = formsCollection.SubjectId,
                DateFrom = FormReferenceDateFromLowerLimit.HasValue ? FormReferenceDateFromLowerLimit.ToLocalDateEx() : null,
                DateReasons = LocalDate.Today, //data from past .. today + reasons from the past and today
            };
            var refs = await engine.QueryEx(c);
            var refResults = refs.ToList();
            if(refResults.Count != 0)
            {
                //keep only one form reference per name, preferring one with a reason
                foreach(var p in refResults.GroupBy(x=>x.Name).Where(x=>x.Count()>1).ToArray())
                {
                    foreach(var x in p.OrderByDescending(x => x.ReasonId!=null).Skip(1))
                    {
                        refResults.Remove(x);
                    }
                }
            }
            if(refResults.Count != 0)
            {
                //if previous documents of same form for the same period
                if(ft.IsSingle)
                {
                    // A single-template factory considers only the first remaining reference. If
                    // IsValid rejects it, the user sees a message and nothing is added.
                    if(!await IsValid(formsCollection, refResults.First()))
                    {
                        string message =
                            "Für dieses Formular wurde von Ihnen heute bereits ein Bericht erstellt.\r\n\r\nÄndern Sie diesen, anstatt hier einen neuen zu erstellen.\r\n";
                        await dialogManager.ShowMessageAsync(message, DialogResults.Ok);
                        return;

                    }
                    add = ft.Create(flc.CreateData(refResults.First().FormContainerTuple.Container));
                    // Previous links the new form to the subject text it was built from.
                    if(add is IFormWithVersion vf)
                    {
                        vf.Previous = refResults.First().FormContainerTuple.Reference.SubjectTextId;
                    }
                }
                else
                {
                    // ToDictionary requires every ObjectId among the remaining references to be
                    // unique.
                    var oneOf=refResults.ToDictionary(x => x.ObjectId, x => x.Name);
                    var disabled = new Dictionary<string, string>();
                    foreach(var entry in refResults)
                    {
                        // Rejected references move from the selectable set to the disabled set, so
                        // the dialog can show them without letting them be picked.
                        if(!await IsValid(formsCollection, entry))
                        {
                            oneOf.Remove(entry.ObjectId);
                            disabled.Add(entry.ObjectId,entry.Name);
                        }
                    }
                    var chooseVm = new ChooseTemplateViewModel(oneOf, disabled);
               
                    // Cancel, or any result other than Ok, ends Apply without adding a form.
                    if (await dialogManager.ShowDialogAsync(chooseVm, DialogResults.OkCancel) != DialogResult.Ok)
                    {
                        return;
                    }
                    // An empty Selected, as set by ChooseEmpty, skips the template, so add stays
                    // null and the empty-form path below runs.
                    if(!string.IsNullOrEmpty(chooseVm.Selected))
                    {
                        var r = refResults.Where(x => x.ObjectId == chooseVm.Selected).FirstOrDefault()?.FormContainerTuple;
                        if(r?.Container != null)
                        {
                            add = ft.Create(flc.CreateData(r?.Container));
                            if(add is IFormWithVersion gr)
                            {
                                gr.Previous = r?.Reference.SubjectTextId;
                            }
                        }
                    }
                }
            }
        }

        // Reached when the factory is not a template factory, when no references were found, or
        // when no template was chosen.
        if(add == null)
        {
            if(factory is IFormWithReferenceFactory fwr)
            {
                add = fwr.Create(null, formsCollection.SubjectTextId.ToGuidString()); //hier wird - wenn verfügbar die defaultvoorlage geladen
            }
            else
            {
                add = factory.Create();
            }
        }
        if(add != null)
        {
            formsCollection.AddForm(add);
        }
    }


    /// <summary>
    /// Returns false only for a day-span form whose reference ends on the collection's date and
    /// whose subject text is owned by the current user. Every other case counts as valid, including
    /// a null authentication context or no matching subject text.
    /// </summary>
    async Task<bool> IsValid(IFormsCollection formsCollection, Telbezo.Data.Cqrs.References.GetFormReferencesResult entry)
    {


        var formContainer = entry.FormContainerTuple.Container;
        // The as-cast yields null for data that does not implement IFormAsReference2. Such data
        // fails the Span check, so the entry counts as valid.
        var f = FormLocatorsContainer.Instance.CreateData(formContainer) as IFormAsReference2;

        //zur Überprüfung des Gültigkeitsbereichs wird in diesem Fall immer die fix vergebene Uid des Subjekttextes genommen
        if(f?.Span == Span.Day && formsCollection.Date.Date == entry.FormContainerTuple.Reference.DateTo.Date.ToDateTimeEx())
        {
            var predCreate = new DataObjectQueryPredicateParameterBuilder()
                .SetId(entry.FormContainerTuple.Reference.SubjectTextId)
                .Build();
            var cs = new SubjectTextsQuery { Where = predCreate };
            var createdByArray = await engine.QueryEx(cs);

            //if user is me and same day..jst display message and do not allow opening new form
            if(authenticationContext != null)
            {
                var currentUser = await authenticationContext.GetPrincipal();
                if(createdByArray.FirstOrDefault()?.OwnerId?.ToGuidEx2() == currentUser.Identity.SubjectId) //hier werden nur Formulare angezeigt, die man selbst angelegt hat = owner
                {
                    return false;
                }
            }
        }
        return true;
    }

    public virtual Task<bool> CanVisit(IFormsCollection formsCollection)
    {
        // True only when Forms is non-null and empty. For a null collection or null Forms, Any()
        // gives null, !null is null, and null == true is false.
        return Task.FromResult(!formsCollection?.Forms?.Any() == true);
    }
}
