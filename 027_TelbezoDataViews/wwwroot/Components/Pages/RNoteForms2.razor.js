// Form types of the report-note forms page: the checkboxes (ft<type>) and the type buttons load the
// page again with the chosen formType values; the form's other fields stay in the query.
(function () {
    var form = document.getElementById('form');
    form.addEventListener('submit', function (e) { e.preventDefault(); });
    function go(types) {
        var q = new URLSearchParams();
        form.querySelectorAll('input:not([type=checkbox])').forEach(function (i) { if (i.value) q.append(i.name, i.value); });
        types.forEach(function (t) { q.append('formType', t); });
        location.search = q.toString();
    }
    window.triggerRedirect = function () {
        go(Array.from(form.querySelectorAll('input[type=checkbox]:checked'), function (c) { return c.name.substring(2); }));
    };
    window.redirectFormType = function (t) { go([t]); };
})();
