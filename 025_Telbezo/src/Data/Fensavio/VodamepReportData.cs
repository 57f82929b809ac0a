/*
 * Holds one report record as a protobuf message: two Uid references, a month, a year, a report
 * type and an opaque byte payload, together with a period covering the whole year. The write side
 * runs through WriteTo, InternalWriteTo and CalculateSize. The read side runs through MergeFrom
 * and InternalMergeFrom. Both sides use the same six wire tags. Scalar fields at zero or empty are
 * skipped when writing, sizing and hashing, and they do not overwrite on merge, so on the wire a
 * zero value and a missing value look the same. Fields read but not recognized are kept in
 * _unknownFields and written back out.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

// ReSharper disable once CheckNamespace
namespace Telbezo.Data.Fensavio;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class VodamepReportData : IDataObject, IWithPeriod, IMessage<VodamepReportData>, IMessage, IEquatable<VodamepReportData>, IDeepCloneable<VodamepReportData>, IBufferMessage
{
  public static DataObjectInfo           DoInfo     = DataObjectInfo.Create(DataObjectType.VodamepData, "VodamepData");

  /// <summary>
  /// A wire tag is the field number shifted left three bits plus the wire type. For example, Id
  /// gives 1&lt;&lt;3|2 = 10 and Month gives 3&lt;&lt;3|0 = 24.
  /// </summary>
  public const int                       IdFieldNumber        = 1;
  public const int                       SubjectIdFieldNumber = 2;
  public const int                       MonthFieldNumber     = 3;
  public const int                       YearFieldNumber      = 4;
  public const int                       TypeFieldNumber      = 5;
  public const int                       DataFieldNumber      = 6;

  private static readonly MessageParser<VodamepReportData> _parser = new MessageParser<VodamepReportData>(() => new VodamepReportData());

  /// <summary>
  /// Holds wire fields that match no case in InternalMergeFrom. It stays null until the first such
  /// field is read.
  /// </summary>
  private UnknownFieldSet                _unknownFields;
  private Uid                            id_;
  private Uid                            subjectId_;
  private int                            month_;
  private int                            year_;
  private VodamepReportType              type_;
  /// <summary>
  /// Starts empty rather than null so the Data.Length checks need no null test, and the Data setter
  /// keeps it that way.
  /// </summary>
  private ByteString                     data_      = ByteString.Empty;

  public VodamepReportData()
  {
  }

  /// <summary>
  /// The Uid messages are cloned so that edits to the copy do not reach the original. data_ is
  /// shared because a ByteString is immutable.
  /// </summary>
  public VodamepReportData(VodamepReportData other) : this()
  {
    id_            = other.id_ != null ? other.id_.Clone() : null;
    subjectId_     = other.subjectId_ != null ? other.subjectId_.Clone() : null;
    month_         = other.month_;
    year_          = other.year_;
    type_          = other.type_;
    data_          = other.data_;
    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
  }

  public static MessageParser<VodamepReportData> Parser => _parser;

  public static MessageDescriptor        Descriptor => FensavioReflection.Descriptor.MessageTypes[7];

  MessageDescriptor IMessage.Descriptor => Descriptor;

  /// <summary>
  /// The period comes from Year alone and Month plays no part. For Year 2024, From is 1 January
  /// 2024. Assigning a date keeps only its year, and null leaves Year unchanged.
  /// </summary>
  public LocalDate                       From
  {
    get => new LocalDate(Year, 1,  1);
    set => Year = value?.Year ?? Year;
  }

  public LocalDate                       To
  {
    // DayEndDate stretches 31 December of Year to the end of that day, so the period covers the
    // whole last day.
    get =>  new LocalDate(Year, 12,  31).DayEndDate();
    set => Year = value?.Year ?? Year;
  }

  public Uid                             Id
  {
    get => id_;
    set => id_ = value;
  }

  public Uid                             SubjectId
  {
    get => subjectId_;
    set => subjectId_ = value;
  }

  public int                             Month
  {
    get => month_;
    set => month_ = value;
  }

  public int                             Year
  {
    get => year_;
    set => year_ = value;
  }

  public VodamepReportType               Type
  {
    get => type_;
    set => type_ = value;
  }

  public ByteString                      Data
  {
    get => data_;
    // CheckNotNull throws on null, so clearing the payload means assigning ByteString.Empty.
    set => data_ = ProtoPreconditions.CheckNotNull(value, "value");
  }

  public VodamepReportData Clone() => new VodamepReportData(this);

  public override bool Equals(object other) => Equals(other as VodamepReportData);

  /// <summary>
  /// Compares value by value. Uid uses its own Equals, Data compares bytes, and unknown fields must
  /// match as well.
  /// </summary>
  public bool Equals(VodamepReportData other)
  {
    if (other == null) return false;
    if (ReferenceEquals(other, this)) return true;
    if (!Equals(Id, other.Id)) return false;
    if (!Equals(SubjectId, other.SubjectId)) return false;
    if (Month != other.Month) return false;
    if (Year != other.Year) return false;
    if (Type != other.Type) return false;
    if (Data != other.Data) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  /// <summary>
  /// Only non-default fields are XORed in, so two instances that Equals accepts produce the same
  /// hash.
  /// </summary>
  public override int GetHashCode()
  {
    var hash = 1;
    if (id_ != null) hash ^= Id.GetHashCode();
    if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
    if (Month != 0) hash ^= Month.GetHashCode();
    if (Year != 0) hash ^= Year.GetHashCode();
    if (Type != default(VodamepReportType)) hash ^= Type.GetHashCode();
    if (Data.Length != 0) hash ^= Data.GetHashCode();
    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
    return hash;
  }

  public override string ToString() => JsonFormatter.ToDiagnosticString(this);

  public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

  /// <summary>
  /// Fields are written in field-number order. Tags 10, 18 and 50 are length-delimited (wire type
  /// 2), and tags 24, 32 and 40 are varints (wire type 0).
  /// </summary>
  void IBufferMessage.InternalWriteTo(ref WriteContext output)
  {
    if (id_ != null)
    {
      output.WriteRawTag(10);
      output.WriteMessage(Id);
    }
    if (subjectId_ != null)
    {
      output.WriteRawTag(18);
      output.WriteMessage(SubjectId);
    }
    if (Month != 0)
    {
      output.WriteRawTag(24);
      output.WriteInt32(Month);
    }
    if (Year != 0)
    {
      output.WriteRawTag(32);
      output.WriteInt32(Year);
    }
    if (Type != default(VodamepReportType))
    {
      output.WriteRawTag(40);
      output.WriteEnum((int) Type);
    }
    if (Data.Length != 0)
    {
      output.WriteRawTag(50);
      output.WriteBytes(Data);
    }
    _unknownFields?.WriteTo(ref output);
  }

  public int CalculateSize()
  {
    var size = 0;
    // Every tag here is below 128 and so fits in one byte, which is the 1 added before each value
    // size. These checks must match InternalWriteTo exactly or the buffer size will be wrong.
    if (id_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Id);
    if (subjectId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
    if (Month != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Month);
    if (Year != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Year);
    if (Type != default(VodamepReportType)) size += 1 + CodedOutputStream.ComputeEnumSize((int) Type);
    if (Data.Length != 0) size += 1 + CodedOutputStream.ComputeBytesSize(Data);
    if (_unknownFields != null) size += _unknownFields.CalculateSize();
    return size;
  }

  /// <summary>
  /// A scalar is overwritten only when the other value is non-zero. A Uid merges into the existing
  /// instance, and one is created first if it is missing.
  /// </summary>
  public void MergeFrom(VodamepReportData other)
  {
    if (other == null) return;
    if (other.id_ != null)
    {
      if (id_ == null) Id = new Uid();
      Id.MergeFrom(other.Id);
    }
    if (other.subjectId_ != null)
    {
      if (subjectId_ == null) SubjectId = new Uid();
      SubjectId.MergeFrom(other.SubjectId);
    }
    if (other.Month != 0) Month = other.Month;
    if (other.Year != 0) Year = other.Year;
    if (other.Type != default(VodamepReportType)) Type = other.Type;
    if (other.Data.Length != 0) Data = other.Data;
    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

  void IBufferMessage.InternalMergeFrom(ref ParseContext input)
  {
    uint tag;
    while ((tag = input.ReadTag()) != 0)
    {
      // Wire type 4 marks the end of an enclosing group, so reading stops there and control
      // returns to the caller.
      if ((tag & 7) == 4) return;

      switch (tag)
      {
        case 10:
          if (id_ == null) Id = new Uid();
          input.ReadMessage(Id);
          break;
        case 18:
          if (subjectId_ == null) SubjectId = new Uid();
          input.ReadMessage(SubjectId);
          break;
        case 24:
          Month = input.ReadInt32();
          break;
        case 32:
          Year = input.ReadInt32();
          break;
        case 40:
          // Integers with no matching VodamepReportType member are still cast and kept as they
          // are.
          Type = (VodamepReportType) input.ReadEnum();
          break;
        case 50:
          Data = input.ReadBytes();
          break;
        default:
          _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
      }
    }
  }

}
