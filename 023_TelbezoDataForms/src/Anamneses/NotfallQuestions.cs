/*
 * Defines the fixed question set for the emergency-plan form: eight questions, I301 to I308, at
 * positions 1 to 8. Two are free-text questions and six are WithNote questions with fixed options.
 * The set's Id is Notfall.Name, so the form and its questions share one identifier, and Notfall
 * returns this set through IQuestionAnswerSet.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

public static class NotfallQuestions
{
    /// <summary>
    /// Created once by the static initializer, so every access returns the same instance. Text
    /// questions pass a second string but no options, and WithNote questions list their choices in
    /// options.
    /// </summary>
    public static QuestionSet QuestionSet { get; } = new()
    {
        Id = Notfall.Name
        , Text = "Plan für Notfälle"
        , Questions =
        [
            new Question("I301", 1, QuestionType.Text
                , "Medizinischer Hintergrund"
                , "Hauptdiagnose und relevante Nebendiagnosen"
            )

            , new Question("I302", 2, QuestionType.WithNote
                , "Entscheidungs- und Urteilsfähigkeit ist gegeben?"
                , options: ["Ja", "Überwiegend Ja", "Überwiegend Nein", "Nein"]
            )

            , new Question("I303", 3, QuestionType.WithNote
                , "Patientenverfügung"
                , "gültig bis / Bemerkung"
                , options: ["keine vorhanden", "vorhanden", "vorhanden (gültig bis:)", "verbindliche vorh.", "verbindliche vorh. (gültig bis:)", "beachtliche vorh.", "beachtliche vorh. (gültig bis:)"]
            )

            , new Question("I304", 4, QuestionType.WithNote
                , "Vertretungsbefugnis"
                , options: ["keine vorhanden", "vorhanden"]
            )

            , new Question("I305", 5, QuestionType.WithNote
                , "Vorsorgevollmach"
                , options: ["keine vorhanden", "vorhanden"]
            )

            , new Question("I306", 6, QuestionType.WithNote
                , "Erwachsenenvertretung"
                , options: ["keine", "Gewählte", "Gesetzliche", "Gerichtliche"]
            )

            , new Question("I307", 7, QuestionType.Text
                , "Hinweise für Ablehnung medizinischer Maßn. durch PatientIn"
                , "mutmaßlicher Patientenwillen"
            )

            , new Question("I308", 8, QuestionType.WithNote
                , "Die Angehörigen sind über die Situation informiert"
                , options: ["Ja", "Nein"]
                )
        ]
    };
}
