using System;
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
            // Expects two arguments, the culture name for the interface first, then the path of
            // the XML file list.
            string lngstring = args[0];
            string filelist = args[1];
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new PhotoUploader(filelist,lngstring));
        }
    }
}
