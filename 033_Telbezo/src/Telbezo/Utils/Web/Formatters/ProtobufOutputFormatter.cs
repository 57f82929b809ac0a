/*
 * Writes protobuf messages, or arrays of them, into the response as length-delimited bytes. Media
 * types come from the same options type the input formatter uses. CanWriteType admits IMessage
 * types and arrays whose element type implements IMessage. WriteResponseBodyAsync serializes into
 * a memory buffer, then copies that buffer to the response body.
 */
using Google.Protobuf;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Net.Http.Headers;

namespace Telbezo.Utils.Web.Formatters;

public class ProtobufOutputFormatter : OutputFormatter
{
    public string ContentType { get; private set; } = "application/x-protobuf";

    private readonly ProtobufFormatterOptions _options;

    public ProtobufOutputFormatter(ProtobufFormatterOptions protobufFormatterOptions = null)
    {
        _options = protobufFormatterOptions ?? new ProtobufFormatterOptions();

        foreach (var contentType in _options.SupportedContentTypes)
        {
            SupportedMediaTypes.Add(new MediaTypeHeaderValue(contentType));
        }
    }

    public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context)
    {
        var response = context.HttpContext.Response;

        using var ms = new MemoryStream();

        // Each array element gets its own length prefix, so a reader can split the stream back
        // into messages by reading delimited messages in a loop; an empty array writes no bytes.
        if (context.ObjectType.IsArray)
        {
            foreach (var item in (Array)context.Object)
            {
                var itemMessage = (IMessage)item;
                itemMessage.WriteDelimitedTo(ms);
            }
        }
        else
        {
            ((IMessage)context.Object).WriteDelimitedTo(ms);
        }

        ms.Position = 0;
        await ms.CopyToAsync(response.Body);
    }

    protected override bool CanWriteType(Type type)
    {
        // The array branch checks the element type, so an array of messages passes even though the
        // array type itself does not implement IMessage.
        return (type.IsArray && type.GetElementType()!.GetInterfaces().Contains(typeof(IMessage))
                               || type.GetInterfaces().Contains(typeof(IMessage)))
                               && base.CanWriteType(type);
    }
}
