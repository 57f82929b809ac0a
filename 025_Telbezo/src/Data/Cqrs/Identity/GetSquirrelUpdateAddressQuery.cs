/*
 * A Protobuf query message with no declared fields, used as an IQuery<string>. Its whole content
 * is its set of unknown fields. Parsing puts every incoming field into that set, and writing sends
 * the set back out. Equality, hashing, size and merging all look only at this set, so any two
 * instances read from empty input are equal, hash the same and write zero bytes.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

namespace Telbezo.Data.Cqrs.Identity {

  #region Messages

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GetSquirrelUpdateAddressQuery : IQuery<string>, IQuery, Google.Protobuf.IMessage<GetSquirrelUpdateAddressQuery>, Google.Protobuf.IMessage, global::System.IEquatable<GetSquirrelUpdateAddressQuery>, Google.Protobuf.IDeepCloneable<GetSquirrelUpdateAddressQuery>, Google.Protobuf.IBufferMessage {
    /// <summary>
    /// The parser builds a fresh empty instance through this factory and then merges the input into
    /// it.
    /// </summary>
    private static readonly Google.Protobuf.MessageParser<GetSquirrelUpdateAddressQuery> _parser = new Google.Protobuf.MessageParser<GetSquirrelUpdateAddressQuery>(() => new GetSquirrelUpdateAddressQuery());
    /// <summary>
    /// This stays null until a field is read or merged in. Every method here treats null as an
    /// empty set.
    /// </summary>
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<GetSquirrelUpdateAddressQuery> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // The schema is found by position: it is entry 2 in the message type list of
      // IdentityReflection.Descriptor.
      get { return IdentityReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetSquirrelUpdateAddressQuery() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetSquirrelUpdateAddressQuery(GetSquirrelUpdateAddressQuery other) : this() {
      // Cloning copies the unknown fields, so later merges into the clone do not go through the
      // original's set.
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetSquirrelUpdateAddressQuery Clone() {
      return new GetSquirrelUpdateAddressQuery(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as GetSquirrelUpdateAddressQuery);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GetSquirrelUpdateAddressQuery other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no declared fields, two instances are equal exactly when their unknown field sets are
      // equal. Two null sets count as equal.
      return object.Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The seed 1 is XORed only with the unknown fields' hash, so every empty message hashes to
      // 1, which matches Equals.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // The DebuggerDisplay attribute on the class shows this diagnostic JSON text.
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below, which does the actual writing.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
      // Only the unknown fields are written, so an instance that never received any fields writes
      // nothing.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The size has to match what InternalWriteTo writes: 0 for an empty message, otherwise the
      // unknown fields' own size.
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GetSquirrelUpdateAddressQuery other) {
      // Merging null does nothing and leaves the current fields as they are.
      if (other == null) {
        return;
      }
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      // ReadRawMessage calls InternalMergeFrom below, which handles the tags.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, and the loop stops there.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag are its wire type, and 4 marks the end of a group. Returning
        // here ends this message inside the enclosing group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        // No field numbers are declared, so every tag lands here and is kept for re-emission on
        // write.
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
  }
  #endregion
}
#endregion Designer generated code
#pragma warning restore 1591, 0612, 3021
