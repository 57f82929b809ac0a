/*
 * Creates Psychocheck forms, blank or derived from a template, with both interface overloads
 * routed into the typed Create.
 */
namespace Telbezo.Data.Forms.Psychochecks
{
    public class PsychocheckFactory : IFormByTemplateFactory
    {
        public bool IsSingle => true;
        public Psychocheck Create(Psychocheck template = null)
        {
            Psychocheck form;
            if (template == null)
            {
                form = new Psychocheck();

                foreach (var entry in Psychocheck.Localization.ItemsA)
                {
                    form.Entries.Add(entry.Key, string.Empty);
                }
            }
            else
            {
                // A template yields its clone with Version raised by one, so a template at version
                // 3 produces a form at version 4.
                form = template.Clone();
                form.Version = form.Version + 1;
            }
            return form;
        }

        int IFormFactory.FormType => Psychocheck.FormType;

        IForm IFormFactory.Create()
        {
            return Create(null);
        }

        IForm IFormByTemplateFactory.Create(IForm template)
        {
            // A template that is not a Psychocheck becomes null through as, giving a blank form
            // instead of an exception.
            return Create(template as Psychocheck);
        }
    }
}
