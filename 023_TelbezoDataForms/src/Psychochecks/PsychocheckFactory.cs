/*
 * Creates Psychocheck forms: without a template, a new form whose Entries get an empty string for
 * each ItemsA key; with one, template.Clone() with Version raised by one.
 */
namespace Telbezo.Data.Forms.Psychochecks;

public class PsychocheckFactory : IFormByTemplateFactory, IFormFactory
{
    public bool IsSingle => true;

    public Psychocheck Create(Psychocheck template = null)
    {
        var form = template == null ? new Psychocheck() : template.Clone();

        if (template == null)
        {
            foreach (var item in Psychocheck.Localization.ItemsA)
            {
                form.Entries.Add(item.Key, string.Empty);
            }
        }
        else
        {
            form.Version++;
        }

        return form;
    }

    // IFormFactory members
    int IFormFactory.FormType => Psychocheck.FormType;

    IForm IFormFactory.Create() => Create();

    // IFormByTemplateFactory members
    IForm IFormByTemplateFactory.Create(IForm template) => Create(template as Psychocheck);
}
