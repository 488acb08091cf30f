/*
 * Per-entry change status as flags; Same is 0, the empty set.
 */
using System;

namespace FolderExplorer.Model
{
    [Flags]
    public enum UpdateStatus
    {
        Same = 0,
        Updated = 1,
        Added = 2,
        Deleted = 4,
    }
}
