/*
 * Modal form that edits three integers, each shown as a touch digit control next to its label:
 * snooze and expire in minutes, delay in seconds. AlarmEditForm sets the properties, shows the
 * form, then reads them back. The properties read and write the controls directly. The accept
 * button is hidden and the close button is reskinned as Back.
 */
using WindowlessControls;
using WindowlessControls.CommonControls;

namespace Klaxon.VGA
{
    class AlarmEditMoreForm : KlaxonVGAForm
    {
        public static readonly KlaxonSkin BackBitmap = new KlaxonSkin("EditMore.Back");
        public static readonly KlaxonSkin BackSelectedBitmap = new KlaxonSkin("EditMore.BackSelected");

        private NumericTouchControl mySnooze = new NumericTouchControl(KlaxonVGAResources.AlarmHorizontalDigitBackground)
        {
            VerticalAlignment = VerticalAlignment.Center,
        };

        private NumericTouchControl myExpire = new NumericTouchControl(KlaxonVGAResources.AlarmHorizontalDigitBackground)
        {
            VerticalAlignment = VerticalAlignment.Center,
        };

        private NumericTouchControl myDelay = new NumericTouchControl(KlaxonVGAResources.AlarmHorizontalDigitBackground)
        {
            VerticalAlignment = VerticalAlignment.Center,
        };
        
        /// <summary>
        /// No backing fields: the values live only in the digit controls.
        /// </summary>
        public int Snooze { get { return mySnooze.Value; } set { mySnooze.Value = value; } }
        public int Expire { get { return myExpire.Value; } set { myExpire.Value = value; } }
        public int Delay { get { return myDelay.Value; } set { myDelay.Value = value; } }

        public AlarmEditMoreForm()
        {
            AcceptButton.Visible = false;
            
            CloseButton.Control.Bitmap = BackBitmap;
            CloseButton.Control.FocusedBitmap = BackSelectedBitmap;

            mySnooze.Font = myExpire.Font = myDelay.Font = KlaxonVGAResources.MediumFont;
            mySnooze.ForeColor = myExpire.ForeColor = myDelay.ForeColor = KlaxonVGAResources.ForeColor;

            // Delay spans 0–300 seconds, and snooze and expire span 1–30 minutes. The constructor
            // sets these ranges before any caller assigns values.
            myDelay.MinimumValue = 0;
            myDelay.MaximumValue = 300;

            myExpire.MinimumValue = mySnooze.MinimumValue = 1;
            myExpire.MaximumValue = mySnooze.MaximumValue = 30;

            // Each row is a right-aligned WrapPanel holding a label and a control, so the controls
            // line up on the right edge of the centred stack.
            StackPanel panel = new StackPanel();
            panel.HorizontalAlignment = HorizontalAlignment.Center;

            WrapPanel row = new WrapPanel();
            row.HorizontalAlignment = HorizontalAlignment.Right;
            row.Controls.Add(new WindowlessLabel("SNOOZE (MIN)", KlaxonVGAResources.LargeFont, new Thickness(0, 20, 0, 20), KlaxonVGAResources.ForeColor)
            {
                VerticalAlignment = VerticalAlignment.Center
            });
            row.Controls.Add(mySnooze);

            panel.Controls.Add(row);

            row = new WrapPanel();
            row.HorizontalAlignment = HorizontalAlignment.Right;
            row.Controls.Add(new WindowlessLabel("EXPIRE (MIN)", KlaxonVGAResources.LargeFont, new Thickness(0, 20, 0, 20), KlaxonVGAResources.ForeColor)
            {
                VerticalAlignment = VerticalAlignment.Center
            });
            row.Controls.Add(myExpire);

            panel.Controls.Add(row);

            row = new WrapPanel();
            row.HorizontalAlignment = HorizontalAlignment.Right;
            row.Controls.Add(new WindowlessLabel("DELAY (SEC)", KlaxonVGAResources.LargeFont, new Thickness(0, 20, 0, 20), KlaxonVGAResources.ForeColor)
            {
                VerticalAlignment = VerticalAlignment.Center
            });
            row.Controls.Add(myDelay);

            panel.Controls.Add(row);

            ContentHost.Control.Controls.Add(panel);
        }

    }
}
