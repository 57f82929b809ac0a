#nullable disable

using System.Collections.Generic;
using System.Diagnostics;
using System.CodeDom.Compiler;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class HkpVAssessment : IQuestionForm, IForm, IMessage, IFormAsReference2, IFormAsReference, IFormWithVersion,
        IFormWithDiff, IFormWithHtml, IQuestionAnswerSet, IMessage<HkpVAssessment>, System.IEquatable<HkpVAssessment>,
        IDeepCloneable<HkpVAssessment>, IBufferMessage
    {
        public static string Name => "Aufnahmeassessment";
        public static int FormType => 14;
        public string ObjectId => nameof(HkpVAssessment);
        public Telbezo.Data.Uid ReasonId => null;
        public bool IsHidden => false;
        int IForm.FormType => FormType;
        string IForm.Name => Name;
        string IFormWithHtml.Html { get; set; }
        Span IFormAsReference2.Span => Span.Admission;
        public string Keyword => Name;

        public bool IsEmpty() => this.IsEmptyCore();
        public IEnumerable<Field2> GetDiffFields(bool withDiffs) => this.GetDiffFieldsCore(withDiffs);
        IQuestionForm IQuestionForm.Clone() => Clone();
        IList<FormFieldDiffOperation> IFormWithDiff.DiffOperations => DiffOperations;
        QuestionSet IQuestionAnswerSet.QuestionSet => HkpVAssessmentQuestions.QuestionSet;

        private static readonly MessageParser<HkpVAssessment> _parser = new MessageParser<HkpVAssessment>(() => new HkpVAssessment());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<HkpVAssessment> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => AnamnesesReflection.Descriptor.MessageTypes[2];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HkpVAssessment()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HkpVAssessment(HkpVAssessment other) : this()
        {
            version_ = other.version_;
            previous_ = other.previous_ != null ? other.previous_.Clone() : null;
            entries_ = other.entries_.Clone();
            diffOperations_ = other.diffOperations_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HkpVAssessment Clone()
        {
            return new HkpVAssessment(this);
        }

        public const int VersionFieldNumber = 1;
        private int version_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int Version
        {
            get { return version_; }
            set { version_ = value; }
        }

        public const int PreviousFieldNumber = 2;
        private Telbezo.Data.Uid previous_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Telbezo.Data.Uid Previous
        {
            get { return previous_; }
            set { previous_ = value; }
        }

        public const int EntriesFieldNumber = 3;
        private static readonly MapField<int, QuestionAnswer>.Codec _map_entries_codec
            = new MapField<int, QuestionAnswer>.Codec(FieldCodec.ForInt32(8, 0), FieldCodec.ForMessage(18, QuestionAnswer.Parser), 26);
        private readonly MapField<int, QuestionAnswer> entries_ = new MapField<int, QuestionAnswer>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MapField<int, QuestionAnswer> Entries => entries_;

        public const int DiffOperationsFieldNumber = 4;
        private static readonly FieldCodec<FormFieldDiffOperation> _repeated_diffOperations_codec
            = FieldCodec.ForMessage(34, FormFieldDiffOperation.Parser);
        private readonly RepeatedField<FormFieldDiffOperation> diffOperations_ = new RepeatedField<FormFieldDiffOperation>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RepeatedField<FormFieldDiffOperation> DiffOperations => diffOperations_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as HkpVAssessment);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(HkpVAssessment other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Version != other.Version) return false;
            if (!object.Equals(Previous, other.Previous)) return false;
            if (!Entries.Equals(other.Entries)) return false;
            if (!diffOperations_.Equals(other.diffOperations_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Version != 0) hash ^= Version.GetHashCode();
            if (previous_ != null) hash ^= Previous.GetHashCode();
            hash ^= Entries.GetHashCode();
            hash ^= diffOperations_.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Version != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(Version);
            }
            if (previous_ != null)
            {
                output.WriteRawTag(18);
                output.WriteMessage(Previous);
            }
            entries_.WriteTo(ref output, _map_entries_codec);
            diffOperations_.WriteTo(ref output, _repeated_diffOperations_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Version != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(Version);
            }
            if (previous_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(Previous);
            }
            size += entries_.CalculateSize(_map_entries_codec);
            size += diffOperations_.CalculateSize(_repeated_diffOperations_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(HkpVAssessment other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Version != 0)
            {
                Version = other.Version;
            }
            if (other.previous_ != null)
            {
                if (previous_ == null)
                {
                    Previous = new Telbezo.Data.Uid();
                }
                Previous.MergeFrom(other.Previous);
            }
            entries_.MergeFrom(other.entries_);
            diffOperations_.Add(other.diffOperations_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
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
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        {
                            Version = input.ReadInt32();
                            break;
                        }
                    case 18:
                        {
                            if (previous_ == null)
                            {
                                Previous = new Telbezo.Data.Uid();
                            }
                            input.ReadMessage(Previous);
                            break;
                        }
                    case 26:
                        {
                            entries_.AddEntriesFrom(ref input, _map_entries_codec);
                            break;
                        }
                    case 34:
                        {
                            diffOperations_.AddEntriesFrom(ref input, _repeated_diffOperations_codec);
                            break;
                        }
                }
            }
        }
    }
}
