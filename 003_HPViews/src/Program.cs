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
            Application.Run(new FormLogout());
        }
    }
}
