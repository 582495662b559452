/*
 * Event data with one flag, set by the constructor, telling whether a file was saved.
 */
using System;

namespace CallaLio.Models
{
    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved = false;

        public DownloadEventArgs(bool fileSaved)
        {
            FileSaved = fileSaved;
        }
    }
}
