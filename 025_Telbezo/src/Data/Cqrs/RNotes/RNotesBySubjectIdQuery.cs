using System;

using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.RNotes
{
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class RNotesBySubjectIdQuery : IQueryMany<MessageContainer>, IMessage<RNotesBySubjectIdQuery>, IEquatable<RNotesBySubjectIdQuery>, IDeepCloneable<RNotesBySubjectIdQuery>, IBufferMessage {
        private static readonly MessageParser<RNotesBySubjectIdQuery> _parser = new MessageParser<RNotesBySubjectIdQuery>(() => new RNotesBySubjectIdQuery());
        private UnknownFieldSet _unknownFields;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<RNotesBySubjectIdQuery> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
            get { return RnotesReflection.Descriptor.MessageTypes[0]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public RNotesBySubjectIdQuery() {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public RNotesBySubjectIdQuery(RNotesBySubjectIdQuery other) : this() {
            from_ = other.from_ != null ? other.from_.Clone() : null;
            to_ = other.to_ != null ? other.to_.Clone() : null;
            labels_ = other.labels_;
            includeLongNotes_ = other.includeLongNotes_;
            includePinned_ = other.includePinned_;
            switch (other.SelectionCase) {
                case SelectionOneofCase.SubjectId:
                    SubjectId = other.SubjectId.Clone();
                    break;
                case SelectionOneofCase.SubjectIds:
                    SubjectIds = other.SubjectIds;
                    break;
            }

            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public RNotesBySubjectIdQuery Clone() {
            return new RNotesBySubjectIdQuery(this);
        }

        /// <summary>Field number for the "from" field.</summary>
        public const int FromFieldNumber = 1;
        private LocalDate from_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LocalDate From {
            get { return from_; }
            set {
                from_ = value;
            }
        }

        /// <summary>Field number for the "to" field.</summary>
        public const int ToFieldNumber = 2;
        private LocalDate to_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public LocalDate To {
            get { return to_; }
            set {
                to_ = value;
            }
        }

        /// <summary>Field number for the "labels" field.</summary>
        public const int LabelsFieldNumber = 3;
        private string labels_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Labels {
            get { return labels_; }
            set {
                labels_ = ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "include_long_notes" field.</summary>
        public const int IncludeLongNotesFieldNumber = 4;
        private bool includeLongNotes_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool IncludeLongNotes {
            get { return includeLongNotes_; }
            set {
                includeLongNotes_ = value;
            }
        }

        /// <summary>Field number for the "include_pinned" field.</summary>
        public const int IncludePinnedFieldNumber = 5;
        private bool includePinned_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool IncludePinned {
            get { return includePinned_; }
            set {
                includePinned_ = value;
            }
        }

        /// <summary>Field number for the "subject_id" field.</summary>
        public const int SubjectIdFieldNumber = 6;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Uid SubjectId {
            get { return selectionCase_ == SelectionOneofCase.SubjectId ? (Uid) selection_ : null; }
            set {
                selection_ = value;
                selectionCase_ = value == null ? SelectionOneofCase.None : SelectionOneofCase.SubjectId;
            }
        }

        /// <summary>Field number for the "subject_ids" field.</summary>
        public const int SubjectIdsFieldNumber = 7;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string SubjectIds {
            get { return HasSubjectIds ? (string) selection_ : ""; }
            set {
                selection_ = ProtoPreconditions.CheckNotNull(value, "value");
                selectionCase_ = SelectionOneofCase.SubjectIds;
            }
        }
        /// <summary>Gets whether the "subject_ids" field is set</summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasSubjectIds {
            get { return selectionCase_ == SelectionOneofCase.SubjectIds; }
        }
        /// <summary> Clears the value of the oneof if it's currently set to "subject_ids" </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearSubjectIds() {
            if (HasSubjectIds) {
                ClearSelection();
            }
        }

        private object selection_;
        /// <summary>Enum of possible cases for the "selection" oneof.</summary>
        public enum SelectionOneofCase {
            None = 0,
            SubjectId = 6,
            SubjectIds = 7,
        }
        private SelectionOneofCase selectionCase_ = SelectionOneofCase.None;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public SelectionOneofCase SelectionCase {
            get { return selectionCase_; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearSelection() {
            selectionCase_ = SelectionOneofCase.None;
            selection_ = null;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as RNotesBySubjectIdQuery);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(RNotesBySubjectIdQuery other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (!object.Equals(From, other.From)) return false;
            if (!object.Equals(To, other.To)) return false;
            if (Labels != other.Labels) return false;
            if (IncludeLongNotes != other.IncludeLongNotes) return false;
            if (IncludePinned != other.IncludePinned) return false;
            if (!object.Equals(SubjectId, other.SubjectId)) return false;
            if (SubjectIds != other.SubjectIds) return false;
            if (SelectionCase != other.SelectionCase) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (from_ != null) hash ^= From.GetHashCode();
            if (to_ != null) hash ^= To.GetHashCode();
            if (Labels.Length != 0) hash ^= Labels.GetHashCode();
            if (IncludeLongNotes != false) hash ^= IncludeLongNotes.GetHashCode();
            if (IncludePinned != false) hash ^= IncludePinned.GetHashCode();
            if (selectionCase_ == SelectionOneofCase.SubjectId) hash ^= SubjectId.GetHashCode();
            if (HasSubjectIds) hash ^= SubjectIds.GetHashCode();
            hash ^= (int) selectionCase_;
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
            if (from_ != null) {
                output.WriteRawTag(10);
                output.WriteMessage(From);
            }
            if (to_ != null) {
                output.WriteRawTag(18);
                output.WriteMessage(To);
            }
            if (Labels.Length != 0) {
                output.WriteRawTag(26);
                output.WriteString(Labels);
            }
            if (IncludeLongNotes != false) {
                output.WriteRawTag(32);
                output.WriteBool(IncludeLongNotes);
            }
            if (IncludePinned != false) {
                output.WriteRawTag(40);
                output.WriteBool(IncludePinned);
            }
            if (selectionCase_ == SelectionOneofCase.SubjectId) {
                output.WriteRawTag(50);
                output.WriteMessage(SubjectId);
            }
            if (HasSubjectIds) {
                output.WriteRawTag(58);
                output.WriteString(SubjectIds);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (from_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(From);
            }
            if (to_ != null) {
                size += 1 + CodedOutputStream.ComputeMessageSize(To);
            }
            if (Labels.Length != 0) {
                size += 1 + CodedOutputStream.ComputeStringSize(Labels);
            }
            if (IncludeLongNotes != false) {
                size += 1 + 1;
            }
            if (IncludePinned != false) {
                size += 1 + 1;
            }
            if (selectionCase_ == SelectionOneofCase.SubjectId) {
                size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
            }
            if (HasSubjectIds) {
                size += 1 + CodedOutputStream.ComputeStringSize(SubjectIds);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(RNotesBySubjectIdQuery other) {
            if (other == null) {
                return;
            }
            if (other.from_ != null) {
                if (from_ == null) {
                    From = new LocalDate();
                }
                From.MergeFrom(other.From);
            }
            if (other.to_ != null) {
                if (to_ == null) {
                    To = new LocalDate();
                }
                To.MergeFrom(other.To);
            }
            if (other.Labels.Length != 0) {
                Labels = other.Labels;
            }
            if (other.IncludeLongNotes != false) {
                IncludeLongNotes = other.IncludeLongNotes;
            }
            if (other.IncludePinned != false) {
                IncludePinned = other.IncludePinned;
            }
            switch (other.SelectionCase) {
                case SelectionOneofCase.SubjectId:
                    if (SubjectId == null) {
                        SubjectId = new Uid();
                    }
                    SubjectId.MergeFrom(other.SubjectId);
                    break;
                case SelectionOneofCase.SubjectIds:
                    SubjectIds = other.SubjectIds;
                    break;
            }

            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
                        if (from_ == null) {
                            From = new LocalDate();
                        }
                        input.ReadMessage(From);
                        break;
                    }
                    case 18: {
                        if (to_ == null) {
                            To = new LocalDate();
                        }
                        input.ReadMessage(To);
                        break;
                    }
                    case 26: {
                        Labels = input.ReadString();
                        break;
                    }
                    case 32: {
                        IncludeLongNotes = input.ReadBool();
                        break;
                    }
                    case 40: {
                        IncludePinned = input.ReadBool();
                        break;
                    }
                    case 50: {
                        Uid subBuilder = new Uid();
                        if (selectionCase_ == SelectionOneofCase.SubjectId) {
                            subBuilder.MergeFrom(SubjectId);
                        }
                        input.ReadMessage(subBuilder);
                        SubjectId = subBuilder;
                        break;
                    }
                    case 58: {
                        SubjectIds = input.ReadString();
                        break;
                    }
                }
            }
        }
    }
}
