/*
 * Holds a branch record as a protobuf message with two Uid references, a name, an initial and a
 * repeated list of BranchEntry children. It also keeps any unknown fields read from the wire.
 * Setters compare before assigning and raise PropertyChanged only on a real change, and parsing
 * goes through the same setters, so bound listeners also see parsed values. Serialization writes
 * the five tags that InternalMergeFrom reads back, and CalculateSize mirrors that write path field
 * by field. GetAllBranchIDs and GetAllBranches expand the record into the subject's own id plus
 * one id per child, derived through BranchHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Telbezo.Common;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

// ReSharper disable CheckNamespace

namespace Telbezo.Data.Org;

/// <summary>
/// DebuggerDisplay calls ToString, so the debugger shows the same JSON diagnostic text, and nq
/// drops the surrounding quotes.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class Branch : IDataObject, IWithClean, IWithInformationProviderData, IMessage<Branch>, IMessage, IEquatable<Branch>, IDeepCloneable<Branch>, IBufferMessage, INotifyPropertyChanged
{
    /// <summary>
    /// Field numbers match the wire tags used below: a tag is the field number shifted left three
    /// bits, ORed with wire type 2 for length-delimited data, so field 1 gives 10 and field 5 gives
    /// 42.
    /// </summary>
    public const int IdFieldNumber = 1;
    public const int SubjectIdFieldNumber = 2;
    public const int NameFieldNumber = 3;
    public const int InitialFieldNumber = 4;
    public const int ChildrenFieldNumber = 5;

    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Branch, null);

    private static readonly MessageParser<Branch> _parser = new(() => new Branch());

    /// <summary>
    /// Tag 42 is field 5, Children, with each entry written as a length-delimited BranchEntry.
    /// </summary>
    private static readonly FieldCodec<BranchEntry> _repeated_children_codec =
        FieldCodec.ForMessage(42, BranchEntry.Parser);

    private UnknownFieldSet _unknownFields;
    private Uid id_;
    private Uid subjectId_;
    private string name_ = "";
    private string initial_ = "";
    private readonly RepeatedField<BranchEntry> children_ = new();

    public event PropertyChangedEventHandler PropertyChanged;

    public Branch()
    {
    }

    /// <summary>
    /// Deep copy: the Uid messages and the children list are cloned, while strings are shared
    /// because they are immutable. PropertyChanged handlers start empty on the copy.
    /// </summary>
    public Branch(Branch other) : this()
    {
        id_ = other.id_ != null ? other.id_.Clone() : null;
        subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
        name_ = other.name_;
        initial_ = other.initial_;
        children_ = other.children_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public static MessageParser<Branch> Parser => _parser;

    /// <summary>
    /// Index 1 is this type's position among the message types of OrgReflection.Descriptor.
    /// </summary>
    public static MessageDescriptor Descriptor => OrgReflection.Descriptor.MessageTypes[1];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public Uid Id
    {
        get => id_;
        set
        {
            // A value equal by == returns early, so a redundant assignment fires no event. Null is
            // accepted, and a null Id is then neither written nor hashed.
            if (id_ == value)
            {
                return;
            }
            id_ = value;
            OnPropertyChanged();
        }
    }

    public Uid SubjectId
    {
        get => subjectId_;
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

    public string Name
    {
        get => name_;
        set
        {
            // The ordinal comparison runs before the null check, so assigning null while the name
            // is "" is not equal and reaches CheckNotNull, which throws. The field therefore never
            // holds null.
            if (string.Equals(name_, value, StringComparison.Ordinal))
            {
                return;
            }
            name_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public string Initial
    {
        get => initial_;
        set
        {
            if (string.Equals(initial_, value, StringComparison.Ordinal))
            {
                return;
            }
            initial_ = ProtoPreconditions.CheckNotNull(value, "value");
            OnPropertyChanged();
        }
    }

    public RepeatedField<BranchEntry> Children => children_;

    /// <summary>
    /// Lazily yields SubjectId first, then one derived id per child in list order. Each child's id
    /// is computed from SubjectId's Guid form and the entry's GetID1 and GetID2 values, then
    /// converted back to a Uid.
    /// </summary>
    public IEnumerable<Uid> GetAllBranchIDs()
    {
        yield return SubjectId;
        foreach (var b in Children)
        {
            yield return BranchHelper.GetBranchId(SubjectId.ToGuidEx2(), b.GetID1(), b.GetID2()).ToUidEx();
        }
    }

    public IEnumerable<KeyValuePair<Uid, string>> GetAllBranches()
    {
        // Pairs come out in the same order as GetAllBranchIDs. A child's label joins the parent
        // name and the child name with a dot, so Name "North" with a child "A" gives "North.A".
        yield return new KeyValuePair<Uid, string>(SubjectId, Name);
        foreach (var b in Children)
        {
            yield return new KeyValuePair<Uid, string>(
                BranchHelper.GetBranchId(SubjectId.ToGuidEx2(), b.GetID1(), b.GetID2()).ToUidEx(), Name + "." + b.Name
            );
        }
    }

    public void Clean()
    {
        // ToArray materializes the sorted copy before Clear, because a lazy query would otherwise
        // read the list after it was emptied. OrderBy is stable, so entries with equal Code and
        // Name keep their relative order.
        var entries = Children.OrderBy(x => x.Code).ThenBy(x => x.Name).ToArray();
        Children.Clear();
        Children.AddRange(entries);
    }

    string[] IWithInformationProviderData.InformationProviderNames => ["branch"];

    public Branch Clone()
    {
        return new Branch(this);
    }

    public override bool Equals(object other)
    {
        return Equals(other as Branch);
    }

    /// <summary>
    /// Compares every field, including unknown fields, so two branches that differ only in fields
    /// this type does not declare are not equal.
    /// </summary>
    public bool Equals(Branch other)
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
        if (Name != other.Name)
        {
            return false;
        }
        if (Initial != other.Initial)
        {
            return false;
        }
        if (!children_.Equals(other.children_))
        {
            return false;
        }
        return object.Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        // XORs the field hashes, skipping empty strings and null Uids just as the write path omits
        // them. Children always contribute.
        var hash = 1;
        if (id_ != null)
        {
            hash ^= Id.GetHashCode();
        }
        if (subjectId_ != null)
        {
            hash ^= SubjectId.GetHashCode();
        }
        if (Name.Length != 0)
        {
            hash ^= Name.GetHashCode();
        }
        if (Initial.Length != 0)
        {
            hash ^= Initial.GetHashCode();
        }
        hash ^= children_.GetHashCode();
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
        // WriteRawMessage routes into InternalWriteTo below.
        output.WriteRawMessage(this);
    }

    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        // Fields are written in field-number order and skipped when null or empty, so an
        // all-default branch writes no bytes apart from its unknown fields.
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
        if (Name.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(Name);
        }
        if (Initial.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(Initial);
        }
        children_.WriteTo(ref output, _repeated_children_codec);
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    public int CalculateSize()
    {
        var size = 0;
        if (id_ != null)
        {
            // Each tag fits in one byte because every field number is below 16, hence the fixed 1
            // added before each field's length-prefixed size.
            size += 1 + CodedOutputStream.ComputeMessageSize(Id);
        }
        if (subjectId_ != null)
        {
            size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
        }
        if (Name.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(Name);
        }
        if (Initial.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(Initial);
        }
        size += children_.CalculateSize(_repeated_children_codec);
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    /// <summary>
    /// Uid fields merge recursively, strings are overwritten only when the other value is
    /// non-empty, and children are appended rather than replaced. A null argument changes nothing.
    /// </summary>
    public void MergeFrom(Branch other)
    {
        if (other == null)
        {
            return;
        }
        if (other.id_ != null)
        {
            if (id_ == null)
            {
                // Only creating the Uid goes through the setter and raises PropertyChanged. The
                // MergeFrom below then changes that Uid in place.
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
        if (other.Name.Length != 0)
        {
            Name = other.Name;
        }
        if (other.Initial.Length != 0)
        {
            Initial = other.Initial;
        }
        // Because children are appended, merging the same branch twice duplicates its children.
        children_.Add(other.children_);
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of input, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group, and returning leaves that tag for the
            // enclosing parser.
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
                    // The assignment goes through the setter, so parsing raises PropertyChanged
                    // for each field it changes.
                    Name = input.ReadString();
                    break;
                case 34:
                    Initial = input.ReadString();
                    break;
                case 42:
                    children_.AddEntriesFrom(ref input, _repeated_children_codec);
                    break;
                default:
                    // Unrecognised tags are stored and written out again, so a round trip keeps
                    // fields this type does not declare.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }

    /// <summary>
    /// CallerMemberName supplies the calling property's name, for example "Name" from the Name
    /// setter.
    /// </summary>
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
