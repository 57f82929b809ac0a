/*
 * Holds a documentation list for one subject as a protobuf message: a subject id, a From/To date
 * range, a name, clustered entry packages, pinned note ids and loaded images. Parsing, writing,
 * size calculation, merging, cloning and equality follow the Google.Protobuf generated-message
 * pattern. Fields 1–7 are written in field-number order. Unrecognised fields are kept in
 * _unknownFields so they survive a parse/write round trip. LoadImages is the one behavioural
 * method: once the packages are filled, it walks their notes' document references and fills Images
 * through the query engine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;
using Telbezo.Utils;

namespace Telbezo.Data.Scopes.Care;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class DocumentationListScope : IMessage<DocumentationListScope>, IEquatable<DocumentationListScope>, IDeepCloneable<DocumentationListScope>, IBufferMessage
{
    /// <summary>
    /// Protobuf field numbers. Each tag used below is the field number shifted left three bits plus
    /// wire type 2 (length-delimited), so field 5 gives 5*8+2 = 42.
    /// </summary>
    public const int SubjectIdFieldNumber = 1;
    public const int FromFieldNumber = 2;
    public const int ToFieldNumber = 3;
    public const int NameFieldNumber = 4;
    public const int ClusteredPackagesFieldNumber = 5;
    public const int PinnedRNotesFieldNumber = 6;
    public const int ImagesFieldNumber = 7;

    private static readonly MessageParser<DocumentationListScope> _parser = new MessageParser<DocumentationListScope>(() => new DocumentationListScope());

    /// <summary>
    /// The codecs carry the full tags (42, 50, 58) so that RepeatedField writes and reads each
    /// element with its own tag.
    /// </summary>
    private static readonly FieldCodec<DocumentationListScopeEntriesPackage> _repeated_clusteredPackages_codec =
        FieldCodec.ForMessage(42u, DocumentationListScopeEntriesPackage.Parser);

    private static readonly FieldCodec<Uid> _repeated_pinnedRNotes_codec =
        FieldCodec.ForMessage(50u, Uid.Parser);

    private static readonly FieldCodec<GetImageResult> _repeated_images_codec =
        FieldCodec.ForMessage(58u, GetImageResult.Parser);

    /// <summary>
    /// Holds fields whose numbers InternalMergeFrom does not handle. It stays null until one is
    /// read or merged, and it is written out after the known fields.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    private Uid subjectId_;
    private LocalDate from_;
    private LocalDate to_;
    /// <summary>
    /// Defaults to an empty string, and the setter rejects null. Size, write and hash all treat the
    /// empty string as unset.
    /// </summary>
    private string name_ = "";
    private readonly RepeatedField<DocumentationListScopeEntriesPackage> clusteredPackages_ = new RepeatedField<DocumentationListScopeEntriesPackage>();
    private readonly RepeatedField<Uid> pinnedRNotes_ = new RepeatedField<Uid>();
    private readonly RepeatedField<GetImageResult> images_ = new RepeatedField<GetImageResult>();

    public DocumentationListScope()
    {
    }

    /// <summary>
    /// Deep copy: sub-messages and repeated fields are cloned, so edits to the copy don't reach
    /// other, while the immutable name string is shared. SplittingStrategy is not copied; the new
    /// instance gets its own from the property initializer.
    /// </summary>
    public DocumentationListScope(DocumentationListScope other) : this()
    {
        subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
        from_ = other.from_ != null ? other.from_.Clone() : null;
        to_ = other.to_ != null ? other.to_.Clone() : null;
        name_ = other.name_;
        clusteredPackages_ = other.clusteredPackages_.Clone();
        pinnedRNotes_ = other.pinnedRNotes_.Clone();
        images_ = other.images_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<DocumentationListScope> Parser => _parser;

    public static MessageDescriptor Descriptor => ScopesReflection.Descriptor.MessageTypes[1];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    /// <summary>
    /// Only ClusteredPackages counts here, so a scope that has pinned notes or images but no
    /// packages still reports empty.
    /// </summary>
    public bool IsEmpty => ClusteredPackages.Count == 0;

    /// <summary>
    /// This is not a protobuf field: it is left out of serialization, Equals, GetHashCode and the
    /// copy constructor.
    /// </summary>
    public TokenEntrySplittingStrategy SplittingStrategy { get; } = new TokenEntrySplittingStrategy();

    public Uid SubjectId
    {
        get => subjectId_;
        set => subjectId_ = value;
    }

    public LocalDate From
    {
        get => from_;
        set => from_ = value;
    }

    public LocalDate To
    {
        get => to_;
        set => to_ = value;
    }

    public string Name
    {
        get => name_;
        set => name_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public RepeatedField<DocumentationListScopeEntriesPackage> ClusteredPackages => clusteredPackages_;

    public RepeatedField<Uid> PinnedRNotes => pinnedRNotes_;

    public RepeatedField<GetImageResult> Images => images_;

    /// <summary>
    /// Sends one GetImageQuery per distinct document id referenced by the packages' notes and
    /// awaits each query in turn. Every non-null result is appended to Images. Notes with no
    /// document references are filtered out before their refs are walked.
    /// </summary>
    public async Task LoadImages(ICmdQryEngine cmdQryEngine)
    {
        var rnotes = ClusteredPackages
            .SelectMany(x => x.RNotes)
            .Select(x => x.RNote)
            .Where(x => x.DocumentReferencesCount > 0);

        var images = new List<GetImageResult>();
        foreach (var rnote in rnotes)
        foreach (var docRef in rnote.DocumentRefsSorted)
            if (!images.Where(x => x.Id == docRef.DocumentId).Any())
            {
                // The query takes the note's own SubjectId, not this scope's SubjectId.
                var qry = GetImageQuery.Create(docRef, rnote.SubjectId);
                var dto = await cmdQryEngine.QueryOneEx(qry);
                if (dto != null)
                {
                    Images.Add(dto);
                    images.Add(dto);
                }
            }
    }

    public DocumentationListScope Clone() => new DocumentationListScope(this);

    public override bool Equals(object other) => Equals(other as DocumentationListScope);

    /// <summary>
    /// Compares every field, including unknown fields. Sub-messages are compared by their own
    /// Equals, and repeated fields element by element in order.
    /// </summary>
    public bool Equals(DocumentationListScope other)
    {
        if (other == null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (!Equals(SubjectId, other.SubjectId)) return false;
        if (!Equals(From, other.From)) return false;
        if (!Equals(To, other.To)) return false;
        if (Name != other.Name) return false;
        if (!clusteredPackages_.Equals(other.clusteredPackages_)) return false;
        if (!pinnedRNotes_.Equals(other.pinnedRNotes_)) return false;
        if (!images_.Equals(other.images_)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs field hashes into a start value of 1. Null sub-messages, an empty name and absent
    /// unknown fields are skipped.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = 1;
        if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
        if (from_ != null) hash ^= From.GetHashCode();
        if (to_ != null) hash ^= To.GetHashCode();
        if (Name.Length != 0) hash ^= Name.GetHashCode();
        hash ^= clusteredPackages_.GetHashCode();
        hash ^= pinnedRNotes_.GetHashCode();
        hash ^= images_.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    /// <summary>
    /// Null sub-messages and an empty name are omitted, which is how proto3 encodes unset fields.
    /// Repeated fields and then unknown fields follow the single fields.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (subjectId_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(SubjectId);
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

        if (Name.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(Name);
        }

        clusteredPackages_.WriteTo(ref output, _repeated_clusteredPackages_codec);
        pinnedRNotes_.WriteTo(ref output, _repeated_pinnedRNotes_codec);
        images_.WriteTo(ref output, _repeated_images_codec);
        if (_unknownFields != null) _unknownFields.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        var size = 0;
        // Each single-field term adds 1 byte for its tag, because every tag here is below 128. The
        // repeated codecs count their own tag bytes per element.
        if (subjectId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
        if (from_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(From);
        if (to_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(To);
        if (Name.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name);
        size += clusteredPackages_.CalculateSize(_repeated_clusteredPackages_codec);
        size += pinnedRNotes_.CalculateSize(_repeated_pinnedRNotes_codec);
        size += images_.CalculateSize(_repeated_images_codec);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Merges rather than replaces. Set sub-messages are merged into existing ones, which are
    /// created if absent, and a non-empty name overwrites. Repeated fields are appended, so merging
    /// the same scope twice doubles its packages, pinned notes and images.
    /// </summary>
    public void MergeFrom(DocumentationListScope other)
    {
        if (other == null) return;

        if (other.subjectId_ != null)
        {
            if (subjectId_ == null) SubjectId = new Uid();
            SubjectId.MergeFrom(other.SubjectId);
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

        if (other.Name.Length != 0) Name = other.Name;
        clusteredPackages_.Add(other.clusteredPackages_);
        pinnedRNotes_.Add(other.pinnedRNotes_);
        images_.Add(other.images_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until the end of input, where ReadTag returns 0. Wire type 4 marks the end of an
    /// enclosing group and stops the loop. Each sub-message is created if null and then merged, so
    /// repeated occurrences of one field merge instead of replacing.
    /// </summary>
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4) return;

            switch (tag)
            {
                case 10:
                    if (subjectId_ == null) SubjectId = new Uid();
                    input.ReadMessage(SubjectId);
                    break;
                case 18:
                    if (from_ == null) From = new LocalDate();
                    input.ReadMessage(From);
                    break;
                case 26:
                    if (to_ == null) To = new LocalDate();
                    input.ReadMessage(To);
                    break;
                case 34:
                    Name = input.ReadString();
                    break;
                case 42:
                    clusteredPackages_.AddEntriesFrom(ref input, _repeated_clusteredPackages_codec);
                    break;
                case 50:
                    pinnedRNotes_.AddEntriesFrom(ref input, _repeated_pinnedRNotes_codec);
                    break;
                case 58:
                    images_.AddEntriesFrom(ref input, _repeated_images_codec);
                    break;
                // Unrecognised tags go into _unknownFields and are written back by
                // InternalWriteTo, so data in fields this code doesn't know survives a round trip.
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
