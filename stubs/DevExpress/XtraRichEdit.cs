// Stand-in for the DevExpress library built on WinForms: the rich text editor (DevExpress.XtraRichEdit), on a RichTextBox.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType
    {
        Simple,
        Draft,
        PrintLayout
    }

    public enum RichEditRulerVisibility
    {
        Auto,
        Visible,
        Hidden
    }

    /// <summary>
    /// Kept; the editor shows no rulers.
    /// </summary>
    public class RulerOptions
    {
        public RichEditRulerVisibility Visibility { get; set; }
    }

    public class RichEditControlOptions
    {
        public RulerOptions HorizontalRuler { get; } = new RulerOptions();

        public RulerOptions VerticalRuler { get; } = new RulerOptions();
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    /// <summary>
    /// The context menu about to be shown; a handler may change its items or replace it.
    /// </summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DXPopupMenu menu)
        {
            Menu = menu;
        }

        public DXPopupMenu Menu { get; set; }
    }

    /// <summary>
    /// A rich text editor. LoadDocument reads an .rtf file as rich text and any other as plain
    /// text; a right click shows its context menu after PopupMenuShowing.
    /// </summary>
    public class RichEditControl : RichTextBox
    {
        private bool _settingSelection;

        public RichEditControl()
        {
            // A read-only box keeps the page colour rather than turning grey.
            BackColor = SystemColors.Window;
            Document = new Document(this);
        }

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        /// <summary>
        /// Kept; the text always flows in the width of the control, as in the Simple view.
        /// </summary>
        public RichEditViewType ActiveViewType { get; set; } = RichEditViewType.PrintLayout;

        public RichEditControlOptions Options { get; } = new RichEditControlOptions();

        /// <summary>
        /// Kept; the caret shows as the system shows it.
        /// </summary>
        public bool ShowCaretInReadOnly { get; set; } = true;

        public Document Document { get; }

        public void LoadDocument(string fileName)
        {
            bool rtf = string.Equals(Path.GetExtension(fileName), ".rtf", StringComparison.OrdinalIgnoreCase);
            LoadFile(fileName, rtf ? RichTextBoxStreamType.RichText : RichTextBoxStreamType.PlainText);
        }

        /// <summary>
        /// Selects a range and raises SelectionChanged once, for the range set, and not for the
        /// steps between (Mono's Select moves the start first and reports each step).
        /// </summary>
        internal void SetSelection(int start, int length)
        {
            int oldStart = SelectionStart;
            int oldLength = SelectionLength;
            _settingSelection = true;
            try
            {
                Select(start, length);
            }
            finally
            {
                _settingSelection = false;
            }
            if (SelectionStart != oldStart || SelectionLength != oldLength)
            {
                base.OnSelectionChanged(EventArgs.Empty);
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            if (!_settingSelection)
            {
                base.OnSelectionChanged(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
            {
                var menu = new DXPopupMenu();
                menu.Items.Add(new DXMenuItem("Copy", (s, a) => Copy()) { Enabled = SelectionLength > 0 });
                if (!ReadOnly)
                {
                    menu.Items.Add(new DXMenuItem("Cut", (s, a) => Cut()) { Enabled = SelectionLength > 0 });
                    menu.Items.Add(new DXMenuItem("Paste", (s, a) => Paste()));
                }
                menu.Items.Add(new DXMenuItem("Select All", (s, a) => SelectAll()));
                var args = new PopupMenuShowingEventArgs(menu);
                PopupMenuShowing?.Invoke(this, args);
                args.Menu?.Show(this, e.Location);
            }
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    /// <summary>
    /// The document of a rich text editor: its selection and ranges of it.
    /// </summary>
    public class Document
    {
        private readonly RichEditControl _box;

        internal Document(RichEditControl box)
        {
            _box = box;
        }

        public DocumentRange Selection
        {
            get => new DocumentRange(_box.SelectionStart, _box.SelectionLength);
            set => _box.SetSelection(value.StartIndex, value.Length);
        }

        public DocumentRange CreateRange(int start, int length)
        {
            return new DocumentRange(start, length);
        }
    }

    public class DocumentRange
    {
        internal DocumentRange(int start, int length)
        {
            StartIndex = start;
            Length = length;
        }

        internal int StartIndex { get; }

        public int Length { get; }
    }
}
