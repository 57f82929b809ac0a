using Google.Protobuf;

namespace Telbezo.Data.DataObject;

/// <summary>
/// A versioned data object of a subject (name, address, note, plan ...): a protobuf message whose
/// type carries a static DoInfo naming its kind.
/// </summary>
public interface IDataObject : IMessage
{
    Uid SubjectId { get; set; }
}
