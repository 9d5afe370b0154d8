using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using cyveto;
using obvirex;
using telmeZo;
using weltanex;

namespace SolveVel_SpeedUp
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }

    /// <summary>
    /// The main window: the three scans, Clean, Stop and the language box
    /// </summary>
    public class MainForm : Form
    {
        public static string str_RegistryDone = "{0} keys and values scanned, {1} invalid entries found.";
        public static string str_JunkDone = "{0} folders and {1} files scanned, {2} files found ({3} bytes).";
        public static string str_InternetDone = "Internet traces scanned.";
        public static string str_CleanDone = "{0} removed, {1} errors.";
        public static string str_TypedURLs = "Typed URLs";
        public static string str_IECache = "Internet Explorer cache";
        public static string str_IECookies = "Internet Explorer cookies";
        public static string str_IEHistory = "Internet Explorer history";
        public static string str_FirefoxCache = "Firefox cache";
        public static string str_FirefoxCookies = "Firefox cookies";
        public static string str_FirefoxHistory = "Firefox history";

        private Button btnRegistry = new Button();
        private Button btnJunk = new Button();
        private Button btnInternet = new Button();
        private Button btnClean = new Button();
        private Button btnStop = new Button();
        private ComboBox cbLanguage = new ComboBox();
        private ListView lvResults = new ListView();
        private Label lblStatus = new Label();
        private ProgressBar pbProgress = new ProgressBar();

        /// <summary>
        /// The module of the last scan: 0 none, 1 registry, 2 junk files, 3 internet
        /// </summary>
        private int int_Mode = 0;

        public MainForm()
        {
            Name = "MainForm";
            Text = "SolveVel SpeedUp";
            Width = 800;
            Height = 500;
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.Dock = DockStyle.Top;
            panel.Height = 34;
            Button[] buttons = { btnRegistry, btnJunk, btnInternet, btnClean, btnStop };
            string[] texts = { "Registry", "Junk files", "Internet", "Clean", "Stop" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Name = "btn" + texts[i].Replace(" ", "");
                buttons[i].Text = texts[i];
                buttons[i].AutoSize = true;
                panel.Controls.Add(buttons[i]);
            }

            cbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            panel.Controls.Add(cbLanguage);
            lvResults.Dock = DockStyle.Fill;
            lvResults.View = View.Details;
            lvResults.CheckBoxes = true;
            lvResults.Columns.Add("Name", 300);
            lvResults.Columns.Add("Path", 300);
            lvResults.Columns.Add("Group / Size", 150);
            lblStatus.Dock = DockStyle.Bottom;
            pbProgress.Dock = DockStyle.Bottom;
            Controls.Add(lvResults);
            Controls.Add(panel);
            Controls.Add(lblStatus);
            Controls.Add(pbProgress);
            mirabex_DC.StatusLabel = lblStatus;
            IC.StatusLabel = lblStatus;
            IC.theprogressbar = pbProgress;
            btnRegistry.Click += btnRegistry_Click;
            btnJunk.Click += btnJunk_Click;
            btnInternet.Click += btnInternet_Click;
            btnClean.Click += btnClean_Click;
            btnStop.Click += btnStop_Click;
            lvResults.ItemChecked += lvResults_ItemChecked;
            cbLanguage.SelectedIndexChanged += cbLanguage_SelectedIndexChanged;
            mirabex_nlang2.Init(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "lang"), Application.ProductVersion);
            if (mirabex_nlang2.int_IndexCount > 0)
            {
                cbLanguage.Items.AddRange(mirabex_nlang2.str_Translation_DisplayNames);
                cbLanguage.SelectedIndex = Array.IndexOf(mirabex_nlang2.str_Translation_FileNames, mirabex_nlang2.str_OSLanguage);
            }
        }

        private void AddRow(bool Checked, string str_Name, string str_Path, string str_Info)
        {
            ListViewItem item = new ListViewItem(new string[] { str_Name, str_Path, str_Info });
            item.Checked = Checked;
            lvResults.Items.Add(item);
        }

        private void btnRegistry_Click(object sender, EventArgs e)
        {
            int_Mode = 0;
            lvResults.Items.Clear();
            mirabex_rc.NewSearch();
            Func<int>[] searches = { mirabex_rc.Search_Shared, mirabex_rc.Search_EmptyHelpDir, mirabex_rc.Search_Help, mirabex_rc.Search_Fonts, mirabex_rc.Search_AppPaths, mirabex_rc.Search_Media, mirabex_rc.Search_ActiveX2, mirabex_rc.Search_COMOLE2, mirabex_rc.Search_LostMRU, mirabex_rc.Search_EmptyOpenWith, mirabex_rc.Search_UserAssist, mirabex_rc.Search_FileFormat2, mirabex_rc.Search_FileFormat3, mirabex_rc.Search_Icons };
            foreach (Func<int> search in searches)
            {
                Application.DoEvents();
                if (!mirabex_rc.STOP)
                {
                    search();
                }
            }

            foreach (RCEntry entry in mirabex_rc.Entries)
            {
                AddRow(entry.Checked, entry.DisplayName, entry.FullPath, ((RC_Groups)entry.GroupIndex).ToString());
            }

            int_Mode = 1;
            lblStatus.Text = String.Format(str_RegistryDone, mirabex_rc.Scanned, mirabex_rc.Found);
        }

        private string[] TempFolders()
        {
            return new string[] { mirabex_apptools.TempDir, mirabex_apptools.GlobalTempDir, Path.GetTempPath() };
        }

        private void btnJunk_Click(object sender, EventArgs e)
        {
            int_Mode = 0;
            lvResults.Items.Clear();
            mirabex_DC.NewSearch();
            if (mirabex_DC.Filter.Count == 0)
            {
                mirabex_DC.Add_Filter("tmp", DC_FilterTyp.FILTER_EXTENSION);
                mirabex_DC.Add_Filter("chk", DC_FilterTyp.FILTER_EXTENSION);
                mirabex_DC.Add_Filter("~*.*", DC_FilterTyp.FILTER_MASK);
                mirabex_DC.Add_Filter("thumbs.db", DC_FilterTyp.FILTER_FULLNAME);
            }

            foreach (string str_dir in TempFolders())
            {
                mirabex_DC.Add_AllFilesInDir(str_dir, "*", (int)DC_Groups.GROUP_TEMPFOLDER, false);
            }

            mirabex_DC.Add_AllFilesInDir(Path.Combine(mirabex_apptools.WinDir, "Minidump"), "*.dmp", (int)DC_Groups.GROUP_MINIDUMP, true);
            foreach (char letter in mirabex_DC.HDDS)
            {
                mirabex_DC.ScanDir(letter + ":\\", false);
            }

            foreach (DCEntry entry in mirabex_DC.Entries)
            {
                AddRow(entry.Checked, entry.Filename, entry.Folder, entry.size.ToString());
            }

            int_Mode = 2;
            lblStatus.Text = String.Format(str_JunkDone, mirabex_DC.Scanned_Folders, mirabex_DC.Scanned_Files, mirabex_DC.Entries.Count, mirabex_DC.GetCheckedEntriesBytes());
        }

        private void btnInternet_Click(object sender, EventArgs e)
        {
            int_Mode = 0;
            lvResults.Items.Clear();
            IC.STOP = false;
            AddRow(true, str_TypedURLs, IC.Scan_IE_TypedURLs().ToString(), "");
            string[] names = { str_IECache, str_IECookies, str_IEHistory, str_FirefoxCache, str_FirefoxCookies, str_FirefoxHistory };
            long[] sizes = new long[names.Length];
            int[] counts = { IC.Scan_IE_Cache(out sizes[0]), IC.Scan_IE_Cookies(out sizes[1]), IC.Scan_IE_History(out sizes[2]), IC.Scan_FIREFOX_Cache(out sizes[3]), IC.Scan_FIREFOX_Cookies(out sizes[4]), IC.Scan_FIREFOX_History(out sizes[5]) };
            for (int i = 0; i < names.Length; i++)
            {
                AddRow(true, names[i], counts[i].ToString(), sizes[i].ToString());
            }

            int_Mode = 3;
            lblStatus.Text = str_InternetDone;
        }

        private void btnClean_Click(object sender, EventArgs e)
        {
            int int_Deleted = 0;
            int int_Errors = 0;
            if (int_Mode == 1)
            {
                mirabex_rc.STOP = false;
                mirabex_rc.Deleted = mirabex_rc.DeleteErrors = 0;
                for (int i = 0; i < mirabex_rc.Entries.Count && !mirabex_rc.STOP; i++)
                {
                    RCEntry entry = mirabex_rc.Entries[i];
                    if (entry.Checked && !entry.Deleted)
                    {
                        try
                        {
                            RegistryKey root = mirabex_rc.RegistryRoots[(int)entry.Delete_Root];
                            if (entry.DeleteKey)
                            {
                                root.DeleteSubKeyTree(entry.Delete_Key);
                            }
                            else
                            {
                                using (RegistryKey key = root.OpenSubKey(entry.Delete_Key, true))
                                {
                                    key.DeleteValue(entry.Delete_Value);
                                }
                            }

                            entry.Deleted = true;
                            mirabex_rc.Deleted++;
                        }
                        catch (Exception)
                        {
                            mirabex_rc.DeleteErrors++;
                        }

                        mirabex_rc.Entries[i] = entry;
                    }
                }

                int_Deleted = mirabex_rc.Deleted;
                int_Errors = mirabex_rc.DeleteErrors;
            }
            else if (int_Mode == 2)
            {
                mirabex_DC.STOP = false;
                mirabex_DC.Deleted = mirabex_DC.DeleteErrors = 0;
                for (int i = 0; i < mirabex_DC.Entries.Count; i++)
                {
                    Application.DoEvents();
                    DCEntry entry = mirabex_DC.Entries[i];
                    if (!entry.Checked || mirabex_DC.STOP)
                    {
                        continue;
                    }

                    if (obbeZa.mirabex_ShellStuff.DeleteFile(Path.Combine(entry.Folder, entry.Filename), mirabex_DC.b_UseRecyleBin))
                    {
                        mirabex_DC.Deleted++;
                        lvResults.Items[i].Checked = false;
                    }
                    else
                    {
                        mirabex_DC.DeleteErrors++;
                    }
                }

                foreach (string str_dir in TempFolders())
                {
                    mirabex_DC.Delete_All_EmptySubDirs(str_dir);
                }

                int_Deleted = mirabex_DC.Deleted;
                int_Errors = mirabex_DC.DeleteErrors;
            }
            else if (int_Mode == 3)
            {
                IC.STOP = false;
                IC.Deleted = 0;
                IC.DeleteErrors = 0;
                if (lvResults.Items[0].Checked)
                {
                    IC.Delete_IE_TypedURLs();
                }

                List<string>[] lists = { IC.Filelist_IE_Cache, IC.Filelist_IE_Cookies, IC.Filelist_IE_History, IC.Filelist_FIREFOX_Cache, IC.Filelist_FIREFOX_Cookies, IC.Filelist_FIREFOX_History };
                for (int i = 0; i < lists.Length; i++)
                {
                    if (lvResults.Items[i + 1].Checked)
                    {
                        IC.Delete_Filelist(lists[i]);
                    }
                }

                int_Deleted = IC.Deleted;
                int_Errors = IC.DeleteErrors;
            }

            lblStatus.Text = String.Format(str_CleanDone, int_Deleted, int_Errors);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            mirabex_rc.STOP = true;
            mirabex_DC.STOP = true;
            IC.STOP = true;
        }

        private void lvResults_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int i = e.Item.Index;
            if (int_Mode == 1)
            {
                RCEntry entry = mirabex_rc.Entries[i];
                entry.Checked = e.Item.Checked;
                mirabex_rc.Entries[i] = entry;
            }
            else if (int_Mode == 2)
            {
                DCEntry entry = mirabex_DC.Entries[i];
                entry.Checked = e.Item.Checked;
                mirabex_DC.Entries[i] = entry;
            }
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mirabex_nlang2.LoadTranslation(mirabex_nlang2.str_Translation_FileNames[cbLanguage.SelectedIndex]))
            {
                mirabex_nlang2.LoadControls(this, Name);
                mirabex_nlang2.LoadHardcoded(typeof(MainForm));
            }
        }
    }
}
