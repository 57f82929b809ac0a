/*
 * Carries a scope query and a settings message as one request whose result type is byte[], and
 * converts it to and from the protocol buffers binary format. Both parts are nested messages that
 * may be null, and a null part is left off the wire. WriteTo hands off to InternalWriteTo, and
 * MergeFrom(CodedInputStream) hands off to InternalMergeFrom. InternalMergeFrom merges parsed data
 * into the existing parts instead of replacing them. CalculateSize mirrors InternalWriteTo so the
 * counted and written byte totals agree.
 */
using System;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Telbezo.Common;
using Telbezo.Utils;

namespace Telbezo.Data.Cqrs.Engagements;

[System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class GetSubjectEngagementPdfQuery : IQuery<byte[]>, IQuery, IMessage<GetSubjectEngagementPdfQuery>, IEquatable<GetSubjectEngagementPdfQuery>, IDeepCloneable<GetSubjectEngagementPdfQuery>, IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory creates an empty instance for each message it reads.
    /// </summary>
    private static readonly MessageParser<GetSubjectEngagementPdfQuery> _parser = new MessageParser<GetSubjectEngagementPdfQuery>(() => new GetSubjectEngagementPdfQuery());

    public const int QueryFieldNumber = 1;
    public const int SettingsFieldNumber = 2;

    private UnknownFieldSet _unknownFields;
    private GetSubjectEngagementScopeQuery query_;
    private GetSubjectEngagementPdfQuerySettings settings_;

    public static MessageParser<GetSubjectEngagementPdfQuery> Parser => _parser;

    /// <summary>
    /// Looks the descriptor up by position in the engagements descriptor's message list, so the
    /// index has to match that list's order.
    /// </summary>
    public static MessageDescriptor Descriptor => EngagementsReflection.Descriptor.MessageTypes[11];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public GetSubjectEngagementPdfQuery()
    {
    }

    public GetSubjectEngagementPdfQuery(GetSubjectEngagementPdfQuery other) : this()
    {
        // Both nested messages are deep-copied, and a null part stays null in the copy.
        query_ = other.query_ != null ? other.query_.Clone() : null;
        settings_ = other.settings_ != null ? other.settings_.Clone() : null;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public GetSubjectEngagementPdfQuery Clone() => new GetSubjectEngagementPdfQuery(this);

    public GetSubjectEngagementScopeQuery Query
    {
        get => query_;
        set => query_ = value;
    }

    public GetSubjectEngagementPdfQuerySettings Settings
    {
        get => settings_;
        set => settings_ = value;
    }

    public override bool Equals(object other) => Equals(other as GetSubjectEngagementPdfQuery);

    public bool Equals(GetSubjectEngagementPdfQuery other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        // Nested messages are compared by value through their own Equals, and unknown fields must
        // match as well, so a parsed copy carrying extra fields is not equal to one without them.
        if (!object.Equals(Query, other.Query))
        {
            return false;
        }
        if (!object.Equals(Settings, other.Settings))
        {
            return false;
        }
        return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        // XOR of the present parts' hashes, seeded with 1; an instance with no parts set and no
        // unknown fields hashes to 1.
        int hash = 1;
        if (query_ != null)
        {
            hash ^= Query.GetHashCode();
        }
        if (settings_ != null)
        {
            hash ^= Settings.GetHashCode();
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
        if (query_ != null)
        {
            // Tag 10 is field 1 as a length-delimited entry and 18 is field 2; the query is
            // written first so the output follows field-number order.
            output.WriteRawTag(10);
            output.WriteMessage(Query);
        }
        if (settings_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(Settings);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    public int CalculateSize()
    {
        int size = 0;
        if (query_ != null)
        {
            // Each present part costs one tag byte plus its length-prefixed size; a query with a
            // 3-byte body adds 1 + 1 + 3 = 5.
            size += 1 + CodedOutputStream.ComputeMessageSize(Query);
        }
        if (settings_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(Settings);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    public void MergeFrom(GetSubjectEngagementPdfQuery other)
    {
        if (other == null)
        {
            return;
        }
        if (other.query_ != null)
        {
            if (query_ == null)
            {
                // The target part is created only when absent and then merged into, so an existing
                // Query is never replaced and a new one never shares the other's object.
                Query = new GetSubjectEngagementScopeQuery();
            }
            Query.MergeFrom(other.Query);
        }
        if (other.settings_ != null)
        {
            if (settings_ == null)
            {
                Settings = new GetSubjectEngagementPdfQuerySettings();
            }
            Settings.MergeFrom(other.Settings);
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
        while ((tag = input.ReadTag()) != 0u)
        {
            // An end-group wire type ends this message's parse without reading further input.
            if ((tag & 7u) == 4u)
            {
                return;
            }
            switch (tag)
            {
                case 10:
                    // A repeated field 1 on the wire merges into the query already read instead of
                    // replacing it.
                    if (query_ == null)
                    {
                        Query = new GetSubjectEngagementScopeQuery();
                    }
                    input.ReadMessage(Query);
                    break;
                case 18:
                    if (settings_ == null)
                    {
                        Settings = new GetSubjectEngagementPdfQuerySettings();
                    }
                    input.ReadMessage(Settings);
                    break;
                default:
                    // Tags other than 10 and 18 are preserved in _unknownFields and written back
                    // after the known fields.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
