// Device stand-in: the voice recorder and player. This machine has no microphone or speaker:
// recording is refused and playing ends at once.
using System;
using System.IO;
using FormsHost;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Devices.AudioManager))]

namespace Rentetra.Devices
{
    public class AudioManager : IAudioManager
    {
        public AudioFileInfo AudioFileInfo { get; } = new AudioFileInfo();

        public event Action OnPlayFinished;

        public bool CanRecord() => false;

        public bool StartRecord()
        {
            TextScreen.Notice("recorder: this machine has no microphone");
            return false;
        }

        public void StopRecord()
        {
        }

        public bool StartPlay(string fileName)
        {
            TextScreen.Notice("voice message: " + fileName + " (this machine plays no sound)");
            OnPlayFinished?.Invoke();
            return true;
        }

        public void StopPlay()
        {
        }

        public void DeleteAudio() => DeleteAudio(AudioFileInfo.FileFullPath);

        public void DeleteAudio(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                File.Delete(fileName);
            AudioFileInfo.Clear();
        }
    }
}
