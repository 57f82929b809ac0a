/*
 * Two protocol buffer message types carry query results for documents. GetImageResult holds an
 * image document's three Uid references, type, size, name, date, description, deleted flag and raw
 * image bytes. GetDescriptionResult holds a document Uid plus at most one of two description
 * messages, which share one storage slot. Each type can copy, compare, hash, size, write and read
 * itself in the binary wire format. WriteTo and MergeFrom(CodedInputStream) hand off to the
 * library, which calls back into InternalWriteTo and InternalMergeFrom. Fields with tags the type
 * does not recognise are kept in _unknownFields, so they survive a read, clone, merge and write.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.Documents
{

[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
sealed public partial class GetImageResult :
    pb::IMessage<GetImageResult>
    , pb::IBufferMessage
{
    /// <summary>
    /// One shared parser for the type, built around a factory that makes an empty instance for each
    /// message it parses; Parser exposes this same object on every call.
    /// </summary>
    private static readonly pb::MessageParser<GetImageResult> _parser = new pb::MessageParser<GetImageResult>(() => new GetImageResult());
    /// <summary>
    /// Stays null until parsing or merging meets a tag this type does not handle; once set, it
    /// takes part in Equals, GetHashCode, CalculateSize and writing, so such data is passed through
    /// rather than dropped.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GetImageResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {  get { return DocumentsReflection.Descriptor.MessageTypes[9]; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetImageResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetImageResult(GetImageResult other) : this() {
      id_ = other.id_ != null ? other.id_.Clone() : null;
      subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
      entryById_ = other.entryById_ != null ? other.entryById_.Clone() : null;
      type_ = other.type_;
      name_ = other.name_;
      size_ = other.size_;
      date_ = other.date_ != null ? other.date_.Clone() : null;
      description_ = other.description_;
      isDeleted_ = other.isDeleted_;
      image_ = other.image_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetImageResult Clone() {
      // The copy constructor does all the work, including copying any unknown fields.
      return new GetImageResult(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent: it is then skipped when writing, sizing and hashing, and
    /// MergeFrom only creates it when the source has one.
    /// </summary>
    private global::Telbezo.Data.Uid id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "subject_id" field.</summary>
    public const int SubjectIdFieldNumber = 2;
    private global::Telbezo.Data.Uid subjectId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid SubjectId {
      get { return subjectId_; }
      set {
        subjectId_ = value;
      }
    }

    /// <summary>Field number for the "entry_by_id" field.</summary>
    public const int EntryByIdFieldNumber = 3;
    private global::Telbezo.Data.Uid entryById_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid EntryById {
      get { return entryById_; }
      set {
        entryById_ = value;
      }
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 4;
    /// <summary>
    /// DtUndefined serves as the unset value: a Type equal to it is not written, not hashed and
    /// does not overwrite the target during MergeFrom.
    /// </summary>
    private global::Telbezo.Data.Documents.DocumentType type_ = global::Telbezo.Data.Documents.DocumentType.DtUndefined;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Documents.DocumentType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 5;
    /// <summary>
    /// Defaults to the empty string and never holds null, because the setter rejects null. An empty
    /// Name is treated as unset and is left out of the output.
    /// </summary>
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "size" field.</summary>
    public const int SizeFieldNumber = 6;
    /// <summary>
    /// DsUndefined plays the same unset role for Size that DtUndefined plays for Type.
    /// </summary>
    private global::Telbezo.Data.Documents.DocumentSize size_ = global::Telbezo.Data.Documents.DocumentSize.DsUndefined;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Documents.DocumentSize Size {
      get { return size_; }
      set {
        size_ = value;
      }
    }

    /// <summary>Field number for the "date" field.</summary>
    public const int DateFieldNumber = 7;
    /// <summary>
    /// Like the Uid fields, a null date is absent and is created on demand when merging or parsing.
    /// </summary>
    private global::Telbezo.Data.LocalDate date_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.LocalDate Date {
      get { return date_; }
      set {
        date_ = value;
      }
    }

    /// <summary>Field number for the "description" field.</summary>
    public const int DescriptionFieldNumber = 8;
    /// <summary>
    /// Same rules as Name: it is never null, and when empty it is not written.
    /// </summary>
    private string description_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Description {
      get { return description_; }
      set {
        description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "is_deleted" field.</summary>
    public const int IsDeletedFieldNumber = 9;
    /// <summary>
    /// False is the default, so only a true value is written or hashed.
    /// </summary>
    private bool isDeleted_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsDeleted {
      get { return isDeleted_; }
      set {
        isDeleted_ = value;
      }
    }

    /// <summary>Field number for the "image" field.</summary>
    public const int ImageFieldNumber = 10;
    /// <summary>
    /// Starts as the shared empty ByteString. The setter refuses null, so Image.Length can always
    /// be read without a null check.
    /// </summary>
    private pb::ByteString image_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString Image {
      get { return image_; }
      set {
        image_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-null argument of another type becomes null through the cast, so the typed overload
      // returns false for it.
      return Equals(other as GetImageResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GetImageResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Id, other.Id)) return false;
      if (!object.Equals(SubjectId, other.SubjectId)) return false;
      if (!object.Equals(EntryById, other.EntryById)) return false;
      if (Type != other.Type) return false;
      if (Name != other.Name) return false;
      if (Size != other.Size) return false;
      if (!object.Equals(Date, other.Date)) return false;
      if (Description != other.Description) return false;
      if (IsDeleted != other.IsDeleted) return false;
      if (Image != other.Image) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field that holds a non-default value. Equal
      // messages therefore hash alike, since Equals also treats default and unset the same.
      // Example: a result with only IsDeleted set has hash 1 ^ true.GetHashCode() = 1 ^ 1 = 0.
      int hash = 1;
      if (id_ != null) hash ^= Id.GetHashCode();
      if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
      if (entryById_ != null) hash ^= EntryById.GetHashCode();
      if (Type != global::Telbezo.Data.Documents.DocumentType.DtUndefined) hash ^= Type.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Size != global::Telbezo.Data.Documents.DocumentSize.DsUndefined) hash ^= Size.GetHashCode();
      if (date_ != null) hash ^= Date.GetHashCode();
      if (Description.Length != 0) hash ^= Description.GetHashCode();
      if (IsDeleted != false) hash ^= IsDeleted.GetHashCode();
      if (Image.Length != 0) hash ^= Image.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering meant for logs and the debugger display attribute on the class,
      // not for exchanging data.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The library routes this through the buffer-based InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (id_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      if (subjectId_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(SubjectId);
      }
      if (entryById_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(EntryById);
      }
      if (Type != global::Telbezo.Data.Documents.DocumentType.DtUndefined) {
        // 32 is field 4 with wire type 0 (varint); enums go out as their integer value.
        output.WriteRawTag(32);
        output.WriteEnum((int) Type);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(Name);
      }
      if (Size != global::Telbezo.Data.Documents.DocumentSize.DsUndefined) {
        // 48 is field 6 with wire type 0.
        output.WriteRawTag(48);
        output.WriteEnum((int) Size);
      }
      if (date_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(Date);
      }
      if (Description.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Description);
      }
      if (IsDeleted != false) {
        // 72 is field 9 as a varint; only true reaches this point.
        output.WriteRawTag(72);
        output.WriteBool(IsDeleted);
      }
      if (Image.Length != 0) {
        // 82 is field 10, length-delimited, so the byte count goes before the image data.
        output.WriteRawTag(82);
        output.WriteBytes(Image);
      }
      if (_unknownFields != null) {
        // Unknown fields are written last, after every known field.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (id_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
      }
      if (subjectId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectId);
      }
      if (entryById_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EntryById);
      }
      if (Type != global::Telbezo.Data.Documents.DocumentType.DtUndefined) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Size != global::Telbezo.Data.Documents.DocumentSize.DsUndefined) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Size);
      }
      if (date_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Date);
      }
      if (Description.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
      }
      if (IsDeleted != false) {
        // One byte for the tag and one for the varint encoding of true.
        size += 1 + 1;
      }
      if (Image.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Image);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GetImageResult other) {
      if (other == null) {
        return;
      }
      if (other.id_ != null) {
        if (id_ == null) {
          Id = new global::Telbezo.Data.Uid();
        }
        Id.MergeFrom(other.Id);
      }
      if (other.subjectId_ != null) {
        if (subjectId_ == null) {
          SubjectId = new global::Telbezo.Data.Uid();
        }
        SubjectId.MergeFrom(other.SubjectId);
      }
      if (other.entryById_ != null) {
        if (entryById_ == null) {
          EntryById = new global::Telbezo.Data.Uid();
        }
        EntryById.MergeFrom(other.EntryById);
      }
      if (other.Type != global::Telbezo.Data.Documents.DocumentType.DtUndefined) {
        Type = other.Type;
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Size != global::Telbezo.Data.Documents.DocumentSize.DsUndefined) {
        Size = other.Size;
      }
      if (other.date_ != null) {
        if (date_ == null) {
          Date = new global::Telbezo.Data.LocalDate();
        }
        Date.MergeFrom(other.Date);
      }
      if (other.Description.Length != 0) {
        Description = other.Description;
      }
      if (other.IsDeleted != false) {
        IsDeleted = other.IsDeleted;
      }
      if (other.Image.Length != 0) {
        Image = other.Image;
      }
      // Combines both sets of unknown fields and returns the set to keep, which can be null when
      // neither side has any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The library calls back into InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag hold the wire type, and 4 marks the end of a group.
        // Returning here hands control back to whoever is parsing the enclosing group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Reads the whole field whatever its wire type, so parsing can go on with the next
            // tag.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Reuses an existing Id and merges into it, so two occurrences of field 1 are combined
            // instead of the later one replacing the first.
            if (id_ == null) {
              Id = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(Id);
            break;
          }
          case 18: {
            if (subjectId_ == null) {
              SubjectId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(SubjectId);
            break;
          }
          case 26: {
            if (entryById_ == null) {
              EntryById = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(EntryById);
            break;
          }
          case 32: {
            // The raw integer is cast without range checking, so a value outside the declared
            // DocumentType members is kept as is.
            Type = (global::Telbezo.Data.Documents.DocumentType) input.ReadEnum();
            break;
          }
          case 42: {
            // Assigns through the property, so the setter's null check applies here as well.
            Name = input.ReadString();
            break;
          }
          case 48: {
            Size = (global::Telbezo.Data.Documents.DocumentSize) input.ReadEnum();
            break;
          }
          case 58: {
            if (date_ == null) {
              Date = new global::Telbezo.Data.LocalDate();
            }
            input.ReadMessage(Date);
            break;
          }
          case 66: {
            Description = input.ReadString();
            break;
          }
          case 72: {
            IsDeleted = input.ReadBool();
            break;
          }
          case 82: {
            // The bytes read replace any earlier image; they are not appended to it.
            Image = input.ReadBytes();
            break;
          }
        }
      }
    }
  }

[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
sealed public partial class GetDescriptionResult :
    pb::IMessage<GetDescriptionResult>
    , pb::IBufferMessage
{
    /// <summary>
    /// Shared factory-backed parser for this type, working the same way as the one in
    /// GetImageResult.
    /// </summary>
    private static readonly pb::MessageParser<GetDescriptionResult> _parser = new pb::MessageParser<GetDescriptionResult>(() => new GetDescriptionResult());
    /// <summary>
    /// Collects fields with unrecognised tags, under the same rules as in GetImageResult.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GetDescriptionResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {  get { return DocumentsReflection.Descriptor.MessageTypes[13]; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetDescriptionResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetDescriptionResult(GetDescriptionResult other) : this() {
      documentId_ = other.documentId_ != null ? other.documentId_.Clone() : null;
      switch (other.DescriptionCase) {
        case DescriptionOneofCase.ImageDescription:
          ImageDescription = other.ImageDescription.Clone();
          break;
        case DescriptionOneofCase.PdfDescription:
          PdfDescription = other.PdfDescription.Clone();
          break;
      }

      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetDescriptionResult Clone() {
      return new GetDescriptionResult(this);
    }

    /// <summary>Field number for the "document_id" field.</summary>
    public const int DocumentIdFieldNumber = 1;
    /// <summary>
    /// A null DocumentId means the field is absent and is left out of the output.
    /// </summary>
    private global::Telbezo.Data.Uid documentId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid DocumentId {
      get { return documentId_; }
      set {
        documentId_ = value;
      }
    }

    /// <summary>Field number for the "ImageDescription" field.</summary>
    public const int ImageDescriptionFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Documents.ImageDescription ImageDescription {
      get { return descriptionCase_ == DescriptionOneofCase.ImageDescription ? (global::Telbezo.Data.Documents.ImageDescription) description_ : null; }
      set {
        description_ = value;
        descriptionCase_ = value == null ? DescriptionOneofCase.None : DescriptionOneofCase.ImageDescription;
      }
    }

    /// <summary>Field number for the "PdfDescription" field.</summary>
    public const int PdfDescriptionFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Documents.PdfDescription PdfDescription {
      get { return descriptionCase_ == DescriptionOneofCase.PdfDescription ? (global::Telbezo.Data.Documents.PdfDescription) description_ : null; }
      set {
        description_ = value;
        descriptionCase_ = value == null ? DescriptionOneofCase.None : DescriptionOneofCase.PdfDescription;
      }
    }

    /// <summary>
    /// One slot shared by both members; descriptionCase_ tells which type it currently holds.
    /// </summary>
    private object description_;
    /// <summary>Enum of possible cases for the "Description" oneof.</summary>
    public enum DescriptionOneofCase {
      None = 0,
      ImageDescription = 2,
      PdfDescription = 3,
    }
    /// <summary>
    /// Updated only by the two setters and ClearDescription, so it always agrees with what
    /// description_ holds.
    /// </summary>
    private DescriptionOneofCase descriptionCase_ = DescriptionOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DescriptionOneofCase DescriptionCase {
      get { return descriptionCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearDescription() {
      descriptionCase_ = DescriptionOneofCase.None;
      description_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as GetDescriptionResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GetDescriptionResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(DocumentId, other.DocumentId)) return false;
      if (!object.Equals(ImageDescription, other.ImageDescription)) return false;
      if (!object.Equals(PdfDescription, other.PdfDescription)) return false;
      if (DescriptionCase != other.DescriptionCase) return false;
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Mixes in the case number itself, so an active member with default contents hashes
      // differently from an unset oneof. For example, the image case adds 2.
      int hash = 1;
      if (documentId_ != null) hash ^= DocumentId.GetHashCode();
      if (descriptionCase_ == DescriptionOneofCase.ImageDescription) hash ^= ImageDescription.GetHashCode();
      if (descriptionCase_ == DescriptionOneofCase.PdfDescription) hash ^= PdfDescription.GetHashCode();
      hash ^= (int) descriptionCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (documentId_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(DocumentId);
      }
      if (descriptionCase_ == DescriptionOneofCase.ImageDescription) {
        // 18 is field 2, length-delimited.
        output.WriteRawTag(18);
        output.WriteMessage(ImageDescription);
      }
      if (descriptionCase_ == DescriptionOneofCase.PdfDescription) {
        // 26 is field 3, length-delimited.
        output.WriteRawTag(26);
        output.WriteMessage(PdfDescription);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (documentId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DocumentId);
      }
      if (descriptionCase_ == DescriptionOneofCase.ImageDescription) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ImageDescription);
      }
      if (descriptionCase_ == DescriptionOneofCase.PdfDescription) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PdfDescription);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GetDescriptionResult other) {
      if (other == null) {
        return;
      }
      if (other.documentId_ != null) {
        if (documentId_ == null) {
          DocumentId = new global::Telbezo.Data.Uid();
        }
        DocumentId.MergeFrom(other.DocumentId);
      }
      switch (other.DescriptionCase) {
        case DescriptionOneofCase.ImageDescription:
          if (ImageDescription == null) {
            ImageDescription = new global::Telbezo.Data.Documents.ImageDescription();
          }
          ImageDescription.MergeFrom(other.ImageDescription);
          break;
        case DescriptionOneofCase.PdfDescription:
          if (PdfDescription == null) {
            PdfDescription = new global::Telbezo.Data.Documents.PdfDescription();
          }
          PdfDescription.MergeFrom(other.PdfDescription);
          break;
      }

      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Merges repeated occurrences of field 1 into one DocumentId.
            if (documentId_ == null) {
              DocumentId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(DocumentId);
            break;
          }
          case 18: {
            // Builds a new ImageDescription and seeds it from the current one only when the image
            // case is already active, then reads into it and assigns it. A second image field is
            // therefore merged, while an image field arriving after a PDF one replaces it.
            global::Telbezo.Data.Documents.ImageDescription subBuilder = new global::Telbezo.Data.Documents.ImageDescription();
            if (descriptionCase_ == DescriptionOneofCase.ImageDescription) {
              subBuilder.MergeFrom(ImageDescription);
            }
            input.ReadMessage(subBuilder);
            ImageDescription = subBuilder;
            break;
          }
          case 26: {
            // The same seed, read and assign pattern as field 2: it merges with an active
            // PdfDescription and otherwise replaces whatever the oneof held.
            global::Telbezo.Data.Documents.PdfDescription subBuilder = new global::Telbezo.Data.Documents.PdfDescription();
            if (descriptionCase_ == DescriptionOneofCase.PdfDescription) {
              subBuilder.MergeFrom(PdfDescription);
            }
            input.ReadMessage(subBuilder);
            PdfDescription = subBuilder;
            break;
          }
        }
      }
    }
  }

}
