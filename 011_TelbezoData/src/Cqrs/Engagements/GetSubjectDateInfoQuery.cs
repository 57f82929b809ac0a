/*
 * Holds an optional From date, an optional To date and a list of subject Uids, and converts them
 * to and from the protocol buffers binary format. Writing goes from WriteTo into InternalWriteTo,
 * which emits each present field in field-number order. CalculateSize must count exactly the bytes
 * that method writes. Reading goes from MergeFrom(CodedInputStream) into InternalMergeFrom, which
 * merges into the current instance instead of resetting it. Null fields are left off the wire, and
 * tags the type does not recognise are kept in _unknownFields so they survive a read followed by a
 * rewrite.
 */
using System;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Telbezo.Common;
using Telbezo.Utils;

namespace Telbezo.Data.Cqrs.Engagements;

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class GetSubjectDateInfoQuery : IQueryMany<GetSubjectDateInfoQueryResult>, IQuery, IMessage<GetSubjectDateInfoQuery>, IEquatable<GetSubjectDateInfoQuery>, IDeepCloneable<GetSubjectDateInfoQuery>, IBufferMessage
{
    private static readonly MessageParser<GetSubjectDateInfoQuery> _parser = new MessageParser<GetSubjectDateInfoQuery>(() => new GetSubjectDateInfoQuery());
    /// <summary>
    /// Each subject Uid is written as its own length-delimited entry under tag 26, which is field 3
    /// shifted left three bits with wire type 2; reading and writing the list both go through this
    /// codec.
    /// </summary>
    private static readonly FieldCodec<Uid> _repeated_subjectIds_codec = FieldCodec.ForMessage(26u, Uid.Parser);

    public const int FromFieldNumber = 1;
    public const int ToFieldNumber = 2;
    public const int SubjectIdsFieldNumber = 3;

    /// <summary>
    /// Stays null until an unrecognised field is read or merged; Equals, GetHashCode, CalculateSize
    /// and InternalWriteTo all take it into account.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    private LocalDate from_;
    private LocalDate to_;
    private readonly RepeatedField<Uid> subjectIds_ = new RepeatedField<Uid>();

    public static MessageParser<GetSubjectDateInfoQuery> Parser => _parser;

    public static MessageDescriptor Descriptor => EngagementsReflection.Descriptor.MessageTypes[18];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public GetSubjectDateInfoQuery()
    {
    }

    public GetSubjectDateInfoQuery(GetSubjectDateInfoQuery other) : this()
    {
        // The dates and the list are cloned so that changing the copy cannot reach the source's
        // nested messages.
        from_ = other.from_ != null ? other.from_.Clone() : null;
        to_ = other.to_ != null ? other.to_.Clone() : null;
        subjectIds_ = other.subjectIds_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public GetSubjectDateInfoQuery Clone() => new GetSubjectDateInfoQuery(this);

    public LocalDate From
    {
        get => from_;
        set => from_ = value;
    }

    public LocalDate To
    {
        get => to_;
        set => to_ = value;
    }

    public RepeatedField<Uid> SubjectIds => subjectIds_;

    public override bool Equals(object other) => Equals(other as GetSubjectDateInfoQuery);

    /// <summary>
    /// object.Equals treats two null dates as equal and a null against a set date as unequal; the
    /// list compares element by element, and unknown fields also have to match.
    /// </summary>
    public bool Equals(GetSubjectDateInfoQuery other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!object.Equals(From, other.From))
        {
            return false;
        }
        if (!object.Equals(To, other.To))
        {
            return false;
        }
        if (!subjectIds_.Equals(other.subjectIds_))
        {
            return false;
        }
        return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        // Each present part is folded in with XOR, so equal instances give equal hashes; absent
        // dates contribute nothing.
        int hash = 1;
        if (from_ != null)
        {
            hash ^= From.GetHashCode();
        }
        if (to_ != null)
        {
            hash ^= To.GetHashCode();
        }
        hash ^= subjectIds_.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (from_ != null)
        {
            // 10 is field 1 with wire type 2, followed by the length-prefixed LocalDate.
            output.WriteRawTag(10);
            output.WriteMessage(From);
        }
        if (to_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(To);
        }
        subjectIds_.WriteTo(ref output, _repeated_subjectIds_codec);
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    public int CalculateSize()
    {
        int size = 0;
        if (from_ != null)
        {
            // One byte for the tag plus the message size, which includes its length prefix; a From
            // whose body is 5 bytes adds 1 + 1 + 5 = 7.
            size += 1 + CodedOutputStream.ComputeMessageSize(From);
        }
        if (to_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(To);
        }
        size += subjectIds_.CalculateSize(_repeated_subjectIds_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    public void MergeFrom(GetSubjectDateInfoQuery other)
    {
        if (other == null)
        {
            return;
        }
        if (other.from_ != null)
        {
            // A fresh LocalDate is created before merging, so this instance receives copied values
            // instead of sharing the other's object.
            if (from_ == null)
            {
                From = new LocalDate();
            }
            From.MergeFrom(other.From);
        }
        if (other.to_ != null)
        {
            if (to_ == null)
            {
                To = new LocalDate();
            }
            To.MergeFrom(other.To);
        }
        // Subject ids are appended, not replaced: merging [a] into [b] leaves [b, a].
        subjectIds_.Add(other.subjectIds_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0u)
        {
            // Wire type 4 marks the end of an enclosing group, so parsing of this message stops
            // here.
            if ((tag & 7u) == 4u)
            {
                return;
            }
            switch (tag)
            {
                case 10:
                    // If field 1 appears more than once, later occurrences merge into the date
                    // already read instead of replacing it.
                    if (from_ == null)
                    {
                        From = new LocalDate();
                    }
                    input.ReadMessage(From);
                    break;
                case 18:
                    if (to_ == null)
                    {
                        To = new LocalDate();
                    }
                    input.ReadMessage(To);
                    break;
                case 26:
                    subjectIds_.AddEntriesFrom(ref input, _repeated_subjectIds_codec);
                    break;
                default:
                    // Unrecognised tags are stored, not skipped, so writing the message again
                    // reproduces them.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
