using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using weltanex;

internal class ProtectionBootstrap
{
    static ProtectionBootstrap()
    {
        ProtectionRuntime.ExtractNativeLibrary();
        NativeProtection.LoadNativeLibrary();
    }
}

internal class NativeProtection
{
    private static bool reservedFlag1;
    [System.Runtime.InteropServices.DllImport("SolveVel SpeedUp_nat.dll", EntryPoint="a2754c5656d34a2aa658c6b91e5a4545", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal static extern bool LoadNativeAlternate([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string p0, int p1);
    [System.Runtime.InteropServices.DllImport("SolveVel SpeedUp_nat.dll", EntryPoint="4ae7b8a640bf42ab9714f3ec5134997f", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal static extern bool LoadNative([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string p0, int p1);
    [System.Runtime.InteropServices.DllImport("SolveVel SpeedUp_nat.dll", EntryPoint="fd73e983712d4aad8ae4e72c7925d079", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal static extern void UnloadNative([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string p0);
    internal static void SetState(bool value)
    {
    }
    internal static string InvertChars(string text)
    {
        string inverted = "";
        int index = new int();
        try
        {
            for (index = 0; index < text.Length; index++)
            {
                inverted = inverted + (char)(255 - (byte)text[index]);
            }

            string result = inverted;
            return result;
        }
        finally
        {
        }
    }

    internal static string DecodeString(string encoded)
    {
        byte[] bytes = Convert.FromBase64String(encoded);
        string decoded = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        return decoded;
    }

    private static bool reservedFlag2 = false;
    private static bool reservedFlag3 = false;
    private static bool initialized = false;
    internal static int GetStatus()
    {
        return 0;
    }

    internal static object GetContext()
    {
        return null;
    }

    internal static void Release()
    {
    }

    internal static void LoadNativeLibrary()
    {
        if (!initialized)
        {
            initialized = true;
            string location = typeof(NativeProtection).Assembly.Location.ToString();
            Int32 baseAddress = 0;
            System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();
            for (int moduleIndex = 0; moduleIndex < process.Modules.Count; moduleIndex++)
            {
                try
                {
                    if (process.Modules[moduleIndex].FileName.ToString() == location.ToString())
                    {
                        baseAddress = process.Modules[moduleIndex].BaseAddress.ToInt32();
                        try
                        {
                            bool loaded = NativeProtection.LoadNative(location, baseAddress);
                        }
                        catch (DllNotFoundException)
                        {
                            try
                            {
                                bool loadedAlternate = NativeProtection.LoadNativeAlternate(location, baseAddress);
                            }
                            catch (DllNotFoundException)
                            {
                                try
                                {
                                    MessageBox.Show("Can't find native library!  Please install the  native library to your local directory or to your system(32) directory.", "'SolveVel SpeedUp_nat.dll' not found!");
                                    Application.Exit();
                                    Application.DoEvents();
                                }
                                catch
                                {
                                }
                            }
                        }

                        break;
                    }
                }
                catch (DllNotFoundException)
                {
                }
            }
        }
    }
}

internal class ProtectionRuntime
{
    internal static TWindowsVersion DefaultWindowsVersion;
    internal static Microsoft.Win32.RegistryValueKind DefaultRegistryValueKind;
    internal static cyveto.DC_Filter DefaultFilter;
    internal static DialogResult DefaultDialogResult;
    internal static IntPtr DefaultHandle;
    internal static System.Diagnostics.ProcessWindowStyle DefaultWindowStyle;
    internal static Keys DefaultKeys;
    private static string NativeLibraryName = "SolveVel SpeedUp_nat.dll";
    private static bool extracted = false;
    public ProtectionRuntime()
    {
    }

    internal static byte[] ReadFileBytes(string path)
    {
        byte[] content = new byte[0];
        if (File.Exists(path))
        {
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            stream.Close();
            content = buffer;
        }

        byte[] result = content;
        return result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void ExtractNativeLibrary()
    {
        if (!extracted)
        {
            extracted = true;
            try
            {
                Stream resource = Assembly.GetAssembly(typeof(ProtectionRuntime)).GetManifestResourceStream("NRXTR00003XHF");
                resource.Position = 0;
                Byte[] library = new Byte[resource.Length];
                resource.Read(library, 0, (int)resource.Length);
                System.Security.Cryptography.HashAlgorithm hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();
                string libraryHash = Convert.ToBase64String(hasher.ComputeHash(library, 0, library.Length));
                try
                {
                    Byte[] systemCopy = ProtectionRuntime.ReadFileBytes(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\" + NativeLibraryName);
                    if (libraryHash != Convert.ToBase64String(hasher.ComputeHash(systemCopy, 0, systemCopy.Length)))
                    {
                        FileStream systemStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\" + NativeLibraryName, FileMode.Create, FileAccess.Write);
                        BinaryWriter systemWriter = new BinaryWriter(systemStream);
                        systemWriter.Write(library);
                        systemWriter.Close();
                    }
                }
                catch
                {
                }

                try
                {
                    Byte[] localCopy = ProtectionRuntime.ReadFileBytes(Path.GetDirectoryName(typeof(ProtectionRuntime).Assembly.Location) + "\\" + NativeLibraryName);
                    if (libraryHash != Convert.ToBase64String(hasher.ComputeHash(localCopy, 0, localCopy.Length)))
                    {
                        FileStream localStream = new FileStream(Path.GetDirectoryName(typeof(ProtectionRuntime).Assembly.Location) + "\\" + NativeLibraryName, FileMode.Create, FileAccess.Write);
                        BinaryWriter localWriter = new BinaryWriter(localStream);
                        localWriter.Write(library);
                        localWriter.Close();
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
    }
}

namespace cyveto
{
    public static class mirabex_DC
    {
        public static bool STOP = false;
        public static int Scanned_Files = 0;
        public static int Scanned_Folders = 0;
        public static int Deleted = 0;
        public static int DeleteErrors = 0;
        public static string HDDS = "";
        public static bool b_IgnoreWriteProtected = true;
        public static bool b_UseRecyleBin = true;
        public static Label StatusLabel = null;
        public static List<DCEntry> Entries = new List<DCEntry>();
        public static List<DC_Filter> Filter = new List<DC_Filter>();
        public static string FILTERS = "";
        static mirabex_DC()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
            Upped_TEMPVariable = Environment.GetEnvironmentVariable(NativeProtection.DecodeString("VABFAE0AUAA="));
            System.Text.StringBuilder longPath = new System.Text.StringBuilder(1024);
            obbeZa.mirabex_ShellStuff.GetLongPathName(Upped_TEMPVariable, longPath, longPath.Capacity);
            Upped_TEMPVariable = longPath.ToString().ToUpper();
            HDDS = "";
            for (int i = 65; i < 91; i++)
            {
                char letter = Convert.ToChar(i);
                try
                {
                    DriveInfo info = new DriveInfo(letter.ToString());
                    if (info.DriveType == DriveType.Fixed)
                    {
                        HDDS += letter.ToString();
                    }
                }
                catch (ArgumentException)
                {
                }
            }

            HDDS = HDDS.ToUpper();
        }

        private static string Upped_TmpDirCurrentUser = weltanex.mirabex_apptools.TempDir.ToUpper();
        private static string Upped_TmpDirAllUsers = weltanex.mirabex_apptools.GlobalTempDir.ToUpper();
        private static string Upped_WinDir = weltanex.mirabex_apptools.WinDir.ToUpper();
        private static string Upped_SysDir = weltanex.mirabex_apptools.SysDir.ToUpper();
        private static string Upped_TEMPVariable;
        public static void NewSearch()
        {
            Entries.Clear();
            Scanned_Files = Scanned_Folders = Deleted = DeleteErrors = 0;
            STOP = false;
        }

        public static int GetCheckedEntries()
        {
            return Entries.FindAll(entry => entry.Checked).Count;
        }

        public static long GetCheckedEntriesBytes()
        {
            long result = 0;
            Entries.FindAll(entry => entry.Checked).ForEach(entry => result += entry.size);
            return result;
        }

        public static int CountEntriesOfGroup(int GroupIndex)
        {
            int result = Entries.FindAll(entry => GroupIndex == (int)DC_Groups.GROUP_ALL || entry.GroupIndex == GroupIndex).Count;
            return result;
        }

        public static void Add_OneFile(System.IO.FileInfo file, int group, bool IgnoreAusnahmen)
        {
            string str_Folder = file.DirectoryName.ToUpper();
            Predicate<string> within = upped => upped.Length > 0 && str_Folder.StartsWith(upped);
            bool b_Ausnahme = !IgnoreAusnahmen && (within(Upped_WinDir) || within(Upped_SysDir)) && !within(Upped_TmpDirCurrentUser) && !within(Upped_TmpDirAllUsers) && !within(Upped_TEMPVariable);
            if (b_Ausnahme || (file.IsReadOnly && b_IgnoreWriteProtected) || Entries.Exists(entry => entry.Folder == file.DirectoryName && entry.Filename == file.Name))
            {
                return;
            }

            DCEntry item = new DCEntry();
            item.Checked = true;
            item.index = Entries.Count;
            item.Filename = file.Name;
            item.Folder = file.DirectoryName;
            item.GroupIndex = group;
            item.size = file.Length;
            Entries.Add(item);
        }

        public static void Add_AllFilesInDir(string Dir, string Filter, int group, bool IgnoreAusnahmen)
        {
            try
            {
                foreach (FileInfo file in new DirectoryInfo(Dir).GetFiles(Filter))
                {
                    Add_OneFile(file, group, IgnoreAusnahmen);
                }

                foreach (string str_Dir in Directory.GetDirectories(Dir))
                {
                    Add_AllFilesInDir(str_Dir, Filter, group, IgnoreAusnahmen);
                }
            }
            catch (Exception)
            {
            }
        }

        public static int Delete_All_EmptySubDirs(string Dir)
        {
            int result = 0;
            try
            {
                foreach (string str_Dir in Directory.GetDirectories(Dir))
                {
                    result += Delete_All_EmptySubDirs(str_Dir);
                    if (Directory.GetFileSystemEntries(str_Dir).Length == 0)
                    {
                        Directory.Delete(str_Dir);
                        result++;
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static void ScanDir(string Dir, bool IgnoreAusnahmen)
        {
            if (STOP)
            {
                return;
            }

            Scanned_Folders++;
            if (StatusLabel != null)
            {
                StatusLabel.Text = Dir + " (" + Scanned_Folders + " / " + Scanned_Files + ")";
                Application.DoEvents();
            }

            try
            {
                foreach (FileInfo file in new DirectoryInfo(Dir).GetFiles())
                {
                    Scanned_Files++;
                    if (Filter.Exists(filter => filter.typ == (int)DC_FilterTyp.FILTER_EXTENSION ? String.Equals(file.Extension.TrimStart('.'), filter.Filter, StringComparison.OrdinalIgnoreCase) : (filter.typ == (int)DC_FilterTyp.FILTER_MASK ? Regex.IsMatch(file.Name, "^" + Regex.Escape(filter.Filter).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase) : String.Equals(file.Name, filter.Filter, StringComparison.OrdinalIgnoreCase))))
                    {
                        Add_OneFile(file, (int)DC_Groups.GROUP_OTHER, IgnoreAusnahmen);
                    }
                }

                foreach (string str_Dir in Directory.GetDirectories(Dir))
                {
                    ScanDir(str_Dir, IgnoreAusnahmen);
                }
            }
            catch (Exception)
            {
            }
        }

        public static DC_Filter Add_Filter(string Filter, DC_FilterTyp Typ)
        {
            DC_Filter result = new DC_Filter();
            result.typ = (int)Typ;
            result.Filter = Filter;
            mirabex_DC.Filter.Add(result);
            return result;
        }
    }

    public struct DCEntry
    {
        public bool Checked;
        public int index;
        public string Filename;
        public string Folder;
        public int GroupIndex;
        public long size;
        static DCEntry()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
        }
    }

    public struct DC_Filter
    {
        public int typ;
        public string Filter;
        static DC_Filter()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
        }
    }
}

namespace telmeZo
{
    public static class IC
    {
        private static string VistaSID = "";
        public static string str_BackupFile = "";
        public static bool STOP = false;
        public static int Deleted = 0;
        public static int DeleteErrors = 0;
        public static int IE_RegEntriesFound = 0;
        public static bool b_UseRecyleBin = true;
        public static Label StatusLabel = null;
        public static System.Windows.Forms.ProgressBar theprogressbar = null;
        public static List<string> Filelist_IE_Cache = new List<string>();
        public static List<string> Filelist_IE_Cookies = new List<string>();
        public static List<string> Filelist_IE_History = new List<string>();
        public static List<string> Filelist_FIREFOX_Cache = new List<string>();
        public static List<string> Filelist_FIREFOX_Cookies = new List<string>();
        public static List<string> Filelist_FIREFOX_History = new List<string>();
        static IC()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
            str_BackupFile = weltanex.mirabex_apptools.AppPath + NativeProtection.DecodeString("XABiAGEAYwBrAHUAcAAuAHIAZQBnAA==");
            string user;
            string domain = "";
            if (weltanex.mirabex_apptools.WindowsVersion == TWindowsVersion.WinVista)
            {
                VistaSID = weltanex.mirabex_apptools.GetParentSIDString(out user, out domain);
            }
        }

        /// <summary>
        /// Histories of URLS that the user types in his
        /// browser into the address bar
        /// </summary>
        public static int Scan_IE_TypedURLs()
        {
            int result = 0;
            try
            {
                using (RegistryKey key = (VistaSID.Length > 0 ? Registry.Users : Registry.CurrentUser).OpenSubKey((VistaSID.Length > 0 ? VistaSID + "\\" : "") + "Software\\Microsoft\\Internet Explorer\\TypedURLs"))
                {
                    result = key.ValueCount;
                }
            }
            catch (Exception)
            {
            }

            IE_RegEntriesFound = result;
            return result;
        }

        public static int Delete_IE_TypedURLs()
        {
            int result = 0;
            try
            {
                using (RegistryKey key = (VistaSID.Length > 0 ? Registry.Users : Registry.CurrentUser).OpenSubKey((VistaSID.Length > 0 ? VistaSID + "\\" : "") + "Software\\Microsoft\\Internet Explorer\\TypedURLs", true))
                {
                    StringBuilder backup = new StringBuilder("REGEDIT4\r\n\r\n[" + key.Name + "]\r\n");
                    foreach (string name in key.GetValueNames())
                    {
                        backup.Append("\"" + name + "\"=\"" + Convert.ToString(key.GetValue(name)).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"\r\n");
                    }

                    File.WriteAllText(str_BackupFile, backup.ToString());
                    foreach (string name in key.GetValueNames())
                    {
                        try
                        {
                            key.DeleteValue(name);
                            result++;
                        }
                        catch (Exception)
                        {
                            DeleteErrors++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            Deleted += result;
            return result;
        }

        /// <summary>
        /// The Firefox profiles in the user's application data
        /// </summary>
        private static string[] FirefoxProfiles()
        {
            string str_Dir = Path.Combine(obbeZa.mirabex_ShellStuff.ShellFolder(0x1a), "Mozilla", "Firefox", "Profiles");
            return Directory.Exists(str_Dir) ? Directory.GetDirectories(str_Dir) : new string[0];
        }

        public static int Scan_IE_Cache(out long bytes)
        {
            int result = 0;
            Filelist_IE_Cache.Clear();
            Add_to_FileList(obbeZa.mirabex_ShellStuff.ShellFolder(0x20), "*", Filelist_IE_Cache, 0, out bytes);
            result = Filelist_IE_Cache.Count;
            return result;
        }

        public static int Scan_IE_Cookies(out long bytes)
        {
            int result = 0;
            Filelist_IE_Cookies.Clear();
            Add_to_FileList(obbeZa.mirabex_ShellStuff.ShellFolder(0x21), "*", Filelist_IE_Cookies, 0, out bytes);
            result = Filelist_IE_Cookies.Count;
            return result;
        }

        public static int Scan_IE_History(out long bytes)
        {
            int result = 0;
            Filelist_IE_History.Clear();
            Add_to_FileList(obbeZa.mirabex_ShellStuff.ShellFolder(0x22), "*", Filelist_IE_History, 0, out bytes);
            result = Filelist_IE_History.Count;
            return result;
        }

        public static int Scan_FIREFOX_Cache(out long bytes)
        {
            int result = 0;
            bytes = 0;
            Filelist_FIREFOX_Cache.Clear();
            foreach (string str_Profile in FirefoxProfiles())
            {
                string str_Local = Path.Combine(obbeZa.mirabex_ShellStuff.ShellFolder(0x1c), "Mozilla", "Firefox", "Profiles", Path.GetFileName(str_Profile));
                Add_to_FileList(Path.Combine(Directory.Exists(str_Local) ? str_Local : str_Profile, "Cache"), "*", Filelist_FIREFOX_Cache, bytes, out bytes);
            }

            result = Filelist_FIREFOX_Cache.Count;
            return result;
        }

        public static int Scan_FIREFOX_Cookies(out long bytes)
        {
            int result = 0;
            bytes = 0;
            Filelist_FIREFOX_Cookies.Clear();
            foreach (string str_Profile in FirefoxProfiles())
            {
                Add_to_FileList(str_Profile, "cookies.txt", Filelist_FIREFOX_Cookies, bytes, out bytes);
                Add_to_FileList(str_Profile, "cookies.sqlite", Filelist_FIREFOX_Cookies, bytes, out bytes);
            }

            result = Filelist_FIREFOX_Cookies.Count;
            return result;
        }

        public static int Scan_FIREFOX_History(out long bytes)
        {
            int result = 0;
            bytes = 0;
            Filelist_FIREFOX_History.Clear();
            foreach (string str_Profile in FirefoxProfiles())
            {
                Add_to_FileList(str_Profile, "history.dat", Filelist_FIREFOX_History, bytes, out bytes);
            }

            result = Filelist_FIREFOX_History.Count;
            return result;
        }

        public static int Delete_Filelist(List<string> Liste)
        {
            int result = 0;
            if (theprogressbar != null)
            {
                theprogressbar.Maximum = Liste.Count;
                theprogressbar.Value = 0;
            }

            foreach (string str_File in Liste.ToArray())
            {
                if (STOP)
                {
                    break;
                }

                if (theprogressbar != null)
                {
                    theprogressbar.Value++;
                }

                if (StatusLabel != null)
                {
                    StatusLabel.Text = str_File;
                }

                Application.DoEvents();
                if (obbeZa.mirabex_ShellStuff.DeleteFile(str_File, b_UseRecyleBin))
                {
                    Liste.Remove(str_File);
                    result++;
                }
                else
                {
                    DeleteErrors++;
                }
            }

            Deleted += result;
            return result;
        }

        public static void Add_to_FileList(string str_dir, string str_filter, IList<string> Liste, long bytes_in, out long bytes_out)
        {
            bytes_out = bytes_in;
            if (Directory.Exists(str_dir))
            {
                foreach (string str_File in Directory.GetFiles(str_dir, str_filter, SearchOption.AllDirectories))
                {
                    Liste.Add(str_File);
                    bytes_out += new FileInfo(str_File).Length;
                }
            }
        }
    }
}

namespace obvirex
{
    public static class mirabex_rc
    {
        public static bool STOP = false;
        public static int Scanned = 0;
        public static int Found = 0;
        public static int Selected = 0;
        public static int Deleted = 0;
        public static int DeleteErrors = 0;
        public static string HDDS = "";
        public static bool FLAG_CHECK_ONLY_HDDS = true;
        public static List<RCEntry> Entries = new List<RCEntry>();
        public static string VistaSID = "";
        public static RegistryKey[] RegistryRoots = { Registry.ClassesRoot, Registry.CurrentConfig, Registry.CurrentUser, null, Registry.LocalMachine, Registry.PerformanceData, Registry.Users };
        [System.Runtime.InteropServices.DllImport("Shell32.DLL")]
        private static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);
        [System.Runtime.InteropServices.DllImport("Shell32.DLL")]
        public static extern int SHGetPathFromIDList(IntPtr pidl, System.Text.StringBuilder pszPath);
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern uint GetLongPathName(String shortname, System.Text.StringBuilder longnamebuff, uint buffersize);
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetShortPathName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string path, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] System.Text.StringBuilder shortPath, int shortPathLength);
        static mirabex_rc()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
            HDDS = "";
            for (int i = 65; i < 91; i++)
            {
                char letter = Convert.ToChar(i);
                try
                {
                    DriveInfo info = new DriveInfo(letter.ToString());
                    if (info.DriveType == DriveType.Fixed)
                    {
                        HDDS += letter.ToString();
                    }
                }
                catch (ArgumentException)
                {
                }
            }

            HDDS = HDDS.ToUpper();
            string user;
            string domain = "";
            if (weltanex.mirabex_apptools.WindowsVersion == TWindowsVersion.WinVista)
            {
                VistaSID = weltanex.mirabex_apptools.GetParentSIDString(out user, out domain);
            }
        }

        public static string ToLongPathName(string shortName)
        {
            StringBuilder sb = new StringBuilder(1024);
            return GetLongPathName(shortName, sb, (uint)sb.Capacity) > 0 ? sb.ToString() : "";
        }

        public static string ToShortPathName(string longName)
        {
            StringBuilder sb = new StringBuilder(1024);
            return GetShortPathName(longName, sb, sb.Capacity) > 0 ? sb.ToString() : "";
        }

        public static void NewSearch()
        {
            Entries.Clear();
            Scanned = Found = Selected = Deleted = DeleteErrors = 0;
            STOP = false;
        }

        public static int GetCheckedEntries()
        {
            Selected = Entries.FindAll(entry => entry.Checked).Count;
            return Selected;
        }

        public static int CountEntriesOfGroup(int GroupIndex)
        {
            int result = Entries.FindAll(entry => GroupIndex == (int)RC_Groups.GROUP_ALL || entry.GroupIndex == GroupIndex).Count;
            return result;
        }

        private static bool Add_Item(string FullPath, string DisplayName, bool Checked, int GroupIndex, weltanex.RootKeys root, string Key, string Value)
        {
            bool result = !Entries.Exists(entry => entry.RootKey == root && entry.Key == Key && entry.Value == Value);
            if (result)
            {
                RCEntry entry = new RCEntry();
                entry.index = Entries.Count;
                entry.DisplayName = DisplayName;
                entry.FullPath = FullPath;
                entry.Filename = Path.GetFileName(FullPath);
                entry.Folder = Path.GetDirectoryName(FullPath);
                entry.RootKey = entry.Delete_Root = root;
                entry.Key = entry.Delete_Key = Key;
                entry.Value = entry.Delete_Value = Value;
                entry.DeleteKey = Value == null;
                entry.DeleteValue = Value != null;
                entry.GroupIndex = GroupIndex;
                entry.Checked = Checked;
                Entries.Add(entry);
                Found++;
            }

            return result;
        }

        public static string RC_GetRealFilename(string fullpath)
        {
            string str = Environment.ExpandEnvironmentVariables(fullpath).Trim();
            str = Regex.Match(str, "^\"(?<f>[^\"]*)\"|^(?<f>.*?\\.\\w+)(?=[\\s,]|$)|^(?<f>[^,]*)").Groups["f"].Value;
            return str;
        }

        public static bool RC_CheckFile(string fullpath)
        {
            string str = RC_GetRealFilename(fullpath);
            bool flag = str.Length == 0 || File.Exists(str) || Directory.Exists(str);
            if (!flag && str.IndexOfAny(new char[] { '\\', '/' }) < 0)
            {
                flag = File.Exists(Path.Combine(mirabex_apptools.SysDir, str)) || File.Exists(Path.Combine(mirabex_apptools.WinDir, str));
            }
            else if (!flag && FLAG_CHECK_ONLY_HDDS && str.Length > 1 && str[1] == ':')
            {
                flag = HDDS.IndexOf(char.ToUpper(str[0])) < 0;
            }

            return flag;
        }

        /// <summary>
        /// The names of the subkeys of Key, none when it can't be opened
        /// </summary>
        private static string[] SubKeyNames(RootKeys root, string Key)
        {
            try
            {
                using (RegistryKey key = RegistryRoots[(int)root].OpenSubKey(Key))
                {
                    return key.GetSubKeyNames();
                }
            }
            catch (Exception)
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Adds each value of Key for which Missing(name, data) gives the missing file
        /// </summary>
        private static int Search_Values(RootKeys root, string Key, RC_Groups group, Func<string, string, string> Missing)
        {
            int cnt = 0;
            try
            {
                using (RegistryKey key = RegistryRoots[(int)root].OpenSubKey(Key))
                {
                    foreach (string name in key.GetValueNames())
                    {
                        Scanned++;
                        string str_File = Missing(name, Convert.ToString(key.GetValue(name)));
                        if (!STOP && str_File != null && Add_Item(str_File, str_File, true, (int)group, root, Key, name))
                        {
                            cnt++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return cnt;
        }

        /// <summary>
        /// Adds each subkey of Key where a default value of one of its SubPaths names a missing file
        /// </summary>
        private static int Search_SubKeys(RootKeys root, string Key, RC_Groups group, Func<RegistryKey, string[]> SubPaths)
        {
            int cnt = 0;
            foreach (string name in SubKeyNames(root, Key))
            {
                Scanned++;
                try
                {
                    using (RegistryKey sub = RegistryRoots[(int)root].OpenSubKey(Key + "\\" + name))
                    {
                        foreach (string str_Path in SubPaths(sub))
                        {
                            using (RegistryKey key = sub.OpenSubKey(str_Path))
                            {
                                string str_File = key == null ? "" : Convert.ToString(key.GetValue(""));
                                if (!STOP && !RC_CheckFile(str_File) && Add_Item(RC_GetRealFilename(str_File), Key + "\\" + name, true, (int)group, root, Key + "\\" + name, null))
                                {
                                    cnt++;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return cnt;
        }

        public static int Search_Shared()
        {
            int cnt = Search_Values(RootKeys.HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\SharedDLLs", RC_Groups.GROUP_SHARED, (name, data) => RC_CheckFile(name) ? null : name);
            return cnt;
        }

        public static int Search_Help()
        {
            int cnt = 0;
            foreach (string str_Key in new string[] { "SOFTWARE\\Microsoft\\Windows\\Help", "SOFTWARE\\Microsoft\\Windows\\HTML Help" })
            {
                cnt += Search_Values(RootKeys.HKEY_LOCAL_MACHINE, str_Key, RC_Groups.GROUP_HELP, (name, data) => RC_CheckFile(Path.Combine(data, name)) ? null : Path.Combine(data, name));
            }

            return cnt;
        }

        public static int Search_Fonts()
        {
            string str_Fonts = obbeZa.mirabex_ShellStuff.ShellFolder(0x14);
            int cnt = Search_Values(RootKeys.HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Fonts", RC_Groups.GROUP_FONTS, (name, data) => RC_CheckFile(Path.Combine(str_Fonts, data)) ? null : data);
            return cnt;
        }

        public static int Search_AppPaths()
        {
            int cnt = Search_SubKeys(RootKeys.HKEY_LOCAL_MACHINE, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths", RC_Groups.GROUP_APPPATH, sub => new string[] { "" });
            return cnt;
        }

        public static int Search_Media()
        {
            int cnt = 0;
            RootKeys root = VistaSID.Length > 0 ? RootKeys.HKEY_USERS : RootKeys.HKEY_CURRENT_USER;
            string str_Key = (VistaSID.Length > 0 ? VistaSID + "\\" : "") + "AppEvents\\Schemes\\Apps";
            foreach (string str_App in SubKeyNames(root, str_Key))
            {
                foreach (string str_Event in SubKeyNames(root, str_Key + "\\" + str_App))
                {
                    cnt += Search_Values(root, str_Key + "\\" + str_App + "\\" + str_Event + "\\.Current", RC_Groups.GROUP_MEDIA, (name, data) => name.Length > 0 || data.Length == 0 || RC_CheckFile(Path.Combine(mirabex_apptools.WinDir, "Media", RC_GetRealFilename(data))) ? null : data);
                }
            }

            return cnt;
        }

        public static int Search_ActiveX2()
        {
            int cnt = 0;
            foreach (string str_ID in SubKeyNames(RootKeys.HKEY_CLASSES_ROOT, "TypeLib"))
            {
                cnt += Search_SubKeys(RootKeys.HKEY_CLASSES_ROOT, "TypeLib\\" + str_ID, RC_Groups.GROUP_ACTIVEX2, sub => Array.ConvertAll(sub.GetSubKeyNames(), lcid => lcid + "\\win32"));
            }

            return cnt;
        }

        public static int Search_COMOLE2()
        {
            int cnt = Search_SubKeys(RootKeys.HKEY_CLASSES_ROOT, "CLSID", RC_Groups.GROUP_COMOLE2, sub => new string[] { "InprocServer32", "LocalServer32" });
            return cnt;
        }

        public static int Search_EmptyHelpDir()
        {
            int cnt = 0;
            foreach (string str_Key in new string[] { "SOFTWARE\\Microsoft\\Windows\\Help", "SOFTWARE\\Microsoft\\Windows\\HTML Help" })
            {
                cnt += Search_Values(RootKeys.HKEY_LOCAL_MACHINE, str_Key, RC_Groups.GROUP_EMPTYHELPDIR, (name, data) => Directory.Exists(data) && Directory.GetFileSystemEntries(data).Length == 0 ? data : null);
            }

            return cnt;
        }

        public static int Search_LostMRU()
        {
            int cnt = 0;
            RootKeys root = VistaSID.Length > 0 ? RootKeys.HKEY_USERS : RootKeys.HKEY_CURRENT_USER;
            string str_Key = (VistaSID.Length > 0 ? VistaSID + "\\" : "") + "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\OpenSaveMRU";
            foreach (string str_Ext in SubKeyNames(root, str_Key))
            {
                cnt += Search_Values(root, str_Key + "\\" + str_Ext, RC_Groups.GROUP_LOSTMRU, (name, data) => name == "MRUList" || RC_CheckFile(data) ? null : data);
            }

            return cnt;
        }

        public static int Search_EmptyOpenWith()
        {
            int cnt = 0;
            foreach (string name in SubKeyNames(RootKeys.HKEY_CLASSES_ROOT, ""))
            {
                Scanned++;
                using (RegistryKey key = name.StartsWith(".") && !STOP ? Registry.ClassesRoot.OpenSubKey(name + "\\OpenWithList") : null)
                {
                    if (key != null && key.ValueCount == 0 && key.SubKeyCount == 0 && Add_Item(name, name, true, (int)RC_Groups.GROUP_EMPTYOPENWITH, RootKeys.HKEY_CLASSES_ROOT, name + "\\OpenWithList", null))
                    {
                        cnt++;
                    }
                }
            }

            return cnt;
        }

        private static string ROT13(string Ding)
        {
            char[] chars = Ding.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char first = char.IsUpper(chars[i]) ? 'A' : 'a';
                if (chars[i] < 128 && char.IsLetter(chars[i]))
                {
                    chars[i] = (char)(first + (chars[i] - first + 13) % 26);
                }
            }

            return new string(chars);
        }

        public static int Search_UserAssist()
        {
            int cnt = 0;
            RootKeys root = VistaSID.Length > 0 ? RootKeys.HKEY_USERS : RootKeys.HKEY_CURRENT_USER;
            string str_Key = (VistaSID.Length > 0 ? VistaSID + "\\" : "") + "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\UserAssist";
            foreach (string str_ID in SubKeyNames(root, str_Key))
            {
                cnt += Search_Values(root, str_Key + "\\" + str_ID + "\\Count", RC_Groups.GROUP_USERASSIST, (name, data) =>
                {
                    string str = ROT13(name);
                    int int_pos = str.IndexOf(':');
                    return int_pos < 0 || RC_CheckFile(str.Substring(int_pos + 1)) ? null : str.Substring(int_pos + 1);
                });
            }

            return cnt;
        }

        public static int Search_FileFormat2()
        {
            int cnt = 0;
            foreach (string name in SubKeyNames(RootKeys.HKEY_CLASSES_ROOT, ""))
            {
                Scanned++;
                using (RegistryKey key = name.StartsWith(".") && !STOP ? Registry.ClassesRoot.OpenSubKey(name) : null)
                {
                    string str_Type = key == null ? "" : Convert.ToString(key.GetValue(""));
                    using (RegistryKey type = str_Type.Length > 0 ? Registry.ClassesRoot.OpenSubKey(str_Type) : null)
                    {
                        if (str_Type.Length > 0 && type == null && Add_Item(str_Type, name, true, (int)RC_Groups.GROUP_FILEFORMAT2, RootKeys.HKEY_CLASSES_ROOT, name, null))
                        {
                            cnt++;
                        }
                    }
                }
            }

            return cnt;
        }

        public static int Search_FileFormat3()
        {
            int cnt = 0;
            foreach (string name in SubKeyNames(RootKeys.HKEY_CLASSES_ROOT, ""))
            {
                cnt += Search_SubKeys(RootKeys.HKEY_CLASSES_ROOT, name + "\\shell", RC_Groups.GROUP_FILEFORMAT3, sub => new string[] { "command" });
            }

            return cnt;
        }

        private static int Search_Icons_Rek(weltanex.RootKeys root, string Key)
        {
            int cnt = 0;
            foreach (string name in SubKeyNames(root, Key))
            {
                string str_Key = Key.Length > 0 ? Key + "\\" + name : name;
                Scanned++;
                if (STOP)
                {
                    break;
                }
                else if (name.ToLower() != "defaulticon")
                {
                    cnt += Search_Icons_Rek(root, str_Key);
                    continue;
                }

                using (RegistryKey key = RegistryRoots[(int)root].OpenSubKey(str_Key))
                {
                    string str_File = Convert.ToString(key.GetValue(""));
                    if (!str_File.Contains("%1") && !RC_CheckFile(str_File) && Add_Item(RC_GetRealFilename(str_File), str_Key, true, (int)RC_Groups.GROUP_ICONS, root, str_Key, null))
                    {
                        cnt++;
                    }
                }
            }

            return cnt;
        }

        public static int Search_Icons()
        {
            int cnt = Search_Icons_Rek(RootKeys.HKEY_CLASSES_ROOT, "");
            return cnt;
        }
    }

    public struct RCEntry
    {
        public bool Checked;
        public int index;

        /// <summary>
        /// Bereits bearbeitet (= gelöscht)?
        /// </summary>
        public bool Deleted;
        public string DisplayName;
        public string FullPath;

        /// <summary>
        /// Nur Dateiname selbst
        /// </summary>
        public string Filename;

        /// <summary>
        /// Ordner, in dem die Datei liegt (ohne Dateinamen)
        /// </summary>
        public string Folder;
        public weltanex.RootKeys RootKey;
        public string Key;
        public string Value;
        public bool DeleteKey;
        public bool DeleteValue;
        public weltanex.RootKeys Delete_Root;
        public string Delete_Key;
        public string Delete_Value;
        public int GroupIndex;
        static RCEntry()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
        }
    }
}

namespace obbeZa
{
    public static class mirabex_ShellStuff
    {
        private const Int32 FO_DELETE = 3;
        private const Int32 FOF_ALLOWUNDO = 64;
        private const Int32 FOF_NOCONFIRMATION = 16;

        [System.Runtime.InteropServices.DllImport("Shell32.dll", EntryPoint="ExtractIconExW", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int ExtractIconEx(string sFile, int iIndex, out IntPtr piLargeVersion, out IntPtr piSmallVersion, int amountIcons);

        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetLongPathName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string path, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] System.Text.StringBuilder longPath, int longPathLength);

        [System.Runtime.InteropServices.DllImport("shell32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);

        [System.Runtime.InteropServices.DllImport("Shell32.DLL")]
        public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

        [System.Runtime.InteropServices.DllImport("Shell32.DLL")]
        public static extern int SHGetPathFromIDList(IntPtr pidl, System.Text.StringBuilder pszPath);

        static mirabex_ShellStuff()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
        }

        /// <summary>
        /// The folder of a CSIDL_ shell folder
        /// </summary>
        public static string ShellFolder(int CSIDL)
        {
            IntPtr pidl;
            StringBuilder sb = new StringBuilder(260);
            SHGetSpecialFolderLocation(IntPtr.Zero, CSIDL, out pidl);
            SHGetPathFromIDList(pidl, sb);
            Marshal.FreeCoTaskMem(pidl);
            return sb.ToString();
        }

        public static bool MoveToRecycleBin(string FullFileName)
        {
            SHFILEOPSTRUCT fileop = new SHFILEOPSTRUCT();
            fileop.wFunc = FO_DELETE;
            fileop.pFrom = FullFileName + "\0\0";
            fileop.fFlags = (short)(FOF_ALLOWUNDO | FOF_NOCONFIRMATION);
            return SHFileOperation(ref fileop) == 0;
        }

        /// <summary>
        /// Moves the file to the recycle bin (UseRecycleBin) or deletes it; false when that failed
        /// </summary>
        public static bool DeleteFile(string FullFileName, bool UseRecycleBin)
        {
            bool result = false;
            try
            {
                if (UseRecycleBin)
                {
                    result = MoveToRecycleBin(FullFileName);
                }
                else
                {
                    File.Delete(FullFileName);
                    result = true;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static System.Drawing.Icon GetIcon(string FilePath, bool Small)
        {
            SHFILEINFO info = new SHFILEINFO();
            Win32.SHGetFileInfo(FilePath, 0, ref info, (uint)Marshal.SizeOf(info), Win32.SHGFI_ICON | (Small ? Win32.SHGFI_SMALLICON : Win32.SHGFI_LARGEICON));
            return info.hIcon == IntPtr.Zero ? null : System.Drawing.Icon.FromHandle(info.hIcon);
        }

        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)]
            public string szDisplayName;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=80)]
            public string szTypeName;
            static SHFILEINFO()
            {
                ProtectionRuntime.ExtractNativeLibrary();
                NativeProtection.LoadNativeLibrary();
            }
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        public struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
            public int wFunc;
            public string pFrom;
            public string pTo;
            public short fFlags;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
            static SHFILEOPSTRUCT()
            {
                ProtectionRuntime.ExtractNativeLibrary();
                NativeProtection.LoadNativeLibrary();
            }
        }

        private class Win32
        {
            public const uint SHGFI_ICON = 256;
            public const uint SHGFI_LARGEICON = 0;
            public const uint SHGFI_SMALLICON = 1;
            [System.Runtime.InteropServices.DllImport("shell32.dll")]
            public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
            static Win32()
            {
                ProtectionRuntime.ExtractNativeLibrary();
                NativeProtection.LoadNativeLibrary();
            }
        }
    }
}

namespace weltanex
{
    public static class mirabex_apptools
    {
        private static string str_AppEXE;
        private static string str_AppPath;
        static mirabex_apptools()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
            str_ParentSID_SIDString = String.Empty;
            str_ParentSID_Domain = String.Empty;
            str_ParentSID_User = String.Empty;
            str_AppEXE = Application.ExecutablePath;
            System.IO.FileInfo info = new System.IO.FileInfo(Assembly.GetEntryAssembly().Location);
            str_AppPath = info.Directory.ToString();
            winver = GetWindowsMainVersion();
            str_SysDir = Environment.SystemDirectory;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(261);
            GetWindowsDirectory(sb, 261);
            str_WinDir = sb.ToString();
            str_GlobalTempDir = str_WinDir + NativeProtection.DecodeString("XABUAGUAbQBwAA==");
            str_TempDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (str_TempDir.Length > 0)
            {
                string s = "";
                int int_pos = str_TempDir.Length - 1;
                while (s != NativeProtection.DecodeString("XAA=") && int_pos >= 0)
                {
                    s = str_TempDir.Substring(int_pos, 1);
                    int_pos--;
                }

                str_TempDir = str_TempDir.Substring(0, int_pos + 1);
                if (Environment.OSVersion.Version.Major == 6)
                {
                    str_TempDir += NativeProtection.DecodeString("XABMAG8AYwBhAGwAXABUAGUAbQBwAA==");
                }
                else
                {
                    str_TempDir += NativeProtection.DecodeString("XABUAGUAbQBwAA==");
                }
            }

            uint_PID = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;
            str_CurrentSID = String.Empty;
            try
            {
                str_CurrentSID = System.Security.Principal.WindowsIdentity.GetCurrent().User.ToString();
            }
            catch (NotImplementedException)
            {
            }
        }

        private static TWindowsVersion winver;
        private static string str_SysDir;
        private static string str_WinDir;
        private static string str_TempDir;
        private static string str_GlobalTempDir;
        private static uint uint_PID;
        private static string str_CurrentSID;
        private static string str_ParentSID_Domain;
        private static string str_ParentSID_User;
        private static string str_ParentSID_SIDString;
        private static TWindowsVersion GetWindowsMainVersion()
        {
            TWindowsVersion result = TWindowsVersion.NoWindows;
            Version version = Environment.OSVersion.Version;
            if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
            {
                result = version.Minor == 0 ? TWindowsVersion.Win95 : (version.Minor == 10 ? TWindowsVersion.Win98 : TWindowsVersion.WinME);
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                if (version.Major < 5)
                {
                    result = TWindowsVersion.WinNT4;
                }
                else if (version.Major == 5)
                {
                    result = version.Minor == 0 ? TWindowsVersion.Win2000 : (version.Minor == 1 ? TWindowsVersion.WinXP : TWindowsVersion.Win2003);
                }
                else
                {
                    result = TWindowsVersion.WinVista;
                }
            }

            return result;
        }

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError=true)]
        private static extern uint GetWindowsDirectory(System.Text.StringBuilder lpBuffer, uint uSize);
        public static string AppEXE
        {
            get
            {
                return str_AppEXE;
            }
        }

        public static string AppPath
        {
            get
            {
                return str_AppPath;
            }
        }

        public static TWindowsVersion WindowsVersion
        {
            get
            {
                return winver;
            }
        }

        public static string SysDir
        {
            get
            {
                return str_SysDir;
            }
        }

        public static string WinDir
        {
            get
            {
                return str_WinDir;
            }
        }

        public static string TempDir
        {
            get
            {
                return str_TempDir;
            }
        }

        public static string GlobalTempDir
        {
            get
            {
                return str_GlobalTempDir;
            }
        }

        public static uint PID
        {
            get
            {
                return uint_PID;
            }
        }

        public static uint ParentPID
        {
            get
            {
                uint result = ParentPID_fromPID((int)uint_PID);
                return result;
            }
        }

        public static uint ParentPID_fromPID(int PID)
        {
            uint result = 0;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT ParentProcessId FROM Win32_Process WHERE ProcessId = " + PID))
                {
                    foreach (ManagementObject process in searcher.Get())
                    {
                        result = (uint)process["ParentProcessId"];
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static string CurrentUserSIDString
        {
            get
            {
                return str_CurrentSID;
            }
        }

        public static bool IsAdministrator
        {
            get
            {
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public static bool IsPowerUser
        {
            get
            {
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.PowerUser);
            }
        }

        public static string GetParentSIDString(out string User, out string Domain)
        {
            if (str_ParentSID_SIDString.Length == 0)
            {
                str_ParentSID_SIDString = GetProcessInfoByPID(ParentPID, out str_ParentSID_User, out str_ParentSID_Domain);
            }

            User = str_ParentSID_User;
            Domain = str_ParentSID_Domain;
            string result = str_ParentSID_SIDString;
            return result;
        }

        private static string GetProcessInfoByPID(uint PID, out string User, out string Domain)
        {
            Domain = "";
            User = "";
            string result = "";
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process WHERE ProcessId = " + PID))
                {
                    foreach (ManagementObject process in searcher.Get())
                    {
                        object[] owner = new object[2];
                        object[] sid = new object[1];
                        if (Convert.ToInt32(process.InvokeMethod("GetOwner", owner)) == 0)
                        {
                            User = (string)owner[0];
                            Domain = (string)owner[1];
                        }

                        if (Convert.ToInt32(process.InvokeMethod("GetOwnerSid", sid)) == 0)
                        {
                            result = (string)sid[0];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        [System.Runtime.InteropServices.DllImport("shell32.dll", SetLastError=true)]
        private static extern bool ShellExecuteEx(ref TShellExecuteInfo lpExecInfo);

        public static bool RunEXE(string str_ExeFileName, string str_arguments, TVisibility int_visibility)
        {
            bool result = false;
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(str_ExeFileName, str_arguments);
                info.WindowStyle = WindowStyles[(int)int_visibility];
                result = Process.Start(info) != null;
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static bool RunEXE_andWait(string str_ExeFileName, string str_arguments, TVisibility int_visibility)
        {
            bool result = false;
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(str_ExeFileName, str_arguments);
                info.WindowStyle = WindowStyles[(int)int_visibility];
                Process.Start(info).WaitForExit();
                result = true;
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// The ProcessWindowStyle of each TVisibility
        /// </summary>
        private static ProcessWindowStyle[] WindowStyles = { ProcessWindowStyle.Hidden, ProcessWindowStyle.Normal, ProcessWindowStyle.Minimized, ProcessWindowStyle.Maximized };

        public static bool VistaRunAsAdmin(string str_ExeFileName, string str_arguments, TVisibility uint_visibility)
        {
            TShellExecuteInfo info = new TShellExecuteInfo();
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "runas";
            info.lpFile = str_ExeFileName;
            info.lpParameters = str_arguments;
            info.nShow = (int)uint_visibility;
            bool result = ShellExecuteEx(ref info);
            return result;
        }

        public static int KillProcess(string str_ProcessName, int int_TimeOut)
        {
            int result = 0;
            foreach (Process process in Process.GetProcessesByName(str_ProcessName))
            {
                try
                {
                    process.Kill();
                    if (process.WaitForExit(int_TimeOut))
                    {
                        result++;
                    }
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        public static string ServiceGetDisplayName(string str_ServiceName)
        {
            string result = "";
            try
            {
                using (ServiceController service = new ServiceController(str_ServiceName))
                {
                    result = service.DisplayName;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static bool ServiceStart(string str_ServiceName, int int_WaitTime)
        {
            bool result = false;
            try
            {
                using (ServiceController service = new ServiceController(str_ServiceName))
                {
                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(int_WaitTime));
                    result = true;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static bool ServiceStop(string str_ServiceName, int int_WaitTime)
        {
            bool result = false;
            try
            {
                using (ServiceController service = new ServiceController(str_ServiceName))
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(int_WaitTime));
                    result = true;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static bool ServiceIsRunning(string str_ServiceName)
        {
            bool result = false;
            try
            {
                using (ServiceController service = new ServiceController(str_ServiceName))
                {
                    result = service.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        [System.Runtime.InteropServices.DllImport("shell32.dll")]
        private static extern void SHChangeNotify(HChangeNotifyEventID wEventId, HChangeNotifyFlags uFlags, IntPtr dwItem1, IntPtr dwItem2);

        public static void RefreshDesktop()
        {
            SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
        }
    }

    public static class mirabex_nlang2
    {
        public static string str_TranslationFolder = String.Empty;
        public static string str_Version = String.Empty;
        private static string str_nlang = String.Empty;
        private static string str_index = String.Empty;
        private static string str_TranslationIndexFile = String.Empty;
        public static string str_OSLanguage = String.Empty;
        public static string str_CurrentTranslation = String.Empty;
        public static string str_CurrentDisplayName = String.Empty;
        public static int int_IndexCount = 0;
        public static int int_nlangCount = 0;
        public static int int_ControlsDone = 0;
        public static int int_ItemsMissing = 0;
        public static TextBox DebugTextBox = null;
        public static string[] str_Translation_FileNames;
        public static string[] str_Translation_DisplayNames;
        static mirabex_nlang2()
        {
            ProtectionRuntime.ExtractNativeLibrary();
            NativeProtection.LoadNativeLibrary();
        }

        /// <summary>
        /// The text of Key in the translation, null where it lacks it
        /// </summary>
        private static string Lookup(string Key)
        {
            Match match = Regex.Match(str_nlang, "^" + Regex.Escape(Key) + "=(.*)$", RegexOptions.Multiline);
            return match.Success ? match.Groups[1].Value : null;
        }

        /// <summary>
        /// Sets Key to Text in the translation
        /// </summary>
        private static void Store(string Key, string Text)
        {
            str_nlang = Regex.Replace(str_nlang, "^" + Regex.Escape(Key) + "=.*\n", "", RegexOptions.Multiline) + Key + "=" + Text + "\n";
        }

        private static void SaveControl(Control obj, string str_FormName)
        {
            Store(str_FormName + "." + obj.Name, obj.Text);
        }

        public static void SaveControls(Control obj, string str_FormName)
        {
            SaveControl(obj, str_FormName);
            foreach (Control child in obj.Controls)
            {
                SaveControls(child, str_FormName);
            }
        }

        private static void LoadControl(Control obj, string str_FormName)
        {
            string str_Text = Lookup(str_FormName + "." + obj.Name);
            if (str_Text != null)
            {
                obj.Text = str_Text;
                int_ControlsDone++;
            }
            else
            {
                int_ItemsMissing++;
                if (DebugTextBox != null)
                {
                    DebugTextBox.AppendText(str_FormName + "." + obj.Name + Environment.NewLine);
                }
            }
        }

        public static void LoadControls(Control obj, string str_FormName)
        {
            LoadControl(obj, str_FormName);
            foreach (Control child in obj.Controls)
            {
                LoadControls(child, str_FormName);
            }
        }

        public static void Init(string TranslationFolder, string Version)
        {
            str_TranslationFolder = TranslationFolder;
            str_Version = Version;
            str_TranslationIndexFile = Path.Combine(TranslationFolder, "index.txt");
            str_OSLanguage = System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
            str_index = File.Exists(str_TranslationIndexFile) ? File.ReadAllText(str_TranslationIndexFile) : "";
            MatchCollection matches = Regex.Matches(str_index, "^([^=\r\n]+)=(.*?)\r?$", RegexOptions.Multiline);
            int_IndexCount = matches.Count;
            str_Translation_FileNames = new string[int_IndexCount];
            str_Translation_DisplayNames = new string[int_IndexCount];
            for (int i = 0; i < int_IndexCount; i++)
            {
                str_Translation_FileNames[i] = matches[i].Groups[1].Value;
                str_Translation_DisplayNames[i] = matches[i].Groups[2].Value;
            }
        }

        public static bool LoadTranslation(string TranslationName)
        {
            string str_File = Path.Combine(str_TranslationFolder, TranslationName + ".txt");
            if (!File.Exists(str_File))
            {
                return false;
            }

            str_nlang = File.ReadAllText(str_File).Replace("\r", "").TrimEnd('\n') + "\n";
            str_CurrentTranslation = TranslationName;
            int int_Index = Array.IndexOf(str_Translation_FileNames, TranslationName);
            str_CurrentDisplayName = int_Index < 0 ? TranslationName : str_Translation_DisplayNames[int_Index];
            int_nlangCount = Regex.Matches(str_nlang, "^[^=\n]+=", RegexOptions.Multiline).Count;
            return true;
        }

        public static void SaveToTranslationFile()
        {
            Store("Version", str_Version);
            File.WriteAllText(Path.Combine(str_TranslationFolder, str_CurrentTranslation + ".txt"), str_nlang);
        }

        public static int SaveHardcoded(System.Type Class)
        {
            int result = 0;
            foreach (FieldInfo field in Class.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.FieldType == typeof(string))
                {
                    Store(Class.Name + "." + field.Name, (string)field.GetValue(null));
                    result++;
                }
            }

            return result;
        }

        public static int LoadHardcoded(System.Type Class)
        {
            int result = 0;
            foreach (FieldInfo field in Class.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string str_Text = Lookup(Class.Name + "." + field.Name);
                if (field.FieldType == typeof(string) && str_Text != null)
                {
                    field.SetValue(null, str_Text);
                    result++;
                }
            }

            return result;
        }

        public static string GetHardcoded(System.Type Class, string Search)
        {
            return Lookup(Class.Name + "." + Search) ?? (string)Class.GetField(Search).GetValue(null);
        }
    }
}
