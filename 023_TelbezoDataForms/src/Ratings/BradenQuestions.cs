/*
 * Defines the Braden scale as a scoring QuestionSet with six questions in form order; in every
 * option the Id equals the Score, so a stored answer value is also its points.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Ratings;

/// <summary>
/// The six items of the Braden scale, each scored 1 (worst) to 4 (friction: 3); the total runs
/// from 6 to 23, and the lower it is, the higher the risk of pressure ulcers.
/// </summary>
public static class BradenQuestions
{
    /// <summary>
    /// Every option has a score, and none is marked cover, persistent or note-only. For example,
    /// answers 2, 2, 3, 2, 3 and 2 total 14, which is at or below BradenViewModel's limit of 18 and
    /// so marks a risk.
    /// </summary>
    public static QuestionSet QuestionSet { get; } = new()
    {
        Id = "Braden",
        Text = "Braden-Skala",
        IsScoringForm = true,
        Questions =
        [
            new Question("Braden1", 1, QuestionType.Text, "Sensorisches Empfindungsvermögen",
                options: [new(1, "fehlt", 1), new(2, "stark eingeschränkt", 2), new(3, "leicht eingeschränkt", 3), new(4, "vorhanden", 4)]),
            new Question("Braden2", 2, QuestionType.Text, "Feuchtigkeit",
                options: [new(1, "ständig feucht", 1), new(2, "oft feucht", 2), new(3, "manchmal feucht", 3), new(4, "selten feucht", 4)]),
            new Question("Braden3", 3, QuestionType.Text, "Aktivität",
                options: [new(1, "bettlägerig", 1), new(2, "sitzt auf", 2), new(3, "geht wenig", 3), new(4, "geht regelmäßig", 4)]),
            new Question("Braden4", 4, QuestionType.Text, "Mobilität",
                options: [new(1, "komplett immobil", 1), new(2, "stark eingeschränkt", 2), new(3, "gering eingeschränkt", 3), new(4, "mobil", 4)]),
            new Question("Braden5", 5, QuestionType.Text, "Ernährung",
                options: [new(1, "sehr schlecht", 1), new(2, "mäßig", 2), new(3, "adäquat", 3), new(4, "gut", 4)]),
            new Question("Braden6", 6, QuestionType.Text, "Reibung und Scherkräfte",
                options: [new(1, "Problem", 1), new(2, "potenzielles Problem", 2), new(3, "kein Problem", 3)]),
        ]
    };
}
