using System;
using System.Windows.Forms;
using HPViews;

namespace HPViews
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // The form stays open for the whole session; it owns the client process and the
            // restart timer.
            FormLogout form = new FormLogout();
            // A form that closed itself in its constructor is disposed: nothing is left to run.
            if (!form.IsDisposed)
                Application.Run(form);
        }
    }
}
