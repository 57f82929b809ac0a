/*
 * Carries the parameters of a PDF report request over groups and their members as a Protocol
 * Buffers message: a branch id and a subject attribute. It follows the same pattern as
 * GroupMembersPdfReportQuery but has no group id. Its field numbers also differ: here BranchId is
 * field 1 and SubjectAttribute is field 2. Writing goes through WriteTo into InternalWriteTo, with
 * CalculateSize mirroring its conditions. Parsing goes through Parser or MergeFrom into
 * InternalMergeFrom, which keeps unknown tags in _unknownFields. A null id or an Undefined
 * attribute counts as unset throughout.
 */
using System;
using System.Diagnostics;

namespace Telbezo.Data.Cqrs.PdfReport;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class GroupsWithMembersPdfReportQuery
    : IPdfQuery, Google.Protobuf.IMessage<GroupsWithMembersPdfReportQuery>, Google.Protobuf.IMessage,
        IEquatable<GroupsWithMembersPdfReportQuery>, Google.Protobuf.IDeepCloneable<GroupsWithMembersPdfReportQuery>,
        Google.Protobuf.IBufferMessage
{
    /// <summary>
    /// Parser whose factory supplies an empty instance for each parse.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<GroupsWithMembersPdfReportQuery> _parser = new Google.Protobuf.MessageParser<GroupsWithMembersPdfReportQuery>(() => new GroupsWithMembersPdfReportQuery());
    /// <summary>
    /// Unmatched input fields, preserved for re-serialization and included in equality, hashing and
    /// size.
    /// </summary>
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<GroupsWithMembersPdfReportQuery> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index of this message within the reflection descriptor's message list.
      get { return global::Telbezo.Data.Cqrs.PdfReport.PdfreportReflection.Descriptor.MessageTypes[21]; }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupsWithMembersPdfReportQuery() {
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupsWithMembersPdfReportQuery(GroupsWithMembersPdfReportQuery other) : this() {
      // Clones the Uid so the copy does not share it with the source; the enum and unknown fields
      // are copied alongside.
      branchId_ = other.branchId_ != null ? other.branchId_.Clone() : null;
      subjectAttribute_ = other.subjectAttribute_;
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GroupsWithMembersPdfReportQuery Clone() {
      return new GroupsWithMembersPdfReportQuery(this);
    }

    /// <summary>Field number for the "BranchId" field.</summary>
    public const int BranchIdFieldNumber = 1;
    /// <summary>
    /// Null means the branch id is absent; it is then skipped on write, in sizing and in the hash.
    /// </summary>
    private Telbezo.Data.Uid? branchId_;
    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Telbezo.Data.Uid BranchId {
      get { return branchId_; }
      set { branchId_ = value; }
    }

    /// <summary>Field number for the "SubjectAttribute" field.</summary>
    public const int SubjectAttributeFieldNumber = 2;
    /// <summary>
    /// Undefined counts as unset and is not written.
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
      return Equals(other as GroupsWithMembersPdfReportQuery);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GroupsWithMembersPdfReportQuery other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Two null ids compare as equal; otherwise the Uid's Equals decides.
      if (!object.Equals(BranchId, other.BranchId)) return false;
      if (SubjectAttribute != other.SubjectAttribute) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, so an empty instance hashes to 1.
      int hash = 1;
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
      // Diagnostic JSON, also shown by DebuggerDisplay.
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      // The library delegates this call to InternalWriteTo.
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
      if (branchId_ != null) {
        // Tag 10 = 1 << 3 | 2: field 1, length-delimited.
        output.WriteRawTag(10);
        output.WriteMessage(BranchId);
      }
      if (SubjectAttribute != global::Telbezo.Data.SubjectAttribute.Undefined) {
        // Tag 16 = 2 << 3 | 0: field 2 as a varint. In GroupMembersPdfReportQuery the same
        // attribute uses tag 24, because there it is field 3.
        output.WriteRawTag(16);
        output.WriteEnum((int) SubjectAttribute);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after the known ones.
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must add exactly what InternalWriteTo writes, or an enclosing message's length prefix is
      // wrong.
      int size = 0;
      if (branchId_ != null) {
        // Tag byte plus the Uid's length prefix and body.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(BranchId);
      }
      if (SubjectAttribute != global::Telbezo.Data.SubjectAttribute.Undefined) {
        // Tag byte plus the enum's varint width.
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) SubjectAttribute);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GroupsWithMembersPdfReportQuery other) {
      // A null source is ignored.
      if (other == null) {
        return;
      }
      if (other.branchId_ != null) {
        // Merges into the existing Uid, creating one first if it is missing.
        if (branchId_ == null) {
          BranchId = new Telbezo.Data.Uid();
        }
        BranchId.MergeFrom(other.BranchId);
      }
      // An Undefined source value never clears a set attribute.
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
      // Reads until ReadTag returns 0 at end of input.
      while ((tag = input.ReadTag()) != 0) {
      // An end-group wire type ends this message.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any other tag, including a known number with a different wire type, is kept in
            // _unknownFields.
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Repeated BranchId entries merge into the same Uid.
            if (branchId_ == null) {
              BranchId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(BranchId);
            break;
          }
          case 16: {
            // The cast keeps numbers not named in the enum as raw values.
            SubjectAttribute = (global::Telbezo.Data.SubjectAttribute) input.ReadEnum();
            break;
          }
        }
      }
    }
}
