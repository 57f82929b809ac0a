#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
namespace Telbezo.Data {
#region Messages
/// <summary>
/// Day,Month,Year,Minutes can be read from the same protocol object
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class LocalDate : global::System.IComparable, global::System.IComparable<LocalDate>, global::Google.Protobuf.ICustomDiagnosticMessage, pb::IMessage<LocalDate>
    , pb::IBufferMessage
{
  internal const int DayBits = 6;
  internal const int MonthBits = 5;
  internal const int YearBits = 15;
  const int DayMonthBits = DayBits + MonthBits;
  const int DayMask = (1 << DayBits) - 1;
  const int MonthMask = ((1 << (MonthBits + DayBits)) - 1) & (~DayMask);
  const int YearMask = ((1 << (DayBits + MonthBits + YearBits)) - 1) & (~(DayMask | MonthMask));
#pragma warning disable 1591
  /// <summary>
  /// A new instance holds 0 in both fields, which reads as 0001-01-01 00:00.
  /// </summary>
  public static LocalDate Empty {
    get { return new LocalDate(); }
  }
  public static LocalDate MinDate {
    get { return new LocalDate(1900, 1, 1, 0, 0); }
  }
  public static LocalDate MaxDate {
    get { return new LocalDate(2077, 12, 31, 23, 59); }
  }
  public static LocalDate Today => new(global::System.DateTime.Today);
  public static LocalDate Yesterday => Today.AddDays(-1);
  public static LocalDate Tomorrow => Today.AddDays(1);
  /// <summary>
  /// MinValue and MaxValue are the same dates as MinDate and MaxDate; Null is a missing date.
  /// </summary>
  public static LocalDate MinValue => MinDate;
  public static LocalDate MaxValue => MaxDate;
  public static LocalDate Null => null;
  /// <summary>
  /// All arithmetic goes through DateTime and back, so seconds and smaller parts of the result are
  /// dropped. A result outside DateTime's range throws.
  /// </summary>
  public LocalDate AddDays(double value) { return new LocalDate(ToDateTime().AddDays(value)); }
  public LocalDate AddMinutes(double value) { return new LocalDate(ToDateTime().AddMinutes(value)); }
  public LocalDate AddHours(double value) { return new LocalDate(ToDateTime().AddHours(value)); }
  public LocalDate AddMonths(int value) { return new LocalDate(ToDateTime().AddMonths(value)); }
  public LocalDate AddYears(int value) { return new LocalDate(ToDateTime().AddYears(value)); }
  public LocalDate Add(global::System.TimeSpan value) { return new LocalDate(ToDateTime().Add(value)); }
  public LocalDate Subtract(global::System.TimeSpan value) { return new LocalDate(ToDateTime().Subtract(value)); }
  public global::System.TimeSpan Subtract(LocalDate value) { return ToDateTime().Subtract(value.ToDateTime()); }

  /// <summary>
  /// Copies only the packed date, so unknown fields are not carried over. Date gives the same
  /// result.
  /// </summary>
  public LocalDate DayStartDate() { return new LocalDate {DateValue = DateValue, TimeValue = 0}; }
  public LocalDate(int year, int month, int day) {
    SetValue(year, month, day, 0);
  }
  public LocalDate(int year, int month, int day, int hour, int minute) {
    SetValue(year, month, day, hour * 60 + minute);
  }
  public LocalDate(int year, int month, int day, int timeValue) {
    SetValue(year, month, day, timeValue);
  }
  public LocalDate(global::System.DateTime date) {
    SetValue(date.Year, date.Month, date.Day, date.Hour * 60 + date.Minute);
  }

  /// <summary>
  /// Year needs no mask because it occupies the highest used bits.
  /// </summary>
  public int Year { get { return (DateValue >> DayMonthBits) + 1; } }
  public int Month { get { return ((DateValue & MonthMask) >> DayBits) + 1; } }
  public int Day { get { return (DateValue & DayMask) + 1; } }
  /// <summary>
  /// TimeValue is minutes since midnight, 0..1439 when set through SetValue. The property setter
  /// does not check it, and Hours of 24 or more makes ToDateTime throw.
  /// </summary>
  public int Hours { get { return TimeValue / 60; } }
  public int Minutes { get { return TimeValue % 60; } }
  public global::System.DayOfWeek DayOfWeek { get { return ToDateTime().DayOfWeek; } }
  public LocalDate Date { get { return new LocalDate {DateValue = DateValue}; } }
  void SetValue(int year, int month, int day, int minutes) {
    if (month < 1 || month > 12) throw new ArgumentOutOfRangeException($"Month {month} is not valid!");
    // Day is only checked against 1..31, not against the month's length, so 30 February is stored,
    // and ToDateTime rejects it when DateTime is constructed.
    if (day < 1 || day > 31) throw new ArgumentOutOfRangeException($"Day {day} is not valid!");
    // Packs year-1 into bits 11 and up, month-1 into bits 6-10 and day-1 into bits 0-5, so plain
    // integer comparison of DateValue orders by year, then month, then day. Example: 2024-03-15
    // gives 2023*2048 + 2*64 + 14 = 4143246.
    DateValue = (year - 1 << DayMonthBits) | (month - 1 << DayBits) | (day - 1);
    if (minutes < 0) throw new ArgumentOutOfRangeException($"Minutes {minutes} is not valid!");
    if (minutes > 23 * 60 + 59) throw new ArgumentOutOfRangeException($"Minutes {minutes} is not valid!");
    TimeValue = minutes;
  }
  public int CompareTo(LocalDate other) {
    int result;
    // A null argument is compared as if both fields were 0, so null ranks equal to Empty, and
    // Empty ranks below any date built through SetValue.
    return (result = DateValue.CompareTo(other?.DateValue ?? 0)) == 0 ? result = TimeValue.CompareTo(other?.TimeValue ?? 0) : result;
  }
  public global::System.DateTime ToDateTime() {
    return new global::System.DateTime(Year, Month, Day, Hours, Minutes, 0);
  }
  public bool IsStartOfDay()
  {
    return (TimeValue == 0);
  }

  public int CompareTo(object obj)
  {
    return CompareTo(obj as LocalDate);
  }

  /// <summary>
  /// Returns the string we want logged to diagnostic logs.
  /// </summary>
  public string ToDiagnosticString()
  {
    // Midnight prints as a date only, for example "2024/03/15". Any other time prints as
    // "2024-03-15T08:30:00Z".
    return TimeValue == 0 ? $"\"{Year:0000}/{Month:00}/{Day:00}\"" : $"\"{Date.Year:0000}-{Date.Month:00}-{Date.Day:00}T{Hours:00}:{Minutes:00}:00Z\"";
  }
  // == != < > >= <= operator support
  public static bool operator ==(LocalDate left, LocalDate right) {
    return Equals(left, right);
  }
  public static bool operator !=(LocalDate left, LocalDate right) {
    return !Equals(left, right);
  }
  public static bool operator >(LocalDate left, LocalDate right) {
    // Returns false when either side is null, so null is neither before nor after any value.
    return left != null && right != null && (left.DateValue > right.DateValue || (left.DateValue == right.DateValue && left.TimeValue > right.TimeValue));
  }
  public static bool operator <(LocalDate left, LocalDate right) {
    return left != null && right != null && (left.DateValue < right.DateValue || (left.DateValue == right.DateValue && left.TimeValue < right.TimeValue));
  }
  /// <summary>
  /// Equality also compares unknown fields, so two values with the same date and time can differ
  /// under &gt;= and &lt;= if one of them carries extra fields.
  /// </summary>
  public static bool operator >=(LocalDate left, LocalDate right) {
    return left == right || left > right;
  }
  public static bool operator <=(LocalDate left, LocalDate right) {
    return left == right || left < right;
  }
  public static global::System.TimeSpan operator -(LocalDate left, LocalDate right) {
    return left.Subtract(right);
  }
  public static LocalDate Min(params LocalDate[] dates) {
    // Starts from MaxDate, so with no non-null argument the result is MaxDate, not null. A null
    // array throws in Where.
    LocalDate minDate = MaxDate;
    foreach (LocalDate date in dates.Where(x => x != null)) if (date < minDate) minDate = date;
    return minDate;
  }
  public static LocalDate Max(params LocalDate[] dates) {
    // Starts from MinDate, so with no non-null argument the result is MinDate, and Empty values
    // never win.
    LocalDate maxDate = MinDate;
    foreach (LocalDate date in dates.Where(x => x != null)) if (date > maxDate) maxDate = date;
    return maxDate;
  }
  public static LocalDate MinMax(LocalDate date, LocalDate min, LocalDate max) {
    // Because < and > are false on null, a null min or max leaves that side unclamped, and a null
    // date comes back as null.
    return date < min ? min : date > max ? max : date;
  }
  public string ToString(string format)
  {
    return ToDateTime().ToString(format);
  }
#pragma warning restore 1591

  private static readonly pb::MessageParser<LocalDate> _parser = new pb::MessageParser<LocalDate>(() => new LocalDate());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<LocalDate> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 follows the order of the type list in DataReflection, where Uid comes first and Name
    // comes last.
    get { return global::Telbezo.Data.DataReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LocalDate() {
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LocalDate(LocalDate other) : this() {
    dateValue_ = other.dateValue_;
    timeValue_ = other.timeValue_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LocalDate Clone() {
    return new LocalDate(this);
  }

  /// <summary>Field number for the "date_value" field.</summary>
  public const int DateValueFieldNumber = 1;
  private int dateValue_;
  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int DateValue {
    get { return dateValue_; }
    set {
      dateValue_ = value;
    }
  }

  /// <summary>Field number for the "time_value" field.</summary>
  public const int TimeValueFieldNumber = 2;
  private int timeValue_;
  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int TimeValue {
    get { return timeValue_; }
    set {
      timeValue_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as LocalDate);
  }
  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(LocalDate other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (DateValue != other.DateValue) return false;
    if (TimeValue != other.TimeValue) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Uses the same fields as Equals, including unknown fields, so equal values hash alike.
    int hash = 1;
    if (DateValue != 0) hash ^= DateValue.GetHashCode();
    if (TimeValue != 0) hash ^= TimeValue.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // JsonFormatter.ToDiagnosticString uses the ICustomDiagnosticMessage form above. The debugger
    // display shows the same text.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // A zero field is not written, so Empty serializes to no bytes and reads back as Empty. Tag 8
    // is field 1 and tag 16 is field 2, both varint.
    if (DateValue != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(DateValue);
    }
    if (TimeValue != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(TimeValue);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (DateValue != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(DateValue);
    }
    if (TimeValue != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(TimeValue);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(LocalDate other) {
    if (other == null) {
      return;
    }
    // Zero fields in the source never overwrite, so merging a value whose time is midnight keeps
    // this instance's time.
    if (other.DateValue != 0) {
      DateValue = other.DateValue;
    }
    if (other.TimeValue != 0) {
      TimeValue = other.TimeValue;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCode()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group, so this message ends there and returns to its caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          DateValue = input.ReadInt32();
          break;
        }
        case 16: {
          TimeValue = input.ReadInt32();
          break;
        }
      }
    }
  }
}
#endregion

#if FIRST_COMMIT_DESCRIPTOR // repeat: the build generates DataReflection from protos/data/data.proto
public static class DataReflection {
  #region Descriptor
  /// <summary>File descriptor for Data/data.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;

  static DataReflection() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "Cg9EYXRhL2RhdGEucHJvdG8SDVRyYW5zZG9rLkRhdGEiEQoDVWlkEgoKAmlk",
          "GAEgASgMIjMKCUxvY2FsRGF0ZRISCgpkYXRlX3ZhbHVlGAEgASgFEhIKCnRp",
          "bWVfdmFsdWUYAiABKAUieQoETmFtZRIeCgJpZBgBIAEoCzISLlRyYW5zZG9r",
          "LkRhdGEuVWlkEiYKCnN1YmplY3RfaWQYAiABKAsyEi5UcmFuc2Rvay5EYXRh",
          "LlVpZBINCgVuYW1lMRgDIAEoCRINCgVuYW1lMhgEIAEoCRILCgNzc24YBSAB",
          "KAlCEKoCDVRyYW5zZG9rLkRhdGFiBnByb3RvMw=="));
    // The GeneratedClrTypeInfo entries must follow the message order in the descriptor, because
    // each type's Descriptor looks itself up by index.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Uid), global::Telbezo.Data.Uid.Parser, new[]{ "Id" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.LocalDate), global::Telbezo.Data.LocalDate.Parser, new[]{ "DateValue", "TimeValue" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Name), global::Telbezo.Data.Name.Parser, new[]{ "Id", "SubjectId", "Name1", "Name2", "Ssn" }, null, null, null, null)
        }));
  }
  #endregion
}
#endif
}
#endregion
