/*
 * Holds one resolved plan task as a protocol-buffer message: its identity, subject, the definition
 * it was built from, its interval and timing strings, and the date window it applies to. Two
 * constructors build it, either from a definition or from an existing task plus a group entry.
 * Both end in CropTime, which narrows the window to a requested range and keeps day-based series
 * on their own dates. Serialization, size, merge, equality and hashing all use the same ten
 * fields, so a field added to one of them must be added to all.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.DataObject.Versionable;

namespace Telbezo.Data.Care.Signing
{
	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class PTask : IPlanTaskDefinition, IMessage<PTask>, IMessage, IEquatable<PTask>, IDeepCloneable<PTask>, IBufferMessage
	{
		/// <summary>
		/// Matches names that contain either of the two "Beratung" alternatives, each with its
		/// number in parentheses, anywhere in the string and in any letter case.
		/// </summary>
		private static readonly Regex beratungsTaskPattern = new("Beratung (pers\u00F6nlich \\(31\\)|telefonisch \\(33\\))", RegexOptions.IgnoreCase);

		private static readonly MessageParser<PTask> _parser = new(() => new PTask());

		/// <summary>
		/// Each tag in InternalWriteTo and InternalMergeFrom is the field number times 8 plus the
		/// wire type. For example, field 4 as a length-delimited message is 4*8+2 = 34.
		/// </summary>
		public const int IdFieldNumber = 1;
		public const int SubjectIdFieldNumber = 2;
		public const int IntervalGroupSaltFieldNumber = 3;
		public const int FromFieldNumber = 4;
		public const int ToFieldNumber = 5;
		public const int IntervalFieldNumber = 6;
		public const int TimingFieldNumber = 7;
		public const int PostponedFromIdFieldNumber = 8;
		public const int DefinitionFieldNumber = 9;
		public const int MonitorDateFieldNumber = 10;

		/// <summary>
		/// Holds fields the parser did not recognise, so they are written back unchanged and take
		/// part in equality and hashing.
		/// </summary>
		private UnknownFieldSet _unknownFields;
		private Uid id_;
		private Uid subjectId_;
		/// <summary>
		/// Tells apart the tasks split from one task Id for different group segments. Zero means
		/// not split and is not serialized.
		/// </summary>
		private int intervalGroupSalt_;
		private LocalDate from_;
		private LocalDate to_;
		/// <summary>
		/// Starts empty rather than null because the setters reject null, and the size, hash and
		/// write code read Length.
		/// </summary>
		private string interval_ = "";
		private string timing_ = "";
		private Uid postponedFromId_;
		private PlanTaskDefinition definition_;
		private LocalDate monitorDate_;

		public PTask()
		{
		}

		/// <summary>
		/// Makes a deep copy. Every nested message is cloned, so changing the copy's ids or dates
		/// does not reach the source. Strings are shared because they are immutable.
		/// </summary>
		public PTask(PTask other) : this()
		{
			id_ = other.id_ != null ? other.id_.Clone() : null;
			subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
			intervalGroupSalt_ = other.intervalGroupSalt_;
			from_ = other.from_ != null ? other.from_.Clone() : null;
			to_ = other.to_ != null ? other.to_.Clone() : null;
			interval_ = other.interval_;
			timing_ = other.timing_;
			postponedFromId_ = other.postponedFromId_ != null ? other.postponedFromId_.Clone() : null;
			definition_ = other.definition_ != null ? other.definition_.Clone() : null;
			monitorDate_ = other.monitorDate_ != null ? other.monitorDate_.Clone() : null;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		/// <summary>
		/// Takes interval and timing from the definition. A missing start becomes MinDate and a
		/// missing end becomes MaxDate. A given end is moved to the end of its day, so an end on
		/// day 5 covers all of day 5. The window is then cropped to the optional crop bounds.
		/// </summary>
		public PTask(Uid id, Uid subjectId, PlanTaskDefinition def, LocalDate from, LocalDate to, LocalDate cropFrom = null, LocalDate cropTo = null)
		{
			Id = id;
			SubjectId = subjectId;
			Definition = def;
			Interval = def.Interval;
			Timing = def.Timing;
			PostponedFromId = null;

			From = from ?? LocalDate.MinDate;
			To = to?.DayEndDate() ?? LocalDate.MaxDate;
			CropTime(cropFrom, cropTo);
		}

		/// <summary>
		/// Builds one segment of a group-like task. Identity and definition come from planTask,
		/// while interval and timing come from the group entry. Group dates win over the task's own
		/// dates when they are set. A null crop bound falls back to the window just set, so that
		/// side is not narrowed.
		/// </summary>
		public PTask(PTask planTask, PlanTasksGroupsEntry group, LocalDate from, LocalDate to, int intervalGroupSalt)
		{
			Id = planTask.Id;
			IntervalGroupSalt = intervalGroupSalt;
			SubjectId = planTask.SubjectId;
			Definition = planTask.Definition;

			Interval = group.Interval;
			Timing = group.Timing;
			PostponedFromId = null;

			From = group.From ?? planTask.From;
			To = group.To ?? planTask.To;
			CropTime(from ?? From, to ?? To);
		}

		public static MessageParser<PTask> Parser => _parser;

		/// <summary>
		/// This is the second message type in the signing descriptor.
		/// </summary>
		public static MessageDescriptor Descriptor => SigningReflection.Descriptor.MessageTypes[1];

		MessageDescriptor IMessage.Descriptor => Descriptor;

		public Uid Id
		{
			get { return id_; }
			set { id_ = value; }
		}

		public Uid SubjectId
		{
			get { return subjectId_; }
			set { subjectId_ = value; }
		}

		public int IntervalGroupSalt
		{
			get { return intervalGroupSalt_; }
			set { intervalGroupSalt_ = value; }
		}

		public LocalDate From
		{
			get { return from_; }
			set { from_ = value; }
		}

		public LocalDate To
		{
			get { return to_; }
			set { to_ = value; }
		}

		public string Interval
		{
			get { return interval_; }
			// Setting null throws ArgumentNullException, so use an empty string for no interval.
			set { interval_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public string Timing
		{
			get { return timing_; }
			set { timing_ = ProtoPreconditions.CheckNotNull(value, "value"); }
		}

		public Uid PostponedFromId
		{
			get { return postponedFromId_; }
			set { postponedFromId_ = value; }
		}

		public PlanTaskDefinition Definition
		{
			get { return definition_; }
			set { definition_ = value; }
		}

		public LocalDate MonitorDate
		{
			get { return monitorDate_; }
			set { monitorDate_ = value; }
		}

		/// <summary>
		/// Builds a new incrementor on every read. An empty Interval gives None without logging. A
		/// string the helper cannot turn into an incrementor logs a warning and also gives None.
		/// </summary>
		public IntervalType IntervalType
		{
			get
			{
				IIntervalIncrementor result = null;
				if (!string.IsNullOrEmpty(Interval))
				{
					result = IntervalIncrementorHelper.Create(Interval, From, To);
					if (result == null)
					{
						this.Log().Warn("IntervalType invalid: " + Interval);
					}
				}
				return result?.IntervalType ?? IntervalType.None;
			}
		}

		/// <summary>
		/// ScheduleForPlanTaskExtensions checks this flag for intra-day series.
		/// </summary>
		public bool IsPostponed => !PostponedFromId.IsNullOrEmpty();

		/// <summary>
		/// These interface members forward to Definition. Without a definition they give null,
		/// empty text and zero. DataCollection gives a new empty map on every read, so entries
		/// added to it are not kept.
		/// </summary>
		Uid IPlanTaskDefinition.StandardTaskId => Definition?.StandardTaskId;
		string IPlanTaskDefinition.Keyword => Definition?.Keyword ?? string.Empty;
		string IPlanTaskDefinition.Note => Definition?.Note ?? string.Empty;
		IDictionary<string, string> IPlanTaskDefinition.DataCollection => Definition?.DataCollection ?? new Google.Protobuf.Collections.MapField<string, string>();
		int IPlanTaskDefinition.Sort => Definition?.Sort ?? 0;

		public IIntervalIncrementor GetIncrementor()
		{
			return IntervalIncrementorHelper.Create(Interval, From, To);
		}

		/// <summary>
		/// Inclusive overlap test that is false only when the task starts after to or ends before
		/// from. Example: a task on days 3 to 5 against a window of days 5 to 9 overlaps, because
		/// neither bound fails.
		/// </summary>
		public bool IsWithin(LocalDate from, LocalDate to)
		{
			return !(From > to)
				&& !(To < from);
		}

		/// <summary>
		/// Bounds inside the sentinels are normalised first: from to the start of its day, to to
		/// the end of its day. The end is only ever pulled in and never pushed out.
		/// </summary>
		private void CropTime(LocalDate from, LocalDate to)
		{
			if (from > LocalDate.MinDate) from = from.Date;
			if (to < LocalDate.MaxDate) to = to.DayEndDate();
			if (To > to) To = to;
			// The start moves forward in one of two ways. A day-based series that is not
			// group-like takes the first date its incrementor yields from the crop start on, and
			// that incrementor is built from the uncropped window. Every other case takes the crop
			// start directly.
			if (From < from)
			{
				IIntervalIncrementor incrementor = GetIncrementor();
				if (incrementor != null
					&& incrementor.IntervalType == IntervalType.DayBased && incrementor is not IntervalIncrementorLikeGroup)
				{
					LocalDate? minFrom = incrementor.GetDates(from, To).FirstOrDefault();
					From = minFrom ?? From;
					// If no date was found, or it is still before the crop start, From becomes the
					// crop end. The window then no longer runs forward, and ResolvePTasks drops it
					// through its From < To check.
					if (From < from)
					{
						From = to;
					}
				}
				else
				{
					From = from;
				}
			}
		}

		public static bool IsBeratungsTask(string name)
		{
			return !string.IsNullOrEmpty(name) && beratungsTaskPattern.IsMatch(name);
		}

		public PTask Clone()
		{
			return new PTask(this);
		}

		public override bool Equals(object other)
		{
			return Equals(other as PTask);
		}

		/// <summary>
		/// Compares field by field in field-number order, including unknown fields. String fields
		/// use ordinal equality.
		/// </summary>
		public bool Equals(PTask other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(other, this)) return true;
			if (!object.Equals(Id, other.Id)) return false;
			if (!object.Equals(SubjectId, other.SubjectId)) return false;
			if (IntervalGroupSalt != other.IntervalGroupSalt) return false;
			if (!object.Equals(From, other.From)) return false;
			if (!object.Equals(To, other.To)) return false;
			if (Interval != other.Interval) return false;
			if (Timing != other.Timing) return false;
			if (!object.Equals(PostponedFromId, other.PostponedFromId)) return false;
			if (!object.Equals(Definition, other.Definition)) return false;
			if (!object.Equals(MonitorDate, other.MonitorDate)) return false;
			return object.Equals(_unknownFields, other._unknownFields);
		}

		/// <summary>
		/// XORs the hash of each non-default field onto 1. It skips the same defaults the writer
		/// skips, so messages that Equals treats as equal get equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 1;
			if (id_ != null) hash ^= Id.GetHashCode();
			if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
			if (IntervalGroupSalt != 0) hash ^= IntervalGroupSalt.GetHashCode();
			if (from_ != null) hash ^= From.GetHashCode();
			if (to_ != null) hash ^= To.GetHashCode();
			if (Interval.Length != 0) hash ^= Interval.GetHashCode();
			if (Timing.Length != 0) hash ^= Timing.GetHashCode();
			if (postponedFromId_ != null) hash ^= PostponedFromId.GetHashCode();
			if (definition_ != null) hash ^= Definition.GetHashCode();
			if (monitorDate_ != null) hash ^= MonitorDate.GetHashCode();
			if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
			return hash;
		}

		public override string ToString()
		{
			return JsonFormatter.ToDiagnosticString(this);
		}

		public void WriteTo(CodedOutputStream output)
		{
			output.WriteRawMessage(this);
		}

		/// <summary>
		/// Writes only non-default fields, in field-number order, each behind its tag, with unknown
		/// fields last. Messages get a length prefix, and the salt is written as a varint under tag
		/// 24 = 3*8+0.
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
			if (IntervalGroupSalt != 0)
			{
				output.WriteRawTag(24);
				output.WriteInt32(IntervalGroupSalt);
			}
			if (from_ != null)
			{
				output.WriteRawTag(34);
				output.WriteMessage(From);
			}
			if (to_ != null)
			{
				output.WriteRawTag(42);
				output.WriteMessage(To);
			}
			if (Interval.Length != 0)
			{
				output.WriteRawTag(50);
				output.WriteString(Interval);
			}
			if (Timing.Length != 0)
			{
				output.WriteRawTag(58);
				output.WriteString(Timing);
			}
			if (postponedFromId_ != null)
			{
				output.WriteRawTag(66);
				output.WriteMessage(PostponedFromId);
			}
			if (definition_ != null)
			{
				output.WriteRawTag(74);
				output.WriteMessage(Definition);
			}
			if (monitorDate_ != null)
			{
				output.WriteRawTag(82);
				output.WriteMessage(MonitorDate);
			}
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		/// <summary>
		/// Must stay in step with InternalWriteTo. Every field number is below 16, so each tag
		/// takes one byte, hence the 1 + for each field.
		/// </summary>
		public int CalculateSize()
		{
			int size = 0;
			if (id_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Id);
			if (subjectId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
			if (IntervalGroupSalt != 0) size += 1 + CodedOutputStream.ComputeInt32Size(IntervalGroupSalt);
			if (from_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(From);
			if (to_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(To);
			if (Interval.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Interval);
			if (Timing.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Timing);
			if (postponedFromId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(PostponedFromId);
			if (definition_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Definition);
			if (monitorDate_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(MonitorDate);
			if (_unknownFields != null) size += _unknownFields.CalculateSize();
			return size;
		}

		/// <summary>
		/// Nested messages present in other are merged into this task's own, and are created when
		/// missing. The salt and the strings are taken only when other's values are non-default, so
		/// a zero or empty value in other never clears this task. A null other is ignored.
		/// </summary>
		public void MergeFrom(PTask other)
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
			if (other.IntervalGroupSalt != 0)
			{
				IntervalGroupSalt = other.IntervalGroupSalt;
			}
			if (other.from_ != null)
			{
				if (from_ == null) From = new LocalDate();
				From.MergeFrom(other.From);
			}
			if (other.to_ != null)
			{
				if (to_ == null) To = new LocalDate();
				To.MergeFrom(other.To);
			}
			if (other.Interval.Length != 0)
			{
				Interval = other.Interval;
			}
			if (other.Timing.Length != 0)
			{
				Timing = other.Timing;
			}
			if (other.postponedFromId_ != null)
			{
				if (postponedFromId_ == null) PostponedFromId = new Uid();
				PostponedFromId.MergeFrom(other.PostponedFromId);
			}
			if (other.definition_ != null)
			{
				if (definition_ == null) Definition = new PlanTaskDefinition();
				Definition.MergeFrom(other.Definition);
			}
			if (other.monitorDate_ != null)
			{
				if (monitorDate_ == null) MonitorDate = new LocalDate();
				MonitorDate.MergeFrom(other.MonitorDate);
			}
			_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		public void MergeFrom(CodedInputStream input)
		{
			input.ReadRawMessage(this);
		}

		/// <summary>
		/// Reads tags until end of input (tag 0) or an end-group tag (wire type 4). A repeated
		/// message field merges into the existing object, and a repeated scalar keeps the last
		/// value. Unlisted tags go into _unknownFields.
		/// </summary>
		void IBufferMessage.InternalMergeFrom(ref ParseContext input)
		{
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				if ((tag & 7) == 4)
				{
					return;
				}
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
						IntervalGroupSalt = input.ReadInt32();
						break;
					case 34:
						if (from_ == null) From = new LocalDate();
						input.ReadMessage(From);
						break;
					case 42:
						if (to_ == null) To = new LocalDate();
						input.ReadMessage(To);
						break;
					case 50:
						Interval = input.ReadString();
						break;
					case 58:
						Timing = input.ReadString();
						break;
					case 66:
						if (postponedFromId_ == null) PostponedFromId = new Uid();
						input.ReadMessage(PostponedFromId);
						break;
					case 74:
						if (definition_ == null) Definition = new PlanTaskDefinition();
						input.ReadMessage(Definition);
						break;
					case 82:
						if (monitorDate_ == null) MonitorDate = new LocalDate();
						input.ReadMessage(MonitorDate);
						break;
					default:
						_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
				}
			}
		}
	}

	public static class PTaskExtensions
	{
		/// <summary>
		/// Builds the incrementor the same way GetIncrementor does, exposed as an extension method.
		/// </summary>
		public static IIntervalIncrementor CreateIntervalIncrementor(this PTask planTask)
		{
			return IntervalIncrementorHelper.Create(planTask.Interval, planTask.From, planTask.To);
		}
	}
}
