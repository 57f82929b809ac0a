using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Forms;
using Telbezo.Data.Poco;

namespace Telbezo.Data.Adm;

using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Web;

public sealed partial class Address : IDataObject, IWithClean, IWithInformationProviderData
{
    string[] IWithInformationProviderData.InformationProviderNames => ["address"];
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Adm, "F=address");

    public IEnumerable<Field> GetFields()
    {
        yield return new FieldMD("Adresse", GetAddressWithLinkMD());
        if (!string.IsNullOrEmpty(Phone1) || !string.IsNullOrEmpty(Phone2))
            yield return new FieldMD("Telefon", string.Join(Environment.NewLine, new[] { Phone1, Phone2 }.Where(x => !string.IsNullOrEmpty(x)).Select(GetPhonesAsMD)));
        if (!string.IsNullOrEmpty(EMail))
            yield return new FieldMD("Mail", GetMailAsMD(EMail));
    }

    public static string GetPhonesAsMD(string phone)
    {
        if (string.IsNullOrEmpty(phone))
            return string.Empty;
        return PhonePattern().Replace(phone, m => $"[{m.Value}](tel:{m.Value.Replace(" ", "")})");
    }
    static string GetMailAsMD(string mail)
    {
        if (string.IsNullOrEmpty(mail))
            return string.Empty;
        var match = MailPattern().Match(mail);
        if (match.Success)
            return mail.Replace(match.Value, $"[{match.Value}](mailto:{match.Value.Replace(" ", "")})");
        return mail;
    }

    public string GetAddressText(bool showPhoneAndMail = false, bool skipÖsterreich = true)
    {
        var sb = new System.Text.StringBuilder();
        if (!string.IsNullOrEmpty(Line1))
            sb.AppendLine(Line1);
        if (!string.IsNullOrEmpty(Street))
            sb.AppendLine(Street);
        if (!string.IsNullOrEmpty(Postcode) && !string.IsNullOrEmpty(City))
            sb.AppendLine($"{Postcode} {City}");
        if (!string.IsNullOrEmpty(Country))
        {
            if (!skipÖsterreich || Country != "Österreich")
                sb.AppendLine(Country);
        }

        if (showPhoneAndMail)
        {
            if (!string.IsNullOrEmpty(Phone1))
                sb.AppendLine(Phone1);
            if (!string.IsNullOrEmpty(Phone2))
                sb.AppendLine(Phone2);
            if (!string.IsNullOrEmpty(EMail))
                sb.AppendLine(EMail);
        }

        return sb.ToString();
    }

    public string GetAddressWithLinkMD()
    {
        var _append = new List<string>();
        if (!string.IsNullOrEmpty(Line1))
            _append.Add(Line1);
        if (!string.IsNullOrEmpty(Street))
            _append.Add(Street);
        if (!string.IsNullOrEmpty(Postcode) && !string.IsNullOrEmpty(City))
            _append.Add(Postcode + " " + City);
        if (!string.IsNullOrEmpty(Country) && Country != "Österreich")
            _append.Add(Country);

        return $"[{string.Join(Environment.NewLine, _append)}](https://www.openstreetmap.org/search?query={HttpUtility.UrlEncode(string.Join(",", _append))}){{:target=\"_blank\"}}";
    }

    void IWithClean.Clean()
    {
        City = City.Trim();
        Country = Country.Trim();
        EMail = EMail.Trim();
        Line1 = Line1.Trim();
        Phone1 = Phone1.Trim();
        Phone2 = Phone2.Trim();
        Postcode = Postcode.Trim();
        Street = Street.Trim();
    }

    [GeneratedRegex(@"\+?[0-9]+([ |\-|\/]*[0-9])*")]
    public static partial Regex PhonePattern();
    [GeneratedRegex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$")]
    private static partial Regex MailPattern();
}
