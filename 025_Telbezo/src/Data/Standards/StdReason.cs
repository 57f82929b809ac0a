/*
 * A Protocol Buffers message for a standard reason, with five fields: id, keyword, text, tag list
 * and rank. Cloning, equality, hashing, sizing, writing and merging each walk these fields in
 * field-number order. Fields at their default value (null id, empty string, zero rank) are neither
 * written nor counted in the size. Fields read from the wire that this message does not know are
 * kept in an unknown field set and written back out, so a parse-and-write round trip keeps them.
 */
using System.Diagnostics;
using Google.Protobuf;
using Telbezo.Common;

namespace Telbezo.Data.Standards
{
    /// <summary>
    /// The debugger shows the JSON diagnostic text from ToString, without surrounding quotes (nq).
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class StdReason : IMessage<StdReason>, IMessage, IEquatable<StdReason>, IDeepCloneable<StdReason>, IBufferMessage
    {
        /// <summary>
        /// The parser creates a new instance for each parse through the parameterless constructor.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<StdReason> _parser = new Google.Protobuf.MessageParser<StdReason>(() => new StdReason());
        private UnknownFieldSet? _unknownFields;

        public static Google.Protobuf.MessageParser<StdReason> Parser { get { return _parser; } }

        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // This message is the first type (index 0) listed by StandardsReflection.Descriptor.
            get { return StandardsReflection.Descriptor.MessageTypes[0]; }
        }

        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        public StdReason()
        {
        }

        /// <summary>
        /// The id is deep-cloned so the copy can change it independently. Strings are immutable and
        /// rank is a value type, so they are copied directly.
        /// </summary>
        public StdReason(StdReason other) : this()
        {
            id_ = other.id_ != null ? other.id_.Clone() : null;
            keyword_ = other.keyword_;
            text_ = other.text_;
            tagList_ = other.tagList_;
            rank_ = other.rank_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public StdReason Clone()
        {
            return new StdReason(this);
        }

        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 1;
        private Uid? id_;
        public Uid? Id
        {
            get { return id_; }
            set { id_ = value; }
        }

        /// <summary>Field number for the "keyword" field.</summary>
        public const int KeywordFieldNumber = 2;
        /// <summary>
        /// Defaults to empty rather than null, and the setters reject null through CheckNotNull. So
        /// the string fields are never null, and the Length checks below cannot throw.
        /// </summary>
        private string keyword_ = "";
        public string Keyword
        {
            get { return keyword_; }
            set { keyword_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>Field number for the "text" field.</summary>
        public const int TextFieldNumber = 3;
        private string text_ = "";
        public string Text
        {
            get { return text_; }
            set { text_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>Field number for the "tag_list" field.</summary>
        public const int TagListFieldNumber = 4;
        private string tagList_ = "";
        public string TagList
        {
            get { return tagList_; }
            set { tagList_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>Field number for the "rank" field.</summary>
        public const int RankFieldNumber = 5;
        /// <summary>
        /// Zero is the default and counts as absent: it is not written, sized or merged.
        /// </summary>
        private int rank_;
        public int Rank
        {
            get { return rank_; }
            set { rank_ = value; }
        }

        public override bool Equals(object? other)
        {
            return Equals(other as StdReason);
        }

        public bool Equals(StdReason? other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // object.Equals handles a null id on either side; two null ids count as equal.
            if (!object.Equals(Id, other.Id))
            {
                return false;
            }
            if (!string.Equals(Keyword, other.Keyword))
            {
                return false;
            }
            if (!string.Equals(Text, other.Text))
            {
                return false;
            }
            if (!string.Equals(TagList, other.TagList))
            {
                return false;
            }
            if (!object.Equals(Rank, other.Rank))
            {
                return false;
            }
            // Unknown fields take part in equality, so two messages with the same known fields but
            // different unknown fields are unequal.
            return object.Equals(this._unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            // Starts at 1 and XORs in the hash of each non-default field. Default fields add
            // nothing, so the hash agrees with Equals.
            int hash = 1;
            if (id_ != null)
            {
                hash ^= Id!.GetHashCode();
            }
            if (Keyword.Length != 0)
            {
                hash ^= Keyword.GetHashCode();
            }
            if (Text.Length != 0)
            {
                hash ^= Text.GetHashCode();
            }
            if (TagList.Length != 0)
            {
                hash ^= TagList.GetHashCode();
            }
            if (Rank != 0)
            {
                hash ^= Rank.GetHashCode();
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
        /// Each tag is (field number &lt;&lt; 3) | wire type. For example, id is (1&lt;&lt;3)|2 =
        /// 10, keyword is 18, text is 26, tag list is 34 and rank is (5&lt;&lt;3)|0 = 40.
        /// </summary>
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (id_ != null)
            {
                output.WriteRawTag(10);
                output.WriteMessage(Id);
            }
            if (Keyword.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Keyword);
            }
            if (Text.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(Text);
            }
            if (TagList.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(TagList);
            }
            if (Rank != 0)
            {
                output.WriteRawTag(40);
                output.WriteInt32(Rank);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Each present field costs one tag byte plus its encoded size, since every tag is below
        /// 128 and fits in one varint byte. For example, Keyword "ab" adds 1 + (1 length byte + 2)
        /// = 4.
        /// </summary>
        public int CalculateSize()
        {
            int size = 0;
            if (id_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(Id);
            }
            if (Keyword.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Keyword);
            }
            if (Text.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Text);
            }
            if (TagList.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(TagList);
            }
            if (Rank != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(Rank);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        /// A null other does nothing. A non-default field of other overwrites the field here. The
        /// id is merged into the existing Uid, or into a new one if there is none. Default fields
        /// of other leave this message unchanged.
        /// </summary>
        public void MergeFrom(StdReason other)
        {
            if (other is null) return;
            if (other.id_ != null)
            {
                if (id_ == null)
                {
                    Id = new Uid();
                }
                Id!.MergeFrom(other.Id);
            }
            if (other.Keyword.Length != 0)
            {
                Keyword = other.Keyword;
            }
            if (other.Text.Length != 0)
            {
                Text = other.Text;
            }
            if (other.TagList.Length != 0)
            {
                TagList = other.TagList;
            }
            if (other.Rank != 0)
            {
                Rank = other.Rank;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0 at the end of input. Splitting at 18 checks tags 10
        /// and 18 in the first branch and 26, 34 and 40 in the second.
        /// </summary>
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group, so reading of this message stops there.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                if (tag <= 18)
                {
                    if (tag == 10)
                    {
                        // Repeated id fields on the wire are merged into the same Uid rather than
                        // replacing it.
                        if (id_ == null)
                        {
                            Id = new Uid();
                        }
                        input.ReadMessage(Id);
                        continue;
                    }
                    if (tag == 18)
                    {
                        Keyword = input.ReadString();
                        continue;
                    }
                }
                else
                {
                    if (tag == 26)
                    {
                        Text = input.ReadString();
                        continue;
                    }
                    if (tag == 34)
                    {
                        TagList = input.ReadString();
                        continue;
                    }
                    if (tag == 40)
                    {
                        Rank = input.ReadInt32();
                        continue;
                    }
                }
                // Any tag not matched above falls through and is kept as an unknown field. This
                // includes a known field number with an unexpected wire type, such as tag 11.
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }

    }
}
