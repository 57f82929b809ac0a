// Stand-in for ControlzEx.Theming.ThemeManager (comes with MahApps.Metro): ChangeTheme puts the
// MahApps.Brushes.* resources of a "Light.X"/"Dark.X" theme into the application's resources.
using System.Windows;
using System.Windows.Media;

namespace ControlzEx.Theming;

public class Theme(string name, ResourceDictionary resources)
{
    public string Name { get; } = name;
    public ResourceDictionary Resources { get; } = resources;
}

public class ThemeManager
{
    public static ThemeManager Current { get; } = new();

    static readonly Dictionary<string, Color> Accents = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Blue"] = Color.FromRgb(0x01, 0x7A, 0xCC),
        ["Red"] = Color.FromRgb(0xE5, 0x14, 0x00),
        ["Green"] = Color.FromRgb(0x60, 0xA9, 0x17),
        ["Orange"] = Color.FromRgb(0xFA, 0x68, 0x00),
    };

    Theme? _applied;

    public Theme? ChangeTheme(Application app, string themeName)
    {
        var parts = themeName.Split('.');
        var dark = parts[0].Equals("Dark", StringComparison.OrdinalIgnoreCase);
        // An unknown accent falls back to Blue here, and any base other than Dark counts as Light.
        // ControlzEx returns null for a theme name it does not know.
        var accent = parts.Length > 1 && Accents.TryGetValue(parts[1], out var c) ? c : Accents["Blue"];
        var resources = new ResourceDictionary();
        void Brush(string key, Color color) => resources["MahApps.Brushes." + key] = new SolidColorBrush(color);
        Brush("Accent", Color.FromArgb(0xCC, accent.R, accent.G, accent.B));
        Brush("ThemeBackground", dark ? Color.FromRgb(0x25, 0x25, 0x25) : Colors.White);
        Brush("ThemeForeground", dark ? Colors.White : Colors.Black);
        Brush("Control.Validation", Color.FromRgb(0xDB, 0x00, 0x0C));
        byte[] grays = [0x33, 0x7F, 0x9D, 0xA5, 0xB9, 0xCC, 0xD8, 0xE0, 0xEF, 0xF7];
        for (var i = 0; i < grays.Length; i++)
        {
            var g = dark ? (byte)(0xFF - grays[i]) : grays[i];
            Brush("Gray" + (i + 1), Color.FromRgb(g, g, g));
        }
        if (_applied != null) app.Resources.MergedDictionaries.Remove(_applied.Resources);
        app.Resources.MergedDictionaries.Add(resources);
        return _applied = new Theme(themeName, resources);
    }
}
