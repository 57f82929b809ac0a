/*
 * Defines a query message with a year, a month and a report type, stored in the Google.Protobuf
 * binary wire format. Values come in through the property setters or through parsing: Parser and
 * MergeFrom(CodedInputStream) both reach InternalMergeFrom. They go out through WriteTo, which
 * calls InternalWriteTo, and CalculateSize predicts how many bytes that write produces. A field
 * still at its default (0 for Year and Month, Detail for Type) is skipped when writing, sizing,
 * hashing and merging, so a default value and an absent field look the same. Tags the parser does
 * not recognize are kept in _unknownFields and written back out, so they survive a
 * parse-then-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using gcd = global::Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using st = global::System;
using sc = global::System.Collections;
using scg = global::System.Collections.Generic;
using sd = global::System.Diagnostics;

namespace Telbezo.Data.Cqrs.Fensavio {
  /// <summary>
  /// HashVodamep Queries
  /// </summary>
  [sd::DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class CheckHashVodamepReportQuery : IQuery<CheckHashVodamepReportResult>, IQuery, pb::IMessage<CheckHashVodamepReportQuery>
      , pb::IBufferMessage
       {
    /// <summary>
    /// Shared parser. Its factory makes an empty query, and parsing then fills it in. Parser
    /// exposes this instance.
    /// </summary>
    private static readonly pb::MessageParser<CheckHashVodamepReportQuery> _parser = new pb::MessageParser<CheckHashVodamepReportQuery>(() => new CheckHashVodamepReportQuery());
    /// <summary>
    /// Holds input fields that have no case in InternalMergeFrom. It stays null until one is met,
    /// and the null checks in write, size and hash rely on that.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public static pb::MessageParser<CheckHashVodamepReportQuery> Parser { get { return _parser; } }

    /// <summary>
    /// The descriptor is taken by its position in the reflection file's message list, so this index
    /// must match where this message sits in that list.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public static gcd::MessageDescriptor Descriptor => global::Telbezo.Data.Cqrs.Fensavio.FensavioReflection.Descriptor.MessageTypes[2];
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    gcd::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public CheckHashVodamepReportQuery() {
    }

    /// <summary>
    /// Copy constructor behind Clone. It copies the three value fields directly and passes the
    /// unknown fields through UnknownFieldSet.Clone rather than assigning the reference.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public CheckHashVodamepReportQuery(CheckHashVodamepReportQuery other) : this() {
      year_ = other.year_;
      month_ = other.month_;
      type_ = other.type_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public CheckHashVodamepReportQuery Clone() {
      return new CheckHashVodamepReportQuery(this);
    }

    /// <summary>Field number for the "Year" field.</summary>
    public const int YearFieldNumber = 1;
    private int year_;
    /// <summary>
    /// Jaar
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public int Year {
      get { return year_; }
      set {
        year_ = value;
      }
    }

    /// <summary>Field number for the "Month" field.</summary>
    public const int MonthFieldNumber = 2;
    private int month_;
    /// <summary>
    /// Maand
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public int Month {
      get { return month_; }
      set {
        month_ = value;
      }
    }

    /// <summary>Field number for the "Type" field.</summary>
    public const int TypeFieldNumber = 3;
    /// <summary>
    /// Defaults to Detail, which every method below treats as unset. A query whose Type is Detail
    /// therefore writes no Type field at all.
    /// </summary>
    private global::Telbezo.Data.Fensavio.VodamepReportType type_ = global::Telbezo.Data.Fensavio.VodamepReportType.Detail;
    /// <summary>
    /// Detail/Samenvatting
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public global::Telbezo.Data.Fensavio.VodamepReportType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public override bool Equals(object other) {
      return Equals(other as CheckHashVodamepReportQuery);
    }
    /// <summary>
    /// Value equality. The same reference is true at once and null is false. Otherwise each field
    /// and the unknown-field set must match.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public bool Equals(CheckHashVodamepReportQuery other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Year != other.Year) return false;
      if (Month != other.Month) return false;
      if (Type != other.Type) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each non-default field, so default instances hash alike,
    /// as Equals requires. Int32 hashes to its own value, so Year 5 with Month 5 gives 1 ^ 5 ^ 5 =
    /// 1, the same hash as an empty query; Equals still tells the two apart.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public override int GetHashCode() {
      int hash = 1;
      if (Year != 0) hash ^= Year.GetHashCode();
      if (Month != 0) hash ^= Month.GetHashCode();
      if (Type != global::Telbezo.Data.Fensavio.VodamepReportType.Detail) hash ^= Type.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as diagnostic JSON text. The DebuggerDisplay attribute on the class
    /// shows this string in the debugger.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Writes each non-default field as a tag followed by a varint. A tag is the field number
    /// shifted left three bits, plus the wire type (0 for varint), so Year (1) is 8, Month (2) is
    /// 16 and Type (3) is 24. Unknown fields are appended last.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Year != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Year);
      }
      if (Month != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Month);
      }
      if (Type != global::Telbezo.Data.Fensavio.VodamepReportType.Detail) {
        output.WriteRawTag(24);
        output.WriteEnum((int) Type);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree byte for byte with InternalWriteTo. Each present field costs one tag byte (field
    /// numbers below 16) plus its varint length. Year 300 needs two varint bytes, so 3; Month 5
    /// needs one, so 2; Type Detail adds nothing; total 5. A negative Year or Month is written as
    /// ten varint bytes, 11 with the tag.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public int CalculateSize() {
      int size = 0;
      if (Year != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Year);
      }
      if (Month != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Month);
      }
      if (Type != global::Telbezo.Data.Fensavio.VodamepReportType.Detail) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Copies only the fields of other that are not at their default, so a merge can never set a
    /// field back to 0 or Detail. A null other is ignored, and the unknown fields of both sides are
    /// combined.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public void MergeFrom(CheckHashVodamepReportQuery other) {
      if (other == null) {
        return;
      }
      if (other.Year != 0) {
        Year = other.Year;
      }
      if (other.Month != 0) {
        Month = other.Month;
      }
      if (other.Type != global::Telbezo.Data.Fensavio.VodamepReportType.Detail) {
        Type = other.Type;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of input. A field that appears twice
    /// overwrites the earlier value, so the last occurrence wins.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and wire type 4 marks the end of a group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are stored, not dropped. This includes a known field number
            // arriving with a different wire type, for example field 1 as tag 10.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Year = input.ReadInt32();
            break;
          }
          case 16: {
            Month = input.ReadInt32();
            break;
          }
          case 24: {
            // Any integer is cast and accepted, so a number with no named VodamepReportType member
            // is still kept and written back out.
            Type = (global::Telbezo.Data.Fensavio.VodamepReportType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
