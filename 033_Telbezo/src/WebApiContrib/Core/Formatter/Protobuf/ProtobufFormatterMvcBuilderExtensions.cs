using Microsoft.Extensions.DependencyInjection;
using Telbezo.Utils.Web.Formatters;

namespace WebApiContrib.Core.Formatter.Protobuf;

/// <summary>
///     Extension methods for setting up Protobuf formatters in an <see cref="IMvcBuilder" />.
/// </summary>
public static class ProtobufFormatterMvcBuilderExtensions
{
    /// <summary>
    ///     Adds Protobuf formatters using <see cref="Telbezo.Utils.Web.Formatters.ProtobufFormatterOptions.DefaultContentType" /> as supported content type with
    ///     default options.
    /// </summary>
    /// <param name="builder">The <see cref="IMvcBuilder" />.</param>
    /// <returns>The <see cref="IMvcBuilder" />.</returns>
    public static IMvcBuilder AddProtobufFormatters(this IMvcBuilder builder)
    {
        // The one-argument overload forwards a null configuration, which leaves the options at
        // their defaults.
        return builder == null
            ? throw new ArgumentNullException(nameof(builder))
            : builder.AddProtobufFormatters(null);
    }

    /// <summary>
    ///     Adds Protobuf formatters using <see cref="Telbezo.Utils.Web.Formatters.ProtobufFormatterOptions.DefaultContentType" /> as supported content type with
    ///     default options.
    /// </summary>
    /// <param name="builder">The <see cref="IMvcCoreBuilder" />.</param>
    /// <returns>The <see cref="IMvcCoreBuilder" />.</returns>
    public static IMvcCoreBuilder AddProtobufFormatters(this IMvcCoreBuilder builder)
    {
        return builder == null
            ? throw new ArgumentNullException(nameof(builder))
            : builder.AddProtobufFormatters(null);
    }

    /// <summary>
    ///     Adds Protobuf formatters using <see cref="Telbezo.Utils.Web.Formatters.ProtobufFormatterOptions.DefaultContentType" /> as supported content type with
    ///     provided configuration options.
    /// </summary>
    /// <param name="builder">The <see cref="IMvcBuilder" />.</param>
    /// <param name="protobufFormatterOptionsConfiguration">Configures Protobuf formatters.</param>
    /// <returns>The <see cref="IMvcBuilder" />.</returns>
    public static IMvcBuilder AddProtobufFormatters(this IMvcBuilder builder,
        Action<ProtobufFormatterOptions>? protobufFormatterOptionsConfiguration)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder));
        }

        // A fresh options object is built per call, so settings from one registration never leak
        // into another.
        var protobufFormatterOptions = new ProtobufFormatterOptions();
        if (protobufFormatterOptionsConfiguration != null)
        {
            // The callback runs before mappings and formatters are built, so extensions and
            // content types it changes take effect below.
            protobufFormatterOptionsConfiguration(protobufFormatterOptions);
        }

        // Every extension is mapped to every content type; with several content types the later
        // mapping for the same extension replaces the earlier one, so the last content type wins.
        foreach (var extension in protobufFormatterOptions.SupportedExtensions)
        {
            foreach (var contentType in protobufFormatterOptions.SupportedContentTypes)
            {
                builder.AddFormatterMappings(m =>
                    m.SetMediaTypeMappingForFormat(extension,
                        new Microsoft.Net.Http.Headers.MediaTypeHeaderValue(contentType)));
            }
        }

        // Input and output formatters share one options instance, so both see the same content
        // types.
        builder.AddMvcOptions(options =>
        {
            // Add appends after the built-in formatters, so JSON keeps priority when content
            // negotiation has no clear preference.
            options.InputFormatters.Add(new ProtobufInputFormatter(protobufFormatterOptions));
        });
        builder.AddMvcOptions(options =>
        {
            options.OutputFormatters.Add(new ProtobufOutputFormatter(protobufFormatterOptions));
        });

        return builder;
    }

    /// <summary>
    ///     Adds Protobuf formatters using <see cref="Telbezo.Utils.Web.Formatters.ProtobufFormatterOptions.DefaultContentType" /> as supported content type with
    ///     provided configuration options.
    /// </summary>
    /// <param name="builder">The <see cref="IMvcCoreBuilder" />.</param>
    /// <param name="protobufFormatterOptionsConfiguration">Configures Protobuf formatters.</param>
    /// <returns>The <see cref="IMvcCoreBuilder" />.</returns>
    public static IMvcCoreBuilder AddProtobufFormatters(this IMvcCoreBuilder builder,
        Action<ProtobufFormatterOptions>? protobufFormatterOptionsConfiguration)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder));
        }

        // Same steps as the IMvcBuilder overload; keep the two in step when one changes.
        var protobufFormatterOptions = new ProtobufFormatterOptions();
        if (protobufFormatterOptionsConfiguration != null)
        {
            protobufFormatterOptionsConfiguration(protobufFormatterOptions);
        }

        // The last content type listed wins the mapping for an extension, as above.
        foreach (var extension in protobufFormatterOptions.SupportedExtensions)
        {
            foreach (var contentType in protobufFormatterOptions.SupportedContentTypes)
            {
                builder.AddFormatterMappings(m =>
                    m.SetMediaTypeMappingForFormat(extension,
                        new Microsoft.Net.Http.Headers.MediaTypeHeaderValue(contentType)));
            }
        }

        builder.AddMvcOptions(options =>
        {
            // Appended after existing formatters, so earlier ones are tried first.
            options.InputFormatters.Add(new ProtobufInputFormatter(protobufFormatterOptions));
        });
        builder.AddMvcOptions(options =>
        {
            options.OutputFormatters.Add(new ProtobufOutputFormatter(protobufFormatterOptions));
        });

        return builder;
    }
}
