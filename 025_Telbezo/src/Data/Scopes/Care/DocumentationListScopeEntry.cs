/*
 * Pairs a TokenPackageKey with an ordered list of TokenEntry values as a protobuf message, with
 * the key as field 1 and the tokens as repeated field 2. Parsing, writing, size calculation,
 * merging, cloning and equality follow the Google.Protobuf generated-message pattern. Unknown
 * fields read from input are kept and written back out. The two-argument constructor builds an
 * entry directly from a key and a token sequence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Telbezo.Utils;

namespace Telbezo.Data.Scopes.Care;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class DocumentationListScopeEntry : IMessage<DocumentationListScopeEntry>, IEquatable<DocumentationListScopeEntry>, IDeepCloneable<DocumentationListScopeEntry>, IBufferMessage
{
    public const int KeyFieldNumber = 1;
    public const int TokensFieldNumber = 2;

    private static readonly MessageParser<DocumentationListScopeEntry> _parser = new MessageParser<DocumentationListScopeEntry>(() => new DocumentationListScopeEntry());

    /// <summary>
    /// Tag 18 is field 2 with wire type 2 (2*8+2), and the codec writes it before each token.
    /// </summary>
    private static readonly FieldCodec<TokenEntry> _repeated_tokens_codec = FieldCodec.ForMessage(18u, TokenEntry.Parser);

    private UnknownFieldSet _unknownFields;
    private TokenPackageKey key_;
    private readonly RepeatedField<TokenEntry> tokens_ = new RepeatedField<TokenEntry>();

    /// <summary>
    /// The key may be null, in which case field 1 stays unset and is not written. A null entries
    /// sequence yields an empty Tokens list rather than an error.
    /// </summary>
    public DocumentationListScopeEntry(TokenPackageKey key, IEnumerable<TokenEntry> entries)
    {
        Key = key;
        if (entries != null) Tokens.AddRange(entries);
    }

    public DocumentationListScopeEntry()
    {
    }

    /// <summary>
    /// Deep copy: the key and each token are cloned, so the copy and other share no mutable
    /// messages.
    /// </summary>
    public DocumentationListScopeEntry(DocumentationListScopeEntry other) : this()
    {
        key_ = other.key_ != null ? other.key_.Clone() : null;
        tokens_ = other.tokens_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<DocumentationListScopeEntry> Parser => _parser;

    public static MessageDescriptor Descriptor => ScopesReflection.Descriptor.MessageTypes[3];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public TokenPackageKey Key
    {
        get => key_;
        set => key_ = value;
    }

    public RepeatedField<TokenEntry> Tokens => tokens_;

    public DocumentationListScopeEntry Clone() => new DocumentationListScopeEntry(this);

    public override bool Equals(object other) => Equals(other as DocumentationListScopeEntry);

    public bool Equals(DocumentationListScopeEntry other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (!Equals(Key, other.Key)) return false;
        if (!tokens_.Equals(other.tokens_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in each part that is present, so a null key adds nothing.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = 1;
        if (key_ != null) hash ^= Key.GetHashCode();
        hash ^= tokens_.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    /// <summary>
    /// The key is written first, as tag 10, and only when it is set. Tokens follow in list order,
    /// then any preserved unknown fields.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (key_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Key);
        }

        tokens_.WriteTo(ref output, _repeated_tokens_codec);
        if (_unknownFields != null) _unknownFields.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        // One byte covers tag 10, and ComputeMessageSize adds the length prefix plus the key's own
        // size.
        if (key_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Key);
        size += tokens_.CalculateSize(_repeated_tokens_codec);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// A set key is merged field by field into the existing key, which is created if absent,
    /// instead of replacing it. Tokens are appended after the current ones.
    /// </summary>
    public void MergeFrom(DocumentationListScopeEntry other)
    {
        if (other == null) return;

        if (other.key_ != null)
        {
            if (key_ == null) Key = new TokenPackageKey();
            Key.MergeFrom(other.Key);
        }

        tokens_.Add(other.tokens_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    /// <summary>
    /// Stops at the end of input or on an end-group tag (wire type 4). Repeated key occurrences
    /// merge into one key, and all other unhandled tags are kept as unknown fields.
    /// </summary>
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4) return;

            switch (tag)
            {
                case 10:
                    if (key_ == null) Key = new TokenPackageKey();
                    input.ReadMessage(Key);
                    break;
                case 18:
                    tokens_.AddEntriesFrom(ref input, _repeated_tokens_codec);
                    break;
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
