/*
 * Holds one read-confirmation result record (two Uid references, an int position Nr and a
 * LocalDate) and converts it to and from the protobuf wire format. Reading goes through Parser or
 * MergeFrom(CodedInputStream), which hands control to InternalMergeFrom to dispatch on each tag.
 * Writing goes through WriteTo into InternalWriteTo, and CalculateSize must count exactly the
 * bytes that method emits. A field at its default (a null message or a zero Nr) is skipped when
 * writing, hashing and merging, so a default value and an absent field look the same. Tags this
 * class does not know are kept in _unknownFields and written back out, so they survive a
 * read-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.ReadConfirmation {

#region Messages
/// <summary>
/// -----------------------------------------------
/// Queries  -----------------------------------
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class GetReadConfirmationsResult : pb::IMessage<GetReadConfirmationsResult>
    , pb::IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory builds a fresh empty instance for each parse, which
    /// InternalMergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<GetReadConfirmationsResult> _parser = new pb::MessageParser<GetReadConfirmationsResult>(() => new GetReadConfirmationsResult());
    /// <summary>
    /// Stays null until an unrecognised field is read or merged in; every member that touches it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GetReadConfirmationsResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 selects the second message type in the file descriptor, matching this type's place
      // in the type list registered in ReadconfirmationReflection.
      get { return global::Telbezo.Data.Cqrs.ReadConfirmation.ReadconfirmationReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetReadConfirmationsResult() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetReadConfirmationsResult(GetReadConfirmationsResult other) : this() {
      // Message fields are cloned rather than shared, so changing the copy's SubjectTextId
      // contents leaves the source untouched; null fields stay null.
      subjectTextId_ = other.subjectTextId_ != null ? other.subjectTextId_.Clone() : null;
      nr_ = other.nr_;
      subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
      date_ = other.date_ != null ? other.date_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetReadConfirmationsResult Clone() {
      return new GetReadConfirmationsResult(this);
    }

    /// <summary>Field number for the "subject_text_id" field.</summary>
    public const int SubjectTextIdFieldNumber = 1;
    /// <summary>
    /// Null means absent: the field is then not written and not counted in the size or hash.
    /// </summary>
    private global::Telbezo.Data.Uid subjectTextId_;
    /// <summary>
    /// Texten som läsbekräftades
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid SubjectTextId {
      get { return subjectTextId_; }
      set {
        subjectTextId_ = value;
      }
    }

    /// <summary>Field number for the "nr" field.</summary>
    public const int NrFieldNumber = 2;
    /// <summary>
    /// Zero is both the default and "not set", so a zero Nr is never written and a reader cannot
    /// tell it from a missing one.
    /// </summary>
    private int nr_;
    /// <summary>
    /// Nr i ordningen
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Nr {
      get { return nr_; }
      set {
        nr_ = value;
      }
    }

    /// <summary>Field number for the "subject_id" field.</summary>
    public const int SubjectIdFieldNumber = 3;
    private global::Telbezo.Data.Uid subjectId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid SubjectId {
      get { return subjectId_; }
      set {
        subjectId_ = value;
      }
    }

    /// <summary>Field number for the "date" field.</summary>
    public const int DateFieldNumber = 4;
    private global::Telbezo.Data.LocalDate date_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.LocalDate Date {
      get { return date_; }
      set {
        date_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns null or any other type into null, which the typed overload then rejects.
      return Equals(other as GetReadConfirmationsResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GetReadConfirmationsResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and otherwise calls the field's own Equals, so
      // fields compare by value rather than by reference.
      if (!object.Equals(SubjectTextId, other.SubjectTextId)) return false;
      if (Nr != other.Nr) return false;
      if (!object.Equals(SubjectId, other.SubjectId)) return false;
      if (!object.Equals(Date, other.Date)) return false;
      // Unknown fields take part too, so two records that differ only in fields this class does
      // not know are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the fields that are set, so default fields leave the hash
      // unchanged, in line with Equals treating them as absent.
      int hash = 1;
      if (subjectTextId_ != null) hash ^= SubjectTextId.GetHashCode();
      if (Nr != 0) hash ^= Nr.GetHashCode();
      if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
      if (date_ != null) hash ^= Date.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes to InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (subjectTextId_ != null) {
        // Each tag is (field number << 3) | wire type: field 1 with length-delimited type 2 gives
        // 10; Nr gives (2 << 3) | 0 = 16; fields 3 and 4 give 26 and 34.
        output.WriteRawTag(10);
        output.WriteMessage(SubjectTextId);
      }
      if (Nr != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Nr);
      }
      if (subjectId_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(SubjectId);
      }
      if (date_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Date);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (subjectTextId_ != null) {
        // Each leading 1 is the one-byte tag. For example, an Nr of 5 adds 1 + 1 = 2 bytes, but a
        // negative Nr is written as a 10-byte varint, so it adds 11.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectTextId);
      }
      if (Nr != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Nr);
      }
      if (subjectId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectId);
      }
      if (date_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Date);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GetReadConfirmationsResult other) {
      if (other == null) {
        return;
      }
      // Message fields merge into the existing value instead of replacing it; an empty instance is
      // created first when this side has none.
      if (other.subjectTextId_ != null) {
        if (subjectTextId_ == null) {
          SubjectTextId = new global::Telbezo.Data.Uid();
        }
        SubjectTextId.MergeFrom(other.SubjectTextId);
      }
      // A scalar is copied only when it is non-zero, so a zero in other never clears a value
      // already set here.
      if (other.Nr != 0) {
        Nr = other.Nr;
      }
      if (other.subjectId_ != null) {
        if (subjectId_ == null) {
          SubjectId = new global::Telbezo.Data.Uid();
        }
        SubjectId.MergeFrom(other.SubjectId);
      }
      if (other.date_ != null) {
        if (date_ == null) {
          Date = new global::Telbezo.Data.LocalDate();
        }
        Date.MergeFrom(other.Date);
      }
      // The result is assigned back because UnknownFieldSet.MergeFrom may return a new set, for
      // example when this side was still null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom, which does the field-by-field reading.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the end of the current length-limited
      // message, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits hold the wire type; type 4 is end-group, so reaching it means the
      // enclosing group is finished.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are copied into _unknownFields rather than dropped, so WriteTo can
            // emit them again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the same message field appears more than once, the occurrences merge into one
            // value instead of the last one replacing the earlier ones.
            if (subjectTextId_ == null) {
              SubjectTextId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(SubjectTextId);
            break;
          }
          case 16: {
            // For the scalar Nr, a later occurrence overwrites an earlier one.
            Nr = input.ReadInt32();
            break;
          }
          case 26: {
            if (subjectId_ == null) {
              SubjectId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(SubjectId);
            break;
          }
          case 34: {
            if (date_ == null) {
              Date = new global::Telbezo.Data.LocalDate();
            }
            input.ReadMessage(Date);
            break;
          }
        }
      }
    }
  }
}

#endregion


#endregion Designer generated code
