using System;
using System.Windows.Forms;

using Klaxon.VGA;

namespace Klaxon
{
    static class Program
    {
        /// <summary>
        /// Opens the editor for a new alarm, as the alarm list does, and on OK writes the alarm to
        /// standard output, one field a line.
        /// </summary>
        [STAThread]
        static void Main()
        {
            AlarmEditForm form = new AlarmEditForm();
            form.AlarmName = "Alarm";
            form.Time = DateTime.Now;
            form.AlarmEnabled = true;
            form.Snooze = 10;
            form.Expire = 10;

            if (form.ShowDialog() == DialogResult.OK)
            {
                Console.WriteLine(form.AlarmName);
                Console.WriteLine(form.Time.ToString("HH:mm"));
                Console.WriteLine(form.Days);
                Console.WriteLine(form.AlarmEnabled);
                Console.WriteLine(form.SoundFile);
                Console.WriteLine(form.Snooze);
                Console.WriteLine(form.Expire);
                Console.WriteLine(form.Delay);
            }
        }
    }
}
