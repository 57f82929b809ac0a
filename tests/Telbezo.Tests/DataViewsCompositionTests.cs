/*
 * Builds the Telbezo.Data.Views web application as its Program configures it, without starting it,
 * and gathers every service its code asks for: [Inject] properties of the components in the views
 * and forms assemblies plus the components their IL names, transitively; the parameters of
 * minimal-API handlers declared in the views assembly; controller constructor parameters; and
 * RefreshTokenStrategy. Each is resolved from one request scope whose HttpContext is set, and all
 * failures are collected and reported together in a single assertion.
 */
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Metadata;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Telbezo.Tests;

public class DataViewsCompositionTests
{
    /// <summary>
    /// Maps each opcode value to its OpCode from the public static fields of OpCodes, so raw IL
    /// bytes can be read back into opcodes with their size and operand type.
    /// </summary>
    static readonly Dictionary<short, OpCode> OpCodesByValue = typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null)!).ToDictionary(o => o.Value);
    /// <summary>
    /// DeclaredOnly makes each reflection call see one class only, which is why base types and
    /// nested types are walked explicitly.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

    [Fact]
    public void Every_service_the_views_pages_components_and_endpoints_ask_for_resolves_in_a_request_scope()
    {
        // built as Telbezo.Data.Views' Program.Run does, with its settings pointed at this machine; not started
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ApplicationName = "Telbezo.Data.Views" });
        // Loopback port 0, a temp folder for data protection keys and a local identity endpoint
        // let the app build on any machine.
        builder.Configuration.AddInMemoryCollection(new Dictionary<string, string?> {
            ["Hosting:Url"] = "http://127.0.0.1:0", ["Hosting:VirtualPath"] = "/views",
            ["PersistKeysToFileSystem"] = Path.Combine(Path.GetTempPath(), "telbezo-views-test"),
            ["IdSrv:Endpoint"] = "https://127.0.0.1:5010/idsrv2" });
        var program = new Telbezo.Data.Views.Program();
        program.ConfigureHostBuilder(builder);
        program.ConfigureServices(builder.Services, builder.Configuration);
        using var app = builder.Build();
        program.ConfigureApplication(app, builder.Configuration, app.Services);

        var failures = new List<string>();
        var needs = new List<(string Who, Type Type, object? Key)>();

        // the components of 027 and 024 (026's FormComponent and RNoteFormsComponent render 024's forms by name),
        // and those of 026 (and any library) that they or 027's endpoints name, transitively
        var views = typeof(Telbezo.Data.Views.Program).Assembly;
        var forms = typeof(Telbezo.Data.Forms.RazorComponents.Wunde.WundenComponent).Assembly;
        var ours = new[] { views, forms, typeof(Telbezo.Data.Poco.RazorComponents.CanExecuteContainer).Assembly };
        var components = views.GetTypes().Concat(forms.GetTypes()).Where(IsComponent).ToHashSet();
        var toScan = new Queue<Type>(views.GetTypes().Concat(forms.GetTypes()));
        var scanned = new HashSet<Type>();
        // Breadth-first over types; scanned stops revisits, and only components from ours are
        // enqueued, so library components are kept for their [Inject] properties without their own
        // code being scanned.
        while (toScan.TryDequeue(out var t))
        {
            if (!scanned.Add(t)) continue;
            foreach (var used in TypesNamedIn(t).Where(IsComponent))
                if (components.Add(used) && ours.Contains(used.Assembly)) toScan.Enqueue(used);
        }
        // Base types are walked because injected properties can be declared on a base component;
        // open generic property types are skipped since they cannot be resolved.
        foreach (var c in components)
            for (var t = c; t != null && t != typeof(object); t = t.BaseType)
                foreach (var p in t.GetProperties(All))
                    if (p.GetCustomAttribute<InjectAttribute>() is { } inject && !p.PropertyType.ContainsGenericParameters)
                        needs.Add(($"{c.Name}.{p.Name}", p.PropertyType, inject.Key));

        // the services the minimal-API endpoints and controllers take
        foreach (var endpoint in ((IEndpointRouteBuilder)app).DataSources.SelectMany(ds => { try { return ds.Endpoints; } catch (Exception ex) { failures.Add($"endpoints: {ex.Message}"); return []; } }))
            if (endpoint.Metadata.GetMetadata<MethodInfo>() is { } handler && handler.DeclaringType?.Assembly == views)
                foreach (var p in handler.GetParameters())
                    if (p.GetCustomAttributes().Any(a => a is IFromServiceMetadata) || (p.ParameterType.IsInterface && !p.GetCustomAttributes().Any()))
                        needs.Add(($"{endpoint.DisplayName} {p.Name}", p.ParameterType, null));
        // Single throws if a controller has more than one constructor, which fails the test.
        foreach (var controller in views.GetTypes().Where(t => typeof(ControllerBase).IsAssignableFrom(t)))
            foreach (var p in controller.GetConstructors().Single().GetParameters())
                needs.Add(($"{controller.Name}({p.Name})", p.ParameterType, null));
        needs.Add(("cookie OnValidatePrincipal", typeof(Telbezo.Utils.Web.RefreshTokenStrategy), null));

        using var scope = app.Services.CreateScope();
        // Services that read the current request through IHttpContextAccessor then find this
        // scope.
        app.Services.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
        foreach (var (who, type, key) in needs)
        {
            try
            {
                // A keyed [Inject] is resolved as a keyed service with its key.
                _ = key is null ? scope.ServiceProvider.GetRequiredService(type) : scope.ServiceProvider.GetRequiredKeyedService(type, key);
            }
            catch (Exception ex)
            {
                // The innermost exception is taken because the container wraps the root cause.
                var inner = ex;
                while (inner.InnerException != null) inner = inner.InnerException;
                failures.Add($"{who} ({type.Name}): {inner.GetType().Name}: {inner.Message}");
            }
        }

        // Distinct, as one missing service is often reported for several components.
        Assert.True(failures.Count == 0, string.Join("\n", failures.Distinct()));
    }

    static bool IsComponent(Type t) => typeof(IComponent).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;

    // the types a class (with its nested closures) names in its code: typeof(T), new T(), M<T>(), X<T>.M()
    static IEnumerable<Type> TypesNamedIn(Type type)
    {
        // Nested types hold lambda closures and async state machines, so their IL counts as the
        // class's own.
        foreach (var nested in type.GetNestedTypes(All))
            foreach (var t in TypesNamedIn(nested)) yield return t;
        foreach (var m in type.GetMethods(All).Cast<MethodBase>().Concat(type.GetConstructors(All)))
        {
            // Methods without a body, such as abstract ones, give null and are skipped.
            var il = m.GetMethodBody()?.GetILAsByteArray();
            if (il is null) continue;
            for (var i = 0; i < il.Length;)
            {
                // Two-byte opcodes start with the 0xFE prefix, whose following byte completes the
                // value.
                var op = il[i] == 0xFE ? OpCodesByValue[(short)(0xFE00 | il[i + 1])] : OpCodesByValue[il[i]];
                i += op.Size;
                // Only method, type and ldtoken operands name types; token 0 marks any other
                // instruction.
                var token = op.OperandType is OperandType.InlineMethod or OperandType.InlineType or OperandType.InlineTok ? BitConverter.ToInt32(il, i) : 0;
                // Skips the operand; a switch has a 4-byte count followed by 4 bytes per target,
                // so 3 targets skip 16 bytes.
                i += op.OperandType switch
                {
                    OperandType.InlineNone => 0,
                    OperandType.ShortInlineBrTarget or OperandType.ShortInlineI or OperandType.ShortInlineVar => 1,
                    OperandType.InlineVar => 2,
                    OperandType.InlineI8 or OperandType.InlineR => 8,
                    OperandType.InlineSwitch => 4 + 4 * BitConverter.ToInt32(il, i),
                    _ => 4,
                };
                if (token == 0) continue;
                MemberInfo? member;
                // The generic arguments let tokens that refer to the class's or method's type
                // parameters resolve; tokens that fail to resolve are skipped.
                try { member = m.Module.ResolveMember(token, type.IsGenericType ? type.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null); }
                catch (Exception) { continue; }
                // A method yields its declaring type with that type's and its own generic
                // arguments, so both M<T>() and X<T>.M() produce T.
                var named = member switch
                {
                    Type t => [t, .. t.GenericTypeArguments],
                    MethodBase mb => [mb.DeclaringType!, .. mb.DeclaringType!.GenericTypeArguments, .. mb.IsGenericMethod ? mb.GetGenericArguments() : []],
                    _ => Array.Empty<Type>(),
                };
                // Open constructed types are reduced to their generic definitions, and bare type
                // parameters are dropped.
                foreach (var t in named.Where(t => !t.IsGenericParameter)) yield return t.IsGenericType && t.ContainsGenericParameters ? t.GetGenericTypeDefinition() : t;
            }
        }
    }
}
