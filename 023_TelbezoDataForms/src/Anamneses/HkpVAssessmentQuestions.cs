/*
 * Builds the fixed admission-assessment question set "HkpVAssessment" once, as a static
 * QuestionSet holding yes/no, free-text and multiselect questions. Most multiselect option lists
 * come from two builders that share one id scheme. Each list starts with the cover option "Keine
 * Beeinträchtigung" (id 1) and "Beeinträchtigung durch" (id 2). The caller's middle texts are
 * numbered from 3, and the list ends with Risiko (90) and/or Ressourcen (91). Hand-written option
 * arrays reuse ids 1, 3 and up, 90 and 91 for the matching kinds of option, so ids line up across
 * questions even when texts differ.
 */
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses
{
    /// <summary>
    /// Holds only static members, so the option builders and the QuestionSet are shared by every
    /// caller, and the set is built on first use of the class.
    /// </summary>
    public static class HkpVAssessmentQuestions
    {
        // Optionstexte
        private const string KeineBeeintraechtigung = "Keine Beeinträchtigung";
        private const string BeeintraechtigungDurch = "Beeinträchtigung durch";
        /// <summary>
        /// These two texts are used only by the end options RisikoOption and RessourcenOption
        /// below.
        /// </summary>
        private const string Risiko = "Risiko";
        private const string Ressourcen = "Ressourcen";

        // IDs der Optionen
        // Id1 = erste Option, Id2 = zweite, Id3 = erste Option der "Mitte"-Liste, etc.
        private const int IdKeineBeeintraechtigung = 1;
        /// <summary>
        /// Only the builders use the id-2 option; hand-written lists go straight from id 1 to the
        /// middle ids and give id 1 their own cover text, such as "Intakt" or "Selbständig".
        /// </summary>
        private const int IdBeeintraechtigungDurch = 2;
        /// <summary>
        /// Middle ids count up from here by position, so the third middle text of a list gets 3 + 2
        /// = 5.
        /// </summary>
        private const int IdMitteStart = 3;

        // Risiko und Ressourcen immer am Ende: ID 90 / 91
        private const int IdRisiko = 90;
        /// <summary>
        /// The gap below 90 lets a middle list hold 87 entries (ids 3 to 89) before a middle id
        /// would equal IdRisiko.
        /// </summary>
        private const int IdRessourcen = 91;

        // --- Hilfsbuilder für häufig auftretende Optionen-Kombinationen ---

        private static Option RisikoOption => new Option(IdRisiko, Risiko, null, false, true, false);
        /// <summary>
        /// Both are expression-bodied properties, so each access builds a new Option and no two
        /// questions share an instance. Being properties rather than static fields, they also do
        /// not depend on field-initializer order relative to QuestionSet. The two differ only in
        /// id, text and the last boolean argument.
        /// </summary>
        private static Option RessourcenOption => new Option(IdRessourcen, Ressourcen, null, false, true, true);

        /// <summary>
        /// Numbers the middle texts in the order given. For example, "Hören beeinträchtigt",
        /// "Hilfsmittel" become ids 3 and 4.
        /// </summary>
        private static IEnumerable<Option> Mitte(string[] mitte)
        {
            // Uses the index overload of Select, whose zero-based index is added to IdMitteStart.
            // The result is lazy and is built when AddRange enumerates it. A null array makes
            // Select throw ArgumentNullException, while an empty params array yields no options.
            return mitte.Select((text, i) => new Option(IdMitteStart + i, text));
        }

        /// <summary>
        /// Returns the full list: cover, "Beeinträchtigung durch", middle, Risiko, Ressourcen.
        /// Called with no texts (Schlaf, Gesundheitsverhalten) it gives ids 1, 2, 90, 91. With
        /// "Trinkmenge", "Ödeme", "Hautturgor", "Zunge" it gives 1, 2, 3, 4, 5, 6, 90, 91.
        /// </summary>
        private static Option[] MitRisikoOptionen(params string[] mitte)
        {
            // The two leading options come first so that middle ids, which start at 3, never
            // collide with them.
            var list = new List<Option>
            {
                new Option(IdKeineBeeintraechtigung, KeineBeeintraechtigung, isCover: true),
                new Option(IdBeeintraechtigungDurch, BeeintraechtigungDurch)
            };
            list.AddRange(Mitte(mitte));
            // Risiko is added before Ressourcen, so both end options keep the same order in every
            // builder-made list.
            list.Add(RisikoOption);
            list.Add(RessourcenOption);
            // Copies into an array because the Question constructor's options argument receives
            // arrays everywhere in this class.
            return list.ToArray();
        }

        /// <summary>
        /// Same as MitRisikoOptionen but without the Risiko option. Selbstpflege and
        /// Selbstorganisation pass no texts and get ids 1, 2, 91.
        /// </summary>
        private static Option[] OhneRisikoOptionen(params string[] mitte)
        {
            var list = new List<Option>
            {
                new Option(IdKeineBeeintraechtigung, KeineBeeintraechtigung, isCover: true),
                new Option(IdBeeintraechtigungDurch, BeeintraechtigungDurch)
            };
            // Middle ids follow directly after id 2, exactly as in MitRisikoOptionen, so a text at
            // a given position gets the same id in both builders.
            list.AddRange(Mitte(mitte));
            // Ressourcen stays last with id 91, keeping its id equal to the one in lists that also
            // carry Risiko.
            list.Add(RessourcenOption);
            return list.ToArray();
        }

        /// <summary>
        /// The getter-only auto-property is initialized once when the class is first used, and
        /// every read returns that same instance, so changes made through it are seen by all later
        /// readers. Each Ja/Nein question refers to the group by the string "QGYesNo", which has to
        /// match the QuestionGroup id declared here. Zahnstatus and Schmerzintervention have no
        /// id-1 cover option. The pain-scale question uses its own ids 0 to 3, outside the builder
        /// scheme. HkpVAss52 attaches another form through FormTypes.Besd. The array lists
        /// HkpVAss51 and HkpVAss52 between HkpVAss45 and HkpVAss46, so array order does not follow
        /// the number argument.
        /// </summary>
        public static QuestionSet QuestionSet { get; } = new QuestionSet
        {
            Id = "HkpVAssessment",
            Text = "AufnahmeAssessment",
            QuestionGroups = new[]
            {
                new QuestionGroup("QGYesNo", new[] { "Ja", "Nein" })
            },
            Questions = new[]
            {
                // --- Fragen 11–27: Ja/Nein mit Notiz und Freitext ---
                new Question("HkpVAss11", 11, QuestionType.WithNote, "Medikamentenliste vorhanden", questionGroupId: "QGYesNo"),
                new Question("HkpVAss12", 12, QuestionType.WithNote, "Arztbrief vorhanden", questionGroupId: "QGYesNo"),
                new Question("HkpVAss13", 13, QuestionType.WithNote, "Befunde vorhanden", questionGroupId: "QGYesNo"),
                new Question("HkpVAss14", 14, QuestionType.WithNote, "Information über Delegationsmöglichkeit erteilt", questionGroupId: "QGYesNo"),
                new Question("HkpVAss15", 15, QuestionType.Text, "Allergie und zu beachten", questionPlaceholder: "(z.b. antikoaguliert, Auffälligkeiten, ...)"),
                new Question("HkpVAss16", 16, QuestionType.WithNote, "Ausgabe Gelbe Mappe", questionGroupId: "QGYesNo"),
                new Question("HkpVAss17", 17, QuestionType.WithNote, "Ausgabe Informationsmaterial (wenn ja welches?)", questionGroupId: "QGYesNo"),
                new Question("HkpVAss18", 18, QuestionType.WithNote, "Ungeplante Krankenhausaufenthalte in den letzten sechs Monaten", questionGroupId: "QGYesNo"),
                new Question("HkpVAss19", 19, QuestionType.WithNote, "Notfallplan ausgefüllt", questionGroupId: "QGYesNo"),
                new Question("HkpVAss20", 20, QuestionType.WithNote, "Palliative Betreuung erwünscht", questionGroupId: "QGYesNo"),
                new Question("HkpVAss21", 21, QuestionType.WithNote, "Mobiles Palliativteam involviert", questionGroupId: "QGYesNo"),
                new Question("HkpVAss22", 22, QuestionType.WithNote, "Patient*innenverfügung", questionGroupId: "QGYesNo"),
                new Question("HkpVAss23", 23, QuestionType.WithNote, "Vorsorgevollmacht", questionGroupId: "QGYesNo"),
                new Question("HkpVAss24", 24, QuestionType.Text, "Whohnung/Haus/Wohnungsumfeld/Wohnraum Risiken", questionPlaceholder: "Licht, gefährliche Elektrizität, ..."),
                new Question("HkpVAss25", 25, QuestionType.Text, "Wegbeschreibung"),
                new Question("HkpVAss26", 26, QuestionType.Text, "Zugang Haus"),
                new Question("HkpVAss27", 27, QuestionType.Text, "Haustiere"),

                // --- Fragen 30–52: Multiselect mit Option-Cover / Notiz per Option ---

                // Atmung
                new Question("HkpVAss30", 30, QuestionType.MultiselectWithOptionNotes, "Atmung",
                    options: MitRisikoOptionen("Hilfsmittel"),
                    scoringMode: ScoringMode.Maximum),

                // Flüssigkeitshaushalt
                new Question("HkpVAss31", 31, QuestionType.MultiselectWithOptionNotes, "Flüssigkeitshaushalt",
                    options: MitRisikoOptionen("Trinkmenge", "Ödeme", "Hautturgor", "Zunge")),

                // Nahrungsaufnahme
                new Question("HkpVAss32", 32, QuestionType.MultiselectWithOptionNotes, "Nahrungsaufnahme",
                    options: MitRisikoOptionen("Überernährung", "Mangelernährung", "Gewichtsveränderung in den letzten 6 Monaten", "Untergewicht")),

                // Zahnstatus
                new Question("HkpVAss33", 33, QuestionType.MultiselectWithOptionNotes, "Zahnstatus",
                    options: new[]
                    {
                        new Option(IdMitteStart,     "Vollprothese/Teilprothese"),
                        new Option(IdMitteStart + 1, "Implantat"),
                        new Option(IdMitteStart + 2, "KeineZähne"),
                        new Option(IdMitteStart + 3, "Eigene Zähne"),
                        new Option(IdMitteStart + 4, "Kariesbefall"),
                        RessourcenOption
                    }),

                // Mundschleimhaut (kein Risiko-Option, nur Intakt/Nicht intakt + Ressourcen)
                new Question("HkpVAss34", 34, QuestionType.MultiselectWithOptionNotes, "Mundschleimhaut",
                    options: new[]
                    {
                        new Option(IdKeineBeeintraechtigung, "Intakt", isCover: true),
                        new Option(IdMitteStart, "Nicht intakt"),
                        RessourcenOption
                    }),

                // Stuhlausscheidung
                new Question("HkpVAss35", 35, QuestionType.MultiselectWithOptionNotes, "Stuhlausscheidung",
                    options: MitRisikoOptionen("Hilfsmittel")),

                // Harnausscheidung
                new Question("HkpVAss36", 36, QuestionType.MultiselectWithOptionNotes, "Harnausscheidung",
                    options: MitRisikoOptionen("Hilfsmittel")),

                // Hautzustand
                new Question("HkpVAss37", 37, QuestionType.MultiselectWithOptionNotes, "Hautzustand/Gewebeintegrität",
                    options: MitRisikoOptionen("Wunde", "Fotodokumentation")),

                // Mobilität
                new Question("HkpVAss38", 38, QuestionType.MultiselectWithOptionNotes, "Mobilität",
                    options: MitRisikoOptionen("In den letzten 12 Monaten gestürzt; wann", "Hilfsmittel")),

                // Selbstpflege
                new Question("HkpVAss39", 39, QuestionType.MultiselectWithOptionNotes, "Selbstpflege",
                    options: OhneRisikoOptionen()),

                // Schlaf
                new Question("HkpVAss40", 40, QuestionType.MultiselectWithOptionNotes, "Schlaf",
                    options: MitRisikoOptionen()),

                // Selbstorganisation
                new Question("HkpVAss41", 41, QuestionType.MultiselectWithOptionNotes, "Selbstorganisation", "(Haushalt, Freizeit, Beschäftigung)",
                    options: OhneRisikoOptionen()),

                // Stimmungslage
                new Question("HkpVAss42", 42, QuestionType.MultiselectWithOptionNotes, "Stimmungslage und Verhalten",
                    options: new[]
                    {
                        new Option(IdKeineBeeintraechtigung, "Keine Beeinträchtigung", isCover: true),
                        new Option(IdMitteStart,     "Antriebslosigkeit"),
                        new Option(IdMitteStart + 1, "Aggression"),
                        new Option(IdMitteStart + 2, "Angst"),
                        new Option(IdMitteStart + 3, "Verzweiflung"),
                        new Option(IdMitteStart + 4, "Hoffnungslosigkeit"),
                        new Option(IdMitteStart + 5, "Wohlbefinden"),
                        RisikoOption,
                        RessourcenOption
                    }),

                // Kognitive Fähigkeit
                new Question("HkpVAss43", 43, QuestionType.MultiselectWithOptionNotes, "Kognitive Fähigkeit",
                    options: new[]
                    {
                        new Option(IdKeineBeeintraechtigung, "Keine Beeinträchtigung", isCover: true),
                        new Option(IdMitteStart,     "Orientierung beeinträchtigt"),
                        new Option(IdMitteStart + 1, "Denkprozess verändert"),
                        RisikoOption,
                        RessourcenOption
                    }),

                // Kommunikation / Hörfunktion
                new Question("HkpVAss44", 44, QuestionType.MultiselectWithOptionNotes, "Fähigkeit der Kommunikation und Hörfunktion",
                    options: MitRisikoOptionen("Hören beeinträchtigt", "Hilfsmittel", "Kann sich verständlich machen durch", "Fähigkeit andere zu verstehen", "Mangel an Deutschkenntnissen")),

                // Sehfunktion
                new Question("HkpVAss45", 45, QuestionType.MultiselectWithOptionNotes, "Fähigkeit der Sehfunktion",
                    options: MitRisikoOptionen("Einschränkungen beim Sehen", "Probleme beim Sehen", "Hilfsmittel")),

                // Schmerzen nach Hauskrankenpflege-Skala
                new Question("HkpVAss51", 51, QuestionType.Text, "Schmerzen nach Schmerzskala der Hauskrankenpflege", 
                    options: new[]
                    {
                        new Option(0, "keine", 0),
                        new Option(1, "leichte", 1),
                        new Option(2, "starke", 2),
                        new Option(3, "sehr starke", 3)
                    }),

                // Schmerzen nach BESD
                new Question("HkpVAss52", 52, QuestionType.AddOtherForm, "Schmerzen nach BESD-Skala",
                    formType: FormTypes.Besd),

                // Schmerzintervention
                new Question("HkpVAss46", 46, QuestionType.MultiselectWithOptionNotes, "Schmerzintervention",
                    options: new[]
                    {
                        new Option(IdMitteStart,     "Medikamentöse Intervention"),
                        new Option(IdMitteStart + 1, "Nicht medikamentöse Intervention"),
                        RisikoOption,
                        RessourcenOption
                    }),

                // Kreislauf
                new Question("HkpVAss47", 47, QuestionType.MultiselectWithOptionNotes, "Kreislauf",
                    options: MitRisikoOptionen("Schwindel", "Übelkeit", "Blässe", "Müdigkeit", "Sonstiges")),

                // Medikamentenmanagement
                new Question("HkpVAss48", 48, QuestionType.MultiselectWithOptionNotes, "Medikamentenmanagement",
                    options: new[]
                    {
                        new Option(IdKeineBeeintraechtigung, "Selbständig", isCover: true),
                        new Option(IdMitteStart, "Unterstützung durch"),
                        RisikoOption,
                        RessourcenOption
                    }),

                // Gesundheitsverhalten
                new Question("HkpVAss49", 49, QuestionType.MultiselectWithOptionNotes, "Gesundheitsverhalten",
                    options: MitRisikoOptionen()),

                // Sozialverhalten
                new Question("HkpVAss50", 50, QuestionType.MultiselectWithOptionNotes, "Soziale Situation, Verhalten und Besonderheiten",
                    options: new[]
                    {
                        new Option(IdKeineBeeintraechtigung, "Keine Beeinträchtigung", isCover: true),
                        new Option(IdMitteStart,     "Einsamkeit"),
                        new Option(IdMitteStart + 1, "Selbstschädigung"),
                        new Option(IdMitteStart + 2, "Selbstwertgefühl"),
                        new Option(IdMitteStart + 3, "Sexualität, verändert"),
                        new Option(IdMitteStart + 4, "Coping, beeinträchtigt"),
                        new Option(IdMitteStart + 5, "Machtlosigkeit"),
                        new Option(IdMitteStart + 6, "Spiritiualität"),
                        RisikoOption,
                        RessourcenOption
                    }),
            }
        };
    }
}
