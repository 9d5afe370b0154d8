/*
 * Defines the group codes for RegClean as an int-backed enum, with GROUP_ALL set apart at 999
 * above the numbered groups. The file holds no logic.
 */
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using weltanex;


namespace obvirex
{
    /// <summary>
    /// The Groups for RegClean
    /// </summary>
    public enum RC_Groups
    {
        GROUP_ALL = 999,
        GROUP_SHARED = 1,
        GROUP_HELP = 2,
        GROUP_APPPATH = 3,
        GROUP_FONTS = 4,
        GROUP_FILEFORMAT = 5,
        GROUP_ACTIVEXCOM = 6,
        GROUP_EMPTYHELPDIR = 7,
        GROUP_LOSTMRU = 8,
        GROUP_EMPTYOPENWITH = 9,
        GROUP_EMPTYSTARTMENUORDER = 10,
        /// <summary>
        /// Codes jump from 10 to 20, 30 and 40, so they are not contiguous and cannot serve as a
        /// dense index.
        /// </summary>
        GROUP_MEDIA = 20,
        GROUP_ICONS = 21,
        GROUP_FILEFORMAT2 = 30,
        GROUP_FILEFORMAT3 = 31,
        GROUP_COMOLE2 = 32,
        GROUP_ACTIVEX2 = 33,
        GROUP_USERASSIST = 34,
        GROUP_MRUITEM = 40
    }
    
}
