/*
 * Builds one fixed nursing assessment questionnaire in memory and exposes it through a single
 * static property. The set holds 24 RegionText entries that act as section headings and Text
 * entries that hold the actual questions. In the list, each heading comes directly before the
 * questions of its section. Nothing is computed or loaded at run time. The data sits in the object
 * initializer, so changing the form means editing that initializer.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

/// <summary>
/// Holds no state except the one set built below. Callers reach the set only through the static
/// property, so there is nothing to construct and no order in which calls must be made.
/// </summary>
public static class NNNQuestions
{
	public static QuestionSet QuestionSet { get; } = new QuestionSet
	{
		Id = "NNN",
		Text = "Pflegeassessment",
		Questions =
		[
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR10",
				order: 300,
				questionText: "Pflegeassessment"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I1",
				order: 1,
				questionText: "Hinweise zum Pflegeassessment",
				explanation: "(Fremdanamnese erstellt mit, Erst- oder Fogeanamnese,..)"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR20",
				order: 301,
				questionText: "Gesundheitsförderung"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I11",
				order: 11,
				questionText: "Was machen Sie für Ihre Gesundheit?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I12",
				order: 12,
				questionText: "Was machen Sie zu Hause beim Auftreten von Gesundheitsproblemen / Krankheitssymptomen?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I13",
				order: 13,
				questionText: "Wie nehmen Sie daheim Ihre Medikamente ein?",
				explanation: "Einnahme, Bezug, Unterstützung"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I14",
				order: 14,
				questionText: "Beobachtung",
				explanation: "z.B. hält sich nicht an das Behandlungsprogramm (Noncompliance); Medikamenten-Einnahme, Selbstvernachlässigung, gefahrengeneigtes Gesundheitsverhalten"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR21",
				order: 302,
				questionText: "Ernährung und Stoffwechsel"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I21",
				order: 21,
				questionText: "Wie ist Ihr Appetit / Essverhalten?",
				explanation: "Ernährungsgewohnheiten, Lieblingsgetränke oder -speisen, Lebensmittelunverträglichkeiten, Stoffwechselstörung z.B. Diabetes"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I22",
				order: 22,
				questionText: "Bei Diabetes: Welche Therapie?",
				explanation: "Medikamentenmanagement und Blutzuckermessung"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I23",
				order: 23,
				questionText: "Wie war Ihre Nahrungsaufnahme in der letzten Woche?",
				explanation: "normal, leicht reduziert, stark reduziert oder so gut wie keine Nahrungsaufnahme"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I24",
				order: 24,
				questionText: "BMI"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I25",
				order: 25,
				questionText: "Hat sich Ihr Gewicht in der letzten Zeit stark verändert?",
				explanation: "Gewichtsveränderung in kg in den letzten 1, 2 oder 3 Monaten"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I26",
				order: 26,
				questionText: "Haben Sie Probleme beim Kauen oder Schlucken?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I27",
				order: 27,
				questionText: "Tragen Sie eine Zahnprothese?",
				explanation: "Teil- oder Vollprothese"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I28",
				order: 28,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR22",
				order: 303,
				questionText: "Flüssigkeit / Elektrolyte"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I31",
				order: 31,
				questionText: "Wie geht es mit dem Trinken?",
				explanation: "Vorlieben, Menge, Häufigkeit, Durstgefühl, Schlucken"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I32",
				order: 32,
				questionText: "Beobachtung",
				explanation: "Beobachtung (u.a. Hautturgor, veränd. Schleimhäute, Ödeme, Farbe/Geruch des Urins, Atemgeruch/Hautausdünstung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR23",
				order: 304,
				questionText: "Ausscheidung"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I41",
				order: 41,
				questionText: "Haben Sie Probleme beim Wasserlösen, welche?",
				explanation: "Schmerzen, Häufigkeit, Menge, Farbe, Hilfsmittel, Einlagen) (vgl. PD Stress-, Reflux- oder Drangurininkontinenz"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I42",
				order: 42,
				questionText: "Wie sind Ihre Stuhlgewohnheiten, welche Probleme haben Sie?",
				explanation: "Schmerzen, Häufigkeit, Menge, Beschaffenheit, Hilfsmittel, Einlagen, Medikamente) (vgl. PD subjektiv empfundene Obstipation"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I43",
				order: 43,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR24",
				order: 305,
				questionText: "Aktivität / Bewegung"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I51",
				order: 51,
				questionText: "Wie ist Ihr Bewegungsfähigkeit und Energie im Alltag?",
				explanation: "z.B. Treppen steigen oder andere anstrengende Tätigkeiten"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I52",
				order: 52,
				questionText: "Nutzen Sie Hilfsmittel zum Gehen?",
				explanation: "Falls ja, welche?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I53",
				order: 53,
				questionText: "Sind Sie in den letzten 12 Monaten gestürzt?",
				explanation: "Wann, wo, wie, weshalb, wie oft"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I54",
				order: 54,
				questionText: "Wie ist Ihr Allgemeinzustand?",
				explanation: "Wie sieht Ihre Tagesgestaltung aus?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I55",
				order: 55,
				questionText: "Beobachtung",
				explanation: "Zeigen sich (weitere) Sturzrisikofaktoren? z.B. Gangunsicherheit, kognitive Verschlechterung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR25",
				order: 306,
				questionText: "Selbstversorgung"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I61",
				order: 61,
				questionText: "Welche Unterstützung benötigen Sie bei der Essenseinnahme?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I62",
				order: 62,
				questionText: "Welche Unterstützung benötigen Sie beim Waschen / Körperpflege und Kleiden?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I63",
				order: 63,
				questionText: "Welche Unterstützung benötigen Sie beim Toilettengang?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I64",
				order: 64,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR26",
				order: 307,
				questionText: "Schlaf / Ruhe"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I71",
				order: 71,
				questionText: "Wie sind Ihr Schlaf und Ihre Schlafgewohnheiten?",
				explanation: "Einschlaf- und Durchschlafstörungen, Einschlafhilfen, vorzeitiges Aufwachen"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I72",
				order: 72,
				questionText: "Wie sehen Ihre Erholungs- und Ruhephasen tagsüber aus?",
				explanation: "Schlaf-Wach-Rhythmus-Umkehr"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I73",
				order: 73,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR27",
				order: 308,
				questionText: "Herzfunktion"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I81",
				order: 81,
				questionText: "Haben Sie Probleme mit Ihrem Herzen, welche?",
				explanation: "Atemnot, Schmerzen, Engegefühl, geschwollene Beine"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I82",
				order: 82,
				questionText: "Beobachtung",
				explanation: "Schockgefahr (hypovolämisch, septisch, hypoton"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR28",
				order: 309,
				questionText: "Respiratorische Funktion"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I91",
				order: 91,
				questionText: "Haben Sie Probleme mit dem Atmen?",
				explanation: "z.B. Husten, Auswurf, insuffizientes Atmen, Aspirationsgefahr, veränderte Blutgaswerte"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I92",
				order: 92,
				questionText: "Hilfsmittel",
				explanation: "z.B. atemunterstützende Geräte, Sauerstoff, Inhalation/Medikamente"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I93",
				order: 93,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR29",
				order: 310,
				questionText: "Wissen"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I101",
				order: 101,
				questionText: "Weshalb sind Sie in unserer Einrichtung?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I102",
				order: 102,
				questionText: "Letzter Spitalaufenthalt",
				explanation: "wann, wo"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I103",
				order: 103,
				questionText: "Beobachtung / Interpretation der Pflegefachperson",
				explanation: "z.B. werden Erklärungen zum Aufnahmegrund sowie zur Behandlung/Krankheit verstanden?"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR30",
				order: 311,
				questionText: "Kommunikation"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I111",
				order: 111,
				questionText: "Bestehen Einschränkungen in der Kommunikation oder in der Informationsverarbeitung?",
				explanation: "Falls ja, welche? (z.B. Wortfindungsstörungen, Aphasie, Apraxie, Tracheostoma, Fremdsprachigkeit)"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I112",
				order: 112,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR31",
				order: 312,
				questionText: "Sinnesfunktion / Wahrnehmung"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I121",
				order: 121,
				questionText: "Wie gut hören Sie? Tragen Sie ein Hörgerät?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I122",
				order: 122,
				questionText: "Wie gut sehen Sie? Tragen Sie eine Brille/Kontaktlinsen?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I123",
				order: 123,
				questionText: "Liegen andere Wahrnehmungsstörungen vor?",
				explanation: "gustator. olfakt., kinästh., taktil / Neglect"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I124",
				order: 124,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR32",
				order: 313,
				questionText: "Neurokognition (Denkprozesse)"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I131",
				order: 131,
				questionText: "Wie ist Ihr Gedächtnis?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I132",
				order: 132,
				questionText: "Fällt es Ihnen schwer, sich zu konzentrieren oder beispielsweise wichtige Entscheidungen zu treffen?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I133",
				order: 133,
				questionText: "Beobachtung",
				explanation: "Zeigt der Pat. Auffälligkeiten bezüglich Aufmerksamkeit (persönliche, örtl, zeitl Orientierung, Gedächtnis, Denken / Urteilsvermögen, auffällige Emotionen/Nähe-Distanz-Verhalten, Ruheloses Umhergehen)"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR33",
				order: 314,
				questionText: "Selbstwahrnehmung"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I141",
				order: 141,
				questionText: "Fühlen Sie sich machtlos oder ausgeliefert?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I142",
				order: 142,
				questionText: "Fühlen Sie sich der aktuellen Situation gewachsen?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I143",
				order: 143,
				questionText: "Haben Sie aktuell Zweifel oder Entscheidungsschwierigkeiten?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I144",
				order: 144,
				questionText: "Beobachtung",
				explanation: "Liegen Zeichen einer Körperbildstörung vor?"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR34",
				order: 315,
				questionText: "Rollen Beziehungen"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I151",
				order: 151,
				questionText: "Welche Unterstützungen erhalten Sie von Ihrem persönlichen Umfeld?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I152",
				order: 152,
				questionText: "Wer gehört zu Ihrer Familie?",
				explanation: "familiäres soziales Umfeld"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I153",
				order: 153,
				questionText: "Wer ist Ihre nächste Bezugsperson?",
				explanation: "Freunde, Familie, Kollegen"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I154",
				order: 154,
				questionText: "Wen möchten Sie gerne in unseren Informationsaustausch miteinbezogen haben?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I155",
				order: 155,
				questionText: "Was ist die größte Herausforderung für Ihre Familie im Hinblick auf Ihre Entlassung?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I156",
				order: 156,
				questionText: "Fühlen Sie sich alleine oder einsam?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I157",
				order: 157,
				questionText: "Beobachtung",
				explanation: "z.B. Hinweise auf Überlastung des persönlichen Umfeldes, fremdgefährdendes Verhalten"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR35",
				order: 316,
				questionText: "Sexualität"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I161",
				order: 161,
				questionText: "Was ist Ihnen im Bereich der Intimität wichtig?",
				explanation: "z.B. bevorzugt gleichgeschlechtliche Pflegeperson"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I162",
				order: 162,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR36",
				order: 317,
				questionText: "Coping (Bewältigungsverhalten und Stresstoleranz)"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I171",
				order: 171,
				questionText: "Was bedeutet die aktuelle Situation für Sie? Fühlen Sie sich zurzeit belastet oder gestresst?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I172",
				order: 172,
				questionText: "Wie bewältigen Sie schwierige Situationen?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I173",
				order: 173,
				questionText: "Welche Personen unterstützen Sie darin?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I174",
				order: 174,
				questionText: "Wie kann ich Ihnen und Ihrer Familie während Ihres Aufenthaltes hier am besten helfen?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I175",
				order: 175,
				questionText: "Beobachtung",
				explanation: "Zeigen sich aggressive Verhaltensweisen/Äußerungen gegen sich selber und andere, fremdgefährdendes Verhalten"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR37",
				order: 318,
				questionText: "Emotionen"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I181",
				order: 181,
				questionText: "Welche Frage möchten Sie während unseres Gesprächs / während des Aufenthalts beantwortet haben?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I182",
				order: 182,
				questionText: "Macht Ihnen zurzeit etwas Sorgen oder Angst?",
				explanation: "(in Bezug auf eigene Gesundheit/Krankheit, Aufenthalt, Familie, ...) Falls ja, was?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I183",
				order: 183,
				questionText: "Fühlen Sie sich manchmal hoffnungslos oder traurig?",
				explanation: "Glauben Sie manchmal, dass sich nichts ändern wird und die Probleme immer bestehen bleiben?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I184",
				order: 184,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR38",
				order: 319,
				questionText: "Lebensprinzipien (Werte / Überzeugungen)"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I191",
				order: 191,
				questionText: "Wie stark fühlen Sie sich durch die aktuelle Situation belastet oder verzweifelt?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I192",
				order: 192,
				questionText: "Welche Rolle spielt Religion/Spiritualität in Ihrem Leben?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I193",
				order: 193,
				questionText: "Hilft Ihnen der Glaube in der jetzigen Situation?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I194",
				order: 194,
				questionText: "Welche religiösen Gewohnheiten/Regeln möchten Sie ausüben können?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I195",
				order: 195,
				questionText: "Welche Wünsche haben Sie in Bezug auf das Sterben"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I196",
				order: 196,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR39",
				order: 320,
				questionText: "Physische Regulation (Körpertemperatur, Reaktionen Hormon- und Immunsystem (Regulierung zelluläre Prozesse))"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I201",
				order: 201,
				questionText: "ALLERGIE / ZU BEACHTEN",
				explanation: "Leiden Sie unter Allergien? (Latex, Kontrastmittel, Medikamente) oder unter Heuschnupfen/Asthma? Was gilt es zu beachten?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I202",
				order: 202,
				questionText: "Hilfsmittel, Umgang, Medikamente, Notfallset?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I203",
				order: 203,
				questionText: "Liegen Anzeichen einer Hypo- oder Hyperthermie vor oder besteht eine Gefährdung für eine unausgeglichene Körpertemperatur oder eine Thermoregulationsstörung? Wie ausgeprägt? Seit wann / weshalb gefährdet?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I204",
				order: 204,
				questionText: "Besteht eine Infektionsgefahr?",
				explanation: "(z.B. aufgrund Hochbetagt, Mangelernährung, Hautverletzung, Rauchen, Immobilität, Alkoholmissbrauch, Medikamententherapien, Diabetes mellitus, Karzinom, Bestrahlung/Immunsuppression, immunologische Störung) Für welche Infektion(en)? Wie ausgeprägt?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I205",
				order: 205,
				questionText: "Liegt eine Virusinfektion (z.B. Grippe, Hepatitis, HIV) oder ein Suchtmittelmissbrauch (z.B. Alkohol, Kokain, Medikamente) vor? Was genau? Wie ausgeprägt?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I206",
				order: 206,
				questionText: "Liegen Risikofaktoren für eine Unterbrechung der Durchblutung vor? (z.B. Fraktur, Trauma, Immobilisierung, mechanische Kompression, orthopädische Operation, Verbrennung) Was genau?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I207",
				order: 207,
				questionText: "Beobachtung"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR40",
				order: 321,
				questionText: "Gewebeintegrität"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I211",
				order: 211,
				questionText: "Haben Sie zurzeit eine Wunde? (z.B. Ulkus, Ablederung, Druckstelle)"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I212",
				order: 212,
				questionText: "Wie ist Ihre Wundheilung?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I213",
				order: 213,
				questionText: "Leiden Sie unter trockener oder juckender Haut?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I214",
				order: 214,
				questionText: "Wie führen Sie üblicherweise die Mundpflege durch?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I215",
				order: 215,
				questionText: "Haben Sie Veränderungen der Mundschleimhaut oder Schmerzen im Mund?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I216",
				order: 216,
				questionText: "Beobachtung / Interpretation der Pflegefachperson"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I217",
				order: 217,
				questionText: "Subjektive Einschätzung Dekubitusgefahr (Ja / Nein)"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR41",
				order: 322,
				questionText: "Risikomanagement"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I221",
				order: 221,
				questionText: "Beobachtung / Interpretation der Pflegefachperson?",
				explanation: "(Liegen Risikofaktoren für Gesundheitsschädigung, Blutung, Verletzung oder Vergiftung vor?)"
			),
			new Question(
				type: QuestionType.RegionText,
				externalId: "NNNR42",
				order: 323,
				questionText: "Comfort (Wohlbefinden / Schmerzen)"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I231",
				order: 231,
				questionText: "Haben Sie jetzt oder in der letzten Zeit Schmerzen oder Beschwerden? Was machen Sie dagegen?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I232",
				order: 232,
				questionText: "Verspüren Sie ab und zu Übelkeit? Was machen Sie gegen Übelkeit?"
			),
			new Question(
				type: QuestionType.Text,
				externalId: "I233",
				order: 233,
				questionText: "Beobachtung"
			)
		]
	};
}
