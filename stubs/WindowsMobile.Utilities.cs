// Stand-in for WindowsMobile.Utilities' SoundPlayer, which no registry serves. Sound output is a
// device, so it plays nothing: it writes a line when a sound starts looping and when it stops.
using System;

namespace WindowsMobile.Utilities
{
    public class SoundPlayer : IDisposable
    {
        bool myPlaying;

        public string SoundLocation { get; set; }
        public int Volume { get; set; }

        public void PlayLooping()
        {
            myPlaying = true;
            Console.WriteLine("Sound: looping {0} at volume {1}", SoundLocation, Volume);
        }

        public void Stop()
        {
            if (myPlaying)
                Console.WriteLine("Sound: stopped {0}", SoundLocation);
            myPlaying = false;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
