/*
 * Turns the FHIR JSON of the Asp-Liste into an AspListe and writes it as a zip holding one
 * serialized entry, the same form that is loaded back from the embedded resource. Reading walks
 * the concept array, takes code and display from each concept, and folds every property into the
 * entry by its normalized code. Properties with unknown codes are dropped.
 */
using System.IO.Compression;
using System.Text.Json;
using Google.Protobuf;
using Telbezo.Data.Cqrs.Care;

namespace Telbezo.Medi.Asp;

/// <summary>
/// Reads the Asp-Liste (FHIR CodeSystem "asp-liste" as JSON) and stores it as asp.zip: one zip
/// entry holding the serialized AspListe, the form AspListe.Load reads.
/// </summary>
public static class AspReader
{
    /// <summary>The asp.zip embedded in Telbezo.Common next to the AspListe message.</summary>
    public const string ResourceName = "Telbezo.Data.AspListe.asp.zip";

    public static AspListe LoadFromAssembly()
    {
        // A missing resource fails at once with an error naming it, instead of passing null to
        // Load.
        using var stream = typeof(AspListe).Assembly.GetManifestResourceStream(ResourceName)
            ?? throw new InvalidOperationException($"Resource {ResourceName} fehlt");
        return AspListe.Load(stream);
    }

    public static async Task<AspListe> Read(string fileName)
    {
        await using var file = File.OpenRead(fileName);
        using var doc = await JsonDocument.ParseAsync(file);
        var result = new AspListe();
        // A document without a concept property gives an empty list rather than an error.
        if (!doc.RootElement.TryGetProperty("concept", out var concepts)) return result;
        foreach (var concept in concepts.EnumerateArray())
        {
            var entry = new AspEntry
            {
                Code = Text(concept, "code"),
                Display = Text(concept, "display"),
            };
            if (concept.TryGetProperty("property", out var properties))
            {
                foreach (var property in properties.EnumerateArray())
                    Set(entry, Text(property, "code"), Value(property));
            }
            // A concept with no bezeichnung property takes its display as the name.
            if (entry.Bezeichnung.Length == 0) entry.Bezeichnung = entry.Display;
            result.Entries.Add(entry);
        }
        return result;
    }

    public static async Task Write(AspListe liste, string zipFileName, string entryName)
    {
        await using var file = File.Create(zipFileName);
        using var zip = new ZipArchive(file, ZipArchiveMode.Create);
        // Using declarations dispose in reverse order, so the entry stream is closed before the
        // archive and the file, and its data is in the zip when the archive is finished.
        await using var entry = zip.CreateEntry(entryName, CompressionLevel.Optimal).Open();
        liste.WriteTo(entry);
    }

    /// <summary>
    /// A missing property or a non-string value, such as a number, gives an empty string.
    /// </summary>
    private static string Text(JsonElement e, string name) =>
        e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() ?? string.Empty : string.Empty;

    private static string Value(JsonElement property)
    {
        foreach (var p in property.EnumerateObject())
        {
            // The first member whose name starts with "value" is used, e.g.
            // {"code":"inhaber","valueString":"X"} gives "X"; members such as code are skipped.
            if (!p.Name.StartsWith("value")) continue;
            return p.Value.ValueKind switch
            {
                JsonValueKind.String => p.Value.GetString() ?? string.Empty,
                JsonValueKind.Object => Text(p.Value, "display") is { Length: > 0 } d ? d : Text(p.Value, "code"),
                _ => p.Value.ToString(),
            };
        }
        // A property without any value member yields an empty string.
        return string.Empty;
    }

    /// <summary>
    /// Property codes are compared without case, '_' and '-'; a property given several times
    /// (e.g. several active ingredients) is kept one per line.
    /// </summary>
    private static void Set(AspEntry entry, string code, string value)
    {
        static string Add(string old, string v) => old.Length == 0 ? v : old + Environment.NewLine + v;
        // Normalizing the code lets "active_ingredient" and "Active-Ingredient" both reach the
        // activeingredient case; any other code falls through and is ignored.
        switch (code.Replace("_", "").Replace("-", "").ToLowerInvariant())
        {
            case "bezeichnung": entry.Bezeichnung = Add(entry.Bezeichnung, value); break;
            case "medikationdarreichungsform": entry.MedikationDarreichungsform = Add(entry.MedikationDarreichungsform, value); break;
            case "medikationartanwendung": entry.MedikationArtAnwendung = Add(entry.MedikationArtAnwendung, value); break;
            case "activeingredient": entry.ActiveIngredient = Add(entry.ActiveIngredient, value); break;
            case "medikationmengenart": entry.MedikationMengenart = Add(entry.MedikationMengenart, value); break;
            case "inhaber": entry.Inhaber = Add(entry.Inhaber, value); break;
            case "packungsgroesse": entry.Packungsgroesse = Add(entry.Packungsgroesse, value); break;
        }
    }
}
