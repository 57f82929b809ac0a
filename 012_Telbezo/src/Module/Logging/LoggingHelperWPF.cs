/*
 * Configures logging at startup, with developer mode switched on when Shift is held while Init
 * runs, and registers the Exceptionless client only when an API key is given.
 */
using Exceptionless;
using Exceptionless.Plugins;
using System.Windows;
using System.Windows.Input;
using Telbezo.Infrastructure.Logging;

namespace Telbezo.Module.Logging;

public class LoggingHelperWPF
{
    public static void Init(string sentryDsn, string apiKey, string project)
    {
        bool developerMode = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift); // press Shift while app start to set dev mode

        LoggingHelper.Config(sentryDsn, apiKey, project, null, developerMode);

        if (!string.IsNullOrEmpty(apiKey))
        {
            ExceptionlessClient.Default.Register(false);
        }
    }
}
