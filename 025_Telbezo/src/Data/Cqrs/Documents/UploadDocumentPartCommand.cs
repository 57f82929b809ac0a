using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;

namespace Telbezo.Data.Cqrs.Documents;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class UploadDocumentPartCommand : ICmd, IMessage<UploadDocumentPartCommand>,
    IEquatable<UploadDocumentPartCommand>, IDeepCloneable<UploadDocumentPartCommand>, IBufferMessage
{
    public static async Task<UploadDocumentPartCommand> FromStream(Uid? id, Uid subjectId, string name, Stream data)
    {
        return new UploadDocumentPartCommand()
        {
            Id = id,
            Meta = new Metadata()
            {
                SubjectId = subjectId,
                Name = name ?? string.Empty,
                Size = (int)data.Length, // max 2 GB
                Timestamp = Timestamp.FromDateTimeOffset(DateTimeOffset.UtcNow)
            },
            Chunk = await ByteString.FromStreamAsync(data),
        };
    }
    
    public enum DataOneofOneofCase
    {
        None = 0,
        Meta = 3,
        Chunk = 4
    }

    public const int IdFieldNumber = 1;

    public const int NrFieldNumber = 2;

    public const int MetaFieldNumber = 3;

    public const int ChunkFieldNumber = 4;

    private static readonly MessageParser<UploadDocumentPartCommand> _parser = new(() => new UploadDocumentPartCommand());

    private object dataOneof_;
    private Uid id_;
    private int nr_;
    private DataOneofOneofCase dataOneofCase_ = DataOneofOneofCase.None;

    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<UploadDocumentPartCommand> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => DocumentsReflection.Descriptor.MessageTypes[0];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public UploadDocumentPartCommand()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public UploadDocumentPartCommand(UploadDocumentPartCommand other) : this()
    {
        id_ = other.id_ != null ? other.id_.Clone() : null;
        nr_ = other.nr_;
        switch (other.DataOneofCase)
        {
            case DataOneofOneofCase.Meta:
                Meta = other.Meta.Clone();
                break;
            case DataOneofOneofCase.Chunk:
                Chunk = other.Chunk;
                break;
        }

        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public UploadDocumentPartCommand Clone()
    {
        return new UploadDocumentPartCommand(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Uid? Id
    {
        get => id_;
        set => id_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int Nr
    {
        get => nr_;
        set => nr_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Metadata? Meta
    {
        get => dataOneofCase_ == DataOneofOneofCase.Meta ? (Metadata?)dataOneof_ : null;
        set
        {
            dataOneof_ = value;
            dataOneofCase_ = value == null ? DataOneofOneofCase.None : DataOneofOneofCase.Meta;
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ByteString Chunk
    {
        get => HasChunk ? (ByteString)dataOneof_ : ByteString.Empty;
        set
        {
            dataOneof_ = ProtoPreconditions.CheckNotNull(value, "value");
            dataOneofCase_ = DataOneofOneofCase.Chunk;
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool HasChunk => dataOneofCase_ == DataOneofOneofCase.Chunk;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearChunk()
    {
        if (HasChunk)
        {
            ClearDataOneof();
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DataOneofOneofCase DataOneofCase => dataOneofCase_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearDataOneof()
    {
        dataOneofCase_ = DataOneofOneofCase.None;
        dataOneof_ = null;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as UploadDocumentPartCommand);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(UploadDocumentPartCommand? other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (!Equals(Id, other.Id))
        {
            return false;
        }

        if (Nr != other.Nr)
        {
            return false;
        }

        if (!Equals(Meta, other.Meta))
        {
            return false;
        }

        if (Chunk != other.Chunk)
        {
            return false;
        }

        if (DataOneofCase != other.DataOneofCase)
        {
            return false;
        }

        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        var num = 1;
        if (id_ != null)
        {
            num ^= Id.GetHashCode();
        }

        if (Nr != 0)
        {
            num ^= Nr.GetHashCode();
        }

        if (dataOneofCase_ == DataOneofOneofCase.Meta)
        {
            num ^= Meta.GetHashCode();
        }

        if (HasChunk)
        {
            num ^= Chunk.GetHashCode();
        }

        num ^= (int)dataOneofCase_;
        if (_unknownFields != null)
        {
            num ^= _unknownFields.GetHashCode();
        }

        return num;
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
        if (id_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Id);
        }

        if (Nr != 0)
        {
            output.WriteRawTag(16);
            output.WriteInt32(Nr);
        }

        if (dataOneofCase_ == DataOneofOneofCase.Meta)
        {
            output.WriteRawTag(26);
            output.WriteMessage(Meta);
        }

        if (HasChunk)
        {
            output.WriteRawTag(34);
            output.WriteBytes(Chunk);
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
        var num = 0;
        if (id_ != null)
        {
            num += 1 + CodedOutputStream.ComputeMessageSize(Id);
        }

        if (Nr != 0)
        {
            num += 1 + CodedOutputStream.ComputeInt32Size(Nr);
        }

        if (dataOneofCase_ == DataOneofOneofCase.Meta)
        {
            num += 1 + CodedOutputStream.ComputeMessageSize(Meta);
        }

        if (HasChunk)
        {
            num += 1 + CodedOutputStream.ComputeBytesSize(Chunk);
        }

        if (_unknownFields != null)
        {
            num += _unknownFields.CalculateSize();
        }

        return num;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(UploadDocumentPartCommand other)
    {
        if (other == null)
        {
            return;
        }

        if (other.id_ != null)
        {
            if (id_ == null)
            {
                Id = new Uid();
            }

            Id.MergeFrom(other.Id);
        }

        if (other.Nr != 0)
        {
            Nr = other.Nr;
        }

        switch (other.DataOneofCase)
        {
            case DataOneofOneofCase.Meta:
                if (Meta == null)
                {
                    Meta = new Metadata();
                }

                Meta.MergeFrom(other.Meta);
                break;
            case DataOneofOneofCase.Chunk:
                Chunk = other.Chunk;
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
        uint num;
        while ((num = input.ReadTag()) != 0)
        {
            switch (num)
            {
                default:
                    if ((num & 7) == 4)
                    {
                        return;
                    }
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    if (id_ == null)
                    {
                        Id = new Uid();
                    }

                    input.ReadMessage(Id);
                    break;
                case 16:
                    Nr = input.ReadInt32();
                    break;
                case 26:
                {
                    var documents = new Metadata();
                    if (dataOneofCase_ == DataOneofOneofCase.Meta)
                    {
                        documents.MergeFrom(Meta);
                    }

                    input.ReadMessage(documents);
                    Meta = documents;
                    break;
                }
                case 34:
                    Chunk = input.ReadBytes();
                    break;
            }
        }
    }
}
