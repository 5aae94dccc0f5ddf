/*
 * Tests message boxes, loading forms by assembly and class name, and a form that fades in. Each
 * [Fact] hands this type and the name of a static Case method to AppHost.Run. Modal boxes would
 * block the message-box case, so a WinForms timer polls the open forms and clicks their buttons
 * itself. The loading cases check each returned form's Name and count the error messages. The fade
 * case pumps events until the form's opacity reaches 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZaldaLio.Common;
using ZaldaLio.Common.BaseForm;

namespace Tests.Library
{
    /// <summary>Message boxes, forms loaded by name and the fading window, each case run in a copy of the app folder.</summary>
    public class FormsTests
    {
        /// <summary>
        /// Each Fact names its matching static Case method with nameof, so renaming a Case method
        /// without updating its Fact fails to compile.
        /// </summary>
        [Fact] public void MessageBoxesShowTheirCaptionAndButtonsAndErrorsAreLogged() => AppHost.Run(GetType(), nameof(MessageBoxesShowTheirCaptionAndButtonsAndErrorsAreLoggedCase));
        [Fact] public void FormsLoadByAssemblyAndClass() => AppHost.Run(GetType(), nameof(FormsLoadByAssemblyAndClassCase));
        [Fact] public void UnknownFormsGiveAnErrorBoxAndNull() => AppHost.Run(GetType(), nameof(UnknownFormsGiveAnErrorBoxAndNullCase));
        [Fact] public void OpacityFormFadesInOnLoad() => AppHost.Run(GetType(), nameof(OpacityFormFadesInOnLoadCase));

        public static void MessageBoxesShowTheirCaptionAndButtonsAndErrorsAreLoggedCase()
        {
            // Records each box's caption and buttons, then presses the first button.
            var boxes = new List<string>();
            // seen keeps a box from being handled twice. HashSet.Add returns false for a form
            // already recorded, so a box still open on a later tick is skipped.
            var seen = new HashSet<Form>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // ToArray takes a snapshot of the matches before any click, because a click can
                // close a box and change Application.OpenForms while it is being walked.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && seen.Add(f)).ToArray())
                {
                    // Sorting by Left puts the buttons in screen order, so buttons[0] is the
                    // leftmost one. For the question box, pressing it must make
                    // ShowQuestionOKCancel return true, as asserted below.
                    Button[] buttons = box.Controls.OfType<Button>().OrderBy(b => b.Left).ToArray();
                    boxes.Add(box.Text + ": " + string.Join("/", buttons.Select(b => b.Text)));
                    buttons[0].PerformClick();
                }
            };
            // The timer must start before the first call, because each call blocks until its box
            // closes. The timer's ticks run inside that modal loop on this same thread.
            timer.Start();

            bool ok = MsgBox.ShowQuestionOKCancel("继续吗?");
            MsgBox.ShowError("保存出错", new IOException("磁盘已满"));

            Assert.True(ok);
            // The boxes are recorded in call order because each call returns only after its own
            // box is dismissed.
            Assert.Equal(new[] { "询问: OK/Cancel", "错误: OK" }, boxes);
            // The exception text must appear in the log after a space and followed by a line
            // break, so a change to the log line format fails this check.
            Assert.Contains(" 磁盘已满" + Environment.NewLine, File.ReadAllText(Error.LogFile));
        }

        public static void FormsLoadByAssemblyAndClassCase()
        {
            Ui.Watch();
            // The same class is asked for with and without the third argument, and both overloads
            // must give the same form.
            Assert.Equal("ProjectModule", ((Form)Reflect.GetFormObject("ZaldaLioExample", "ZaldaLioExample.ProjectModule", null)).Name);
            Assert.Equal("InfoModule", ((Form)Reflect.GetFormObject("ZaldaLioExample", "ZaldaLioExample.InfoModule")).Name);
            // The URL form joins assembly name and class name with a semicolon.
            Assert.Equal("InfoModule", ((Form)Reflect.GetFormObject_FromUrl("ZaldaLioExample;ZaldaLioExample.InfoModule", null)).Name);
            Assert.Equal("ZaldaLioExample", Reflect.LoadAssembly("ZaldaLioExample").GetName().Name);
            Assert.Empty(Ui.Messages);
        }

        public static void UnknownFormsGiveAnErrorBoxAndNullCase()
        {
            Ui.Watch();
            Assert.Null(Reflect.LoadAssembly("NoSuchAssembly"));
            Assert.Null(Reflect.GetFormObject("ZaldaLioExample", "ZaldaLioExample.NoSuchForm", null));
            Assert.Null(Reflect.GetFormObject("NoSuchAssembly", "NoSuch.Form"));
            // This URL has no semicolon and therefore no separate assembly part, and it must give
            // null.
            Assert.Null(Reflect.GetFormObject_FromUrl("ZaldaLioExample.InfoModule", null));

            // Four lookups above fail but only three messages are expected, so this count fixes
            // which failures report an error box and which stay silent.
            Assert.Equal(3, Ui.Messages.Count);
            Assert.All(Ui.Messages, m => Assert.StartsWith("加载出错！\n", m));
        }

        public static void OpacityFormFadesInOnLoadCase()
        {
            var form = new frmOpacityForm();
            form.Show();
            // Opacity must be exactly 0 straight after Show, before any event is pumped, so the
            // fade starts from invisible.
            Assert.Equal(0.0, form.Opacity);
            var seen = new List<double>();
            // Pumps events every 10 ms for at most 300 rounds (about 3 s), stopping once opacity
            // reaches 1. seen keeps each distinct value, so four or more entries show the fade
            // went through steps rather than jumping.
            for (int i = 0; i < 300 && form.Opacity < 1.0; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
                if (seen.Count == 0 || seen.Last() != form.Opacity) seen.Add(form.Opacity);
            }
            Assert.Equal(1.0, form.Opacity, 6);
            Assert.True(seen.Count >= 4, string.Join(", ", seen));
            // Thirty more rounds give the form's timer time to notice full opacity and disable
            // itself before its Enabled flag is read.
            for (int i = 0; i < 30; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            Assert.False(Ui.Get<Timer>(form, "timer1").Enabled);
        }
    }
}
