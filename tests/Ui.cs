using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives forms as a user would: reads their designer fields, raises input on controls and
    /// answers the modal windows an action opens.
    /// </summary>
    static class Ui
    {
        const BindingFlags Instance = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Instance).GetValue(owner);
        }

        /// <summary>Calls a protected Control.OnXxx method, such as OnKeyDown or OnMouseClick.</summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, Instance).Invoke(control, new object[] { e });
        }

        public static void Press(Form form, string buttonName)
        {
            ((Button)form.Controls.Find(buttonName, true)[0]).PerformClick();
        }

        /// <summary>
        /// Runs action while a timer hands each modal window it opens, in order, to the next
        /// answer (windows beyond the answers are closed). Returns each window's message box text,
        /// or its type name when it is not a message box.
        /// </summary>
        public static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            var seen = new List<string>();
            var handled = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!form.Modal || !form.Visible || !handled.Add(form)) continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", Instance);
                    seen.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
                    if (seen.Count <= answers.Length) answers[seen.Count - 1](form);
                    else form.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }
    }
}
