// Stand-in for Joonasw.AspNetCore.SecurityHeaders: AddCsp registers a per-request nonce service
// whose nonce (nonceByteAmount random bytes, Base64) a page puts on its inline scripts and the
// Content-Security-Policy header names.
using System.Security.Cryptography;
using Microsoft.Extensions.DependencyInjection;

namespace Joonasw.AspNetCore.SecurityHeaders
{
    public interface ICspNonceService
    {
        string GetNonce();
    }

    public class CspNonceService : ICspNonceService
    {
        private readonly string _nonce;

        public CspNonceService(int nonceByteAmount = 32)
        {
            _nonce = Convert.ToBase64String(RandomNumberGenerator.GetBytes(nonceByteAmount));
        }

        public string GetNonce() => _nonce;
    }

    public static class CspServiceCollectionExtensions
    {
        public static IServiceCollection AddCsp(this IServiceCollection services, int nonceByteAmount = 32)
        {
            services.AddScoped<ICspNonceService>(_ => new CspNonceService(nonceByteAmount));
            return services;
        }
    }
}
