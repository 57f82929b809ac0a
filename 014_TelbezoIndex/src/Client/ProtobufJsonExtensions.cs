/*
 * Adds a converter factory so System.Text.Json hands every IMessage type to the protobuf
 * JsonParser and JsonFormatter instead of mapping its properties by reflection.
 */
namespace Telbezo.Index.Client
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    using Google.Protobuf;
    using Google.Protobuf.Reflection;

    /// <summary>
    /// Lets System.Text.Json read and write generated protobuf messages through the protobuf JSON
    /// mapping (lowerCamelCase field names), as the index service expects.
    /// </summary>
    public static class ProtobufJsonExtensions
    {
        public static JsonSerializerOptions AddProtobufSupport(this JsonSerializerOptions options)
        {
            options.Converters.Add(new ProtobufMessageConverterFactory());
            return options;
        }

        private sealed class ProtobufMessageConverterFactory : JsonConverterFactory
        {
            /// <summary>
            /// Covers every generated message once the factory is added.
            /// </summary>
            public override bool CanConvert(Type typeToConvert) => typeof(IMessage).IsAssignableFrom(typeToConvert);

            public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
                => (JsonConverter)Activator.CreateInstance(typeof(ProtobufMessageConverter<>).MakeGenericType(typeToConvert));
        }

        private sealed class ProtobufMessageConverter<T> : JsonConverter<T>
            where T : IMessage
        {
            /// <summary>
            /// Read once per closed message type from the generated class's static Descriptor,
            /// which the parser needs to know what to build.
            /// </summary>
            private static readonly MessageDescriptor Descriptor =
                (MessageDescriptor)typeof(T).GetProperty("Descriptor").GetValue(null);

            public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly the current value, leaving the reader positioned
                // after it; its raw text then goes to the protobuf parser.
                using var document = JsonDocument.ParseValue(ref reader);
                return (T)JsonParser.Default.Parse(document.RootElement.GetRawText(), Descriptor);
            }

            /// <summary>
            /// The formatter's JSON text is written unchanged as the value.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
                => writer.WriteRawValue(JsonFormatter.Default.Format(value));
        }
    }
}
