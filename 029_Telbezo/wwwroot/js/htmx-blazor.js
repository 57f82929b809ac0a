// Joins htmx to Blazor's rendering: markup that Blazor puts into the page (enhanced navigation,
// interactive renders) gets its hx- attributes wired by htmx.
window.tdHtmx = {
    // called by SigningSubjectDossier (Telbezo.Data.Poco.RazorComponents) after it rendered its element
    htmxProcessId: function (id) {
        var e = document.getElementById(id);
        if (e) htmx.process(e);
    }
};
if (window.Blazor) Blazor.addEventListener('enhancedload', function () { htmx.process(document.body); });
