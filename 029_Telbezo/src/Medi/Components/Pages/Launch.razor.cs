/*
 * Acts as a launcher. With no useCase in the query string it only lists links, and each link
 * reopens this page in a new tab with a useCase, a database key and sometimes a MedSenId. With a
 * non-zero useCase it looks up the connection string for Database, refills the qryhtblSeniorID
 * table, and calls proctblPflegerTokenCreate to get a token. It then does a full browser redirect
 * to login with the token and database joined by "^". The rendering and the database path never
 * run on the same request, because rendering draws nothing when UseCase is non-zero.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.Threading.Tasks;
using Telbezo.Medi.Components.Layout;

namespace Telbezo.Medi.Components.Pages
{
    [Authorize]
    [Route("/launch")]
    [Layout(typeof(MediLayout))]
    public class Launch : ComponentBase
    {
        [SupplyParameterFromQuery()]
        public string Database { get; set; } = string.Empty;

        [SupplyParameterFromQuery()]
        public int UseCase { get; set; } = 0;

        [SupplyParameterFromQuery()]
        public int? MedSenId { get; set; } = null;

        [Inject()]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject()]
        private TdSettings TdSettings { get; set; } = default!;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Only the link list depends on this branch, so with a non-zero UseCase the page body
            // stays empty while OnInitializedAsync redirects.
            if (UseCase == 0)
            {
__builder.AddMarkupContent(0, "<div class=\"text-xl font-semibold mb-3\">Use-Case starten Vagrant</div>");

__builder.OpenElement(1, "div");
__builder.AddAttribute(2, "class", "flex flex-row flex-wrap gap-2");
__builder.OpenElement(3, "a");
__builder.AddAttribute(4, "class", "btn btn-primary");
// Relative links resolve against the page's base URI, so this one opens
// /launch?useCase=102&Database=td45Vagrant and re-enters OnInitializedAsync on the redirect path.
__builder.AddAttribute(5, "href", "launch?useCase=" + 102.ToString() + "&Database=td45Vagrant");
__builder.AddAttribute(6, "target", "_blank");
__builder.AddContent(7, "ASP-Code");
__builder.CloseElement();
__builder.AddMarkupContent(8, "\r\n        ");
__builder.OpenElement(9, "a");
__builder.AddAttribute(10, "class", "btn btn-primary");
__builder.AddAttribute(11, "href", "launch?useCase=" + 101.ToString() + "&Database=td45Vagrant");
__builder.AddAttribute(12, "target", "_blank");
__builder.AddContent(13, "Blister");
__builder.CloseElement();
__builder.AddMarkupContent(14, "\r\n        ");
__builder.OpenElement(15, "a");
__builder.AddAttribute(16, "class", "btn btn-primary");
__builder.AddAttribute(17, "href", "launch?useCase=" + 103.ToString() + "&Database=td45Vagrant");
__builder.AddAttribute(18, "target", "_blank");
__builder.AddContent(19, "Rezeptanforderung");
__builder.CloseElement();
__builder.AddMarkupContent(20, "\r\n        ");
__builder.OpenElement(21, "a");
__builder.AddAttribute(22, "class", "btn btn-primary");
__builder.AddAttribute(23, "href", "launch?useCase=" + 104.ToString() + "&Database=td45Vagrant");
__builder.AddAttribute(24, "target", "_blank");
__builder.AddContent(25, "Bestellen Liste");
__builder.CloseElement();
__builder.AddMarkupContent(26, "\r\n        ");
__builder.OpenElement(27, "a");
__builder.AddAttribute(28, "class", "btn btn-primary");
// Same use case as the list link, with a MedSenId added to the query string, which
// OnInitializedAsync forwards to the login URL.
__builder.AddAttribute(29, "href", "launch?useCase=" + 104.ToString() + "&Database=td45Vagrant&MedSenId=12");
__builder.AddAttribute(30, "target", "_blank");
__builder.AddMarkupContent(31, "Bestellen Item ungültig");
__builder.CloseElement();
__builder.AddMarkupContent(32, "\r\n        ");
__builder.OpenElement(33, "a");
__builder.AddAttribute(34, "class", "btn btn-primary");
__builder.AddAttribute(35, "href", "launch?useCase=" + 104.ToString() + "&Database=td45Vagrant&MedSenId=1654");
__builder.AddAttribute(36, "target", "_blank");
__builder.AddMarkupContent(37, "Bestellen Item gültig");
__builder.CloseElement();
__builder.CloseElement();

// The second block mirrors the first, changing only the Database key from td45Vagrant to bravizo.
__builder.AddMarkupContent(38, "<div class=\"text-xl font-semibold mb-3\">Use-Case starten Lokal</div>");

__builder.OpenElement(39, "div");
__builder.AddAttribute(40, "class", "flex flex-row flex-wrap gap-2");
__builder.OpenElement(41, "a");
__builder.AddAttribute(42, "class", "btn btn-primary");
__builder.AddAttribute(43, "href", "launch?useCase=" + 102.ToString() + "&Database=bravizo");
__builder.AddAttribute(44, "target", "_blank");
__builder.AddContent(45, "ASP-Code");
__builder.CloseElement();
__builder.AddMarkupContent(46, "\r\n        ");
__builder.OpenElement(47, "a");
__builder.AddAttribute(48, "class", "btn btn-primary");
__builder.AddAttribute(49, "href", "launch?useCase=" + 101.ToString() + "&Database=bravizo");
__builder.AddAttribute(50, "target", "_blank");
__builder.AddContent(51, "Blister");
__builder.CloseElement();
__builder.AddMarkupContent(52, "\r\n        ");
__builder.OpenElement(53, "a");
__builder.AddAttribute(54, "class", "btn btn-primary");
__builder.AddAttribute(55, "href", "launch?useCase=" + 103.ToString() + "&Database=bravizo");
__builder.AddAttribute(56, "target", "_blank");
__builder.AddContent(57, "Rezeptanforderung");
__builder.CloseElement();
__builder.AddMarkupContent(58, "\r\n        ");
__builder.OpenElement(59, "a");
__builder.AddAttribute(60, "class", "btn btn-primary");
__builder.AddAttribute(61, "href", "launch?useCase=" + 104.ToString() + "&Database=bravizo");
__builder.AddAttribute(62, "target", "_blank");
__builder.AddContent(63, "Bestellen Liste");
__builder.CloseElement();
__builder.AddMarkupContent(64, "\r\n        ");
__builder.OpenElement(65, "a");
__builder.AddAttribute(66, "class", "btn btn-primary");
__builder.AddAttribute(67, "href", "launch?useCase=" + 104.ToString() + "&Database=bravizo&MedSenId=12");
__builder.AddAttribute(68, "target", "_blank");
__builder.AddMarkupContent(69, "Bestellen Item ungültig");
__builder.CloseElement();
__builder.AddMarkupContent(70, "\r\n        ");
__builder.OpenElement(71, "a");
__builder.AddAttribute(72, "class", "btn btn-primary");
__builder.AddAttribute(73, "href", "launch?useCase=" + 104.ToString() + "&Database=bravizo&MedSenId=1654");
__builder.AddAttribute(74, "target", "_blank");
__builder.AddMarkupContent(75, "Bestellen Item gültig");
__builder.CloseElement();
__builder.CloseElement();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // A TdSettings null check guards the injected settings, and with UseCase 0 no database
            // work happens.
            if (UseCase != 0 && TdSettings != null)
            {
                string connectionString = string.Empty;
                // An unknown Database key skips everything, and the page then renders empty with
                // no redirect.
                if (TdSettings.ConnectionStrings.TryGetValue(Database, out connectionString))
                {
                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        await connection.OpenAsync();

                        // A single batch empties qryhtblSeniorID and refills it with up to ten
                        // SeniorIDs that have at least one tblSeniorMedikament row, before the
                        // token is created.
                        string storedProcedure = "delete qryhtblSeniorID" +
                            "\r\n\r\ninsert into qryhtblSeniorID (SeniorID) select top 10 SeniorID from tblSenior s where exists(select * from tblSeniorMedikament m where m.SeniorID = s.SeniorID)";

                        using (var cmd = new SqlCommand(storedProcedure, connection))
                        {
                            await cmd.ExecuteNonQueryAsync();
                        }

                        storedProcedure = "proctblPflegerTokenCreate";

                        using (var cmd = new SqlCommand(storedProcedure, connection))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;

                            cmd.Parameters.Add(new SqlParameter("@UseCase", SqlDbType.Int) { Value = UseCase, Direction = ParameterDirection.Input });
                            // Size 100 is needed for a varchar output parameter, since the
                            // provider uses it to size the returned value.
                            cmd.Parameters.Add(new SqlParameter("@Token", SqlDbType.VarChar) { Direction = ParameterDirection.Output, Size = 100 });

                            int result = await cmd.ExecuteNonQueryAsync();

                            // Read after ExecuteNonQueryAsync has completed, when the output
                            // parameter holds its value; a database null would interpolate as an
                            // empty string.
                            var token = cmd.Parameters["@Token"].Value;

                            var uri = $"{GetHttpsBaseUri(NavigationManager)}login?token={token}^{Database}";
                            if (MedSenId.HasValue)
                            {
                                uri += $"&MedSenId={MedSenId}";
                            }

                            try
                            {
                                // forceLoad true makes the browser do a full page load of the
                                // login URL instead of client-side routing.
                                NavigationManager?.NavigateTo(uri, true);
                            }
                            catch (Microsoft.AspNetCore.Components.NavigationException)
                            {
                                // NavigationException is rethrown because it is how Blazor carries
                                // out a redirect during server rendering, so catching it would
                                // cancel the navigation.
                                throw;
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
        }

        private static string GetHttpsBaseUri(NavigationManager navigationManager)
        {
            if (navigationManager == null)
            {
                return string.Empty;
            }

            if (navigationManager.BaseUri.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
            {
                // Substring(4) drops only the letters "http" and keeps the colon and slashes.
                return "https" + navigationManager.BaseUri.Substring(4);
            }

            return navigationManager.BaseUri;
        }
    }
}
