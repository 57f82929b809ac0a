// Module of XReportCommandComponent: a click on an element with data-commandid inside the
// component's div hands that element's data-* attributes (JSON) to the component's OnClick.
const handlers = new WeakMap();

export function addHandler(dotNetHelper, element) {
    const handler = (e) => {
        const target = e.target.closest('[data-commandid]');
        if (target && element.contains(target)) {
            dotNetHelper.invokeMethodAsync('OnClick', JSON.stringify({ ...target.dataset }));
        }
    };
    handlers.set(element, handler);
    element.addEventListener('click', handler);
}

export function removeHandler(element) {
    const handler = handlers.get(element);
    if (handler) element.removeEventListener('click', handler);
    handlers.delete(element);
}
