/*
 * Holds a protobuf message whose only known field is a repeated list of selected string keys,
 * along with a shared localization object that maps those keys to display text and sorts them into
 * theme, subtheme and item levels. Parsing reads tag 10 into the list and keeps every other tag as
 * unknown fields, which are written back after the keys and take part in equality, hashing and
 * size. Clean puts the key list into a stable sorted order, so two messages with the same keys in
 * a different order compare equal after cleaning. GetItemType parses one key against the regex,
 * and the Items table holds text for keys of that same shape.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Telbezo.Data.Forms.Palliativ
{
    /// <summary>
    /// The debugger shows the JSON diagnostic string from ToString instead of the type name.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class Spict : global::Telbezo.Data.DataObject.Withs.IWithClean, pb::IMessage<Spict>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Stays null until parsing meets a tag other than 10 or a merge brings unknown fields in,
        /// so every use below checks for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        /// <summary>
        /// Reads the Name field of the single static Localization instance; that field is public
        /// and writable, so a change made through any reference shows here too.
        /// </summary>
        public static string Name => Localization.Name;

        /// <summary>
        /// Counts entries only, so a list holding just an empty string is still not empty.
        /// </summary>
        public bool IsEmpty() {
            return !SelectedKeys.Any();
        }

        /// <summary>
        /// Sorts with the default string comparer, which is culture-sensitive, and keeps
        /// duplicates; lists of zero or one key are left alone. For example, ["B-2.1", "A-1.1"]
        /// becomes ["A-1.1", "B-2.1"].
        /// </summary>
        public void Clean()
        {
            if (SelectedKeys.Count > 1)
            {
                // The sorted copy has to be materialized as an array before the list is cleared,
                // because OrderBy is lazy and would otherwise read from the already-emptied list.
                string[] orderedKeys = SelectedKeys.OrderBy(x => x).ToArray();
                // Already-sorted lists are not rewritten, so a cleaned message does not change on
                // a second call.
                if (!orderedKeys.SequenceEqual(SelectedKeys))
                {
                    SelectedKeys.Clear();
                    SelectedKeys.AddRange(orderedKeys);
                }
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<Spict> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // The index picks the second message type in the file descriptor, so it must stay in
            // step with the declaration order in the schema.
            get { return global::Telbezo.Data.Forms.Palliativ.PalliativReflection.Descriptor.MessageTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        /// <summary>Field number for the "selected_keys" field.</summary>
        public const int SelectedKeysFieldNumber = 1;
        /// <summary>
        /// Readonly and never null; SelectedKeys hands out this same instance, so callers add and
        /// remove keys in place instead of assigning a new list.
        /// </summary>
        private readonly pbc::RepeatedField<string> selectedKeys_ = new pbc::RepeatedField<string>();

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Spict() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Spict(Spict other) : this() {
            // Clones the list so later edits to either message leave the other unchanged; the
            // strings are immutable and can be shared.
            selectedKeys_ = other.selectedKeys_.Clone();
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Spict Clone() {
            return new Spict(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<string> SelectedKeys {
            get { return selectedKeys_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as Spict);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Spict other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Compares elements pairwise in order, so ["A", "B"] and ["B", "A"] are unequal unless
            // Clean has run on both.
            if(!selectedKeys_.Equals(other.selectedKeys_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // Starting from 1 and XOR-ing in each part keeps the hash consistent with Equals,
            // which also compares the key list and the unknown fields.
            int hash = 1;
            hash ^= selectedKeys_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            // WriteRawMessage calls back into InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // Each key is written as its own length-delimited entry with tag 10, in list order,
            // and any unknown fields follow.
            selectedKeys_.WriteTo(ref output, _repeated_selectedKeys_codec);
            if (_unknownFields != null) {
              _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            // Must add up the same parts in the same way as InternalWriteTo, or length prefixes
            // written by an enclosing message would be wrong.
            size += selectedKeys_.CalculateSize(_repeated_selectedKeys_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Spict other) {
            if (other == null) {
                return;
            }
            // Appends without sorting or removing duplicates: merging ["A", "B"] into ["A"] gives
            // ["A", "A", "B"].
            selectedKeys_.Add(other.selectedKeys_);
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // ReadRawMessage calls InternalMergeFrom, which appends to any keys already present
            // rather than replacing them.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0) {
              // Wire type 4 marks the end of a group; returning leaves that tag for the enclosing
              // parser to handle.
              if ((tag & 7) == 4) {
                // Abort on any end group tag.
                return;
              }
            switch(tag) {
                    default:
                        // Tags this message does not know are kept, so they survive a read and a
                        // later write.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    // 10 is field number 1 shifted left by three bits, combined with wire type 2,
                    // which marks a length-delimited field.
                    case 10: {
                        selectedKeys_.AddEntriesFrom(ref input, _repeated_selectedKeys_codec);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A single static instance shared by every Spict message.
        /// </summary>
        public static SpictLocalization Localization { get; } = new SpictLocalization();

        /// <summary>
        /// The parser's factory creates a fresh empty message for each parse.
        /// </summary>
        private static readonly pb::MessageParser<Spict> _parser = new pb::MessageParser<Spict>(() => new Spict());
        /// <summary>
        /// Uses tag 10, the same tag matched in InternalMergeFrom.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_selectedKeys_codec = pb::FieldCodec.ForString(10);
    }

    /// <summary>
    /// Name and Items are per-instance fields, while GetItemType and pattern are static and need no
    /// instance.
    /// </summary>
    public class SpictLocalization
    {
        public string Name = @"SPICT";
        public enum SpictItemType
        {
            Unspecified,
            Theme,
            SubTheme,
            Item
        }

        /// <summary>
        /// Returns Unspecified with all five strings empty, Key included, for null, empty or
        /// non-matching input; otherwise it reports the deepest level the key reaches, and Key is
        /// the input unchanged.
        /// </summary>
        public static (SpictItemType ItemType, string Theme, string SubTheme, string Item, string Key) GetItemType(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return (SpictItemType.Unspecified, string.Empty, string.Empty, string.Empty, string.Empty);
            }

            Match match = pattern.Match(key);
            if (!match.Success)
            {
                return (SpictItemType.Unspecified, string.Empty, string.Empty, string.Empty, string.Empty);
            }

            // An unmatched group's Value is an empty string, not null, so emptiness is what tells
            // the levels apart.
            string item = match.Groups["Item"].Value ?? string.Empty;
            string subTheme = match.Groups["SubTheme"].Value ?? string.Empty;
            string theme = match.Groups["Theme"].Value ?? string.Empty;


            // "B-2.3" gives Item with theme "B", subtheme "2" and item "3"; "B-2" gives SubTheme;
            // "B" gives Theme; "b-2" and "B-2." fail the regex and give Unspecified.
            return !string.IsNullOrEmpty(item)
                ? (SpictItemType.Item, theme, subTheme, item, key)
                : !string.IsNullOrEmpty(subTheme)
                    ? (SpictItemType.SubTheme, theme, subTheme, item, key)
                    : (SpictItemType.Theme, theme, subTheme, item, key);
        }


        /// <summary>
        /// Anchored at both ends: one or more uppercase ASCII letters, optionally followed by a
        /// hyphen and digits, then optionally a dot and digits. An item part is only allowed after
        /// a subtheme. Without RegexOptions.ECMAScript, \d also matches non-ASCII decimal digits.
        /// The field is public, static and not readonly.
        /// </summary>
        public static Regex pattern = new Regex(@"^(?<Theme>[A-Z]+)((-(?<SubTheme>\d+))(\.(?<Item>\d+))?)?$");


        /// <summary>
        /// Every key here matches the pattern and sits on one of the three levels. Some subtheme
        /// entries have empty text. The indexer throws KeyNotFoundException for a selected key that
        /// is missing from this table, so lookups need TryGetValue when the keys come from outside.
        /// </summary>
        public Dictionary<string, string> Items = new()
        {
            ["A"] = @"Allgemeine Indikatoren, die auf eine Verschlechterung des Gesundheitszustandes hindeuten können",
            ["A-1"] = @"",
            ["A-1.1"] = @"(Mehrfache) ungeplante Krankenhauseinweisungen.",
            ["A-1.2"] = @"Reduzierter Allgemeinzustand oder zunehmende Verschlechterung; Verbesserung ist unwahrscheinlich (z.B. Patient verbringt mehr als den halben Tag liegend oder sitzend).",
            ["A-1.3"] = @"Patient ist aufgrund körperlicher und/oder seelischer Beeinträchtigungen im Alltag auf Unterstützung angewiesen.",
            ["A-1.4"] = @"Pflegende Angehörige benötigen (zusätzliche) Unterstützung/Entlastung.",
            ["A-1.5"] = @"Progredienter Gewichtsverlust; persistierendes Untergewicht; geringe Muskelmasse.",
            ["A-1.6"] = @"Anhaltende belastende Symptome trotz optimaler Therapie der zugrunde liegenden Erkrankung(en).",
            ["A-1.7"] = @"Patient/Angehörige signalisieren den Wunsch nach Palliativversorgung, Therapiebegrenzung/Therapiezieländerung.",
            ["B"] = @"Spezifische Indikatoren, wenn Erkrankungen im fortgeschrittenen Stadium vorliegen",
            ["B-1"] = @"Krebserkrankung",
            ["B-1.1"] = @"Progredienz mit zunehmender Symptomlast und funktionalen Einschränkungen.",
            ["B-1.2"] = @"Patient ist zu schwach für eine Tumortherapie bzw. primäres Ziel ist die Symptomkontrolle.",
            ["B-2"] = @"Demenz/Gebrechlichkeit",
            ["B-2.1"] = @"Multiple Beeinträchtigungen, z.B.: ",
            ["B-2.2"] = @"Hilfe beim Anziehen, Gehen oder Essen erforderlich.",
            ["B-2.3"] = @"Essen und Trinken vermindert; zunehmende Schluckstörungen.",
            ["B-2.4"] = @"Harn- und Stuhlinkontinenz.",
            ["B-2.5"] = @"Verbale Kommunikation und/oder soziale Interaktion kaum möglich.",
            ["B-2.6"] = @"Wiederholte Sturzereignisse; Fremurfraktur.",
            ["B-2.7"] = @"Wiederholte fieberhafte Episoden bzw. Infekte; Aspirationspneumonie(n).",
            ["B-3"] = @"Neurologische Erkrankung",
            ["B-3.1"] = @"Progredienz mit zunehmenden körperlichen und/oder kognitiven Einschränkungen trotz optimaler Therapie, z.B.:",
            ["B-3.2"] = @"Zunehmende Sprachstörungen und eingeschränkte soziale Interaktion.",
            ["B-3.3"] = @"Zunehmende Schluckstörungen, Aspirationspneumonien; Atemnot und/oder Lungenversagen.",
            ["B-3.4"] = @"Anhaltende Lähmungen nach Schlaganfall mit eingeschränkter Funktionsfähigkeit/Behinderung.",
            ["B-4"] = @"Kardiovaskuläre Erkrankung",
            ["B-4.1"] = @"Herzinsuffizienz oder ausgeprägte koronare Herzerkrankung mit Atemnot oder Thoraxschmerz in Ruhe oder bei geringer Belastung.",
            ["B-4.2"] = @"Schwere, inoperable periphere Gefäßerkrankung.",
            ["B-5"] = @"Atemwegserkrankung",
            ["B-5.1"] = @"Fortgeschrittene chronische Lungenerkrankung mit Atemnot in Ruhe/bei geringer körperlicher Belastung.",
            ["B-5.2"] = @"Benötigt Sauerstofftherapie aufgrund anhaltender Hypoxämie.",
            ["B-5.3"] = @"Zustand nach Lungenversagen; (erneute) Beatmung ist nicht erfolgversprechend.",
            ["B-6"] = @"Nierenerkrankung",
            ["B-6.1"] = @"Chronische Niereninsuffizienz mit deutlicher AZ-Verschlechterung.",
            ["B-6.2"] = @"Niereninsuffizienz als komplizierender Faktor anderer Erkrankungen/Behandlungen.",
            ["B-6.3"] = @"Beendigung oder Verzicht auf Einleitung einer Dialyse wird erwogen.",
            ["B-7"] = @"Lebererkrankung",
            ["B-7.1"] = "Leberzirrhose mit Komplikationen in den letzten 12 Monaten (z.B.:\r\n  - Diuretikum-resistenter Aszites\r\n  - hepatische Enzephalopathie\r\n  - hepatorenales Syndrom\r\n  - bakterielle Peritonitis\r\n  - rezidivierende Ösophagusvarizenblutungen)",
            ["B-7.2"] = @"Lebertransplantation nicht angezeigt bzw. nicht erfolgversprechend.",
            ["B-8"] = @"Andere lebenslimitierende Erkrankungen",
            ["B-8.1"] = @"AZ-Verschlechterung aufgrund anderer nicht reversibler Gesundheitsprobleme, bei denen eine kurative Therapie wenig erfolgversprechend ist.",
            ["C"] = @"Mögliche Maßnahmen und nächste Schritte",
            ["C-1"] = @"",
            ["C-1.1"] = @"Überprüfung der medikamentösen/nicht-medikamentösen Therapie zur Versorgungsoptimierung und Vermeidung von Polypharmazie",
            ["C-1.2"] = @"Überprüfung, ob ein palliatives Konsil/eine spezialisierte Palliativversorgung angezeigt ist (z.B. bei schwer kontrollierbaren Symptomen, komplexen Versorgungsproblemen)",
            ["C-1.3"] = @"Klärung der Therapieziele/Versorgungsplanung mit dem Patienten und der Familie",
            ["C-1.4"] = @"Klärung von Unterstützungsbedarf/Entlastungsangeboten für pflegende Angehörige",
            ["C-1.5"] = @"Frühzeitige Einleitung einer vorausschauenden Versorgungsplanung beierhöhtem Risiko des Verlusts der Entscheidungskompetenz",
            ["C-1.6"] = @"Dokumentation, Kommunikation und Koordination des Versorgungsplans"
        };
    }
}

#endregion
