/*
 * Defines a mutable Protocol Buffers message for a note on a subject: two identifiers, a from/to
 * date range, a running number, free text, several comma-separated or extracted name strings,
 * three flags, two lists of identifiers and a list of nested comment messages. Writing runs
 * WriteTo → WriteRawMessage → InternalWriteTo, and reading runs Parser or
 * MergeFrom(CodedInputStream) → InternalMergeFrom; both sides use the same wire tags and field
 * codecs. CalculateSize must give the exact byte count that InternalWriteTo writes. Fields holding
 * a default value are never written, counted or hashed. Tags the parser does not recognize are
 * kept in _unknownFields and written back unchanged.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.Engagements {
  
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class SubjectEngagementNote : pb::IMessage<SubjectEngagementNote>, pb::IBufferMessage {
    /// <summary>
    /// One shared parser for all callers; its factory returns a fresh empty note, which parsing
    /// then fills through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<SubjectEngagementNote> _parser = new pb::MessageParser<SubjectEngagementNote>(() => new SubjectEngagementNote());
    /// <summary>
    /// Stays null until the parser meets a tag this type does not handle; Clone, Equals,
    /// GetHashCode, MergeFrom, InternalWriteTo and CalculateSize all treat null as "no extra data".
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SubjectEngagementNote> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Finds this type by its position in the message list of the reflection class's file
      // descriptor, so index 6 has to match the order in which that descriptor declares its
      // messages.
      get { return global::Telbezo.Data.Cqrs.Engagements.EngagementsReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Message-typed fields start as null, and null means absent: they are left off the wire and
    /// count as unset in Equals and MergeFrom.
    /// </summary>
    private global::Telbezo.Data.Uid id_;
    /// <summary>Field number for the "subject_id" field.</summary>
    public const int SubjectIdFieldNumber = 2;
    private global::Telbezo.Data.Uid subjectId_;
    /// <summary>Field number for the "from" field.</summary>
    public const int FromFieldNumber = 3;
    private global::Telbezo.Data.LocalDate from_;
    /// <summary>Field number for the "to" field.</summary>
    public const int ToFieldNumber = 4;
    private global::Telbezo.Data.LocalDate to_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SubjectEngagementNote() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SubjectEngagementNote(SubjectEngagementNote other) : this() {
      // Each nested message is cloned only when present, so an absent field stays null in the copy
      // instead of turning into an empty instance.
      id_ = other.id_ != null ? other.id_.Clone() : null;
      subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
      from_ = other.from_ != null ? other.from_.Clone() : null;
      to_ = other.to_ != null ? other.to_.Clone() : null;
      currentNr_ = other.currentNr_;
      text_ = other.text_;
      author_ = other.author_;
      tagged_ = other.tagged_;
      ats_ = other.ats_;
      // Cloning the list also clones each Uid element, so the two notes do not share element
      // objects.
      readByIds_ = other.readByIds_.Clone();
      readBy_ = other.readBy_;
      isDeleted_ = other.isDeleted_;
      isMine_ = other.isMine_;
      isNew_ = other.isNew_;
      subjectTaggedFeed_ = other.subjectTaggedFeed_.Clone();
      comments_ = other.comments_.Clone();
      // UnknownFieldSet.Clone returns null when the source set is null, so a note with no unknown
      // data copies as one with no unknown data.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SubjectEngagementNote Clone() {
      // Same as the copy constructor; gives the deep copy that the IDeepCloneable contract of
      // message types asks for.
      return new SubjectEngagementNote(this);
    }

    /// <summary>Field number for the "current_nr" field.</summary>
    public const int CurrentNrFieldNumber = 5;
    private int currentNr_;
    /// <summary>
    /// @ToString in class NoteFuncs.cs must be extended if this attribute is changed.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Telbezo.Data.Uid Id {
      get { return id_; }
      // Message setters take null with no check, and setting null clears the field, so it is left
      // off the wire from then on.
      set {
        id_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Telbezo.Data.Uid SubjectId {
      get { return subjectId_; }
      set {
        subjectId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Telbezo.Data.LocalDate From {
      get { return from_; }
      set {
        from_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Telbezo.Data.LocalDate To {
      get { return to_; }
      set {
        to_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CurrentNr {
      get { return currentNr_; }
      set {
        currentNr_ = value;
      }
    }

    /// <summary>Field number for the "text" field.</summary>
    public const int TextFieldNumber = 6;
    /// <summary>
    /// String fields start empty rather than null, so the Length checks in hashing, writing, sizing
    /// and merging never meet null.
    /// </summary>
    private string text_ = "";
    /// <summary>
    /// Substance case in table NOTE. Not included on initial load or "onSelect" but only when row is selected (to avoid needless traffic).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Text {
      get { return text_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, which keeps the non-null invariant;
        // to clear the field, assign an empty string.
        text_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "author" field.</summary>
    public const int AuthorFieldNumber = 7;
    private string author_ = "";
    /// <summary>
    /// Person_Id, forparsing if it should be displayed as greyed/hidden.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Author {
      get { return author_; }
      set {
        author_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "tagged" field.</summary>
    public const int TaggedFieldNumber = 8;
    private string tagged_ = "";
    /// <summary>
    /// Comma sep with acceptor/boss from tagged_person-tabeln.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Tagged {
      get { return tagged_; }
      set {
        tagged_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ats" field.</summary>
    public const int AtsFieldNumber = 9;
    private string ats_ = "";
    /// <summary>
    /// Extracted all @name from the text, irrespective of if they exists in tagged_ or metaSubjectIdsTagged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Ats {
      get { return ats_; }
      set {
        ats_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "read_by_ids" field.</summary>
    public const int ReadByIdsFieldNumber = 10;
    /// <summary>
    /// Codec for field 10 with wire tag 82 = (10 &lt;&lt; 3) | 2, meaning length-delimited; each
    /// Uid is written as its own tagged, length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Telbezo.Data.Uid> _repeated_readByIds_codec
        = pb::FieldCodec.ForMessage(82, global::Telbezo.Data.Uid.Parser);
    /// <summary>
    /// Repeated fields are readonly and exposed through a getter only, so callers change the list
    /// in place and it is never null.
    /// </summary>
    private readonly pbc::RepeatedField<global::Telbezo.Data.Uid> readByIds_ = new pbc::RepeatedField<global::Telbezo.Data.Uid>();
    /// <summary>
    /// Currently not used. Included in ToString(), maybe ok since not used anywhere?
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Telbezo.Data.Uid> ReadByIds {
      get { return readByIds_; }
    }

    /// <summary>Field number for the "read_by" field.</summary>
    public const int ReadByFieldNumber = 11;
    private string readBy_ = "";
    /// <summary>
    /// Comma sep with med-name.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ReadBy {
      get { return readBy_; }
      set {
        readBy_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "is_deleted" field.</summary>
    public const int IsDeletedFieldNumber = 12;
    private bool isDeleted_;
    /// <summary>
    /// Collection stored in collection_deleted_ table, if isDeleted.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsDeleted {
      get { return isDeleted_; }
      set {
        isDeleted_ = value;
      }
    }

    /// <summary>Field number for the "is_mine" field.</summary>
    public const int IsMineFieldNumber = 13;
    private bool isMine_;
    /// <summary>
    /// This note is authored by current authenticated user.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsMine {
      get { return isMine_; }
      set {
        isMine_ = value;
      }
    }

    /// <summary>Field number for the "is_new" field.</summary>
    public const int IsNewFieldNumber = 14;
    private bool isNew_;
    /// <summary>
    /// Part of the inbox. Used for bold in ui. When marked as "read", removed from collection ReadBy.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsNew {
      get { return isNew_; }
      set {
        isNew_ = value;
      }
    }

    /// <summary>Field number for the "subject_tagged_feed" field.</summary>
    public const int SubjectTaggedFeedFieldNumber = 15;
    /// <summary>
    /// Codec for field 15, tag 122 = (15 &lt;&lt; 3) | 2; it works the same way as the field 10
    /// codec.
    /// </summary>
    private static readonly pb::FieldCodec<global::Telbezo.Data.Uid> _repeated_subjectTaggedFeed_codec
        = pb::FieldCodec.ForMessage(122, global::Telbezo.Data.Uid.Parser);
    private readonly pbc::RepeatedField<global::Telbezo.Data.Uid> subjectTaggedFeed_ = new pbc::RepeatedField<global::Telbezo.Data.Uid>();
    /// <summary>
    /// Currently not used.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Telbezo.Data.Uid> SubjectTaggedFeed {
      get { return subjectTaggedFeed_; }
    }

    /// <summary>Field number for the "comments" field.</summary>
    public const int CommentsFieldNumber = 16;
    /// <summary>
    /// Field 16 gives tag 130 = (16 &lt;&lt; 3) | 2, which at 128 or more takes two varint bytes;
    /// the codec accounts for this when sizing, unlike the fixed one-byte tags used for fields 1 to
    /// 14.
    /// </summary>
    private static readonly pb::FieldCodec<global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNoteComment> _repeated_comments_codec
        = pb::FieldCodec.ForMessage(130, global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNoteComment.Parser);
    private readonly pbc::RepeatedField<global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNoteComment> comments_ = new pbc::RepeatedField<global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNoteComment>();
    /// <summary>
    /// Not initially, but always on select. Comments about the note.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNoteComment> Comments {
      get { return comments_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A cast that fails yields null, so an object of any other type falls through to the typed
      // overload and compares unequal.
      return Equals(other as SubjectEngagementNote);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SubjectEngagementNote other) {
      // Null is never equal, and the same reference is always equal, so no fields are compared in
      // that case.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles null on either side, so two absent dates or ids count as equal, and
      // present ones are compared through their own Equals.
      if (!object.Equals(Id, other.Id)) return false;
      if (!object.Equals(SubjectId, other.SubjectId)) return false;
      if (!object.Equals(From, other.From)) return false;
      if (!object.Equals(To, other.To)) return false;
      if (CurrentNr != other.CurrentNr) return false;
      if (Text != other.Text) return false;
      if (Author != other.Author) return false;
      if (Tagged != other.Tagged) return false;
      if (Ats != other.Ats) return false;
      // List equality compares count and then elements in order, so the same ids in a different
      // order make the notes unequal.
      if(!readByIds_.Equals(other.readByIds_)) return false;
      if (ReadBy != other.ReadBy) return false;
      if (IsDeleted != other.IsDeleted) return false;
      if (IsMine != other.IsMine) return false;
      if (IsNew != other.IsNew) return false;
      if(!subjectTaggedFeed_.Equals(other.subjectTaggedFeed_)) return false;
      if(!comments_.Equals(other.comments_)) return false;
      // Unknown fields count as well, so two notes with the same known fields but different
      // unparsed data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Fields at their default are skipped so the hash matches Equals, which treats default
      // values as the same as absent; each present field is folded in with XOR.
      int hash = 1;
      if (id_ != null) hash ^= Id.GetHashCode();
      if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
      if (from_ != null) hash ^= From.GetHashCode();
      if (to_ != null) hash ^= To.GetHashCode();
      if (CurrentNr != 0) hash ^= CurrentNr.GetHashCode();
      if (Text.Length != 0) hash ^= Text.GetHashCode();
      if (Author.Length != 0) hash ^= Author.GetHashCode();
      if (Tagged.Length != 0) hash ^= Tagged.GetHashCode();
      if (Ats.Length != 0) hash ^= Ats.GetHashCode();
      // Repeated fields are always mixed in; an empty list gives a fixed hash, so this holds no
      // matter whether the list is empty.
      hash ^= readByIds_.GetHashCode();
      if (ReadBy.Length != 0) hash ^= ReadBy.GetHashCode();
      if (IsDeleted != false) hash ^= IsDeleted.GetHashCode();
      if (IsMine != false) hash ^= IsMine.GetHashCode();
      if (IsNew != false) hash ^= IsNew.GetHashCode();
      hash ^= subjectTaggedFeed_.GetHashCode();
      hash ^= comments_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives a JSON rendering for diagnostics that also includes default-valued fields; it is not
      // meant for data exchange.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Passes the stream to the buffer-based path, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // proto3 rule: a field is written only when it differs from its default, so null messages,
      // 0, empty strings and false take no bytes at all.
      if (id_ != null) {
        // Raw tag 10 = field 1 shifted left by 3 with wire type 2, length-delimited; the nested
        // message's length comes before its bytes.
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      if (subjectId_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(SubjectId);
      }
      if (from_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(From);
      }
      if (to_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(To);
      }
      if (CurrentNr != 0) {
        // Tag 40 = (5 << 3) | 0, a varint; for example, CurrentNr 3 is written as the bytes 40, 3,
        // and negative values take ten bytes as int32 varints do.
        output.WriteRawTag(40);
        output.WriteInt32(CurrentNr);
      }
      if (Text.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Text);
      }
      if (Author.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(Author);
      }
      if (Tagged.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(Tagged);
      }
      if (Ats.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(Ats);
      }
      // The codec writes each element with its own tag, so an empty list writes nothing and needs
      // no presence check.
      readByIds_.WriteTo(ref output, _repeated_readByIds_codec);
      if (ReadBy.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(ReadBy);
      }
      if (IsDeleted != false) {
        output.WriteRawTag(96);
        output.WriteBool(IsDeleted);
      }
      if (IsMine != false) {
        output.WriteRawTag(104);
        output.WriteBool(IsMine);
      }
      if (IsNew != false) {
        output.WriteRawTag(112);
        output.WriteBool(IsNew);
      }
      subjectTaggedFeed_.WriteTo(ref output, _repeated_subjectTaggedFeed_codec);
      comments_.WriteTo(ref output, _repeated_comments_codec);
      // Unknown fields are written last, after all known fields in field-number order, so data the
      // parser could not read survives a round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must match InternalWriteTo byte for byte, since the runtime relies on this count for
      // length prefixes when this note is nested, such as inside a comment list, and for sizing
      // output buffers.
      int size = 0;
      if (id_ != null) {
        // The leading 1 is the tag byte; fields 1 to 15 have tags below 128, which fit in a single
        // varint byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
      }
      if (subjectId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectId);
      }
      if (from_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(From);
      }
      if (to_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(To);
      }
      if (CurrentNr != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurrentNr);
      }
      if (Text.Length != 0) {
        // For example, Text "abc" adds 1 tag byte plus 1 length byte plus 3 UTF-8 bytes, so 5 in
        // total.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Text);
      }
      if (Author.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Author);
      }
      if (Tagged.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Tagged);
      }
      if (Ats.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Ats);
      }
      // The codec sum already includes every element's own tag and length prefix, which is why no
      // extra 1 is added here.
      size += readByIds_.CalculateSize(_repeated_readByIds_codec);
      if (ReadBy.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ReadBy);
      }
      if (IsDeleted != false) {
        // A true bool takes one tag byte and one value byte; false adds nothing because it is
        // never written.
        size += 1 + 1;
      }
      if (IsMine != false) {
        size += 1 + 1;
      }
      if (IsNew != false) {
        size += 1 + 1;
      }
      size += subjectTaggedFeed_.CalculateSize(_repeated_subjectTaggedFeed_codec);
      // Each comment adds a two-byte tag (130) plus its length-prefixed size, all counted by the
      // codec.
      size += comments_.CalculateSize(_repeated_comments_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SubjectEngagementNote other) {
      // Merging from null does nothing, so callers can pass in an optional message without
      // checking it first.
      if (other == null) {
        return;
      }
      // Nested messages are merged recursively rather than replaced; when this note has none, an
      // empty one is created first so the other's fields can fill it.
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
      if (other.from_ != null) {
        if (from_ == null) {
          From = new global::Telbezo.Data.LocalDate();
        }
        From.MergeFrom(other.From);
      }
      if (other.to_ != null) {
        if (to_ == null) {
          To = new global::Telbezo.Data.LocalDate();
        }
        To.MergeFrom(other.To);
      }
      // A scalar is copied only when the other note's value is not the default, so a merge can
      // never reset a field to 0, "" or false; for example, CurrentNr 3 merged with 0 stays 3.
      if (other.CurrentNr != 0) {
        CurrentNr = other.CurrentNr;
      }
      if (other.Text.Length != 0) {
        Text = other.Text;
      }
      if (other.Author.Length != 0) {
        Author = other.Author;
      }
      if (other.Tagged.Length != 0) {
        Tagged = other.Tagged;
      }
      if (other.Ats.Length != 0) {
        Ats = other.Ats;
      }
      // Lists are appended, not replaced or deduplicated; merging a note with 2 read-by ids into
      // one with 1 gives 3 entries, repeats included.
      readByIds_.Add(other.readByIds_);
      if (other.ReadBy.Length != 0) {
        ReadBy = other.ReadBy;
      }
      if (other.IsDeleted != false) {
        IsDeleted = other.IsDeleted;
      }
      if (other.IsMine != false) {
        IsMine = other.IsMine;
      }
      if (other.IsNew != false) {
        IsNew = other.IsNew;
      }
      subjectTaggedFeed_.Add(other.subjectTaggedFeed_);
      comments_.Add(other.comments_);
      // Unknown data from both notes is combined, and the result stays null only when both sides
      // were null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parses into this existing instance, so the values read are merged over what it already
      // holds rather than starting from empty.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; each remaining tag is sent to
      // its field below.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group; returning here hands control back to an enclosing
        // group parser, and at top level it ends parsing early.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // An unrecognized tag, including a known field sent with an unexpected wire type, is
            // kept whole in _unknownFields rather than thrown away.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When the same message field appears more than once, each occurrence merges into the
            // existing instance instead of replacing it, in line with protobuf's rule for repeated
            // singular messages.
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
            if (from_ == null) {
              From = new global::Telbezo.Data.LocalDate();
            }
            input.ReadMessage(From);
            break;
          }
          case 34: {
            if (to_ == null) {
              To = new global::Telbezo.Data.LocalDate();
            }
            input.ReadMessage(To);
            break;
          }
          case 40: {
            // For scalar fields, the last occurrence in the input wins, and a default value read
            // from the wire does overwrite, unlike MergeFrom(other).
            CurrentNr = input.ReadInt32();
            break;
          }
          case 50: {
            Text = input.ReadString();
            break;
          }
          case 58: {
            Author = input.ReadString();
            break;
          }
          case 66: {
            Tagged = input.ReadString();
            break;
          }
          case 74: {
            Ats = input.ReadString();
            break;
          }
          case 82: {
            // Each occurrence of tag 82 adds one Uid to the list, so entries collect in the order
            // they arrive across the input.
            readByIds_.AddEntriesFrom(ref input, _repeated_readByIds_codec);
            break;
          }
          case 90: {
            ReadBy = input.ReadString();
            break;
          }
          case 96: {
            IsDeleted = input.ReadBool();
            break;
          }
          case 104: {
            IsMine = input.ReadBool();
            break;
          }
          case 112: {
            IsNew = input.ReadBool();
            break;
          }
          case 122: {
            subjectTaggedFeed_.AddEntriesFrom(ref input, _repeated_subjectTaggedFeed_codec);
            break;
          }
          case 130: {
            // Tag 130 is the two-byte field 16 tag; each match parses one comment message and
            // appends it.
            comments_.AddEntriesFrom(ref input, _repeated_comments_codec);
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
