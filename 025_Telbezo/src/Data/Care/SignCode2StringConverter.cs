/*
 * Maps each SignCode value to a fixed German label string for display.
 */
namespace Telbezo.Data.Care
{
    public class SignCode2StringConverter
    {
        public string Convert(SignCode code)
        {
            // None yields an empty string, while any value not listed, such as an undefined cast
            // number, falls to the discard arm and returns null.
            var returnValue = code switch
            {
                SignCode.Done => "erledigt",
                SignCode.DoneByOther => "von anderen",
                SignCode.DoneBySelf => "selbst",
                SignCode.NotPossible => "nicht möglich",
                SignCode.NotRequired => "nicht notwendig",
                SignCode.Postpone => "verschoben",
                SignCode.NotWelcomed => "nicht erwünscht",
                SignCode.None => "",
                _ => null
            };
            return returnValue;
        }
    }
}
