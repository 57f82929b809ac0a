/*
 * Defines two query messages around a Vodamep report type, both using the Google.Protobuf binary
 * form. One carries only the type; the other carries a year, a month, a type and a description
 * text. Each is filled through its setters or by parsing, where Parser and
 * MergeFrom(CodedInputStream) reach InternalMergeFrom. Each is emitted by WriteTo through
 * InternalWriteTo, and CalculateSize gives the exact byte count of that output. Default values (0,
 * Detail, empty string) count as absent: they are not written, counted or hashed, and a merge
 * never copies them. Unrecognized input fields stay in _unknownFields and are written back, and
 * the two classes share no state.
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
  /// Query for retrieving all descriptions for a Vodamep report type.
  /// </summary>
  [sd::DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GetVodamepSummaryDescriptionsQuery : IQueryMany<string>, IQuery, pb::IMessage<GetVodamepSummaryDescriptionsQuery>
      , pb::IBufferMessage
       {
    /// <summary>
    /// Shared parser. Its factory makes an empty query that parsing then fills, and Parser exposes
    /// this instance.
    /// </summary>
    private static readonly pb::MessageParser<GetVodamepSummaryDescriptionsQuery> _parser = new pb::MessageParser<GetVodamepSummaryDescriptionsQuery>(() => new GetVodamepSummaryDescriptionsQuery());
    /// <summary>
    /// Input fields with no case in InternalMergeFrom land here. It stays null until one arrives,
    /// and the null checks in write, size and hash depend on that.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public static pb::MessageParser<GetVodamepSummaryDescriptionsQuery> Parser { get { return _parser; } }

    /// <summary>
    /// The descriptor is taken by its position in the reflection file's message list, so this index
    /// must match that list's order.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public static gcd::MessageDescriptor Descriptor => global::Telbezo.Data.Cqrs.Fensavio.FensavioReflection.Descriptor.MessageTypes[5];
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    gcd::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public GetVodamepSummaryDescriptionsQuery() {
    }

    /// <summary>
    /// Copy constructor used by Clone. It copies the type directly and passes the unknown fields
    /// through UnknownFieldSet.Clone instead of sharing the reference.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public GetVodamepSummaryDescriptionsQuery(GetVodamepSummaryDescriptionsQuery other) : this() {
      type_ = other.type_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public GetVodamepSummaryDescriptionsQuery Clone() {
      return new GetVodamepSummaryDescriptionsQuery(this);
    }

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 1;
    /// <summary>
    /// Here Type is field 1, while in GetVodamepSummaryQuery it is field 3. The same tag 8
    /// therefore means Type in this message and Year in the other, so bytes of one cannot be parsed
    /// as the other. Detail is the default and is treated as unset.
    /// </summary>
    private global::Telbezo.Data.Fensavio.VodamepReportType type_ = global::Telbezo.Data.Fensavio.VodamepReportType.Detail;
    /// <summary>
    /// Vodamep report type	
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
      return Equals(other as GetVodamepSummaryDescriptionsQuery);
    }
    /// <summary>
    /// Value equality. The same reference is true and null is false; otherwise Type and the
    /// unknown-field set must both match.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public bool Equals(GetVodamepSummaryDescriptionsQuery other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Type != other.Type) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// The hash stays 1 when Type is Detail and no unknown fields were read, so all default
    /// instances hash alike, as Equals requires.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public override int GetHashCode() {
      int hash = 1;
      if (Type != global::Telbezo.Data.Fensavio.VodamepReportType.Detail) hash ^= Type.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as diagnostic JSON, which the DebuggerDisplay attribute shows in the
    /// debugger.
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
    /// Emits tag 8 (field 1, varint wire type) and then the enum's integer value, but only when
    /// Type is not Detail. A default instance writes nothing beyond any unknown fields.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Type != global::Telbezo.Data.Fensavio.VodamepReportType.Detail) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Type);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must match InternalWriteTo: one tag byte plus the varint length of the enum's integer. A
    /// value from 0 to 127 costs 2 bytes in all, a value from 128 to 16383 costs 3, and Detail
    /// costs 0.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public int CalculateSize() {
      int size = 0;
      if (Type != global::Telbezo.Data.Fensavio.VodamepReportType.Detail) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null other is ignored. Type is copied only when other's Type is not Detail, so merging can
    /// never reset Type to Detail. Unknown fields from both sides are combined.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public void MergeFrom(GetVodamepSummaryDescriptionsQuery other) {
      if (other == null) {
        return;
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
    /// Reads tags until ReadTag returns 0 at the end of input. A repeated Type overwrites the
    /// earlier one, so the last value wins.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits are the wire type, and 4 is the end-group marker.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any other tag is kept as an unknown field, including field 1 sent with a non-varint
            // wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The integer is cast without a range check, so a value with no named member is kept
            // as a number and written back unchanged.
            Type = (global::Telbezo.Data.Fensavio.VodamepReportType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Query for retrieving a Vodamep summary for a specific report type and optionally description.
  /// </summary>
  [sd::DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GetVodamepSummaryQuery : IQuery<string>, IQuery, pb::IMessage<GetVodamepSummaryQuery>
      , pb::IBufferMessage
       {
    /// <summary>
    /// Shared parser for this message. Its factory makes an empty query for parsing to fill.
    /// </summary>
    private static readonly pb::MessageParser<GetVodamepSummaryQuery> _parser = new pb::MessageParser<GetVodamepSummaryQuery>(() => new GetVodamepSummaryQuery());
    /// <summary>
    /// Stays null until an unrecognized input field is read. The write, size and hash paths check
    /// for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public static pb::MessageParser<GetVodamepSummaryQuery> Parser { get { return _parser; } }

    /// <summary>
    /// The descriptor is taken by position in the reflection file's message list, so this index has
    /// to match that list's order.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public static gcd::MessageDescriptor Descriptor => global::Telbezo.Data.Cqrs.Fensavio.FensavioReflection.Descriptor.MessageTypes[6];
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    gcd::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public GetVodamepSummaryQuery() {
    }

    /// <summary>
    /// Copy constructor behind Clone. The description string is copied by reference, which is
    /// enough because .NET strings are immutable. The unknown fields go through
    /// UnknownFieldSet.Clone.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public GetVodamepSummaryQuery(GetVodamepSummaryQuery other) : this() {
      year_ = other.year_;
      month_ = other.month_;
      type_ = other.type_;
      description_ = other.description_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public GetVodamepSummaryQuery Clone() {
      return new GetVodamepSummaryQuery(this);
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
    /// Field 3 in this message, defaulting to Detail. Detail is treated as unset by write, size,
    /// hash and merge.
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

    /// <summary>Field number for the "Description" field.</summary>
    public const int DescriptionFieldNumber = 4;
    /// <summary>
    /// Starts as an empty string, not null, and the setter rejects null. Description is therefore
    /// never null, so the Length checks below cannot throw, and an empty string means absent.
    /// </summary>
    private string description_ = "";
    /// <summary>
    /// Indien samenvatting de onderliggende activiteit zit in de omschrijving
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public string Description {
      get { return description_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so clear the description by
        // assigning an empty string.
        description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public override bool Equals(object other) {
      return Equals(other as GetVodamepSummaryQuery);
    }
    /// <summary>
    /// Value equality over all four fields plus the unknown fields. Description is compared with
    /// the string == operator, which is ordinal and case-sensitive.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public bool Equals(GetVodamepSummaryQuery other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Year != other.Year) return false;
      if (Month != other.Month) return false;
      if (Type != other.Type) return false;
      if (Description != other.Description) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each non-default field, so instances equal under Equals
    /// get the same hash. An empty Description adds nothing.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public override int GetHashCode() {
      int hash = 1;
      if (Year != 0) hash ^= Year.GetHashCode();
      if (Month != 0) hash ^= Month.GetHashCode();
      if (Type != global::Telbezo.Data.Fensavio.VodamepReportType.Detail) hash ^= Type.GetHashCode();
      if (Description.Length != 0) hash ^= Description.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Writes present fields in field-number order. Year, Month and Type use varint tags 8, 16 and
    /// 24 (field number shifted left three bits, wire type 0). Unknown fields follow at the end.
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
      // Tag 34 is field 4 shifted left three bits plus wire type 2 (length-delimited): a varint
      // byte count followed by the string's UTF-8 bytes.
      if (Description.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Description);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree with InternalWriteTo. ComputeStringSize counts the length prefix plus the UTF-8
    /// bytes, so "abc" costs 1 tag + 1 length + 3 = 5, and "é" costs 1 + 1 + 2 = 4 because it takes
    /// two UTF-8 bytes. Year 300 costs 3 and a zero Month costs nothing.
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
      if (Description.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Only non-default fields of other are copied. An empty Description in other leaves the
    /// current one in place, and a null other changes nothing. Unknown fields from both sides are
    /// combined.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public void MergeFrom(GetVodamepSummaryQuery other) {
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
      if (other.Description.Length != 0) {
        Description = other.Description;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of input. Repeated fields overwrite earlier
    /// ones, so the last occurrence of each wins.
    /// </summary>
    [sd::DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null), global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "protoc version")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and 4 marks an end-group tag.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are kept rather than dropped, including a known field number with
            // the wrong wire type, for example field 4 sent as a varint (tag 32).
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
            // The integer is cast without a range check, so an unnamed enum value survives and is
            // written back as read.
            Type = (global::Telbezo.Data.Fensavio.VodamepReportType) input.ReadEnum();
            break;
          }
          case 34: {
            // ReadString decodes the length-prefixed UTF-8 bytes, and the result goes through the
            // Description setter. An empty string on the wire leaves Description empty.
            Description = input.ReadString();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
