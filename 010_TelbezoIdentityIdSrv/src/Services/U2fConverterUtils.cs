/*
 * Converts a 65-byte U2F public key into a COSE key as a CBOR map. The raw bytes are wrapped in a
 * CNG public key blob and imported, then the exported curve and coordinates are written beside EC2
 * and ES256 labels.
 */
using Fido2NetLib.Cbor;

using Fido2NetLib.Objects;

using System;

using System.Security.Cryptography;

namespace Telbezo.Identity.IdSrv.Services
{
    public static class U2fConverterUtils
    {
        public static CborObject CreateFromU2fRegistrationData(byte[] keyHandleData, byte[] publicKeyData)
        {
            var key = new ECDsaCng(ConvertPublicKey(publicKeyData));

            var output = new CborMap();
            output.Add((long)COSE.KeyCommonParameter.KeyType, (long)COSE.KeyType.EC2);
            output.Add((long)COSE.KeyCommonParameter.Alg, (int)COSE.Algorithm.ES256);

            ECParameters keyData = key.ExportParameters(false);

            // The curve label is written only when the exported curve's friendly name matches
            // P-256; otherwise the map lacks it.
            if (keyData.Curve.Oid.FriendlyName?.Equals(ECCurve.NamedCurves.nistP256.Oid.FriendlyName) == true)
            {
                output.Add((long)COSE.KeyTypeParameter.Crv, (int)COSE.EllipticCurve.P256);
            }

            if (keyData.Q.X != null && keyData.Q.Y != null)
            {
                output.Add((long)COSE.KeyTypeParameter.X, keyData.Q.X);
                output.Add((long)COSE.KeyTypeParameter.Y, keyData.Q.Y);
            }

            return output;
        }

        public static CngKey ConvertPublicKey(byte[] rawData)
        {
            // Null input or any length other than 65 throws before copying.
            if (rawData == null || rawData.Length != 65)
            {
                throw new Exception();
            }

            byte[] magic = { 0x45, 0x43, 0x53, 0x31, 0x20, 0x00, 0x00, 0x00 };

            byte[] updatedKey = new byte[72];

            Array.Copy(magic, 0, updatedKey, 0, 8);
            // The leading input byte is dropped, and the remaining 64 bytes follow the 8-byte
            // header, filling the 72-byte blob exactly.
            Array.Copy(rawData, 1, updatedKey, 8, 64);

            CngKey result = CngKey.Import(updatedKey, System.Security.Cryptography.CngKeyBlobFormat.EccPublicBlob);

            return result;
        }
    }
}
