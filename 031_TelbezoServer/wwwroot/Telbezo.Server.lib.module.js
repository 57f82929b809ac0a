// Blazor's JS initializer for Telbezo.Server: App loads blazor.web.js, htmx and js/htmx-blazor.js
// all deferred, Blazor first. Blazor starts only once the page's deferred scripts have run (the
// document's DOMContentLoaded), so window.tdHtmx is there when a component calls it after rendering.
export function beforeWebStart() {
    return new Promise(resolve => performance.getEntriesByType('navigation')[0].domContentLoadedEventStart
        ? resolve() : document.addEventListener('DOMContentLoaded', resolve));
}
