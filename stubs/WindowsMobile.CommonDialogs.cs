// Stand-in for WindowsMobile.CommonDialogs, which no registry serves: it hands on to the Windows
// Forms file dialog, which runs under Mono.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsMobile.CommonDialogs
{
    public enum IconSize { Large, Small }

    public class OpenFileDialog : IDisposable
    {
        System.Windows.Forms.OpenFileDialog myDialog = new System.Windows.Forms.OpenFileDialog();

        public string Filter { get { return myDialog.Filter; } set { myDialog.Filter = value; } }
        public string InitialDirectory { get { return myDialog.InitialDirectory; } set { myDialog.InitialDirectory = value; } }
        public string FileName { get { return myDialog.FileName; } }

        // Kept as set: the Windows Forms dialog has no place for them.
        public IconSize IconSize { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }

        public DialogResult ShowDialog()
        {
            return myDialog.ShowDialog();
        }

        public void Dispose()
        {
            myDialog.Dispose();
        }
    }
}
