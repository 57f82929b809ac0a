// What the reconnect dialog does in each state of the Blazor circuit (state names as Blazor sends
// them with components-reconnect-state-changed); the page's own script wires it to the dialog.
window.tdReconnect = {
    stateChanged: function (modal, state) {
        if (state === 'show' || state === 'rejected') {
            if (!modal.open) modal.showModal();
        } else if (state === 'hide') {
            modal.close();
        } else if (state === 'failed') {
            document.addEventListener('visibilitychange', tdReconnect.retryWhenVisible);
        }
    },
    retryWhenVisible: function () {
        if (document.visibilityState === 'visible') tdReconnect.retry();
    },
    retry: async function () {
        document.removeEventListener('visibilitychange', tdReconnect.retryWhenVisible);
        try {
            if (!await Blazor.reconnect()) await tdReconnect.resume();
        } catch {
            document.addEventListener('visibilitychange', tdReconnect.retryWhenVisible);
        }
    },
    resume: async function () {
        try {
            if (!await Blazor.resumeCircuit()) location.reload();
        } catch {
            location.reload();
        }
    }
};
