namespace Telbezo.Infrastructure.Session
{
   /// <summary>
   /// Stategie zur Prüfung eines Namens gegen die Daten im Zertifikat
   /// </summary>
   public class X509CertificateNameCheckStrategy
   {
      /// <summary>
      /// True only when both the surname and the given name from the certificate subject occur as
      /// substrings of the requested name, after Clean. Empty input or a missing field gives false.
      /// </summary>
      public bool Check(string subjectName, string certSubject)
      {
         bool result = false;
         if (!string.IsNullOrEmpty(subjectName) && !string.IsNullOrEmpty(certSubject))
         {
            // Achtung: diese Überprüfung ist unsicher!
            // Leicht zu fälschen, da Name außer der Groß/Kleinschreibung ggf. überprüft wird.
            // Hintergrund: Wir benötigen KEINE Prüfung gegen Betrug.
            // bei der das System im Wiederholungsfall eine Aktion verweigert wenn ein falscher Name angegeben wird.
            // Grund: das E-Mail Verfahren hört auf zu senden.
            var subj = Clean(subjectName); // angefordert bei der BNotK

            // ergibt den Nachnamen
            var sn = Clean(X509Helper.GetSName(certSubject));   // im Zertifikat
            result = !string.IsNullOrEmpty(sn) && subj.Contains(sn);

            // prüfen des Vornamens
            if (result)
            {
               // ergibt den Vornamen
               var gn = Clean(X509Helper.GetGivenName(certSubject));
               result = !string.IsNullOrEmpty(gn) && subj.Contains(gn);
            }
         }
         return result;
      }

      /// <summary>
      /// Lowercases and spells out umlauts, so "Müller" becomes "mueller" and matches a requested
      /// name written that way.
      /// </summary>
      private string Clean(string s)
      {
         if (!string.IsNullOrEmpty(s))
         {
            return s.ToLower()
               .Replace("ö", "oe")
               .Replace("ä", "ae")
               .Replace("ü", "ue")
               .ToLower();
         }
         return string.Empty;
      }
   }
}
