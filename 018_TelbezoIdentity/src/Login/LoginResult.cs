/*
 * Base type for login outcomes, whose helpers classify a result by its runtime subclass.
 */
namespace Telbezo.Identity.Login
{

    public abstract class LoginResult
    {
        public bool IsSucces() => this is SucceededLoginResult;
        public bool IsFailed() => this is FailedLoginResult;
        public bool RequiresSecondFactor() => this is RequiresSecondFactorLoginResult;
    }
}
