/*
 * A WPF control that hosts an AvalonEdit TextEditor from its template and keeps the editor text
 * and the two-way Markdown property in step, using two flags so neither side's update echoes back.
 * After every typed character it asks CompletionDataProvider for entries and shows or refreshes a
 * completion window, and a chosen entry is reported to CompletionDataHandler. It also installs
 * Markdown highlighting, refolds level-two sections when the line count changes, and moves focus
 * onward on Tab when no completion window is open.
 */
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;

namespace Telbezo.Infrastructure.MDEditor
{
    /// <summary>
    /// The template must contain a TextEditor named "Editor"; without it OnApplyTemplate sets
    /// nothing up and none of the editor handlers are attached.
    /// </summary>
    [TemplatePart(Name = "Editor", Type = typeof(TextEditor))]
    public class MDEditor : Control
    {
        private TextEditor? _editor;
        /// <summary>
        /// Set while editor text is pushed into Markdown, so OnMarkdownChanged does not write it
        /// straight back into the editor.
        /// </summary>
        private bool _meChangesMarkdown;
        /// <summary>
        /// Set while Markdown is pushed into the editor, so _editor_TextChanged does not copy it
        /// back into Markdown.
        /// </summary>
        private bool _meChangesText;
        /// <summary>
        /// Non-null only while a completion window is open; _completionWindow_Closed clears it.
        /// </summary>
        private CompletionWindow? _completionWindow;
        private MarkdownFoldingStrategy? _foldingStratgy;
        private FoldingManager? _foldingManager;

        public TextEditor? Editor => _editor;

        public static readonly DependencyProperty MarkdownProperty
         = DependencyProperty.Register("Markdown",
                                       typeof(string),
                                       typeof(MDEditor),
                                       new FrameworkPropertyMetadata(
                                             null,
                                             FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                             new PropertyChangedCallback(OnMarkdownChanged)));

        /// <summary>
        /// Read-only to callers; OnGotKeyboardFocus creates it once, so it stays null until the
        /// control first gets keyboard focus.
        /// </summary>
        private static readonly DependencyPropertyKey PositionPropertyKey
         = DependencyProperty.RegisterReadOnly("Position",
                                       typeof(IMDPositionProvider),
                                       typeof(MDEditor),
                                       new PropertyMetadata(null));

        public static readonly DependencyProperty PositionProperty = PositionPropertyKey.DependencyProperty;

        public static readonly DependencyProperty CompletionDataProviderProperty
         = DependencyProperty.Register("CompletionDataProvider",
                                       typeof(IMDCompletionDataProvider),
                                       typeof(MDEditor),
                                       new PropertyMetadata(null));

        public static readonly DependencyProperty CompletionDataHandlerProperty
         = DependencyProperty.Register("CompletionDataHandler",
                                       typeof(IMDCompletionDataHandler),
                                       typeof(MDEditor),
                                       new PropertyMetadata(null));

        public static readonly DependencyProperty IsSpellcheckEnabledProperty
         = DependencyProperty.Register("IsSpellcheckEnabled",
                                       typeof(bool),
                                       typeof(MDEditor),
                                       new PropertyMetadata(true));

