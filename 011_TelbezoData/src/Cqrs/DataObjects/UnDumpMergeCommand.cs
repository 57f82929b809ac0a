/*
 * A Protocol Buffers message that implements ICmd and carries a tenant Uid, a branch Uid, a list
 * of DumpQueryResult entries and a list of Uids to ignore. Writing goes WriteTo → WriteRawMessage
 * → InternalWriteTo, and reading goes MergeFrom(CodedInputStream) → ReadRawMessage →
 * InternalMergeFrom, which dispatches on wire tags. CalculateSize has to report exactly the bytes
 * InternalWriteTo emits. Fields with unrecognised tags are kept in _unknownFields, so they survive
 * a round trip and count in equality and hashing. MergeFrom(other) combines two instances:
 * singular Uids merge into each other and lists are appended.
 */
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.DataObjects {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class UnDumpMergeCommand : ICmd, pb::IMessage<UnDumpMergeCommand>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The parser builds an empty instance through this factory and then fills it by merging the
    /// input into it.
    /// </summary>
    private static readonly pb::MessageParser<UnDumpMergeCommand> _parser = new pb::MessageParser<UnDumpMergeCommand>(() => new UnDumpMergeCommand());
    /// <summary>
    /// Stays null until a field with an unknown tag is read. Null contributes nothing to the
    /// output, the size or the hash.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<UnDumpMergeCommand> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Telbezo.Data.Cqrs.DataObjects.DataobjectsReflection.Descriptor.MessageTypes[19]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public UnDumpMergeCommand() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public UnDumpMergeCommand(UnDumpMergeCommand other) : this() {
      // Deep copy: each Uid is cloned, and RepeatedField.Clone clones every message element, so
      // later edits to the copy leave the source untouched.
      tenantId_ = other.tenantId_ != null ? other.tenantId_.Clone() : null;
      branchId_ = other.branchId_ != null ? other.branchId_.Clone() : null;
      dumps_ = other.dumps_.Clone();
      ignoreIds_ = other.ignoreIds_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public UnDumpMergeCommand Clone() {
      return new UnDumpMergeCommand(this);
    }

    /// <summary>Field number for the "tenant_id" field.</summary>
    public const int TenantIdFieldNumber = 1;
    /// <summary>
    /// A null value means the field is absent, and then neither InternalWriteTo nor CalculateSize
    /// emits it.
    /// </summary>
    private global::Telbezo.Data.Uid tenantId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid TenantId {
      get { return tenantId_; }
      set {
        tenantId_ = value;
      }
    }

    /// <summary>Field number for the "branch_id" field.</summary>
    public const int BranchIdFieldNumber = 2;
    private global::Telbezo.Data.Uid branchId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid BranchId {
      get { return branchId_; }
      set {
        branchId_ = value;
      }
    }

    /// <summary>Field number for the "dumps" field.</summary>
    public const int DumpsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (3 &lt;&lt; 3) | 2, meaning field 3 with the length-delimited wire type. Every
    /// list element is written under its own tag.
    /// </summary>
    private static readonly pb::FieldCodec<global::Telbezo.Data.Cqrs.DataObjects.DumpQueryResult> _repeated_dumps_codec
        = pb::FieldCodec.ForMessage(26, global::Telbezo.Data.Cqrs.DataObjects.DumpQueryResult.Parser);
    private readonly pbc::RepeatedField<global::Telbezo.Data.Cqrs.DataObjects.DumpQueryResult> dumps_ = new pbc::RepeatedField<global::Telbezo.Data.Cqrs.DataObjects.DumpQueryResult>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Telbezo.Data.Cqrs.DataObjects.DumpQueryResult> Dumps {
      get { return dumps_; }
    }

    /// <summary>Field number for the "ignore_ids" field.</summary>
    public const int IgnoreIdsFieldNumber = 4;
    /// <summary>
    /// Tag 34 is (4 &lt;&lt; 3) | 2, meaning field 4 as length-delimited, one tag per Uid.
    /// </summary>
    private static readonly pb::FieldCodec<global::Telbezo.Data.Uid> _repeated_ignoreIds_codec
        = pb::FieldCodec.ForMessage(34, global::Telbezo.Data.Uid.Parser);
    private readonly pbc::RepeatedField<global::Telbezo.Data.Uid> ignoreIds_ = new pbc::RepeatedField<global::Telbezo.Data.Uid>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Telbezo.Data.Uid> IgnoreIds {
      get { return ignoreIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as UnDumpMergeCommand);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(UnDumpMergeCommand other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals counts two nulls as equal and otherwise delegates to Uid.Equals, so an
      // absent and a present Uid differ.
      if (!object.Equals(TenantId, other.TenantId)) return false;
      if (!object.Equals(BranchId, other.BranchId)) return false;
      // RepeatedField equality compares element by element in order, so the same entries in a
      // different order are unequal.
      if(!dumps_.Equals(other.dumps_)) return false;
      if(!ignoreIds_.Equals(other.ignoreIds_)) return false;
      // Unknown fields take part in equality, so two messages that differ only in unrecognised
      // data compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present part. Absent Uids are skipped, which matches Equals
      // treating them as null.
      int hash = 1;
      if (tenantId_ != null) hash ^= TenantId.GetHashCode();
      if (branchId_ != null) hash ^= BranchId.GetHashCode();
      hash ^= dumps_.GetHashCode();
      hash ^= ignoreIds_.GetHashCode();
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
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (tenantId_ != null) {
        // 10 is (1 << 3) | 2: field 1 as a length-delimited message, followed by its length and
        // bytes.
        output.WriteRawTag(10);
        output.WriteMessage(TenantId);
      }
      if (branchId_ != null) {
        // 18 is (2 << 3) | 2, for field 2.
        output.WriteRawTag(18);
        output.WriteMessage(BranchId);
      }
      // An empty list writes nothing. Otherwise each element is written as tag, length and body.
      dumps_.WriteTo(ref output, _repeated_dumps_codec);
      ignoreIds_.WriteTo(ref output, _repeated_ignoreIds_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (tenantId_ != null) {
        // Field numbers below 16 encode in a one-byte tag, hence the 1. ComputeMessageSize already
        // includes the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TenantId);
      }
      if (branchId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(BranchId);
      }
      // These list sizes must stay in step with the codecs used in InternalWriteTo, or the
      // computed size would not match the written bytes.
      size += dumps_.CalculateSize(_repeated_dumps_codec);
      size += ignoreIds_.CalculateSize(_repeated_ignoreIds_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(UnDumpMergeCommand other) {
      // Merging from null leaves this instance unchanged rather than throwing.
      if (other == null) {
        return;
      }
      if (other.tenantId_ != null) {
        // A present Uid is merged field by field into the existing one instead of replacing it. A
        // Uid is created first only when this side has none.
        if (tenantId_ == null) {
          TenantId = new global::Telbezo.Data.Uid();
        }
        TenantId.MergeFrom(other.TenantId);
      }
      if (other.branchId_ != null) {
        if (branchId_ == null) {
          BranchId = new global::Telbezo.Data.Uid();
        }
        BranchId.MergeFrom(other.BranchId);
      }
      // Lists are appended, not deduplicated. Merging the same source twice therefore doubles its
      // entries.
      dumps_.Add(other.dumps_);
      ignoreIds_.Add(other.ignoreIds_);
      // Unknown fields from both sides are combined, and the result stays null when both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current limit, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks an end-group tag. Returning here hands control back to the enclosing
      // group parser.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags not handled below are stored rather than dropped, so they are written back out
            // unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If tag 10 appears more than once, later occurrences merge into the same Uid instead
            // of overwriting it.
            if (tenantId_ == null) {
              TenantId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(TenantId);
            break;
          }
          case 18: {
            if (branchId_ == null) {
              BranchId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(BranchId);
            break;
          }
          case 26: {
            // Each occurrence of tag 26 reads one length-delimited entry and appends it, so
            // entries accumulate across repeated tags.
            dumps_.AddEntriesFrom(ref input, _repeated_dumps_codec);
            break;
          }
          case 34: {
            // Each tag 34 likewise appends one Uid to the ignore list.
            ignoreIds_.AddEntriesFrom(ref input, _repeated_ignoreIds_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
