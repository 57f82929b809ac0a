/*
 * Asks for a subject's branch and a related number, given the subject's Uid. It is also a protobuf
 * message with that single nested field plus an unknown-field set. A null SubjectId means unset:
 * it is not written, adds nothing to size or hash, and does not replace a value in a merge.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.SbXxx;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class GetSubjectBranchAndPValueQuery : IQuery<IdWithNumber>,
    IMessage<GetSubjectBranchAndPValueQuery>, IEquatable<GetSubjectBranchAndPValueQuery>,
    IDeepCloneable<GetSubjectBranchAndPValueQuery>, IBufferMessage
{
    public const int SubjectIdFieldNumber = 1;

    private static readonly MessageParser<GetSubjectBranchAndPValueQuery> _parser =
        new MessageParser<GetSubjectBranchAndPValueQuery>(() => new GetSubjectBranchAndPValueQuery());

    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// Null until it is set or parsed. The setter stores the caller's Uid reference without copying
    /// it.
    /// </summary>
    private Uid subjectId_;

    public GetSubjectBranchAndPValueQuery()
    {
    }

    public GetSubjectBranchAndPValueQuery(GetSubjectBranchAndPValueQuery other) : this()
    {
        // The Uid is cloned so the copy and the source can be changed independently.
        subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<GetSubjectBranchAndPValueQuery> Parser => _parser;

    public static MessageDescriptor Descriptor => SbxxxReflection.Descriptor.MessageTypes[6];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public Uid SubjectId
    {
        get => subjectId_;
        set => subjectId_ = value;
    }

    public GetSubjectBranchAndPValueQuery Clone() => new GetSubjectBranchAndPValueQuery(this);

    public override bool Equals(object other) => Equals(other as GetSubjectBranchAndPValueQuery);

    public bool Equals(GetSubjectBranchAndPValueQuery other)
    {
        if (ReferenceEquals(other, null))
            return false;
        if (ReferenceEquals(other, this))
            return true;
        // object.Equals treats two null Uids as equal and one null as unequal; otherwise it defers
        // to Uid's own equality.
        if (!object.Equals(SubjectId, other.SubjectId))
            return false;
        return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hash = 1;
        if (subjectId_ != null)
            hash ^= SubjectId.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (subjectId_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(SubjectId);
        }
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        // The size is one tag byte plus the length prefix and the Uid's encoded size, as computed
        // by ComputeMessageSize.
        if (subjectId_ != null)
            size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    public void MergeFrom(GetSubjectBranchAndPValueQuery other)
    {
        if (other == null)
            return;
        // An existing SubjectId is merged into field by field, and one is created first if it is
        // missing.
        if (other.subjectId_ != null)
        {
            if (subjectId_ == null)
                SubjectId = new Uid();
            SubjectId.MergeFrom(other.SubjectId);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
                return;
            // Only tag 10 (field 1, length-delimited) is read as the Uid. Any other tag, including
            // field 1 with a different wire type, goes to the unknown fields.
            if (tag == 10)
            {
                if (subjectId_ == null)
                    SubjectId = new Uid();
                input.ReadMessage(SubjectId);
            }
            else
            {
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}
