/*
 * A Protocol Buffers message for a plan reason holding an id, a subject id, an optional From/To
 * date range, text, a list of standard ids and a sort value; each setter that changes a value also
 * raises PropertyChanged. No case reads or writes field 6, so any such field lands among the
 * unknown fields. GetTitle and HasText both use one heading pattern, a line starting with '#', to
 * separate a title from the rest of the text. The explicit IWithPeriod members substitute
 * open-ended dates for missing ones and also report changes under interface-qualified names.
 * Parsing and merging assign through the public setters, so they fire change events too.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Care;

[DebuggerDisplay("{" + nameof(ToString) + "(),nq}")]
public sealed class PlanReason : IDataObject,
    IWithExternalReferences, IWithPeriod_Write, IWithPeriod,
    IMessage<PlanReason>, IEquatable<PlanReason>, IDeepCloneable<PlanReason>, IBufferMessage,
    INotifyPropertyChanged
{
    /// <summary>
    /// The pattern matches, per line because of Multiline, up to three spaces, one '#', at least
    /// one space, then the title without trailing spaces. For "Intro\n # Goals  \nbody" the title
    /// is "Goals". "##x" and "#x" do not match.
    /// </summary>
    private static readonly Regex _titlePattern = new Regex(@"^( ){0,3}# +(?<title>.*?)( )*$", RegexOptions.Multiline);

    /// <summary>
    /// Gives the explicit IWithPeriod.From its own notification name, separate from the plain
    /// "From" that CallerMemberName supplies.
    /// </summary>
    private static readonly string PeriodFromPropertyName = typeof(IWithPeriod).FullName + "." + nameof(IWithPeriod.From);

    private static readonly string PeriodToPropertyName = typeof(IWithPeriod).FullName + "." + nameof(IWithPeriod.To);

    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.PlanReason, null);

    public static int SortDistance = 1000;

    private static readonly MessageParser<PlanReason> _parser = new MessageParser<PlanReason>(() => new PlanReason());

    /// <summary>
    /// Tag 58 is (field 7 &lt;&lt; 3) | wire type 2, so each standard id is written as its own
    /// length-delimited message.
    /// </summary>
    private static readonly FieldCodec<Uid> _repeated_standards_codec = FieldCodec.ForMessage(58u, Uid.Parser);

    /// <summary>
    /// Holds unrecognised fields, including any field 6 data, so they survive a parse-and-write
    /// round trip. It stays null until one is read.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Field number for the "id" field.
    /// </summary>
    public const int IdFieldNumber = 1;

    private Uid id_;

    /// <summary>
    /// Field number for the "subjectId" field.
    /// </summary>
    public const int SubjectIdFieldNumber = 2;

    private Uid subjectId_;

    /// <summary>
    /// Field number for the "from" field.
    /// </summary>
    public const int FromFieldNumber = 3;

    private LocalDate from_;

    /// <summary>
    /// Field number for the "to" field.
    /// </summary>
    public const int ToFieldNumber = 4;

    private LocalDate to_;

    /// <summary>
    /// Field number for the "text" field.
    /// </summary>
    public const int TextFieldNumber = 5;

    private string text_ = "";

    public PlanReason()
    {
    }

    /// <summary>
    /// Makes a deep copy: ids, dates and standards are cloned, while the text string is shared
    /// because strings are immutable. Null message fields stay null.
    /// </summary>
    public PlanReason(PlanReason other) : this()
    {
        id_ = other.id_ != null ? other.id_.Clone() : null;
        subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
        from_ = other.from_ != null ? other.from_.Clone() : null;
        to_ = other.to_ != null ? other.to_.Clone() : null;
        text_ = other.text_;
        standards_ = other.standards_.Clone();
        sort_ = other.sort_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<PlanReason> Parser
    {
        get
        {
            return _parser;
        }
    }

    public static MessageDescriptor Descriptor
    {
        get
        {
            // This is position 2 in the message list of the generated reflection descriptor.
            return CareReflection.Descriptor.MessageTypes[2];
        }
    }

    MessageDescriptor IMessage.Descriptor
    {
        get
        {
            return Descriptor;
        }
    }

    /// <summary>
    /// Gets or sets the value of the 'id' field.
    /// </summary>
    public Uid Id
    {
        get
        {
            return id_;
        }

        set
        {
            // If == reports the value unchanged, the setter returns without raising
            // PropertyChanged.
            if (id_ == value)
            {
                return;
            }

            id_ = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Gets or sets the value of the 'subjectId' field.
    /// </summary>
    public Uid SubjectId
    {
        get
        {
            return subjectId_;
        }

        set
        {
            if (subjectId_ == value)
            {
                return;
            }

            subjectId_ = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Gets or sets the value of the 'from' field.
    /// </summary>
    public LocalDate From
    {
        get
        {
            return from_;
        }

        set
        {
            if (from_ == value)
            {
                return;
            }

            from_ = value;
            // Raises two events, first the interface-qualified name and then "From", so listeners
            // on either name hear of the change.
            OnPropertyChanged(PeriodFromPropertyName);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Gets or sets the value of the 'to' field.
    /// </summary>
    public LocalDate To
    {
        get
        {
            return to_;
        }

        set
        {
            if (to_ == value)
            {
                return;
            }

            to_ = value;
            OnPropertyChanged(PeriodToPropertyName);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Gets or sets the value of the 'text' field.
    /// </summary>
    public string Text
    {
        get
        {
            return text_;
        }

        set
        {
            // Uses an ordinal comparison, so a change of case alone counts as a change and raises
            // the event.
            if (string.Equals(text_, value, StringComparison.Ordinal))
            {
                return;
            }

            // A null value throws ArgumentNullException here, so text_ is never null, which
            // Text.Length and Text.Trim elsewhere rely on.
            text_ = ProtoPreconditions.CheckNotNull(value, nameof(value));
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Field number for the "standards" field.
    /// </summary>
    public const int StandardsFieldNumber = 7;

    private readonly RepeatedField<Uid> standards_ = new RepeatedField<Uid>();

    /// <summary>
    /// Gets the value of the 'standards' field.
    /// </summary>
    public RepeatedField<Uid> Standards
    {
        get
        {
            return standards_;
        }
    }

    /// <summary>
    /// Field number for the "sort" field.
    /// </summary>
    public const int SortFieldNumber = 8;

    private int sort_;

    /// <summary>
    /// Gets or sets the value of the 'sort' field.
    /// </summary>
    public int Sort
    {
        get
        {
            return sort_;
        }

        set
        {
            if (sort_ == value)
            {
                return;
            }

            sort_ = value;
            OnPropertyChanged();
        }
    }


    LocalDate IWithPeriod.From
    {
        // A missing start reads as LocalDate.MinDate, so an unset From behaves as an open start.
        get => From ?? LocalDate.MinDate;
        set
        {
            // The comparison is against the substituted value. For example, assigning that same
            // LocalDate.MinDate instance while From is unset returns early and leaves from_ null.
            if ((this as IWithPeriod).From == value)
            {
                return;
            }

            // Wraps the Date in a new LocalDate and assigns it through the class setter. That
            // setter already raises both names, and the next line raises the interface-qualified
            // name once more.
            From = new LocalDate(value?.Date);
            OnPropertyChanged(PeriodFromPropertyName);
        }
    }

    LocalDate IWithPeriod.To
    {
        // A missing end reads as LocalDate.MaxDate, so an unset To behaves as an open end.
        get => To ?? LocalDate.MaxDate;
        set
        {
            if ((this as IWithPeriod).To == value)
            {
                return;
            }

            To = new LocalDate(value?.Date);
            OnPropertyChanged(PeriodToPropertyName);
        }
    }

    /// <summary>
    /// Returns the title of the first heading line in Text, or an empty string when Text is empty
    /// or has no heading.
    /// </summary>
    public string GetTitle()
    {
        string title = string.Empty;

        if (!string.IsNullOrEmpty(Text))
        {
            Match m = _titlePattern.Match(Text);
            if (m.Success)
            {
                // TrimEnd removes trailing whitespace the pattern leaves in. For example, with
                // "\r\n" line ends, $ matches only before '\n', so "# Goals\r" captures "Goals\r".
                title = m.Groups["title"].Value.TrimEnd();
            }
        }

        return title;
    }

    /// <summary>
    /// True only when the text holds more than three characters beyond the heading, so a bare title
    /// counts as empty.
    /// </summary>
    /// <summary>
    /// A reason without text and without standards.
    /// </summary>
    public bool IsEmpty() => string.IsNullOrWhiteSpace(Text) && Standards.Count == 0;

    /// <summary>
    /// The ids of the reason's task lists: the PlanTasks whose id is the reason's base id (which
    /// points back through PlanReasonId). The reason itself keeps no list (field 6 is reserved), so
    /// adding to this list changes nothing.
    /// </summary>
    public IList<Uid> Tasks => [PlanTasks.ToBaseID(Id)];

    public bool HasText()
    {
        bool any = false;

        // Leading and trailing whitespace is dropped before measuring, so blank lines never count
        // as content.
        string s = Text.Trim();

        if (!string.IsNullOrEmpty(s))
        {
            Match m = _titlePattern.Match(s);
            int allowTextLengthForTitleOnly = 3;

            if (m.Success)
            {
                // Only characters after the end of the heading match count, and text before the
                // heading is ignored. For "# Plan\nok" the length is 9, which is not greater than
                // 0 + 6 + 3, so the result is false; "# Plan\nokay" has length 11 and gives true.
                any = s.Length > m.Index + m.Length + allowTextLengthForTitleOnly;
            }
            else
            {
                // Without a heading the trimmed text must be longer than 3 characters, so "abc"
                // gives false and "abcd" gives true.
                any = s.Length > allowTextLengthForTitleOnly;
            }
        }

        return any;
    }

    /// <summary>
    /// Yields one reference per standard id, lazily, with Count fixed at 1. Duplicate ids produce
    /// duplicate references, and an empty list yields nothing.
    /// </summary>
    public IEnumerable<DataObjectExternalReference> GetExternalReferences()
    {
        foreach (Uid? item in Standards)
        {
            yield return new DataObjectExternalReference
            {
                ExternalId = item,
                Type = ExternalReferenceType.BaseIdLvCode,
                Count = 1
            };
        }
    }

    public static Uid NewId()
    {
        Uid newId = Telbezo.Infrastructure.GuidHelper.New().ToUidEx();
        // Draws again while PlanTasks.IsBaseID accepts the id, so a new reason id is never one
        // that IsBaseID accepts.
        while (PlanTasks.IsBaseID(newId))
        {
            newId = Uid.NewGuid();
        }

        return newId;
    }

    public PlanReason Clone()
    {
        return new PlanReason(this);
    }

    public override bool Equals(object other)
    {
        return Equals(other as PlanReason);
    }

    /// <summary>
    /// Checks null, then the same instance, then each field in declaration order; the first
    /// mismatch returns false.
    /// </summary>
    public bool Equals(PlanReason other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(other, this))
        {
            return true;
        }

        if (!object.Equals(Id, other.Id))
        {
            return false;
        }

        if (!object.Equals(SubjectId, other.SubjectId))
        {
            return false;
        }

        if (!object.Equals(From, other.From))
        {
            return false;
        }

        if (!object.Equals(To, other.To))
        {
            return false;
        }

        // String != is an ordinal, case-sensitive comparison, the same as the Text setter uses.
        if (Text != other.Text)
        {
            return false;
        }

        if (!standards_.Equals(other.standards_))
        {
            return false;
        }

        if (Sort != other.Sort)
        {
            return false;
        }

        return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Skips fields at their default value (null, empty text, zero sort), as serialization does, so
    /// equal objects hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (id_ != null)
        {
            hash ^= Id.GetHashCode();
        }

        if (subjectId_ != null)
        {
            hash ^= SubjectId.GetHashCode();
        }

        if (from_ != null)
        {
            hash ^= From.GetHashCode();
        }

        if (to_ != null)
        {
            hash ^= To.GetHashCode();
        }

        if (Text.Length != 0)
        {
            hash ^= Text.GetHashCode();
        }

        hash ^= standards_.GetHashCode();
        if (Sort != 0)
        {
            hash ^= Sort.GetHashCode();
        }

        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }

        return hash;
    }

    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes fields 1, 2, 3, 4, 5, 7 and 8 in that order and omits defaults. Field 6 appears only
    /// when it comes through _unknownFields.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (id_ != null)
        {
            output.WriteRawTag(10);
            output.WriteMessage(Id);
        }

        if (subjectId_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(SubjectId);
        }

        if (from_ != null)
        {
            output.WriteRawTag(26);
            output.WriteMessage(From);
        }

        if (to_ != null)
        {
            output.WriteRawTag(34);
            output.WriteMessage(To);
        }

        if (Text.Length != 0)
        {
            output.WriteRawTag(42);
            output.WriteString(Text);
        }

        standards_.WriteTo(ref output, _repeated_standards_codec);
        if (Sort != 0)
        {
            // Tag 64 is (field 8 << 3) | wire type 0, a varint.
            output.WriteRawTag(64);
            output.WriteInt32(Sort);
        }

        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    public int CalculateSize()
    {
        int size = 0;
        if (id_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(Id);
        }

        if (subjectId_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
        }

        if (from_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(From);
        }

        if (to_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(To);
        }

        if (Text.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(Text);
        }

        size += standards_.CalculateSize(_repeated_standards_codec);
        if (Sort != 0)
        {
            // Sort 1000 takes a 2-byte varint, giving 1 + 2 = 3 bytes. A negative Sort is encoded
            // in 10 bytes, giving 11.
            size += 1 + CodedOutputStream.ComputeInt32Size(Sort);
        }

        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    /// <summary>
    /// Message fields merge recursively, and standards are appended with duplicates kept. Text and
    /// Sort overwrite only when the other side is non-default, so a merge can never clear them to
    /// "" or 0.
    /// </summary>
    public void MergeFrom(PlanReason other)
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

        if (other.subjectId_ != null)
        {
            if (subjectId_ == null)
            {
                SubjectId = new Uid();
            }

            SubjectId.MergeFrom(other.SubjectId);
        }

        if (other.from_ != null)
        {
            if (from_ == null)
            {
                // Creating the empty LocalDate goes through the setter, so From change events fire
                // before the merge fills in the date.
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

        if (other.Text.Length != 0)
        {
            Text = other.Text;
        }

        standards_.Add(other.standards_);
        if (other.Sort != 0)
        {
            Sort = other.Sort;
        }

        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 ends a group; returning here hands control back to the enclosing group
            // parse.
            if ((tag & 7) == 4)
            {
                return;
            }

            switch (tag)
            {
                case 10:
                    if (id_ == null)
                    {
                        Id = new Uid();
                    }

                    input.ReadMessage(Id);
                    break;
                case 18:
                    if (subjectId_ == null)
                    {
                        SubjectId = new Uid();
                    }

                    input.ReadMessage(SubjectId);
                    break;
                case 26:
                    if (from_ == null)
                    {
                        From = new LocalDate();
                    }

                    input.ReadMessage(From);
                    break;
                case 34:
                    if (to_ == null)
                    {
                        To = new LocalDate();
                    }

                    input.ReadMessage(To);
                    break;
                case 42:
                    // When the tag repeats, the last value read wins. A null string cannot arrive
                    // here, so the setter's null check never throws.
                    Text = input.ReadString();
                    break;
                case 58:
                    // Standards accumulate across repeated tags rather than replacing earlier
                    // ones.
                    standards_.AddEntriesFrom(ref input, _repeated_standards_codec);
                    break;
                case 64:
                    Sort = input.ReadInt32();
                    break;
                default:
                    // Every unlisted tag, field 6 included, is stored here and later written back
                    // by InternalWriteTo.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }

    /// <summary>
    /// CallerMemberName fills in the calling property's name when none is passed. The
    /// null-conditional call skips the invoke when there are no subscribers.
    /// </summary>
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
