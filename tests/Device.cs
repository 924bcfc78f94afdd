using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// The tests' device: the registry folder and stand-in settings that the build command gives
    /// the test run, emptied before each test, and the means to drive the programs' forms.
    /// </summary>
    public static class Device
    {
        public static readonly string World = Environment.GetEnvironmentVariable("TESTS_WORLD");

        /// <summary>Empties the registry, the logs, the proxy file and /temp.</summary>
        public static void Reset()
        {
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
            Registry.LocalMachine.DeleteSubKeyTree("SYSTEM", false);
            Registry.CurrentUser.DeleteSubKeyTree("Software", false);
            foreach (string setting in new[] { "COREDLL_LOG", "CE_PROGRAMS_LOG", "HPPROXY_FILE" })
                File.Delete(Environment.GetEnvironmentVariable(setting));
            foreach (string file in Directory.GetFiles("/temp"))
                File.Delete(file);
        }

        public static void Set(string key, string name, object value)
        {
            Registry.SetValue(key, name, value);
        }

        public static object Get(string key, string name)
        {
            return Registry.GetValue(key, name, null);
        }

        /// <summary>The log of a stand-in, named by its setting; "" before anything is written.</summary>
        public static string Log(string setting)
        {
            string path = Environment.GetEnvironmentVariable(setting);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        public static void Click(object o, string handler)
        {
            Call(o, handler, o, EventArgs.Empty);
        }

        /// <summary>Runs the message loop until done holds, for ten seconds at most.</summary>
        public static bool Until(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>
        /// Runs code while each modal dialog it shows is answered: by answer where given (called
        /// again on each tick while the dialog stays), else closed. Returns the dialogs' captions
        /// and message texts.
        /// </summary>
        public static List<string> Answering(Action code, Action<Form> answer = null)
        {
            List<string> seen = new List<string>();
            HashSet<Form> known = new HashSet<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    if (known.Add(f))
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        seen.Add(f.Text + ": " + (text != null ? text.GetValue(f) : ""));
                    }
                    if (answer != null)
                        answer(f);
                    else
                        f.Close();
                }
            };
            timer.Start();
            try
            {
                code();
            }
            finally
            {
                timer.Dispose();
            }
            return seen;
        }
    }
}
