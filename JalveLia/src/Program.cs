using System;
using System.Windows.Forms;

namespace JalveLia
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            FormHPviewOption form = new FormHPviewOption();
            // A form that closed itself in its constructor is disposed: nothing is left to run.
            if (!form.IsDisposed)
                Application.Run(form);
        }
    }
}
