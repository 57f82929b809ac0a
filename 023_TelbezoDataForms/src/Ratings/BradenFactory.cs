/*
 * Creates Braden forms, either new or as template.Clone() with Version raised by one, e.g. 2 to 3.
 */
using System;
namespace Telbezo.Data.Forms.Ratings;

public class BradenFactory : IFormByTemplateFactory, IFormFactory
{
    public bool IsSingle => true;

    public static Braden Create(Braden template = null)
    {
        var form = template == null ? new Braden() : template.Clone();

        if (template != null)
        {
            form.Version++;
        }

        return form;
    }

    // IFormFactory members
    int IFormFactory.FormType => Braden.FormType;

    IForm IFormFactory.Create() => Create();

    // IFormByTemplateFactory members
    IForm IFormByTemplateFactory.Create(IForm template) => Create(template as Braden);
}
