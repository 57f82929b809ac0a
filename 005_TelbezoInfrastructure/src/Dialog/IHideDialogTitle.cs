/*
 * A dialog that can close itself with a result object.
 */
namespace Telbezo.Infrastructure.Dialog;
public interface IHideDialogTitle
{
  void Close(Object dialogResult);
}
