/*
 * A protobuf message for a data-entry report query. It carries an owner id, a date range, a
 * data-entry code, a subject id and a with-comments flag, and it exposes the
 * IQueryMany<DataEntryReportEntry> contract. Serialization runs from WriteTo into InternalWriteTo,
 * and CalculateSize must report the same byte count that InternalWriteTo emits. Parsing runs from
 * the shared Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, which fills nested
 * messages in place and keeps unrecognized fields. Title is hand-written display logic built on
 * the same fields.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Cqrs.LvReports
{
    /// <summary>
    /// The debugger shows the JSON diagnostic text that ToString produces, not the type name.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DataEntryReportQuery : IQueryMany<DataEntryReportEntry>, IMessage<DataEntryReportQuery>, IEquatable<DataEntryReportQuery>, IDeepCloneable<DataEntryReportQuery>, IBufferMessage
    {
        /// <summary>
        /// The parser builds each parsed instance through this factory, starting from an empty
        /// message.
        /// </summary>
        private static readonly MessageParser<DataEntryReportQuery> _parser = new MessageParser<DataEntryReportQuery>(() => new DataEntryReportQuery());

        /// <summary>
        /// Holds fields whose tags this type does not recognize, so they survive a parse-and-write
        /// round trip; it stays null until such a field is read or merged.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Each field-number constant must match the descriptor, because the wire tags used below
        /// are derived from these numbers.
        /// </summary>
        public const int OwnerIdFieldNumber = 1;
        private Uid ownerId_;

        public const int FromFieldNumber = 2;
        private LocalDate from_;

        public const int ToFieldNumber = 3;
        private LocalDate to_;

        public const int DataEntryCodeFieldNumber = 4;
        /// <summary>
        /// Starts as an empty string, and the setter rejects null, so DataEntryCode is never null
        /// and the Length checks below are safe.
        /// </summary>
        private string dataEntryCode_ = "";

        public const int SubjectIdFieldNumber = 5;
        private Uid subjectId_;

        public const int WithCommentsFieldNumber = 6;
        private bool withComments_;

        public string Title
        {
            get
            {
                // The title always starts with this word; at most one label for the code follows,
                // then the date range, all joined by single spaces.
                List<string> parts = ["Auswertung"];

                // Only the three known codes add a label; any other code, including the empty
                // default, goes straight to the date range.
                if (DataEntryCode == DataEntryCodes.Km)
                {
                    parts.Add("Km mit priv. Pkw");
                }
                else if (DataEntryCode == DataEntryCodes.Km2)
                {
                    parts.Add("Km mit priv. Rad");
                }
                else if (DataEntryCode == DataEntryCodes.Span)
                {
                    parts.Add("Zeiten");
                }

                // Both dates use the dd.MM.yyyy pattern and are joined by a hyphen with no spaces,
                // forming the last part of the title.
                parts.Add($"{From.ToDateTimeEx2():dd.MM.yyyy}-{To.ToDateTimeEx2():dd.MM.yyyy}");

                return string.Join(" ", parts);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<DataEntryReportQuery> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            // Depends on this message's position in the generated descriptor's message list, so
            // the index has to change if that order changes.
            get { return LvreportsReflection.Descriptor.MessageTypes[4]; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DataEntryReportQuery()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DataEntryReportQuery(DataEntryReportQuery other) : this()
        {
            // Nested messages are cloned so the copy shares no mutable state with the source;
            // strings and bools are immutable and are assigned directly.
            ownerId_ = other.ownerId_ != null ? other.ownerId_.Clone() : null;
            from_ = other.from_ != null ? other.from_.Clone() : null;
            to_ = other.to_ != null ? other.to_.Clone() : null;
            dataEntryCode_ = other.dataEntryCode_;
            subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
            withComments_ = other.withComments_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DataEntryReportQuery Clone()
        {
            return new DataEntryReportQuery(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Uid OwnerId
        {
            get { return ownerId_; }
            set { ownerId_ = value; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LocalDate From
        {
            get { return from_; }
            set { from_ = value; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LocalDate To
        {
            get { return to_; }
            set { to_ = value; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DataEntryCode
        {
            get { return dataEntryCode_; }
            // Rejects null so the string field keeps its non-null invariant.
            set { dataEntryCode_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Uid SubjectId
        {
            get { return subjectId_; }
            set { subjectId_ = value; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool WithComments
        {
            get { return withComments_; }
            set { withComments_ = value; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // A non-DataEntryReportQuery argument becomes null here, so it compares unequal.
            return Equals(other as DataEntryReportQuery);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DataEntryReportQuery other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Nested messages are compared by value through their own Equals, and two nulls count
            // as equal.
            if (!object.Equals(OwnerId, other.OwnerId)) return false;
            if (!object.Equals(From, other.From)) return false;
            if (!object.Equals(To, other.To)) return false;
            if (DataEntryCode != other.DataEntryCode) return false;
            if (!object.Equals(SubjectId, other.SubjectId)) return false;
            if (WithComments != other.WithComments) return false;
            // Unknown fields take part in equality, so two messages with the same known fields but
            // different unknown data are unequal.
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Fields at their default value add nothing, so messages that Equals treats as equal
            // get the same hash.
            int hash = 1;
            if (ownerId_ != null) hash ^= OwnerId.GetHashCode();
            if (from_ != null) hash ^= From.GetHashCode();
            if (to_ != null) hash ^= To.GetHashCode();
            if (DataEntryCode.Length != 0) hash ^= DataEntryCode.GetHashCode();
            if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
            if (WithComments) hash ^= WithComments.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Produces the JSON diagnostic form, which the DebuggerDisplay attribute also uses.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            // Delegates to the buffer-based InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Fields are written in field-number order, and any field at its default (null, empty
            // or false) is omitted.
            if (ownerId_ != null)
            {
                // Each tag is the field number shifted left by three, ORed with the wire type.
                // Field 1 as length-delimited type 2 gives 8 + 2 = 10.
                output.WriteRawTag(10);
                output.WriteMessage(OwnerId);
            }
            if (from_ != null)
            {
                output.WriteRawTag(18);
                output.WriteMessage(From);
            }
            if (to_ != null)
            {
                output.WriteRawTag(26);
                output.WriteMessage(To);
            }
            if (DataEntryCode.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(DataEntryCode);
            }
            if (subjectId_ != null)
            {
                output.WriteRawTag(42);
                output.WriteMessage(SubjectId);
            }
            if (WithComments)
            {
                // Field 6 with varint wire type 0 gives 6 << 3 = 48.
                output.WriteRawTag(48);
                output.WriteBool(WithComments);
            }
            if (_unknownFields != null)
            {
                // Unknown fields are written after the known ones, as they were read.
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            // Every tag here takes one byte because all field numbers are below 16, which is the
            // reason for each leading 1.
            if (ownerId_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(OwnerId);
            }
            if (from_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(From);
            }
            if (to_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(To);
            }
            if (DataEntryCode.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(DataEntryCode);
            }
            if (subjectId_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
            }
            if (WithComments)
            {
                // A bool field takes one tag byte plus one varint byte.
                size += 1 + 1;
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DataEntryReportQuery other)
        {
            // A null source leaves this message unchanged.
            if (other == null)
            {
                return;
            }
            // Nested messages are merged field by field into the existing instance, which is
            // created first if absent, rather than replaced.
            if (other.ownerId_ != null)
            {
                if (ownerId_ == null)
                {
                    OwnerId = new Uid();
                }
                OwnerId.MergeFrom(other.OwnerId);
            }
            if (other.from_ != null)
            {
                if (from_ == null)
                {
                    From = new LocalDate();
                }
                From.MergeFrom(other.From);
            }
            if (other.to_ != null)
            {
                if (to_ == null)
                {
                    To = new LocalDate();
                }
                To.MergeFrom(other.To);
            }
            // Scalars are copied only when non-default, so a merge can never reset DataEntryCode
            // to empty or WithComments to false.
            if (other.DataEntryCode.Length != 0)
            {
                DataEntryCode = other.DataEntryCode;
            }
            if (other.subjectId_ != null)
            {
                if (subjectId_ == null)
                {
                    SubjectId = new Uid();
                }
                SubjectId.MergeFrom(other.SubjectId);
            }
            if (other.WithComments)
            {
                WithComments = other.WithComments;
            }
            // Unknown fields from both sides are combined.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            // Delegates to InternalMergeFrom through the stream's buffer-based reader.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // A tag of 0 means the input is exhausted and ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group; returning here stops reading this message
                // when it is embedded as a group.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // Unrecognized tags are stored instead of skipped, which keeps them for
                        // round-tripping.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        {
                            // If a message field appears more than once, its data is merged into
                            // the same instance, following protobuf's rule for repeated singular
                            // messages.
                            if (ownerId_ == null)
                            {
                                OwnerId = new Uid();
                            }
                            input.ReadMessage(OwnerId);
                            break;
                        }
                    case 18:
                        {
                            if (from_ == null)
                            {
                                From = new LocalDate();
                            }
                            input.ReadMessage(From);
                            break;
                        }
                    case 26:
                        {
                            if (to_ == null)
                            {
                                To = new LocalDate();
                            }
                            input.ReadMessage(To);
                            break;
                        }
                    case 34:
                        {
                            // A later occurrence of a scalar overwrites the earlier value.
                            DataEntryCode = input.ReadString();
                            break;
                        }
                    case 42:
                        {
                            if (subjectId_ == null)
                            {
                                SubjectId = new Uid();
                            }
                            input.ReadMessage(SubjectId);
                            break;
                        }
                    case 48:
                        {
                            WithComments = input.ReadBool();
                            break;
                        }
                }
            }
        }
    }
}
