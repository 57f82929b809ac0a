using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;
using Telbezo.Data.Forms;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Poco.RazorComponents.Care
{
    /*
     * Enthält die Forms (FormCount) als Komponenten und die Titel des RNotes.
     */
    public class RNoteFormsComponent : ComponentBase
    {
        [Parameter]
        [EditorRequired]
        public RNote RNote { get; set; } = null!;

        [Parameter]
        public bool ShowDiffs { get; set; } = true;

        /// <summary>
        /// Keyed by the form index of the report; one entry per form whose component type was
        /// found.
        /// </summary>
        private readonly Dictionary<int, (Type type, IFormVM vm, FormContext context)> _forms = [];

        /// <summary>
        /// Liefert den Titel eines Formulars, sofern es vorhanden ist und sein ViewModel von IFormVMWithKeyword
        /// ableitet.
        /// </summary>
        /// <param name="key">Schlüssel desFormContainer</param>
        /// <returns></returns>
        public string? GetTitle(int key)
        {
            // Returns a title only for forms that were mapped to a component and whose view model
            // carries a keyword.
            if (_forms.TryGetValue(key, out var x) && x.vm is IFormVMWithKeyword with) {
                return with.Keyword;
            }

            return null;
        }

        /// <summary>
        /// Liefert den RenderFragment des FormContainers, den der Schlüssel referenziert.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public RenderFragment RenderForm(int key)
        {
            return (builder) => {
                // Forms without a mapped component render nothing, but their wrapping div is still
                // emitted.
                if (_forms.TryGetValue(key, out var obj) && obj.type != null) {
                    builder.OpenComponent(0, obj.type);
                    builder.AddAttribute(1, "VM", obj.vm);
                    builder.AddAttribute(1, "Context", obj.context);
                    builder.CloseComponent();
                }
            };
        }

        private RNote? _formsFor;

        protected override async Task OnParametersSetAsync()
        {
            // The forms are built again only when a different note is passed to this instance.
            if (ReferenceEquals(_formsFor, RNote))
                return;
            _formsFor = RNote;
            _forms.Clear();

            // The context is built once and each form gets its own copy with its index added.
            if (RNote != null) {
                var ctx = FormContext.Start
                    .AddRNote(RNote)
                    .AddShowDiffs(ShowDiffs)
                    .AsSpecificDate();

                foreach (var x in RNote.Forms) {
                    var sctx = ctx.AddFormIndex(x.Key);
                    var formContainer = x.Value;
                    var vm = await FormLocatorsContainer.Instance.Create(sctx, formContainer);
                    if (vm.Item1 != null) {
                        var type = vm.Item1.GetType();
                        // The view model's namespace picks the component folder: the prefix is cut
                        // and the rest stays a dotted sub-namespace, so only nested namespaces give
                        // a non-empty domain.
                        var domain = type.Namespace?.Replace("Telbezo.Data.Forms.", "");
                        // A view model named FooViewModel maps to FooComponent; the resolved type
                        // is looked up by name in the components assembly, so renaming either side
                        // silently drops the form.
                        var typeName = type.Name.Replace("ViewModel", "Component");

                        // A view model whose namespace equals the prefix itself, or has none,
                        // yields an empty domain and is never rendered.
                        if (!string.IsNullOrEmpty(domain)) {
                            // Typ des RazorComponent anhand anhand des Wertes ermitteln.
                            var componentType = Type.GetType($"Telbezo.Data.Forms.RazorComponents.{domain}.{typeName}, Telbezo.Data.Forms.RazorComponents");
                            if (componentType != null) {
                                _forms.Add(x.Key, (componentType, vm.Item1, sctx));
                            }

                            // Ausnahme für die Fragebögen
                            if (componentType == null && vm.Item1 is IFormVMWithQuestions) {
                                componentType = QuestionFormComponentType;
                                _forms.Add(x.Key, (componentType!, vm.Item1, sctx));
                            }
                        }
                    }
                }
            }

            await base.OnParametersSetAsync();
        }


        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (RNote?.Forms.Count > 0) {
                foreach (var x in RNote.Forms) {
                    // Titles are shown only when the report has more than one form; a single form
                    // stands without a heading.
                    if (RNote.Forms.Count > 1) {
                        var title = GetTitle(x.Key);
                        if (title != null && title.Length > 0) {
                            __builder.OpenElement(0, "div");
                            __builder.AddAttribute(1, "class", "text-base font-semibold pt-3 pb-1");
                            __builder.AddContent(2, title);
                            __builder.CloseElement();
                        }
                    }

                    __builder.OpenElement(3, "div");
                    __builder.AddContent(4, RenderForm(x.Key));
                    __builder.CloseElement();
                }
            }
        }

        private static readonly Type? QuestionFormComponentType =
            Type.GetType("Telbezo.Data.Forms.RazorComponents.Questions.QuestionFormComponent, Telbezo.Data.Forms.RazorComponents");

    }
}
