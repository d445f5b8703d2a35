/*
 * Drives AlarmEditForm as a user would, through reflection. Each test gets a new shown form in the
 * en-US time format and a console redirected to a StringWriter, so the lines that InputPanel and
 * SoundPlayer write can be compared exactly. Taps and drags invoke Control's protected mouse and
 * click methods. ClickThrough answers modal dialogs from a timer that ticks inside their message
 * loop. Tests run one at a time because Console.Out and Application.OpenForms belong to the whole
 * process.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Klaxon;
using Klaxon.VGA;
using WindowlessControls;
using WindowlessControls.CommonControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AlarmEditFormTests : IDisposable
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    StringWriter myOutput = new StringWriter();
    AlarmEditForm myForm;

    public AlarmEditFormTests()
    {
        // Redirected before the form is built, so the exact comparisons include everything the
        // form writes.
        Console.SetOut(myOutput);
        myForm = Open("en-US");
    }

    public void Dispose()
    {
        myForm.Dispose();
    }

    /// <summary>
    /// Opens the editor for a new alarm as the start does, in the given culture's time format.
    /// </summary>
    static AlarmEditForm Open(string culture)
    {
        // Set before the form is built, since KlaxonSettings.Is24HourMode reads the current
        // culture's short time pattern: en-US uses a 12-hour pattern and de-DE a 24-hour one.
        Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
        AlarmEditForm form = new AlarmEditForm();
        form.AlarmName = "Alarm";
        form.Time = new DateTime(2008, 1, 1, 11, 30, 0);
        form.AlarmEnabled = true;
        form.Snooze = 10;
        form.Expire = 10;
        // Show, not ShowDialog, so the test keeps running while the form is open.
        form.Show();
        return form;
    }

    static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, Private).GetValue(owner);
    }

    static void Raise(Control control, string name, EventArgs e)
    {
        typeof(Control).GetMethod(name, Private).Invoke(control, new object[] { e });
    }

    static void Click(Control control)
    {
        // MouseDown comes first so an element hands the focus to its host before the click, as a
        // real tap does.
        Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        Raise(control, "OnClick", EventArgs.Empty);
    }

    static void Drag(Control control, int x, int y)
    {
        Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        // One move with the left button held; NumericTouchControl takes a step per 10 pixels, so
        // (0, -10) on a vertical control is one step up.
        Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
    }

    /// <summary>
    /// Clicks the control and answers each modal form that the click opens; returns their
    /// messages.
    /// </summary>
    static string ClickThrough(Control control, Action<Form> answer)
    {
        string messages = "";
        Form answered = null;
        // A Windows Forms timer ticks on this thread, and a modal dialog opened by the click runs
        // its own message loop, so ticks arrive while Click is still blocked inside it. The newest
        // open form is taken as the dialog; a form that is not modal, or is already answered, is
        // skipped.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            Form modal = Application.OpenForms[Application.OpenForms.Count - 1];
            if (!modal.Modal || modal == answered)
                return;
            answered = modal;
            FieldInfo text = modal.GetType().GetField("msgbox_text", Private);
            messages += (text == null ? modal.Text : text.GetValue(modal)) + "\n";
            answer(modal);
        };
        timer.Start();
        Click(control);
        // Reached only after every dialog the click opened has closed; a click that opens none
        // returns an empty string.
        timer.Stop();
        return messages;
    }

    static Action<Form> Answer(DialogResult result)
    {
        return modal => modal.DialogResult = result;
    }

    Control Button(string name)
    {
        return Field<WindowlessControlHost>(myForm, name).Control;
    }

    [Fact]
    public void NameBoxShowsTheKeyboardWhileItHasTheFocus()
    {
        Field<TextBox>(myForm, "myName").Focus();
        Click(Field<Control>(myForm, "myMinute"));
        Assert.Equal(Lines("InputPanel: keyboard shown", "InputPanel: keyboard hidden"), myOutput.ToString());
    }

    [Fact]
    public void DraggingTheDigitsStepsTheTime()
    {
        // From 11:30 AM the hour steps up once to 12 and the minute down five steps to 25; the
        // assertion reads 12 AM as hour 0.
        Drag(Field<Control>(myForm, "myHour"), 0, -10);
        Drag(Field<Control>(myForm, "myMinute"), 0, 50);

        Assert.Equal(new TimeSpan(0, 25, 0), myForm.Time.TimeOfDay);
    }

    [Theory]
    [InlineData(0, 12, "AM")]
    [InlineData(12, 12, "PM")]
    [InlineData(15, 3, "PM")]
    public void TwelveHourTimeShowsAMOrPM(int hour, int shown, string ampm)
    {
        // Hour 0 shows 12 AM, 12 shows 12 PM and 15 shows 3 PM; flipping AM/PM moves the time by
        // 12 hours, so 15 becomes 3.
        myForm.Time = new DateTime(2008, 1, 1, hour, 0, 0);

        Assert.Equal(shown, Field<NumericTouchControl>(myForm, "myHour").Value);
        Assert.Equal(ampm, Field<CheckBoxControlBase>(myForm, "myAMPMControl").Control.Text);
        Assert.Equal(hour, myForm.Time.Hour);

        Click(Field<CheckBoxControlBase>(myForm, "myAMPMControl").Control);
        Assert.Equal((hour + 12) % 24, myForm.Time.Hour);
    }

    [Fact]
    public void TwentyFourHourTimeRunsFrom0To23WithoutAMPM()
    {
        using (AlarmEditForm form = Open("de-DE"))
        {
            form.Time = new DateTime(2008, 1, 1, 15, 0, 0);
            // Dragging up 200 pixels asks for 20 steps from 15, which the clamp holds at 23; the
            // AM/PM control's container is not attached to the form.
            Drag(Field<Control>(form, "myHour"), 0, -200);

            Assert.Equal(23, form.Time.Hour);
            Assert.Null(Field<CheckBoxControlBase>(form, "myAMPMControl").Parent.Parent);
        }
    }

    [Fact]
    public void EachDayBoxTogglesItsOwnDay()
    {
        Control.ControlCollection days = Field<ItemsControl>(myForm, "myDays").Control.Controls;
        AlarmDays expected = 0;

        for (int i = 0; i < 7; ++i)
        {
            Click(days[i].Controls[0]);
            // AlarmDays names match DayOfWeek names, so presenter i stands for day i; after i = 2
            // the expected set is Sunday | Monday | Tuesday.
            expected |= (AlarmDays)Enum.Parse(typeof(AlarmDays), ((DayOfWeek)i).ToString());
            Assert.Equal(expected, myForm.Days);
        }

        Click(days[6].Controls[1]);
        Assert.Equal(expected & ~AlarmDays.Saturday, myForm.Days);
    }

    const string Question = "The Alarm is currently disabled. Are you sure you want to continue?\n";

    static string Lines(params string[] lines)
    {
        // Joined with Environment.NewLine, which Console.WriteLine ends each line with;
        // ClickThrough's messages use a bare line feed instead.
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }

    [Fact]
    public void DisabledAlarmAsksBeforeTheSoundChecks()
    {
        Click(Button("myEnabledButton"));
        Assert.Same((Bitmap)AlarmEditForm.AlarmDisabledBitmap, ((WindowlessImage)Button("myEnabledButton")).Bitmap);

        // Answering No keeps the editor open with no result; Yes goes on to the sound check, which
        // fails because no file is set.
        Assert.Equal(Question, ClickThrough(myForm.AcceptButton.Control, Answer(DialogResult.No)));
        Assert.Equal(DialogResult.None, myForm.DialogResult);

        Assert.Equal(Question + "Please select a Sound File.\n", ClickThrough(myForm.AcceptButton.Control, Answer(DialogResult.Yes)));
    }

    [Fact]
    public void AcceptChecksTheSoundFile()
    {
        Assert.Equal("Please select a Sound File.\n", ClickThrough(myForm.AcceptButton.Control, Answer(DialogResult.OK)));

        myForm.SoundFile = Path.Combine(Path.GetTempPath(), "missing.wav");
        Assert.Equal("Sound file not found.\n", ClickThrough(myForm.AcceptButton.Control, Answer(DialogResult.OK)));
        Assert.Equal(DialogResult.None, myForm.DialogResult);

        // GetTempFileName creates the file, so this path exists and Accept closes with OK without
        // any dialog, which is why plain Click is enough here.
        myForm.SoundFile = Path.GetTempFileName();
        Click(myForm.AcceptButton.Control);
        Assert.Equal(DialogResult.OK, myForm.DialogResult);
    }

    [Fact]
    public void SoundButtonChoosesAFileInTheCurrentSoundsFolder()
    {
        // A fresh folder per run; old.wav is never created and only its folder is used, while
        // new.wav is written so the chosen file exists.
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        myForm.SoundFile = Path.Combine(folder, "old.wav");
        string chosen = Path.Combine(folder, "new.wav");
        File.WriteAllText(chosen, "");
        string initialDirectory = null;

        ClickThrough(Button("mySoundButton"), Answer(DialogResult.Cancel));
        Assert.Equal(Path.Combine(folder, "old.wav"), myForm.SoundFile);

        ClickThrough(Button("mySoundButton"), delegate(Form modal)
        {
            // Types the chosen path into the editable combo box, reads the folder shown by the
            // control typed DirComboBox, and presses the dialog's accept button.
            foreach (Control control in modal.Controls)
            {
                ComboBox box = control as ComboBox;
                if (box != null && box.DropDownStyle == ComboBoxStyle.DropDown)
                    box.Text = chosen;
                if (control.GetType().Name == "DirComboBox")
                    initialDirectory = control.Text;
            }
            modal.AcceptButton.PerformClick();
        });
        Assert.Equal(Path.GetFileName(folder), initialDirectory);
        Assert.Equal(chosen, myForm.SoundFile);
    }

    [Fact]
    public void PlayButtonLoopsTheSoundUntilClickedAgainOrClosed()
    {
        Click(Button("myPlayButton"));
        Assert.Same((Bitmap)AlarmEditForm.AlarmStopBitmap, ((WindowlessImage)Button("myPlayButton")).Bitmap);
        Click(Button("myPlayButton"));
        Assert.Same((Bitmap)AlarmEditForm.AlarmPlayBitmap, ((WindowlessImage)Button("myPlayButton")).Bitmap);
        // With no sound file set, the button still swaps its image but writes nothing.
        Assert.Equal("", myOutput.ToString());

        myForm.SoundFile = "ring.wav";
        Click(Button("myPlayButton"));
        Click(Button("myPlayButton"));
        Click(Button("myPlayButton"));
        myForm.Close();
        Assert.Equal(Lines("Sound: looping ring.wav at volume 100", "Sound: stopped ring.wav",
                           "Sound: looping ring.wav at volume 100", "Sound: stopped ring.wav"), myOutput.ToString());
    }

    [Fact]
    public void SettingsScreenEditsSnoozeExpireAndDelayWithinTheirRanges()
    {
        ClickThrough(Button("mySettingsButton"), delegate(Form modal)
        {
            // Drags far past the limits so each value ends on its clamp: Snooze 30, Expire 1 and
            // Delay 300, then 1 and 0 on the way down.
            Drag(Field<Control>(modal, "mySnooze"), 1000, 0);
            Drag(Field<Control>(modal, "myExpire"), -1000, 0);
            Drag(Field<Control>(modal, "myDelay"), 10000, 0);
            // This screen hides its accept button, and leaving it by the close button still keeps
            // the new values.
            Assert.False(((AlarmEditMoreForm)modal).AcceptButton.Visible);
            Click(((AlarmEditMoreForm)modal).CloseButton.Control);
        });

        Assert.Equal(new[] { 30, 1, 300 }, new[] { myForm.Snooze, myForm.Expire, myForm.Delay });

        ClickThrough(Button("mySettingsButton"), delegate(Form modal)
        {
            Drag(Field<Control>(modal, "mySnooze"), -1000, 0);
            Drag(Field<Control>(modal, "myDelay"), -10000, 0);
            Click(((AlarmEditMoreForm)modal).CloseButton.Control);
        });
        Assert.Equal(new[] { 1, 0 }, new[] { myForm.Snooze, myForm.Delay });
    }

    [Fact]
    public void CloseButtonCancelsTheEditor()
    {
        // The close button's click sets the result to Cancel.
        Click(myForm.CloseButton.Control);
        Assert.Equal(DialogResult.Cancel, myForm.DialogResult);
    }
}
