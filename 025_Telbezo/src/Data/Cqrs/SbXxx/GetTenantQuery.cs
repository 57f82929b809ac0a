/*
 * Defines the query for the current tenant as a protobuf message with no fields of its own. All of
 * its state is the unknown-field set, which is cloned, compared, hashed, written, sized and merged
 * exactly as the other query messages do.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.SbXxx;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class GetTenantQuery : IQuery<IdWithText>,
    IMessage<GetTenantQuery>, IEquatable<GetTenantQuery>,
    IDeepCloneable<GetTenantQuery>, IBufferMessage
{
    private static readonly MessageParser<GetTenantQuery> _parser =
        new MessageParser<GetTenantQuery>(() => new GetTenantQuery());

    /// <summary>
    /// This is the only state. It stays null unless parsing or merging brings in fields.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    public GetTenantQuery()
    {
    }

    public GetTenantQuery(GetTenantQuery other) : this()
    {
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<GetTenantQuery> Parser => _parser;

    public static MessageDescriptor Descriptor => SbxxxReflection.Descriptor.MessageTypes[5];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public GetTenantQuery Clone() => new GetTenantQuery(this);

    public override bool Equals(object other) => Equals(other as GetTenantQuery);

    public bool Equals(GetTenantQuery other)
    {
        if (ReferenceEquals(other, null))
            return false;
        if (ReferenceEquals(other, this))
            return true;
        // Two instances without unknown fields are equal, since object.Equals(null, null) is true.
        return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        var hash = 1;
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    /// <summary>
    /// An instance with no unknown fields writes nothing, and CalculateSize returns 0 for it.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    public void MergeFrom(GetTenantQuery other)
    {
        if (other == null)
            return;
        // This combines the unknown fields of both instances into this one.
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // An end-group tag stops reading here. Every other tag is kept as an unknown field
            // until the input ends.
            if ((tag & 7) == 4)
                return;
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
    }
}
