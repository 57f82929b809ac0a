/*
 * Turns LINQ expressions into compact JSON text and back, using Serialize.Linq node trees and a
 * Newtonsoft serializer. When writing, Uid and LocalDate values are stored as a Guid and a
 * DateTime; reading them back as those types throws. On reading, type names can first be rewritten
 * in the raw JSON text. Only types from the Serialize.Linq node assembly may be named by "$type"
 * entries. Values whose declared type is object come back as Guid where possible.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Serialize.Linq;
using Serialize.Linq.Extensions;
using Serialize.Linq.Factories;
using Serialize.Linq.Interfaces;
using Serialize.Linq.Nodes;
using Serialize.Linq.Serializers;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace Telbezo.Data.Cqrs.ExpressionSerialization
{
    /// <summary>
    /// Overrides the stream paths of the Serialize.Linq JSON serializer so that every read and
    /// write uses the serializer set up in CreateSerializer.
    /// </summary>
    public class ExpressionNodeJsonSerializer : Serialize.Linq.Serializers.JsonSerializer
    {
        /// <inheritdoc />
        public override void Serialize<T>(Stream stream, T obj)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            var serializer = CreateSerializer();
            // The writer is not disposed, so the caller's stream stays open. Without the Flush
            // below, buffered text could stay in the writer and never reach the stream.
            var writer = new StreamWriter(stream);
            serializer.Serialize(writer, obj, typeof(T));
            writer.Flush();
        }

        /// <inheritdoc />
        public override T Deserialize<T>(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            var jsonReader = CreateSerializer();
            // The readers are not disposed either, so the stream stays open for the caller.
            return jsonReader.Deserialize<T>(new JsonTextReader(new StreamReader(stream)));
        }
        private JsonSerializer CreateSerializer()
        {
            // Auto writes a "$type" name only where the runtime type differs from the declared
            // type. Simple omits the assembly version, and the binder checks each name on the way
            // back in.
            var jsonSerializer = new JsonSerializer()
            {
                TypeNameHandling = TypeNameHandling.Auto,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                SerializationBinder = new NodeTypeBinder(),
                Formatting = Formatting.None
            };


            // Uid and LocalDate get their own converters, which turn each value into a Guid or
            // DateTime before writing. Members declared as object go through ReadUidAndLocalDate
            // when read.
            jsonSerializer.Converters.Add(new LocalDateConverter());
            jsonSerializer.Converters.Add(new UidConverter());
            jsonSerializer.Converters.Add(new ReadUidAndLocalDate());
            return jsonSerializer;
        }

        private sealed class NodeTypeBinder : Newtonsoft.Json.Serialization.DefaultSerializationBinder
        {
            public override Type BindToType(string? assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                // Any type from another assembly is refused, even if it resolves. Only node types
                // can be named in the JSON.
                if (type.Assembly != typeof(ExpressionNode).Assembly)
                {
                    throw new JsonSerializationException("Type not allowed: " + typeName);
                }
                return type;
            }
        }
    }

    public static class ExpressionSerializer
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("LinqKit",
            "LKK002: Expression uses an explicit type resulting in runtime casting")]
        public static string SerializeTelbezoDataTypes(Expression expression)
        {
            var jsonserializer = new ExpressionNodeJsonSerializer();
            var serialize =
                expression.ToJson(
                    GetDefaultFactory(expression, null),
                    jsonserializer);
            return serialize;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("LinqKit",
            "LKK002: Expression uses an explicit type resulting in runtime casting")]
        public static Expression<TDelegate> ToExpressionWithSystemDataTypes<TDelegate>(string expression,
            IEnumerable<KeyValuePair<Type, Type>> typeMapping)
        {
            if (typeMapping != null)
            {
                foreach (var kVP in typeMapping)
                {
                    // The \b anchors keep a key from matching inside a longer name. For example,
                    // "Telbezo.Data.Uid" is not replaced inside "Telbezo.Data.UidList", because no
                    // word boundary falls between "d" and "L". Mappings are applied in order, so a
                    // later key can match text that an earlier one wrote in.
                    var regex = new System.Text.RegularExpressions.Regex(@"\b" +
                                                                         System.Text.RegularExpressions.Regex.Escape(kVP.Key.FullName) +
                                                                         @"\b");

                    expression = regex.Replace(expression, kVP.Value.FullName);
                }
            }

            var jsonserializer = new ExpressionNodeJsonSerializer();
            try {
                var serialize = jsonserializer.Deserialize<ExpressionNode>(expression)
                    .ToExpression<TDelegate>();
                return serialize;
            } catch {
                // Logs the full JSON text after mapping, then rethrows the original exception
                // unchanged.
                Common.LoggingExtensions.Log(typeof(ExpressionSerializer)).Warn("ToExpressionWithSystemDataTypes failed: " + expression);
                throw;
            }
        }

        public static Type GetSelectResultType(string expression)
        {
            var jsonserializer = new ExpressionNodeJsonSerializer();
            var res = jsonserializer.Deserialize<ExpressionNode>(expression);
            // Index 1 is the second generic argument of the node's type. For a Func<Order, Uid>
            // selector, that is the Uid result type.
            var typeName = res.Type.GenericArguments[1].Name;
#pragma warning disable CA1062 // Validate arguments of public methods
            // Telbezo types map to the system types their converters write. Every other name is
            // resolved with Type.GetType, which yields null if the name cannot be found.
            var type = typeName switch {
                "Telbezo.Data.Uid" => typeof(Guid),
                "Telbezo.Data.LocalDate" => typeof(DateTime),
                _ => Type.GetType(typeName)
            };
            Debug.Assert(type != null);
#pragma warning restore CA1062 // Validate arguments of public methods
            return type;
        }

        internal static INodeFactory GetDefaultFactory(Expression expression, FactorySettings? factorySettings)
        {
            var lambda = expression as LambdaExpression;
            if (lambda != null)
            {
                var types = lambda.Parameters.Select(p => p.Type);
#pragma warning disable LKK002
                return new DefaultNodeFactory(types, factorySettings);
#pragma warning restore LKK002
            }
            else
            {
                return new NodeFactory(factorySettings);
            }
        }
    }

    /// <summary>
    /// Write-only: a LocalDate is written as the DateTime from ToDateTimeEx. Reading a member
    /// declared as LocalDate throws.
    /// </summary>
    internal class LocalDateConverter : JsonConverter<LocalDate>
    {
        public override LocalDate ReadJson(JsonReader reader, Type objectType, LocalDate existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            throw new NotImplementedException("not allowed");
        }
        public override void WriteJson(JsonWriter writer, LocalDate value, JsonSerializer serializer)
        {

            serializer.Serialize(writer, value.ToDateTimeEx());
        }
    }

    public class ReadUidAndLocalDate : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
#pragma warning disable LKK002 // Expression uses an explicit type resulting in runtime casting
            // Applies only to values declared as object, such as constants stored without a
            // concrete type. Typed members skip this converter.
            return objectType == typeof(object);
#pragma warning restore LKK002 // Expression uses an explicit type resulting in runtime casting
        }

        /// <summary>
        /// Returning false makes Newtonsoft use its normal writer, so the throwing WriteJson below
        /// is never reached during serialization.
        /// </summary>
        public override bool CanWrite { get { return false; } }

#pragma warning disable CA1061 // Do not hide base class methods
        public override object? ReadJson(
#pragma warning restore CA1061 // Do not hide base class methods
            JsonReader reader,
            Type objectType,
            object? existingValue,
            JsonSerializer serializer)
        {
            // ExpandoObjectConverter reads JSON objects as ExpandoObject and leaves scalars as the
            // reader parsed them.
            var dynamicObject = new ExpandoObjectConverter().ReadJson(reader, objectType, existingValue, serializer);
#pragma warning disable LKK002 // Expression uses an explicit type resulting in runtime casting
            if (dynamicObject is DateTime)
            {
                return (DateTime)dynamicObject;
            }
            else if (dynamicObject is Guid)
            {
                return (Guid)dynamicObject;
            }
            else if (dynamicObject is string stringValue && System.Guid.TryParse(stringValue, out var guidValue))
            {
                return guidValue;
            }
            else
            {
                return dynamicObject;
            }
#pragma warning restore LKK002 // Expression uses an explicit type resulting in runtime casting
        }

#pragma warning disable CA1061 // Do not hide base class methods
        public override void WriteJson(
#pragma warning restore CA1061 // Do not hide base class methods
            JsonWriter writer, object? value, JsonSerializer serializer)
        {
            throw new NotImplementedException("not allowed");
        }
    }

    /// <summary>
    /// Write-only, like LocalDateConverter: a Uid is written as the Guid from ToGuidEx, and reading
    /// a member declared as Uid throws.
    /// </summary>
    internal class UidConverter : JsonConverter<Uid>
    {
        public override Uid ReadJson(JsonReader reader, Type objectType, Uid existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            throw new NotImplementedException("not allowed");
        }
        public override void WriteJson(JsonWriter writer, Uid value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value.ToGuidEx());
        }
    }
}
