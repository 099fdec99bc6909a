// Stand-in for the phone itself: its main thread (looper), its log (logcat on stdout) and the person
// holding it, who answers dialogs and permission requests. No Android device exists here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace StandIn
{
    /// <summary>The device log: each line goes to stdout and stays readable in Lines.</summary>
    public static class DeviceLog
    {
        static readonly List<string> _lines = new List<string>();

        public static void Write(string line)
        {
            lock (_lines) _lines.Add(line);
            Console.WriteLine(line);
        }

        public static string[] Lines
        {
            get { lock (_lines) return _lines.ToArray(); }
        }
    }

    /// <summary>
    /// The person using the phone: answers each dialog with the next queued answer (a button's
    /// text), or leaves it open until Answer is called; allows permission requests unless
    /// DenyPermissions is set.
    /// </summary>
    public static class DeviceUser
    {
        static readonly Queue<string> _answers = new Queue<string>();
        static Action<string> _open;

        public static bool DenyPermissions { get; set; }

        /// <summary>Text of the dialog that waits for an answer, or null.</summary>
        public static string OpenDialog { get; private set; }

        public static void Answer(string button)
        {
            Action<string> open;
            lock (_answers)
            {
                open = _open;
                if (open == null)
                {
                    _answers.Enqueue(button);
                    return;
                }
                _open = null;
                OpenDialog = null;
            }
            MainLooper.Instance.Post(_ => open(button), null);
        }

        /// <summary>A new user, on a freshly installed app: no answers, no permissions.</summary>
        public static void Reset()
        {
            lock (_answers)
            {
                _answers.Clear();
                _open = null;
                OpenDialog = null;
                DenyPermissions = false;
                Android.Support.V4.Content.Permissions.Granted.Clear();
                Android.Support.V4.Content.Permissions.DeniedBefore.Clear();
            }
        }

        internal static void Show(string dialog, Action<string> answer)
        {
            DeviceLog.Write(dialog);
            lock (_answers)
            {
                if (_answers.Count == 0)
                {
                    _open = answer;
                    OpenDialog = dialog;
                    return;
                }
                var button = _answers.Dequeue();
                MainLooper.Instance.Post(_ => answer(button), null);
            }
        }
    }

    /// <summary>
    /// The app's main thread: runs posted work one item at a time, in order. An exception that
    /// escapes a work item is the app's crash: it is logged and kept in Crash.
    /// </summary>
    public sealed class MainLooper : SynchronizationContext
    {
        public static readonly MainLooper Instance = new MainLooper();
        readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread _thread;

        MainLooper()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public Exception Crash { get; set; }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (work, state) in _queue.GetConsumingEnumerable())
            {
                try
                {
                    work(state);
                }
                catch (Exception e)
                {
                    Crash = Crash ?? e;
                    DeviceLog.Write("FATAL EXCEPTION: main " + e);
                }
            }
        }
    }
}
