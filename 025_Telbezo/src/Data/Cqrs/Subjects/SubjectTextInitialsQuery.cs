/*
 * Carries a list of Uid values as a protobuf message and also acts as an IInfoQuery<string> named
 * "allinitials" whose Ids are that same list. The single repeated field, number 1, is written and
 * read through one shared codec, and unknown fields are kept so a round trip loses nothing.
 * Merging appends rather than replaces, so merging the same source twice duplicates its ids.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Cqrs.Subjects;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class SubjectTextInitialsQuery
    : IInfoQuery<string>,
        IMessage<SubjectTextInitialsQuery>,
        IBufferMessage
{
    public const int IdsFieldNumber = 1;

    private static readonly MessageParser<SubjectTextInitialsQuery> _parser =
        new MessageParser<SubjectTextInitialsQuery>(() => new SubjectTextInitialsQuery());

    /// <summary>
    /// Codec for field 1 with tag 10 (length-delimited). Writing, sizing and parsing all go through
    /// it, so the three stay consistent.
    /// </summary>
    private static readonly FieldCodec<Uid> _repeated_ids_codec = FieldCodec.ForMessage(10u, Uid.Parser);

    private UnknownFieldSet _unknownFields;
    private readonly RepeatedField<Uid> ids_ = new RepeatedField<Uid>();

    /// <summary>
    /// A null sequence leaves the list empty instead of throwing.
    /// </summary>
    public SubjectTextInitialsQuery(IEnumerable<Uid> ids)
    {
        if (ids != null)
        {
            Ids.AddRange(ids);
        }
    }

    public SubjectTextInitialsQuery()
    {
    }

    public SubjectTextInitialsQuery(SubjectTextInitialsQuery other) : this()
    {
        // Clones the list so the copy can change without touching the original. This assignment is
        // allowed despite readonly because it happens in a constructor.
        ids_ = other.ids_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    string IInfoQuery.Name => "allinitials";
    /// <summary>
    /// Hands out the live list, so ids added afterwards are seen by the query as well.
    /// </summary>
    IEnumerable<Uid> IInfoQuery.Ids => Ids;

    public static MessageParser<SubjectTextInitialsQuery> Parser => _parser;

    public static MessageDescriptor Descriptor => SubjectsReflection.Descriptor.MessageTypes[6];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public RepeatedField<Uid> Ids => ids_;

    public SubjectTextInitialsQuery Clone() => new SubjectTextInitialsQuery(this);

    public override bool Equals(object other) => Equals(other as SubjectTextInitialsQuery);

    /// <summary>
    /// Both lists must hold equal Uids in the same order; a difference in ordering alone makes two
    /// queries unequal.
    /// </summary>
    public bool Equals(SubjectTextInitialsQuery other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!ids_.Equals(other.ids_))
        {
            return false;
        }
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        hash ^= ids_.GetHashCode();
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
        ids_.WriteTo(ref output, _repeated_ids_codec);
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        size += ids_.CalculateSize(_repeated_ids_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    public void MergeFrom(SubjectTextInitialsQuery other)
    {
        if (other is null)
        {
            return;
        }
        // Appends other's ids after the current ones without removing duplicates.
        ids_.Add(other.ids_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    /// <summary>
    /// Every tag-10 entry is added to the list, so ids spread over several occurrences of the field
    /// all end up in order. Wire type 4 ends a group and stops reading.
    /// </summary>
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            if (tag == 10)
            {
                ids_.AddEntriesFrom(ref input, _repeated_ids_codec);
            }
            else
            {
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}
