// Wires the reconnect dialog (Shared/ReconnectModal) to the handling in Telbezo.AppComponents.
(function () {
    var modal = document.getElementById('components-reconnect-modal');
    modal.addEventListener('components-reconnect-state-changed', function (e) { tdReconnect.stateChanged(modal, e.detail.state); });
    document.getElementById('components-reconnect-button').addEventListener('click', tdReconnect.retry);
    document.getElementById('components-resume-button').addEventListener('click', tdReconnect.resume);
})();
