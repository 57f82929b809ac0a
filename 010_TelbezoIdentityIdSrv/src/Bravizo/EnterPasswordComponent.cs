/*
 * Renders a fixed password form whose htmx attributes post to bravizo/loginuser. A request fires
 * on a change in the fieldset with id a or a click on the submit button, runs removePassword()
 * first, and adds the nearest earlier clientId, returnUrl and anti-forgery token fields.
 */
using Microsoft.AspNetCore.Components;

namespace Telbezo.Identity.IdSrv.Bravizo;

public class EnterPasswordComponent : ComponentBase
{
  protected override void BuildRenderTree(
    #nullable disable
    Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
  {
    // Nothing in the markup is bound to component state, so every render emits identical HTML; the
    // trigger source #a is the fieldset, which wraps the input named a.
    __builder.AddMarkupContent(0, "<div class=\"m-3\" b-pj1pl3hbgl><form hx-post=\"bravizo/loginuser\" id=\"enterPassword\" hx-trigger=\"changed from:#a, click from:#submit\" hx-on::before-request=\"removePassword()\" hx-include=\"previous [name='clientId'],previous [name='returnUrl'],previous [name='__RequestVerificationToken']\" b-pj1pl3hbgl><fieldset id=\"a\" class=\"fieldset\" b-pj1pl3hbgl><legend class=\"fieldset-legend\" b-pj1pl3hbgl>Kennwort</legend>\n            <input name=\"a\" type=\"password\" class=\"input input-primary bg-white w-full text-lg\" autofocus autocomplete=\"off\" autocorrect=\"off\" autocapitalize=\"off\" b-pj1pl3hbgl></fieldset>\n\n        <input id=\"submit\" type=\"submit\" class=\"btn btn-primary mt-1 w-full\" value=\"Anmelden\" b-pj1pl3hbgl></form></div>");
  }
}
