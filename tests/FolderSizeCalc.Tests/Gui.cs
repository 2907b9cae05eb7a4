/*
 * Runs window code in tests. Run executes an action on its own STA thread with a WinForms timer
 * that polls for open modal dialogs, records each caption, hands the dialog to the caller, then
 * clicks Yes or closes it. Call and Field reach non-public handlers and controls by reflection.
 * The assembly attribute makes every test in the assembly run one at a time, which the program's
 * static state relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FolderSizeCalc.Tests
{
    /// <summary>
    /// Runs window code on its own thread as a user would see it: each modal dialog that opens is
    /// shown to the test, answered (Yes where asked, else closed) and its caption recorded.
    /// </summary>
    internal static class Gui
    {
        public static List<string> Run(Action action, Action<Form> onDialog = null, bool answerYes = false)
        {
            List<string> captions = new List<string>();
            Exception error = null;
            // The timer is created on this thread so its Tick runs on the same message loop that a
            // modal ShowDialog pumps, which is how it fires while the action is blocked inside a
            // dialog.
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    // ToList copies the matches first, because closing a form changes OpenForms
                    // during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        captions.Add(form.Text);
                        if (onDialog != null) { onDialog(form); }
                        // '&' is removed before comparing, so a button labelled "&Yes" with a
                        // mnemonic still matches.
                        Button yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                        if (answerYes && yes != null) { yes.PerformClick(); } else { form.Close(); }
                    }
                };
                timer.Start();
                // The exception is kept and rethrown on the test thread below, since an exception
                // on this thread would not fail the test.
                try { action(); } catch (Exception ex) { error = ex; }
                timer.Dispose();
            });
            // WinForms requires a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The two-minute limit turns a dialog the timer cannot dismiss into a failed test
            // instead of a hang.
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the window code did not finish");
            if (error != null) { throw new Exception("window code failed", error); }
            return captions;
        }

        public static object Call(object target, string method, params object[] args)
        {
            // GetMethod is given no parameter types, so a handler name shared by overloads throws
            // AmbiguousMatchException, and a missing name makes Invoke fail on null.
            return target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(target, args);
        }

        public static T Field<T>(object target, string name)
        {
            // GetField searches the runtime type with Instance and NonPublic, so private fields
            // declared only on a base class are not found.
            return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
        }
    }
}
