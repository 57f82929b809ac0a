// Report notes (RNoteComponent): marks an .expand-container "expandable" while its content is
// taller than its box, so the site's CSS shows the expand button only there. Notes come in by
// interactive renders, htmx swaps and enhanced navigation, so every change of the page is looked at.
(function () {
    var pending = false;
    function mark() {
        pending = false;
        document.querySelectorAll('.expand-container').forEach(function (c) {
            var box = c.querySelector('.content-box-overflow');
            var open = c.querySelector('.toggle-checkbox');
            if (box && !(open && open.checked)) c.classList.toggle('expandable', box.scrollHeight > box.clientHeight);
        });
    }
    function later() {
        if (!pending) { pending = true; requestAnimationFrame(mark); }
    }
    new MutationObserver(later).observe(document.documentElement, { childList: true, subtree: true });
    window.addEventListener('resize', later);
    later();
})();
