/*
 * Creates Braden forms through a static Create that the factory interfaces wrap. Unlike the other
 * two factories, a blank Braden gets no seeded entries.
 */
using Telbezo.Data.Pocos;

namespace Telbezo.Data.Forms.Ratings
{
    public class BradenFactory : IFormByTemplateFactory
    {
        public bool IsSingle => true;

        public static Braden Create(Braden template = null)
        {
            Braden form;

            if (template == null)
            {
                form = new Braden();
            }
            else
            {
                form = template.Clone();
                form.Version++;
            }

            return form;
        }

        int IFormFactory.FormType => Braden.FormType;

        IForm IFormFactory.Create()
        {
            return Create(null);
        }

        IForm IFormByTemplateFactory.Create(IForm template)
        {
            // Passing any form that is not a Braden falls back to a new blank Braden.
            return Create(template as Braden);
        }
    }
}
