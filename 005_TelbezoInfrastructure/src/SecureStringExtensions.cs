using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Telbezo.Infrastructure
{
    /// <summary>
    /// Converts a SecureString back to an ordinary managed string, which stays in memory until
    /// collected.
    /// </summary>
    public static class SecureStringExtensions
    {
        /// <summary>
        /// Die SecureString-Klasse dient in erster Linie
        /// dazu ein Kennwort im Hauptspeicher eines Computers so zu speichern,
        /// dass es nicht auf herkömmliche Art und Weise im Speicher ausgelesen werden kann.
        /// Die im Hauptspeicher gehaltenen Daten, die mit der SecureString-Klasse dargestellt sind, sind verschlüsselt.
        /// Diese Klasse ist nützlich, um vertrauliche Daten, wie z. B Kennwörter oder Schlüssel in einer Anwendung zu übergeben, ohne den Wert als reinen Text zu verfügbarmachen.
        /// </summary>
        /// <param name="securePassword"></param>
        /// <returns></returns>
        public static string ConvertToUnsecureString(this SecureString securePassword)
        {
            if (securePassword == null)
            {
                // Null is rejected up front rather than handed to the marshaller.
                throw new ArgumentNullException("securePassword");
            }

            // The unmanaged buffer holds the plain text; the finally block zeroes it before
            // freeing, so only the returned managed string keeps the characters.
            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }
    }
}
