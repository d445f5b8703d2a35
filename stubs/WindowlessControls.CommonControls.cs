// Stand-in for the WindowlessControls library's common controls, which no registry serves:
// each is an ordinary Windows Forms control built on the elements of WindowlessControls.cs.
using System.Drawing;
using System.Windows.Forms;

namespace WindowlessControls.CommonControls
{
    public enum TouchOrientation { Horizontal, Vertical }

    /// <summary>
    /// A presenter that shows, and holds, the state of a check box.
    /// </summary>
    interface ICheckBoxPresenter
    {
        bool Checked { get; set; }
    }

    /// <summary>
    /// A check box whose Control presenter shows its state. A click toggles it unless a
    /// WindowlessClick handler has handled the click.
    /// </summary>
    public class CheckBoxControlBase : WindowlessControlHost
    {
        public bool Checked
        {
            get { return ((ICheckBoxPresenter)Control).Checked; }
            set { ((ICheckBoxPresenter)Control).Checked = value; }
        }

        protected internal override WindowlessMouseEventArgs OnWindowlessClick(Control target)
        {
            WindowlessMouseEventArgs e = base.OnWindowlessClick(target);
            if (!e.Handled)
                Checked = !Checked;
            return e;
        }
    }

    /// <summary>
    /// Shows the unchecked text or the checked text; setting Text to one of them sets the state.
    /// </summary>
    public class TogglingTextCheckBoxPresenter : WindowlessLabel, ICheckBoxPresenter
    {
        string myUncheckedText, myCheckedText;

        public TogglingTextCheckBoxPresenter(string uncheckedText, string checkedText)
            : base(uncheckedText, null, Thickness.Empty, Color.Empty)
        {
            myUncheckedText = uncheckedText;
            myCheckedText = checkedText;
        }

        public bool Checked
        {
            get { return Text == myCheckedText; }
            set { Text = value ? myCheckedText : myUncheckedText; }
        }
    }

    /// <summary>
    /// Shows one of four images by its state and by whether its button has the focus.
    /// </summary>
    public class FourStateImageCheckBoxPresenter : WindowlessImage, ICheckBoxPresenter
    {
        Bitmap myUnchecked, myChecked, myUncheckedFocused, myCheckedFocused;
        bool myState;

        public FourStateImageCheckBoxPresenter(Bitmap uncheckedBitmap, Bitmap checkedBitmap, Bitmap uncheckedFocusedBitmap, Bitmap checkedFocusedBitmap)
            : base(uncheckedBitmap, Stretch.None)
        {
            myUnchecked = uncheckedBitmap;
            myChecked = checkedBitmap;
            myUncheckedFocused = uncheckedFocusedBitmap;
            myCheckedFocused = checkedFocusedBitmap;
            Checked = false;
        }

        public bool Checked
        {
            get { return myState; }
            set
            {
                myState = value;
                Bitmap = value ? myChecked : myUnchecked;
                FocusedBitmap = value ? myCheckedFocused : myUncheckedFocused;
            }
        }
    }

    /// <summary>
    /// Draws a check box. It never toggles itself; its owner sets Checked.
    /// </summary>
    public class VistaCheckBoxPresenter : WindowlessElement, ICheckBoxPresenter
    {
        // Only one control has the focus at a time, so only one check box shows it.
        static VistaCheckBoxPresenter ourFocused;
        bool myState;

        public VistaCheckBoxPresenter()
        {
            Size = new Size(28, 28);
        }

        public bool Checked { get { return myState; } set { myState = value; Invalidate(); } }

        public void ApplyFocusedStyle()
        {
            if (ourFocused != null)
                ourFocused.Invalidate();
            ourFocused = this;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ControlPaint.DrawCheckBox(e.Graphics, 2, 2, 24, 24, myState ? ButtonState.Checked : ButtonState.Normal);
            if (ourFocused == this && Host.Focused)
                e.Graphics.DrawRectangle(Pens.White, 0, 0, 27, 27);
        }
    }

    /// <summary>
    /// A button that shows its Control's Bitmap, or its FocusedBitmap while it has the focus.
    /// </summary>
    public class ImageButton : WindowlessControlHost
    {
        public ImageButton(Bitmap bitmap, Stretch stretch, Bitmap focusedBitmap)
        {
            base.Control = new WindowlessImage(bitmap, stretch) { FocusedBitmap = focusedBitmap };
        }

        public new WindowlessImage Control { get { return (WindowlessImage)base.Control; } }
    }

    /// <summary>
    /// Shows Value in Format over its background. Dragging the pointer along TouchOrientation
    /// steps Value, which stays within MinimumValue and MaximumValue.
    /// </summary>
    public class NumericTouchControl : WindowlessImage
    {
        // How far the pointer moves for one step.
        const int StepPixels = 10;
        int myValue, myDragValue;
        Point myDragStart;

        public NumericTouchControl(Bitmap backgroundBitmap)
            : base(backgroundBitmap, Stretch.None)
        {
        }

        public int MinimumValue { get; set; }
        public int MaximumValue { get; set; }
        public string Format { get; set; }
        public TouchOrientation TouchOrientation { get; set; }

        public int Value
        {
            get { return myValue; }
            set
            {
                myValue = System.Math.Max(MinimumValue, System.Math.Min(MaximumValue, value));
                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            myDragStart = e.Location;
            myDragValue = myValue;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button != MouseButtons.Left)
                return;
            // Up and right raise the value.
            int moved = TouchOrientation == TouchOrientation.Vertical ? myDragStart.Y - e.Y : e.X - myDragStart.X;
            Value = myDragValue + moved / StepPixels;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, myValue.ToString(Format), Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
