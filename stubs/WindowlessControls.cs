// Stand-in for the WindowlessControls library, which no registry serves: each element is an
// ordinary Windows Forms control, and Windows Forms does the painting and the mouse input.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace WindowlessControls
{
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum WrapStyle { SingleRow, ControlWidth }
    public enum Stretch { None }

    public struct Thickness
    {
        public static readonly Thickness Empty = new Thickness();
        Padding myPadding;

        public Thickness(int left, int top, int right, int bottom)
        {
            myPadding = new Padding(left, top, right, bottom);
        }

        public static implicit operator Padding(Thickness thickness)
        {
            return thickness.myPadding;
        }
    }

    /// <summary>
    /// Not read: a docked element here takes its own size.
    /// </summary>
    public class LayoutMeasurement
    {
        public LayoutMeasurement(double value) { }
    }

    public class DockLayout
    {
        public readonly DockStyle DockStyle;

        public DockLayout(LayoutMeasurement measurement, DockStyle dockStyle)
        {
            DockStyle = dockStyle;
        }
    }

    public class WindowlessMouseEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void WindowlessMouseEvent(WindowlessControlHost sender, WindowlessMouseEventArgs e);

    public interface IContentPresenter
    {
        object Content { get; set; }
    }

    public interface IInteractiveContentPresenter : IContentPresenter
    {
        void ApplyFocusedStyle();
        void ApplyClickedStyle();
    }

    /// <summary>
    /// The base of every element: placed by its parent panel through its alignments (Stretch
    /// unless set) and margin, and handing its clicks to the nearest WindowlessControlHost.
    /// </summary>
    public class WindowlessElement : Control
    {
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public new DockLayout Layout { get; set; }

        public WindowlessElement()
        {
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;
            // Without StandardDoubleClick a quick second click is a click too.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.StandardDoubleClick, false);
        }

        protected override Padding DefaultMargin
        {
            get { return Padding.Empty; }
        }

        protected WindowlessControlHost Host
        {
            get
            {
                Control control = this;
                while (!(control is WindowlessControlHost))
                    control = control.Parent;
                return (WindowlessControlHost)control;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Host.Focus();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Host.OnWindowlessClick(this);
        }

        /// <summary>
        /// The size that a child takes in a panel of the given width, its margin included.
        /// </summary>
        protected static Size Measure(Control child, int width)
        {
            Size size = child.GetPreferredSize(new Size(width - child.Margin.Horizontal, 0));
            return size + child.Margin.Size;
        }

        /// <summary>
        /// Puts a child into the slot by its margin and its alignments.
        /// </summary>
        protected static void Place(Control child, Rectangle slot)
        {
            WindowlessElement element = (WindowlessElement)child;
            slot = new Rectangle(slot.X + child.Margin.Left, slot.Y + child.Margin.Top, slot.Width - child.Margin.Horizontal, slot.Height - child.Margin.Vertical);
            Size size = child.GetPreferredSize(new Size(slot.Width, 0));
            if (element.HorizontalAlignment == HorizontalAlignment.Stretch)
                size.Width = slot.Width;
            if (element.VerticalAlignment == VerticalAlignment.Stretch)
                size.Height = slot.Height;
            child.SetBounds(slot.X + Offset((int)element.HorizontalAlignment, slot.Width - size.Width),
                            slot.Y + Offset((int)element.VerticalAlignment, slot.Height - size.Height),
                            size.Width, size.Height);
        }

        /// <summary>
        /// Where an alignment (start, center, end or stretch, in the order of both enums) puts a
        /// child in the room left beside it.
        /// </summary>
        static int Offset(int alignment, int room)
        {
            return alignment == 1 ? room / 2 : alignment == 2 ? room : 0;
        }
    }

    /// <summary>
    /// Stacks its children from top to bottom in the order they are added.
    /// </summary>
    public class StackPanel : WindowlessElement
    {
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = Size.Empty;
            foreach (Control child in Controls)
            {
                Size childSize = Measure(child, proposedSize.Width);
                size = new Size(Math.Max(size.Width, childSize.Width), size.Height + childSize.Height);
            }
            return size;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int top = 0;
            foreach (Control child in Controls)
            {
                int height = Measure(child, Width).Height;
                Place(child, new Rectangle(0, top, Width, height));
                top += height;
            }
        }
    }

    /// <summary>
    /// Puts its children from left to right in rows; with WrapStyle.ControlWidth a child that
    /// does not fit in the panel's width starts a new row.
    /// </summary>
    public class WrapPanel : WindowlessElement
    {
        public WrapStyle WrapStyle { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return Flow(proposedSize.Width, false);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            Flow(Width, true);
        }

        Size Flow(int width, bool place)
        {
            int limit = WrapStyle == WrapStyle.ControlWidth ? width : int.MaxValue;
            int rowStart = 0, rowWidth = 0, rowHeight = 0, top = 0, widest = 0;
            Size[] sizes = new Size[Controls.Count + 1];

            for (int i = 0; i <= Controls.Count; ++i)
            {
                Size size = sizes[i] = i < Controls.Count ? Measure(Controls[i], width) : Size.Empty;

                if (i == Controls.Count || (rowWidth > 0 && rowWidth + size.Width > limit))
                {
                    // The row is complete, so its height is known for the vertical alignments.
                    for (int left = 0; place && rowStart < i; ++rowStart)
                    {
                        Place(Controls[rowStart], new Rectangle(left, top, sizes[rowStart].Width, rowHeight));
                        left += sizes[rowStart].Width;
                    }
                    rowStart = i;
                    widest = Math.Max(widest, rowWidth);
                    top += rowHeight;
                    rowWidth = rowHeight = 0;
                }

                rowWidth += size.Width;
                rowHeight = Math.Max(rowHeight, size.Height);
            }

            return new Size(widest, top);
        }
    }

    /// <summary>
    /// Lays its children over each other, the one added last on top. Its width is that of
    /// FitWidthControl and its height that of FitHeightControl.
    /// </summary>
    public class OverlayPanel : WindowlessElement
    {
        public WindowlessElement FitWidthControl { get; set; }
        public WindowlessElement FitHeightControl { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return new Size(Measure(FitWidthControl, proposedSize.Width).Width, Measure(FitHeightControl, proposedSize.Width).Height);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            foreach (Control child in Controls)
                Place(child, ClientRectangle);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.BringToFront();
        }

        /// <summary>
        /// A transparent child shows its parent's background, not the siblings under it, so the
        /// images are drawn here too.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            foreach (Control child in Controls)
                if (child is WindowlessImage)
                    e.Graphics.DrawImage(((WindowlessImage)child).Bitmap, child.Bounds);
        }
    }

    public class WindowlessLabel : WindowlessElement
    {
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        public VerticalAlignment VerticalTextAlignment { get; set; }

        public WindowlessLabel(string text, Font font, Thickness margin, Color color)
        {
            Text = text;
            Font = font;
            Margin = margin;
            ForeColor = color;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return TextRenderer.MeasureText(Text, Font);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Left, Center and Right are the flags 0, 1 and 2; Top, Center and Bottom 0, 4 and 8.
            TextFormatFlags flags = (TextFormatFlags)((int)HorizontalTextAlignment | (int)VerticalTextAlignment << 2);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, flags);
        }
    }

    /// <summary>
    /// Shows Bitmap at its own size, or FocusedBitmap, where there is one, while its host has the
    /// focus.
    /// </summary>
    public class WindowlessImage : WindowlessElement
    {
        Bitmap myBitmap, myFocusedBitmap;

        public WindowlessImage(Bitmap bitmap, Stretch stretch)
        {
            myBitmap = bitmap;
        }

        public Bitmap Bitmap { get { return myBitmap; } set { myBitmap = value; Invalidate(); } }
        public Bitmap FocusedBitmap { get { return myFocusedBitmap; } set { myFocusedBitmap = value; Invalidate(); } }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return myBitmap.Size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bitmap = Host.Focused && myFocusedBitmap != null ? myFocusedBitmap : myBitmap;
            e.Graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
        }
    }

    /// <summary>
    /// Holds one element, its Control, and raises WindowlessClick for a click anywhere inside it.
    /// It takes the focus when clicked.
    /// </summary>
    public class WindowlessControlHost : WindowlessElement
    {
        Control myControl;

        public event WindowlessMouseEvent WindowlessClick;

        public WindowlessControlHost()
        {
            SetStyle(ControlStyles.Selectable, true);
        }

        public Control Control
        {
            get { return myControl; }
            set
            {
                myControl = value;
                value.Dock = DockStyle.Fill;
                Controls.Add(value);
            }
        }

        /// <summary>
        /// Places an ordinary control among the elements, stretched across the width or down the
        /// height of its panel as asked.
        /// </summary>
        public static WindowlessControlHost CreateHostControl(Control control, bool fitWidth, bool fitHeight)
        {
            WindowlessControlHost host = new WindowlessControlHost();
            host.Control = control;
            host.HorizontalAlignment = fitWidth ? HorizontalAlignment.Stretch : HorizontalAlignment.Left;
            host.VerticalAlignment = fitHeight ? VerticalAlignment.Stretch : VerticalAlignment.Top;
            return host;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return myControl.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Raises WindowlessClick for a click that landed on target, this host or a control inside
        /// it.
        /// </summary>
        protected internal virtual WindowlessMouseEventArgs OnWindowlessClick(Control target)
        {
            WindowlessMouseEventArgs e = new WindowlessMouseEventArgs();
            if (WindowlessClick != null)
                WindowlessClick(this, e);
            return e;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate(true);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate(true);
        }
    }

    /// <summary>
    /// Shows each of its Items in a new instance of the ContentPresenter type, added to Control in
    /// order. A click selects the presenter it landed on.
    /// </summary>
    public class ItemsControl : WindowlessControlHost
    {
        public Type ContentPresenter { get; set; }
        public bool DeselectOnFocusLost { get; set; }
        public Control CurrentSelectedControl { get; private set; }
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        public ItemsControl()
        {
            Items.CollectionChanged += delegate(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                foreach (object item in e.NewItems)
                {
                    IContentPresenter presenter = (IContentPresenter)Activator.CreateInstance(ContentPresenter);
                    presenter.Content = item;
                    Control.Controls.Add((Control)presenter);
                }
            };
        }

        protected internal override WindowlessMouseEventArgs OnWindowlessClick(Control target)
        {
            while (target != null && target.Parent != Control)
                target = target.Parent;

            IInteractiveContentPresenter presenter = target as IInteractiveContentPresenter;
            if (presenter != null && target != CurrentSelectedControl)
                presenter.ApplyFocusedStyle();
            CurrentSelectedControl = target;
            if (presenter != null)
                presenter.ApplyClickedStyle();

            return base.OnWindowlessClick(target);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (DeselectOnFocusLost)
                CurrentSelectedControl = null;
        }
    }
}
