/*
 * E-mail check: a dotted local part, then @, then a domain ending in two to four letters or four
 * dotted numeric groups.
 */
using System.Windows.Controls;

namespace Telbezo.Infrastructure.ValidationRules;

public class EMailValidationRule : RegexValidationRule
{
    public EMailValidationRule()
    {
        RegexText =
            @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$";
        ErrorMessage = "Keine gültige Mailadresse!";
    }
}
