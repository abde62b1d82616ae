/*
 * Declares disposable audio feedback: plain beeps, optionally at a given volume, plus success and
 * error tones.
 */
using System;

namespace PelteRix.DS
{
    public interface IBeeper : IDisposable
    {
        void GenerateBeep();
        void GenerateBeep(int volume);
        void GenerateSuccessTone();
        void GenerateErrorTune();
        void GenerateShortErrorTune();
    }
}
