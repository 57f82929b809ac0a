/*
 * A resource filter that runs before model binding and removes the form, form-file and jQuery form
 * value providers, so no action parameter is bound from form fields or uploaded files.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Telbezo.Server.Controllers;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
public class DisableFormValueModelBindingAttribute : Attribute, IResourceFilter
{
    public void OnResourceExecuting(ResourceExecutingContext context)
    {
        var factories = context.ValueProviderFactories;
        factories.RemoveType<FormValueProviderFactory>();
        factories.RemoveType<FormFileValueProviderFactory>();
        factories.RemoveType<JQueryFormValueProviderFactory>();
    }

    /// <summary>
    /// There is nothing to undo after the action runs.
    /// </summary>
    public void OnResourceExecuted(ResourceExecutedContext context)
    {
    }
}
