/*
 * Defines a single shared question set for the BESD dementia pain rating: its German labels, the
 * answer options, and the point values that feed the score. The first question records the
 * assessment situation and can take a note; its options carry no score. The next five questions
 * each offer options 0 to 2, and each option's score equals its value. The last question is free
 * text with no options. Field ids run from 0 to 6 in list order.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Ratings
{
    /// <summary>
    /// Static holder for the set. It has no other state, so the set can be read without creating an
    /// instance.
    /// </summary>
    public static class BesdQuestions
    {
        /// <summary>
        /// The initializer runs once, when the class is first used, and every read returns that
        /// same instance, so all readers share one set. Consumers such as the view model pick out
        /// the scored questions by checking which options were given a score. For the five scored
        /// questions the maximum is therefore 5 × 2 = 10 points. Adding or rescoring options here
        /// changes that maximum.
        /// </summary>
        public static QuestionSet QuestionSet { get; } = new()
        {
            Id = "Besd",
            Text = "Beurteilung von Schmerzen bei Demenz (BESD)",
            Questions =
            [
                new Question(
                    "Beesd0",
                    fieldId: 0,
                    type: QuestionType.WithNote,
                    text: "Beurteilung dürchgeführt",
                    options:
                    [
                        new Option(0, "in Ruhe"),
                        new Option(1, "bei Mobilisation durch folgende Tätigkeiten:"),
                    ]),
                new Question(
                    "Besd1",
                    fieldId: 1,
                    type: QuestionType.Text,
                    text: "Atmung (unabhängig von Lautäußerungen)",
                    options:
                    [
                        new Option(0, "normal", score: 0),
                        new Option(1, "gelegentlich angestrengt atmen; kurze Phasen von Hyperventilation (schnelle und tiefe Atemzüge)", score: 1),
                        new Option(2, "lautstark angestrengt atmen; lange Phasen von Hyperventilation (schnelle und tiefe Atemzüge); Cheyne Stoke Atmung (tiefer werdende und wieder abflachende Atemzüge mit Atempausen)", score: 2),
                    ]),
                new Question(
                    "Besd2",
                    fieldId: 2,
                    type: QuestionType.Text,
                    text: "Negative Lautäußerungen",
                    options:
                    [
                        new Option(0, "keine", score: 0),
                        new Option(1, "gelegentlich stöhnen oder ächzen; sich leise negativ oder missbilligend äußern", score: 1),
                        new Option(2, "wiederholt beunruhigt rufen; laut stöhnen oder ächzen; weinen", score: 2),
                    ]),
                new Question(
                    "Besd3",
                    fieldId: 3,
                    type: QuestionType.Text,
                    text: "Gesichtsausdruck",
                    options:
                    [
                        new Option(0, "lächelnd oder nichts sagend", score: 0),
                        new Option(1, "trauriger Gesichtsausdruck; ängstlicher Gesichtsausdruck; sorgenvoller Blick", score: 1),
                        new Option(2, "grimassieren", score: 2),
                    ]),
                new Question(
                    "Besd4",
                    fieldId: 4,
                    type: QuestionType.Text,
                    text: "Körpersprache",
                    options:
                    [
                        new Option(0, "entspannt", score: 0),
                        new Option(1, "angespannte Körperhaltung; nervös hin und her gehen; nesteln", score: 1),
                        new Option(2, "Körpersprache starr; geballte Fäuste; angezogene Knie; sich entziehen oder wegstoßen; schlagen", score: 2),
                    ]),
                new Question(
                    "Besd5",
                    fieldId: 5,
                    type: QuestionType.Text,
                    text: "Trost",
                    options:
                    [
                        new Option(0, "trösten nicht notwendig", score: 0),
                        new Option(1, "Ist bei oben genanntem Verhalten ablenken oder beruhigen durch Stimme oder Berührung möglich?", score: 1),
                        new Option(2, "Ist bei oben genanntem Verhalten trösten, ablenken, beruhigen nicht möglich?", score: 2),
                    ]),
                new Question(
                    "Besd6",
                    fieldId: 6,
                    type: QuestionType.Text,
                    text: "Andere Auffälligkeiten"),
            ]
        };
    }
}
