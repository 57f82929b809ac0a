/*
 * Carries a list of text Uids for setting read confirmations, marks itself as an ICmd, and
 * converts itself to and from the protobuf wire format. The list is the only known field: it is
 * never null, has no setter, and is read, written and sized through one shared codec, so those
 * three paths agree on the encoding. Parsing enters through Parser or MergeFrom(CodedInputStream)
 * and reaches InternalMergeFrom. Writing enters through WriteTo and reaches InternalWriteTo.
 * Unrecognised tags are kept in _unknownFields and written back out.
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
/// Commands  -----------------------------------
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class SetReadConfirmationsCommand : pb::IMessage<SetReadConfirmationsCommand>
    , pb::IBufferMessage, ICmd
{
    /// <summary>
    /// Shared parser whose factory creates an empty command for each parse.
    /// </summary>
    private static readonly pb::MessageParser<SetReadConfirmationsCommand> _parser = new pb::MessageParser<SetReadConfirmationsCommand>(() => new SetReadConfirmationsCommand());
    /// <summary>
    /// Null until an unknown field is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SetReadConfirmationsCommand> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 selects the third message type, matching this type's place in the list registered
      // in ReadconfirmationReflection.
      get { return global::Telbezo.Data.Cqrs.ReadConfirmation.ReadconfirmationReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetReadConfirmationsCommand() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetReadConfirmationsCommand(SetReadConfirmationsCommand other) : this() {
      // The list is copied rather than shared, so adding to or removing from the copy leaves the
      // source's list unchanged.
      subjectTextIds_ = other.subjectTextIds_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetReadConfirmationsCommand Clone() {
      return new SetReadConfirmationsCommand(this);
    }

    /// <summary>Field number for the "subject_text_ids" field.</summary>
    public const int SubjectTextIdsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with length-delimited wire type, (1 &lt;&lt; 3) | 2; each element is
    /// written as its own tagged entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Telbezo.Data.Uid> _repeated_subjectTextIds_codec
        = pb::FieldCodec.ForMessage(10, global::Telbezo.Data.Uid.Parser);
    /// <summary>
    /// Readonly and initialised here, so it is never null; callers change the contents through Add
    /// or Clear.
    /// </summary>
    private readonly pbc::RepeatedField<global::Telbezo.Data.Uid> subjectTextIds_ = new pbc::RepeatedField<global::Telbezo.Data.Uid>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Telbezo.Data.Uid> SubjectTextIds {
      get { return subjectTextIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SetReadConfirmationsCommand);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SetReadConfirmationsCommand other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField.Equals compares the lists element by element in order, so the same ids in a
      // different order are not equal.
      if(!subjectTextIds_.Equals(other.subjectTextIds_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Hashed even when empty, since the list is never null.
      hash ^= subjectTextIds_.GetHashCode();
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
      // Writes one tag, length and body per element; an empty list writes nothing.
      subjectTextIds_.WriteTo(ref output, _repeated_subjectTextIds_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // For example, two Uids that each serialize to 20 bytes add 2 × (1 tag + 1 length + 20) = 44
      // bytes.
      size += subjectTextIds_.CalculateSize(_repeated_subjectTextIds_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SetReadConfirmationsCommand other) {
      if (other == null) {
        return;
      }
      // Appends rather than replaces: merging a command holding 2 ids into one holding 3 leaves 5,
      // and duplicates are kept.
      subjectTextIds_.Add(other.subjectTextIds_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom below.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks end-group; reading stops there and returns to the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are kept, so they are written out again by InternalWriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag-10 entry appends one parsed Uid, so repeated entries build up the list in
            // wire order.
            subjectTextIds_.AddEntriesFrom(ref input, _repeated_subjectTextIds_codec);
            break;
          }
        }
      }
    }
  }
}

#endregion

#endregion Designer generated code
