using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.Flags
{
    /// <summary>
    ///     Query to get flags for specified subject texts by their id
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class GetSubjectTextFlagsQuery : IQueryMany<IdWithText>, IQuery, IMessage<GetSubjectTextFlagsQuery>, IBufferMessage
    {
        public const int SubjectTextIdsFieldNumber = 1;

        private static readonly MessageParser<GetSubjectTextFlagsQuery> _parser =
            new MessageParser<GetSubjectTextFlagsQuery>(() => new GetSubjectTextFlagsQuery());

        private static readonly FieldCodec<Uid> _repeated_subjectTextIds_codec = FieldCodec.ForMessage(10u, Uid.Parser);

        private UnknownFieldSet _unknownFields;
        private readonly RepeatedField<Uid> subjectTextIds_ = new RepeatedField<Uid>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GetSubjectTextFlagsQuery()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GetSubjectTextFlagsQuery(GetSubjectTextFlagsQuery other) : this()
        {
            subjectTextIds_ = other.subjectTextIds_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<GetSubjectTextFlagsQuery> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => FlagsReflection.Descriptor.MessageTypes[6];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RepeatedField<Uid> SubjectTextIds => subjectTextIds_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GetSubjectTextFlagsQuery Clone()
        {
            return new GetSubjectTextFlagsQuery(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as GetSubjectTextFlagsQuery);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(GetSubjectTextFlagsQuery other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (!subjectTextIds_.Equals(other.subjectTextIds_))
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            var hash = 1;
            hash ^= subjectTextIds_.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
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
            subjectTextIds_.WriteTo(ref output, _repeated_subjectTextIds_codec);
            _unknownFields?.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            var size = 0;
            size += subjectTextIds_.CalculateSize(_repeated_subjectTextIds_codec);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(GetSubjectTextFlagsQuery other)
        {
            if (other is null)
                return;
            subjectTextIds_.Add(other.subjectTextIds_);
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
                    return;

                if (tag == 10)
                    subjectTextIds_.AddEntriesFrom(ref input, _repeated_subjectTextIds_codec);
                else
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
	}
}
