using Google.Protobuf;

namespace Telbezo.Data.DataObject;

/// <summary>
/// The id of a data object: its field "id" (number 1 in every data object message).
/// </summary>
public static class DataObjectIds
{
    public static Uid GetId(this IDataObject dataObject) =>
        dataObject?.Descriptor.FindFieldByName("id")?.Accessor.GetValue(dataObject) as Uid;

    public static void SetId(this IDataObject dataObject, Uid id) =>
        dataObject.Descriptor.FindFieldByName("id")?.Accessor.SetValue(dataObject, id);

    /// <summary>
    /// The id a stored data object carries in field 1, read without knowing its type; null when
    /// the bytes have none.
    /// </summary>
    public static Uid GetId(ByteString value)
    {
        if (value == null || value.IsEmpty) return null;
        var input = new CodedInputStream(value.ToByteArray());
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if (tag == 10) return Uid.Parser.ParseFrom(input.ReadBytes());
            input.SkipLastField();
        }

        return null;
    }
}
