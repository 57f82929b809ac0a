/*
 * Swaps font-related resources in a WPF application's resource dictionary at run time. ChangeSize
 * copies each entry of a size dictionary, such as SizeM, into the target resources and replaces
 * any existing keys. SetFont points five font keys at the Roboto family embedded in the client
 * assembly.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Telbezo.Infrastructure
{
    public static class FontManager
    {
        public static void ChangeSize(Application app, ResourceDictionary size)
        {
            ChangeSize(app.Resources, size);
        }

        public static void ChangeSize(ResourceDictionary r, ResourceDictionary size)
        {
            ApplyResourceDictionary(size, r);
        }

        private static void ApplyResourceDictionary(ResourceDictionary newRd, ResourceDictionary oldRd)
        {
            foreach (System.Collections.DictionaryEntry p in newRd)
            {
                // Remove comes before Add because ResourceDictionary.Add throws on an existing
                // key, so the pair acts as an overwrite.
                if (oldRd.Contains(p.Key)) oldRd.Remove(p.Key);
                oldRd.Add(p.Key, p.Value);
            }
        }

        public static readonly ResourceDictionary SizeM = new ResourceDictionary
        {
            Source = new System.Uri("pack://application:,,,/Telbezo.Infrastructure.Client;component/Resources/TelbezoSizeM.xaml")
        };

        public static void SetFont(Application app)
        {
            // First throws InvalidOperationException if no family with the source ./#Roboto is
            // found at that location.
            var font = Fonts.GetFontFamilies(new System.Uri("pack://application:,,,/Telbezo.Infrastructure.Client;component/Resources/#Roboto"))
                .Where(x => x.Source == "./#Roboto")
                .First();

            foreach (var k in new[] { "DefaultFont", "HeaderFontFamily", "ContentFontFamily", "ToggleSwitchFontFamily", "ToggleSwitchHeaderFontFamily" })
            {
                if (app.Resources.Contains(k)) app.Resources.Remove(k);
                app.Resources.Add(k, font);
            }
        }
    }
}
