/*
 * Defines three protobuf messages: a query carrying a list of string object ids, and two commands
 * that pair an optional Uid SubjectTextId with a repeated list, either of Uid documents or of
 * DataObjectExternalReference entries. Each class reads and writes the protobuf wire format
 * through its IBufferMessage hooks. WriteTo and MergeFrom(CodedInputStream) hand off to
 * InternalWriteTo and InternalMergeFrom, and CalculateSize must count exactly the bytes
 * InternalWriteTo emits. Fields with unrecognised tags are kept in an UnknownFieldSet while
 * parsing and written back after the known fields, so they survive a round trip. The static Parser
 * starts from an empty instance and merges the input into it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Telbezo.Data.Cqrs.References;

#region Messages
/// <summary>
///     Получить id документов принадлежащих объекту
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class GetSubjectTextIdsOfObjectIdQuery
    : IQueryMany<Uid>, pb::IMessage<GetSubjectTextIdsOfObjectIdQuery>
#pragma warning disable CS0618 // Type or member is obsolete
    , pb::IBufferMessage
#pragma warning restore CS0618 // Type or member is obsolete
{
    /// <summary>
    /// Holds fields read from the wire whose tag this class does not know. It stays null until such
    /// a field arrives, and every method below checks for null before using it.
    /// </summary>
    private pb::UnknownFieldSet? _unknownFields;

    /// <summary>
    /// Shared parser whose factory yields an empty query that parsing then merges into, so a parsed
    /// message starts from the same defaults as one built with the parameterless constructor.
    /// </summary>
    private static readonly pb::MessageParser<GetSubjectTextIdsOfObjectIdQuery> _parser
        = new (() => new GetSubjectTextIdsOfObjectIdQuery());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GetSubjectTextIdsOfObjectIdQuery> Parser => _parser;

    /// <summary>
    /// Looks up this message's descriptor by its position in the ReferencesReflection file
    /// descriptor. Index 11 must stay in step with the order of message types there, or reflection
    /// and the JSON formatting used by ToString would describe the wrong type.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor => ReferencesReflection.Descriptor.MessageTypes[11];

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;
    /// <summary>
    /// Backing list for ObjectIds. Because it is readonly, callers change its contents through the
    /// property but cannot swap the list itself; only the copy constructor assigns a fresh clone
    /// here during construction.
    /// </summary>
    private readonly pbc::RepeatedField<string> objectIds_ = new ();

    /// <summary>
    /// Leaves ObjectIds empty with no unknown fields, the starting state the Parser factory relies
    /// on.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetSubjectTextIdsOfObjectIdQuery()
    {
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetSubjectTextIdsOfObjectIdQuery(GetSubjectTextIdsOfObjectIdQuery other) : this()
    {
        // The clone is a separate list, so adding to the copy's ObjectIds leaves the source
        // unchanged.
        objectIds_ = other.objectIds_.Clone();
        // Copies the preserved unknown fields, keeping null when the source had none.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetSubjectTextIdsOfObjectIdQuery Clone() => new (this);

    /// <summary>Field number for the "ObjectIds" field.</summary>
    public const int ObjectIdsFieldNumber = 1;
    /// <summary>
    /// Codec for the repeated string field, built from tag 10, which is field number 1 shifted left
    /// by three bits combined with wire type 2 (length-delimited): (1 &lt;&lt; 3) | 2 = 10. Each
    /// string is written as tag, length and UTF-8 bytes, so ["ab", "cde"] takes 1+1+2 plus 1+1+3 =
    /// 9 bytes.
    /// </summary>
    private static readonly pb::FieldCodec<string?> _repeated_objectIds_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    ///     Идентификаторы объектов
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> ObjectIds => objectIds_;

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object? other) => Equals(other as GetSubjectTextIdsOfObjectIdQuery);
    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GetSubjectTextIdsOfObjectIdQuery? other)
    {
        // A null argument is never equal, and this includes an object of another type, which the
        // as cast in Equals(object) turns into null.
        if (other is null)
        {
            return false;
        }

        // The same instance is equal to itself without comparing the lists.
        if (ReferenceEquals(other, this))
        {
            return true;
        }

        // RepeatedField equality compares the lists element by element in order, so the same ids
        // in another order are not equal. Unknown fields go through the static Equals, which
        // treats two null sets as equal.
        return objectIds_.Equals(other.objectIds_)
               && Equals(_unknownFields, other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // The hash starts at 1 and XORs in each part, so messages that are equal give equal
        // hashes, and absent unknown fields leave the value untouched. For example, a list hash of
        // 6 with no unknown fields gives 1 ^ 6 = 7.
        var c = 1;
        c ^= objectIds_.GetHashCode();
        if (_unknownFields is not null)
        {
            c ^= _unknownFields.GetHashCode();
        }

        return c;
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) => output.WriteRawMessage(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // Writes every id under tag 10 in list order; an empty list writes nothing. Unknown fields
        // follow the known field, and CalculateSize must add the same parts so that the length
        // prefixes of any enclosing message come out right.
        objectIds_.WriteTo(ref output, _repeated_objectIds_codec);
        if (_unknownFields is not null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        // Sums exactly what InternalWriteTo emits: first the repeated field through the same
        // codec, then the unknown fields if there are any. A change to either method has to be
        // mirrored in the other.
        var c = 0;
        c += objectIds_.CalculateSize(_repeated_objectIds_codec);
        if (_unknownFields is not null)
        {
            c += _unknownFields.CalculateSize();
        }

        return c;
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GetSubjectTextIdsOfObjectIdQuery? other)
    {
        // Merging null changes nothing.
        if (other is null)
        {
            return;
        }

        // Repeated fields are appended rather than replaced. Merging ["c"] into ["a", "b"] gives
        // ["a", "b", "c"], and duplicate ids are kept.
        objectIds_.Add(other.objectIds_);
        // Combines the other message's unknown fields into this one's.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) => input.ReadRawMessage(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
        // loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // The low three bits hold the wire type, and 4 marks the end of a group. For example,
            // tag 12 is (1 << 3) | 4; it stops parsing here and hands control back to whichever
            // reader opened the group.
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }

            // Any tag other than 10 goes to the unknown field set instead of being dropped, and
            // that includes field 1 sent with a different wire type, such as tag 8.
            if (tag != 10)
            {
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                continue;
            }

            // Reads one length-delimited string for this tag and appends it, so ids spread over
            // several tag-10 occurrences accumulate in the order they arrive.
            objectIds_.AddEntriesFrom(ref input, _repeated_objectIds_codec);
        }
    }
}

/// <summary>
///     Установить ссылки на документы
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class SetDocumentReferencesCommand
    : ICmd, pb::IMessage<SetDocumentReferencesCommand>
#pragma warning disable CS0618 // Type or member is obsolete
    , pb::IBufferMessage
#pragma warning restore CS0618 // Type or member is obsolete
{
    /// <summary>
    /// Unknown wire fields kept for re-serialization; null until the first one is parsed.
    /// </summary>
    private pb::UnknownFieldSet? _unknownFields;

    /// <summary>
    /// Parser whose factory gives a command with no SubjectTextId and no Documents, which parsing
    /// then fills in.
    /// </summary>
    private static readonly pb::MessageParser<SetDocumentReferencesCommand> _parser
        = new (() => new SetDocumentReferencesCommand());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SetDocumentReferencesCommand> Parser => _parser;

    /// <summary>
    /// Index 2 ties this class to its entry in the ReferencesReflection message types; reordering
    /// that list without updating the index would make reflection describe the wrong message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor => ReferencesReflection.Descriptor.MessageTypes[2];

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    /// <summary>
    /// Leaves SubjectTextId null and Documents empty, the state that parsing starts from.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetDocumentReferencesCommand()
    {
    }

    /// <summary>
    /// Stores the given id by reference without copying it, so later changes to that Uid object
    /// show up in this command. The references are appended in enumeration order, and a null
    /// sequence leaves Documents empty. RepeatedField rejects null elements, so each entry must be
    /// non-null.
    /// </summary>
    public SetDocumentReferencesCommand(Uid? subjectTextId,
                                        scg::IEnumerable<Uid?>? references)
    {
        SubjectTextId = subjectTextId;
        if (references is null)
        {
            return;
        }

        Documents.AddRange(references);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetDocumentReferencesCommand(SetDocumentReferencesCommand other) : this()
    {
        // Gives the copy its own SubjectTextId through Uid.Clone when one is set, and keeps null
        // otherwise, so the copy and the source do not share the id object.
        subjectTextId_ = other.subjectTextId_ is not null
                             ? other.subjectTextId_.Clone()
                             : null;
        // Cloning a list of message elements also clones each Uid in it.
        documents_ = other.documents_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetDocumentReferencesCommand Clone() => new (this);
    /// <summary>Field number for the "SubjectTextId" field.</summary>
    public const int SubjectTextIdFieldNumber = 1;

    /// <summary>
    /// Null means field 1 is absent: nothing is written for it, it adds no bytes to CalculateSize,
    /// and it contributes nothing to the hash.
    /// </summary>
    private Uid? subjectTextId_;
    /// <summary>
    ///     Текст документа
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Uid? SubjectTextId
    {
        get => subjectTextId_;
        set => subjectTextId_ = value;
    }

    /// <summary>Field number for the "Documents" field.</summary>
    public const int DocumentsFieldNumber = 2;
    /// <summary>
    /// Codec for field 2 as length-delimited messages, with tag (2 &lt;&lt; 3) | 2 = 18. Each Uid
    /// is read with Uid.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<Uid?> _repeated_documents_codec
        = pb::FieldCodec.ForMessage(18, Uid.Parser);
    /// <summary>
    /// Backing list for Documents. It is readonly, so only its contents change after construction.
    /// </summary>
    private readonly pbc::RepeatedField<Uid?> documents_ = new ();

    /// <summary>
    ///     Ссылки на документы
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<Uid?> Documents => documents_;

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object? other) => Equals(other as SetDocumentReferencesCommand);
    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SetDocumentReferencesCommand? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        // The static Equals handles null on either side: two absent ids are equal, and one absent
        // id is not. Otherwise Uid's own equality decides.
        if (!Equals(SubjectTextId, other.SubjectTextId))
        {
            return false;
        }

        // The document lists must match element by element and in the same order.
        if (!documents_.Equals(other.documents_))
        {
            return false;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // Uses the same XOR scheme as the query. An absent SubjectTextId leaves c unchanged,
        // exactly as an id whose hash is 0 would.
        var c = 1;
        if (subjectTextId_ is not null)
        {
            c ^= SubjectTextId.GetHashCode();
        }

        c ^= documents_.GetHashCode();
        if (_unknownFields is not null)
        {
            c ^= _unknownFields.GetHashCode();
        }

        return c;
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) => output.WriteRawMessage(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // Field 1 is written only when set, as the single tag byte 10 followed by the Uid as a
        // length-prefixed message. Fields go out in number order, field 1 and then field 2,
        // followed by the unknown fields.
        if (subjectTextId_ is not null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(SubjectTextId);
        }

        // Each document is written under tag 18 in list order; an empty list adds nothing.
        documents_.WriteTo(ref output, _repeated_documents_codec);
        if (_unknownFields is not null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        var c = 0;
        if (subjectTextId_ is not null)
        {
            // Counts one byte for tag 10, which fits in a single varint byte, plus
            // ComputeMessageSize, which covers both the length prefix and the Uid body. A 16-byte
            // body gives 1 + 1 + 16 = 18 bytes.
            c += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectTextId);
        }

        // Each document costs its own tag byte, length prefix and body, all counted by the same
        // codec used for writing.
        c += documents_.CalculateSize(_repeated_documents_codec);
        if (_unknownFields is not null)
        {
            c += _unknownFields.CalculateSize();
        }

        return c;
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SetDocumentReferencesCommand? other)
    {
        if (other is null)
        {
            return;
        }

        // When the other command has a SubjectTextId, it is merged field by field into this one's,
        // after an empty Uid is created if this one has none. An absent id in the other command
        // leaves this value as it is.
        if (other.subjectTextId_ is not null)
        {
            SubjectTextId ??= new Uid();
            SubjectTextId.MergeFrom(other.SubjectTextId);
        }

        // The other command's documents are appended after this one's, and duplicates are kept.
        documents_.Add(other.documents_);
        // Combines the other command's unknown fields into this one's.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) => input.ReadRawMessage(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        // The loop runs until ReadTag returns 0 at the end of the input or the current limit.
        while ((tag = input.ReadTag()) != 0)
        {
            // A wire type of 4 ends a group, so control returns to the reader that opened it.
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }

            // Dispatches on the full tag value, so a known field number arriving with an
            // unexpected wire type falls through to default.
            switch (tag)
            {
                default:
                {
                    // Unrecognised tags are stored rather than skipped, so writing the command
                    // again keeps them.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                }
                case 10:
                {
                    // Reuses an existing Uid, so that a second occurrence of field 1 merges into
                    // the first instead of replacing it, the same way MergeFrom treats this field.
                    subjectTextId_ ??= new Uid();
                    input.ReadMessage(subjectTextId_);
                    break;
                }
                case 18:
                {
                    // Each tag 18 appends one parsed Uid to the end of Documents.
                    documents_.AddEntriesFrom(ref input, _repeated_documents_codec);
                    break;
                }
            }
        }
    }
}

/// <summary>
///     Установить внешние ссылки
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class SetExternalReferencesCommand
    : ICmd, pb::IMessage<SetExternalReferencesCommand>
#pragma warning disable CS0618 // Type or member is obsolete
    , pb::IBufferMessage
#pragma warning restore CS0618 // Type or member is obsolete
{
    /// <summary>
    /// Unknown wire fields kept for re-serialization; null until the first one is parsed.
    /// </summary>
    private pb::UnknownFieldSet? _unknownFields;

    /// <summary>
    /// Parser starting from an empty command with no id and no references.
    /// </summary>
    private static readonly pb::MessageParser<SetExternalReferencesCommand> _parser
        = new (() => new SetExternalReferencesCommand());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SetExternalReferencesCommand> Parser => _parser;

    /// <summary>
    /// Index 0 ties this class to its entry in the ReferencesReflection message types and must
    /// follow that order.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor => ReferencesReflection.Descriptor.MessageTypes[0];

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    /// <summary>
    /// Leaves SubjectTextId null and References empty, the state that parsing starts from.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetExternalReferencesCommand()
    {
    }

    /// <summary>
    /// Stores the id by reference, uncopied. A null sequence leaves References empty, and otherwise
    /// the entries are appended in enumeration order. RepeatedField rejects null elements, so each
    /// entry must be non-null.
    /// </summary>
    public SetExternalReferencesCommand(Uid? subjectTextId,
                                        scg::IEnumerable<DataObject.Withs.DataObjectExternalReference?>?
                                            references)
    {
        SubjectTextId = subjectTextId;
        if (references is null)
        {
            return;
        }

        References.AddRange(references);
    }

    /// <summary>
    /// Converts the Guid with ToUidEx and delegates to the Uid overload, so the same rules for a
    /// null sequence and for ordering apply.
    /// </summary>
    public SetExternalReferencesCommand(global::System.Guid subjectTextId,
                                        scg::IEnumerable<DataObject.Withs.DataObjectExternalReference?>?
                                            references)
        : this(subjectTextId.ToUidEx(), references)
    {
    }
    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetExternalReferencesCommand(SetExternalReferencesCommand other) : this()
    {
        // Clones SubjectTextId when it is present, so the copy never shares the id object with the
        // source.
        subjectTextId_ = other.subjectTextId_ is not null
                             ? other.subjectTextId_.Clone()
                             : null;
        // The cloned list holds cloned reference messages, so editing an entry in the copy does
        // not touch the source.
        references_ = other.references_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetExternalReferencesCommand Clone() => new (this);
    /// <summary>Field number for the "SubjectTextId" field.</summary>
    public const int SubjectTextIdFieldNumber = 1;

    /// <summary>
    /// Null means field 1 is absent and is neither written nor counted.
    /// </summary>
    private Uid? subjectTextId_;
    /// <summary>
    ///     Текст документа
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Uid? SubjectTextId
    {
        get => subjectTextId_;
        set => subjectTextId_ = value;
    }

    /// <summary>Field number for the "References" field.</summary>
    public const int ReferencesFieldNumber = 2;
    /// <summary>
    /// Codec for field 2 with tag (2 &lt;&lt; 3) | 2 = 18. Each entry is length-delimited and read
    /// with the DataObjectExternalReference parser.
    /// </summary>
    private static readonly pb::FieldCodec<DataObject.Withs.DataObjectExternalReference?>
        _repeated_references_codec
            = pb::FieldCodec.ForMessage(18, DataObject.Withs.DataObjectExternalReference.Parser);
    /// <summary>
    /// Backing list for References. It is readonly, so only its contents change after construction.
    /// </summary>
    private readonly pbc::RepeatedField<DataObject.Withs.DataObjectExternalReference?>
        references_ = new ();

    /// <summary>
    ///     Ссылки
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<DataObject.Withs.DataObjectExternalReference?> References =>
        references_;

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object? other) => Equals(other as SetExternalReferencesCommand);
    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SetExternalReferencesCommand? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        // Two absent ids compare equal, and one absent id does not. When both are present, Uid's
        // equality decides.
        if (!Equals(SubjectTextId, other.SubjectTextId))
        {
            return false;
        }

        // The reference lists must match element by element and in the same order.
        if (!references_.Equals(other.references_))
        {
            return false;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        // The hash starts at 1 and XORs in the id (if set), the list and the unknown fields (if
        // any), so equal commands hash alike.
        var c = 1;
        if (subjectTextId_ is not null)
        {
            c ^= SubjectTextId.GetHashCode();
        }

        c ^= references_.GetHashCode();
        if (_unknownFields is not null)
        {
            c ^= _unknownFields.GetHashCode();
        }

        return c;
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() => pb::JsonFormatter.ToDiagnosticString(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) => output.WriteRawMessage(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        // Writes field 1 as tag 10 plus a length-prefixed Uid, and only when it is set.
        if (subjectTextId_ is not null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(SubjectTextId);
        }

        // Each external reference follows under tag 18 in list order, and the unknown fields come
        // last.
        references_.WriteTo(ref output, _repeated_references_codec);
        if (_unknownFields is not null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        var c = 0;
        if (subjectTextId_ is not null)
        {
            // One tag byte plus the length prefix and body of the Uid. This must match the bytes
            // written in InternalWriteTo.
            c += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectTextId);
        }

        // Adds the size of every reference entry, each with its tag and length prefix, using the
        // same codec as writing.
        c += references_.CalculateSize(_repeated_references_codec);
        if (_unknownFields is not null)
        {
            c += _unknownFields.CalculateSize();
        }

        return c;
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SetExternalReferencesCommand? other)
    {
        if (other is null)
        {
            return;
        }

        // Merges the other command's id into this one's, creating an empty Uid first when this one
        // has none. An absent id in the other command leaves this value as it is.
        if (other.subjectTextId_ is not null)
        {
            SubjectTextId ??= new Uid();
            SubjectTextId.MergeFrom(other.SubjectTextId);
        }

        // References from the other command are appended after this one's, duplicates included.
        references_.Add(other.references_);
        // Combines the other command's unknown fields into this one's.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) => input.ReadRawMessage(this);

    /// <inheritdoc />
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression",
        Justification = "generated code")]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        // The loop runs until ReadTag returns 0 at the end of the input or the current limit.
        while ((tag = input.ReadTag()) != 0)
        {
            // A wire type of 4 ends a group, so control returns to the reader that opened it.
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }

            // Dispatches on the full tag, so only field 1 and field 2 with the length-delimited
            // wire type are recognised.
            switch (tag)
            {
                default:
                {
                    // Any other tag is kept in the unknown field set so that it is written back
                    // later.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                }
                case 10:
                {
                    // Repeated occurrences of field 1 merge into the same Uid instead of replacing
                    // it.
                    subjectTextId_ ??= new Uid();
                    input.ReadMessage(subjectTextId_);
                    break;
                }
                case 18:
                {
                    // Each tag 18 appends one parsed external reference to the end of References.
                    references_.AddEntriesFrom(ref input, _repeated_references_codec);
                    break;
                }
            }
        }
    }
}
#endregion
#endregion
