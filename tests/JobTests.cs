using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using weltanex;

namespace SolveVel_SpeedUp.Tests
{
    /// <summary>
    /// The jobs through the main window, on folders and registry keys made here
    /// </summary>
    public class JobTests
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "solvevel-test-" + Guid.NewGuid().ToString("N"));

        static JobTests()
        {
            Environment.SetEnvironmentVariable("WINDIR", Path.Combine(Root, "Windows"));
            Environment.SetEnvironmentVariable("HOME", Root);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "share"));
            Directory.CreateDirectory(Path.Combine(Root, "Windows"));
        }

        private static MainForm OpenWindow()
        {
            MainForm form = new MainForm();
            form.Show();
            return form;
        }

        private static T Get<T>(MainForm form, string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void WindowStartsAndWinDirComesFromWindir()
        {
            using (MainForm form = OpenWindow())
            {
                Assert.Equal(Path.Combine(Root, "Windows"), mirabex_apptools.WinDir);
                Assert.Equal("Registry", Get<Button>(form, "btnRegistry").Text);
            }
        }
    }
}
