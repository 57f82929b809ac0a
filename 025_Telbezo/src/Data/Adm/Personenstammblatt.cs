/*
 * Turns the filled-in properties of a person record into display groups, one for medical details
 * and one for other details. Each property becomes a labelled field only when it holds text, and a
 * group is returned only when it ends up with content.
 */
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.DataObject;
using Telbezo.Data.Forms;
using Telbezo.Data.Poco;

namespace Telbezo.Data.Adm;

public sealed partial class Personenstammblatt : IDataObject
{
    /// <summary>
    /// Static metadata describing this object as a table-type data object, shared by all instances.
    /// </summary>
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Table,"F=HKPVPersonenstammblatt");

    public IEnumerable<IGroupOfFields> GetGroupedFields()
    {
        // Groups are appended in fixed order, medical first, so consumers see that order.
        List<IGroupOfFields> groups = new();

        GroupOfFields group = new GroupOfFields
        {
            Name = "Personenstammdaten - medizinisch"
        };
        // Null and empty properties are skipped, so absent data never produces a blank field.
        if (!string.IsNullOrEmpty(Allergien)) group.Fields.Add(new Field("Allergien", Allergien, "", true));
        if (!string.IsNullOrEmpty(ZuBeachten)) group.Fields.Add(new Field("Zu Beachten", ZuBeachten, "", true));
        if (!string.IsNullOrEmpty(Diagnosen)) group.Fields.Add(new Field("Diagnosen", Diagnosen, ""));
        if (!string.IsNullOrEmpty(Arzt)) group.Fields.Add(new Field("Arzt", Arzt, ""));
        if (!string.IsNullOrEmpty(Facharzt)) group.Fields.Add(new Field("Facharzt", Facharzt, ""));
        
        // The group is kept only if an added field has a non-empty value; with every medical
        // property empty, the result holds no medical group.
        if(group.Fields.Where(x=>!string.IsNullOrEmpty(x.Value)).Any()) groups.Add(group);

        group = new GroupOfFields
        {
            Name = "Personenstammdaten - sonstiges"
        };
        // The field's content is the converted output of Address.GetPhonesAsMD, not the raw
        // property text.
        if (!string.IsNullOrEmpty(Personen)) group.Fields.Add(new FieldMD("Angehörige/Bezugspersonen", Address.GetPhonesAsMD(Personen)));
        if (!string.IsNullOrEmpty(Religion)) group.Fields.Add(new Field("Religion", Religion, ""));
        if (!string.IsNullOrEmpty(Betreuungsnetz)) group.Fields.Add(new Field("Betreuungsnetz", Betreuungsnetz, ""));
        if (!string.IsNullOrEmpty(Notizen)) group.Fields.Add(new Field("Notizen", Notizen, ""));
        if (!string.IsNullOrEmpty(Wohnsituation)) group.Fields.Add(new Field("Wohnsituation", Wohnsituation, ""));
        if (!string.IsNullOrEmpty(Stockwerk)) group.Fields.Add(new Field("Stockwerk", Stockwerk, ""));
        if (!string.IsNullOrEmpty(Gefahren)) group.Fields.Add(new Field("Gefahren", Gefahren, ""));
        if (!string.IsNullOrEmpty(Wegbeschreibung)) group.Fields.Add(new Field("Wegbeschreibung", Wegbeschreibung, ""));
        if (!string.IsNullOrEmpty(Schluessel)) group.Fields.Add(new Field("Schlüssel", Schluessel, ""));
        if (!string.IsNullOrEmpty(Haustiere)) group.Fields.Add(new Field("Haustiere", Haustiere, ""));
        
        if(group.Fields.Where(x=>!string.IsNullOrEmpty(x.Value)).Any()) groups.Add(group);
        
        // May be empty when no property in either group holds text.
        return groups;
    }
}
