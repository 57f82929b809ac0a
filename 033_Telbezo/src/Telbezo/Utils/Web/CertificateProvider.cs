/*
 * Picks one current certificate, either from the LocalMachine personal store by thumbprint or from
 * .cer files in a certs directory, and lists the other certificates found there. The constructor
 * settles the directory and the choice once. A thumbprint present in the store wins; failing that,
 * a file with that thumbprint; failing that, the file with the latest expiry. Get loads that
 * choice on each call, and GetOldCertificates yields the remaining loadable .cer files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging;

namespace Telbezo.Utils.Web
{
    public class CertificateProvider
    {
        private readonly ILogger? _logger;
        /// <summary>
        /// Holds only thumb with an empty file for a store match, and both for a file match. Both
        /// are empty strings when the directory holds no loadable .cer, and both null when nothing
        /// was searched.
        /// </summary>
        private readonly (string? thumb, string? file) _certInfo;
        private readonly string _certsPath;

        public CertificateProvider(string certThumb, string certsPath, ILogger? logger)
        {
            _logger = logger;
            _certsPath = GetCertsPath(certsPath);
            if (!string.IsNullOrEmpty(_certsPath))
            {
                _logger?.LogDebug("Certspath is '{path}'", _certsPath);
            }

            _certInfo = GetCertInfo(certThumb, _certsPath);
            if (!string.IsNullOrEmpty(_certInfo.thumb))
            {
                _logger?.LogDebug("Certs is '{thumb}'", _certInfo.thumb);
            }
        }

        /// <summary>
        /// Files are loaded without keys and compared by thumbprint case-insensitively, so the
        /// selected certificate is skipped, including a file copy of a store-chosen one. The
        /// directory is read lazily, when the sequence is enumerated.
        /// </summary>
        public IEnumerable<X509Certificate2> GetOldCertificates()
        {
            if (string.IsNullOrEmpty(_certsPath))
            {
                yield break;
            }

            foreach (var file in Directory.GetFiles(_certsPath, "*.cer"))
            {
                var c = CertHelper.LoadCert(file, false);
                if (c != null)
                {
                    if (!string.Equals(_certInfo.thumb, c.Thumbprint, StringComparison.OrdinalIgnoreCase))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// The store is queried only when a thumbprint is set without a file, and it is searched
        /// again on every call.
        /// </summary>
        public X509Certificate2? Get(bool includePrivateKey)
        {
            X509Certificate2? cert = null;
            if (string.IsNullOrEmpty(_certInfo.file) && !string.IsNullOrEmpty(_certInfo.thumb))
            {
                _logger?.LogDebug("Get Cert " + _certInfo.thumb);
                var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                var c = store.Certificates.Find(
                    X509FindType.FindByThumbprint,
                    _certInfo.thumb,
                    false);
                if (c.Count > 0)
                {
                    cert = c[0];
                }

                store.Close();

                if (cert == null)
                {
                    _logger?.LogWarning(
                        $"Cannot find the certificate '{_certInfo.thumb}' in {StoreName.My},{StoreLocation.LocalMachine}.");
                }
            }
            else if (!string.IsNullOrEmpty(_certInfo.file))
            {
                cert = CertHelper.LoadCert(_certInfo.file, includePrivateKey);
            }

            // The result is matched to the request. A certificate with a key is rebuilt from its
            // public export when no key is wanted, and one without a key becomes null when a key
            // is required, e.g. Get(true) for a .cer whose .key file is missing.
            if (cert != null)
            {
                if (cert.HasPrivateKey && !includePrivateKey)
                {
                    cert = X509CertificateLoader.LoadCertificate(cert.Export(X509ContentType.Cert));
                }
                else if (!cert.HasPrivateKey & includePrivateKey)
                {
                    cert = null;
                }
            }

            return cert;
        }

        /// <summary>
        /// A missing path is replaced by searching AppContext.BaseDirectory and up to four of its
        /// ancestors, five levels in all, for a child directory named "certs". The result is empty
        /// if none is found.
        /// </summary>
        private static string GetCertsPath(string certPath)
        {
            if (!Directory.Exists(certPath))
            {
                certPath = string.Empty;
            }

            if (string.IsNullOrEmpty(certPath))
            {
                var c = 0;
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (c++ < 5)
                {
                    var dir2 = dir.GetDirectories().Where(x => string.Equals(x.Name, "certs", StringComparison.OrdinalIgnoreCase))
                        .FirstOrDefault();
                    if (dir2 != null)
                    {
                        certPath = dir2.FullName;
                        break;
                    }

                    dir = dir.Parent;
                    if (dir == null)
                    {
                        break;
                    }
                }
            }
            else
            {
                // An existing directory with no .cer at its top level is swapped for the directory
                // of the first .cer found anywhere beneath it. With none at all, the path is kept.
                if (!Directory.GetFiles(certPath, "*.cer").Any())
                {
                    if (Directory.GetFiles(certPath, "*.cer", SearchOption.AllDirectories).FirstOrDefault() is { } certFile)
                    {
                        if (!string.IsNullOrEmpty(certFile))
                        {
                            certPath = new FileInfo(certFile).Directory!.FullName;
                        }
                    }
                }
            }

            return certPath;
        }

        private static (string? thumb, string? file) GetCertInfo(string? certThumb, string certpath)
        {
            if (!string.IsNullOrEmpty(certThumb))
            {
                using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
                {
                    store.Open(OpenFlags.ReadOnly);
                    var c = store.Certificates.Find(
                        X509FindType.FindByThumbprint,
                        certThumb,
                        false);
                    store.Close();
                    if (c.Count > 0)
                    {
                        return (certThumb, string.Empty);
                    }
                }
            }

            // A file matching certThumb returns at once; otherwise the latest NotAfter wins, with
            // ties keeping the earliest enumerated file. Expired files still compete, since
            // loading without keys skips the date check.
            if (!string.IsNullOrEmpty(certpath))
            {
                (DateTime NotAfter, string? Thumb, string File) maxCertInfo = (DateTime.MinValue, string.Empty, string.Empty);
                foreach (var file in Directory.GetFiles(certpath, "*.cer"))
                {
                    var cert = CertHelper.LoadCert(file, false);
                    if (cert != null)
                    {
                        if (string.Equals(cert.Thumbprint, certThumb, StringComparison.OrdinalIgnoreCase))
                        {
                            return (cert.Thumbprint, file);
                        }

                        if (cert.NotAfter > maxCertInfo.NotAfter)
                        {
                            maxCertInfo = (cert.NotAfter, cert.Thumbprint, file);
                        }
                    }
                }

                return (maxCertInfo.Thumb, maxCertInfo.File);
            }

            // A thumbprint absent from the store and no usable directory give (null, null), so Get
            // returns null.
            return default;
        }
    }
}