        /// <summary>
        /// Makes the control look up its default style keyed by its own type.
        /// </summary>
        static MDEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MDEditor), new FrameworkPropertyMetadata(typeof(MDEditor)));
        }

        public string? Markdown
        {
            get => (string?)GetValue(MarkdownProperty);
            set => SetValue(MarkdownProperty, value);
        }

        public IMDPositionProvider? Position
        {
            get => (IMDPositionProvider?)GetValue(PositionProperty);
            private set => SetValue(PositionPropertyKey, value);
        }

        public IMDCompletionDataProvider? CompletionDataProvider
        {
            get => (IMDCompletionDataProvider?)GetValue(CompletionDataProviderProperty);
            set => SetValue(CompletionDataProviderProperty, value);
        }

        public IMDCompletionDataHandler? CompletionDataHandler
        {
            get => (IMDCompletionDataHandler?)GetValue(CompletionDataHandlerProperty);
            set => SetValue(CompletionDataHandlerProperty, value);
        }

        public bool IsSpellcheckEnabled
        {
            get => (bool)GetValue(IsSpellcheckEnabledProperty);
            set => SetValue(IsSpellcheckEnabledProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _editor = Template.FindName("Editor", this) as TextEditor;

            if (_editor != null)
            {
                _foldingManager = FoldingManager.Install(_editor.TextArea);
                _foldingStratgy = new MarkdownFoldingStrategy();
                // A weak subscription, so the document does not keep this control alive; it drives
                // folding updates on LineCount changes.
                WeakEventManager<System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(_editor.Document, "PropertyChanged", Document_PropertyChanged);

                // The initial text is set before TextChanged is subscribed, so loading it does not
                // write back into Markdown.
                _editor.Text = Markdown;
                _editor.TextChanged += _editor_TextChanged;
                _editor.MouseDown += _editor_MouseDown;

                _editor.TextArea.TextEntered += TextArea_TextEntered;
                _editor.TextArea.TextEntering += TextArea_TextEntering;

                RegisterHighligthing();
            }

            // These lines run only when an editor was found.
            if (_editor != null)
            {
                _editor.AllowDrop = false;
                _editor.Options.EnableEmailHyperlinks = false;
                _editor.Options.EnableHyperlinks = false;
                _editor.Options.EnableTextDragDrop = true;
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            if (_editor?.TextArea == null)
            {
                return;
            }

            if (Position == null)
            {
                // A caret at offset 0 is moved to the document end, so the first focus continues
                // after any existing text.
                Position = new MDPositionForTextArea(_editor.TextArea);
                if (_editor.TextArea.Caret.Offset == 0)
                    _editor.TextArea.Caret.Offset = _editor.Document.TextLength;
            }
        }

        private void TextArea_TextEntered(object? sender, TextCompositionEventArgs e)
        {
            StartTextCompletion();
        }

        /// <summary>
        /// While the completion window is open, a typed tab or line break commits its selected
        /// entry as the character is about to be entered.
        /// </summary>
        private void TextArea_TextEntering(object? sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length > 0 && _completionWindow != null)
            {
                char character = e.Text[0];
                switch (character)
                {
                    case '\t':
                    case '\n':
                    case '\r':
                        _completionWindow.CompletionList.RequestInsertion(e);
                        break;
                }
            }
            // Do not set e.Handled=true.
            // We still want to insert the character that was typed.
        }

        private void SendKeyToTextArea(Key key)
        {
            TextArea textArea = _editor!.TextArea;
            KeyEventArgs e = new(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key)
            {
                RoutedEvent = Keyboard.KeyDownEvent
            };

            textArea.RaiseEvent(e);
        }

        /// <summary>
        /// Runs after every entered character; GetForTextEntered returns false for a null Position,
        /// so no window appears before the first focus.
        /// </summary>
        private void StartTextCompletion()
        {
            // if we have a completion data provider - show the completion window
            if (CompletionDataProvider != null)
            {
                List<ICompletionData> data = [];
                if (CompletionDataProvider.GetForTextEntered(Position, data))
                {
                    // A window is created once and reused while open; its width is one and a half
                    // times this control's, and its filtering mode is fixed at creation, off when
                    // the caret was on the first line.
                    if (_completionWindow == null)
                    {
                        _completionWindow = new CompletionWindow(_editor!.TextArea)
                        {
                            Width = ActualWidth * 1.5
                        };
                        _completionWindow.Closed += _completionWindow_Closed;

                        _completionWindow.CompletionList.InsertionRequested += CompletionList_InsertionRequested;
                        // Position is non-null here because GetForTextEntered only returns true
                        // for a non-null position.
                        _completionWindow.CompletionList.IsFiltering = !Position!.IsInFirstLine;
                    }

                    // Each call hands the fresh entries and the window's existing list to
                    // ICollectionHelper.Assimilate before showing the window again.
                    ICollectionHelper.Assimilate(_completionWindow.CompletionList.CompletionData, data);
                    _completionWindow.Show();
                }
            }
        }

        /// <summary>
        /// Nothing happens unless a CompletionDataHandler is set; the selected entry's info is
        /// reported first, then the editor selection may be adjusted.
        /// </summary>
        private void CompletionList_InsertionRequested(object? sender, EventArgs e)
        {
            if (CompletionDataHandler != null)
            {
                CompletionList? list = sender as CompletionList;
                if (list != null)
                {
                    if (list.SelectedItem != null)
                    {
                        if (list.SelectedItem is IMDCompletionInfo info)
                            CompletionDataHandler.Completed(info);
                        string text = list.SelectedItem.Text;
                        // The search starts five characters before where the inserted text began
                        // and selects 13 characters, the word without its closing parenthesis;
                        // with caret 120 and a 30-character text the search starts at 85.
                        if (text.Contains("spezifizieren)"))
                        {
                            int start = _editor!.Text.IndexOf("spezifizieren)", Math.Max(0, _editor.CaretOffset - text.Length - 5));
                            if (start >= 0)
                                _editor.Select(start, 13);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unhooking and clearing the field makes the next completion build a new window, which
        /// re-evaluates the filtering mode.
        /// </summary>
        private void _completionWindow_Closed(object? sender, EventArgs e)
        {
            if (_completionWindow != null)
            {
                _completionWindow.Closed -= _completionWindow_Closed;
                _completionWindow.CompletionList.InsertionRequested -= CompletionList_InsertionRequested;
                _completionWindow = null;
            }
        }

        /// <summary>
        /// Skipped while OnMarkdownChanged writes the text; otherwise the edit goes to Markdown
        /// with _meChangesMarkdown set for the duration, cleared even if the setter throws.
        /// </summary>
        private void _editor_TextChanged(object? sender, EventArgs e)
        {
            if (!_meChangesText)
            {
                _meChangesMarkdown = true;
                try
                {
                    Markdown = _editor!.Text;
                }
                finally
                {
                    _meChangesMarkdown = false;
                }
            }
        }

        /// <summary>
        /// Also runs before the template is applied, when _editor is still null; OnApplyTemplate
        /// then picks up the value.
        /// </summary>
        private void OnMarkdownChanged()
        {
            if (_editor == null)
                return;

            // Skipped for changes this control made itself, so typing does not reassign the whole
            // editor text.
            if (!_meChangesMarkdown)
            {
                _meChangesText = true;
                try
                {
                    _editor.Text = Markdown;
                }
                finally
                {
                    _meChangesText = false;
                }
            }
        }

        private static void OnMarkdownChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as MDEditor)!.OnMarkdownChanged();
        }

        private void Document_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Foldings are rebuilt from the whole text only when the number of lines changes, not
            // on every keystroke.
            if (e.PropertyName == "LineCount")
            {
                _foldingStratgy!.UpdateFoldings(_foldingManager!, _editor!.Document);
            }
        }

        private void RegisterHighligthing()
        {
            // Only the first editor in the process loads the definition from the embedded XSHD
            // resource; later editors find it registered under this name and reuse it.
            IHighlightingDefinition? definition = ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance.HighlightingDefinitions.Where(x => x.Name == "Markdown Highlighting").FirstOrDefault();

            if (definition == null)
            {
                using (XmlReader reader = new XmlTextReader(typeof(MDEditor).Assembly.GetManifestResourceStream("Telbezo.Infrastructure.MDEditor.MarkdownHighlighting.xshd")!))
                {
                    definition = HighlightingLoader.Load(reader, ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance);
                }
                ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance.RegisterHighlighting("Markdown Highlighting", [".md"], definition);
            }

            _editor!.SyntaxHighlighting = definition;
        }

        private void _editor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking into a document of fewer than five characters gives the editor focus
            // explicitly.
            if (_editor!.Document.TextLength < 5)
                _editor.Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // With no completion window, Tab is swallowed and focus moves to the next element once
            // queued input work runs; with a window open, Tab reaches the editor, where
            // TextArea_TextEntering commits the entry.
            if (_completionWindow == null && e.Key == Key.Tab)
            {
                e.Handled = true;
                Dispatcher.BeginInvoke(DispatcherPriority.Input, () => _editor!.TextArea.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)));
                return;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
