/*
 * Defines two protocol buffer message classes on Google.Protobuf. The first holds an id, three
 * strings, two dates and an integer; the second holds an id plus a period that is either a single
 * date or a date range. In each class, the setters hold values, InternalWriteTo emits only fields
 * that are present or non-default, and CalculateSize predicts those same bytes. InternalMergeFrom
 * reads tags back through the setters and keeps unrecognised fields in _unknownFields so they are
 * written out again. The copy constructor, Equals, GetHashCode and both MergeFrom overloads walk
 * the same fields, so a field added to one must be added to all of them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
namespace Telbezo.Data.DataObject.Withs {

  /// <summary>任務+プラン項目/Telbezo.Planner.ViewLogics.PlanAssignLogic.PlanAssignData.PlanTaskReferenceに対応</summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DataObjectPlanTaskReference : pb::IMessage<DataObjectPlanTaskReference>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory yields an empty instance, which parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<DataObjectPlanTaskReference> _parser = new pb::MessageParser<DataObjectPlanTaskReference>(() => new DataObjectPlanTaskReference());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DataObjectPlanTaskReference> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 12 in the reflection descriptor's message list; JsonFormatter and other
      // reflection users read the schema for this class from that entry.
      get { return global::Telbezo.Data.DataObject.Withs.WithsReflection.Descriptor.MessageTypes[12]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The interface property forwards to the static descriptor, so instance and static access
      // always agree.
      get { return Descriptor; }
    }

    // stored unknown fields
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DataObjectPlanTaskReference() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DataObjectPlanTaskReference(DataObjectPlanTaskReference other) : this() {
      // Message-typed fields are copied through their own Clone rather than by reference, and a
      // null source field stays null; strings and the int are assigned directly, which is enough
      // because strings are immutable.
      standardTaskId_ = other.standardTaskId_ != null ? other.standardTaskId_.Clone() : null;
      interval_ = other.interval_;
      timing_ = other.timing_;
      from_ = other.from_ != null ? other.from_.Clone() : null;
      to_ = other.to_ != null ? other.to_.Clone() : null;
      keyword_ = other.keyword_;
      span_ = other.span_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DataObjectPlanTaskReference Clone() {
      // Clone goes through the copy constructor, so both share one field-by-field copy path.
      return new DataObjectPlanTaskReference(this);
    }

    /// <summary>標準タスクID</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid StandardTaskId {
      get { return standardTaskId_; }
      set {
        // No null check here, unlike the string setters: null means the field is absent, and that
        // is what the write, size, hash and merge code test for.
        standardTaskId_ = value;
      }
    }
    /// <summary>Field number for the "standardTaskId" field.</summary>
    public const int StandardTaskIdFieldNumber = 1;
    private global::Telbezo.Data.Uid standardTaskId_;

    /// <summary>期間（週平日以外/毎週土日休/2週間ごと/4週間ごと/月〜水/土日/月初日数/週3回）</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Interval {
      get { return interval_; }
      set {
        // CheckNotNull throws on null, keeping the string non-null so the Length checks elsewhere
        // never need a null guard; an empty string counts as not set.
        interval_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Field number for the "interval" field.</summary>
    public const int IntervalFieldNumber = 2;
    /// <summary>
    /// Starts empty, the proto3 default, so a fresh instance writes nothing for this field.
    /// </summary>
    private string interval_ = "";

    /// <summary>タイミング（毎日/月毎/曜日毎/日付毎/重複無し）</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Timing {
      get { return timing_; }
      set {
        timing_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Field number for the "timing" field.</summary>
    public const int TimingFieldNumber = 3;
    private string timing_ = "";

    /// <summary>開始日</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.LocalDate From {
      get { return from_; }
      set {
        from_ = value;
      }
    }
    /// <summary>Field number for the "from" field.</summary>
    public const int FromFieldNumber = 4;
    private global::Telbezo.Data.LocalDate from_;

    /// <summary>終了日</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.LocalDate To {
      get { return to_; }
      set {
        to_ = value;
      }
    }
    /// <summary>Field number for the "to" field.</summary>
    public const int ToFieldNumber = 5;
    private global::Telbezo.Data.LocalDate to_;

    /// <summary>キーワード</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Keyword {
      get { return keyword_; }
      set {
        keyword_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Field number for the "keyword" field.</summary>
    public const int KeywordFieldNumber = 6;
    private string keyword_ = "";

    /// <summary>日数（開始日から連続した日数）</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Span {
      get { return span_; }
      set {
        // Any int is accepted; zero is the default and is neither written nor hashed, while a
        // negative value is written by WriteInt32 as a ten-byte varint.
        span_ = value;
      }
    }
    /// <summary>Field number for the "span" field.</summary>
    public const int SpanFieldNumber = 7;
    private int span_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns an object of another type into null, which the typed overload rejects.
      return Equals(other as DataObjectPlanTaskReference);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DataObjectPlanTaskReference other) {
      // Null is never equal; the same reference is equal without checking any fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Message fields compare through object.Equals, so two nulls match and a null against a set
      // value does not; strings compare with ordinal ==.
      if (!object.Equals(StandardTaskId, other.StandardTaskId)) return false;
      if (Interval != other.Interval) return false;
      if (Timing != other.Timing) return false;
      if (!object.Equals(From, other.From)) return false;
      if (!object.Equals(To, other.To)) return false;
      if (Keyword != other.Keyword) return false;
      if (Span != other.Span) return false;
      // Unknown fields take part in equality, so two instances with identical known fields but
      // different preserved unknown data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only fields that differ from their default, matching Equals: an
      // instance with Span set to 0 and one never given a Span hash alike.
      int hash = 1;
      if (standardTaskId_ != null) hash ^= StandardTaskId.GetHashCode();
      if (Interval.Length != 0) hash ^= Interval.GetHashCode();
      if (Timing.Length != 0) hash ^= Timing.GetHashCode();
      if (from_ != null) hash ^= From.GetHashCode();
      if (to_ != null) hash ^= To.GetHashCode();
      if (Keyword.Length != 0) hash ^= Keyword.GetHashCode();
      if (Span != 0) hash ^= Span.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders JSON through the descriptor for debugging display.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Routes through WriteRawMessage, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each wire tag is the field number shifted left three bits, ORed with the wire type: 10 =
      // (1 << 3) | 2 for length-delimited field 1, and 56 = (7 << 3) | 0 for varint field 7.
      // Fields go out in field-number order.
      if (standardTaskId_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(StandardTaskId);
      }
      if (Interval.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Interval);
      }
      if (Timing.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Timing);
      }
      if (from_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(From);
      }
      if (to_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(To);
      }
      if (Keyword.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(Keyword);
      }
      if (Span != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(Span);
      }
      // Preserved unknown fields go last, so data from fields this class does not know survives a
      // read-then-write round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, using the same presence tests; the
      // added 1 is the tag byte, which fits in one byte because every field number here is below
      // 16.
      int size = 0;
      if (standardTaskId_ != null) {
        // ComputeMessageSize includes the length prefix as well as the nested body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StandardTaskId);
      }
      if (Interval.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Interval);
      }
      if (Timing.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Timing);
      }
      if (from_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(From);
      }
      if (to_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(To);
      }
      if (Keyword.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Keyword);
      }
      if (Span != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Span);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DataObjectPlanTaskReference other) {
      // A null source makes the merge a no-op.
      if (other == null) {
        return;
      }
      // Nested messages merge recursively instead of being replaced; when this side has none, an
      // empty target is created first, so the source's object is never shared.
      if (other.standardTaskId_ != null) {
        if (standardTaskId_ == null) {
          StandardTaskId = new global::Telbezo.Data.Uid();
        }
        StandardTaskId.MergeFrom(other.StandardTaskId);
      }
      // Scalars overwrite only when the source value is non-default, so merging can never clear a
      // field: merging Interval "" over "A" keeps "A", while "B" over "A" gives "B".
      if (other.Interval.Length != 0) {
        Interval = other.Interval;
      }
      if (other.Timing.Length != 0) {
        Timing = other.Timing;
      }
      if (other.from_ != null) {
        if (from_ == null) {
          From = new global::Telbezo.Data.LocalDate();
        }
        From.MergeFrom(other.From);
      }
      if (other.to_ != null) {
        if (to_ == null) {
          To = new global::Telbezo.Data.LocalDate();
        }
        To.MergeFrom(other.To);
      }
      if (other.Keyword.Length != 0) {
        Keyword = other.Keyword;
      }
      if (other.Span != 0) {
        Span = other.Span;
      }
      // Unknown fields from both sides are combined rather than one replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through ReadRawMessage, which drives InternalMergeFrom; reading into an instance
      // that already holds values merges into them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A tag of 0 means the input is exhausted and ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group; returning hands control back to whoever is reading
      // the enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          // Tags not matched below, including a known field number arriving with an unexpected
          // wire type, are kept in _unknownFields instead of being dropped.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Repeated occurrences of a message field merge into the existing instance, as
            // MergeFrom does, rather than replacing it.
            if (standardTaskId_ == null) {
              StandardTaskId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(StandardTaskId);
            break;
          }
          case 18: {
            // For string and int fields, the last occurrence on the wire wins.
            Interval = input.ReadString();
            break;
          }
          case 26: {
            Timing = input.ReadString();
            break;
          }
          case 34: {
            if (from_ == null) {
              From = new global::Telbezo.Data.LocalDate();
            }
            input.ReadMessage(From);
            break;
          }
          case 42: {
            if (to_ == null) {
              To = new global::Telbezo.Data.LocalDate();
            }
            input.ReadMessage(To);
            break;
          }
          case 50: {
            Keyword = input.ReadString();
            break;
          }
          case 56: {
            Span = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>科目連携情報/Telbezo.Planner.ViewLogics.PlanAssignLogic.PlanAssignData.PlanSubjectReferenceに対応</summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DataObjectSubjectFeed : pb::IMessage<DataObjectSubjectFeed>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory yields an empty instance, as in the class above.
    /// </summary>
    private static readonly pb::MessageParser<DataObjectSubjectFeed> _parser = new pb::MessageParser<DataObjectSubjectFeed>(() => new DataObjectSubjectFeed());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DataObjectSubjectFeed> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 13 in the same descriptor's message list.
      get { return global::Telbezo.Data.DataObject.Withs.WithsReflection.Descriptor.MessageTypes[13]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    // stored unknown fields
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DataObjectSubjectFeed() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DataObjectSubjectFeed(DataObjectSubjectFeed other) : this() {
      // Only the branch that matches PeriodCase is cloned; with None, period_ stays null and the
      // case stays None from the field initialisers.
      subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
      switch (other.PeriodCase) {
        case PeriodOneofCase.Date:
          Date = other.Date.Clone();
          break;
        case PeriodOneofCase.Range:
          Range = other.Range.Clone();
          break;
      }

      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DataObjectSubjectFeed Clone() {
      return new DataObjectSubjectFeed(this);
    }

    /// <summary>科目ID（Subject.ID）</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.Uid SubjectId {
      get { return subjectId_; }
      set {
        // No null check: null marks the id as absent, which the write, size, hash and merge code
        // test for.
        subjectId_ = value;
      }
    }
    /// <summary>Field number for the "subjectId" field.</summary>
    public const int SubjectIdFieldNumber = 1;
    private global::Telbezo.Data.Uid subjectId_;

    /// <summary>取込日</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.LocalDate Date {
      // The getter returns null unless the current case is Date, so reading Date while a Range is
      // held gives null rather than a failed cast.
      get { return periodCase_ == PeriodOneofCase.Date ? (global::Telbezo.Data.LocalDate) period_ : null; }
      set {
        // Assigning any value replaces whatever period_ held, so setting Date discards a Range;
        // assigning null clears the period entirely, even when a Range was held.
        period_ = value;
        periodCase_ = value == null ? PeriodOneofCase.None : PeriodOneofCase.Date;
      }
    }
    /// <summary>Field number for the "date" field.</summary>
    public const int DateFieldNumber = 2;

    /// <summary>取込期間</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Data.DateRange Range {
      get { return periodCase_ == PeriodOneofCase.Range ? (global::Telbezo.Data.DateRange) period_ : null; }
      set {
        // Mirrors Date: setting Range discards a held Date, and assigning null resets the case to
        // None.
        period_ = value;
        periodCase_ = value == null ? PeriodOneofCase.None : PeriodOneofCase.Range;
      }
    }
    /// <summary>Field number for the "range" field.</summary>
    public const int RangeFieldNumber = 3;

    /// <summary>
    /// Holds a LocalDate, a DateRange or null; periodCase_ records which, and the setters and
    /// ClearPeriod always update the two together.
    /// </summary>
    private object period_;
    /// <summary>Enum of possible cases for the "period" oneof.</summary>
    public enum PeriodOneofCase {
      None = 0,
      /// <summary>
      /// Enum values equal the field numbers, 2 and 3, with None as 0; GetHashCode XORs in this
      /// numeric value.
      /// </summary>
      Date = 2,
      Range = 3,
    }
    private PeriodOneofCase periodCase_ = PeriodOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PeriodOneofCase PeriodCase {
      get { return periodCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearPeriod() {
      // Resets both the case and the held object, leaving no period set.
      periodCase_ = PeriodOneofCase.None;
      period_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DataObjectSubjectFeed);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DataObjectSubjectFeed other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(SubjectId, other.SubjectId)) return false;
      // Comparing Date and Range separately works because at most one of the two getters returns
      // non-null; the added case check also makes two instances with no period compare equal.
      if (!object.Equals(Date, other.Date)) return false;
      if (!object.Equals(Range, other.Range)) return false;
      if (PeriodCase != other.PeriodCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
      if (periodCase_ == PeriodOneofCase.Date) hash ^= Date.GetHashCode();
      if (periodCase_ == PeriodOneofCase.Range) hash ^= Range.GetHashCode();
      // The case number is XORed in as well, matching the PeriodCase check in Equals; with None it
      // adds 0.
      hash ^= (int) periodCase_;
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
      if (subjectId_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(SubjectId);
      }
      // Only the active branch is written: tag 18 = (2 << 3) | 2 for a Date, tag 26 = (3 << 3) | 2
      // for a Range.
      if (periodCase_ == PeriodOneofCase.Date) {
        output.WriteRawTag(18);
        output.WriteMessage(Date);
      }
      if (periodCase_ == PeriodOneofCase.Range) {
        output.WriteRawTag(26);
        output.WriteMessage(Range);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (subjectId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectId);
      }
      // Uses the same case tests as InternalWriteTo, so the computed size matches the written
      // bytes.
      if (periodCase_ == PeriodOneofCase.Date) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Date);
      }
      if (periodCase_ == PeriodOneofCase.Range) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Range);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DataObjectSubjectFeed other) {
      if (other == null) {
        return;
      }
      if (other.subjectId_ != null) {
        if (subjectId_ == null) {
          SubjectId = new global::Telbezo.Data.Uid();
        }
        SubjectId.MergeFrom(other.SubjectId);
      }
      // When the source holds a different branch from this instance, the getter here returns null,
      // so a fresh object is created and assigning it switches the case, discarding the old
      // branch; with the same branch the two merge.
      switch (other.PeriodCase) {
        case PeriodOneofCase.Date:
          if (Date == null) {
            Date = new global::Telbezo.Data.LocalDate();
          }
          Date.MergeFrom(other.Date);
          break;
        case PeriodOneofCase.Range:
          if (Range == null) {
            Range = new global::Telbezo.Data.DateRange();
          }
          Range.MergeFrom(other.Range);
          break;
      }

      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (subjectId_ == null) {
              SubjectId = new global::Telbezo.Data.Uid();
            }
            input.ReadMessage(SubjectId);
            break;
          }
          case 18: {
            // Reads into a new builder, first copying in the current Date if one is held so
            // repeated occurrences merge. A held Range is not copied, and assigning Date then
            // replaces it, so the last branch seen on the wire wins.
            global::Telbezo.Data.LocalDate subBuilder = new global::Telbezo.Data.LocalDate();
            if (periodCase_ == PeriodOneofCase.Date) {
              subBuilder.MergeFrom(Date);
            }
            input.ReadMessage(subBuilder);
            Date = subBuilder;
            break;
          }
          case 26: {
            // Same pattern for Range: it merges with an existing Range and otherwise replaces
            // whatever Date was held.
            global::Telbezo.Data.DateRange subBuilder = new global::Telbezo.Data.DateRange();
            if (periodCase_ == PeriodOneofCase.Range) {
              subBuilder.MergeFrom(Range);
            }
            input.ReadMessage(subBuilder);
            Range = subBuilder;
            break;
          }
        }
      }
    }

  }

}

#endregion

#endregion Designer generated code
