using System;
using System.Linq;
using System.Windows.Forms;

namespace ValleDor {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // With no arguments only the error is shown; the launching application passes the
            // path of the file list first and the culture name second.
            if (args.Count() < 1) {
                MessageBox.Show("This program can only be launched from inside Quaretix Photo Studio.", "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            } else if (args.Count() < 2) {
                // A lone path argument falls back to the Czech interface culture.
                Application.Run(new PhotoUploader(args[0], "cs-CZ"));
            } else {
                Application.Run(new PhotoUploader(args[0], args[1]));
            }
        }
    }
}
