/*
 * Start returns a busy dialog, optionally titled; IsBusy reports the state.
 */
namespace Telbezo.Infrastructure.Busy
{
    public interface IIsBusyController
    {
        bool IsBusy { get; }

        IIsBusyDialog Start(string title = null);

        void StopAll();
    }
}
