/*
 * Sorts SignCode values into two predicate groups: a done group of three completion codes and a
 * planned-but-not-done group of three codes for required-no-longer, impossible or refused.
 */
namespace Telbezo.Data.Care
{
    public static class SignCodeExtensions
    {
        public static bool IsDone(this SignCode signCode)
        {
            return signCode switch
            {
                SignCode.Done => true,
                SignCode.DoneByOther => true,
                SignCode.DoneBySelf => true,
                _ => false
            };
        }

        /// <summary>
        /// Postpone and None return false here and also from IsDone, so they belong to neither
        /// group.
        /// </summary>
        public static bool IsPlanedButNotDone(this SignCode signCode)
        {
            return signCode switch
            {
                SignCode.NotRequired => true,
                SignCode.NotPossible => true,
                SignCode.NotWelcomed => true,
                _ => false
            };
        }
    }
}
