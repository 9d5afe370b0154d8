using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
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
        private static bool WaitFor(string file)
        {
            for (int i = 0; i < 100 && !File.Exists(file); i++)
            {
                Thread.Sleep(100);
            }

            return File.Exists(file);
        }

        [Fact]
        public void RunEXEStartsAtOnceAndRunEXE_andWaitAfterTheEnd()
        {
            string str_Waited = Path.Combine(Root, "waited.txt");
            string str_Started = Path.Combine(Root, "started.txt");
            Assert.True(mirabex_apptools.RunEXE_andWait("/bin/sh", "-c \"sleep 1; echo x > " + str_Waited + "\"", TVisibility.Hidden));
            Assert.True(File.Exists(str_Waited));
            Assert.True(mirabex_apptools.RunEXE("/bin/sh", "-c \"sleep 1; echo x > " + str_Started + "\"", TVisibility.Normal));
            Assert.False(File.Exists(str_Started));
            Assert.True(WaitFor(str_Started));
            Assert.False(mirabex_apptools.RunEXE(Path.Combine(Root, "missing"), "", TVisibility.Normal));
            Assert.False(mirabex_apptools.RunEXE_andWait(Path.Combine(Root, "missing"), "", TVisibility.Normal));
        }

        [Fact]
        public void VistaRunAsAdminStartsThroughShellExecuteEx()
        {
            string str_File = Path.Combine(Root, "runas.txt");
            Assert.True(mirabex_apptools.VistaRunAsAdmin("touch", str_File, TVisibility.Normal));
            Assert.True(WaitFor(str_File));
            Assert.False(mirabex_apptools.VistaRunAsAdmin(Path.Combine(Root, "missing"), "", TVisibility.Normal));
            Assert.Equal(Environment.UserName == "root", mirabex_apptools.IsAdministrator);
        }

        [Fact]
        public void KillProcessEndsEveryProcessOfTheName()
        {
            string str_Exe = Path.Combine(Root, "svkilltest");
            File.Copy("/bin/sleep", str_Exe);
            Process.Start("chmod", "+x " + str_Exe).WaitForExit();
            Process.Start(str_Exe, "60");
            Process.Start(str_Exe, "60");
            Thread.Sleep(500);
            Assert.Equal(2, mirabex_apptools.KillProcess("svkilltest", 5000));
            Assert.Equal(0, mirabex_apptools.KillProcess("svkilltest", 5000));
        }
    }
}
