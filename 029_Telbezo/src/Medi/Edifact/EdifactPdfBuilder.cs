using System.Text;

namespace Telbezo.Medi.Edifact;

/// <summary>
/// Puts an EDIFACT interchange header (UNOC, ISO 8859-1) in front of a PDF, as the GNV outbox
/// expects: sender and receiver are GNV addresses, the control reference ties UNB and UNZ together,
/// the patient segment is left out for documents that span several patients.
/// </summary>
public static class EdifactPdfBuilder
{
    public record Options(string Empfaenger, string Absender, int Dokumenttyp, string KontrollReferenz, DateTime Datum);

    public record Patient(string Nachname, string Vorname, string Titel, string Geschlecht, string Strasse, string Ort,
        string Svnr, DateTime? Geburtsdatum);

    public static byte[] PrependHeader(Options options, byte[] pdf, Patient? patient)
    {
        var segments = new List<string>
        {
            $"UNH+1+MEDRPT:D:96A:UN",
            $"BGM+{options.Dokumenttyp}",
            $"DTM+137:{options.Datum:yyyyMMddHHmm}:203",
        };
        if (patient is not null)
        {
            segments.Add($"PNA+PAT++{Esc(patient.Svnr)}:::SVNR+++SU:{Esc(patient.Nachname)}+GI:{Esc(patient.Vorname)}+TI:{Esc(patient.Titel)}");
            if (patient.Geburtsdatum is { } geb) segments.Add($"DTM+329:{geb:yyyyMMdd}:102");
            if (patient.Geschlecht.Length > 0) segments.Add($"PDI+{Esc(patient.Geschlecht)}");
            if (patient.Strasse.Length + patient.Ort.Length > 0) segments.Add($"ADR+++{Esc(patient.Strasse)}+{Esc(patient.Ort)}");
        }
        segments.Add($"UNT+{segments.Count + 1}+1");

        var header = new StringBuilder("UNA:+.? '")
            .Append($"UNB+UNOC:3+{Esc(options.Absender)}+{Esc(options.Empfaenger)}+{options.Datum:yyMMdd}:{options.Datum:HHmm}+{Esc(options.KontrollReferenz)}'");
        foreach (var s in segments) header.Append(s).Append('\'');
        header.Append($"UNZ+1+{Esc(options.KontrollReferenz)}'");

        return [.. Encoding.Latin1.GetBytes(header.ToString()), .. pdf];
    }

    /// <summary>Release character '?' before the EDIFACT separators.</summary>
    private static string Esc(string? s) => string.Concat((s ?? string.Empty).Select(c => c is '?' or '+' or ':' or '\'' ? $"?{c}" : $"{c}"));
}
