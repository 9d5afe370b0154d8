using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using cyveto;
using obvirex;
using telmeZo;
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
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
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
            Process.Start(str_Exe, "60");
            Process.Start(str_Exe, "60");
            Thread.Sleep(500);
            Assert.Equal(2, mirabex_apptools.KillProcess("svkilltest", 5000));
            Assert.Equal(0, mirabex_apptools.KillProcess("svkilltest", 5000));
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
            string t = Path.GetFileName(Root), w = "SOFTWARE\\Microsoft\\Windows\\", u = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\";
            string lm = "HKEY_LOCAL_MACHINE\\", cr = "HKEY_CLASSES_ROOT\\", cu = "HKEY_CURRENT_USER\\";
            // key, value name, data, group, the key listed (null: the value is listed); {0} is ok or gone, {1} a token, {2} the test folder
            string[][] rows =
            {
                new[] { lm + w + "CurrentVersion\\SharedDLLs", "{2}/{0}.dll", "1", "SHARED", null },
                new[] { lm + w + "Help", "{1}{0}.hlp", "{2}", "HELP", null },
                new[] { lm + w + "HTML Help", "{1}{0}.chm", "{2}/{0}", "EMPTYHELPDIR", null },
                new[] { lm + "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Fonts", "{0}{1}", "{0}.ttf", "FONTS", null },
                new[] { lm + w + "CurrentVersion\\App Paths\\{0}{1}", "", "{2}/{0}.dll", "APPPATH", w + "CurrentVersion\\App Paths\\gone{1}" },
                new[] { cu + "AppEvents\\Schemes\\Apps\\{1}\\{0}\\.Current", "", "{0}.wav", "MEDIA", null },
                new[] { cr + "TypeLib\\{0}{1}\\1.0\\0\\win32", "", "{2}/{0}.dll", "ACTIVEX2", "TypeLib\\gone{1}\\1.0" },
                new[] { cr + "CLSID\\{0}{1}\\LocalServer32", "", "{2}/{0}.dll /Automation", "COMOLE2", "CLSID\\gone{1}" },
                new[] { cu + u + "ComDlg32\\OpenSaveMRU\\{1}", "{0}", "{2}/{0}.dll", "LOSTMRU", null },
                new[] { cu + u + "ComDlg32\\OpenSaveMRU\\{1}", "MRUList", "ab", null, null },
                new[] { cr + ".w{0}{1}\\OpenWithList", "a", "x.exe", "EMPTYOPENWITH", ".wgone{1}\\OpenWithList" },
                new[] { cu + u + "UserAssist\\{1}\\Count", "UEME_RUNPATH:{2}/{0}.dll", "", "USERASSIST", null },
                new[] { cr + ".{0}{1}", "", "{0}type{1}", "FILEFORMAT2", ".gone{1}" },
                new[] { cr + "oktype{1}\\shell\\{0}\\command", "", "\"{2}/{0}.dll\" %1", "FILEFORMAT3", "oktype{1}\\shell\\gone" },
                new[] { cr + "{0}icon{1}\\DefaultIcon", "", "{2}/{0}.dll,1", "ICONS", "goneicon{1}\\DefaultIcon" }
            };
            Func<string, string, string> f = (text, v) => string.Format(text, v, t, Root);
            Func<string[], string, string> name = (row, v) => row[3] == "USERASSIST" ? ROT13(f(row[1], v)) : f(row[1], v);
            foreach (string str_File in new string[] { "ok.dll", t + "ok.hlp", Path.Combine("ok", t + "ok.chm"), Path.Combine(".solvevel", "Windows", "Fonts", "ok.ttf"), Path.Combine("Windows", "Media", "ok.wav") })
            {
                Make(Path.Combine(Root, str_File), 1);
            }

            Directory.CreateDirectory(Path.Combine(Root, "gone"));
            foreach (string[] row in rows)
            {
                Registry.SetValue(f(row[0], "ok"), name(row, "ok"), f(row[2], "ok"));
                Registry.SetValue(f(row[0], "gone"), name(row, "gone"), f(row[2], "gone"));
            }

            Registry.ClassesRoot.OpenSubKey(".wgone" + t + "\\OpenWithList", true).DeleteValue("a");
            string[] expected = rows.Where(row => row[3] != null).Select(row => ("GROUP_" + row[3] + " " + (row[4] != null ? f(row[4], "gone") + "|" : f(row[0], "gone").Substring(f(row[0], "gone").IndexOf('\\') + 1) + "|" + name(row, "gone"))).ToLower()).ToArray();
            using (MainForm form = OpenWindow())
            {
                Get<Button>(form, "btnRegistry").PerformClick();
                Assert.Equal(expected.OrderBy(e => e), FoundHere());
                foreach (ListViewItem item in Get<ListView>(form, "lvResults").Items)
                {
                    RCEntry entry = mirabex_rc.Entries[item.Index];
                    item.Checked = entry.GroupIndex != (int)RC_Groups.GROUP_SHARED && (entry.Key + entry.Value).Contains(t);
                }

                Get<Button>(form, "btnClean").PerformClick();
                Get<Button>(form, "btnClean").PerformClick();
                Assert.Equal(0, mirabex_rc.Deleted);
                Get<Button>(form, "btnRegistry").PerformClick();
                Assert.Equal(new string[] { expected[0] }, FoundHere());
                Assert.All(rows, row => Assert.NotNull(Registry.GetValue(f(row[0], "ok"), name(row, "ok"), null)));
            }
        }

        private static string Make(string str_File, int int_Bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(str_File));
            File.WriteAllText(str_File, new string('x', int_Bytes));
            return str_File;
        }

        [Fact]
        public void JunkFilesListsTempAndMinidumpFilesAndCleanMovesThemToTheTrash()
        {
            string str_Temp = mirabex_apptools.GlobalTempDir, str_Dumps = Path.Combine(mirabex_apptools.WinDir, "Minidump");
            string[] junk = { Make(Path.Combine(str_Temp, "a.log"), 3), Make(Path.Combine(str_Temp, "sub", "b.tmp"), 4), Make(Path.Combine(str_Dumps, "x.dmp"), 5) };
            Make(Path.Combine(str_Dumps, "y.txt"), 1);
            new FileInfo(Make(Path.Combine(str_Temp, "readonly.tmp"), 1)).IsReadOnly = true;
            using (MainForm form = OpenWindow())
            {
                Get<Button>(form, "btnJunk").PerformClick();
                foreach (ListViewItem item in Get<ListView>(form, "lvResults").Items)
                {
                    item.Checked = item.SubItems[1].Text.StartsWith(mirabex_apptools.WinDir);
                }

                Assert.Equal(junk.OrderBy(f => f), mirabex_DC.Entries.FindAll(e => e.Checked).Select(e => Path.Combine(e.Folder, e.Filename)).OrderBy(f => f));
                Assert.Equal(1, mirabex_DC.CountEntriesOfGroup((int)DC_Groups.GROUP_MINIDUMP));
                Assert.Equal(12, mirabex_DC.GetCheckedEntriesBytes());
                ListViewItem first = Get<ListView>(form, "lvResults").Items[0];
                form.BeginInvoke((Action)(() => first.Checked = !(first.Checked = !first.Checked)));
                Get<Button>(form, "btnClean").PerformClick();
                Assert.Equal(3, mirabex_DC.Deleted);
                Get<Button>(form, "btnClean").PerformClick();
                Assert.Equal(0, mirabex_DC.Deleted + mirabex_DC.DeleteErrors);
                Assert.False(junk.Any(File.Exists) || Directory.Exists(Path.Combine(str_Temp, "sub")));
                Assert.True(File.Exists(Path.Combine(Root, "share", "Trash", "files", "x.dmp")));
            }
        }

        [Fact]
        public void ScanDirAddsTheFilesOfEachFilterType()
        {
            string str_Dir = Path.Combine(Root, "scan");
            foreach (string name in new string[] { "a.TMP", "b.tmpx", "~x.doc", "x~.doc", "Thumbs.db", Path.Combine("sub", "c.tmp") })
            {
                Make(Path.Combine(str_Dir, name), 1);
            }

            new FileInfo(Make(Path.Combine(str_Dir, "ro.tmp"), 1)).IsReadOnly = true;
            mirabex_DC.NewSearch();
            mirabex_DC.Filter.Clear();
            mirabex_DC.Add_Filter("tmp", DC_FilterTyp.FILTER_EXTENSION);
            mirabex_DC.Add_Filter("~*.d?c", DC_FilterTyp.FILTER_MASK);
            mirabex_DC.Add_Filter("thumbs.db", DC_FilterTyp.FILTER_FULLNAME);
            mirabex_DC.ScanDir(str_Dir, false);
            Assert.Equal(new string[] { "Thumbs.db", "a.TMP", "c.tmp", "~x.doc" }, mirabex_DC.Entries.Select(e => e.Filename).OrderBy(f => f, StringComparer.Ordinal));
            Assert.Equal(7, mirabex_DC.Scanned_Files);
            Assert.Equal(2, mirabex_DC.Scanned_Folders);
            File.Delete(Path.Combine(str_Dir, "sub", "c.tmp"));
            Assert.Equal(1, mirabex_DC.Delete_All_EmptySubDirs(str_Dir));
        }

        [Fact]
        public void InternetCountsTheTracesAndCleanRemovesThemAfterTheBackup()
        {
            string str_Home = Path.Combine(Root, ".solvevel"), str_Profile = Path.Combine("Mozilla", "Firefox", "Profiles", "p1");
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Internet Explorer\\TypedURLs", "url1", "http://one.example/");
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Internet Explorer\\TypedURLs", "url2", "http://two.example/");
            string[] traces = { Make(Path.Combine(str_Home, "Temporary Internet Files", "a.htm"), 3), Make(Path.Combine(str_Home, "Temporary Internet Files", "sub", "b.gif"), 5), Make(Path.Combine(str_Home, "Cookies", "c.txt"), 1), Make(Path.Combine(str_Home, "History", "h.dat"), 1), Make(Path.Combine(str_Home, "AppData", "Local", str_Profile, "Cache", "x"), 4), Make(Path.Combine(str_Home, "AppData", "Roaming", str_Profile, "cookies.sqlite"), 6), Make(Path.Combine(str_Home, "AppData", "Roaming", str_Profile, "history.dat"), 7) };
            Make(Path.Combine(str_Home, "AppData", "Roaming", str_Profile, "prefs.js"), 1);
            using (MainForm form = OpenWindow())
            {
                Get<Button>(form, "btnInternet").PerformClick();
                ListView list = Get<ListView>(form, "lvResults");
                Assert.Equal("2 2/8 1/1 1/1 1/4 1/6 1/7", string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + (i.Index > 0 ? "/" + i.SubItems[2].Text : ""))));
                IC.b_UseRecyleBin = false;
                IC.str_BackupFile = Path.Combine(Root, "backup.reg");
                Get<Button>(form, "btnClean").PerformClick();
                Assert.Equal(9, IC.Deleted);
                Assert.False(traces.Any(File.Exists));
                Assert.True(File.Exists(Path.Combine(str_Home, "AppData", "Roaming", str_Profile, "prefs.js")));
                Assert.Contains("\"url2\"=\"http://two.example/\"", File.ReadAllText(IC.str_BackupFile));
                Assert.Equal(0, IC.Scan_IE_TypedURLs());
            }
        }

        [Fact]
        public void ChoosingGermanTranslatesTheWindowAndSavedTranslationsLoadBack()
        {
            using (MainForm form = OpenWindow())
            {
                int int_Missing = mirabex_nlang2.int_ItemsMissing;
                ComboBox languages = Get<ComboBox>(form, "cbLanguage");
                languages.SelectedIndex = languages.Items.IndexOf("Deutsch");
                Assert.Equal("Registrierung", Get<Button>(form, "btnRegistry").Text);
                Assert.Equal("{0} entfernt, {1} Fehler.", MainForm.str_CleanDone);
                Assert.True(mirabex_nlang2.int_ItemsMissing > int_Missing);
                Get<Button>(form, "btnStop").Text = "Halt";
                mirabex_nlang2.str_CurrentTranslation = "saved";
                mirabex_nlang2.SaveControls(form, form.Name);
                Assert.Equal(11, mirabex_nlang2.SaveHardcoded(typeof(MainForm)));
                mirabex_nlang2.SaveToTranslationFile();
                Assert.True(mirabex_nlang2.LoadTranslation("saved"));
                mirabex_nlang2.LoadControls(form, form.Name);
                Assert.Equal("Halt", Get<Button>(form, "btnStop").Text);
                Assert.Equal("{0} entfernt, {1} Fehler.", mirabex_nlang2.GetHardcoded(typeof(MainForm), "str_CleanDone"));
            }
        }
    }
}
