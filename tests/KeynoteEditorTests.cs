/*
 * Runs the keynote editor's entry point through reflection with one environment variable set, and
 * checks the effects: the UI culture it sets and a forced divide-by-zero. Another test checks
 * which products Initialize accepts. The last test checks that keynotes saved by the editor form
 * read back in order. RunMain's Idle handler closes open windows once the message loop goes idle.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.ADT.AecDtlDbUI.Keynotes.Forms;
using static Autodesk.Aec.Standalone.ApplicationInitializerInternal;
using Xunit;

namespace Autodesk.ADT.KeynoteEditor.Tests
{
    public class KeynoteEditorTests
    {
        // An Idle handler closes each window that Main opens.
        private static void RunMain(string variable, string value)
        {
            // The forms are copied to a list first, because closing a form takes it out of
            // OpenForms during the loop.
            EventHandler close = (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Close());
            Environment.SetEnvironmentVariable(variable, value);
            Application.Idle += close;
            try
            {
                typeof(KeynoteEditor).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            finally
            {
                // Undone even when Main throws, so no handler or variable carries over to the next
                // test.
                Application.Idle -= close;
                Environment.SetEnvironmentVariable(variable, null);
            }
        }

        [Fact]
        public void StartSetsTheLanguageThatIsSet()
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            RunMain("AEC_LANGUAGE", "fr-FR");
            Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
            // The culture is restored so the run with no variable shows that the culture is left
            // as it was.
            Thread.CurrentThread.CurrentUICulture = culture;
            RunMain("AEC_LANGUAGE", null);
            Assert.Equal(culture, Thread.CurrentThread.CurrentUICulture);
        }

        [Fact]
        public void ForcedCrashOnlyForOne()
        {
            // Reflection wraps what Main throws, so the DivideByZeroException is the inner
            // exception; with 0, Main must return normally.
            var crash = Assert.Throws<TargetInvocationException>(() => RunMain("AECENABLEFORCECRASH", "1"));
            Assert.IsType<DivideByZeroException>(crash.InnerException);
            RunMain("AECENABLEFORCECRASH", "0");
        }

        [Fact]
        public void InitializeAcceptsProductsWithinAec()
        {
            Assert.True(Initialize(Product.Aec));
            Assert.False(Initialize(Product.Aecb));
            Assert.Null(RootMachineKey());
        }

        [Fact]
        public void SavedKeynotesOpenAgain()
        {
            var path = Path.GetTempFileName();
            // One line with no tab reads as the group Walls with no keynotes.
            File.WriteAllText(path, "Walls");
            // The grids have a current row only once the window shows, as under Application.Run.
            var form = (AecKeynoteEditorForm)AecKeynoteEditorForm.CreateForm();
            form.Show();
            form.Read(path);
            // The keynotes grid was added to Controls first.
            var keynotes = (DataGridView)form.Controls[0];
            keynotes.Rows.Add("W1", "Brick");
            keynotes.Rows.Add("W2", "Stud");
            // Write saves the grid into the group's Tag before writing the lines Walls\tW1\tBrick
            // and Walls\tW2\tStud.
            form.Write(path);
            form.Read(path);
            Assert.Equal("W1BrickW2Stud", string.Concat(keynotes.Rows.Cast<DataGridViewRow>().SelectMany(row => row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))));
        }
    }
}
