// Functions the pages call through IJSRuntime (window.jsfunction.*) and the reload button of the
// reconnect markup.
window.jsfunction = {
    scrollToId: function (id) { var e = document.getElementById(id); if (e) e.scrollIntoView(); },
    focusElement: function (id) { var e = document.getElementById(id); if (e) e.focus(); },
    submit: function (form) { if (form) form.submit(); },
    reloadPage: function () { location.reload(); }
};
