/*
 * Holds one name record of a subject as a protobuf message with eleven fields: two Uid
 * sub-messages and nine strings. Its setters raise change notifications, and it supports binary
 * serialization through Google.Protobuf's buffer interfaces and value equality. On top of the raw
 * fields it derives display values. GetGender normalizes the stored gender code, and GetData and
 * GetGenderName build on it; GetName joins the name parts, and Clean tidies them. Parsing and
 * merging assign through the public setters, so PropertyChanged listeners see each field that a
 * parse or merge changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Adm;

using System.Diagnostics;

/// <summary>
/// The debugger shows the JSON diagnostic text that ToString produces.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class Name : IDataObject, IWithClean, IWithDataEntries, IWithLabels, IWithInformationProviderData,
    IMessage<Name>, IMessage, IEquatable<Name>, IDeepCloneable<Name>, IBufferMessage, INotifyPropertyChanged
{
    /// <summary>
    /// Normalized gender codes that GetGender returns; GenderEmpty stands for a missing or
    /// unrecognized gender.
    /// </summary>
    public const string GenderMale = "M";

    public const string GenderFemale = "F";

    public const string GenderEmpty = "";

    /// <summary>
    /// Protobuf field numbers. Each one sets the tag written in InternalWriteTo, which is the field
    /// number times 8 plus wire type 2; for example, Name1 field 3 gives tag 26.
    /// </summary>
    public const int IdFieldNumber = 1;
    public const int SubjectIdFieldNumber = 2;
    public const int Name1FieldNumber = 3;
    public const int Name2FieldNumber = 4;
    public const int InitialFieldNumber = 5;
    public const int GenderFieldNumber = 6;
    public const int PrefixFieldNumber = 7;
    public const int TitleFieldNumber = 8;
    public const int NotesFieldNumber = 9;
    public const int NamePostfixFieldNumber = 10;
    public const int LabelsFieldNumber = 11;

    /// <summary>
    /// Static type metadata for name objects, built once when the class is first used.
    /// </summary>
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Name, null);

    #region IDataObject Interface

    /// <summary>
    /// Yields exactly one entry: the Sex code from GetGender, which is "M", "F" or an empty string
    /// when the stored gender is missing or unrecognized.
    /// </summary>
    public IEnumerable<IDataEntry> GetData()
    {
        yield return new DataEntry(DataEntryCodes.Sex, GetGender());
    }

    /// <summary>
    /// Names that information providers can request from this object; the collection expression
    /// builds a new array on every access.
    /// </summary>
    string[] IWithInformationProviderData.InformationProviderNames =>
        ["name", "initial", "labels", "badge"];

    #endregion

    #region Gender

    /// <summary>
    /// Normalizes Gender case-insensitively over the whole string. "m" gives "M", and "w" or "f"
    /// give "F". Anything else gives an empty string, including longer strings such as "male".
    /// </summary>
    private string GetGender()
    {
        if (!string.IsNullOrEmpty(this.Gender))
        {
            if (string.Equals(this.Gender, GenderMale, StringComparison.InvariantCultureIgnoreCase))
            {
                return GenderMale;
            }

            return string.Equals(this.Gender, "W", StringComparison.InvariantCultureIgnoreCase)
                ? GenderFemale
                : string.Equals(this.Gender, GenderFemale, StringComparison.InvariantCultureIgnoreCase)
                    ? GenderFemale
                    : string.Empty;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Unlike GetGender, this looks only at the first character, so "Male" yields "Herr" and
    /// "female" yields "Frau". Null, empty or any other first letter gives an empty string. Clean
    /// uses it to fill a missing Prefix.
    /// </summary>
    public static string GetPrefixFromGender(string gender)
    {
        if (!string.IsNullOrEmpty(gender))
        {
            if (string.Equals(gender.Substring(0, 1), "M", StringComparison.InvariantCultureIgnoreCase))
            {
                return "Herr";
            }

            return string.Equals(gender.Substring(0, 1), "W", StringComparison.InvariantCultureIgnoreCase)
                ? "Frau"
                : string.Equals(gender.Substring(0, 1), GenderFemale, StringComparison.InvariantCultureIgnoreCase)
                    ? "Frau"
                    : string.Empty;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Group names used inside Name12Pattern.
    /// </summary>
    public static string Name1PatternGroup = "name1";
    public static string Name2PatternGroup = "name2";
    /// <summary>
    /// Splits a full name at the first run of spaces after name1, where name1 may begin with a
    /// token of one to three characters followed by a space. "Alpha Beta Gamma" gives name1 "Alpha"
    /// and name2 "Beta Gamma"; "xy Foo Bar" gives name1 "xy Foo" and name2 "Bar". Text with no
    /// space does not match.
    /// </summary>
    public static Regex Name12Pattern = new Regex(@"^(?<name1>(.{1,3} )?.+?) +(?<name2>.*)$");

    #endregion

    #region Getter methods

    /// <summary>
    /// Return the name of subject
    /// </summary>
    public string GetName()
    {
        // Joins Name1 and Name2 with one space, leaving out an empty part, then appends
        // NamePostfix. For example, "A", "B" and "jr" give "A B jr".
        string res; 

        if (string.IsNullOrEmpty(Name1))
        {
            res = Name2;
        }
        else if (string.IsNullOrEmpty(Name2))
        {
            res = Name1;
        }
        else
        {
            res = Name1 + " " + Name2;
        }

        if (!string.IsNullOrEmpty(NamePostfix))
        {
            res += " " + NamePostfix;
        }

        // Only when Name1, Name2 and NamePostfix are all empty does the result fall back to
        // EmptyName.
        if (string.IsNullOrEmpty(res))
        {
            res = EmptyName;
        }

        // Trim removes the leading space left when only NamePostfix is set, so a postfix "x" alone
        // returns "x", not " x".
        return res.Trim();
    }

    /// <summary>
    /// Placeholder that GetName returns for a record with no name parts. It is a static field, so
    /// reassigning it changes the result for every instance.
    /// </summary>
    public static string EmptyName = "????";

    /// <summary>
    /// Maps the normalized code from GetGender to a display label, so raw values such as "w" or "f"
    /// both reach the female label; unrecognized codes give an empty string.
    /// </summary>
    public string GetGenderName()
    {
        switch (GetGender())
        {
            // GenderMale
            case GenderMale:
                return "männlich";

            // GenderFemale
            case GenderFemale:
                return "weiblich";

            // GenderEmpty
            default:
                return string.Empty;
        }
    }

    #endregion

    #region IWithClean Interface

    /// <summary>
    /// Reachable only through the IWithClean interface. Trims the three name parts and, only when
    /// Prefix is empty, derives it from the first letter of Gender; an existing Prefix is kept as
    /// is. Every assignment goes through a setter, so PropertyChanged fires only for values that
    /// actually change.
    /// </summary>
    void IWithClean.Clean()
    {
        Name1 = Name1.Trim();
        Name2 = Name2.Trim();
        NamePostfix = NamePostfix.Trim();

        if (string.IsNullOrEmpty(Prefix))
        {
            Prefix = GetPrefixFromGender(Gender);
        }
    }

    #endregion

    #region IWithLabels Interface

    /// <summary>
    /// Created once per type; it matches "beratung" anywhere in the text, ignoring case.
    /// </summary>
    private static Regex _beratungsPattern = new Regex("beratung", RegexOptions.IgnoreCase);

    /// <summary>
    /// Returns whether a name contains "Beratung" (e.g. "Beratungsstelle")
    /// </summary>
    public static bool IsBeratung(string name)
    {
        // A null or empty name returns false before the regex runs.
        return !string.IsNullOrEmpty(name) && _beratungsPattern.IsMatch(name);
    }

    /// <summary>
    /// Return the labels of subject
    /// </summary>
    public IEnumerable<Label> GetLabels()
    {
        // Labels is a single comma-separated string, split on each comma without trimming. "a, b"
        // yields "a" and " b", and an empty Labels yields one empty piece.
        var labels = Labels.Split(',').ToArray();

        if (!labels.Any())
        {
            yield return new Label(DataObjectType.Name, string.Empty, string.Empty);
        }
        else
        {
            foreach (var l in labels)
            {
                // One Label per piece, in the order the pieces appear in the string.
                yield return new Label(DataObjectType.Name, "Label", l);
            }
        }
    }
    #endregion

    #region Protobuf message

    /// <summary>
    /// Shared parser whose factory creates an empty Name, which parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly MessageParser<Name> _parser = new MessageParser<Name>(() => new Name());

    /// <summary>
    /// Holds fields whose tags this class does not handle, so they survive a parse and are written
    /// back out; it stays null until such a field is read.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    /// <summary>
    /// Sub-message fields start null, meaning absent. String fields start empty, and their setters
    /// reject null.
    /// </summary>
    private Uid id_;
    private Uid subjectId_;
    private string name1_ = "";
    private string name2_ = "";
    private string initial_ = "";
    private string gender_ = "";
    private string prefix_ = "";
    private string title_ = "";
    private string notes_ = "";
    private string namePostfix_ = "";
    private string labels_ = "";

    public static MessageParser<Name> Parser => _parser;

    /// <summary>
    /// The fourth message type declared in AdmReflection; the index has to match that declaration
    /// order.
    /// </summary>
    public static MessageDescriptor Descriptor => AdmReflection.Descriptor.MessageTypes[3];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public Name()
    {
    }

    /// <summary>
    /// Deep copy: the Uid sub-messages are cloned, strings are shared because they are immutable,
    /// and unknown fields are cloned. PropertyChanged subscribers are not carried over.
    /// </summary>
    public Name(Name other) : this()
    {
        id_ = other.id_ != null ? other.id_.Clone() : null;
        subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
        name1_ = other.name1_;
        name2_ = other.name2_;
        initial_ = other.initial_;
        gender_ = other.gender_;
        prefix_ = other.prefix_;
        title_ = other.title_;
        notes_ = other.notes_;
        namePostfix_ = other.namePostfix_;
        labels_ = other.labels_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public Name Clone()
    {
        return new Name(this);
    }

    /// <summary>
    /// Id and SubjectId accept null, which marks the field absent; it is then skipped on write, in
    /// CalculateSize and in GetHashCode.
    /// </summary>
    public Uid Id
    {
        get { return id_; }
        set
        {
            // Assigning the value already held returns early and raises no event.
            if (id_ == value)
            {
                return;
            }

            id_ = value;
            OnPropertyChanged();
        }
    }

    public Uid SubjectId
    {
        get { return subjectId_; }
        set
        {
            if (subjectId_ == value)
            {
                return;
            }

            subjectId_ = value;
            OnPropertyChanged();
        }
    }

    public string Name1
    {
        get { return name1_; }
        set
        {
            if (string.Equals(name1_, value, StringComparison.Ordinal))
            {
                return;
            }

            // ProtoPreconditions.CheckNotNull throws ArgumentNullException on null, so a string
            // field is cleared by assigning an empty string. The same rule holds for every string
            // setter below.
            name1_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string Name2
    {
        get { return name2_; }
        set
        {
            if (string.Equals(name2_, value, StringComparison.Ordinal))
            {
                return;
            }

            name2_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string Initial
    {
        get { return initial_; }
        set
        {
            if (string.Equals(initial_, value, StringComparison.Ordinal))
            {
                return;
            }

            initial_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string Gender
    {
        get { return gender_; }
        set
        {
            if (string.Equals(gender_, value, StringComparison.Ordinal))
            {
                return;
            }

            gender_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string Prefix
    {
        get { return prefix_; }
        set
        {
            if (string.Equals(prefix_, value, StringComparison.Ordinal))
            {
                return;
            }

            prefix_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string Title
    {
        get { return title_; }
        set
        {
            if (string.Equals(title_, value, StringComparison.Ordinal))
            {
                return;
            }

            title_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string Notes
    {
        get { return notes_; }
        set
        {
            if (string.Equals(notes_, value, StringComparison.Ordinal))
            {
                return;
            }

            notes_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string NamePostfix
    {
        get { return namePostfix_; }
        set
        {
            if (string.Equals(namePostfix_, value, StringComparison.Ordinal))
            {
                return;
            }

            namePostfix_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string Labels
    {
        get { return labels_; }
        set
        {
            if (string.Equals(labels_, value, StringComparison.Ordinal))
            {
                return;
            }

            labels_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public override bool Equals(object other)
    {
        return Equals(other as Name);
    }

    /// <summary>
    /// Field-by-field value equality, including unknown fields. Id and SubjectId go through
    /// object.Equals, so two null ids count as equal.
    /// </summary>
    public bool Equals(Name other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (!object.Equals(Id, other.Id)) return false;
        if (!object.Equals(SubjectId, other.SubjectId)) return false;
        if (Name1 != other.Name1) return false;
        if (Name2 != other.Name2) return false;
        if (Initial != other.Initial) return false;
        if (Gender != other.Gender) return false;
        if (Prefix != other.Prefix) return false;
        if (Title != other.Title) return false;
        if (Notes != other.Notes) return false;
        if (NamePostfix != other.NamePostfix) return false;
        if (Labels != other.Labels) return false;

        return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each set field. Empty strings and null sub-messages are
    /// skipped, which keeps equal objects at equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (id_ != null) hash ^= Id.GetHashCode();
        if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
        if (Name1.Length != 0) hash ^= Name1.GetHashCode();
        if (Name2.Length != 0) hash ^= Name2.GetHashCode();
        if (Initial.Length != 0) hash ^= Initial.GetHashCode();
        if (Gender.Length != 0) hash ^= Gender.GetHashCode();
        if (Prefix.Length != 0) hash ^= Prefix.GetHashCode();
        if (Title.Length != 0) hash ^= Title.GetHashCode();
        if (Notes.Length != 0) hash ^= Notes.GetHashCode();
        if (NamePostfix.Length != 0) hash ^= NamePostfix.GetHashCode();
        if (Labels.Length != 0) hash ^= Labels.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Hands the stream to the buffer-based writer, which ends up in InternalWriteTo.
    /// </summary>
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the set fields in field-number order, with tags from 10 for Id up to 90 for Labels.
    /// Empty strings and null sub-messages are omitted as proto3 defaults, and unknown fields are
    /// written last.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (id_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Id);
        }

        if (subjectId_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(SubjectId);
        }

        if (Name1.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(Name1);
        }

        if (Name2.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(Name2);
        }

        if (Initial.Length != 0)
        {
            output.WriteRawTag(42);
            output.WriteString(Initial);
        }

        if (Gender.Length != 0)
        {
            output.WriteRawTag(50);
            output.WriteString(Gender);
        }

        if (Prefix.Length != 0)
        {
            output.WriteRawTag(58);
            output.WriteString(Prefix);
        }

        if (Title.Length != 0)
        {
            output.WriteRawTag(66);
            output.WriteString(Title);
        }

        if (Notes.Length != 0)
        {
            output.WriteRawTag(74);
            output.WriteString(Notes);
        }

        if (NamePostfix.Length != 0)
        {
            output.WriteRawTag(82);
            output.WriteString(NamePostfix);
        }

        if (Labels.Length != 0)
        {
            output.WriteRawTag(90);
            output.WriteString(Labels);
        }

        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    /// <summary>
    /// Must mirror InternalWriteTo. Each present field costs one tag byte, which is enough because
    /// every tag here is below 128, plus its length-prefixed payload.
    /// </summary>
    public int CalculateSize()
    {
        int size = 0;
        if (id_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Id);
        if (subjectId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
        if (Name1.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name1);
        if (Name2.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name2);
        if (Initial.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Initial);
        if (Gender.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Gender);
        if (Prefix.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Prefix);
        if (Title.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Title);
        if (Notes.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Notes);
        if (NamePostfix.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(NamePostfix);
        if (Labels.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Labels);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// A null other is ignored. Set sub-messages are merged into ours, creating one when absent.
    /// Non-empty strings overwrite ours and empty ones leave ours alone, so a merge never clears a
    /// field.
    /// </summary>
    public void MergeFrom(Name other)
    {
        if (other == null)
        {
            return;
        }

        if (other.id_ != null)
        {
            if (id_ == null)
            {
                // The new Uid is assigned through the setter, which raises PropertyChanged before
                // the merge fills it.
                Id = new Uid();
            }

            Id.MergeFrom(other.Id);
        }

        if (other.subjectId_ != null)
        {
            if (subjectId_ == null)
            {
                SubjectId = new Uid();
            }

            SubjectId.MergeFrom(other.SubjectId);
        }

        if (other.Name1.Length != 0) Name1 = other.Name1;
        if (other.Name2.Length != 0) Name2 = other.Name2;
        if (other.Initial.Length != 0) Initial = other.Initial;
        if (other.Gender.Length != 0) Gender = other.Gender;
        if (other.Prefix.Length != 0) Prefix = other.Prefix;
        if (other.Title.Length != 0) Title = other.Title;
        if (other.Notes.Length != 0) Notes = other.Notes;
        if (other.NamePostfix.Length != 0) NamePostfix = other.NamePostfix;
        if (other.Labels.Length != 0) Labels = other.Labels;

        // Unknown fields from both messages are combined rather than replaced.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until tag 0 marks the end of input. Tags not listed below are stored in
    /// _unknownFields instead of being dropped.
    /// </summary>
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 is an end-group tag; it means this message was read as a group and is
            // complete.
            if ((tag & 7) == 4)
            {
                return;
            }

            switch (tag)
            {
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    // A repeated Id field is merged into the existing Uid instead of replacing it.
                    if (id_ == null)
                    {
                        Id = new Uid();
                    }
                    input.ReadMessage(Id);
                    break;
                case 18:
                    if (subjectId_ == null)
                    {
                        SubjectId = new Uid();
                    }
                    input.ReadMessage(SubjectId);
                    break;
                case 26:
                    // A later occurrence of a string field overwrites an earlier one, and each
                    // assignment may raise PropertyChanged.
                    Name1 = input.ReadString();
                    break;
                case 34:
                    Name2 = input.ReadString();
                    break;
                case 42:
                    Initial = input.ReadString();
                    break;
                case 50:
                    Gender = input.ReadString();
                    break;
                case 58:
                    Prefix = input.ReadString();
                    break;
                case 66:
                    Title = input.ReadString();
                    break;
                case 74:
                    Notes = input.ReadString();
                    break;
                case 82:
                    NamePostfix = input.ReadString();
                    break;
                case 90:
                    Labels = input.ReadString();
                    break;
            }
        }
    }

    #endregion

    #region NotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the calling property's name, so the setters call this without
    /// arguments.
    /// </summary>
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
}
