using System.Windows.Forms;
using weltanex;

namespace cyveto
{
    /// <summary>
    /// The Groups for DelJunkClean
    /// </summary>
    public enum DC_Groups
    {
        GROUP_ALL = 999,
        GROUP_TEMPFOLDER = 1,
        GROUP_MINIDUMP = 2,
        GROUP_RECENT = 3,
        GROUP_INTERNETLOGS = 4,
        GROUP_CACHES = 5,
        GROUP_OTHER = 6,

        GROUP_TEST = 998

    }

    /// <summary>
    /// The Filter Types for DelJunkClean
    /// </summary>
    public enum DC_FilterTyp
    {
        FILTER_EXTENSION = 1,
        FILTER_MASK = 2,
        FILTER_FULLNAME = 3
    }
}
