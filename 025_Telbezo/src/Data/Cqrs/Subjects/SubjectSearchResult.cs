/*
 * Holds one subject search hit as a protobuf message with nine fields, eight strings and a
 * Likeness enum, plus any unknown fields read off the wire. Text builds a display block from the
 * name, street and postcode/city fields, but it is not one of the serialized fields.
 * Serialization, sizing, hashing and merging all treat an empty string or the zero Likeness as
 * unset, so such values are never written and never overwrite another message's data on merge.
 * Parsing goes through InternalMergeFrom, reached via Parser or MergeFrom(CodedInputStream), and
 * writing goes through InternalWriteTo via WriteTo.
 */
using Google.Protobuf.Reflection;
using Google.Protobuf;
using System.Diagnostics;
using System.Linq;

namespace Telbezo.Data.Cqrs.Subjects
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class SubjectSearchResult : IMessage<SubjectSearchResult>, IBufferMessage
    {
        /// <summary>
        /// Builds up to three lines joined by Environment.NewLine: both names, then the street,
        /// then postcode and city. Each pair is trimmed so a lone part has no stray space, and
        /// blank lines are dropped. Example: Name1 "A", Name2 "", Street "", Postcode "1", City "B"
        /// gives "A" and "1 B" on two lines, and all fields empty gives an empty string.
        /// </summary>
        public string Text =>
            string.Join(Environment.NewLine,
                        new string[] {
                            (Name1 + " " + Name2).Trim(),
                            Street,
                            (Postcode + " " + City).Trim(),
                        }.Where(x => !string.IsNullOrWhiteSpace(x)));

        /// <summary>
        /// Field numbers from the message schema. Each wire tag below is the number shifted left
        /// three bits plus the wire type, so field 1 as a string is 10 and field 3 as an enum is
        /// 24.
        /// </summary>
        public const int IdFieldNumber = 1;
        public const int OriginFieldNumber = 2;
        public const int LikenessFieldNumber = 3;
        public const int Name1FieldNumber = 4;
        public const int Name2FieldNumber = 5;
        public const int StreetFieldNumber = 6;
        public const int PostcodeFieldNumber = 7;
        public const int CityFieldNumber = 8;
        public const int EntityIdFieldNumber = 9;

        /// <summary>
        /// One shared parser whose factory makes a fresh empty instance for each parse.
        /// </summary>
        private static readonly MessageParser<SubjectSearchResult> _parser =
            new MessageParser<SubjectSearchResult>(() => new SubjectSearchResult());

        /// <summary>
        /// Holds fields read with tags this class does not recognise, so they survive a
        /// parse-and-write round trip. It stays null until the first such field arrives.
        /// </summary>
        private UnknownFieldSet _unknownFields;
        /// <summary>
        /// String fields start empty, never null, and the setters keep that by rejecting null.
        /// </summary>
        private string id_ = "";
        private string origin_ = "";
        private Likeness likeness_;
        private string name1_ = "";
        private string name2_ = "";
        private string street_ = "";
        private string postcode_ = "";
        private string city_ = "";
        private string entityId_ = "";

        public SubjectSearchResult()
        {
        }

        /// <summary>
        /// Copies field by field. Strings and the enum are immutable, so sharing them is enough,
        /// while the unknown-field set is cloned so the two messages do not share it.
        /// </summary>
        public SubjectSearchResult(SubjectSearchResult other) : this()
        {
            id_ = other.id_;
            origin_ = other.origin_;
            likeness_ = other.likeness_;
            name1_ = other.name1_;
            name2_ = other.name2_;
            street_ = other.street_;
            postcode_ = other.postcode_;
            city_ = other.city_;
            entityId_ = other.entityId_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public static MessageParser<SubjectSearchResult> Parser => _parser;

        /// <summary>
        /// Index 11 into the message types of SubjectsReflection's file descriptor; it has to match
        /// this message's position there.
        /// </summary>
        public static MessageDescriptor Descriptor => SubjectsReflection.Descriptor.MessageTypes[11];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public string Id
        {
            get => id_;
            // ProtoPreconditions.CheckNotNull throws ArgumentNullException on null, so every
            // string setter keeps the empty-means-unset rule.
            set => id_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public string Origin
        {
            get => origin_;
            set => origin_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public Likeness Likeness
        {
            get => likeness_;
            set => likeness_ = value;
        }

        public string Name1
        {
            get => name1_;
            set => name1_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public string Name2
        {
            get => name2_;
            set => name2_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public string Street
        {
            get => street_;
            set => street_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public string Postcode
        {
            get => postcode_;
            set => postcode_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public string City
        {
            get => city_;
            set => city_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public string EntityId
        {
            get => entityId_;
            set => entityId_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        public SubjectSearchResult Clone() => new SubjectSearchResult(this);

        public override bool Equals(object other) => Equals(other as SubjectSearchResult);

        /// <summary>
        /// Compares every field by value, then the unknown fields. An empty field and a never-set
        /// field count as the same here because both hold an empty string.
        /// </summary>
        public bool Equals(SubjectSearchResult other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Id != other.Id) return false;
            if (Origin != other.Origin) return false;
            if (Likeness != other.Likeness) return false;
            if (Name1 != other.Name1) return false;
            if (Name2 != other.Name2) return false;
            if (Street != other.Street) return false;
            if (Postcode != other.Postcode) return false;
            if (City != other.City) return false;
            if (EntityId != other.EntityId) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Skips empty strings and the zero Likeness, so the hash only mixes in fields that would
        /// be serialized; equal messages still hash equally.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 1;
            if (Id.Length != 0) hash ^= Id.GetHashCode();
            if (Origin.Length != 0) hash ^= Origin.GetHashCode();
            if (Likeness != default(Likeness)) hash ^= Likeness.GetHashCode();
            if (Name1.Length != 0) hash ^= Name1.GetHashCode();
            if (Name2.Length != 0) hash ^= Name2.GetHashCode();
            if (Street.Length != 0) hash ^= Street.GetHashCode();
            if (Postcode.Length != 0) hash ^= Postcode.GetHashCode();
            if (City.Length != 0) hash ^= City.GetHashCode();
            if (EntityId.Length != 0) hash ^= EntityId.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Writes fields in field-number order, each only when non-empty or non-zero, then appends
        /// the unknown fields as they were read. The raw tag literals must agree with the case
        /// labels in InternalMergeFrom.
        /// </summary>
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Id.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Id);
            }
            if (Origin.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Origin);
            }
            if (Likeness != default(Likeness))
            {
                output.WriteRawTag(24);
                output.WriteEnum((int)Likeness);
            }
            if (Name1.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(Name1);
            }
            if (Name2.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(Name2);
            }
            if (Street.Length != 0)
            {
                output.WriteRawTag(50);
                output.WriteString(Street);
            }
            if (Postcode.Length != 0)
            {
                output.WriteRawTag(58);
                output.WriteString(Postcode);
            }
            if (City.Length != 0)
            {
                output.WriteRawTag(66);
                output.WriteString(City);
            }
            if (EntityId.Length != 0)
            {
                output.WriteRawTag(74);
                output.WriteString(EntityId);
            }
            _unknownFields?.WriteTo(ref output);
        }

        /// <summary>
        /// Each present field costs one tag byte, since field numbers 1 to 9 fit in a single-byte
        /// tag, plus the length prefix and UTF-8 bytes from ComputeStringSize. For example, Id
        /// "abc" adds 1 + 1 + 3 = 5.
        /// </summary>
        public int CalculateSize()
        {
            int size = 0;
            if (Id.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Id);
            if (Origin.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Origin);
            if (Likeness != default(Likeness)) size += 1 + CodedOutputStream.ComputeEnumSize((int)Likeness);
            if (Name1.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name1);
            if (Name2.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name2);
            if (Street.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Street);
            if (Postcode.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Postcode);
            if (City.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(City);
            if (EntityId.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(EntityId);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        /// <summary>
        /// Copies only the fields that are set in other, so an empty value in other can never clear
        /// a value here. A null other is ignored.
        /// </summary>
        public void MergeFrom(SubjectSearchResult other)
        {
            if (other is null)
            {
                return;
            }
            if (other.Id.Length != 0) Id = other.Id;
            if (other.Origin.Length != 0) Origin = other.Origin;
            if (other.Likeness != default(Likeness)) Likeness = other.Likeness;
            if (other.Name1.Length != 0) Name1 = other.Name1;
            if (other.Name2.Length != 0) Name2 = other.Name2;
            if (other.Street.Length != 0) Street = other.Street;
            if (other.Postcode.Length != 0) Postcode = other.Postcode;
            if (other.City.Length != 0) City = other.City;
            if (other.EntityId.Length != 0) EntityId = other.EntityId;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tags until the input ends. A tag with wire type 4 ends a group, so the loop
        /// returns there and lets the caller continue. A field seen twice keeps its last value.
        /// </summary>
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
                    case 10:
                        Id = input.ReadString();
                        break;
                    case 18:
                        Origin = input.ReadString();
                        break;
                    case 24:
                        Likeness = (Likeness)input.ReadEnum();
                        break;
                    case 34:
                        Name1 = input.ReadString();
                        break;
                    case 42:
                        Name2 = input.ReadString();
                        break;
                    case 50:
                        Street = input.ReadString();
                        break;
                    case 58:
                        Postcode = input.ReadString();
                        break;
                    case 66:
                        City = input.ReadString();
                        break;
                    case 74:
                        EntityId = input.ReadString();
                        break;
                    // Any other tag, including a known field number with an unexpected wire type,
                    // is kept in _unknownFields instead of causing a failure.
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
