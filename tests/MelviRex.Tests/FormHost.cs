using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelviRex.Tests
{
    /// <summary>
    /// Shows a FormRcs on the tests' one UI thread, which runs a message loop as Program.Main
    /// does, and reaches its controls and private state by name.
    /// </summary>
    public sealed class FormHost : IDisposable
    {
        // One UI thread for every host: Mono's Windows Forms copes badly with a new one per test.
        private static readonly Control Pump = StartPump();

        public FormHost()
        {
            Pump.Invoke((Action)(() =>
            {
                Form = new FormRcs();
                Form.Show();
            }));
        }

        private static Control StartPump()
        {
            var pump = new Control();
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                _ = pump.Handle;
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return pump;
        }

        public FormRcs Form { get; private set; }

        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        public T Ui<T>(Func<T> func) => (T)Form.Invoke(func);

        public void Ui(Action action) => Form.Invoke(action);

        public T Get<T>(string name) => (T)Member(name);

        public object Member(string name)
        {
            var type = typeof(FormRcs);
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            if (field != null) return field.GetValue(Form);
            return type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        public void Set(string name, object value) =>
            typeof(FormRcs).GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Form, value);

        public object Call(string name, params object[] args) =>
            typeof(FormRcs).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static).Invoke(Form, args);

        /// <summary>
        /// Answers the next message box with the given result, as a user clicking its button.
        /// </summary>
        public void Answer(DialogResult result) => Ui(() =>
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (_, _) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form == Form) continue;
                    timer.Stop();
                    form.DialogResult = result;
                    return;
                }
            };
            timer.Start();
        });

        /// <summary>
        /// Answers the next folder dialog with OK on the given folder, as a user picking it. The
        /// dialog's form keeps its FolderBrowserDialog in a field, which gets the path.
        /// </summary>
        public void AnswerFolder(string path) => Ui(() =>
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (_, _) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form == Form) continue;
                    for (var type = form.GetType(); type != null; type = type.BaseType)
                        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (!typeof(CommonDialog).IsAssignableFrom(field.FieldType) || field.GetValue(form) is not FolderBrowserDialog dialog) continue;
                            timer.Stop();
                            dialog.SelectedPath = path;
                            form.DialogResult = DialogResult.OK;
                            return;
                        }
                }
            };
            timer.Start();
        });

        public void Dispose() => Ui(() => Form.Close());
    }
}
