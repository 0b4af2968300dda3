/*
 * Declares audio recording and playback, exposing the recorded file's info and raising
 * OnPlayFinished when playback ends.
 */
using System;

namespace Rentetra.Dependencies
{
    public interface IAudioManager
    {
        AudioFileInfo AudioFileInfo { get; }

        event Action OnPlayFinished;

        bool StartRecord();

        void StopRecord();

        bool StartPlay(string fileName);

        void StopPlay();

        void DeleteAudio();
        void DeleteAudio(string fileName);

        bool CanRecord();
    }
}
