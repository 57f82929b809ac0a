/*
 * H-coded properties: H02 and H03 are plain bools that are always set, while all the others,
 * including H15k, are nullable ints that may hold no value.
 */
namespace Telbezo.Data.LVCode.HKP;

public interface IHKPLeistungsvereinbarungen
{
    int? H01 { get; set; }
    bool H02 { get; set; }
    bool H03 { get; set; }
    int? H04 { get; set; }
    int? H05 { get; set; }
    int? H06 { get; set; }
    int? H07 { get; set; }
    int? H08 { get; set; }
    int? H09 { get; set; }
    int? H10 { get; set; }
    int? H11 { get; set; }
    int? H12 { get; set; }
    int? H13 { get; set; }
    int? H14 { get; set; }
    int? H15 { get; set; }
    int? H15k { get; set; }
    int? H16 { get; set; }
    int? H17 { get; set; }
}
