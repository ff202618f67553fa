using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the modal dialogs that the calls under test open, as a user would.</summary>
    static class Driver
    {
        private static Timer timer_;

        /// <summary>
        /// Hands each of the next forms of type T that are shown to the next action, once
        /// each. The timer ticks inside the modal loop of the call under test; a new call drops
        /// what an earlier one left undone.
        /// </summary>
        public static void OnShown<T>(params Action<T>[] actions) where T : Form
        {
            Queue<Action<T>> pending = new Queue<Action<T>>(actions);
            List<Form> seen = new List<Form>();
            if (timer_ != null) timer_.Stop();
            Timer timer = timer_ = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !seen.Contains(f));
                if (form == null) return;
                seen.Add(form);
                if (pending.Count == 1) timer.Stop();
                pending.Dequeue()(form);
            };
            timer.Start();
        }

        public static Control Find(Control form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        public static void Click(Control form, string name)
        {
            ((Button)Find(form, name)).PerformClick();
        }

        public static IEnumerable<Button> Buttons(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => c is Button ? new[] { (Button)c } : Buttons(c));
        }

        /// <summary>Returns what the action prints on the console.</summary>
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }
    }
}
