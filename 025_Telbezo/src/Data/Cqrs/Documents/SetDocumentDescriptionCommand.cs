using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Telbezo.Data.Documents;

namespace Telbezo.Data.Cqrs.Documents;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class SetDocumentDescriptionCommand : ICmd, IMessage<SetDocumentDescriptionCommand>,
    IEquatable<SetDocumentDescriptionCommand>, IDeepCloneable<SetDocumentDescriptionCommand>, IBufferMessage
{
    public enum DescriptionOneofCase
    {
        None = 0,
        ImageDescription = 2,
        PdfDescription = 3
    }

    public const int DocumentIdFieldNumber = 1;

    public const int ImageDescriptionFieldNumber = 2;

    public const int PdfDescriptionFieldNumber = 3;

    private static readonly MessageParser<SetDocumentDescriptionCommand> _parser = new(() => new SetDocumentDescriptionCommand());

    private object description_;
    private Uid documentId_;
    private DescriptionOneofCase descriptionCase_ = DescriptionOneofCase.None;

    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<SetDocumentDescriptionCommand> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => DocumentsReflection.Descriptor.MessageTypes[11];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SetDocumentDescriptionCommand()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SetDocumentDescriptionCommand(SetDocumentDescriptionCommand other) : this()
    {
        documentId_ = other.documentId_ != null ? other.documentId_.Clone() : null;
        switch (other.DescriptionCase)
        {
            case DescriptionOneofCase.ImageDescription:
                ImageDescription = other.ImageDescription.Clone();
                break;
            case DescriptionOneofCase.PdfDescription:
                PdfDescription = other.PdfDescription.Clone();
                break;
        }

        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SetDocumentDescriptionCommand Clone()
    {
        return new SetDocumentDescriptionCommand(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Uid? DocumentId
    {
        get => documentId_;
        set => documentId_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ImageDescription? ImageDescription
    {
        get => descriptionCase_ == DescriptionOneofCase.ImageDescription ? (ImageDescription?)description_ : null;
        set
        {
            description_ = value;
            descriptionCase_ = value == null ? DescriptionOneofCase.None : DescriptionOneofCase.ImageDescription;
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public PdfDescription? PdfDescription
    {
        get => descriptionCase_ == DescriptionOneofCase.PdfDescription ? (PdfDescription?)description_ : null;
        set
        {
            description_ = value;
            descriptionCase_ = value == null ? DescriptionOneofCase.None : DescriptionOneofCase.PdfDescription;
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public DescriptionOneofCase DescriptionCase => descriptionCase_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearDescription()
    {
        descriptionCase_ = DescriptionOneofCase.None;
        description_ = null;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as SetDocumentDescriptionCommand);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(SetDocumentDescriptionCommand? other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (!Equals(DocumentId, other.DocumentId))
        {
            return false;
        }

        if (!Equals(ImageDescription, other.ImageDescription))
        {
            return false;
        }

        if (!Equals(PdfDescription, other.PdfDescription))
        {
            return false;
        }

        if (DescriptionCase != other.DescriptionCase)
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
        if (documentId_ != null)
        {
            num ^= DocumentId.GetHashCode();
        }

        if (descriptionCase_ == DescriptionOneofCase.ImageDescription)
        {
            num ^= ImageDescription.GetHashCode();
        }

        if (descriptionCase_ == DescriptionOneofCase.PdfDescription)
        {
            num ^= PdfDescription.GetHashCode();
        }

        num ^= (int)descriptionCase_;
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
        if (documentId_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(DocumentId);
        }

        if (descriptionCase_ == DescriptionOneofCase.ImageDescription)
        {
            output.WriteRawTag(18);
            output.WriteMessage(ImageDescription);
        }

        if (descriptionCase_ == DescriptionOneofCase.PdfDescription)
        {
            output.WriteRawTag(26);
            output.WriteMessage(PdfDescription);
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
        if (documentId_ != null)
        {
            num += 1 + CodedOutputStream.ComputeMessageSize(DocumentId);
        }

        if (descriptionCase_ == DescriptionOneofCase.ImageDescription)
        {
            num += 1 + CodedOutputStream.ComputeMessageSize(ImageDescription);
        }

        if (descriptionCase_ == DescriptionOneofCase.PdfDescription)
        {
            num += 1 + CodedOutputStream.ComputeMessageSize(PdfDescription);
        }

        if (_unknownFields != null)
        {
            num += _unknownFields.CalculateSize();
        }

        return num;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(SetDocumentDescriptionCommand other)
    {
        if (other == null)
        {
            return;
        }

        if (other.documentId_ != null)
        {
            if (documentId_ == null)
            {
                DocumentId = new Uid();
            }

            DocumentId.MergeFrom(other.DocumentId);
        }

        switch (other.DescriptionCase)
        {
            case DescriptionOneofCase.ImageDescription:
                if (ImageDescription == null)
                {
                    ImageDescription = new ImageDescription();
                }

                ImageDescription.MergeFrom(other.ImageDescription);
                break;
            case DescriptionOneofCase.PdfDescription:
                if (PdfDescription == null)
                {
                    PdfDescription = new PdfDescription();
                }

                PdfDescription.MergeFrom(other.PdfDescription);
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
                    if (documentId_ == null)
                    {
                        DocumentId = new Uid();
                    }

                    input.ReadMessage(DocumentId);
                    break;
                case 18:
                {
                    var documents = new ImageDescription();
                    if (descriptionCase_ == DescriptionOneofCase.ImageDescription)
                    {
                        documents.MergeFrom(ImageDescription);
                    }

                    input.ReadMessage(documents);
                    ImageDescription = documents;
                    break;
                }
                case 26:
                {
                    var documents2 = new PdfDescription();
                    if (descriptionCase_ == DescriptionOneofCase.PdfDescription)
                    {
                        documents2.MergeFrom(PdfDescription);
                    }

                    input.ReadMessage(documents2);
                    PdfDescription = documents2;
                    break;
                }
            }
        }
    }
}
