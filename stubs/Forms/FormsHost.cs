// The Forms host: a renderer stand-in for this machine (no phone, no drawing). It gives
// Xamarin.Forms its platform services, a main thread with a queue for BeginInvokeOnMainThread,
// timers and awaits, and runs the text screen (TextScreen) on that thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public static class Host
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly object initLock = new object();
        static bool initialized;
        static int pendingWork;
        static long lastWork;
        static Thread mainThread;

        /// <summary>The top popup page and how to close it; set by the popup stand-in.</summary>
        public static Func<Page> PopupTop { get; set; }
        public static Func<Task> PopPopup { get; set; }

        /// <summary>The longest wait for the main thread to settle before the next command is taken.</summary>
        static readonly TimeSpan BusyLimit = TimeSpan.FromSeconds(2);

        /// <summary>Set when the app asks to quit (Device/platform QuitApplication, text screen's quit).</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Gives Forms its platform services (as Forms.Init does on a phone); idempotent.</summary>
        public static void Init()
        {
            lock (initLock)
            {
                if (initialized)
                    return;
                Device.PlatformServices = new HostPlatformServices();
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, HostResources>();
                initialized = true;
            }
        }

        /// <summary>True on the thread that runs the loop (and anywhere while no loop runs).</summary>
        public static bool IsMainThread => mainThread == null || mainThread == Thread.CurrentThread;

        /// <summary>Runs the action on the main thread: queued while a loop runs, at once while none does.</summary>
        public static void Post(Action action) => Post(action, true);

        internal static void Post(Action action, bool counts)
        {
            if (mainThread == null)
            {
                action();
                return;
            }
            if (counts)
                Interlocked.Increment(ref pendingWork);
            queue.Add(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    if (counts)
                    {
                        Volatile.Write(ref lastWork, DateTime.UtcNow.Ticks);
                        Interlocked.Decrement(ref pendingWork);
                    }
                }
            });
        }

        /// <summary>Device.StartTimer: the callback runs on the main thread until it returns false.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (!callback())
                    timer.Dispose();
                else
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
            }, false), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Makes the calling thread the main thread and runs queued work until step returns false.
        /// step is called each time the queue has had no work (other than timer ticks) for settle.
        /// </summary>
        public static void Run(Func<bool> step, TimeSpan settle)
        {
            var previous = SynchronizationContext.Current;
            QuitRequested = false;
            mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            try
            {
                Volatile.Write(ref lastWork, DateTime.UtcNow.Ticks);
                var lastStep = DateTime.UtcNow.Ticks;
                while (true)
                {
                    if (queue.TryTake(out var action, 20))
                        Run(action);
                    // An app that never stops posting work (a retry loop) still gets its next command
                    // after BusyLimit, as a phone's screen still takes taps.
                    if ((Volatile.Read(ref pendingWork) > 0 || DateTime.UtcNow.Ticks - Volatile.Read(ref lastWork) < settle.Ticks) && DateTime.UtcNow.Ticks - lastStep < BusyLimit.Ticks)
                        continue;
                    if (QuitRequested || !step())
                        break;
                    Volatile.Write(ref lastWork, DateTime.UtcNow.Ticks);
                    lastStep = DateTime.UtcNow.Ticks;
                }
            }
            finally
            {
                // What is still queued runs at once from now on (no loop).
                mainThread = null;
                while (queue.TryTake(out var action))
                    Run(action);
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // An unhandled exception on the phone's main thread would end the app; here it is shown.
                Console.Error.WriteLine("[main thread] " + e);
            }
        }

        /// <summary>Awaits continue on the main thread, as they do on a phone.</summary>
        class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Host.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Host.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
