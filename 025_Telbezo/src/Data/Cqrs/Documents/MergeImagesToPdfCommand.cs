/*
 * Holds two optional Uid values, Id and SubjectId, and an ordered list of Uid values named
 * Documents, and converts them to and from the Protocol Buffers binary format. Reading goes in
 * through Parser or MergeFrom(CodedInputStream), which hand the stream to InternalMergeFrom.
 * Writing goes through WriteTo into InternalWriteTo, and CalculateSize must count exactly the
 * bytes that InternalWriteTo emits. Fields the reader does not recognise are kept in
 * _unknownFields and written back after the known fields, so they survive a read-then-write round
 * trip. Clone, Equals and GetHashCode all cover the same three fields plus that unknown set.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using sys = global::System;
namespace Telbezo.Data.Cqrs.Documents {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class MergeImagesToPdfCommand : ICmd, pb::IMessage<MergeImagesToPdfCommand>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser for the type; its factory supplies an empty instance that the parser then
    /// fills from input.
    /// </summary>
    private static readonly pb::MessageParser<MergeImagesToPdfCommand> _parser = new pb::MessageParser<MergeImagesToPdfCommand>(() => new MergeImagesToPdfCommand());
    /// <summary>
    /// Stays null until an unrecognised field is read or merged in, so each use below checks for
    /// null or goes through UnknownFieldSet helpers that accept null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<MergeImagesToPdfCommand> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Telbezo.Data.Cqrs.Documents.DocumentsReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public MergeImagesToPdfCommand() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public MergeImagesToPdfCommand(MergeImagesToPdfCommand other) : this() {
      // Each Uid is cloned rather than shared, so later changes to the copy's Id or SubjectId do
      // not reach the source; a null field stays null.
      id_ = other.id_ != null ? other.id_.Clone() : null;
      subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
      documents_ = other.documents_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public MergeImagesToPdfCommand Clone() {
      return new MergeImagesToPdfCommand(this);
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent: it is then skipped when writing, sizing and hashing.
    /// </summary>
    private global::Telbezo.Data.Uid id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Telbezo.Data.Uid Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    /// <summary>Field number for the "SubjectId" field.</summary>
    public const int SubjectIdFieldNumber = 2;
    private global::Telbezo.Data.Uid subjectId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Telbezo.Data.Uid SubjectId {
      get { return subjectId_; }
      set {
        subjectId_ = value;
      }
    }

    /// <summary>Field number for the "Documents" field.</summary>
    public const int DocumentsFieldNumber = 3;
    /// <summary>
    /// The tag 26 is (3 &lt;&lt; 3) | 2, field 3 with the length-delimited wire type, so every list
    /// entry is written as its own tagged, length-prefixed Uid.
    /// </summary>
    private static readonly pb::FieldCodec<global::Telbezo.Data.Uid> _repeated_documents_codec
        = pb::FieldCodec.ForMessage(26, global::Telbezo.Data.Uid.Parser);
    /// <summary>
    /// Read-only and created with the object, so it is never null and the methods below use it
    /// without checks; callers change the list in place because Documents has no setter.
    /// </summary>
    private readonly pbc::RepeatedField<global::Telbezo.Data.Uid> documents_ = new pbc::RepeatedField<global::Telbezo.Data.Uid>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::Telbezo.Data.Uid> Documents {
      get { return documents_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as MergeImagesToPdfCommand);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(MergeImagesToPdfCommand other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal, so two commands that both lack an Id still match
      // here.
      if (!object.Equals(Id, other.Id)) return false;
      if (!object.Equals(SubjectId, other.SubjectId)) return false;
      // The list comparison is element by element and in order, so the same Uids in a different
      // order make the commands unequal.
      if(!documents_.Equals(other.documents_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present part; absent Id or SubjectId add nothing, which keeps
      // the hash consistent with Equals, where two nulls match.
      int hash = 1;
      if (id_ != null) hash ^= Id.GetHashCode();
      if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
      hash ^= documents_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (id_ != null) {
        // 10 is (1 << 3) | 2, the tag for field 1 as a length-delimited message; WriteMessage then
        // writes the length and the Uid bytes.
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      if (subjectId_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(SubjectId);
      }
      // Writes nothing when the list is empty, so an empty list and an absent field look the same
      // on the wire.
      documents_.WriteTo(ref output, _repeated_documents_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (id_ != null) {
        // The 1 is the single byte that tags 10 and 18 need; ComputeMessageSize adds the length
        // prefix and the Uid's own size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
      }
      if (subjectId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectId);
      }
      size += documents_.CalculateSize(_repeated_documents_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(MergeImagesToPdfCommand other) {
      if (other == null) {
        return;
      }
      // A present Id is merged into the existing one rather than replacing it, so fields set only
      // on this side are kept; an absent Id in other leaves this one untouched.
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
      // Appends rather than replaces: with [A] here and [B, C] in other, the result is [A, B, C].
      documents_.Add(other.documents_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so this message stops reading there and leaves the
      // rest of the stream to its caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unknown tags are stored, not dropped, which is what lets InternalWriteTo write them
            // back out.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, the later occurrence is merged into the Uid
            // already read instead of replacing it.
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
            // Adds the entry read at this tag to the end of the list, so entries keep the order
            // they have in the input.
            documents_.AddEntriesFrom(ref input, _repeated_documents_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
