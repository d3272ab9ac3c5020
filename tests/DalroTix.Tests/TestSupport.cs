using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ASCOM.DalroTix.Properties;
using HubDevice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalroTix.Tests
{
    /// <summary>
    /// The hub stand-in that SharedResources reaches, started once on a free loopback port before
    /// SharedResources is first used.
    /// </summary>
    public abstract class HubTests
    {
        protected static readonly HubSimulator Hub = StartHub();

        /// <summary>Runs before a derived test class's constructor body creates any driver.</summary>
        protected HubTests()
        {
            GC.KeepAlive(Hub);
        }

        private static HubSimulator StartHub()
        {
            var hub = new HubSimulator(0);
            hub.Start();
            Environment.SetEnvironmentVariable("GeminiIntegrationTestEndpoint", "127.0.0.1:" + hub.Port);
            // A connection string saved by an earlier run would take precedence over the variable.
            Settings.Default.HubConnectionString = string.Empty;
            return hub;
        }

        internal static void Until(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(15);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "The condition did not come true in time.");
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>One step of a window script: an action on the top window once it is a TForm and ready.</summary>
    public class Step
    {
        public Func<Form, bool> Ready;
        public Action<Form> Act;

        public static Step On<TForm>(Action<TForm> act, Func<TForm, bool> ready = null) where TForm : Form
        {
            return new Step { Ready = form => form is TForm typed && (ready == null || ready(typed)), Act = form => act((TForm)form) };
        }

        /// <summary>Closes the message box on top.</summary>
        public static Step CloseMessageBox()
        {
            return new Step { Ready = form => form.GetType().Name == "MessageBoxForm", Act = form => form.Close() };
        }
    }

    /// <summary>
    /// Runs all windows on one thread. Show opens a modal window; each step then acts on the top
    /// window, posted to the message loop so that a step may itself open a modal window.
    /// </summary>
    public static class Ui
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() =>
            {
                foreach (var action in Work.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action show, params Step[] steps)
        {
            Exception failure = null;
            var pending = new Queue<Step>(steps);
            var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                var deadline = DateTime.UtcNow.AddSeconds(30);
                var started = true;
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    var top = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Visible);
                    if (failure == null && started && pending.Count > 0 && top != null && pending.Peek().Ready(top))
                    {
                        var step = pending.Dequeue();
                        started = false;
                        top.BeginInvoke((Action)(() =>
                        {
                            started = true;
                            try { step.Act(top); }
                            catch (Exception ex) { failure = failure ?? ex; }
                        }));
                    }
                    else if (failure != null || DateTime.UtcNow > deadline)
                    {
                        failure = failure ?? new TimeoutException("No window was ready for the next step; the top one is " + top?.GetType().Name);
                        top?.Close();
                    }
                };
                timer.Start();
                try { show(); }
                catch (Exception ex) { failure = failure ?? ex; }
                timer.Dispose();
                done.Set();
            });
            done.Wait();
            if (failure != null)
            {
                throw new Exception("The window script failed: " + failure.Message, failure);
            }
            Assert.Empty(pending);
        }

        public static void ClickButton(this Form form, string buttonName)
        {
            ((Button)form.Controls.Find(buttonName, true).Single()).PerformClick();
        }

        public static T Find<T>(this Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
