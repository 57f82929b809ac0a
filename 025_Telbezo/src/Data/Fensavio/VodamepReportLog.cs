/*
 * Groups one subject's yearly log into a protobuf message: Id and SubjectId references, a year,
 * and a repeated list of VodamepReportLogEntry messages. Scalar and Uid fields follow the same
 * rules as the report data message: they are skipped when zero or null and do not overwrite on
 * merge. The entry list is written, sized and read through one shared FieldCodec. Merging appends
 * entries instead of replacing them, so repeated merges or parses into the same instance keep
 * adding entries. The period exposed is the full calendar year held in Year.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

// ReSharper disable once CheckNamespace
namespace Telbezo.Data.Fensavio;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class VodamepReportLog : IDataObject, IWithPeriod, IMessage<VodamepReportLog>, IMessage, IEquatable<VodamepReportLog>, IDeepCloneable<VodamepReportLog>, IBufferMessage
{
  public static DataObjectInfo           DoInfo     = DataObjectInfo.Create(DataObjectType.HkpvReportLog, "HkpvReportLog");

  public const int                       IdFieldNumber        = 1;
  public const int                       SubjectIdFieldNumber = 2;
  public const int                       YearFieldNumber      = 3;
  public const int                       EntriesFieldNumber   = 4;

  private static readonly MessageParser<VodamepReportLog> _parser = new MessageParser<VodamepReportLog>(() => new VodamepReportLog());

  /// <summary>
  /// Carries tag 34 (field 4, length-delimited) and the entry parser. Writing, sizing and reading
  /// all use this codec, so their tag always agrees.
  /// </summary>
  private static readonly FieldCodec<VodamepReportLogEntry> _repeated_entries_codec = FieldCodec.ForMessage(34, VodamepReportLogEntry.Parser);

  private UnknownFieldSet                _unknownFields;
  private Uid                            id_;
  private Uid                            subjectId_;
  private int                            year_;
  /// <summary>
  /// Created empty and readonly, so Entries is never null and callers change the list in place
  /// because it has no setter.
  /// </summary>
  private readonly RepeatedField<VodamepReportLogEntry> entries_ = new RepeatedField<VodamepReportLogEntry>();

  public VodamepReportLog()
  {
  }

  public VodamepReportLog(VodamepReportLog other) : this()
  {
    id_            = other.id_ != null ? other.id_.Clone() : null;
    subjectId_     = other.subjectId_ != null ? other.subjectId_.Clone() : null;
    year_          = other.year_;
    // Copies the list, so adding or removing entries on the clone leaves the original list
    // untouched.
    entries_       = other.entries_.Clone();
    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
  }

  public static MessageParser<VodamepReportLog> Parser => _parser;

  public static MessageDescriptor        Descriptor => FensavioReflection.Descriptor.MessageTypes[5];

  MessageDescriptor IMessage.Descriptor => Descriptor;

  /// <summary>
  /// Only the year matters here. For Year 2023, From is 1 January 2023 and To is the end of 31
  /// December 2023. A null assignment keeps Year unchanged.
  /// </summary>
  public LocalDate                       From
  {
    get => new LocalDate(Year, 1,  1);
    set => Year = value?.Year ?? Year;
  }

  public LocalDate                       To
  {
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

  public int                             Year
  {
    get => year_;
    set => year_ = value;
  }

  public RepeatedField<VodamepReportLogEntry> Entries => entries_;

  public VodamepReportLog Clone() => new VodamepReportLog(this);

  public override bool Equals(object other) => Equals(other as VodamepReportLog);

  public bool Equals(VodamepReportLog other)
  {
    if (other == null) return false;
    if (ReferenceEquals(other, this)) return true;
    if (!Equals(Id, other.Id)) return false;
    if (!Equals(SubjectId, other.SubjectId)) return false;
    if (Year != other.Year) return false;
    // The lists must hold equal entries in the same order.
    if (!entries_.Equals(other.entries_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  public override int GetHashCode()
  {
    var hash = 1;
    if (id_ != null) hash ^= Id.GetHashCode();
    if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
    if (Year != 0) hash ^= Year.GetHashCode();
    // Entries are always hashed, even when the list is empty, unlike the scalar fields that are
    // skipped at zero.
    hash ^= entries_.GetHashCode();
    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
    return hash;
  }

  public override string ToString() => JsonFormatter.ToDiagnosticString(this);

  public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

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
    if (Year != 0)
    {
      output.WriteRawTag(24);
      output.WriteInt32(Year);
    }
    // Writes one tag-34 record per entry, and an empty list writes nothing.
    entries_.WriteTo(ref output, _repeated_entries_codec);
    _unknownFields?.WriteTo(ref output);
  }

  public int CalculateSize()
  {
    var size = 0;
    if (id_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Id);
    if (subjectId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
    if (Year != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Year);
    // The codec counts the tag byte and the length prefix for each entry.
    size += entries_.CalculateSize(_repeated_entries_codec);
    if (_unknownFields != null) size += _unknownFields.CalculateSize();
    return size;
  }

  public void MergeFrom(VodamepReportLog other)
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
    if (other.Year != 0) Year = other.Year;
    // Appends the other list after the existing entries. For example, merging a log with 3 entries
    // into one with 2 leaves 5.
    entries_.Add(other.entries_);
    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

  void IBufferMessage.InternalMergeFrom(ref ParseContext input)
  {
    uint tag;
    while ((tag = input.ReadTag()) != 0)
    {
      // Wire type 4 ends an enclosing group, so reading stops there.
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
          Year = input.ReadInt32();
          break;
        case 34:
          // Each tag-34 record adds one entry, so entries spread through the stream are collected
          // in the order they are read.
          entries_.AddEntriesFrom(ref input, _repeated_entries_codec);
          break;
        default:
          _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
      }
    }
  }

}
