/*
 * Wraps a HausarztlisteQuery together with two switches, Dense and WithSsn, as a Protocol Buffers
 * message for a PDF request. WriteTo hands off to InternalWriteTo, and CalculateSize counts the
 * same fields under the same conditions. Parsing through Parser or MergeFrom lands in
 * InternalMergeFrom. A null Query and false flags count as unset: they are skipped on the wire, in
 * hashing and when merging. Unknown tags are kept in _unknownFields so they survive a round trip.
 */
using System;
using System.Diagnostics;

namespace Telbezo.Data.Cqrs.PdfReport;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class HausarztlistePdfQuery : IPdfQuery, Google.Protobuf.IMessage<HausarztlistePdfQuery>, Google.Protobuf.IMessage, IEquatable<HausarztlistePdfQuery>, Google.Protobuf.IDeepCloneable<HausarztlistePdfQuery>, Google.Protobuf.IBufferMessage {
  /// <summary>
  /// Parser that builds each result from an empty instance, so absent flags read as false.
  /// </summary>
  private static readonly Google.Protobuf.MessageParser<HausarztlistePdfQuery> _parser = new Google.Protobuf.MessageParser<HausarztlistePdfQuery>(() => new HausarztlistePdfQuery());
  /// <summary>
  /// Unmatched input fields, re-emitted on write and included in equality, hashing and size.
  /// </summary>
  private Google.Protobuf.UnknownFieldSet _unknownFields;

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static Google.Protobuf.MessageParser<HausarztlistePdfQuery> Parser { get { return _parser; } }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
    // Index of this message in the reflection descriptor's message list.
    get { return global::Telbezo.Data.Cqrs.PdfReport.PdfreportReflection.Descriptor.MessageTypes[1]; }
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
    get { return Descriptor; }
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HausarztlistePdfQuery() {
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HausarztlistePdfQuery(HausarztlistePdfQuery other) : this() {
    // The nested query is cloned so the copy can be edited without touching the source; the flags
    // are copied by value.
    query_ = other.query_ != null ? other.query_.Clone() : null;
    dense_ = other.dense_;
    withSsn_ = other.withSsn_;
    _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public HausarztlistePdfQuery Clone() {
    return new HausarztlistePdfQuery(this);
  }

  /// <summary>Field number for the "Query" field.</summary>
  public const int QueryFieldNumber = 1;
  /// <summary>
  /// Null means no nested query; it is then omitted on write and in the hash.
  /// </summary>
  private global::Telbezo.Data.Cqrs.SubjectsQuery.HausarztlisteQuery query_;
  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Data.Cqrs.SubjectsQuery.HausarztlisteQuery Query {
    get { return query_; }
    set {
      query_ = value;
    }
  }

  /// <summary>Field number for the "Dense" field.</summary>
  public const int DenseFieldNumber = 2;
  /// <summary>
  /// Defaults to false and is written only when true.
  /// </summary>
  private bool dense_;
  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Dense {
    get { return dense_; }
    set {
      dense_ = value;
    }
  }

  /// <summary>Field number for the "WithSsn" field.</summary>
  public const int WithSsnFieldNumber = 3;
  /// <summary>
  /// Defaults to false and is written only when true.
  /// </summary>
  private bool withSsn_;
  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool WithSsn {
    get { return withSsn_; }
    set {
      withSsn_ = value;
    }
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as HausarztlistePdfQuery);
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(HausarztlistePdfQuery other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Nested queries are compared with their own Equals; two nulls are equal.
    if (!object.Equals(Query, other.Query)) return false;
    if (Dense != other.Dense) return false;
    if (WithSsn != other.WithSsn) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // XORs in only non-default fields, so an empty instance hashes to 1.
    int hash = 1;
    if (query_ != null) hash ^= Query.GetHashCode();
    if (Dense != false) hash ^= Dense.GetHashCode();
    if (WithSsn != false) hash ^= WithSsn.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Diagnostic JSON, also used by DebuggerDisplay.
    return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(Google.Protobuf.CodedOutputStream output) {
    // The library routes this call into InternalWriteTo.
    output.WriteRawMessage(this);
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
    if (query_ != null) {
      // Tag 10 = 1 << 3 | 2: the nested query, length-delimited.
      output.WriteRawTag(10);
      output.WriteMessage(Query);
    }
    if (Dense != false) {
      // Tag 16 = 2 << 3 | 0: Dense as a varint.
      output.WriteRawTag(16);
      output.WriteBool(Dense);
    }
    if (WithSsn != false) {
      // Tag 24 = 3 << 3 | 0: WithSsn as a varint.
      output.WriteRawTag(24);
      output.WriteBool(WithSsn);
    }
    if (_unknownFields != null) {
      // Unknown fields follow the known ones.
      _unknownFields.WriteTo(ref output);
    }
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Mirrors InternalWriteTo branch by branch, so an enclosing message gets the right length
    // prefix.
    int size = 0;
    if (query_ != null) {
      // Tag byte plus the nested query's length prefix and body.
      size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Query);
    }
    if (Dense != false) {
      // One tag byte plus one byte for the varint value 1 that encodes true.
      size += 1 + 1;
    }
    if (WithSsn != false) {
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(HausarztlistePdfQuery other) {
    // A null source leaves this instance unchanged.
    if (other == null) {
      return;
    }
    // The nested query is merged into the existing one rather than replacing it; an empty one is
    // created first if absent.
    if (other.query_ != null) {
      if (query_ == null) {
        Query = new global::Telbezo.Data.Cqrs.SubjectsQuery.HausarztlisteQuery();
      }
      Query.MergeFrom(other.Query);
    }
    // A false source flag never turns a true flag off.
    if (other.Dense != false) {
      Dense = other.Dense;
    }
    if (other.WithSsn != false) {
      WithSsn = other.WithSsn;
    }
    // Unknown fields from both sides are combined.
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
    // ReadTag returns 0 at end of input, which stops the loop.
    while ((tag = input.ReadTag()) != 0) {
    // An end-group wire type ends this message.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Unmatched tags are stored, not dropped, so they are written back later.
          _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Repeated Query entries in the input merge into the one already read.
          if (query_ == null) {
            Query = new global::Telbezo.Data.Cqrs.SubjectsQuery.HausarztlisteQuery();
          }
          input.ReadMessage(Query);
          break;
        }
        case 16: {
          // ReadBool treats any nonzero varint as true.
          Dense = input.ReadBool();
          break;
        }
        case 24: {
          WithSsn = input.ReadBool();
          break;
        }
      }
    }
  }
}
