using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PriteMex.Tests
{
    /// <summary>
    /// Runs the module's forms on one STA thread with a message loop, as the start does, reaches
    /// their controls by field name and answers the modal dialogs they open.
    /// </summary>
    internal static class Ui
    {
        private static readonly List<KeyValuePair<Type, Action<Form>>> Answers = new List<KeyValuePair<Type, Action<Form>>>();
        private static readonly HashSet<Form> Seen = new HashSet<Form>();

        /// <summary>Texts of the message boxes shown so far in this run.</summary>
        public static readonly List<string> Messages = new List<string>();

        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                // Mono's WindowsFormsSynchronizationContext posts to a control of the first UI thread of the
                // process, so each run's awaits go back to a control of its own thread instead.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                var context = new ThreadContext();
                SynchronizationContext.SetSynchronizationContext(context);
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => AnswerDialogs();
                timer.Start();
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    timer.Dispose();
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        f.Dispose();
                    }
                    context.Dispose();
                    Answers.Clear();
                    Seen.Clear();
                    Messages.Clear();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private sealed class ThreadContext : SynchronizationContext, IDisposable
        {
            private readonly Control _control = new Control();

            public ThreadContext() { GC.KeepAlive(_control.Handle); }

            // A continuation that comes back after its run has ended is dropped with the run.
            public override void Post(SendOrPostCallback d, object state) { if (_control.IsHandleCreated) _control.BeginInvoke(d, state); }

            public override void Send(SendOrPostCallback d, object state) { _control.Invoke(d, state); }

            public override SynchronizationContext CreateCopy() { return this; }

            public void Dispose() { _control.Dispose(); }
        }

        /// <summary>The next modal dialog of type T that opens gets this answer.</summary>
        public static void OnDialog<T>(Action<T> answer) where T : Form
        {
            Answers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f => answer((T)f)));
        }

        /// <summary>The next message box is answered with this button, and its text kept in Messages.</summary>
        public static void Answer(DialogResult result)
        {
            OnDialog<DevExpress.XtraEditors.XtraMessageBoxForm>(f => f.Close(result));
        }

        private static void AnswerDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !Seen.Contains(f)).ToList())
            {
                Seen.Add(f);
                var box = f as DevExpress.XtraEditors.XtraMessageBoxForm;
                if (box != null)
                {
                    Messages.Add(box.Message);
                }
                int i = Answers.FindIndex(a => a.Key.IsInstanceOfType(f));
                if (i < 0)
                {
                    // Nothing expected it: close it rather than hang the run.
                    if (box != null) box.Close(DialogResult.Cancel); else f.Close();
                    continue;
                }
                Action<Form> answer = Answers[i].Value;
                Answers.RemoveAt(i);
                answer(f);
            }
        }

        /// <summary>Lets the message loop run for a while.</summary>
        public static void Pump(int milliseconds = 100)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (DateTime.Now < end);
        }

        /// <summary>Pumps until the condition holds; false after the time-out.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Pump(20);
            }
            return true;
        }

        /// <summary>A form's or control's own field (its controls are private fields).</summary>
        public static T Get<T>(object owner, string field)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        /// <summary>Shows a form and lets it load.</summary>
        public static T Open<T>(T form) where T : Form
        {
            form.Show();
            Pump(300);
            return form;
        }

        /// <summary>Open forms of a type, newest last.</summary>
        public static List<T> Forms<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().ToList();
        }

        /// <summary>All controls under parent, at any depth.</summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// <summary>Signs user in as the start does; supervisor is its --supervisor switch (both rights).</summary>
        public static void SignIn(string user, bool supervisor = false)
        {
            melvinix.PubClass.PUserName = user;
            melvinix.PubClass.TaskSupervisor = melvinix.PubClass.IsMaster = supervisor;
        }

        /// <summary>Runs a control's own input handler (OnMouseDown, OnKeyDown...) as the event loop would.</summary>
        public static void Raise(object target, string handler, EventArgs e)
        {
            target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                  .Invoke(target, new object[] { e });
            Pump();
        }

        /// <summary>Presses keys on a control.</summary>
        public static void Press(Control control, Keys keys)
        {
            Raise(control, "OnKeyDown", new KeyEventArgs(keys));
        }

        /// <summary>Clicks a ribbon command as a user does: through its button, which only shows while the command does.</summary>
        public static void ClickItem(Form form, string caption)
        {
            Button button = ItemButtons(form, caption).FirstOrDefault();
            Assert.True(button != null, "\"" + caption + "\" is not shown on " + form.Text);
            button.PerformClick();
            Pump();
        }

        /// <summary>Whether a ribbon command's button shows.</summary>
        public static bool ItemShown(Form form, string caption)
        {
            return ItemButtons(form, caption).Any();
        }

        private static IEnumerable<Button> ItemButtons(Form form, string caption)
        {
            return All(form).OfType<Button>().Where(b => b.Text == caption && b.GetType().Name == "ItemButton" && b.Visible);
        }
    }
}
