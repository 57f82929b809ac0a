/*
 * Asynchronous logout contract; callers await the Task that Logout returns.
 */
using System.Threading.Tasks;

namespace Telbezo.Infrastructure
{
    public interface ILogoutStrategy
    {
        Task Logout();
    }
}
