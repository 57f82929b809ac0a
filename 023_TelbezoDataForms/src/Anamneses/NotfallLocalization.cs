/*
 * Loads the Notfall question set from the embedded Notfall.yml resource of this assembly, reading
 * it fully as text and parsing it with the Parse extension; only Load creates instances.
 */
using System.Reflection;
using System.Resources;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

public class NotfallLocalization
{
    private NotfallLocalization() { }
    public static NotfallLocalization Load()
    {
        using var streamReader = new StreamReader(typeof(NotfallLocalization).Assembly.GetManifestResourceStream("Telbezo.Data.Forms.Anamneses.Notfall.yml"));
        var questionSet = streamReader.ReadToEnd().Parse();
        return new NotfallLocalization() { QuestionSet = questionSet };
    }

    public string Name => "Notfall";
    public QuestionSet QuestionSet { get; private set; }
}
