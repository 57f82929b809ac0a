/*
 * Wraps child content in a div and, after the first render, attaches a JavaScript click handler to
 * that div through a module. Clicks come back into OnClick as a JSON object. If its commandid
 * passes the allow-list or is ViewDocs, the command resolved from the provider is run.
 * CanExecuteComponent receives the same allow-list through CanExecute. On disposal the handler is
 * removed, and the module and .NET reference are released.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Text.Json;
using Telbezo.Data;
using static Telbezo.Data.XReportCommands;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Server.Components
{
    public class XReportCommandComponent : ComponentBase, IAsyncDisposable
    {
        ElementReference _ref;
        IJSObjectReference? module = null;
        DotNetObjectReference<XReportCommandComponent>? dotNetHelper = null;

        [Inject] IXReportCommandProvider XReportCommandProvider { get; set; }
        [Inject] IJSRuntime JsRuntime { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        CanExecuteContainer CanExecute { get; } = GetCanExecuteContainer();

        /// <summary>
        /// The div reference is only valid after rendering, so the handler is attached here, once,
        /// on the first render.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                this.module = await JsRuntime.InvokeAsync<IJSObjectReference>("import", "./Components/XReportCommandComponent.razor.js");
                // Lets the script call the JSInvokable OnClick on this instance.
                dotNetHelper = DotNetObjectReference.Create(this);
                await module.InvokeVoidAsync("addHandler", dotNetHelper, _ref);
            }

            return;
        }

        [JSInvokable]
        public void OnClick(string data)
        {
            // Every property value must be a JSON string or null. GetString throws for numbers,
            // booleans or objects.
            var p = JsonDocument.Parse(data);

            var d = p.RootElement.EnumerateObject()
                .Select(x => new KeyValuePair<string, string?>(x.Name, x.Value.GetString()));

            // Keys are matched case-insensitively, so "commandId" finds commandid. Two keys
            // differing only in case make this constructor throw.
            var args = new Dictionary<string, string?>(d, StringComparer.OrdinalIgnoreCase);

            // Document thumbnails (RNoteDocumentRefsComponents) send ViewDocs without asking
            // CanExecute, so ViewDocs runs as well.
            if (args.TryGetValue("commandid", out var commandid) && (IsAllowedCommand(commandid) || commandid == nameof(ViewDocs)))
            {
                // A null result means the provider knows no such command, and nothing happens.
                var command = XReportCommandProvider.Resolve(commandid);

                // Started without awaiting, so OnClick returns before the command finishes.
                command?.ExecuteAsync(args);
            }

            return;
        }

        async ValueTask IAsyncDisposable.DisposeAsync()
        {
            // Any failure of the JS calls is swallowed so that disposal still reaches
            // dotNetHelper.
            if (module is not null)
            {
                try
                {
                    await module.InvokeVoidAsync("removeHandler", this._ref);
                    await module.DisposeAsync();
                }
                catch
                {

                }
            }
            dotNetHelper?.Dispose();
        }

        /// <summary>
        /// Public and static so other code can build the same command check.
        /// </summary>
        public static CanExecuteContainer GetCanExecuteContainer()
        {
            return CanExecuteContainer.Delegate(commandid => IsAllowedCommand(commandid));
        }

        private static bool IsAllowedCommand(string? commandid)
        {
            // ViewDocs is deliberately not listed here; OnClick admits it separately, so it is not
            // reported through CanExecute.
            return commandid switch
            {
                "ChangePinRNote" => true,
                nameof(Sign) => true,
                nameof(CreateRNote) => true,
                nameof(DokuSelectDate) => true,
                nameof(EditRNote) => true,
                nameof(ChangeSigningView) => true,
                _ => false,
            };
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // Stores the div reference that OnAfterRenderAsync and DisposeAsync pass to the
            // script.
            __builder.AddElementReferenceCapture(1, value => _ref = value);
            __builder.OpenComponent<CanExecuteComponent>(2);
            __builder.AddComponentParameter(3, "CanExecute", CanExecute);
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(5, ChildContent);
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
