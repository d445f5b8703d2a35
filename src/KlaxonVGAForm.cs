/*
 * Builds the base screen: a content host filling the window with an empty StackPanel, and a
 * 64-pixel bar docked below it holding the close and accept image buttons. Each control added to
 * the bar passes through the ControlAdded handler, including any a derived screen adds later. That
 * handler sizes the control to its preferred size and docks it by its DockLayout. A close click
 * sets DialogResult to Cancel; the accept button gets no handler here.
 */
using System.Drawing;
using System.Windows.Forms;

using WindowlessControls;
using WindowlessControls.CommonControls;

namespace Klaxon.VGA
{
    /// <summary>
    /// The base of the program's screens: ContentHost above a menu bar that holds CloseButton at
    /// the left and AcceptButton at the right.
    /// </summary>
    class KlaxonVGAForm : Form
    {
        public static readonly KlaxonSkin CloseBitmap = new KlaxonSkin("Form.Close");
        public static readonly KlaxonSkin CloseSelectedBitmap = new KlaxonSkin("Form.CloseSelected");
        public static readonly KlaxonSkin AcceptBitmap = new KlaxonSkin("Form.Accept");
        public static readonly KlaxonSkin AcceptSelectedBitmap = new KlaxonSkin("Form.AcceptSelected");

        private WindowlessControlHost myContentHost = new WindowlessControlHost();
        private Panel myMenuBar = new Panel();
        /// <summary>
        /// Passing the skins converts them to Bitmap, so the four PNG files load when the first
        /// form is built and stay cached for later forms.
        /// </summary>
        private ImageButton myCloseButton = new ImageButton(CloseBitmap, Stretch.None, CloseSelectedBitmap);
        private ImageButton myAcceptButton = new ImageButton(AcceptBitmap, Stretch.None, AcceptSelectedBitmap);

        public WindowlessControlHost ContentHost { get { return myContentHost; } }
        public Panel MenuBar { get { return myMenuBar; } }
        public ImageButton CloseButton { get { return myCloseButton; } }
        /// <summary>
        /// Hides Form.AcceptButton, so the form's Enter-key button stays unset, and code holding a
        /// Form reference sees that base property instead.
        /// </summary>
        public new ImageButton AcceptButton { get { return myAcceptButton; } }

        public KlaxonVGAForm()
        {
            Text = "Klaxon";
            ClientSize = new Size(480, 640);
            BackColor = KlaxonVGAResources.BackColor;
            ForeColor = KlaxonVGAResources.ForeColor;

            // The host is added before the bar so the bar, at the higher index, docks first and
            // Fill gets only the room above it.
            myContentHost.Dock = DockStyle.Fill;
            myContentHost.Control = new StackPanel();
            Controls.Add(myContentHost);

            myMenuBar.Dock = DockStyle.Bottom;
            myMenuBar.Height = 64;
            myMenuBar.ControlAdded += new ControlEventHandler(myMenuBar_ControlAdded);
            Controls.Add(myMenuBar);

            myCloseButton.Layout = new DockLayout(new LayoutMeasurement(0.0), DockStyle.Left);
            myAcceptButton.Layout = new DockLayout(new LayoutMeasurement(0.0), DockStyle.Right);
            MenuBar.Controls.Add(myCloseButton);
            MenuBar.Controls.Add(myAcceptButton);

            myCloseButton.WindowlessClick += new WindowlessMouseEvent(myCloseButton_WindowlessClick);
        }

        void myMenuBar_ControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.Size = e.Control.GetPreferredSize(Size.Empty);
            // Every control added to the bar must be a WindowlessElement with Layout set, or this
            // cast or lookup throws.
            e.Control.Dock = ((WindowlessElement)e.Control).Layout.DockStyle;
            // Windows Forms docks the last child first, so each new one goes to the front to keep
            // the buttons in the order they are added.
            myMenuBar.Controls.SetChildIndex(e.Control, 0);
        }

        void myCloseButton_WindowlessClick(WindowlessControlHost sender, WindowlessMouseEventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
