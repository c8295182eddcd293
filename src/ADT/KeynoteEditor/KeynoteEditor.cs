/*
 * Starts the standalone keynote editor. It marks the process DPI-aware, initializes the shared
 * standalone runtime, registers this module and a program name with the native crash reporter,
 * applies the runtime's language as the UI culture, and runs the editor form on an STA thread
 * until the form closes.
 */
using System;
using System.Windows.Forms;
using Autodesk.Aec.Standalone;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;
using System.Runtime.InteropServices;

namespace Autodesk.ADT.KeynoteEditor
{
    public class KeynoteEditor
    {
        [DllImportAttribute("AecCER.dll", EntryPoint = "cerSetHostApplicationInformation")]
        private static extern void cerSetHostApplicationInformation(IntPtr hInstance, [MarshalAsAttribute(UnmanagedType.LPTStr)] string pszProgramName);

        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        [STAThread]
        static void Main()
        {
            // This runs before any window is created, so Windows does not bitmap-scale the forms
            // on high-DPI displays.
            SetProcessDPIAware();

            // This must run before setCurrentUiCulture, which reads the language from the runtime
            // loaded here.
            ApplicationInitializerInternal.Initialize(ApplicationInitializerInternal.Product.Aec);
            IntPtr hInstance = Marshal.GetHINSTANCE(typeof(KeynoteEditor).Module);
            cerSetHostApplicationInformation(hInstance, "Autodesk Keynote Editor");

            setCurrentUiCulture();
            Application.EnableVisualStyles();
            Application.Run(AecKeynoteEditorForm.CreateForm());
            //
            // Intentional crash so that we can check Watson server is receiving the crash information.
            //
            var forceCrash = System.Environment.GetEnvironmentVariable("AECENABLEFORCECRASH");
            if (forceCrash != null  && forceCrash.Equals("1"))
            {
                MessageBox.Show("As you wish, Keynote Editor is shutting down",
                                "Autodesk Internal",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop,
                                MessageBoxDefaultButton.Button1,
                                0,
                                true);
                var x = 1;
                var y = 0;
                // Dividing by an integer zero at run time throws DivideByZeroException, which
                // nothing here catches, so the process ends.
                var z = x / y;
            }
        }

        private static void setCurrentUiCulture()
        {
            // If Language() returns null or empty, the thread keeps its default UI culture; a name
            // the system does not recognize makes the CultureInfo constructor throw.
            if (!string.IsNullOrEmpty(ApplicationInitializerInternal.Language()))
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(ApplicationInitializerInternal.Language());
            }
        }
    }
   
}
