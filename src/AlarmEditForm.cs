/*
 * Edits a single alarm. The screen has a name box, hour and minute touch digits with an optional
 * AM/PM toggle, seven weekday checkboxes, and a menu bar with a sound picker, a preview play/stop
 * button, an enabled toggle and a settings button. Callers set Time, Days, AlarmName, SoundFile,
 * Delay, Snooze, Expire and AlarmEnabled, show the form, and read them back once DialogResult is
 * OK. Time converts between a DateTime and the 12- or 24-hour digit controls, and Days packs the
 * checkboxes into bit flags by position. Delay, Snooze and Expire are held only in fields and
 * passed through AlarmEditMoreForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using WindowlessControls;
using WindowlessControls.CommonControls;
using WindowsMobile.CommonDialogs;
using WindowsMobile.Utilities;
using System.IO;

using HorizontalAlignment = WindowlessControls.HorizontalAlignment;

namespace Klaxon.VGA
{
    class AlarmEditForm : KlaxonVGAForm
    {
        /// <summary>
        /// Skins for the enabled toggle. They are handed to its presenter in the order disabled,
        /// enabled, disabled-selected, enabled-selected.
        /// </summary>
        public static readonly KlaxonSkin AlarmEnabledBitmap = new KlaxonSkin("Edit.Enabled");
        public static readonly KlaxonSkin AlarmEnabledSelectedBitmap = new KlaxonSkin("Edit.EnabledSelected");
        public static readonly KlaxonSkin AlarmDisabledBitmap = new KlaxonSkin("Edit.Disabled");
        public static readonly KlaxonSkin AlarmDisabledSelectedBitmap = new KlaxonSkin("Edit.DisabledSelected");

        /// <summary>
        /// Shared by both digit controls and the AM/PM overlay image, which sets the overlay's
        /// size.
        /// </summary>
        public static readonly KlaxonSkin AlarmDigitBackground = new KlaxonSkin("Edit.TimeBackground");
        public static readonly KlaxonSkin AlarmSettingsBitmap = new KlaxonSkin("Edit.Settings");
        public static readonly KlaxonSkin AlarmSettingsSelectedBitmap = new KlaxonSkin("Edit.SettingsSelected");
        public static readonly KlaxonSkin AlarmSoundBitmap = new KlaxonSkin("Edit.Sound");
        public static readonly KlaxonSkin AlarmSoundSelectedBitmap = new KlaxonSkin("Edit.SoundSelected");

        public static readonly KlaxonSkin AlarmPlayBitmap = new KlaxonSkin("Edit.Play");
        public static readonly KlaxonSkin AlarmPlaySelectedBitmap = new KlaxonSkin("Edit.PlaySelected");
        public static readonly KlaxonSkin AlarmStopBitmap = new KlaxonSkin("Edit.Stop");
        public static readonly KlaxonSkin AlarmStopSelectedBitmap = new KlaxonSkin("Edit.StopSelected");

        /// <summary>
        /// Presenter that the days ItemsControl creates for each weekday item. It stacks a checkbox
        /// above a short label, and its Checked state is what the Days property reads and writes.
        /// </summary>
        class AlarmDaysPresenter : StackPanel, IInteractiveContentPresenter
        {
            AlarmDays myDay;
            VistaCheckBoxPresenter myCheckBox = new VistaCheckBoxPresenter();
            WindowlessLabel myLabel = new WindowlessLabel(string.Empty, KlaxonSettings.SmallFont, Thickness.Empty, Color.White);

            public AlarmDaysPresenter()
            {
                this.Margin = new Thickness(11, 0, 11, 2);

                this.HorizontalAlignment =
                    myCheckBox.HorizontalAlignment =
                    myLabel.HorizontalAlignment = HorizontalAlignment.Center;

                this.Controls.Add(myCheckBox);
                this.Controls.Add(myLabel);
            }

            #region IInteractiveContentPresenter Members

            public void ApplyFocusedStyle()
            {
                myCheckBox.ApplyFocusedStyle();
            }

            /// <summary>
            /// Left empty: toggling a day on click is done by the form's day-click handler.
            /// </summary>
            public void ApplyClickedStyle()
            {
            }
            #endregion

            #region IContentPresenter Members

            public object Content
            {
                get
                {
                    return myDay;
                }
                set
                {
                    // A non-AlarmDays value makes this cast throw. The label takes the first three
                    // letters of the enum name, so a value named Monday would show MON.
                    myDay = (AlarmDays)value;
                    myLabel.Text = myDay.ToString().Substring(0, 3).ToUpper();
                }
            }

            #endregion

            public bool Checked
            {
                get { return myCheckBox.Checked; }
                set { myCheckBox.Checked = value; }
            }
        }

        private NumericTouchControl myHour = new NumericTouchControl(AlarmDigitBackground);
        private NumericTouchControl myMinute = new NumericTouchControl(AlarmDigitBackground);
        private CheckBoxControlBase myAMPMControl = new CheckBoxControlBase();
        private CheckBoxControlBase myEnabledButton = new CheckBoxControlBase();
        private CheckBoxControlBase myPlayButton = new CheckBoxControlBase();
        private ImageButton mySettingsButton = new ImageButton(AlarmSettingsBitmap, Stretch.None, AlarmSettingsSelectedBitmap);
        private ImageButton mySoundButton = new ImageButton(AlarmSoundBitmap, Stretch.None, AlarmSoundSelectedBitmap);
        private ItemsControl myDays = new ItemsControl();
        private TextBox myName = new TextBox();
        private Microsoft.WindowsCE.Forms.InputPanel myInputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
        /// <summary>
        /// These fields are not bound to any control here; the settings handler copies them to and
        /// from AlarmEditMoreForm.
        /// </summary>
        private int myDelay, mySnooze, myExpire;
        private string mySoundFile;
        
        /// <summary>
        /// Preview player for the chosen sound. It is disposed and set to null in OnClosing.
        /// </summary>
        private WindowsMobile.Utilities.SoundPlayer myPlayer = new WindowsMobile.Utilities.SoundPlayer();

        public int Delay { get { return myDelay; } set { myDelay = value; } }
        public int Snooze { get { return mySnooze; } set { mySnooze = value; } }
        public int Expire { get { return myExpire; } set { myExpire = value; } }
        public string SoundFile { get { return mySoundFile; } set { mySoundFile = value; } }
        public bool AlarmEnabled { get { return myEnabledButton.Checked; } set { myEnabledButton.Checked = value; } }

        /// <summary>
        /// In 12-hour mode PM adds 12, and any multiple of 12 then drops by 12. So 12 PM gives 24
        /// then 12, 12 AM gives 12 then 0, and 3 PM gives 15. In 24-hour mode the 0–23 digit value
        /// is used as is. The date part is fixed, so only hour and minute carry meaning.
        /// </summary>
        public DateTime Time
        {
            get
            {
                int hour = myHour.Value;

                if (!KlaxonSettings.Is24HourMode)
                {
                    if (myAMPMControl.Control.Text == "PM")
                        hour += 12;

                    if (hour % 12 == 0)
                        hour -= 12;
                }
                return new DateTime(2008, // random date
                                    1,
                                    1,
                                    hour,
                                    myMinute.Value,
                                    0);
            }
            // In 12-hour mode hour 0 shows as 12 AM and hour 13 as 1 PM. The AM/PM text is set in
            // both modes, although the toggle is only placed on screen in 12-hour mode.
            set
            {
                int hour = value.Hour;

                if (!KlaxonSettings.Is24HourMode)
                {
                    hour %= 12;
                    if (hour == 0) hour = 12;
                }

                myHour.Value = hour;
                myMinute.Value = value.Minute;
                myAMPMControl.Control.Text = value.Hour >= 12 ? "PM" : "AM";
            }
        }

        public string AlarmName
        {
            set
            {
                myName.Text = value;
            }
            get
            {
                return myName.Text;
            }
        }

        /// <summary>
        /// Bit i is set when the i-th presenter is checked, so checking the first and third days
        /// gives 5. This relies on the presenters being in the order the items were added, as 1
        /// &lt;&lt; i, in the constructor. It also needs exactly seven of them, or the indexing or
        /// the null presenter fails.
        /// </summary>
        public AlarmDays Days
        {
            get
            {
                int flags = 0;

                for (int i = 0; i < 7; ++i)
                {
                    AlarmDaysPresenter presenter = myDays.Control.Controls[i] as AlarmDaysPresenter;
                    
                    if (presenter.Checked)
                        flags |= (1 << i);
                }

                return (AlarmDays)flags;
            }
            // Only bits 0–6 are read, so higher bits in the value are ignored.
            set
            {
                for (int i = 0; i < 7; ++i)
                {
                    AlarmDaysPresenter presenter = myDays.Control.Controls[i] as AlarmDaysPresenter;
                    presenter.Checked = ((1 << i) & (int)value) != 0;
                }
            }
        }

        /// <summary>
        /// Content is stacked in the order it is added: name box, then the digit row, then the day
        /// list.
        /// </summary>
        public AlarmEditForm()
        {
            myName.BackColor = KlaxonVGAResources.BackColor;
            myName.Font = NameFont;
            myName.ForeColor = KlaxonVGAResources.ForeColor;

            ContentHost.Control.Controls.Add(WindowlessControlHost.CreateHostControl(myName, true, false));

            WrapPanel numerals = new WrapPanel();
            numerals.HorizontalAlignment = HorizontalAlignment.Center;
            // D2 pads single digits, so 7 displays as 07.
            myHour.Font = myMinute.Font = KlaxonVGAResources.EnormousFont;
            myHour.TouchOrientation = myMinute.TouchOrientation = TouchOrientation.Vertical;
            myHour.Format = myMinute.Format = "D2";

            myMinute.MinimumValue = 0;
            myMinute.MaximumValue = 59;

            numerals.Controls.Add(myHour);
            numerals.Controls.Add(myMinute);

            OverlayPanel overlay = new OverlayPanel();
            WindowlessImage image = new WindowlessImage(AlarmDigitBackground, Stretch.None);
            overlay.Controls.Add(image);

            TogglingTextCheckBoxPresenter ampm = new TogglingTextCheckBoxPresenter("AM", "PM");
            ampm.VerticalAlignment = VerticalAlignment.Stretch;
            ampm.HorizontalAlignment = HorizontalAlignment.Stretch;
            ampm.HorizontalTextAlignment = HorizontalAlignment.Center;
            ampm.VerticalTextAlignment = VerticalAlignment.Center;
            ampm.Font = KlaxonVGAResources.HugeFont;
            myAMPMControl.BackColor = System.Drawing.Color.Transparent;
            myAMPMControl.Control = ampm;
            
            overlay.Controls.Add(myAMPMControl);
           
            // *** HACK ***
            // This forces the AM/PM control to be the width of the digit background.
            // If this is removed, expect the numerals binding box to be shifted.
            // *** HACK ***
            overlay.FitWidthControl = overlay.FitHeightControl = image;

            // In 24-hour mode the hour spans 0–23 and the AM/PM overlay is built but never added.
            // In 12-hour mode the hour spans 1–12 and the overlay sits after the minutes.
            if (KlaxonSettings.Is24HourMode)
            {                
                myHour.MinimumValue = 0;
                myHour.MaximumValue = 23;
            }
            else
            {
                myHour.MinimumValue = 1;
                myHour.MaximumValue = 12;

                numerals.Controls.Add(overlay);
            }

            ContentHost.Control.Controls.Add(numerals);

            // One DockLayout instance is shared by all four menu buttons, docking each to the
            // left. They appear in the order added: sound, play, enabled, settings.
            DockLayout layout = new DockLayout(new LayoutMeasurement(0.0), System.Windows.Forms.DockStyle.Left);
            mySettingsButton.Layout = layout;
            mySoundButton.Layout = myPlayButton.Layout = myEnabledButton.Layout = layout;

            MenuBar.Controls.Add(mySoundButton);

            // Checked means a preview is playing; the play handler flips it on each click.
            myPlayButton.Control = new FourStateImageCheckBoxPresenter(AlarmPlayBitmap, AlarmStopBitmap, AlarmPlaySelectedBitmap, AlarmStopSelectedBitmap);
            MenuBar.Controls.Add(myPlayButton);

            myEnabledButton.Control = new FourStateImageCheckBoxPresenter(AlarmDisabledBitmap, AlarmEnabledBitmap, AlarmDisabledSelectedBitmap, AlarmEnabledSelectedBitmap);
            MenuBar.Controls.Add(myEnabledButton);

            MenuBar.Controls.Add(mySettingsButton);

            WrapPanel dayPanel = new WrapPanel();
            dayPanel.WrapStyle = WrapStyle.ControlWidth;
            dayPanel.HorizontalAlignment = HorizontalAlignment.Stretch;

            myDays.HorizontalAlignment = HorizontalAlignment.Center;
            // The ItemsControl builds one AlarmDaysPresenter per item and passes the item in as
            // Content.
            myDays.ContentPresenter = typeof(AlarmDaysPresenter);
            myDays.DeselectOnFocusLost = true;
            myDays.Control = dayPanel;
            myDays.BackColor = ContentHost.BackColor;

            // Adds the items 1, 2, 4 … 64 in bit order, which the Days property's index-to-bit
            // mapping depends on.
            for (int i = 0; i < 7; ++i)
            {
                myDays.Items.Add((AlarmDays)(1 << i));
            }


            ContentHost.Control.Controls.Add(myDays);

            myDays.WindowlessClick += new WindowlessMouseEvent(myDays_WindowlessClick);
            // Both focus events share one handler, so the input panel follows the name box's
            // focus.
            myName.GotFocus += new EventHandler(myName_FocusChanged);
            myName.LostFocus += new EventHandler(myName_FocusChanged);

            mySoundButton.WindowlessClick += new WindowlessMouseEvent(mySoundButton_WindowlessClick);
            myPlayButton.WindowlessClick += new WindowlessMouseEvent(myPlayButton_WindowlessClick);
            AcceptButton.WindowlessClick += new WindowlessMouseEvent(AcceptButton_WindowlessClick);
            mySettingsButton.WindowlessClick += new WindowlessMouseEvent(mySettingsButton_WindowlessClick);
        }

        /// <summary>
        /// Each click handler here skips events already handled and marks them handled. Values are
        /// copied back after the dialog closes without checking its result, since the settings form
        /// hides its accept button.
        /// </summary>
        void mySettingsButton_WindowlessClick(WindowlessControlHost sender, WindowlessControls.WindowlessMouseEventArgs e)
        {
            if (!e.Handled)
            {
                e.Handled = true;

                AlarmEditMoreForm form = new AlarmEditMoreForm();
                form.Snooze = Snooze;
                form.Delay = Delay;
                form.Expire = Expire;
                form.ShowDialog();

                Snooze = form.Snooze;
                Delay = form.Delay;
                Expire = form.Expire;
                form.Dispose();
            }
        }

        /// <summary>
        /// A disabled alarm needs a Yes before it can be saved. Validation failures throw to the
        /// local catch, which shows the message and leaves the form open. Setting DialogResult to
        /// OK closes the modal form.
        /// </summary>
        void AcceptButton_WindowlessClick(WindowlessControlHost sender, WindowlessControls.WindowlessMouseEventArgs e)
        {
            if (!e.Handled)
            {
                e.Handled = true;

                if (!AlarmEnabled &&
                    MessageBox.Show("The Alarm is currently disabled. Are you sure you want to continue?",
                    "Klaxon",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                    return;

                try
                {
                    // Null and empty names are rejected first, then paths that File.Exists does
                    // not find.
                    if (string.IsNullOrEmpty(SoundFile))
                        throw new Exception("Please select a Sound File.");

                    if (!File.Exists(SoundFile))
                        throw new Exception("Sound file not found.");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }

                DialogResult = DialogResult.OK;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);


        }

        void myPlayButton_WindowlessClick(WindowlessControlHost sender, WindowlessControls.WindowlessMouseEventArgs e)
        {
            if (!e.Handled)
            {
                e.Handled = true;

                // Checked means a preview is running, so this click stops it; otherwise the
                // current sound loops at the configured volume.
                if (myPlayButton.Checked)
                {
                    myPlayer.Stop();
                }
                else
                {
                    if (!string.IsNullOrEmpty(SoundFile))
                    {
                        myPlayer.SoundLocation = SoundFile;
                        myPlayer.Volume = KlaxonSettings.Volume;
                        myPlayer.PlayLooping();
                    }
                }

                myPlayButton.Checked = !myPlayButton.Checked;
            }
        }

        /// <summary>
        /// Opens a file picker filtered to sound files and styled to the skin. SoundFile is
        /// replaced only when the user confirms with a file name, so cancelling keeps the old one.
        /// </summary>
        void mySoundButton_WindowlessClick(WindowlessControlHost sender, WindowlessControls.WindowlessMouseEventArgs e)
        {
            if (!e.Handled)
            {
                e.Handled = true;

                using (WindowsMobile.CommonDialogs.OpenFileDialog dialog = new WindowsMobile.CommonDialogs.OpenFileDialog())
                {
                    dialog.Filter = "Sound Files|*.wav;*.mp3;*.wma;*.asx";
                    dialog.IconSize = KlaxonSkin.IsVGA ? IconSize.Large : IconSize.Small;
                    dialog.BackColor = KlaxonVGAResources.BackColor;
                    dialog.ForeColor = KlaxonVGAResources.ForeColor;
                    dialog.Font = KlaxonVGAResources.LargeFont;

                    try
                    {
                        // set to the same directory as the existing sound file
                        if (!string.IsNullOrEmpty(SoundFile))
                        {
                            // For a sound at \Windows\alarm.wav this yields \Windows, which the
                            // next check swaps for the root. A root-only path can make this null,
                            // so ToUpper throws. That case, like an invalid path, is caught below
                            // and the dialog opens at its default folder.
                            dialog.InitialDirectory = Path.GetDirectoryName(SoundFile);

                            // the dialog does not navigate to \Windows
                            if (dialog.InitialDirectory.ToUpper() == "\\WINDOWS")
                                dialog.InitialDirectory = @"\";
                        }
                    }
                    catch (Exception)
                    {
                        // gonna assume the directory was invalid.
                    }

                    if (dialog.ShowDialog() == DialogResult.OK &&
                        dialog.FileName != null)
                    {
                        SoundFile = dialog.FileName;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the soft input panel only while the name box has focus.
        /// </summary>
        void myName_FocusChanged(object sender, EventArgs e)
        {
            myInputPanel.Enabled = myName.Focused;
        }

        void myDays_WindowlessClick(WindowlessControlHost sender, WindowlessControls.WindowlessMouseEventArgs e)
        {
            // Nothing is selected when the click lands outside a day, and then nothing is toggled.
            AlarmDaysPresenter presenter = myDays.CurrentSelectedControl as AlarmDaysPresenter;
            if (presenter == null) return;
            presenter.Checked = !presenter.Checked;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Setting the field to null stops a second closing from disposing the player again.
            if (myPlayer != null)
            {
                myPlayer.Dispose();
                myPlayer = null;
            }
        }

        /// <summary>
        /// Static field initializers finish before any instance constructor runs, so this font is
        /// ready when the constructor assigns it, even though it is declared last.
        /// </summary>
        private static readonly System.Drawing.Font NameFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 16.0f, System.Drawing.FontStyle.Bold);
    }
}
