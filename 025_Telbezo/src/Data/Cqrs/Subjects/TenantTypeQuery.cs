/*
 * Carries at most one Uid as a protobuf message and serves as an IInfoQuery<long> named
 * "tenanttype" that also implements IInfoQueryFetchAll. A null Id means the field is absent: it is
 * not written, adds nothing to the size or hash, and makes Ids an empty sequence. Copying clones
 * the Uid, and merging folds the other Uid into this one instead of replacing it.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Cqrs.Subjects;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class TenantTypeQuery
    : IInfoQuery<long>,
        IInfoQueryFetchAll,
        IMessage<TenantTypeQuery>,
        IBufferMessage
{
    public const int IdFieldNumber = 1;

    private static readonly MessageParser<TenantTypeQuery> _parser =
        new MessageParser<TenantTypeQuery>(() => new TenantTypeQuery());

    private UnknownFieldSet _unknownFields;
    private Uid id_;

    /// <summary>
    /// Accepts null, which leaves the query without an id.
    /// </summary>
    public TenantTypeQuery(Uid id)
    {
        Id = id;
    }

    public TenantTypeQuery()
    {
    }

    public TenantTypeQuery(TenantTypeQuery other) : this()
    {
        // Deep-clones the Uid so later changes to either query's Id do not show up in the other.
        id_ = other.id_ != null ? other.id_.Clone() : null;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    string IInfoQuery.Name => "tenanttype";
    /// <summary>
    /// Yields a one-element sequence when Id is set and an empty one otherwise, so the sequence
    /// never holds a null entry.
    /// </summary>
    IEnumerable<Uid> IInfoQuery.Ids => Id != null ? [Id] : [];

    public static MessageParser<TenantTypeQuery> Parser => _parser;

    public static MessageDescriptor Descriptor => SubjectsReflection.Descriptor.MessageTypes[13];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public Uid Id
    {
        get => id_;
        set => id_ = value;
    }

    public TenantTypeQuery Clone() => new TenantTypeQuery(this);

    public override bool Equals(object other) => Equals(other as TenantTypeQuery);

    public bool Equals(TenantTypeQuery other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // The static object.Equals handles null on either side and otherwise uses Uid's own
        // Equals.
        if (!Equals(Id, other.Id))
        {
            return false;
        }
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        if (id_ != null)
        {
            hash ^= Id.GetHashCode();
        }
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
        if (id_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Id);
        }
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        if (id_ != null)
        {
            // One tag byte for field 1, plus the Uid's length prefix and encoded size from
            // ComputeMessageSize.
            size += 1 + CodedOutputStream.ComputeMessageSize(Id);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    public void MergeFrom(TenantTypeQuery other)
    {
        if (other is null)
        {
            return;
        }
        // Creates an empty Uid when this side has none, then merges other's Uid into it instead of
        // assigning it, so the two queries never end up holding the same Uid instance.
        if (other.id_ != null)
        {
            if (id_ == null)
            {
                Id = new Uid();
            }
            Id.MergeFrom(other.Id);
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                return;
            }
            // Repeated occurrences of field 1 are merged into the same Uid, matching MergeFrom
            // above, rather than each one replacing the previous.
            if (tag == 10)
            {
                if (id_ == null)
                {
                    Id = new Uid();
                }
                input.ReadMessage(Id);
            }
            else
            {
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}
