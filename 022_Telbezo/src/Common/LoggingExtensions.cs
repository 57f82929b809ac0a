using Serilog;
using Serilog.Events;

namespace Telbezo.Common;

public static class LoggingExtensions
{
    /// <summary>
    /// A logger whose source context is the object's type, or the type itself when called on a
    /// Type; it writes to Serilog's global logger as it stands at each call.
    /// </summary>
    public static TdLogger Log(this object source) => new(source as Type ?? source?.GetType() ?? typeof(object));
}

public readonly struct TdLogger(Type source)
{
    private void Write(LogEventLevel level, Exception? e, string message) =>
        Serilog.Log.Logger.ForContext(source).Write(level, e, "{Message:l}", message);

    public void Debug(string message) => Write(LogEventLevel.Debug, null, message);

    public void Info(string message) => Write(LogEventLevel.Information, null, message);

    public void Warn(string message) => Write(LogEventLevel.Warning, null, message);

    public void Warn(string message, Exception e) => Write(LogEventLevel.Warning, e, message);

    public void Error(string message) => Write(LogEventLevel.Error, null, message);

    public void Error(string message, Exception e) => Write(LogEventLevel.Error, e, message);

    public void Error(Exception e) => Write(LogEventLevel.Error, e, e?.Message ?? string.Empty);
}
