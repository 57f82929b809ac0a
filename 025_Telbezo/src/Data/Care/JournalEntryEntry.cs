/*
 * Defines a protocol buffers message for a care journal entry, with twelve single-valued fields
 * and one string-to-string map (field 13), and converts it to and from the binary wire format.
 * Serialization goes WriteTo → InternalWriteTo, and must agree byte for byte with CalculateSize.
 * Parsing goes Parser or MergeFrom(CodedInputStream) → InternalMergeFrom, which switches on each
 * wire tag. Fields left at their default (0, empty string, None, false, null) are skipped when
 * writing, hashing and merging, so such values cannot be told apart from unset ones. Tags the
 * switch does not know are kept in _unknownFields and written back out after the known fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Care {

  #region Messages
  /// <summary>
  /// The debugger display calls ToString, so a watch window shows the message as diagnostic JSON
  /// rather than the type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class JournalEntryEntry : pb::IMessage<JournalEntryEntry>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by every caller; its factory makes an empty instance, and the parser then fills it
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<JournalEntryEntry> _parser = new pb::MessageParser<JournalEntryEntry>(() => new JournalEntryEntry());
    /// <summary>
    /// Stays null until a tag the switch does not recognise is read; every user of it checks for
    /// null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<JournalEntryEntry> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the first message type of the CareReflection file descriptor, so it depends on this
      // message staying first in that descriptor's list.
      get { return CareReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public JournalEntryEntry() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public JournalEntryEntry(JournalEntryEntry other) : this() {
      // Scalars, enums and strings are copied by value, and strings can be shared because they are
      // immutable; the lines below clone each sub-message and the map so that changing the copy
      // does not reach back into the original.
      id_ = other.id_;
      keyword_ = other.keyword_;
      signCode_ = other.signCode_;
      cause_ = other.cause_;
      // A null sub-message stays null in the copy, so HasValue-style null checks elsewhere give
      // the same answer for both instances.
      scheduledStart_ = other.scheduledStart_ != null ? other.scheduledStart_.Clone() : null;
      scheduledSpan_ = other.scheduledSpan_ != null ? other.scheduledSpan_.Clone() : null;
      doneAt_ = other.doneAt_ != null ? other.doneAt_.Clone() : null;
      pTaskId_ = other.pTaskId_ != null ? other.pTaskId_.Clone() : null;
      standardTaskId_ = other.standardTaskId_ != null ? other.standardTaskId_.Clone() : null;
      note_ = other.note_;
      deleted_ = other.deleted_;
      entryAt_ = other.entryAt_ != null ? other.entryAt_.Clone() : null;
      // The map field is readonly and never null, so it is cloned without a null check.
      dataCollection_ = other.dataCollection_.Clone();
      // UnknownFieldSet.Clone returns null for a null set, so an original with no unknown tags
      // yields a copy with none either.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public JournalEntryEntry Clone() {
      return new JournalEntryEntry(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Zero is the default and is never written; a negative value is written as a ten-byte varint
    /// because int32 is sign-extended on the wire.
    /// </summary>
    private int id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "keyword" field.</summary>
    public const int KeywordFieldNumber = 2;
    /// <summary>
    /// Starts as the empty string rather than null, so the Length checks in hashing, writing and
    /// merging never meet a null.
    /// </summary>
    private string keyword_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Keyword {
      get { return keyword_; }
      set {
        // Assigning null throws ArgumentNullException; to clear the field, assign the empty
        // string.
        keyword_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "signCode" field.</summary>
    public const int SignCodeFieldNumber = 3;
    /// <summary>
    /// SignCode.None acts as the unset value, and it is skipped in output the same way zero is.
    /// </summary>
    private SignCode signCode_ = SignCode.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SignCode SignCode {
      get { return signCode_; }
      set {
        signCode_ = value;
      }
    }

    /// <summary>Field number for the "cause" field.</summary>
    public const int CauseFieldNumber = 4;
    private Cause cause_ = Cause.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Cause Cause {
      get { return cause_; }
      set {
        cause_ = value;
      }
    }

    /// <summary>Field number for the "scheduledStart" field.</summary>
    public const int ScheduledStartFieldNumber = 5;
    /// <summary>
    /// Sub-message fields like this one are null until set or parsed, and null means absent on the
    /// wire.
    /// </summary>
    private LocalDate scheduledStart_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LocalDate ScheduledStart {
      get { return scheduledStart_; }
      set {
        scheduledStart_ = value;
      }
    }

    /// <summary>Field number for the "scheduledSpan" field.</summary>
    public const int ScheduledSpanFieldNumber = 6;
    private Period scheduledSpan_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Period ScheduledSpan {
      get { return scheduledSpan_; }
      set {
        scheduledSpan_ = value;
      }
    }

    /// <summary>Field number for the "doneAt" field.</summary>
    public const int DoneAtFieldNumber = 7;
    private LocalDate doneAt_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LocalDate DoneAt {
      get { return doneAt_; }
      set {
        doneAt_ = value;
      }
    }

    /// <summary>Field number for the "pTaskId" field.</summary>
    public const int PTaskIdFieldNumber = 8;
    private Uid pTaskId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Uid PTaskId {
      get { return pTaskId_; }
      set {
        pTaskId_ = value;
      }
    }

    /// <summary>Field number for the "standardTaskId" field.</summary>
    public const int StandardTaskIdFieldNumber = 9;
    private Uid standardTaskId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Uid StandardTaskId {
      get { return standardTaskId_; }
      set {
        standardTaskId_ = value;
      }
    }

    /// <summary>Field number for the "note" field.</summary>
    public const int NoteFieldNumber = 10;
    private string note_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Note {
      get { return note_; }
      set {
        note_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "deleted" field.</summary>
    public const int DeletedFieldNumber = 11;
    private bool deleted_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Deleted {
      get { return deleted_; }
      set {
        deleted_ = value;
      }
    }

    /// <summary>Field number for the "entryAt" field.</summary>
    public const int EntryAtFieldNumber = 12;
    private LocalDate entryAt_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LocalDate EntryAt {
      get { return entryAt_; }
      set {
        entryAt_ = value;
      }
    }

    /// <summary>Field number for the "dataCollection" field.</summary>
    public const int DataCollectionFieldNumber = 13;
    /// <summary>
    /// Each map entry is written under tag 106 (field 13, length-delimited) as a small message
    /// whose key uses tag 10 (field 1) and whose value uses tag 18 (field 2).
    /// </summary>
    private static readonly pbc::MapField<string, string>.Codec _map_dataCollection_codec
        = new pbc::MapField<string, string>.Codec(pb::FieldCodec.ForString(10), pb::FieldCodec.ForString(18), 106);
    /// <summary>
    /// Readonly and exposed only through a getter, so callers change entries in place and cannot
    /// swap the map for another.
    /// </summary>
    private readonly pbc::MapField<string, string> dataCollection_ = new pbc::MapField<string, string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<string, string> DataCollection {
      get { return dataCollection_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as JournalEntryEntry);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(JournalEntryEntry other) {
      // A null argument, including one from the object overload when the cast with as fails, is
      // never equal.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in field-number order, and the first difference returns false.
      if (Id != other.Id) return false;
      if (Keyword != other.Keyword) return false;
      if (SignCode != other.SignCode) return false;
      if (Cause != other.Cause) return false;
      // object.Equals treats two nulls as equal and a null against a set sub-message as unequal,
      // then falls back to the sub-message's own Equals.
      if (!object.Equals(ScheduledStart, other.ScheduledStart)) return false;
      if (!object.Equals(ScheduledSpan, other.ScheduledSpan)) return false;
      if (!object.Equals(DoneAt, other.DoneAt)) return false;
      if (!object.Equals(PTaskId, other.PTaskId)) return false;
      if (!object.Equals(StandardTaskId, other.StandardTaskId)) return false;
      if (Note != other.Note) return false;
      if (Deleted != other.Deleted) return false;
      if (!object.Equals(EntryAt, other.EntryAt)) return false;
      // Map equality compares contents, not references, so two instances built separately with the
      // same entries count as equal.
      if (!DataCollection.Equals(other.DataCollection)) return false;
      // Unknown fields also take part, so two messages that differ only in unrecognised tags are
      // not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XOR combines the per-field hashes; fields at their default are skipped, which keeps the
      // hash consistent with Equals for messages whose only differences are unset fields.
      int hash = 1;
      if (Id != 0) hash ^= Id.GetHashCode();
      if (Keyword.Length != 0) hash ^= Keyword.GetHashCode();
      if (SignCode != SignCode.None) hash ^= SignCode.GetHashCode();
      if (Cause != Cause.None) hash ^= Cause.GetHashCode();
      if (scheduledStart_ != null) hash ^= ScheduledStart.GetHashCode();
      if (scheduledSpan_ != null) hash ^= ScheduledSpan.GetHashCode();
      if (doneAt_ != null) hash ^= DoneAt.GetHashCode();
      if (pTaskId_ != null) hash ^= PTaskId.GetHashCode();
      if (standardTaskId_ != null) hash ^= StandardTaskId.GetHashCode();
      if (Note.Length != 0) hash ^= Note.GetHashCode();
      if (Deleted != false) hash ^= Deleted.GetHashCode();
      if (entryAt_ != null) hash ^= EntryAt.GetHashCode();
      // The map is always mixed in, since an empty map has a fixed hash of its own.
      hash ^= DataCollection.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text meant for logs and debugging, not for exchanging data.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based writer, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, and any field still at its default is
      // left out entirely.
      if (Id != 0) {
        // Each tag is the field number shifted left three bits OR the wire type: here 1<<3|0 = 8
        // for a varint, and next 2<<3|2 = 18 for a length-delimited string.
        output.WriteRawTag(8);
        output.WriteInt32(Id);
      }
      if (Keyword.Length != 0) {
        // WriteString emits a varint byte-length prefix and then the UTF-8 bytes.
        output.WriteRawTag(18);
        output.WriteString(Keyword);
      }
      if (SignCode != SignCode.None) {
        output.WriteRawTag(24);
        output.WriteEnum((int) SignCode);
      }
      if (Cause != Cause.None) {
        output.WriteRawTag(32);
        output.WriteEnum((int) Cause);
      }
      if (scheduledStart_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(ScheduledStart);
      }
      if (scheduledSpan_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ScheduledSpan);
      }
      if (doneAt_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(DoneAt);
      }
      if (pTaskId_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(PTaskId);
      }
      if (standardTaskId_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(StandardTaskId);
      }
      if (Note.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(Note);
      }
      if (Deleted != false) {
        output.WriteRawTag(88);
        output.WriteBool(Deleted);
      }
      if (entryAt_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(EntryAt);
      }
      // Writes one tag-106 record per entry; an empty map writes nothing.
      dataCollection_.WriteTo(ref output, _map_dataCollection_codec);
      if (_unknownFields != null) {
        // Unknown fields read earlier go out last, after every known field, so they survive a
        // parse-and-write round trip.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, because outer messages use this size
      // as the length prefix for this message.
      int size = 0;
      if (Id != 0) {
        // The 1 is the single tag byte (every field number here is below 16); for example Id = 5
        // adds 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
      }
      if (Keyword.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so Keyword "abc" adds 1
        // + (1 + 3) = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Keyword);
      }
      if (SignCode != SignCode.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) SignCode);
      }
      if (Cause != Cause.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Cause);
      }
      if (scheduledStart_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ScheduledStart);
      }
      if (scheduledSpan_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ScheduledSpan);
      }
      if (doneAt_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DoneAt);
      }
      if (pTaskId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PTaskId);
      }
      if (standardTaskId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StandardTaskId);
      }
      if (Note.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Note);
      }
      if (Deleted != false) {
        // One tag byte plus one varint byte, since true always encodes as the single byte 1.
        size += 1 + 1;
      }
      if (entryAt_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EntryAt);
      }
      // Sums the tag, length prefix, key and value bytes for every map entry.
      size += dataCollection_.CalculateSize(_map_dataCollection_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(JournalEntryEntry other) {
      // Merging from null leaves this instance unchanged instead of throwing.
      if (other == null) {
        return;
      }
      // Only non-default scalars overwrite, so a merge can set Id but can never reset it to zero;
      // the same holds for the strings, enums and Deleted below.
      if (other.Id != 0) {
        Id = other.Id;
      }
      if (other.Keyword.Length != 0) {
        Keyword = other.Keyword;
      }
      if (other.SignCode != SignCode.None) {
        SignCode = other.SignCode;
      }
      if (other.Cause != Cause.None) {
        Cause = other.Cause;
      }
      // A set sub-message is merged field by field into this one, creating an empty target first
      // if needed, rather than replacing the whole object.
      if (other.scheduledStart_ != null) {
        if (scheduledStart_ == null) {
          ScheduledStart = new LocalDate();
        }
        // Fields the incoming LocalDate leaves at default keep the values this instance already
        // had.
        ScheduledStart.MergeFrom(other.ScheduledStart);
      }
      if (other.scheduledSpan_ != null) {
        if (scheduledSpan_ == null) {
          ScheduledSpan = new Period();
        }
        ScheduledSpan.MergeFrom(other.ScheduledSpan);
      }
      if (other.doneAt_ != null) {
        if (doneAt_ == null) {
          DoneAt = new LocalDate();
        }
        DoneAt.MergeFrom(other.DoneAt);
      }
      if (other.pTaskId_ != null) {
        if (pTaskId_ == null) {
          PTaskId = new Uid();
        }
        PTaskId.MergeFrom(other.PTaskId);
      }
      if (other.standardTaskId_ != null) {
        if (standardTaskId_ == null) {
          StandardTaskId = new Uid();
        }
        StandardTaskId.MergeFrom(other.StandardTaskId);
      }
      if (other.Note.Length != 0) {
        Note = other.Note;
      }
      if (other.Deleted != false) {
        Deleted = other.Deleted;
      }
      if (other.entryAt_ != null) {
        if (entryAt_ == null) {
          EntryAt = new LocalDate();
        }
        EntryAt.MergeFrom(other.EntryAt);
      }
      // Entries from other are added, and an entry with an existing key replaces the old value.
      dataCollection_.MergeFrom(other.dataCollection_);
      // Unknown fields from both sides are combined, and a new set is created if this side has
      // none yet.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through the buffer-based parser, which in turn calls InternalMergeFrom.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; a field that appears twice is
      // read twice, so a scalar keeps its last value.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group; returning here hands control back to whoever is
      // reading the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
          // Any tag not matched below, including a known field number sent with an unexpected wire
          // type, is stored as an unknown field rather than rejected.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
          case 8: {
            Id = input.ReadInt32();
            break;
          }
          case 18: {
            Keyword = input.ReadString();
            break;
          }
          case 24: {
            // The raw number is cast without checking, so an enum value unknown to this code is
            // kept as that number and written back out unchanged.
            signCode_ = (SignCode) input.ReadEnum();
            break;
          }
          case 32: {
            cause_ = (Cause) input.ReadEnum();
            break;
          }
          case 42: {
            // The existing sub-message is reused when present, so repeated occurrences of tag 42
            // merge into one LocalDate, which matches how MergeFrom handles messages.
            if (scheduledStart_ == null) {
              ScheduledStart = new LocalDate();
            }
            input.ReadMessage(ScheduledStart);
            break;
          }
          case 50: {
            if (scheduledSpan_ == null) {
              ScheduledSpan = new Period();
            }
            input.ReadMessage(ScheduledSpan);
            break;
          }
          case 58: {
            if (doneAt_ == null) {
              DoneAt = new LocalDate();
            }
            input.ReadMessage(DoneAt);
            break;
          }
          case 66: {
            if (pTaskId_ == null) {
              PTaskId = new Uid();
            }
            input.ReadMessage(PTaskId);
            break;
          }
          case 74: {
            if (standardTaskId_ == null) {
              StandardTaskId = new Uid();
            }
            input.ReadMessage(StandardTaskId);
            break;
          }
          case 82: {
            Note = input.ReadString();
            break;
          }
          case 88: {
            Deleted = input.ReadBool();
            break;
          }
          case 98: {
            if (entryAt_ == null) {
              EntryAt = new LocalDate();
            }
            input.ReadMessage(EntryAt);
            break;
          }
          case 106: {
            // Each tag-106 record adds one key/value pair, and a repeated key overwrites the
            // earlier value.
            dataCollection_.AddEntriesFrom(ref input, _map_dataCollection_codec);
            break;
          }
        }
      }
    }

  }

  #endregion


}

#endregion Designer generated code
