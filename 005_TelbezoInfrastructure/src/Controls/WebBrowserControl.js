// Injected into every page the WebBrowserControl shows: lets report pages send commands to the
// desktop client. A message is the JSON form of WebBrowserIntercomData.
(function () {
    function send(command, commandParameter, data, id, reportId, scopeId) {
        if (!window.chrome || !window.chrome.webview) {
            return;
        }
        window.chrome.webview.postMessage({
            Id: id || null,
            ReportId: reportId || null,
            ScopeId: scopeId || null,
            Command: command,
            CommandParameter: commandParameter || null,
            Data: data || {}
        });
    }

    window.tdClick = send;

    // Elements marked data-td-command send their command (with their other data-* values) when
    // clicked.
    document.addEventListener('click', function (e) {
        var el = e.target && e.target.closest ? e.target.closest('[data-td-command]') : null;
        if (!el) {
            return;
        }
        var data = {};
        for (var key in el.dataset) {
            data[key] = el.dataset[key];
        }
        send(el.dataset.tdCommand, el.dataset.tdParameter, data, el.dataset.tdId, el.dataset.tdReport, el.dataset.tdScope);
    }, true);
})();
