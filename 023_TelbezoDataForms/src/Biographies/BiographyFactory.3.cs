/*
 * Creates Biography forms, either blank with one empty entry per ItemsA key of the localization or
 * cloned from a template with Version raised by one.
 */
namespace Telbezo.Data.Forms.Biographies;

public class BiographyFactory : IFormByTemplateFactory, IFormFactory
{
    public bool IsSingle => true;    
    public Biography Create(Biography? template = null)
    {
        Biography data;
        if (template == null)
        {
            data = new Biography();
            foreach (var item in Biography.Localization.ItemsA)
            {
                data.Entries.Add(item.Key, string.Empty);
            }
        }
        else
        {
            data = template.Clone();
            data.Version++;
        }
        return data;
    }

    int IFormFactory.FormType => Biography.FormType;
    IForm IFormFactory.Create() => Create();
    /// <summary>
    /// A template that is not a Biography becomes null through as, giving a blank form.
    /// </summary>
    IForm IFormByTemplateFactory.Create(IForm template) => Create(template as Biography);
}
