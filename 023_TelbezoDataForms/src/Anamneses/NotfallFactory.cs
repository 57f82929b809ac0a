/*
 * Creates Notfall forms, either blank with one empty entry per question or cloned from a template
 * with its Version raised by one.
 */
using Telbezo.Data.Forms.Anamneses;

namespace Telbezo.Data.Forms.Anamneses;

public class NotfallFactory : IFormByTemplateFactory, IFormFactory
{
    public bool IsSingle => true;    
    public Notfall Create(Notfall? template = null)
    {
        Notfall data;
        if (template == null)
        {
            data = new Notfall();
            foreach (var item in Notfall.Localization.QuestionSet.Questions)
            {
                data.Entries.Add(item.FieldId, string.Empty);
            }
        }
        else
        {
            data = template.Clone();
            data.Version++;
        }
        return data;
    }

    int IFormFactory.FormType => Notfall.FormType;
    IForm IFormFactory.Create() => Create();
    /// <summary>
    /// A template that is not a Notfall becomes null through as, so a blank form results.
    /// </summary>
    IForm IFormByTemplateFactory.Create(IForm template) => Create(template as Notfall);
}
