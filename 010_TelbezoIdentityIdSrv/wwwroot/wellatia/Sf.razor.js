// Security keys and passkeys of the wellatia login pages. Each start button has its assertion
// options (base64 of the server's JSON) beside it; the key's answer goes, as base64 of the JSON
// the server reads (AuthenticatorAssertionRawResponse), into the hidden field of a form that posts
// through htmx. "Anmeldung abbrechen" and a refused key post "cancelled".
(function () {
    function toBytes(b64url) {
        var s = atob(b64url.replace(/-/g, '+').replace(/_/g, '/'));
        return Uint8Array.from(s, function (c) { return c.charCodeAt(0); });
    }
    function toB64url(buffer) {
        if (!buffer) return null;
        var s = String.fromCharCode.apply(null, new Uint8Array(buffer));
        return btoa(s).replace(/\+/g, '-').replace(/\//g, '_').replace(/=+$/, '');
    }
    function post(formId, fieldId, value) {
        document.getElementById(fieldId).value = value;
        document.getElementById(formId).requestSubmit();
    }
    async function sign(optionsId, formId, fieldId) {
        var options = JSON.parse(atob(document.getElementById(optionsId).textContent.trim()),
            function (k, v) { return v === null ? undefined : v; });
        options.challenge = toBytes(options.challenge);
        (options.allowCredentials || []).forEach(function (c) { c.id = toBytes(c.id); });
        var answer;
        try {
            var cred = await navigator.credentials.get({ publicKey: options });
            answer = btoa(JSON.stringify({
                id: cred.id,
                rawId: toB64url(cred.rawId),
                type: cred.type,
                response: {
                    authenticatorData: toB64url(cred.response.authenticatorData),
                    clientDataJSON: toB64url(cred.response.clientDataJSON),
                    signature: toB64url(cred.response.signature),
                    userHandle: toB64url(cred.response.userHandle)
                },
                clientExtensionResults: cred.getClientExtensionResults()
            }));
        } catch (e) {
            answer = 'cancelled';
        }
        post(formId, fieldId, answer);
    }
    [['startUsernameless', 'assertionOptionsUsernameless', 'UsernamelessResponse', 'UsernamelessFidoResponse'],
     ['startFido2', 'assertionOptionsFido2', 'SignResponse', 'FidoResponse'],
     ['startU2f', 'assertionOptionsU2f', 'SignResponse', 'FidoResponse']].forEach(function (k) {
        var button = document.getElementById(k[0]);
        if (button) button.addEventListener('click', function () { sign(k[1], k[2], k[3]); });
    });
    var cancel = document.getElementById('cancel');
    if (cancel) cancel.addEventListener('click', function () {
        if (document.getElementById('SignResponse')) post('SignResponse', 'FidoResponse', 'cancelled');
        else if (document.getElementById('OTPResponse')) post('OTPResponse', 'otp', 'cancelled');
    });
})();
