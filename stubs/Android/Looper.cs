// Stand-in for Android: the main thread's message loop (Android.OS.Looper). Work posted from any
// thread runs on the thread that prepared the loop, and await on it resumes there.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        private Looper(Thread thread)
        {
            Thread = thread;
        }

        public static Looper MainLooper { get; private set; }
        public Thread Thread { get; }
        public bool IsCurrentThread => System.Threading.Thread.CurrentThread == Thread;

        /// <summary>Raised on the main thread after each piece of work.</summary>
        public static event Action AfterWork;

        /// <summary>Makes the calling thread the main thread.</summary>
        public static Looper PrepareMainLooper()
        {
            MainLooper = new Looper(System.Threading.Thread.CurrentThread);
            SetSynchronizationContext(MainLooper);
            return MainLooper;
        }

        public void Post(Action action) => _queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrentThread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Post(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs posted work on this (the main) thread until none has come for quietMs, or
        /// maxMs have passed.
        /// </summary>
        public void RunUntilIdle(int quietMs, int maxMs)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < maxMs && _queue.TryTake(out var action, quietMs))
                Run(action);
        }

        /// <summary>Runs posted work for the whole time given.</summary>
        public void RunFor(int ms)
        {
            var watch = Stopwatch.StartNew();
            long left;
            while ((left = ms - watch.ElapsedMilliseconds) > 0)
            {
                if (_queue.TryTake(out var action, (int)left))
                    Run(action);
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
            }
            try
            {
                AfterWork?.Invoke();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
            }
        }
    }
}
