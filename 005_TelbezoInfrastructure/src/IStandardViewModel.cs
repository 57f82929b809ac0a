/*
 * View models whose current entity can be switched by id.
 */
using Telbezo.Data;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure;
public interface IStandardViewModel
{
  void SetCurrent(Uid id);
}
