/*
 * Applies a chosen sign code to a signing schedule container. When the container has no message,
 * Action routes the code to the edit view model's done, not-done or postpone call. Otherwise it
 * passes the container to ChangeList, and the edit view model must then be a
 * SignStrategyComponentEditViewModel or the cast throws.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Server.Components.Signing;

public partial class SigningScheduleMessageContainerComponent : ComponentBase
{
    private bool isInput;

    [Parameter] public SigningScheduleMessageContainer? Container { get; set; }
    [Parameter] public Module.Care.SignStrategy? SignStrategy { get; set; }
    [Parameter] public SignCode SignCode { get; set; }
    [Parameter] public string? Info { get; set; }

    private async Task Action()
    {
        // Container, SignStrategy and its EditViewModel must be set before this runs, since the
        // null-forgiving operators add no runtime check.
        if (Container!.Message == null)
        {
            // A code with no case here leaves the container unchanged.
            switch (SignCode)
            {
                case SignCode.Done:
                    // Only this path is awaited; the other calls are made without awaiting.
                    await SignStrategy!.EditViewModel!.SetDone(Container!);
                    break;
                case SignCode.Ill:
                    // Ill, Revoke, NotDone, Missed and Cancelled all use SetNotDone, differing
                    // only in the code passed on.
                    SignStrategy!.EditViewModel!.SetNotDone(Container!, SignCode.Ill);
                    break;
                case SignCode.Revoke:
                    SignStrategy!.EditViewModel!.SetNotDone(Container!, SignCode.Revoke);
                    break;
                case SignCode.NotDone:
                    SignStrategy!.EditViewModel!.SetNotDone(Container!, SignCode.NotDone);
                    break;
                case SignCode.Missed:
                    SignStrategy!.EditViewModel!.SetNotDone(Container!, SignCode.Missed);
                    break;
                case SignCode.Cancelled:
                    SignStrategy!.EditViewModel!.SetNotDone(Container!, SignCode.Cancelled);
                    break;
                case SignCode.Postpone:
                    SignStrategy!.EditViewModel!.Postpone(Container!);
                    break;
            }
        }
        else
        {
            ((SignStrategyComponentEditViewModel)SignStrategy!.EditViewModel!).ChangeList(Container);
        }
    }
}
