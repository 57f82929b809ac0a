/*
 * Builds a diagnostic summary of the server and the current session for display. The constructor
 * starts SetInfo and hands its task to StatusWatch as busy work labelled "init". SetInfo collects
 * several sections into one text: the server info query result, the identity endpoint, the
 * principal's features and permission, WebView2 availability and the tenant type. It then fills
 * the local time, screen resolution and main window size into separate properties. These
 * properties notify on change, so a bound view updates when loading completes.
 */
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Server;
using Telbezo.Data.InformationProvider;
using System.Windows;
using Telbezo.Infrastructure.Controls;
using Telbezo.Common;
using System.ComponentModel;
using Telbezo.Infrastructure;
using Telbezo.Data;
using Telbezo.Data.Org;

namespace Telbezo.Module.Security;

/// <summary>
/// Server-Info.
/// </summary>
public class ServerInfoViewModel : ScreenTD
{
    private string? _serverInfo;
    private string? _time;
    private string? _resolution;
    private string? _size;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly IInformationProviderFactory _identityInfoFactory;
    /// <summary>
    /// Source of the displayed time; compared with the machine clock in SetInfo.
    /// </summary>
    private readonly ISystemClock _systemClock;
    private readonly IIdentityInfoProvider _identityInfo;

    /// <summary>
    /// Creates a new <see cref="ServerInfoViewModel"/> instance.
    /// </summary>
    /// <param name="engine">Command/Query-Engine.</param>
    /// <param name="identityInfo">Identity-Info.</param>
    /// <param name="authenticationContext">Angemeldeter Benutzer.</param>
    /// <param name="identityInfoFactory">Factory für DataObject-Informationen.</param>
    /// <param name="systemClock">Systemuhr.</param>
    public ServerInfoViewModel(ICmdQryEngine engine, IIdentityInfoProvider identityInfo, IAuthenticationContext authenticationContext, IInformationProviderFactory identityInfoFactory, ISystemClock systemClock)
    {
        _systemClock = systemClock;
        _identityInfo = identityInfo;
        _authenticationContext = authenticationContext;
        this._identityInfoFactory = identityInfoFactory;
        // The engine is passed only to SetInfo and not kept in a field.
        StatusWatch.SetBusy(SetInfo(engine), "init");
    }

    private async Task SetInfo(ICmdQryEngine engine)
    {
        ITelbezoPrincipal? principal = await _authenticationContext.GetPrincipal();
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // The server's own text comes first, followed by sections whose header lines start with
        // "##".
        builder.AppendLine(await engine.QueryOneEx(new ServerInfoQuery()));
        builder.AppendLine("## Endpoints");
        builder.AppendLine($"- {await _identityInfo.GetIdentityAddress()}");
        builder.AppendLine("## Features");
        // One "- " line per feature, in the order the principal returns them.
        foreach (string feature in principal.Features)
        {
            builder.AppendLine($"- {feature}");
        }
        builder.AppendLine("## Permissions");
        // The permission value is written through its ToString form.
        builder.AppendLine($"- {principal.GetPermission<Permissions>()}");
        builder.AppendLine("## WebView2");
        builder.AppendLine($"- {WebView2Helper.HasWebView2()}");
        builder.AppendLine("## TenantType");
        // The tenant id is converted to a Uid, looked up through the tenant type provider, and
        // cast to TenantType for display.
        var tenantType = (Telbezo.Data.Org.TenantType)await this._identityInfoFactory.OfTenantType().GetAsync(principal.TenantId.ToUidEx());
        builder.AppendLine($"- {tenantType}");
        this.Info = builder.ToString();
        DateTime ti = this._systemClock.LocalNow;
        DateTime ts = DateTime.Now;
        // Example: system clock 12:00:30 and machine clock 12:00:00 differ by 30 seconds, more
        // than 10, so both appear as "ti (ts)". If the system clock is behind, the difference is
        // negative and only ti is shown.
        Time = ti.Subtract(ts).TotalSeconds > 10 ? $"{ti:dd.MM.yyyy HH:mm:ss} ({ts:dd.MM.yyyy HH:mm:ss})" : $"{ti:dd.MM.yyyy HH:mm:ss}";
        // SystemParameters reports the primary screen in device-independent units.
        Resolution =$"{SystemParameters.PrimaryScreenWidth}:{SystemParameters.PrimaryScreenHeight}";
        Size = $"{Application.Current.MainWindow.Width}:{Application.Current.MainWindow.Height}";
    }

    /// <summary>
    /// Setzt die Server-Info.
    /// </summary>
    public string? Info
    {
        get => _serverInfo;
        // This overload names the property through an expression instead of the caller name.
        set => SetProperty(ref _serverInfo, value, () => Info);
    }

    /// <summary>
    /// Time.
    /// </summary>
    public string? Time
    {
        get => _time;
        set => SetProperty(ref _time, value);
    }

    /// <summary>
    /// Resolution.
    /// </summary>
    public string? Resolution
    {
        get => _resolution;
        set => SetProperty(ref _resolution, value);
    }

    /// <summary>
    /// Size.
    /// </summary>
    public string? Size
    {
        get => _size;
        set => SetProperty(ref _size, value);
    }
}
