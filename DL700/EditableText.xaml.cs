/*
 * Implements a label that turns into a text box for in-place editing. Assigning Text in code trims
 * it. The text held when editing starts is kept in oldText, so Escape can restore it and finishing
 * can tell whether the text changed. Editing ends on Enter or when the text box loses focus, and
 * TextChanged is raised only if the text differs when case is ignored. txt is set only in the text
 * box's Loaded handler, so members that use it depend on that event having run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA
{
    /// <summary>
    /// Interaction logic for EditableText.xaml
    /// </summary>
    public partial class EditableText
    {
        public static readonly DependencyProperty TextProperty =
                     DependencyProperty.Register("Text", typeof(String), typeof(EditableText),
                                                 new PropertyMetadata(String.Empty));

        public static readonly DependencyProperty IsEditableProperty =
                     DependencyProperty.Register("IsEditable", typeof(Boolean), typeof(EditableText),
                                                 new PropertyMetadata(true));

        public static readonly DependencyProperty IsInEditModeProperty =
                     DependencyProperty.Register("IsInEditMode", typeof(Boolean), typeof(EditableText),
                                                 new PropertyMetadata(false));

        /// <summary>
        /// The default "{0}" makes FormattedText show Text unchanged until a format is set.
        /// </summary>
        public static readonly DependencyProperty TextFormatProperty =
                     DependencyProperty.Register("TextFormat", typeof(String), typeof(EditableText),
                                                 new PropertyMetadata("{0}"));

        /// <summary>
        /// Baseline for Escape and change detection. It is first taken from the first Text
        /// assignment and retaken each time edit mode is switched on.
        /// </summary>
        private String oldText;

        private TextBox txt;

        public EditableText()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler TextChanged;

        #region Events

        private void OnTextChanged()
        {
            var TextChangedLocal = TextChanged;
            if (TextChangedLocal != null)
                TextChangedLocal(this, new RoutedEventArgs());
        }

        #endregion Events

        #region Properties

        public String Text
        {
            get { return (String)GetValue(TextProperty); }
            // Null becomes empty and other values are trimmed. WPF bindings and styles call
            // SetValue on TextProperty directly, so they skip this logic.
            set
            {
                var val = String.Empty;
                if (value != null)
                    val = value.Trim();
                if (oldText == null)
                {
                    oldText = val;
                }
                SetValue(TextProperty, val);
            }
        }

        public Boolean IsEditable
        {
            get { return (Boolean)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public Boolean IsInEditMode
        {
            // Always reports false while IsEditable is false, whatever value is stored.
            get
            {
                if (IsEditable)
                {
                    return (Boolean)GetValue(IsInEditModeProperty);
                }
                return false;
            }
            set
            {
                // While not editable, assignments are ignored. Entering edit mode snapshots the
                // current Text.
                if (IsEditable)
                {
                    if (value)
                    {
                        oldText = this.Text;
                    }
                    SetValue(IsInEditModeProperty, value);
                }
            }
        }

        public String TextFormat
        {
            get { return (String)GetValue(TextFormatProperty); }
            set
            {
                // Only an empty string is replaced by "{0}", and null passes through unchanged.
                if (value == String.Empty)
                    value = "{0}";
                SetValue(TextFormatProperty, value);
            }
        }

        public String FormattedText
        {
            get
            {
                var format = TextFormat;
                // For example, TextFormat "Name: {0}" with Text "abc" gives "Name: abc".
                return String.Format(format, Text);
            }
        }

        private Boolean isValid;

        public Boolean IsValid
        {
            get { return this.isValid; }
            set { this.isValid = value; }
        }



        public Boolean IsTextFocused => txt.IsFocused;

        #endregion Properties

        #region EventHandlers

        /// <summary>
        /// Runs when the text box loads. It resets isValid, captures the text box, and focuses it
        /// with all text selected so typing replaces the old value.
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            isValid = true;
            txt = sender as TextBox;
            // Cancels copies made by dragging, while clipboard copying still works.
            DataObject.AddCopyingHandler(txt, (o, args) =>
            {
                if (args.IsDragDrop)
                {
                    args.CancelCommand();
                }
            });
            txt.Focus();
            txt.SelectAll();
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            FinalizeText();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.Text = this.Text.Trim();
                // Runs the lost-focus path first, then checks isValid. If isValid is false, the
                // text is reselected and the control stays in edit mode.
                OnLostFocus(e);

                if (!isValid)
                {
                    txt.Focus();
                    txt.SelectAll();
                    return;
                }

                FinalizeText();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Escape restores the snapshot and leaves edit mode without raising TextChanged.
                this.Text = this.oldText;
                this.IsInEditMode = false;
                e.Handled = true;
            }
        }

        private void FinalizeText()
        {
            this.Text = this.Text.Trim();
            if (oldText != null)
            {
                // The comparison ignores case, so changing "Report" to "report" raises no
                // TextChanged.
                if (String.Compare(Text, oldText, true) != 0)
                {
                    OnTextChanged();
                }
            }

            this.IsInEditMode = false;
        }

        public override String ToString()
        {
            return Text;
        }

        /// <summary>
        /// Select an edit point where the user clicks the mouse down
        /// </summary>
        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsInEditMode)
            {
                if (this.txt != null)
                {
                    // Passing true snaps to the nearest character, so a click past the end of the
                    // text still places the caret.
                    txt.Select(txt.GetCharacterIndexFromPoint(Mouse.GetPosition(txt), true), 0);
                }
            }
        }

        /// <summary>
        /// Show an I-beam cursor when the user moves the mouse inside a selection
        /// </summary>
        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsInEditMode && this.txt != null)
            {
                // With false, the result is -1 when the pointer is not over a character. The
                // I-beam is set only strictly inside the selection: with SelectionStart 2 and
                // SelectionLength 5, only positions 3, 4 and 5 qualify.
                var pos = txt.GetCharacterIndexFromPoint(Mouse.GetPosition(txt), false);
                if (pos > txt.SelectionStart)
                {
                    if (pos < (txt.SelectionStart + txt.SelectionLength - 1))
                    {
                        txt.Cursor = Cursors.IBeam;
                    }
                }
                e.Handled = true;
            }
        }

        #endregion EventHandlers
    }
}
