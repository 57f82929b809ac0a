/*
 * Loads X.509 certificates either from PEM .cer files with matching .key files or from .pfx files,
 * and assembles a signing set plus an encryption certificate. LoadSigningAndEncryptionCerts takes
 * the given .cer as the main signing certificate and adds other .cer files in its folder with the
 * same subject. It then loads the encryption .pfx from a sibling "encrypt" folder, creating a
 * self-signed one first if it is absent. LoadCert looks for each private key in a sibling "keys"
 * folder, under the certificate's file name.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging;
using Telbezo.Utils;

namespace Telbezo.Utils.Web
{
    public static class CertHelper
    {
        /// <summary>
        /// An empty path gives (null, null). If the main certificate cannot be loaded, the signing
        /// array comes back empty.
        /// </summary>
        public static (X509Certificate2[]?, X509Certificate2?) LoadSigningAndEncryptionCerts(
            string certFile,
            ILogger? logger = null)
        {
            if (!string.IsNullOrEmpty(certFile))
            {
                var signing = new List<X509Certificate2>();
                var mainCert = LoadCert(certFile, true, logger);
                if (mainCert != null)
                {
                    signing.Add(mainCert);
                    // Only the main certificate's own directory is scanned, not subfolders, and
                    // the main file is skipped by a case-insensitive name comparison.
                    foreach (var certFileOther in new FileInfo(certFile).Directory!.GetFiles()
                                 .Where(x => x.Extension.Equals(".cer", StringComparison.OrdinalIgnoreCase))
                                 .Where(x => x.Name.Equals(new FileInfo(certFile).Name,
                                     StringComparison.OrdinalIgnoreCase) == false)
                                 .Select(x => x.FullName)
                                 .ToArray())
                    {
                        var other = LoadCert(certFileOther, true, logger);
                        if (other != null)
                        {
                            // Only other certificates with the same subject but a different serial
                            // count as extra signing certificates, so the main one is not added
                            // twice; one whose private key was not loaded cannot sign and is left out.
                            if (other.Subject == mainCert.Subject && other.SerialNumber != mainCert.SerialNumber && other.HasPrivateKey)
                            {
                                signing.Add(other);
                            }
                        }
                    }
                }

                // For certs/site.cer, the encryption file is encrypt/site.pfx, next to certs under
                // the same parent directory.
                var encryptFile =
                    Path.Combine(new FileInfo(certFile).Directory!.Parent!.FullName, "encrypt",
                        new FileInfo(certFile).Name.Replace(".cer", ".pfx"));
                // A new certificate is generated only when the file is missing and the main
                // certificate loaded. It reuses the main subject name with a 2048-bit RSA key, is
                // limited to key encipherment, and is valid ten years from now. It is exported
                // with the empty password that LoadCert uses to read it back.
                if (!File.Exists(encryptFile) && mainCert != null)
                {
                    var dir = new FileInfo(encryptFile).Directory!.FullName;
                    if (!Directory.Exists(dir))
                    {
                        Serilog.Log.Debug("CreateDirectory: {dir}", dir);
                        Directory.CreateDirectory(dir);
                    }

                    Serilog.Log.Debug("Creating encryption certificate: {file}", encryptFile);
                    using (var rsa = RSA.Create(2048))
                    {
                        var req = new CertificateRequest(
                            mainCert.SubjectName,
                            rsa,
                            HashAlgorithmName.SHA256,
                            RSASignaturePadding.Pkcs1);
                        req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyEncipherment,
                            true));
                        var encryption = req.CreateSelfSigned(DateTimeOffset.UtcNow,
                            DateTimeOffset.UtcNow.AddYears(10));
                        File.WriteAllBytes(encryptFile, encryption.Export(X509ContentType.Pfx, string.Empty));
                    }
                }

                var encryptionCert = LoadCert(encryptFile, true, logger);
                return (signing.ToArray(), encryptionCert);
            }

            return (null, null);
        }

        private static readonly string KeysPath = "keys";

        public static X509Certificate2? LoadCert(string? certFile, bool withPrivateKey, ILogger? logger = null)
        {
            X509Certificate2? cert = null;
            // certFile must not be null. A name ending in neither .pfx nor .cer yields null.
            if (certFile!.EndsWith(".pfx", StringComparison.OrdinalIgnoreCase))
            {
                logger?.LogDebug("using pfx '{file}'", certFile);
                cert = X509CertificateLoader.LoadPkcs12FromFile(
                    certFile,
                    "",
                    X509KeyStorageFlags.EphemeralKeySet);
            }
            else if (certFile.EndsWith(".cer", StringComparison.OrdinalIgnoreCase))
            {
                logger?.LogDebug("using cer+key '{file}'", certFile);
                try
                {
                    // The certificate is first read without its key so its validity dates can be
                    // checked. A read failure is logged and yields null.
                    cert = X509Certificate2.CreateFromPem(File.ReadAllText(certFile));
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "LoadCert");
                    return null;
                }

                // For dir/certs/site.cer, the key is expected at dir/keys/site.key. The range
                // [..^4] strips the four-character extension.
                var keyDir = Path.Combine(new FileInfo(certFile).Directory?.Parent?.FullName ?? string.Empty,
                    KeysPath);
                var certFileName = new FileInfo(certFile).Name;
                var keyFile = Path.Combine(keyDir, $"{certFileName[..^4]}.key");
                // If the key file is missing or the certificate is outside its validity window,
                // the public-only certificate from the first read is still returned below.
                if (File.Exists(keyFile) && cert.NotAfter >= DateTime.Now &&
                    cert.NotBefore <= DateTime.Now)
                {
                    if (withPrivateKey)
                    {
                        try
                        {
                            cert = X509Certificate2.CreateFromPemFile(certFile, keyFile);
                        }
                        catch (Exception e)
                        {
                            Serilog.Log.Error(e, "LoadCert");
                            return null;
                        }

                        // On Windows, the certificate and key are exported to PFX bytes with an
                        // empty password and imported again, so the returned instance holds a key
                        // loaded from PKCS#12 rather than from PEM.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                            cert =
                                X509CertificateLoader.LoadPkcs12(
                                    cert.Export(X509ContentType.Pfx, ""),
                                    "");
                        }
                    }

                    return cert;
                }
            }

            return cert;
        }
    }
}
