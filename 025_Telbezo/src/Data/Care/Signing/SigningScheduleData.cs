using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Care.Signing
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class SigningScheduleData : IMessage<SigningScheduleData>, IBufferMessage
    {
        private static readonly MessageParser<SigningScheduleData> _parser = new MessageParser<SigningScheduleData>(() => new SigningScheduleData());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<SigningScheduleData> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return SigningReflection.Descriptor.MessageTypes[2]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SigningScheduleData()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SigningScheduleData(SigningScheduleData other) : this()
        {
            pTaskId_ = other.pTaskId_ != null ? other.pTaskId_.Clone() : null;
            switch (other.PlanedForOrTokenCase)
            {
                case PlanedForOrTokenOneofCase.PlanedFor:
                    PlanedFor = other.PlanedFor.Clone();
                    break;
                case PlanedForOrTokenOneofCase.TTokenId:
                    TTokenId = other.TTokenId.Clone();
                    break;
            }
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SigningScheduleData Clone()
        {
            return new SigningScheduleData(this);
        }

        public const int PTaskIdFieldNumber = 1;
        private Uid pTaskId_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Uid PTaskId
        {
            get { return pTaskId_; }
            set { pTaskId_ = value; }
        }

        public const int PlanedForFieldNumber = 2;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public LocalDate PlanedFor
        {
            get { return planedForOrTokenCase_ == PlanedForOrTokenOneofCase.PlanedFor ? (LocalDate)planedForOrToken_ : null; }
            set
            {
                planedForOrToken_ = value;
                planedForOrTokenCase_ = value == null ? PlanedForOrTokenOneofCase.None : PlanedForOrTokenOneofCase.PlanedFor;
            }
        }

        public const int TTokenIdFieldNumber = 3;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Uid TTokenId
        {
            get { return planedForOrTokenCase_ == PlanedForOrTokenOneofCase.TTokenId ? (Uid)planedForOrToken_ : null; }
            set
            {
                planedForOrToken_ = value;
                planedForOrTokenCase_ = value == null ? PlanedForOrTokenOneofCase.None : PlanedForOrTokenOneofCase.TTokenId;
            }
        }

        private object planedForOrToken_;

        public enum PlanedForOrTokenOneofCase
        {
            None = 0,
            PlanedFor = 2,
            TTokenId = 3
        }

        private PlanedForOrTokenOneofCase planedForOrTokenCase_ = PlanedForOrTokenOneofCase.None;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public PlanedForOrTokenOneofCase PlanedForOrTokenCase
        {
            get { return planedForOrTokenCase_; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearPlanedForOrToken()
        {
            planedForOrTokenCase_ = PlanedForOrTokenOneofCase.None;
            planedForOrToken_ = null;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as SigningScheduleData);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(SigningScheduleData other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (!object.Equals(PTaskId, other.PTaskId)) return false;
            if (!object.Equals(PlanedFor, other.PlanedFor)) return false;
            if (!object.Equals(TTokenId, other.TTokenId)) return false;
            if (PlanedForOrTokenCase != other.PlanedForOrTokenCase) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (pTaskId_ != null) hash ^= PTaskId.GetHashCode();
            if (planedForOrTokenCase_ == PlanedForOrTokenOneofCase.PlanedFor) hash ^= PlanedFor.GetHashCode();
            if (planedForOrTokenCase_ == PlanedForOrTokenOneofCase.TTokenId) hash ^= TTokenId.GetHashCode();
            hash ^= (int)planedForOrTokenCase_;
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
            if (pTaskId_ != null)
            {
                output.WriteRawTag(10);
                output.WriteMessage(PTaskId);
            }
            if (planedForOrTokenCase_ == PlanedForOrTokenOneofCase.PlanedFor)
            {
                output.WriteRawTag(18);
                output.WriteMessage(PlanedFor);
            }
            if (planedForOrTokenCase_ == PlanedForOrTokenOneofCase.TTokenId)
            {
                output.WriteRawTag(26);
                output.WriteMessage(TTokenId);
            }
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
            if (pTaskId_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(PTaskId);
            }
            if (planedForOrTokenCase_ == PlanedForOrTokenOneofCase.PlanedFor)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(PlanedFor);
            }
            if (planedForOrTokenCase_ == PlanedForOrTokenOneofCase.TTokenId)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(TTokenId);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(SigningScheduleData other)
        {
            if (other == null)
            {
                return;
            }
            if (other.pTaskId_ != null)
            {
                if (pTaskId_ == null)
                {
                    PTaskId = new Uid();
                }
                PTaskId.MergeFrom(other.PTaskId);
            }
            switch (other.PlanedForOrTokenCase)
            {
                case PlanedForOrTokenOneofCase.PlanedFor:
                    if (PlanedFor == null)
                    {
                        PlanedFor = new LocalDate();
                    }
                    PlanedFor.MergeFrom(other.PlanedFor);
                    break;
                case PlanedForOrTokenOneofCase.TTokenId:
                    if (TTokenId == null)
                    {
                        TTokenId = new Uid();
                    }
                    TTokenId.MergeFrom(other.TTokenId);
                    break;
            }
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
                    case 10:
                    {
                        if (pTaskId_ == null)
                        {
                            PTaskId = new Uid();
                        }
                        input.ReadMessage(PTaskId);
                        break;
                    }
                    case 18:
                    {
                        LocalDate subBuilder = new LocalDate();
                        if (planedForOrTokenCase_ == PlanedForOrTokenOneofCase.PlanedFor)
                        {
                            subBuilder.MergeFrom(PlanedFor);
                        }
                        input.ReadMessage(subBuilder);
                        PlanedFor = subBuilder;
                        break;
                    }
                    case 26:
                    {
                        Uid subBuilder = new Uid();
                        if (planedForOrTokenCase_ == PlanedForOrTokenOneofCase.TTokenId)
                        {
                            subBuilder.MergeFrom(TTokenId);
                        }
                        input.ReadMessage(subBuilder);
                        TTokenId = subBuilder;
                        break;
                    }
                }
            }
        }
    }
}
