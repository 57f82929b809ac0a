using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Telbezo.Data.Cqrs;

namespace Telbezo.Data.Cqrs.Engagements
{

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class MoveSubjectEngagementCommand : ICmd, IMessage<MoveSubjectEngagementCommand>, IBufferMessage {
        private static readonly MessageParser<MoveSubjectEngagementCommand> _parser = new MessageParser<MoveSubjectEngagementCommand>(() => new MoveSubjectEngagementCommand());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<MoveSubjectEngagementCommand> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
            get { return EngagementsReflection.Descriptor.MessageTypes[14]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MoveSubjectEngagementCommand() {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MoveSubjectEngagementCommand(MoveSubjectEngagementCommand other) : this() {
            sort_ = other.sort_;
            id_ = other.id_;
            subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
            engagedAtSubjectId_ = other.engagedAtSubjectId_ != null ? other.engagedAtSubjectId_.Clone() : null;
            date_ = other.date_ != null ? other.date_.Clone() : null;
            contextId_ = other.contextId_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MoveSubjectEngagementCommand Clone() {
            return new MoveSubjectEngagementCommand(this);
        }

        public const int SortFieldNumber = 1;
        private int sort_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int Sort {
            get { return sort_; }
            set { sort_ = value; }
        }

        public const int IdFieldNumber = 2;
        private int id_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int Id {
            get { return id_; }
            set { id_ = value; }
        }

        public const int SubjectIdFieldNumber = 3;
        private Uid subjectId_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Uid SubjectId {
            get { return subjectId_; }
            set { subjectId_ = value; }
        }

        public const int EngagedAtSubjectIdFieldNumber = 4;
        private Uid engagedAtSubjectId_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Uid EngagedAtSubjectId {
            get { return engagedAtSubjectId_; }
            set { engagedAtSubjectId_ = value; }
        }

        public const int DateFieldNumber = 5;
        private LocalDate date_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public LocalDate Date {
            get { return date_; }
            set { date_ = value; }
        }

        public const int ContextIdFieldNumber = 6;
        private int contextId_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int ContextId {
            get { return contextId_; }
            set { contextId_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as MoveSubjectEngagementCommand);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(MoveSubjectEngagementCommand other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (Sort != other.Sort) return false;
            if (Id != other.Id) return false;
            if (!object.Equals(SubjectId, other.SubjectId)) return false;
            if (!object.Equals(EngagedAtSubjectId, other.EngagedAtSubjectId)) return false;
            if (!object.Equals(Date, other.Date)) return false;
            if (ContextId != other.ContextId) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (Sort != 0) hash ^= Sort.GetHashCode();
            if (Id != 0) hash ^= Id.GetHashCode();
            if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
            if (engagedAtSubjectId_ != null) hash ^= EngagedAtSubjectId.GetHashCode();
            if (date_ != null) hash ^= Date.GetHashCode();
            if (ContextId != 0) hash ^= ContextId.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
            if (Sort != 0) {
                output.WriteRawTag(8);
                output.WriteInt32(Sort);
            }
            if (Id != 0) {
                output.WriteRawTag(16);
                output.WriteInt32(Id);
            }
            if (subjectId_ != null) {
                output.WriteRawTag(26);
                output.WriteMessage(SubjectId);
            }
            if (engagedAtSubjectId_ != null) {
                output.WriteRawTag(34);
                output.WriteMessage(EngagedAtSubjectId);
            }
            if (date_ != null) {
                output.WriteRawTag(42);
                output.WriteMessage(Date);
            }
            if (ContextId != 0) {
                output.WriteRawTag(48);
                output.WriteInt32(ContextId);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (Sort != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(Sort);
            }
            if (Id != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(Id);
            }
            if (subjectId_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
            }
            if (engagedAtSubjectId_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(EngagedAtSubjectId);
            }
            if (date_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(Date);
            }
            if (ContextId != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(ContextId);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(MoveSubjectEngagementCommand other) {
            if (other == null) {
                return;
            }
            if (other.Sort != 0) {
                Sort = other.Sort;
            }
            if (other.Id != 0) {
                Id = other.Id;
            }
            if (other.subjectId_ != null) {
                if (subjectId_ == null) {
                    SubjectId = new Uid();
                }
                SubjectId.MergeFrom(other.SubjectId);
            }
            if (other.engagedAtSubjectId_ != null) {
                if (engagedAtSubjectId_ == null) {
                    EngagedAtSubjectId = new Uid();
                }
                EngagedAtSubjectId.MergeFrom(other.EngagedAtSubjectId);
            }
            if (other.date_ != null) {
                if (date_ == null) {
                    Date = new LocalDate();
                }
                Date.MergeFrom(other.Date);
            }
            if (other.ContextId != 0) {
                ContextId = other.ContextId;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                    return;
                }
                switch (tag) {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                        Sort = input.ReadInt32();
                        break;
                    }
                    case 16: {
                        Id = input.ReadInt32();
                        break;
                    }
                    case 26: {
                        if (subjectId_ == null) {
                            SubjectId = new Uid();
                        }
                        input.ReadMessage(SubjectId);
                        break;
                    }
                    case 34: {
                        if (engagedAtSubjectId_ == null) {
                            EngagedAtSubjectId = new Uid();
                        }
                        input.ReadMessage(EngagedAtSubjectId);
                        break;
                    }
                    case 42: {
                        if (date_ == null) {
                            Date = new LocalDate();
                        }
                        input.ReadMessage(Date);
                        break;
                    }
                    case 48: {
                        ContextId = input.ReadInt32();
                        break;
                    }
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class SetSubjectEngagementCommand : ICmd, IMessage<SetSubjectEngagementCommand>, IBufferMessage {
        private static readonly MessageParser<SetSubjectEngagementCommand> _parser = new MessageParser<SetSubjectEngagementCommand>(() => new SetSubjectEngagementCommand());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<SetSubjectEngagementCommand> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
            get { return EngagementsReflection.Descriptor.MessageTypes[0]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SetSubjectEngagementCommand() {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SetSubjectEngagementCommand(SetSubjectEngagementCommand other) : this() {
            subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
            engagedAtSubjectId_ = other.engagedAtSubjectId_ != null ? other.engagedAtSubjectId_.Clone() : null;
            date_ = other.date_ != null ? other.date_.Clone() : null;
            contextId_ = other.contextId_;
            remove_ = other.remove_;
            sort_ = other.sort_;
            note_ = other.note_;
            timing_ = other.timing_;
            span_ = other.span_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SetSubjectEngagementCommand Clone() {
            return new SetSubjectEngagementCommand(this);
        }

        public const int SubjectIdFieldNumber = 1;
        private Uid subjectId_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Uid SubjectId {
            get { return subjectId_; }
            set { subjectId_ = value; }
        }

        public const int EngagedAtSubjectIdFieldNumber = 2;
        private Uid engagedAtSubjectId_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Uid EngagedAtSubjectId {
            get { return engagedAtSubjectId_; }
            set { engagedAtSubjectId_ = value; }
        }

        public const int DateFieldNumber = 3;
        private LocalDate date_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public LocalDate Date {
            get { return date_; }
            set { date_ = value; }
        }

        public const int ContextIdFieldNumber = 4;
        private int contextId_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int ContextId {
            get { return contextId_; }
            set { contextId_ = value; }
        }

        public const int RemoveFieldNumber = 5;
        private bool remove_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Remove {
            get { return remove_; }
            set { remove_ = value; }
        }

        public const int SortFieldNumber = 6;
        private int sort_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int Sort {
            get { return sort_; }
            set { sort_ = value; }
        }

        public const int NoteFieldNumber = 7;
        private string note_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Note {
            get { return note_; }
            set { note_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int TimingFieldNumber = 8;
        private string timing_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Timing {
            get { return timing_; }
            set { timing_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int SpanFieldNumber = 9;
        private int span_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int Span {
            get { return span_; }
            set { span_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as SetSubjectEngagementCommand);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(SetSubjectEngagementCommand other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (!object.Equals(SubjectId, other.SubjectId)) return false;
            if (!object.Equals(EngagedAtSubjectId, other.EngagedAtSubjectId)) return false;
            if (!object.Equals(Date, other.Date)) return false;
            if (ContextId != other.ContextId) return false;
            if (Remove != other.Remove) return false;
            if (Sort != other.Sort) return false;
            if (Note != other.Note) return false;
            if (Timing != other.Timing) return false;
            if (Span != other.Span) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
            if (engagedAtSubjectId_ != null) hash ^= EngagedAtSubjectId.GetHashCode();
            if (date_ != null) hash ^= Date.GetHashCode();
            if (ContextId != 0) hash ^= ContextId.GetHashCode();
            if (Remove != false) hash ^= Remove.GetHashCode();
            if (Sort != 0) hash ^= Sort.GetHashCode();
            if (Note.Length != 0) hash ^= Note.GetHashCode();
            if (Timing.Length != 0) hash ^= Timing.GetHashCode();
            if (Span != 0) hash ^= Span.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
            if (subjectId_ != null) {
                output.WriteRawTag(10);
                output.WriteMessage(SubjectId);
            }
            if (engagedAtSubjectId_ != null) {
                output.WriteRawTag(18);
                output.WriteMessage(EngagedAtSubjectId);
            }
            if (date_ != null) {
                output.WriteRawTag(26);
                output.WriteMessage(Date);
            }
            if (ContextId != 0) {
                output.WriteRawTag(32);
                output.WriteInt32(ContextId);
            }
            if (Remove != false) {
                output.WriteRawTag(40);
                output.WriteBool(Remove);
            }
            if (Sort != 0) {
                output.WriteRawTag(48);
                output.WriteInt32(Sort);
            }
            if (Note.Length != 0) {
                output.WriteRawTag(58);
                output.WriteString(Note);
            }
            if (Timing.Length != 0) {
                output.WriteRawTag(66);
                output.WriteString(Timing);
            }
            if (Span != 0) {
                output.WriteRawTag(72);
                output.WriteInt32(Span);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (subjectId_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
            }
            if (engagedAtSubjectId_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(EngagedAtSubjectId);
            }
            if (date_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(Date);
            }
            if (ContextId != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(ContextId);
            }
            if (Remove != false) {
                size += 1 + 1;
            }
            if (Sort != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(Sort);
            }
            if (Note.Length != 0) {
                size += 1 + CodedOutputStream.ComputeStringSize(Note);
            }
            if (Timing.Length != 0) {
                size += 1 + CodedOutputStream.ComputeStringSize(Timing);
            }
            if (Span != 0) {
                size += 1 + CodedOutputStream.ComputeInt32Size(Span);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(SetSubjectEngagementCommand other) {
            if (other == null) {
                return;
            }
            if (other.subjectId_ != null) {
                if (subjectId_ == null) {
                    SubjectId = new Uid();
                }
                SubjectId.MergeFrom(other.SubjectId);
            }
            if (other.engagedAtSubjectId_ != null) {
                if (engagedAtSubjectId_ == null) {
                    EngagedAtSubjectId = new Uid();
                }
                EngagedAtSubjectId.MergeFrom(other.EngagedAtSubjectId);
            }
            if (other.date_ != null) {
                if (date_ == null) {
                    Date = new LocalDate();
                }
                Date.MergeFrom(other.Date);
            }
            if (other.ContextId != 0) {
                ContextId = other.ContextId;
            }
            if (other.Remove != false) {
                Remove = other.Remove;
            }
            if (other.Sort != 0) {
                Sort = other.Sort;
            }
            if (other.Note.Length != 0) {
                Note = other.Note;
            }
            if (other.Timing.Length != 0) {
                Timing = other.Timing;
            }
            if (other.Span != 0) {
                Span = other.Span;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                    return;
                }
                switch (tag) {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        if (subjectId_ == null) {
                            SubjectId = new Uid();
                        }
                        input.ReadMessage(SubjectId);
                        break;
                    }
                    case 18: {
                        if (engagedAtSubjectId_ == null) {
                            EngagedAtSubjectId = new Uid();
                        }
                        input.ReadMessage(EngagedAtSubjectId);
                        break;
                    }
                    case 26: {
                        if (date_ == null) {
                            Date = new LocalDate();
                        }
                        input.ReadMessage(Date);
                        break;
                    }
                    case 32: {
                        ContextId = input.ReadInt32();
                        break;
                    }
                    case 40: {
                        Remove = input.ReadBool();
                        break;
                    }
                    case 48: {
                        Sort = input.ReadInt32();
                        break;
                    }
                    case 58: {
                        Note = input.ReadString();
                        break;
                    }
                    case 66: {
                        Timing = input.ReadString();
                        break;
                    }
                    case 72: {
                        Span = input.ReadInt32();
                        break;
                    }
                }
            }
        }
    }
}
