using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.Flags
{
    
    /// <summary>
    ///     Query to find subject texts with specific flag and subject id
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class FindSubjectTextsWithFlag2 : IQueryMany<IdWithNumber>, IQuery, IMessage<FindSubjectTextsWithFlag2>, IBufferMessage
    {
        public const int FlagFieldNumber = 1;
        public const int SubjectIdsFieldNumber = 2;

        private static readonly MessageParser<FindSubjectTextsWithFlag2> _parser =
            new MessageParser<FindSubjectTextsWithFlag2>(() => new FindSubjectTextsWithFlag2());

        private static readonly FieldCodec<Uid> _repeated_subjectIds_codec = FieldCodec.ForMessage(18u, Uid.Parser);

        private UnknownFieldSet _unknownFields;
        private string flag_ = "";
        private readonly RepeatedField<Uid> subjectIds_ = new RepeatedField<Uid>();

	    /// <summary>
	    ///     Construct query to find subject texts with specility flag and with any of specified subject ids
	    /// </summary>
	    public static FindSubjectTextsWithFlag2 Create( string flag, Uid subjectId)
	    {
		    return Create(flag, new[] { subjectId });
	    }

	    /// <summary>
	    ///     Construct query to find subject texts with specility flag and with any of specified subject ids
	    /// </summary>
	    public static FindSubjectTextsWithFlag2 Create(string flag, IEnumerable<Uid> subjectIds)
        {
			if (string.IsNullOrEmpty(flag) || subjectIds is null)
				return null;

	        var query = new FindSubjectTextsWithFlag2 {
		        Flag = flag ?? string.Empty,
	        };
	        query.SubjectIds.AddRange(subjectIds);
            return query;
        }

        public FindSubjectTextsWithFlag2(string flag)
        {
            Flag = flag ?? string.Empty;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public FindSubjectTextsWithFlag2()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public FindSubjectTextsWithFlag2(FindSubjectTextsWithFlag2 other) : this()
        {
            flag_ = other.flag_;
            subjectIds_ = other.subjectIds_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<FindSubjectTextsWithFlag2> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => FlagsReflection.Descriptor.MessageTypes[3];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Flag
        {
            get => flag_;
            set => flag_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RepeatedField<Uid> SubjectIds => subjectIds_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public FindSubjectTextsWithFlag2 Clone()
        {
            return new FindSubjectTextsWithFlag2(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as FindSubjectTextsWithFlag2);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(FindSubjectTextsWithFlag2 other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (Flag != other.Flag)
                return false;
            if (!subjectIds_.Equals(other.subjectIds_))
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            var hash = 1;
            if (Flag.Length != 0)
                hash ^= Flag.GetHashCode();
            hash ^= subjectIds_.GetHashCode();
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
            if (Flag.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Flag);
            }
            subjectIds_.WriteTo(ref output, _repeated_subjectIds_codec);
            _unknownFields?.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            var size = 0;
            if (Flag.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(Flag);
            size += subjectIds_.CalculateSize(_repeated_subjectIds_codec);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(FindSubjectTextsWithFlag2 other)
        {
            if (other is null)
                return;
            if (other.Flag.Length != 0)
                Flag = other.Flag;
            subjectIds_.Add(other.subjectIds_);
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

                switch (tag)
                {
                    case 10:
                        Flag = input.ReadString();
                        break;
                    case 18:
                        subjectIds_.AddEntriesFrom(ref input, _repeated_subjectIds_codec);
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    ///     Query to find subject texts with specific flag and subject text id
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class FindSubjectTextsWithFlag3 : IQueryMany<IdWithNumber>, IQuery, IMessage<FindSubjectTextsWithFlag3>, IBufferMessage
    {
        public const int FlagFieldNumber = 1;
        public const int SubjectTextIdsFieldNumber = 2;

        private static readonly MessageParser<FindSubjectTextsWithFlag3> _parser =
            new MessageParser<FindSubjectTextsWithFlag3>(() => new FindSubjectTextsWithFlag3());

        private static readonly FieldCodec<Uid> _repeated_subjectTextIds_codec = FieldCodec.ForMessage(18u, Uid.Parser);

        private UnknownFieldSet _unknownFields;
        private string flag_ = "";
        private readonly RepeatedField<Uid> subjectTextIds_ = new RepeatedField<Uid>();

	    /// <summary>
	    ///     Construct query to find subject texts with specific flag and with any of the subject text ids
	    /// </summary>
	    public static FindSubjectTextsWithFlag3 Create( string flag, Uid subjectTextId)
	    {
		    return Create(flag, new[] { subjectTextId });
	    }

	    /// <summary>
	    ///     Construct query to find subject texts with specific flag and with any of the subject text ids
	    /// </summary>
	    public static FindSubjectTextsWithFlag3 Create(string flag, IEnumerable<Uid> subjectTextIds)
        {
			if (string.IsNullOrEmpty(flag) || subjectTextIds is null)
				return null;

			var query = new FindSubjectTextsWithFlag3 {
				Flag = flag ?? string.Empty,
			};
            query.SubjectTextIds.AddRange(subjectTextIds);
            return query;
        }

        public FindSubjectTextsWithFlag3(string flag)
        {
            Flag = flag ?? string.Empty;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public FindSubjectTextsWithFlag3()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public FindSubjectTextsWithFlag3(FindSubjectTextsWithFlag3 other) : this()
        {
            flag_ = other.flag_;
            subjectTextIds_ = other.subjectTextIds_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<FindSubjectTextsWithFlag3> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => FlagsReflection.Descriptor.MessageTypes[4];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Flag
        {
            get => flag_;
            set => flag_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RepeatedField<Uid> SubjectTextIds => subjectTextIds_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public FindSubjectTextsWithFlag3 Clone()
        {
            return new FindSubjectTextsWithFlag3(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as FindSubjectTextsWithFlag3);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(FindSubjectTextsWithFlag3 other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (Flag != other.Flag)
                return false;
            if (!subjectTextIds_.Equals(other.subjectTextIds_))
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            var hash = 1;
            if (Flag.Length != 0)
                hash ^= Flag.GetHashCode();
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
            if (Flag.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Flag);
            }
            subjectTextIds_.WriteTo(ref output, _repeated_subjectTextIds_codec);
            _unknownFields?.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            var size = 0;
            if (Flag.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(Flag);
            size += subjectTextIds_.CalculateSize(_repeated_subjectTextIds_codec);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(FindSubjectTextsWithFlag3 other)
        {
            if (other is null)
                return;
            if (other.Flag.Length != 0)
                Flag = other.Flag;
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

                switch (tag)
                {
                    case 10:
                        Flag = input.ReadString();
                        break;
                    case 18:
                        subjectTextIds_.AddEntriesFrom(ref input, _repeated_subjectTextIds_codec);
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
