using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Plays the user in a test's child process: records and answers the message boxes the code
    /// shows, and hands each other modal dialog to OnDialog, from a timer that ticks inside the
    /// dialogs' own message loops.
    /// </summary>
    public static class Ui
    {
        public static readonly List<string> Messages = new List<string>();

        /// <summary>The button pressed on message boxes: OK also answers Yes, Cancel also No.</summary>
        public static DialogResult Answer = DialogResult.OK;

        /// <summary>Called once for each modal dialog other than a message box.</summary>
        public static Action<Form> OnDialog;

        static Timer timer;
        static readonly HashSet<Form> seen = new HashSet<Form>();
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        static Ui()
        {
            Watch();
        }

        public static void Watch()
        {
            if (timer != null) return;
            timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => Tick();
            timer.Start();
        }

        static void Tick()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f.GetType().Name == "MessageBoxForm")
                {
                    if (!seen.Add(f)) continue;
                    Messages.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                    var buttons = (MessageBoxButtons)f.GetType().GetField("msgbox_buttons", Any).GetValue(f);
                    bool yesNo = buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel;
                    f.DialogResult = Answer == DialogResult.OK ? (yesNo ? DialogResult.Yes : DialogResult.OK) : (yesNo ? DialogResult.No : DialogResult.Cancel);
                }
                else if (f.Modal && seen.Add(f) && OnDialog != null)
                {
                    // Run from the dialog's message loop, not inside this tick, so that the timer
                    // still answers the message boxes the handler's actions show.
                    f.BeginInvoke(new Action(() => OnDialog(f)));
                }
            }
        }

        /// <summary>The field or property name of o (any access, declared anywhere up its types).</summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
                if (p != null) return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>
        /// Answers Mono's file dialog form (OpenFileDialog, SaveFileDialog: the name typed and the accept
        /// button pressed; FolderBrowserDialog: the folder set and OK) with path.
        /// </summary>
        public static void ChooseFile(Form dialog, string path)
        {
            object owner = dialog.GetType().GetField("owner", Any).GetValue(dialog);
            if (owner is FolderBrowserDialog)
            {
                owner.GetType().GetField("selectedPath", Any).SetValue(owner, path);
                dialog.DialogResult = DialogResult.OK;
                return;
            }
            Descendants(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((Button)dialog.AcceptButton).PerformClick();
        }

        /// <summary>
        /// Runs act once the dialog has loaded and shown (Mono's Form.shown_raised) with no message box
        /// over it (for dialogs that ask for a file or show messages while they load).
        /// </summary>
        public static void WhenShown(Form dialog, Action act)
        {
            var wait = new Timer { Interval = 100 };
            wait.Tick += (s, e) =>
            {
                if (!(bool)typeof(Form).GetField("shown_raised", Any).GetValue(dialog) ||
                    Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "DialogForm")) return;
                wait.Stop();
                act();
            };
            wait.Start();
        }

        static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>Shows the form and lets its pending work run.</summary>
        public static void Show(Form form)
        {
            Watch();
            form.Show();
            Pump();
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        /// <summary>The control a click on the middle of control reaches: the topmost visible one there, from its form down.</summary>
        public static Control At(Control control)
        {
            System.Drawing.Point screen = control.PointToScreen(new System.Drawing.Point(control.Width / 2, control.Height / 2));
            Control found = control.FindForm();
            for (Control next; (next = found.GetChildAtPoint(found.PointToClient(screen), GetChildAtPointSkip.Invisible)) != null; found = next) { }
            return found;
        }
    }
}
