/*
 * Asks for the ids of all subjects that carry a given attribute, with a flag for including binned
 * ones. It is also a protobuf message with two scalar fields and an unknown-field set. Zero and
 * false are the unset values: they are never written, never hashed, and never overwrite anything
 * in a merge.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.SbXxx;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class GetAllSubjectIds : IQueryMany<Uid>,
    IMessage<GetAllSubjectIds>, IEquatable<GetAllSubjectIds>,
    IDeepCloneable<GetAllSubjectIds>, IBufferMessage
{
    /// <summary>
    /// Attribute travels as tag 8 (field 1, varint) and IncludeBin as tag 16 (field 2, varint).
    /// </summary>
    public const int AttributeFieldNumber = 1;
    public const int IncludeBinFieldNumber = 2;

    private static readonly MessageParser<GetAllSubjectIds> _parser =
        new MessageParser<GetAllSubjectIds>(() => new GetAllSubjectIds());

    private UnknownFieldSet _unknownFields;
    private int attribute_;
    private bool includeBin_;

    public GetAllSubjectIds()
    {
    }

    public GetAllSubjectIds(GetAllSubjectIds other) : this()
    {
        attribute_ = other.attribute_;
        includeBin_ = other.includeBin_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// This is a typed view over the same int as Attribute, so setting either one changes both.
    /// </summary>
    public SubjectAttribute SubjectAttribute
    {
        get => (SubjectAttribute) Attribute;
        set => Attribute = (int) value;
    }

    public static MessageParser<GetAllSubjectIds> Parser => _parser;

    public static MessageDescriptor Descriptor => SbxxxReflection.Descriptor.MessageTypes[3];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public int Attribute
    {
        get => attribute_;
        set => attribute_ = value;
    }

    public bool IncludeBin
    {
        get => includeBin_;
        set => includeBin_ = value;
    }

    public GetAllSubjectIds Clone() => new GetAllSubjectIds(this);

    public override bool Equals(object other) => Equals(other as GetAllSubjectIds);

    /// <summary>
    /// Equality covers both fields and any unknown fields kept from parsing.
    /// </summary>
    public bool Equals(GetAllSubjectIds other)
    {
        if (ReferenceEquals(other, null))
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (Attribute != other.Attribute)
            return false;
        if (IncludeBin != other.IncludeBin)
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hash = 1;
        if (Attribute != 0)
            hash ^= Attribute.GetHashCode();
        // Only true affects the hash, in line with false being the unset value.
        if (IncludeBin)
            hash ^= IncludeBin.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Attribute != 0)
        {
            output.WriteRawTag(8);
            output.WriteInt32(Attribute);
        }
        if (IncludeBin)
        {
            output.WriteRawTag(16);
            output.WriteBool(IncludeBin);
        }
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        if (Attribute != 0)
            size += 1 + CodedOutputStream.ComputeInt32Size(Attribute);
        // Two bytes: one tag byte plus the single byte that a bool always takes on the wire.
        if (IncludeBin)
            size += 2;
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    public void MergeFrom(GetAllSubjectIds other)
    {
        if (other == null)
            return;
        if (other.Attribute != 0)
            Attribute = other.Attribute;
        // Because only true is copied, merging from an instance with IncludeBin false cannot
        // switch a true value off.
        if (other.IncludeBin)
            IncludeBin = other.IncludeBin;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // An end-group tag ends this message's fields, and control returns to the caller.
            if ((tag & 7) == 4)
                return;
            switch (tag)
            {
                case 8:
                    Attribute = input.ReadInt32();
                    break;
                case 16:
                    IncludeBin = input.ReadBool();
                    break;
                // Tags other than 8 and 16 are kept rather than dropped, so they are written out
                // again unchanged.
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
