using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using obvirex;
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
        private static void Write(RegistryKey root, string str_Key, string name, string value)
        {
            using (RegistryKey key = root.CreateSubKey(str_Key))
            {
                key.SetValue(name, value);
            }
        }

        private static string ROT13(string text)
        {
            return new string(text.Select(c => c < 128 && char.IsLetter(c) ? (char)((c & 0x60) + 1 + ((c & 0x1f) + 12) % 26) : c).ToArray());
        }

        private static string[] FoundHere()
        {
            return mirabex_rc.Entries.Where(e => (e.Key + e.Value).Contains(Path.GetFileName(Root))).Select(e => ((RC_Groups)e.GroupIndex + " " + e.Key + "|" + e.Value).ToLower()).OrderBy(e => e).ToArray();
        }

        [Fact]
        public void RegistryListsTheInvalidEntriesAndCleanRemovesTheChecked()
        {
            string t = Path.GetFileName(Root);
            string ok = Path.Combine(Root, "ok.dll");
            string gone = Path.Combine(Root, "gone.dll");
            string win = "SOFTWARE\\Microsoft\\Windows\\", user = win.Replace("SOFTWARE", "Software") + "CurrentVersion\\Explorer\\";
            Directory.CreateDirectory(Path.Combine(Root, "empty"));
            Directory.CreateDirectory(Path.Combine(Root, ".solvevel", "Windows", "Fonts"));
            Directory.CreateDirectory(Path.Combine(Root, "Windows", "Media"));
            foreach (string str_File in new string[] { ok, Path.Combine(Root, "ok.hlp"), Path.Combine(Root, ".solvevel", "Windows", "Fonts", "ok.ttf"), Path.Combine(Root, "Windows", "Media", "ok.wav") })
            {
                File.WriteAllText(str_File, "x");
            }

            RegistryKey hklm = Registry.LocalMachine, hkcr = Registry.ClassesRoot, hkcu = Registry.CurrentUser;
            Write(hklm, win + "CurrentVersion\\SharedDLLs", ok, "1");
            Write(hklm, win + "CurrentVersion\\SharedDLLs", gone, "1");
            Write(hklm, win + "Help", "ok.hlp", Root);
            Write(hklm, win + "Help", t + ".hlp", Root);
            Write(hklm, win + "HTML Help", t + ".chm", Path.Combine(Root, "empty"));
            Write(hklm, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Fonts", "ok" + t, "ok.ttf");
            Write(hklm, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Fonts", "gone" + t, "gone.ttf");
            Write(hklm, win + "CurrentVersion\\App Paths\\ok" + t, "", ok);
            Write(hklm, win + "CurrentVersion\\App Paths\\gone" + t, "", gone);
            Write(hkcu, "AppEvents\\Schemes\\Apps\\" + t + "\\ok\\.Current", "", "ok.wav");
            Write(hkcu, "AppEvents\\Schemes\\Apps\\" + t + "\\gone\\.Current", "", "gone.wav");
            Write(hkcr, "TypeLib\\ok" + t + "\\1.0\\0\\win32", "", ok);
            Write(hkcr, "TypeLib\\gone" + t + "\\1.0\\0\\win32", "", gone);
            Write(hkcr, "CLSID\\ok" + t + "\\InprocServer32", "", ok);
            Write(hkcr, "CLSID\\gone" + t + "\\LocalServer32", "", gone + " /Automation");
            Write(hkcu, user + "ComDlg32\\OpenSaveMRU\\" + t, "a", ok);
            Write(hkcu, user + "ComDlg32\\OpenSaveMRU\\" + t, "b", gone);
            Write(hkcu, user + "ComDlg32\\OpenSaveMRU\\" + t, "MRUList", "ab");
            Write(hkcr, ".ok" + t + "\\OpenWithList", "a", "x.exe");
            hkcr.CreateSubKey(".gone" + t + "\\OpenWithList").Close();
            Write(hkcu, user + "UserAssist\\" + t + "\\Count", ROT13("UEME_RUNPATH:" + ok), "");
            Write(hkcu, user + "UserAssist\\" + t + "\\Count", ROT13("UEME_RUNPATH:" + gone), "");
            Write(hkcr, ".ok" + t, "", "type" + t);
            Write(hkcr, ".gone" + t, "", "none" + t);
            Write(hkcr, "type" + t + "\\shell\\open\\command", "", "\"" + ok + "\" %1");
            Write(hkcr, "type" + t + "\\shell\\edit\\command", "", gone + " %1");
            Write(hkcr, "type" + t + "\\DefaultIcon", "", ok + ",0");
            Write(hkcr, "icon" + t + "\\DefaultIcon", "", gone + ",1");
            string[] expected =
            {
                "GROUP_SHARED " + win + "CurrentVersion\\SharedDLLs|" + gone,
                "GROUP_HELP " + win + "Help|" + t + ".hlp",
                "GROUP_EMPTYHELPDIR " + win + "HTML Help|" + t + ".chm",
                "GROUP_FONTS SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Fonts|gone" + t,
                "GROUP_APPPATH " + win + "CurrentVersion\\App Paths\\gone" + t + "|",
                "GROUP_MEDIA AppEvents\\Schemes\\Apps\\" + t + "\\gone\\.Current|",
                "GROUP_ACTIVEX2 TypeLib\\gone" + t + "\\1.0|",
                "GROUP_COMOLE2 CLSID\\gone" + t + "|",
                "GROUP_LOSTMRU " + user + "ComDlg32\\OpenSaveMRU\\" + t + "|b",
                "GROUP_EMPTYOPENWITH .gone" + t + "\\OpenWithList|",
                "GROUP_USERASSIST " + user + "UserAssist\\" + t + "\\Count|" + ROT13("UEME_RUNPATH:" + gone),
                "GROUP_FILEFORMAT2 .gone" + t + "|",
                "GROUP_FILEFORMAT3 type" + t + "\\shell\\edit|",
                "GROUP_ICONS icon" + t + "\\DefaultIcon|"
            };
            using (MainForm form = OpenWindow())
            {
                Get<Button>(form, "btnRegistry").PerformClick();
                Assert.Equal(expected.Select(e => e.ToLower()).OrderBy(e => e), FoundHere());
                ListView list = Get<ListView>(form, "lvResults");
                list.Items[mirabex_rc.Entries.FindIndex(e => e.GroupIndex == (int)RC_Groups.GROUP_SHARED && e.Value == gone)].Checked = false;
                foreach (ListViewItem item in list.Items)
                {
                    item.Checked &= (mirabex_rc.Entries[item.Index].Key + mirabex_rc.Entries[item.Index].Value).Contains(t);
                }

                Get<Button>(form, "btnClean").PerformClick();
                Get<Button>(form, "btnRegistry").PerformClick();
                Assert.Equal(new string[] { expected[0].ToLower() }, FoundHere());
                Assert.NotNull(hklm.OpenSubKey(win + "CurrentVersion\\App Paths\\ok" + t));
                Assert.NotNull(hkcr.OpenSubKey("type" + t + "\\shell\\open"));
            }
        }
    }
}
