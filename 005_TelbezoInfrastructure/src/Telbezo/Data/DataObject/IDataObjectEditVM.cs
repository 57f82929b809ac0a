namespace Telbezo.Data.DataObject;
public interface IDataObjectEditVM
{
  /// <summary>
  /// Starts editing an object that has already been loaded.
  /// </summary>
  Task StartEdit(IDataObject d);
}

/// <summary>
/// An editor of data objects of type T.
/// </summary>
public interface IDataObjectEditVM<T> : IDataObjectEditVM where T : IDataObject
{
}
