// The stand-in phone's main thread (Android's Looper): a SynchronizationContext whose queue the
// host pumps. Device.BeginInvokeOnMainThread, Device.StartTimer, Essentials' MainThread and every
// await on the main thread post here; async void methods (OnAppearing, commands) are counted as
// pending work; HTTP requests in flight are counted too (System.Net.Http's event source).
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Threading;

namespace StandInPhone
{
    internal sealed class MainLoop : SynchronizationContext
    {
        private readonly object _gate = new object();
        private readonly Queue<(SendOrPostCallback Callback, object State)> _queue = new Queue<(SendOrPostCallback, object)>();
        private readonly List<Timer> _timers = new List<Timer>();
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private int _operations;

        private sealed class Timer
        {
            public TimeSpan Interval;
            public Func<bool> Callback;
            public DateTime Due;
        }

        /// <summary>The thread now pumping the loop (the phone's main thread).</summary>
        public int MainThreadId { get; set; } = -1;

        public bool IsMainThread => Environment.CurrentManagedThreadId == MainThreadId;

        /// <summary>Called with whatever a main-thread callback throws (the app would crash).</summary>
        public Action<Exception> OnError { get; set; }

        /// <summary>Async void methods started on the main thread and not yet finished.</summary>
        public int Operations => Volatile.Read(ref _operations);

        public bool IsEmpty
        {
            get { lock (_gate) return _queue.Count == 0; }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_gate) _queue.Enqueue((d, state));
            _wake.Set();
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ =>
            {
                try { d(state); }
                catch (Exception exception) { error = exception; }
                finally { done.Set(); }
            }, null);
            if (!done.Wait(TimeSpan.FromSeconds(30)))
            {
                throw new TimeoutException("The phone's main thread did not run a Send within 30 s (nobody pumps it).");
            }
            if (error != null) throw error;
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_gate) _timers.Add(new Timer { Interval = interval, Callback = callback, Due = DateTime.UtcNow + interval });
            _wake.Set();
        }

        /// <summary>When the next timer is due, or null when no timer runs.</summary>
        public DateTime? NextTimerDue
        {
            get
            {
                lock (_gate)
                {
                    DateTime? next = null;
                    foreach (var timer in _timers)
                    {
                        if (next == null || timer.Due < next) next = timer.Due;
                    }
                    return next;
                }
            }
        }

        /// <summary>Runs what is queued now (and what that queues, up to a bound); returns how many ran.</summary>
        public int RunPending(int max = 10000)
        {
            int count = 0;
            while (count < max)
            {
                (SendOrPostCallback Callback, object State) item;
                lock (_gate)
                {
                    if (_queue.Count == 0) break;
                    item = _queue.Dequeue();
                }
                count++;
                Run(() => item.Callback(item.State));
            }
            return count;
        }

        /// <summary>Runs the timers that are due; a callback returning false stops its timer.</summary>
        public bool RunDueTimers()
        {
            List<Timer> due = new List<Timer>();
            var now = DateTime.UtcNow;
            lock (_gate)
            {
                foreach (var timer in _timers)
                {
                    if (timer.Due <= now) due.Add(timer);
                }
            }
            foreach (var timer in due)
            {
                bool again = false;
                Run(() => again = timer.Callback());
                lock (_gate)
                {
                    if (again) timer.Due = DateTime.UtcNow + timer.Interval;
                    else _timers.Remove(timer);
                }
            }
            return due.Count > 0;
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (OnError == null) throw;
                OnError(exception);
            }
        }

        /// <summary>Sleeps until something is posted or the time passes.</summary>
        public void WaitForWork(TimeSpan max)
        {
            if (max > TimeSpan.Zero) _wake.WaitOne(max);
        }

        /// <summary>Drops everything queued, the timers and the count of pending work (a new app start).</summary>
        public void Clear()
        {
            lock (_gate)
            {
                _queue.Clear();
                _timers.Clear();
            }
            Interlocked.Exchange(ref _operations, 0);
        }
    }

    /// <summary>Counts HTTP requests in flight, from System.Net.Http's RequestStart/RequestStop events.</summary>
    internal sealed class HttpWatch : EventListener
    {
        private static int s_inFlight;

        public static bool Busy => Volatile.Read(ref s_inFlight) > 0;

        protected override void OnEventSourceCreated(EventSource eventSource)
        {
            if (eventSource.Name == "System.Net.Http")
            {
                EnableEvents(eventSource, EventLevel.Informational);
            }
        }

        protected override void OnEventWritten(EventWrittenEventArgs eventData)
        {
            if (eventData.EventName == "RequestStart")
            {
                Interlocked.Increment(ref s_inFlight);
            }
            else if (eventData.EventName == "RequestStop")
            {
                Interlocked.Decrement(ref s_inFlight);
            }
        }
    }
}
