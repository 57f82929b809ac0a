// Module of RNoteEditComponent: a file chosen in the component's form is posted with the form
// (subjectid, antiforgery token) to RnoteEditUploadFile, which stores it as a document of the
// client and answers its id; the id goes to the component's AddDocument.
export function addHandler(dotNetHelper, form) {
    form.addEventListener('change', async (e) => {
        if (e.target.type !== 'file' || e.target.files.length === 0) return;
        const answer = await fetch(form.action, { method: 'POST', body: new FormData(form) });
        const id = answer.ok ? await answer.text() : '';
        e.target.value = '';
        if (id) await dotNetHelper.invokeMethodAsync('AddDocument', id);
    });
}
