namespace Telbezo.Data.DataObject;
public interface IDataObjectEditVM
{
  /// <summary>
  /// Starts editing an object that has already been loaded.
  /// </summary>
  Task StartEdit(IDataObject d);
}
