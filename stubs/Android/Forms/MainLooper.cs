// Stands in for Android's main looper (the UI thread's message queue) as Xamarin.Forms uses it:
// work posted to the main thread, and await continuations of code that runs on it, wait in a queue
// that the device host drains.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Zalnetra.Stubs
{
    /// <summary>
    /// The main thread's queue. The thread that calls <see cref="Prepare"/> is the main thread; it
    /// runs the queue in <see cref="RunUntilIdle"/>.
    /// </summary>
    public static class MainLooper
    {
        private static readonly Queue<Action> _queue = new Queue<Action>();
        private static readonly AutoResetEvent _posted = new AutoResetEvent(false);
        private static Thread _mainThread;
        private static int _pendingAsyncVoids;

        /// <summary>
        /// How long the queue must stay empty to count as settled.
        /// </summary>
        public static TimeSpan QuietTime { get; set; } = TimeSpan.FromMilliseconds(150);

        /// <summary>
        /// How long it must stay empty while an async void method of the app is still running
        /// (one that awaits a delay, say) and no dialog waits for the user.
        /// </summary>
        public static TimeSpan BusyQuietTime { get; set; } = TimeSpan.FromMilliseconds(1500);

        /// <summary>
        /// The longest <see cref="RunUntilIdle"/> waits for work to settle.
        /// </summary>
        public static TimeSpan MaxSettleTime { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Raised on the main thread after each work item; the screen follows the pages here.
        /// </summary>
        public static event Action ItemRan;

        /// <summary>
        /// Raised with an exception that escaped a work item (on a phone it would end the app).
        /// With no handler, it is written to standard error.
        /// </summary>
        public static event Action<Exception> Crashed;

        /// <summary>
        /// Tells whether the device waits for the user (an open dialog or fingerprint prompt); then
        /// running async methods do not hold up settling.
        /// </summary>
        public static Func<bool> WaitsForUser { get; set; }

        /// <summary>
        /// Whether the caller runs on the main thread.
        /// </summary>
        public static bool IsMainThread
        {
            get { return Thread.CurrentThread == _mainThread; }
        }

        /// <summary>
        /// Makes the calling thread the main thread, with a synchronisation context that posts here.
        /// </summary>
        public static void Prepare()
        {
            _mainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext());
        }

        /// <summary>
        /// Queues work for the main thread.
        /// </summary>
        public static void Post(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
            }

            _posted.Set();
        }

        /// <summary>
        /// Runs queued work on the main thread until the queue has stayed empty for the quiet time
        /// (or <see cref="MaxSettleTime"/> has passed).
        /// </summary>
        public static void RunUntilIdle()
        {
            var clock = Stopwatch.StartNew();
            var lastWork = TimeSpan.Zero;
            ItemRan?.Invoke();
            while (true)
            {
                while (TryTake(out var action))
                {
                    Run(action);
                    ItemRan?.Invoke();
                    lastWork = clock.Elapsed;
                }

                var quiet = Volatile.Read(ref _pendingAsyncVoids) > 0 && WaitsForUser?.Invoke() != true ? BusyQuietTime : QuietTime;
                var wait = quiet - (clock.Elapsed - lastWork);
                var left = MaxSettleTime - clock.Elapsed;
                if (left <= TimeSpan.Zero)
                {
                    return;
                }
                if (wait <= TimeSpan.Zero)
                {
                    // Work still running on the thread pool (a load the app started there) will post
                    // back here, so the quiet time starts again once it has finished.
                    if (!PoolBusy())
                    {
                        return;
                    }
                    lastWork = clock.Elapsed;
                    wait = TimeSpan.FromMilliseconds(20);
                }

                _posted.WaitOne(wait < left ? wait : left);
            }
        }

        private static bool PoolBusy()
        {
            ThreadPool.GetMaxThreads(out var maxWorkers, out _);
            ThreadPool.GetAvailableThreads(out var availableWorkers, out _);
            return availableWorkers < maxWorkers;
        }

        private static bool TryTake(out Action action)
        {
            lock (_queue)
            {
                if (_queue.Count > 0)
                {
                    action = _queue.Dequeue();
                    return true;
                }
            }

            action = null;
            return false;
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (Crashed != null)
                {
                    Crashed(exception);
                }
                else
                {
                    Console.Error.WriteLine("[crash] " + exception);
                }
            }
        }

        /// <summary>
        /// The main thread's synchronisation context; it counts running async void methods.
        /// </summary>
        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                MainLooper.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }

                using (var done = new ManualResetEventSlim())
                {
                    MainLooper.Post(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                }
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref _pendingAsyncVoids);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref _pendingAsyncVoids);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
