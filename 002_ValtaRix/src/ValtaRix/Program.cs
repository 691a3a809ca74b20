/*
 * Starts the upload wizard with the file-list path from the first argument and a culture name from
 * the second, which defaults to cs-CZ. With no arguments it only shows an error box.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ValtaRix
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args.Count() < 1)
            {
                MessageBox.Show("This program can only be launched from inside Quaretix Photo Studio.", "Error",
                MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
            else
            {
                // Any arguments after the second are ignored.
                if (args.Count() < 2)
                {
                    Application.Run(new PhotoUploader(args[0], "cs-CZ"));
                }
                else
                {
                    Application.Run(new PhotoUploader(args[0], args[1]));
                }

            }
        }
    }


}
