/*
 * Reads protobuf request bodies into generated message types, found through their static
 * Descriptor property. The constructor registers every content type from the options as a
 * supported media type. CanReadType limits binding to types that implement IMessage.
 * ReadRequestBodyAsync buffers the whole body and parses one length-delimited message from it.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Net.Http.Headers;
using System.Reflection;

namespace Telbezo.Utils.Web.Formatters;

public class ProtobufInputFormatter : InputFormatter
{
    private readonly ProtobufFormatterOptions _options;

    public ProtobufInputFormatter(ProtobufFormatterOptions protobufFormatterOptions = null)
    {
        _options = protobufFormatterOptions ?? new ProtobufFormatterOptions();

        foreach (var contentType in _options.SupportedContentTypes)
        {
            SupportedMediaTypes.Add(new MediaTypeHeaderValue(contentType));
        }
    }


    public override async Task<InputFormatterResult> ReadRequestBodyAsync(InputFormatterContext context)
    {
        var modelType = context.ModelType;
        MediaTypeHeaderValue.TryParse(context.HttpContext.Request.ContentType, out _);

        // Generated message classes expose a public static Descriptor; a type without one gets a
        // failed result instead of a parse attempt.
        var prop = modelType.GetProperty("Descriptor", BindingFlags.Static | BindingFlags.Public);
        var descriptor = prop?.GetValue(null) as MessageDescriptor;

        if (descriptor is null)
        {
            return InputFormatterResult.Failure();
        }

        using var ms = new MemoryStream();
        await context.HttpContext.Request.Body.CopyToAsync(ms);
        ms.Position = 0;

        // ParseDelimitedFrom expects a varint length prefix before the message bytes, matching
        // WriteDelimitedTo in the output formatter, and reads only the first message.
        var message = descriptor.Parser.ParseDelimitedFrom(ms);
        return InputFormatterResult.Success(message);
    }

    protected override bool CanReadType(Type type)
    {
        return base.CanReadType(type) && type.GetInterfaces().Contains(typeof(IMessage));
    }
}
