using System;

namespace CallaLio.Models
{
    public class ProgressEventArgs : EventArgs
    {
        /// <summary>The part downloaded, 0 to 1.</summary>
        public double ProgressP { get; set; }
    }
}
