/*
 * Builds Biography forms: a blank one gets an empty entry for each ItemsA key, while a template is
 * cloned with Version raised by one.
 */
namespace Telbezo.Data.Forms.Biographies;
public class BiographyFactory : IFormByTemplateFactory, IFormFactory
{
public bool IsSingle => true;
public Biography Create(Biography? template = null)
{
Biography ret;
if (template == null)
{
ret = new Biography();
foreach (var item in Biography.Localization.ItemsA)
{
ret.Entries.Add(item.Key, string.Empty);
}
}
else
{
ret = template.Clone();
ret.Version++;
}
return ret;
}
int IFormFactory.FormType => Biography.FormType;
IForm IFormFactory.Create() => Create();
/// <summary>
/// A template that is not a Biography turns into null here, so a blank form is built.
/// </summary>
IForm IFormByTemplateFactory.Create(IForm template) => Create(template as Biography);
}
