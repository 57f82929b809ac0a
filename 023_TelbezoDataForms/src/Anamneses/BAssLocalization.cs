/*
 * Loads the BAss question set by reading the embedded BAss.yml resource of this assembly as text
 * and passing it to the Parse extension; only Load creates instances.
 */
using System.Reflection;
using System.Resources;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

public class BAssLocalization
{
    private BAssLocalization() { }
    public static BAssLocalization Load()
    {
        using var streamReader = new StreamReader(typeof(BAssLocalization).Assembly.GetManifestResourceStream("Telbezo.Data.Forms.Anamneses.BAss.yml"));
        var questionSet = streamReader.ReadToEnd().Parse();
        return new BAssLocalization() { QuestionSet = questionSet };
    }

    public string Name => "BAss";
    public QuestionSet QuestionSet { get; private set; }
}
