/*
 * Holds the parameters of a PDF report request as a Protocol Buffers message that can be sent and
 * compared as a value: a group id, a branch id and a subject attribute. WriteTo passes
 * serialization to InternalWriteTo, and CalculateSize must count the same fields under the same
 * conditions so that length prefixes match. Parsing runs through Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on wire tags. Tags it does
 * not recognize are kept in _unknownFields, so they survive a round trip. Equality, hashing,
 * cloning and merging all treat a null id or an Undefined attribute as not set.
 */
using System;
using System.Diagnostics;

namespace Telbezo.Data.Cqrs.PdfReport;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class GroupMembersPdfReportQuery
    : IPdfQuery, Google.Protobuf.IMessage<GroupMembersPdfReportQuery>, Google.Protobuf.IMessage,
        IEquatable<GroupMembersPdfReportQuery>, Google.Protobuf.IDeepCloneable<GroupMembersPdfReportQuery>,
        Google.Protobuf.IBufferMessage
{
    /// <summary>
    /// Shared parser whose factory starts every parse from an empty instance, so fields missing
    /// from the input keep their defaults.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<GroupMembersPdfReportQuery> _parser = new Google.Protobuf.MessageParser<GroupMembersPdfReportQuery>(() => new GroupMembersPdfReportQuery());
    /// <summary>
    /// Input fields that no case in InternalMergeFrom matched. They are kept so InternalWriteTo can
    /// emit them again, and they are included in Equals, GetHashCode and CalculateSize.
    /// </summary>
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<GroupMembersPdfReportQuery> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Position of this message in the reflection descriptor's message list; it must match the
      // schema's declaration order.
      get { return global::Telbezo.Data.Cqrs.PdfReport.PdfreportReflection.Descriptor.MessageTypes[20]; }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupMembersPdfReportQuery() {
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupMembersPdfReportQuery(GroupMembersPdfReportQuery other) : this() {
      // Deep copy: each Uid is cloned, so changing the copy's ids does not reach the source. A
      // null id stays null.
      groupId_ = other.groupId_ != null ? other.groupId_.Clone() : null;
      branchId_ = other.branchId_ != null ? other.branchId_.Clone() : null;
      subjectAttribute_ = other.subjectAttribute_;
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupMembersPdfReportQuery Clone() {
      return new GroupMembersPdfReportQuery(this);
    }

    /// <summary>Field number for the "GroupId" field.</summary>
    public const int GroupIdFieldNumber = 1;
    /// <summary>
    /// Null means the group id is absent; it is then skipped when writing, sizing and hashing.
    /// </summary>
    private Telbezo.Data.Uid? groupId_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Telbezo.Data.Uid GroupId {
      get { return groupId_; }
      set { groupId_ = value; }
    }

    /// <summary>Field number for the "BranchId" field.</summary>
    public const int BranchIdFieldNumber = 2;
    private Telbezo.Data.Uid? branchId_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Telbezo.Data.Uid BranchId {
      get { return branchId_; }
      set { branchId_ = value; }
    }

    /// <summary>Field number for the "SubjectAttribute" field.</summary>
    public const int SubjectAttributeFieldNumber = 3;
    /// <summary>
    /// Undefined is the default and counts as unset, so it is never written to the wire.
    /// </summary>
    private Telbezo.Data.SubjectAttribute subjectAttribute_ = Telbezo.Data.SubjectAttribute.Undefined;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Telbezo.Data.SubjectAttribute SubjectAttribute {
      get { return subjectAttribute_; }
      set {
        subjectAttribute_ = value;
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as GroupMembersPdfReportQuery);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GroupMembersPdfReportQuery other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null ids as equal and otherwise calls the Uid's own Equals.
      if (!object.Equals(GroupId, other.GroupId)) return false;
      if (!object.Equals(BranchId, other.BranchId)) return false;
      if (SubjectAttribute != other.SubjectAttribute) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Only fields holding a non-default value are XORed in. An instance with every field unset
      // therefore hashes to 1, and two instances that Equals accepts get the same hash.
      int hash = 1;
      if (groupId_ != null) hash ^= GroupId.GetHashCode();
      if (branchId_ != null) hash ^= BranchId.GetHashCode();
      if (SubjectAttribute != global::Telbezo.Data.SubjectAttribute.Undefined) hash ^= SubjectAttribute.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // JSON text meant for diagnostics; the DebuggerDisplay attribute on the class shows this
      // string.
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      // The library routes this call into InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
      if (groupId_ != null) {
        // Tag 10 is field 1 with wire type 2 (length-delimited): 1 << 3 | 2 = 10. WriteMessage
        // then writes the Uid's length before its bytes.
        output.WriteRawTag(10);
        output.WriteMessage(GroupId);
      }
      if (branchId_ != null) {
        // Tag 18 = 2 << 3 | 2: field 2, length-delimited.
        output.WriteRawTag(18);
        output.WriteMessage(BranchId);
      }
      if (SubjectAttribute != global::Telbezo.Data.SubjectAttribute.Undefined) {
        // Tag 24 = 3 << 3 | 0: field 3, a varint holding the enum's integer value.
        output.WriteRawTag(24);
        output.WriteEnum((int) SubjectAttribute);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after the known ones in field-number order.
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Each branch must match a write in InternalWriteTo. A mismatch would give a wrong length
      // prefix when this message is nested in another.
      int size = 0;
      if (groupId_ != null) {
        // One tag byte plus the Uid's length prefix and body.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(GroupId);
      }
      if (branchId_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(BranchId);
      }
      if (SubjectAttribute != global::Telbezo.Data.SubjectAttribute.Undefined) {
        // One tag byte plus the varint width of the enum number, for example 1 byte for values 0
        // to 127.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) SubjectAttribute);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GroupMembersPdfReportQuery other) {
      // A null source leaves this instance unchanged.
      if (other == null) {
        return;
      }
      if (other.groupId_ != null) {
        // The source id is merged into the existing Uid rather than replacing it; a fresh Uid is
        // created first only when none exists.
        if (groupId_ == null) {
          GroupId = new Telbezo.Data.Uid();
        }
        GroupId.MergeFrom(other.GroupId);
      }
      if (other.branchId_ != null) {
        if (branchId_ == null) {
          BranchId = new Telbezo.Data.Uid();
        }
        BranchId.MergeFrom(other.BranchId);
      }
      // An Undefined source attribute never overwrites a set one, so merging cannot clear it.
      if (other.SubjectAttribute != global::Telbezo.Data.SubjectAttribute.Undefined) {
        SubjectAttribute = other.SubjectAttribute;
      }
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks an end group; reaching one ends this message.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are stored rather than dropped. This includes a known field number
            // that arrives with an unexpected wire type, because the switch matches the full tag.
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated GroupId in the input is merged into the Uid already read, as Protocol
            // Buffers specifies for embedded messages.
            if (groupId_ == null) {
              GroupId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(GroupId);
            break;
          }
          case 18: {
            if (branchId_ == null) {
              BranchId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(BranchId);
            break;
          }
          case 24: {
            // The integer is cast without a range check, so a number that SubjectAttribute does
            // not name is kept as that raw value.
            SubjectAttribute = (global::Telbezo.Data.SubjectAttribute) input.ReadEnum();
            break;
          }
        }
      }
    }
}
