// Stand-in for Microsoft.WindowsCE.Forms' InputPanel, which no registry serves. The soft keyboard
// is a device, so it only writes a line each time the keyboard is shown or hidden.
using System;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        bool myEnabled;

        public bool Enabled
        {
            get { return myEnabled; }
            set
            {
                if (value != myEnabled)
                    Console.WriteLine(value ? "InputPanel: keyboard shown" : "InputPanel: keyboard hidden");
                myEnabled = value;
            }
        }
    }
}
