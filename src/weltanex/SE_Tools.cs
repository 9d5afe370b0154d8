/*
 * Declares shared enums for registry root keys, Windows versions, window visibility and shell
 * change-notify codes. It also declares a struct whose fields follow the Win32 SHELLEXECUTEINFO
 * layout in order.
 */
using System;
using System.Management;
using System.Windows.Forms;

namespace weltanex
{
    /// <summary>
    /// The Registry Root-Keys
    /// </summary>
    public enum RootKeys
    {
        HKEY_CLASSES_ROOT = 0,
        HKEY_CURRENT_CONFIG = 1,
        HKEY_CURRENT_USER = 2,
        HKEY_DYN_DATA = 3,
        HKEY_LOCAL_MACHINE = 4,
        HKEY_PERFORMANCE_DATA = 5,
        HKEY_USERS = 6
    }

    public enum TWindowsVersion
    {
        /// <summary>
        /// NoWindows is 0, so an unset TWindowsVersion reads as NoWindows.
        /// </summary>
        NoWindows = 0,
        Win95 = 1,
        Win98 = 2,
        WinME = 3,
        WinNT4 = 4,
        Win2000 = 5,
        WinXP = 6,
        Win2003 = 7,
        WinVista = 8
    }

    public enum TVisibility
    {
        /// <summary>
        /// A default-initialised TVisibility is Hidden, since Hidden is 0.
        /// </summary>
        Hidden = 0,
        Normal = 1,
        Minimized = 2,
        Maximized = 3
    }

    public struct TShellExecuteInfo
    {
        public int cbSize;
        public uint fMask;
        public IntPtr hwnd;
        public string lpVerb;
        public string lpFile;
        public string lpParameters;
        public string lpDirectory;
        public int nShow;
        public IntPtr hInstApp;
        public IntPtr lpIDList;
        public string lpClass;
        public IntPtr hkeyClass;
        public uint dwHotKey;
        public IntPtr hIcon;
        public IntPtr hProcess;
    }

    public enum HChangeNotifyEventID
    {
        /// <summary>
        /// Matches the shell's SHCNE_ASSOCCHANGED event, raised when file associations change.
        /// </summary>
        SHCNE_ASSOCCHANGED = 0x08000000
    }

    public enum HChangeNotifyFlags
    {
        SHCNF_IDLIST = 0
    }
}
