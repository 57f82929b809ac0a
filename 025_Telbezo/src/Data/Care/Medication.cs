/*
 * A Protocol Buffers message holding an id, a subject id and a repeated list of MedicationEntry
 * items, plus any unknown fields kept from parsing. Parsing enters through Parser or
 * MergeFrom(CodedInputStream), which hand off to InternalMergeFrom. Writing goes from WriteTo to
 * InternalWriteTo, and CalculateSize must agree with it byte for byte. The copy constructor,
 * Equals, GetHashCode and both merge paths each cover the same four pieces of state, so a field
 * added to one must be added to all. GetNextEntryId derives a fresh entry id from the current
 * list.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

using System;
using System.Diagnostics;
using System.Linq;

using Telbezo.Data.DataObject;

namespace Telbezo.Data.Care;

[DebuggerDisplay("{" + nameof(ToString) + "(),nq}")]
public sealed class Medication : IDataObject, IMessage<Medication>, IEquatable<Medication>,
    IDeepCloneable<Medication>, IBufferMessage
{
    public const int NewEntryId = -1;

    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Medication, null);

    private static readonly MessageParser<Medication> _parser = new MessageParser<Medication>(() => new Medication());

    /// <summary>
    /// Tag 26 is (field 3 &lt;&lt; 3) | wire type 2, which means length-delimited. It is the same
    /// value that InternalMergeFrom switches on for entries.
    /// </summary>
    private static readonly FieldCodec<MedicationEntry> _repeated_entries_codec =
        FieldCodec.ForMessage(26u, MedicationEntry.Parser);

    /// <summary>
    /// Holds fields from the input that this type does not recognise, so they are written back out
    /// and a round trip loses nothing. It stays null until such a field is read.
    /// </summary>
    private UnknownFieldSet _unknownFields;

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
    /// Field number for the "entries" field.
    /// </summary>
    public const int EntriesFieldNumber = 3;

    private readonly RepeatedField<MedicationEntry> entries_ = new RepeatedField<MedicationEntry>();

    public Medication()
    {
    }

    /// <summary>
    /// Makes a deep copy: the ids and the entry list are cloned, so changing the copy leaves the
    /// source untouched. Null ids stay null.
    /// </summary>
    public Medication(Medication other) : this()
    {
        id_ = other.id_ != null ? other.id_.Clone() : null;
        subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
        entries_ = other.entries_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<Medication> Parser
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
            // This is position 8 in the message list of the generated reflection descriptor, and
            // it has to match where this message sits there.
            return CareReflection.Descriptor.MessageTypes[8];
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
            id_ = value;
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
            subjectId_ = value;
        }
    }

    /// <summary>
    /// Gets the value of the 'entries' field.
    /// </summary>
    public RepeatedField<MedicationEntry> Entries
    {
        get
        {
            return entries_;
        }
    }

    /// <summary>
    /// Returns one above the largest entry Id, or 1 when the list is empty. For ids 2, 5 and 3 the
    /// result is 6; gaps are not refilled.
    /// </summary>
    public int GetNextEntryId()
    {
        if (Entries.Count == 0)
        {
            return 1;
        }

        return Entries.Max(x => x.Id) + 1;
    }

    public Medication Clone()
    {
        return new Medication(this);
    }

    public override bool Equals(object other)
    {
        return Equals(other as Medication);
    }

    /// <summary>
    /// Checks run from cheapest to costliest: null, then the same instance, then each field in
    /// turn. The first mismatch returns false.
    /// </summary>
    public bool Equals(Medication other)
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

        if (!entries_.Equals(other.entries_))
        {
            return false;
        }

        return object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs the hashes of set fields onto a seed of 1 and skips unset ids, so two objects that
    /// Equals reports equal get the same hash.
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

        hash ^= entries_.GetHashCode();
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
    /// Fields are written in ascending field number. Tags 10 and 18 are fields 1 and 2 with wire
    /// type 2, and unset ids are left out entirely.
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

        entries_.WriteTo(ref output, _repeated_entries_codec);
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
            // Counts one tag byte plus the length prefix and the body. For an Id whose body is 18
            // bytes, that is 1 + 1 + 18 = 20.
            size += 1 + CodedOutputStream.ComputeMessageSize(Id);
        }

        if (subjectId_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
        }

        size += entries_.CalculateSize(_repeated_entries_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }

        return size;
    }

    /// <summary>
    /// A set id is merged into the existing one, which is created empty first if absent. Entries
    /// are appended, so entries present on both sides appear twice.
    /// </summary>
    public void MergeFrom(Medication other)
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

        entries_.Add(other.entries_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // Reads tags until ReadTag returns 0, which marks the end of the input.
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
                    entries_.AddEntriesFrom(ref input, _repeated_entries_codec);
                    break;
                // Any tag not listed above is stored in _unknownFields, so InternalWriteTo emits
                // it again.
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}
