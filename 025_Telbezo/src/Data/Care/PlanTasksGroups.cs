using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Telbezo.Common.Interval;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Care;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class PlanTasksGroups : IDataObject, IWithClean, IMessage<PlanTasksGroups>, IBufferMessage
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.PlanTasksGroups);

    private static readonly MessageParser<PlanTasksGroups> _parser = new MessageParser<PlanTasksGroups>(() => new PlanTasksGroups());
    private UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<PlanTasksGroups> Parser => _parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => CareReflection.Descriptor.MessageTypes[6];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public PlanTasksGroups()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public PlanTasksGroups(PlanTasksGroups other) : this()
    {
        id_ = other.id_ != null ? other.id_.Clone() : null;
        subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
        groups_ = other.groups_.Clone();
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public PlanTasksGroups Clone() => new PlanTasksGroups(this);

    public const int IdFieldNumber = 1;
    private Uid id_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Uid Id
    {
        get => id_;
        set => id_ = value;
    }

    public const int SubjectIdFieldNumber = 2;
    private Uid subjectId_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Uid SubjectId
    {
        get => subjectId_;
        set => subjectId_ = value;
    }

    public const int GroupsFieldNumber = 3;
    private static readonly FieldCodec<PlanTasksGroupsEntry> _repeated_groups_codec = FieldCodec.ForMessage(26, PlanTasksGroupsEntry.Parser);
    private readonly RepeatedField<PlanTasksGroupsEntry> groups_ = new RepeatedField<PlanTasksGroupsEntry>();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public RepeatedField<PlanTasksGroupsEntry> Groups => groups_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) => Equals(other as PlanTasksGroups);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(PlanTasksGroups other)
    {
        if (other is null)
            return false;
        if (ReferenceEquals(other, this))
            return true;
        if (!Equals(Id, other.Id))
            return false;
        if (!Equals(SubjectId, other.SubjectId))
            return false;
        if (!groups_.Equals(other.groups_))
            return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (id_ != null)
            hash ^= Id.GetHashCode();
        if (subjectId_ != null)
            hash ^= SubjectId.GetHashCode();
        hash ^= groups_.GetHashCode();
        if (_unknownFields != null)
            hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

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
        if (subjectId_ != null)
        {
            output.WriteRawTag(18);
            output.WriteMessage(SubjectId);
        }
        groups_.WriteTo(ref output, _repeated_groups_codec);
        if (_unknownFields != null)
            _unknownFields.WriteTo(ref output);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (id_ != null)
            size += 1 + CodedOutputStream.ComputeMessageSize(Id);
        if (subjectId_ != null)
            size += 1 + CodedOutputStream.ComputeMessageSize(SubjectId);
        size += groups_.CalculateSize(_repeated_groups_codec);
        if (_unknownFields != null)
            size += _unknownFields.CalculateSize();
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(PlanTasksGroups other)
    {
        if (other is null)
            return;
        if (other.id_ != null)
        {
            if (id_ == null)
                Id = new Uid();
            Id.MergeFrom(other.Id);
        }
        if (other.subjectId_ != null)
        {
            if (subjectId_ == null)
                SubjectId = new Uid();
            SubjectId.MergeFrom(other.SubjectId);
        }
        groups_.Add(other.groups_);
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
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    if (id_ == null)
                        Id = new Uid();
                    input.ReadMessage(Id);
                    break;
                case 18:
                    if (subjectId_ == null)
                        SubjectId = new Uid();
                    input.ReadMessage(SubjectId);
                    break;
                case 26:
                    groups_.AddEntriesFrom(ref input, _repeated_groups_codec);
                    break;
            }
        }
    }

    void IWithClean.Clean()
    {
        List<PlanTasksGroupsEntry> groups = Groups.OrderBy(x => x.Name).ToList();
        PlanTasksGroupsEntry? ptg;
        while ((ptg = groups.GroupBy(x => x.Name).Where(x => x.Count() > 1).Select(x => x.Last()).FirstOrDefault()) is not null)
            groups.Remove(ptg);

        groups = groups.OrderBy(x => x.Name).ToList();
        bool isChanged = groups.Count != Groups.Count;

        if (isChanged is false)
            for (int i = 0; i < groups.Count; i++)
                if (groups[i] != Groups[i])
                {
                    isChanged = true;
                    break;
                }

        if (isChanged)
        {
            Groups.Clear();
            Groups.Add(groups);
        }
    }

    public void Apply(IEnumerable<PlanTaskScope> pts)
    {
        if (this is not null)
            foreach (var pt in pts.Where(x => x.Interval.IsLikeGroupInterval()))
            {
                var ilg = IntervalIncrementorHelper.Create(pt.Interval, LocalDate.MinValue, LocalDate.MaxValue) as IntervalIncrementorLikeGroup;
                var ptg = Groups.Where(x => x.Name == ilg.Group).FirstOrDefault();
                if (ptg is not null && string.IsNullOrEmpty(ptg.Interval) is false)
                {
                    pt.From = ptg.From ?? pt.From;
                    pt.To = LocalDate.Min(ptg.To, pt.To);
                    pt.Interval = ptg.Interval;
                    pt.Timing = ptg.Timing;
                }
            }
    }
}
