/*
 * Defines a protobuf message with an Id of type Uid (field 1) and an Initial string (field 2), and
 * keeps any unknown fields read from input. WriteTo and MergeFrom(CodedInputStream) hand off to
 * InternalWriteTo and InternalMergeFrom. CalculateSize must stay consistent with what
 * InternalWriteTo emits. Fields at their default, a null Id or an empty Initial, are neither
 * written nor counted.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Telbezo.Data.Care.Signing;

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class SigningSubjectInitialEntry : pb::IMessage<SigningSubjectInitialEntry>
    , pb::IBufferMessage
{
    private static readonly pb::MessageParser<SigningSubjectInitialEntry> _parser = new pb::MessageParser<SigningSubjectInitialEntry>(() => new SigningSubjectInitialEntry());
    /// <summary>
    /// Holds fields whose numbers this type does not define, so reading and then writing a message
    /// keeps them.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SigningSubjectInitialEntry> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
        // Index 5 is this type's position in SigningReflection's message list and must match it.
        get { return global::Telbezo.Data.Care.Signing.SigningReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SigningSubjectInitialEntry()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SigningSubjectInitialEntry(SigningSubjectInitialEntry other) : this()
    {
        // Id is deep-copied with Clone, while the string can be shared because strings are
        // immutable.
        id_ = other.id_ != null ? other.id_.Clone() : null;
        initial_ = other.initial_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SigningSubjectInitialEntry Clone()
    {
        return new SigningSubjectInitialEntry(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private global::Uid id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Uid Id
    {
        get { return id_; }
        set
        {
            id_ = value;
        }
    }

    /// <summary>Field number for the "initial" field.</summary>
    public const int InitialFieldNumber = 2;
    private string initial_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Initial
    {
        get { return initial_; }
        set
        {
            // Null is rejected with an exception, and an empty string stands for the unset field.
            initial_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as SigningSubjectInitialEntry);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SigningSubjectInitialEntry other)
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
        if (Initial != other.Initial) return false;
        // Unknown fields take part in equality, so two messages with equal Id and Initial can
        // still differ.
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // Only set fields are mixed into the hash, matching the defaults that are skipped on the
        // wire.
        if (id_ != null) hash ^= Id.GetHashCode();
        if (Initial.Length != 0) hash ^= Initial.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        // Renders the message as JSON for diagnostics.
        return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
      // Writing goes through InternalWriteTo on the buffer-based path.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (id_ != null) {
        // A tag is the field number shifted left by three, ORed with wire type 2
        // (length-delimited): 1<<3 | 2 = 10. Field 2 likewise gives 2<<3 | 2 = 18.
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      if (Initial.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Initial);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (id_ != null)
        {
            // Counts one byte for the tag plus the length-prefixed message size.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
        }
        if (Initial.Length != 0)
        {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Initial);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SigningSubjectInitialEntry other)
    {
        // A null other is ignored.
        if (other == null)
        {
            return;
        }
        if (other.id_ != null)
        {
            // An existing Id is merged into rather than replaced, so its parts not set in other
            // keep their values. This is why DOEditStrategy clears a message before merging.
            if (id_ == null)
            {
                Id = new global::Uid();
            }
            Id.MergeFrom(other.Id);
        }
        // An empty Initial in other leaves the current value in place.
        if (other.Initial.Length != 0)
        {
            Initial = other.Initial;
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, which belongs to the enclosing input rather than
        // to this message, so parsing stops here.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Tags other than 10 and 18 go into the unknown field set instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (id_ == null) {
              // Reading field 1 merges into an existing Id, the same way MergeFrom does.
              Id = new global::Uid();
            }
            input.ReadMessage(Id);
            break;
          }
          case 18: {
            // If field 2 occurs more than once, the last value wins.
            Initial = input.ReadString();
            break;
          }
        }
      }
    }
}
