namespace Telbezo.Data.Forms;

/// <summary>
/// Values are persisted numbers; 2 is not assigned, and existing values should stay fixed.
/// </summary>
public enum FormTypes
{
    none = 0
    , Wundbeschreibung = 1
    , Wundbeschreibungen = 3
    , PalliativData = 4
    , Biography = 5
    , Braden = 6
    , Psychocheck = 7
    , PaediatricPalliativData = 8
    , OncologicalData = 9
    , NNN = 10
    , Delegation = 11

    , Notfall = 12
    , BAss = 13

    , HkpVAssessment = 14
    , Besd = 15

    // Another version's form types (027 RNoteForms2/3 list them); the tree shows no numbers for
    // them: these are this build's and must match api2's.
    , Almoseninfo = 16
    , Besondererbezug = 17
    , Line4Bundle5 = 18
    , Line4Bundle6 = 19
    , Arbeit = 20
    , Kurzausfahrt = 21
}
