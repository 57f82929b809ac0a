/*
 * Builds Biography forms, either blank or as the next version of an existing form. Both factory
 * interface methods forward to the typed Create, so every entry point follows the same path.
 */
namespace Telbezo.Data.Forms.Biographies
{
    public class BiographyFactory : IFormByTemplateFactory
    {
        public bool IsSingle => true;
        public Biography Create(Biography template = null)
        {
            Biography form;
            if (template == null)
            {
                form = new Biography();

                // Seeds one empty-string value per localized key, so a new form starts with every
                // key present.
                foreach (var entry in Biography.Localization.ItemsA)
                {
                    form.Entries.Add(entry.Key, string.Empty);
                }
            }
            else
            {
                form = template.Clone();
                form.Version = form.Version + 1;
            }
            return form;
        }

        int IFormFactory.FormType => Biography.FormType;

        IForm IFormFactory.Create()
        {
            return Create(null);
        }

        IForm IFormByTemplateFactory.Create(IForm template)
        {
            return Create(template as Biography);
        }
    }
}
