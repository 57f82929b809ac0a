/*
 * Single-method contract exposing a parameterless, synchronous Deactivate2 call to implementers.
 */
namespace Telbezo.Infrastructure
{
    public interface IDeactivate2
    {
        void Deactivate2();
    }
}
