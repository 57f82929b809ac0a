#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using System.Collections.Generic;
using System.Linq;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Telbezo.Data.Notes;

/// <summary>
/// Заметка
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class Note : pb::IMessage<Note>
    , DataObject.IDataObject
    , DataObject.Withs.IWithPeriod_Write
    , DataObject.Withs.IWithPeriod
    , DataObject.Withs.IWithTagedFeed
    , DataObject.Withs.IWithAtFeed
    , DataObject.IDataObjectIsDeletable
    , DataObject.Withs.IWithSubjectFlags
    , DataObject.Withs.IWithClean
    , DataObject.Withs.IWithSubjectTextFlags
#if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    , pb::IBufferMessage
#endif
{
    private pb::UnknownFieldSet _unknownFields;

    public bool CanDelete()
    {
        return true;
    }

    public string DateAsString()
    {
        var dt = From.TimeValue == 0 ? From.ToString("dd.MM.yyyy") : From.ToString("dd.MM.yyyy HH:mm");
        if ((To != null) && To.DateValue != From.DateValue) dt += " – " + To.ToString("dd.MM.yyyy");
        return dt;
    }

    void DataObject.Withs.IWithClean.Clean()
    {
        if (SubjectAtFeed.GroupBy(x => x).Where(x => x.Count() > 1).Any())
        {
            var SubjectAtFeeds = SubjectAtFeed.Distinct().ToArray();
            SubjectAtFeed.Clear();
            SubjectAtFeed.AddRange(SubjectAtFeeds);
        }

        if (SubjectTaggedFeed.GroupBy(x => x).Where(x => x.Count() > 1).Any())
        {
            var SubjectTaggedFeeds = SubjectTaggedFeed.Distinct().ToArray();
            SubjectTaggedFeed.Clear();
            SubjectTaggedFeed.AddRange(SubjectTaggedFeeds);
        }
    }

    IDictionary<Uid, LocalDate> DataObject.Withs.IWithAtFeed.GetAtFeed()
    {
        return IsDeleted ? new Dictionary<Uid, LocalDate>() : SubjectAtFeed.ToDictionary(x => x, x => From);
    }

    IEnumerable<DataObject.Withs.SubjectValueFlag> DataObject.Withs.IWithSubjectFlags.GetFlags()
    {
        return IsDeleted || (SubjectAtFeed.Count == 0) ? new DataObject.Withs.SubjectValueFlag[] { } :
            SubjectAtFeed.Select(x => new DataObject.Withs.SubjectValueFlag { SubjectId = x, Name = DataObject.Withs.SubjectFlagNames.NewNote, Value = 1 });
    }

    IDictionary<Uid, DateRange> DataObject.Withs.IWithTagedFeed.GetTagedFeed()
    {
        return IsDeleted ? new Dictionary<Uid, DateRange>() : SubjectTaggedFeed.ToDictionary(x => x, x => new DateRange { Date = From, To = To });
    }

    public IEnumerable<DataObject.Withs.SubjectTextValueFlag> GetFlags()
    {
        if (AsTodo) yield return new DataObject.Withs.SubjectTextValueFlag(DataObject.Withs.SubjectTextFlagNames.Todo, 1);
        if (WithAck && SubjectAtFeed.Count > 0) yield return new DataObject.Withs.SubjectTextValueFlag(DataObject.Withs.SubjectTextFlagNames.Ack, SubjectAtFeed.Count);
    }

    private static readonly pb::MessageParser<Note> _parser = new pb::MessageParser<Note>(() => new Note());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Note> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        get { return NotesReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Note()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Note(Note other) : this()
    {
        id_ = other.id_ != null ? other.id_.Clone() : null;
        subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
        from_ = other.from_ != null ? other.from_.Clone() : null;
        to_ = other.to_ != null ? other.to_.Clone() : null;
        text_ = other.text_;
        subjectAtFeed_ = other.subjectAtFeed_.Clone();
        subjectTaggedFeed_ = other.subjectTaggedFeed_.Clone();
        isDeleted_ = other.isDeleted_;
        withAck_ = other.withAck_;
        asTodo_ = other.asTodo_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Note Clone()
    {
        return new Note(this);
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 1;
    private Uid id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Uid Id
    {
        get { return id_; }
        set
        {
            id_ = value;
        }
    }

    /// <summary>Field number for the "SubjectId" field.</summary>
    public const int SubjectIdFieldNumber = 2;
    private Uid subjectId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Uid SubjectId
    {
        get { return subjectId_; }
        set
        {
            subjectId_ = value;
        }
    }

    /// <summary>Field number for the "From" field.</summary>
    public const int FromFieldNumber = 3;
    private LocalDate from_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LocalDate From
    {
        get { return from_; }
        set
        {
            from_ = value;
        }
    }

    /// <summary>Field number for the "To" field.</summary>
    public const int ToFieldNumber = 4;
    private LocalDate to_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LocalDate To
    {
        get { return to_; }
        set
        {
            to_ = value;
        }
    }

    /// <summary>Field number for the "Text" field.</summary>
    public const int TextFieldNumber = 5;
    private string text_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Text
    {
        get { return text_; }
        set
        {
            text_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    /// <summary>Field number for the "SubjectAtFeed" field.</summary>
    public const int SubjectAtFeedFieldNumber = 6;
    private static readonly pb::FieldCodec<Uid> _repeated_subjectAtFeed_codec
        = pb::FieldCodec.ForMessage(50, Uid.Parser);
    private readonly pbc::RepeatedField<Uid> subjectAtFeed_ = new pbc::RepeatedField<Uid>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<Uid> SubjectAtFeed
    {
        get { return subjectAtFeed_; }
    }

    /// <summary>Field number for the "SubjectTaggedFeed" field.</summary>
    public const int SubjectTaggedFeedFieldNumber = 7;
    private static readonly pb::FieldCodec<Uid> _repeated_subjectTaggedFeed_codec
        = pb::FieldCodec.ForMessage(58, Uid.Parser);
    private readonly pbc::RepeatedField<Uid> subjectTaggedFeed_ = new pbc::RepeatedField<Uid>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<Uid> SubjectTaggedFeed
    {
        get { return subjectTaggedFeed_; }
    }

    /// <summary>Field number for the "IsDeleted" field.</summary>
    public const int IsDeletedFieldNumber = 8;
    private bool isDeleted_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsDeleted
    {
        get { return isDeleted_; }
        set
        {
            isDeleted_ = value;
        }
    }

    /// <summary>Field number for the "WithAck" field.</summary>
    public const int WithAckFieldNumber = 9;
    private bool withAck_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool WithAck
    {
        get { return withAck_; }
        set
        {
            withAck_ = value;
        }
    }

    /// <summary>Field number for the "AsTodo" field.</summary>
    public const int AsTodoFieldNumber = 10;
    private bool asTodo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AsTodo
    {
        get { return asTodo_; }
        set
        {
            asTodo_ = value;
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as Note);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Note other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (!object.Equals(Id, other.Id)) return false;
        if (!object.Equals(SubjectId, other.SubjectId)) return false;
        if (!object.Equals(From, other.From)) return false;
        if (!object.Equals(To, other.To)) return false;
        if (Text != other.Text) return false;
        if(!subjectAtFeed_.Equals(other.subjectAtFeed_)) return false;
        if(!subjectTaggedFeed_.Equals(other.subjectTaggedFeed_)) return false;
        if (IsDeleted != other.IsDeleted) return false;
        if (WithAck != other.WithAck) return false;
        if (AsTodo != other.AsTodo) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (id_ != null) hash ^= Id.GetHashCode();
        if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
        if (from_ != null) hash ^= From.GetHashCode();
        if (to_ != null) hash ^= To.GetHashCode();
        if (Text.Length != 0) hash ^= Text.GetHashCode();
        hash ^= subjectAtFeed_.GetHashCode();
        hash ^= subjectTaggedFeed_.GetHashCode();
        if (IsDeleted != false) hash ^= IsDeleted.GetHashCode();
        if (WithAck != false) hash ^= WithAck.GetHashCode();
        if (AsTodo != false) hash ^= AsTodo.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
        if (id_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Id);
        }
        if (subjectId_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(SubjectId);
        }
        if (from_ != null)
        {
            output.WriteRawTag(26);
            output.WriteMessage(From);
        }
        if (to_ != null)
        {
            output.WriteRawTag(34);
            output.WriteMessage(To);
        }
        if (Text.Length != 0)
        {
            output.WriteRawTag(42);
            output.WriteString(Text);
        }
        subjectAtFeed_.WriteTo(ref output, _repeated_subjectAtFeed_codec);
        subjectTaggedFeed_.WriteTo(ref output, _repeated_subjectTaggedFeed_codec);
        if (IsDeleted != false)
        {
            output.WriteRawTag(64);
            output.WriteBool(IsDeleted);
        }
        if (WithAck != false)
        {
            output.WriteRawTag(72);
            output.WriteBool(WithAck);
        }
        if (AsTodo != false)
        {
            output.WriteRawTag(80);
            output.WriteBool(AsTodo);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (id_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
        }
        if (subjectId_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectId);
        }
        if (from_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(From);
        }
        if (to_ != null)
        {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(To);
        }
        if (Text.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Text);
        }
        size += subjectAtFeed_.CalculateSize(_repeated_subjectAtFeed_codec);
        size += subjectTaggedFeed_.CalculateSize(_repeated_subjectTaggedFeed_codec);
        if (IsDeleted != false)
        {
            size += 1 + 1;
        }
        if (WithAck != false)
        {
            size += 1 + 1;
        }
        if (AsTodo != false)
        {
            size += 1 + 1;
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Note other)
    {
        if (other == null)
        {
            return;
        }
        if (other.id_ != null)
        {
            if (id_ == null)
            {
                Id = new Uid();
            }
            Id.MergeFrom(other.Id);
        }
        if (other.subjectId_ != null)
        {
            if (subjectId_ == null)
            {
                SubjectId = new Uid();
            }
            SubjectId.MergeFrom(other.SubjectId);
        }
        if (other.from_ != null)
        {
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
        if (other.Text.Length != 0)
        {
            Text = other.Text;
        }
        subjectAtFeed_.Add(other.subjectAtFeed_);
        subjectTaggedFeed_.Add(other.subjectTaggedFeed_);
        if (other.IsDeleted != false)
        {
            IsDeleted = other.IsDeleted;
        }
        if (other.WithAck != false)
        {
            WithAck = other.WithAck;
        }
        if (other.AsTodo != false)
        {
            AsTodo = other.AsTodo;
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4)
            {
                // Abort on any end group tag.
                return;
            }
            switch (tag)
            {
                default:
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10: {
                    if (id_ == null)
                    {
                        Id = new Uid();
                    }
                    input.ReadMessage(Id);
                    break;
                }
                case 18: {
                    if (subjectId_ == null)
                    {
                        SubjectId = new Uid();
                    }
                    input.ReadMessage(SubjectId);
                    break;
                }
                case 26: {
                    if (from_ == null)
                    {
                        From = new LocalDate();
                    }
                    input.ReadMessage(From);
                    break;
                }
                case 34: {
                    if (to_ == null)
                    {
                        To = new LocalDate();
                    }
                    input.ReadMessage(To);
                    break;
                }
                case 42: {
                    Text = input.ReadString();
                    break;
                }
                case 50: {
                    subjectAtFeed_.AddEntriesFrom(ref input, _repeated_subjectAtFeed_codec);
                    break;
                }
                case 58: {
                    subjectTaggedFeed_.AddEntriesFrom(ref input, _repeated_subjectTaggedFeed_codec);
                    break;
                }
                case 64: {
                    IsDeleted = input.ReadBool();
                    break;
                }
                case 72: {
                    WithAck = input.ReadBool();
                    break;
                }
                case 80: {
                    AsTodo = input.ReadBool();
                    break;
                }
            }
        }
    }

    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Note);
}

#endregion
