using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PCI3300.Tests
{
    /// <summary>
    /// The one UI thread that runs the programs, one after the other: under Mono a BackgroundWorker
    /// reports only to the first thread that ran a message loop.
    /// </summary>
    static class ProgramThread
    {
        static readonly BlockingCollection<Action> runs = new BlockingCollection<Action>();

        static ProgramThread()
        {
            Thread thread = new Thread(() => { foreach (Action run in runs.GetConsumingEnumerable()) run(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Start(Action run)
        {
            runs.Add(run);
        }
    }

    /// <summary>
    /// Starts a program through its own Main on the UI thread and drives the form it shows from the
    /// test thread. Message boxes are closed here (under Mono they are forms of their own), so none
    /// blocks a test.
    /// </summary>
    sealed class FormRunner<T> : IDisposable where T : Form
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        readonly ManualResetEventSlim ended = new ManualResetEventSlim();
        readonly List<Form> closedBoxes = new List<Form>();
        Exception failure;

        public T Form { get; private set; }

        public FormRunner(bool waitForLoad = true)
        {
            MethodInfo main = typeof(T).Assembly.GetType(typeof(T).Namespace + ".Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            ManualResetEventSlim idle = new ManualResetEventSlim();
            EventHandler loopStarted = null;
            loopStarted = (sender, e) =>
            {
                Application.Idle -= loopStarted;
                idle.Set();
            };
            ProgramThread.Start(() =>
            {
                // The message loop is first idle after Load, or in the first message box.
                Application.Idle += loopStarted;
                try
                {
                    main.Invoke(null, null);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                ended.Set();
            });
            Form = WaitFor(() => (T)Find(f => f is T && f.IsHandleCreated && !f.IsDisposed));
            if (waitForLoad)
            {
                Assert.True(idle.Wait(Timeout), "Load did not end");
            }
        }

        public bool Exited { get { return ended.Wait(Timeout); } }

        public C Control<C>(string name)
        {
            return (C)typeof(T).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Do(Action<T> action)
        {
            Get(f =>
            {
                action(f);
                return true;
            });
        }

        /// <summary>Runs on the UI thread, and fails rather than waits on a message box left open.</summary>
        public R Get<R>(Func<T, R> read)
        {
            IAsyncResult call = Form.BeginInvoke(read, Form);
            Assert.True(call.AsyncWaitHandle.WaitOne(Timeout), "The form did not answer");
            return (R)Form.EndInvoke(call);
        }

        /// <summary>Clicks a button that shows a message box, closes the box and gives its text.</summary>
        public string ClickForMessage(string button)
        {
            Form.BeginInvoke((Action)(() => Control<Button>(button).PerformClick()));
            return CloseMessage();
        }

        public void Click(string button)
        {
            Do(f => Control<Button>(button).PerformClick());
        }

        public string Text(string control)
        {
            return Get(f => Control<Control>(control).Text);
        }

        /// <summary>Waits for a message box, closes it and gives its text.</summary>
        public string CloseMessage()
        {
            Form box = WaitFor(() => Find(IsOpenMessageBox));
            Close(box);
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        public static void Until(Func<bool> condition)
        {
            WaitFor(() => condition() ? "" : null);
        }

        static R WaitFor<R>(Func<R> find) where R : class
        {
            DateTime end = DateTime.Now + Timeout;
            R found;
            while ((found = find()) == null)
            {
                Assert.True(DateTime.Now < end, "Timed out");
                Thread.Sleep(20);
            }
            return found;
        }

        bool IsOpenMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm" && form.Visible && !closedBoxes.Contains(form);
        }

        void Close(Form box)
        {
            closedBoxes.Add(box);
            box.Invoke((Action)box.Close);
            // Its handle goes when its modal loop has ended; a call posted before then would be
            // handled by that loop.
            Until(() => !box.IsHandleCreated);
        }

        static Form Find(Func<Form, bool> match)
        {
            try
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (match(form))
                    {
                        return form;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // The UI thread changed the list; the caller looks again.
            }
            return null;
        }

        public void Dispose()
        {
            Form box;
            while ((box = Find(IsOpenMessageBox)) != null)
            {
                Close(box);
            }
            if (!ended.IsSet)
            {
                Form.BeginInvoke((Action)Form.Close);
            }
            Assert.True(Exited, "The program did not end");
            Assert.Null(failure);
        }
    }
}
