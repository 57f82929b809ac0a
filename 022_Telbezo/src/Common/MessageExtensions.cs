using Google.Protobuf;

namespace Telbezo.Common
{
    public static class MessageExtensions
    {
        /// <summary>
        /// Sets every field of the message back to its default (empty lists and maps, unset
        /// messages).
        /// </summary>
        public static void Clear(this IMessage message)
        {
            foreach (var field in message.Descriptor.Fields.InFieldNumberOrder())
                field.Accessor.Clear(message);
        }

        /// <summary>
        /// The SHA-256 of the message's wire bytes: equal for equal field values, so a change can be told.
        /// </summary>
        public static byte[] GetSHA256(this IMessage message)
            => System.Security.Cryptography.SHA256.HashData(message.ToByteArray());
    }
}
