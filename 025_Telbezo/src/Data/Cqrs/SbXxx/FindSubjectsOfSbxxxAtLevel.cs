/*
 * Builds a query for the subjects under one branch at a given entry level and subject attribute,
 * optionally with a name. It is also a protobuf message, so it can be serialized, parsed, merged,
 * cloned and compared. The enums are stored as their int codes on the wire and cast back by the
 * read-only helper properties. Writing, size calculation, merging and parsing all treat the same
 * default values as unset: a null Uid, zero ints and an empty name. Fields that the parser does
 * not recognise are kept in an unknown-field set and carried through every step.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.SbXxx;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class FindSubjectsOfSbxxxAtLevel : IQueryMany<FindSubjectResult>,
    IMessage<FindSubjectsOfSbxxxAtLevel>, IEquatable<FindSubjectsOfSbxxxAtLevel>,
    IDeepCloneable<FindSubjectsOfSbxxxAtLevel>, IBufferMessage
{
    /// <summary>
    /// Each field number matches a wire tag used below: the tag is the field number shifted left
    /// three bits plus the wire type, so field 1 as a message gives 10, field 2 as a varint gives
    /// 16, field 3 gives 24, and field 4 as a string gives 34.
    /// </summary>
    public const int BranchIdFieldNumber = 1;
    public const int LevelFieldNumber = 2;
    public const int AttributeFieldNumber = 3;
    public const int NameFieldNumber = 4;

    private static readonly MessageParser<FindSubjectsOfSbxxxAtLevel> _parser =
        new MessageParser<FindSubjectsOfSbxxxAtLevel>(() => new FindSubjectsOfSbxxxAtLevel());

    /// <summary>
    /// Holds fields read from input that match no known tag. It stays null until one arrives, and
    /// it is written back and compared so round-trips keep those fields.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    private Uid branchId_;
    private int level_;
    private int attribute_;
    private string name_ = "";

    /// <summary>
    /// The enums are stored as their int codes. The branchId reference is kept as it is, not
    /// copied, so later changes to that Uid show in this query.
    /// </summary>
    public FindSubjectsOfSbxxxAtLevel(
        Uid branchId,
        SBEntryLevel entryLevel,
        SubjectAttribute attribute)
    {
        BranchId = branchId;
        Level = (int) entryLevel;
        Attribute = (int) attribute;
    }

    public FindSubjectsOfSbxxxAtLevel()
    {
    }

    public FindSubjectsOfSbxxxAtLevel(FindSubjectsOfSbxxxAtLevel other) : this()
    {
        // Deep copy: the nested Uid is cloned so the two queries do not share it, and a null Uid
        // stays null.
        branchId_ = other.branchId_ != null ? other.branchId_.Clone() : null;
        level_ = other.level_;
        attribute_ = other.attribute_;
        name_ = other.name_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// When the stored int has no matching member, for example a value read from the wire, the cast
    /// gives an unnamed enum value rather than failing.
    /// </summary>
    public SBEntryLevel EntryLevel => (SBEntryLevel) Level;
    public SubjectAttribute SubjectAttribute => (SubjectAttribute) Attribute;

    public static MessageParser<FindSubjectsOfSbxxxAtLevel> Parser => _parser;

    public static MessageDescriptor Descriptor => SbxxxReflection.Descriptor.MessageTypes[2];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public Uid BranchId
    {
        get => branchId_;
        set => branchId_ = value;
    }

    public int Level
    {
        get => level_;
        set => level_ = value;
    }

    public int Attribute
    {
        get => attribute_;
        set => attribute_ = value;
    }

    public string Name
    {
        get => name_;
        // A null value is rejected with an exception; the empty string is what counts as unset.
        set => name_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public FindSubjectsOfSbxxxAtLevel Clone() => new FindSubjectsOfSbxxxAtLevel(this);

    public override bool Equals(object other) => Equals(other as FindSubjectsOfSbxxxAtLevel);

    public bool Equals(FindSubjectsOfSbxxxAtLevel other)
    {
        if (ReferenceEquals(other, null))
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (!object.Equals(BranchId, other.BranchId))
            return false;
        if (Level != other.Level)
            return false;
        if (Attribute != other.Attribute)
            return false;
        if (Name != other.Name)
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Only non-default fields are folded in, matching what gets written, so an all-default query
    /// with no unknown fields hashes to 1.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = 1;
        if (branchId_ != null)
            hash ^= BranchId.GetHashCode();
        if (Level != 0)
            hash ^= Level.GetHashCode();
        if (Attribute != 0)
            hash ^= Attribute.GetHashCode();
        if (Name.Length != 0)
            hash ^= Name.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // Default values are skipped, so a parsed copy sees them as unset again.
        if (branchId_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(BranchId);
        }
        if (Level != 0)
        {
            output.WriteRawTag(16);
            output.WriteInt32(Level);
        }
        if (Attribute != 0)
        {
            output.WriteRawTag(24);
            output.WriteInt32(Attribute);
        }
        if (Name.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(Name);
        }
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    /// <summary>
    /// Each present field costs one tag byte plus its payload. For example, Level 5 adds 1 + 1 = 2,
    /// and Name "ab" adds 1 + (1 length byte + 2) = 4. A negative int32 takes 10 payload bytes.
    /// </summary>
    public int CalculateSize()
    {
        var size = 0;
        if (branchId_ != null)
            size += 1 + CodedOutputStream.ComputeMessageSize(BranchId);
        if (Level != 0)
            size += 1 + CodedOutputStream.ComputeInt32Size(Level);
        if (Attribute != 0)
            size += 1 + CodedOutputStream.ComputeInt32Size(Attribute);
        if (Name.Length != 0)
            size += 1 + CodedOutputStream.ComputeStringSize(Name);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Only non-default values in other overwrite this query, so a zero Level in other cannot clear
    /// a Level already set here. The Uid is merged into an existing one rather than replaced.
    /// </summary>
    public void MergeFrom(FindSubjectsOfSbxxxAtLevel other)
    {
        if (other == null)
            return;
        if (other.branchId_ != null)
        {
            if (branchId_ == null)
                BranchId = new Uid();
            BranchId.MergeFrom(other.BranchId);
        }
        if (other.Level != 0)
            Level = other.Level;
        if (other.Attribute != 0)
            Attribute = other.Attribute;
        if (other.Name.Length != 0)
            Name = other.Name;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 is an end-group tag, so reading stops and control returns to the
            // enclosing group's reader.
            if ((tag & 7) == 4)
                return;
            switch (tag)
            {
                // A repeated BranchId entry merges into the Uid already read. The scalar cases let
                // the last value win.
                case 10:
                    if (branchId_ == null)
                        BranchId = new Uid();
                    input.ReadMessage(BranchId);
                    break;
                case 16:
                    Level = input.ReadInt32();
                    break;
                case 24:
                    Attribute = input.ReadInt32();
                    break;
                case 34:
                    Name = input.ReadString();
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
