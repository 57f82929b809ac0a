/*
 * Declares the code lists of wound documentation as protobuf-style enums: exudate quality, colour
 * and amount, graded extent, wound kind, moisture, infection signs, edge, surrounding skin, stage
 * and cause. Each reserves 0 for an unset value. Each member's OriginalName keeps the schema
 * spelling that protobuf reflection and its JSON form use, so changing one changes the text
 * written for that value.
 */
using Google.Protobuf.Reflection;
namespace Telbezo.Data.Forms.Wunde;
/// <summary>
/// A plain enum holds one choice, not flags: OR-ing Seroes (1) and Blutig (2) gives 3, which is
/// ExbObsoleteEitrig, so mixed bloody-serous exudate must be stored as 4.
/// </summary>
public enum ExsudationsBeschaffenheiten
{
[OriginalName("EXSUDATIONS_BESCHAFFENHEITEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("EXB_SEROES")]
ExbSeroes = 1, [OriginalName("EXB_BLUTIG")]
ExbBlutig = 2, [OriginalName("EXB_OBSOLETE_EITRIG")]
ExbObsoleteEitrig = 3, [OriginalName("EXB_BLUTIG_SEROES")]
ExbBlutigSeroes = 4, [OriginalName("EXB_ZAEHFLUESSIG")]
ExbZaehfluessig = 5
}
/// <summary>
/// Values 1–5 are single hues and 6–8 mixed ones such as yellow-grey; each mix is its own member,
/// not a combination of the single hues.
/// </summary>
public enum ExsudationsFarben
{
[OriginalName("EXSUDATIONS_FARBEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("EXF_FARBLOS")]
ExfFarblos = 1, [OriginalName("EXF_GELBLICH")]
ExfGelblich = 2, [OriginalName("EXF_ROETLICH")]
ExfRoetlich = 3, [OriginalName("EXF_BRAEUNLICH")]
ExfBraeunlich = 4, [OriginalName("EXF_GRUENLICH")]
ExfGruenlich = 5, [OriginalName("EXF_GELB_GRAU")]
ExfGelbGrau = 6, [OriginalName("EXF_BRAUN_GRUEN")]
ExfBraunGruen = 7, [OriginalName("EXF_BLAU_GRUEN")]
ExfBlauGruen = 8
}
/// <summary>
/// The numbers are not an amount scale: 1 to 4 rise from little to very heavy, but Keine, meaning
/// none, is 5, so comparing values by number would put none above very heavy.
/// </summary>
public enum ExsudationsMengen
{
[OriginalName("EXSUDATIONS_MENGEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("EXM_WENIG")]
ExmWenig = 1, [OriginalName("EXM_MAESSIG")]
ExmMaessig = 2, [OriginalName("EXM_STARK_NAESSEND")]
ExmStarkNaessend = 3, [OriginalName("EXM_SEHR_STARK_NAESSEND")]
ExmSehrStarkNaessend = 4, [OriginalName("EXM_KEINE")]
ExmKeine = 5
}
/// <summary>
/// Four grades run from complete (1) to slight (4), so a larger number means a smaller extent; 0
/// means no grade was chosen.
/// </summary>
public enum WundVerortungen
{
[OriginalName("WUND_VERORTUNGEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("WV_VOLLSTAENDIG")]
WvVollstaendig = 1, [OriginalName("WV_GROSSTEILS")]
WvGrossteils = 2, [OriginalName("WV_TEILS")]
WvTeils = 3, [OriginalName("WV_GERINGFUEGIG")]
WvGeringfuegig = 4
}
/// <summary>
/// The kinds run 1–20 and WSonstiges jumps to 99, so the values are not a dense range and cannot
/// serve as array indexes or loop bounds from 0 to a count.
/// </summary>
public enum Wundarten
{
[OriginalName("WUNDARTEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("W_DEKUBITUS")]
WDekubitus = 1, [OriginalName("W_ULCUS_CRURIS")]
WUlcusCruris = 2, [OriginalName("W_HAUTROETUNG")]
WHautroetung = 3, [OriginalName("W_SPANNUNGSBLASE")]
WSpannungsblase = 4, [OriginalName("W_ABLEDERUNG")]
WAblederung = 5, [OriginalName("W_ABSCHUERFUNG")]
WAbschuerfung = 6, [OriginalName("W_VERBRENNUNG")]
WVerbrennung = 7, [OriginalName("W_DERMATITIS")]
WDermatitis = 8, [OriginalName("W_INKONTINENZ_ASSOZIIERTE_DERMATITIS")]
WInkontinenzAssoziierteDermatitis = 9, [OriginalName("W_ABSZESS_FISTEL")]
WAbszessFistel = 10, [OriginalName("W_INTERTRIGO")]
WIntertrigo = 11, [OriginalName("W_CHIRUGISCHE_WUNDE")]
WChirugischeWunde = 12, [OriginalName("W_PEG_SONDE_GASTROTUBE")]
WPegSondeGastrotube = 13, [OriginalName("W_CYSTOFIX")]
WCystofix = 14, [OriginalName("W_STOMA")]
WStoma = 15, [OriginalName("W_DIABETISCHES_FUSSSYNDROM")]
WDiabetischesFusssyndrom = 16, [OriginalName("W_MALIGNE_WUNDE")]
WMaligneWunde = 17, [OriginalName("W_TROCKENE_NEKROSE")]
WTrockeneNekrose = 18, [OriginalName("W_NAHTDEHISZENZ")]
WNahtdehiszenz = 19, [OriginalName("W_SUPRAP_BLASENKATHETER")]
WSuprapBlasenkatheter = 20, [OriginalName("W_SONSTIGES")]
WSonstiges = 99
}
/// <summary>
/// Moisture rises with the number, dry 1, moist 2, wet 3, so only this order is encoded, not a
/// measured amount.
/// </summary>
public enum Wundbeschaffenheit
{
[OriginalName("WUNDBESCHAFFENHEIT_UNSPECIFIED")]
Unspecified = 0, [OriginalName("WB_TROCKEN")]
WbTrocken = 1, [OriginalName("WB_FEUCHT")]
WbFeucht = 2, [OriginalName("WB_NASS")]
WbNass = 3
}
/// <summary>
/// WiKeine (1) records that no infection signs were seen, which is distinct from 0, meaning the
/// field was never set; WiFraglich (2) records a doubtful finding.
/// </summary>
public enum WundinfektionsZeichen
{
[OriginalName("WUNDINFEKTIONS_ZEICHEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("WI_KEINE")]
WiKeine = 1, [OriginalName("WI_FRAGLICH")]
WiFraglich = 2, [OriginalName("WI_ROETUNG")]
WiRoetung = 3, [OriginalName("WI_SCHWELLUNG")]
WiSchwellung = 4, [OriginalName("WI_SCHMERZ")]
WiSchmerz = 5, [OriginalName("WI_UEBERWAERMUNG")]
WiUeberwaermung = 6, [OriginalName("WI_FUNKTIONSEINSCHRAENKUNG")]
WiFunktionseinschraenkung = 7, [OriginalName("WI_EITRIGE_SEKRETION")]
WiEitrigeSekretion = 8, [OriginalName("WI_GERUCH_UEBELRIECHEND")]
WiGeruchUebelriechend = 9, [OriginalName("WI_GERUCH_SUESSLICH")]
WiGeruchSuesslich = 10, [OriginalName("WI_FAEKULANT_RIECHEND")]
WiFaekulantRiechend = 11
}
/// <summary>
/// Several findings also appear in WundumgebungsArten, but only some numbers line up: BlauLivide
/// and Hyperkeratose are 11 and 12 in both, while Mazeriert is 5 here and 13 there, so casting one
/// enum to the other does not map findings.
/// </summary>
public enum WundrandArten
{
[OriginalName("WUNDRAND_ARTEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("WR_INTAKT")]
WrIntakt = 1, [OriginalName("WR_OEDEMATOES")]
WrOedematoes = 2, [OriginalName("WR_LEICHT_GEROETET")]
WrLeichtGeroetet = 3, [OriginalName("WR_STARK_GEROETET")]
WrStarkGeroetet = 4, [OriginalName("WR_MAZERIERT")]
WrMazeriert = 5, [OriginalName("WR_TROCKEN")]
WrTrocken = 6, [OriginalName("WR_ZERKLUEFTET")]
WrZerklueftet = 7, [OriginalName("WR_WULSTIG")]
WrWulstig = 8, [OriginalName("WR_TASCHEN")]
WrTaschen = 9, [OriginalName("WR_EPITHELISIEREND")]
WrEpithelisierend = 10, [OriginalName("WR_BLAU_LIVIDE")]
WrBlauLivide = 11, [OriginalName("WR_HYPERKERATOSE")]
WrHyperkeratose = 12
}
/// <summary>
/// Stages 1–7 of the wound bed: fibrinous (1, 2) and granulating (3, 4) each come in two variants,
/// and 7 records exposed bone and tendon.
/// </summary>
public enum Wundstadien
{
[OriginalName("WUNDSTADIEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("WS_FIBRINOES_FESTHAFTEND")]
WsFibrinoesFesthaftend = 1, [OriginalName("WS_FIBRINOES_SCHMIERIG")]
WsFibrinoesSchmierig = 2, [OriginalName("WS_GRANULIEREND_BLASS")]
WsGranulierendBlass = 3, [OriginalName("WS_GRANULIEREND_FRISCH_ROT")]
WsGranulierendFrischRot = 4, [OriginalName("WS_EPITHELISIEREND")]
WsEpithelisierend = 5, [OriginalName("WS_NEKROTISCH")]
WsNekrotisch = 6, [OriginalName("WS_FREILIEGENDE_KNOCHEN_UND_SEHNEN")]
WsFreiliegendeKnochenUndSehnen = 7
}
public enum WundumgebungsArten
{
/// <summary>
/// WumUnauffaellig (1) is an explicit finding of unremarkable surroundings, kept apart from 0,
/// which only means nothing was recorded.
/// </summary>
[OriginalName("WUNDUMGEBUNGS_ARTEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("WUM_UNAUFFAELLIG")]
WumUnauffaellig = 1, [OriginalName("WUM_GEROETET")]
WumGeroetet = 2, [OriginalName("WUM_OEDEMATOES")]
WumOedematoes = 3, [OriginalName("WUM_EKZEMATOES")]
WumEkzematoes = 4, [OriginalName("WUM_JUCKEND")]
WumJuckend = 5, [OriginalName("WUM_SCHUPPEND")]
WumSchuppend = 6, [OriginalName("WUM_PERGAMENTARTIG")]
WumPergamentartig = 7, [OriginalName("WUM_HAEMATOM")]
WumHaematom = 8, [OriginalName("WUM_PETECHIEN")]
WumPetechien = 9, [OriginalName("WUM_HYPERPIGMENTIERUNG")]
WumHyperpigmentierung = 10, [OriginalName("WUM_BLAU_LIVIDE")]
WumBlauLivide = 11, [OriginalName("WUM_HYPERKERATOSE")]
WumHyperkeratose = 12, [OriginalName("WUM_MAZERIERT")]
WumMazeriert = 13
}
/// <summary>
/// Causes run 1–23, with WuSonstige at 99 as in Wundarten. The OriginalNames of 21–23 are mixed
/// case ("WU_Trauma", "WU_Pavk", "WU_Cvi"), and this exact spelling is the text that protobuf's
/// JSON form writes and reads for those values.
/// </summary>
public enum Wundursachen
{
[OriginalName("WUNDURSACHEN_UNSPECIFIED")]
Unspecified = 0, [OriginalName("WU_REIB_SCHER_DRUCKBELASTUNG")]
WuReibScherDruckbelastung = 1, [OriginalName("WU_BEEINTRAECHTIGTE_MOBILITAET")]
WuBeeintraechtigteMobilitaet = 2, [OriginalName("WU_VERLETZUNG")]
WuVerletzung = 3, [OriginalName("WU_FEUCHTIGKEIT")]
WuFeuchtigkeit = 4, [OriginalName("WU_INKONTINENZ")]
WuInkontinenz = 5, [OriginalName("WU_UEBERGEWICHT")]
WuUebergewicht = 6, [OriginalName("WU_UNTERGEWICHT")]
WuUntergewicht = 7, [OriginalName("WU_HAEMATOM")]
WuHaematom = 8, [OriginalName("WU_BEEINTRAECHTIGTER_FLUESSIGKEITSHAUSHALT")]
WuBeeintraechtigterFluessigkeitshaushalt = 9, [OriginalName("WU_EIWEISSMANGEL")]
WuEiweissmangel = 10, [OriginalName("WU_MANGELERNAEHRUNG")]
WuMangelernaehrung = 11, [OriginalName("WU_OEDEME")]
WuOedeme = 12, [OriginalName("WU_BEEINTRAECHTIGTE_ARTERIELLE_DURCHBLUTUNG")]
WuBeeintraechtigteArterielleDurchblutung = 13, [OriginalName("WU_BEEINTRAECHTIGTE_VENOESE_DURCHBLUTUNG")]
WuBeeintraechtigteVenoeseDurchblutung = 14, [OriginalName("WU_VERAENDERTE_KOERPERTEMPERATUR")]
WuVeraenderteKoerpertemperatur = 15, [OriginalName("WU_DIABETES")]
WuDiabetes = 16, [OriginalName("WU_INFEKTION")]
WuInfektion = 17, [OriginalName("WU_POLYNEUROPATHIE")]
WuPolyneuropathie = 18, [OriginalName("WU_ALLERGIE")]
WuAllergie = 19, [OriginalName("WU_BEEINTRAECHTIGTE_KOOPERATION")]
WuBeeintraechtigteKooperation = 20, [OriginalName("WU_Trauma")]
WuTrauma = 21, [OriginalName("WU_Pavk")]
WuPavk = 22, [OriginalName("WU_Cvi")]
WuCvi = 23, [OriginalName("WU_SONSTIGE")]
WuSonstige = 99
}
