// Stand-in for the DevExpress library built on WinForms: editor settings (repository items), their view infos and painters.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor. An editor control owns one as its Properties and gets its
    /// appearance from it; a grid keeps free ones as column editors.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) =>
            {
                if (OwnerEdit != null)
                {
                    Appearance.ApplyTo(OwnerEdit);
                }
            };
        }

        public string Name { get; set; }

        public AppearanceObject Appearance { get; }

        /// <summary>
        /// The editor control these settings belong to, or null.
        /// </summary>
        protected Control OwnerEdit { get; private set; }

        internal void SetOwner(Control owner)
        {
            OwnerEdit = owner;
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = "";

        /// <summary>
        /// The text beside the check box; it is the owning check box's Text.
        /// </summary>
        public string Caption
        {
            get => OwnerEdit != null ? OwnerEdit.Text : _caption;
            set
            {
                _caption = value ?? "";
                if (OwnerEdit != null)
                {
                    OwnerEdit.Text = _caption;
                }
            }
        }

        public CheckEditPainter CreatePainter()
        {
            return new CheckEditPainter();
        }

        public CheckEditViewInfo CreateViewInfo()
        {
            return new CheckEditViewInfo(this);
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    using DevExpress.XtraEditors.Repository;

    /// <summary>
    /// Where and what an editor draws: CalcViewInfo lays it out in Bounds for EditValue.
    /// </summary>
    public abstract class BaseEditViewInfo : IDisposable
    {
        protected BaseEditViewInfo(RepositoryItem item)
        {
            Item = item;
        }

        public RepositoryItem Item { get; }

        public Rectangle Bounds { get; set; }

        public object EditValue { get; set; }

        public abstract void CalcViewInfo(Graphics g);

        public void Dispose()
        {
            EditValue = null;
        }
    }

    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckEditViewInfo(RepositoryItemCheckEdit item) : base(item)
        {
        }

        /// <summary>
        /// The check box glyph, centred in Bounds.
        /// </summary>
        internal Rectangle CheckBounds { get; private set; }

        internal CheckState CheckState => EditValue is bool value ? (value ? CheckState.Checked : CheckState.Unchecked)
            : EditValue is CheckState state ? state : CheckState.Unchecked;

        public override void CalcViewInfo(Graphics g)
        {
            Size glyph = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.UncheckedNormal);
            CheckBounds = new Rectangle(Bounds.X + (Bounds.Width - glyph.Width) / 2, Bounds.Y + (Bounds.Height - glyph.Height) / 2, glyph.Width, glyph.Height);
        }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>
    /// What an editor painter draws on: the laid-out view info and the cache.
    /// </summary>
    public class ControlGraphicsInfoArgs : ObjectInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds) : base(cache)
        {
            ViewInfo = viewInfo;
            Bounds = bounds;
        }

        public BaseEditViewInfo ViewInfo { get; }
    }

    public abstract class BaseEditPainter
    {
        public abstract void Draw(ControlGraphicsInfoArgs info);
    }

    public class CheckEditPainter : BaseEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            var viewInfo = (CheckEditViewInfo)info.ViewInfo;
            CheckBoxState state = viewInfo.CheckState == CheckState.Checked ? CheckBoxState.CheckedNormal
                : viewInfo.CheckState == CheckState.Indeterminate ? CheckBoxState.MixedNormal : CheckBoxState.UncheckedNormal;
            CheckBoxRenderer.DrawCheckBox(info.Graphics, viewInfo.CheckBounds.Location, state);
        }
    }

    public class EditorButtonObjectInfoArgs : ObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(GraphicsCache cache, EditorButton button, AppearanceObject backAppearance) : base(cache)
        {
            Button = button;
            BackAppearance = backAppearance;
        }

        public EditorButton Button { get; }

        public AppearanceObject BackAppearance { get; }
    }

    /// <summary>
    /// Draws a push button in Bounds for its State: a system button, or a flat one.
    /// </summary>
    public class EditorButtonPainter : ObjectPainter
    {
        private readonly bool _flat;

        public EditorButtonPainter(bool flat)
        {
            _flat = flat;
        }

        public override void DrawObject(ObjectInfoArgs e)
        {
            Rectangle bounds = e.Bounds;
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            bool pressed = (e.State & ObjectState.Pressed) != 0;
            bool hot = (e.State & ObjectState.Hot) != 0;
            if (_flat)
            {
                Color back = pressed ? SystemColors.ControlDark : hot ? SystemColors.ControlLight : SystemColors.Control;
                e.Graphics.FillRectangle(e.Cache.GetSolidBrush(back), bounds);
                ControlPaint.DrawBorder(e.Graphics, bounds, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
            }
            else
            {
                ButtonRenderer.DrawButton(e.Graphics, bounds, pressed ? PushButtonState.Pressed : hot ? PushButtonState.Hot : PushButtonState.Normal);
            }
        }
    }
}
