/*
 * Plays short feedback sounds on Android through one shared ToneGenerator, and plays a bundled
 * audio asset for the success sound. It is registered as the dependency service for IBeeper. Each
 * sound method returns at once and plays its sound on a thread-pool task. The tone methods first
 * recreate the generator if it is null, and on any exception they rebuild it so a later call can
 * try again. A lock guards each creation and release of the generator, and Dispose releases it and
 * sets the field to null.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Media;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PelteRix;

using PelteRix.DS;

[assembly: Xamarin.Forms.Dependency(typeof(PelteRix.Droid.DS.Beeper))]

namespace PelteRix.Droid.DS
{
    public class Beeper : IBeeper, System.IDisposable
    {
        /// <summary>
        /// Shared across tasks, and null before any successful construction and after Dispose.
        /// </summary>
        private ToneGenerator? _toneGenerator;
        private const int VOLUME_DEFAULT = 100;
        private readonly object _lockObject = new object();

        public Beeper()
        {
            InitializeToneGenerator();
        }

        /// <summary>
        /// Releases any existing generator before building a new one on the notification stream,
        /// then falls back to the alarm stream; if both constructors throw, the failure is
        /// swallowed.
        /// </summary>
        private void InitializeToneGenerator()
        {
            lock (_lockObject)
            {
                try
                {
                    _toneGenerator?.Release();
                    _toneGenerator = new ToneGenerator(Stream.Notification, VOLUME_DEFAULT);
                }
                catch (System.Exception)
                {
                    // Tentar com stream alternativa se falhar
                    try
                    {
                        _toneGenerator = new ToneGenerator(Stream.Alarm, VOLUME_DEFAULT);
                    }
                    catch
                    {
                    }
                }
            }
        }

        public void GenerateBeep()
        {
            GenerateBeep(VOLUME_DEFAULT);
        }

        public void GenerateBeep(int volume)
        {
            // Returns before starting any task when the app's sound setting is off.
            if (!App.IsSoundOn) return;

            Task.Run(() =>
            {
                try
                {
                    EnsureToneGeneratorValid();

                    if (_toneGenerator != null)
                    {
                        // Plays a 150 ms tone without waiting for it to finish.
                        _toneGenerator.StartTone(Tone.CdmaAlertCallGuard, 150);
                    }
                }
                catch (System.Exception)
                {
                    // Reinicializar o tone generator se ocorrer erro
                    InitializeToneGenerator();
                }
            });
        }

        private void EnsureToneGeneratorValid()
        {
            // C# locks are reentrant, so the nested lock in InitializeToneGenerator on the same
            // thread does not deadlock.
            lock (_lockObject)
            {
                if (_toneGenerator == null)
                {
                    InitializeToneGenerator();
                }
            }
        }

        public void GenerateSuccessTone()
        {
            if (!App.IsSoundOn) return;

            Task.Run(() =>
            {
                // A new player is made for each call and is released either when playback
                // completes or when setup throws.
                MediaPlayer? player = null;
                try
                {
                    player = new MediaPlayer();
                    var fd = global::Android.App.Application.Context.Assets.OpenFd("success_tone.m4a");

                    player.Prepared += (s, e) => player.Start();
                    player.Completion += (s, e) => player.Release();
                    try
                    {
                        player.SetDataSource(fd.FileDescriptor, fd.StartOffset, fd.Length);
                    }
                    finally
                    {
                        // Closed in finally so the asset descriptor is freed even when
                        // SetDataSource throws.
                        fd.Close();
                    }
                    player.Prepare();
                }
                catch (System.Exception)
                {
                    player?.Release();
                }
            });
        }

        public void GenerateErrorTune()
        {
            // Unlike the beep and the success tone, this runs regardless of the app's sound
            // setting.
            Task.Run(() =>
            {
                try
                {
                    EnsureToneGeneratorValid();

                    if (_toneGenerator != null)
                    {
                        // A 1000 ms error tone, the longest of the three tones.
                        _toneGenerator.StartTone(Tone.CdmaSoftErrorLite, 1000);
                    }
                }
                catch (System.Exception)
                {
                    InitializeToneGenerator();
                }
            });
        }

        public void GenerateShortErrorTune()
        {
            Task.Run(() =>
            {
                try
                {
                    EnsureToneGeneratorValid();

                    if (_toneGenerator != null)
                    {
                        _toneGenerator.StartTone(Tone.SupError, 150);
                    }
                }
                catch (System.Exception)
                {
                    InitializeToneGenerator();
                }
            });
        }

        public void Dispose()
        {
            // Setting the field to null after release means a later tone call recreates the
            // generator through EnsureToneGeneratorValid.
            lock (_lockObject)
            {
                _toneGenerator?.Release();
                _toneGenerator = null;
            }
        }
    }
}
