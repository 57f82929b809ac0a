// Stand-in for Serilog.Settings.AppSettings: ReadFrom.AppSettings() reads the "Serilog" section of
// appsettings.json beside the program (instead of app.config's appSettings) through
// Serilog.Settings.Configuration; without that file the configuration is left unchanged.
using Microsoft.Extensions.Configuration;
using Serilog.Configuration;

namespace Serilog
{
    public static class AppSettingsExtensions
    {
        public static LoggerConfiguration AppSettings(this LoggerSettingsConfiguration settings, string? filePath = null)
        {
            var configuration = new ConfigurationBuilder()
                .AddJsonFile(filePath ?? Path.Combine(AppContext.BaseDirectory, "appsettings.json"), optional: true)
                .Build();
            return settings.Configuration(configuration);
        }
    }
}
