/*
 * Pulls single attribute values out of a certificate subject string with regular expressions. Each
 * getter returns null for a null or empty subject or when its pattern finds no match, and it uses
 * only the first match.
 */
using System.Text.RegularExpressions;

namespace Telbezo.Infrastructure.Session
{
	/// <summary>
	/// Hilfs-Funktionen zur Arbeit mit den X509 Zertifikaten in der Praxis
	/// </summary>
   public static class X509Helper
   {
      public static string GetSerial(string subject)
      {
         string value = null;
         if (!string.IsNullOrEmpty(subject))
         {
            Regex r = new Regex("SERIALNUMBER=\\d*");
            Match m = r.Match(subject);
            // 13 is the length of "SERIALNUMBER=", so "SERIALNUMBER=123, CN=X" gives "123"; the
            // key with no digits gives an empty string.
            if (m.Success)
               value = m.Value.Substring(13);
         }
         return value;
      }

      public static string GetSName(string subject)
      {
         string value = null;
         if (!string.IsNullOrEmpty(subject))
         {
            // The value stops at the first character that is neither a word character nor a space;
            // for example, "SN=Doe, G=Jane" gives "Doe".
            Regex r = new Regex("(SN|SURNAME)=(?<sn>[\\w ]+),?");
            Match m = r.Match(subject);
            if (m.Success)
               value = m.Groups["sn"].Value;
         }
         return value;
      }

      public static string GetCountry(string subject)
      {
         string value = null;
         if (!string.IsNullOrEmpty(subject))
         {
            Regex r = new Regex("C=(?<c>[\\w ]+),?");
            Match m = r.Match(subject);
            if (m.Success)
               value = m.Groups["c"].Value;
         }
         return value;
      }

      public static string GetCN(string subject)
      {
         string value = null;
         if (!string.IsNullOrEmpty(subject))
         {
            Regex r = new Regex("CN=[^,]*");
            Match m = r.Match(subject);
            // Drops the leading "CN="; the value runs to the next comma or to the end of the
            // string.
            if (m.Success)
               value = m.Value.Substring(3);
         }
         return value;
      }

      public static string GetGivenName(string subject)
      {
         string value = null;
         if (!string.IsNullOrEmpty(subject))
         {
            Regex r = new Regex("(G|GIVENNAME)=(?<gn>[\\w ]+),?");
            Match m = r.Match(subject);
            if (m.Success)
               value = m.Groups["gn"].Value;
         }
         return value;
      }
   }
}
