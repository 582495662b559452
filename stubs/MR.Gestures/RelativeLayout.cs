// Stand-in for the MR.Gestures package (not served here): a RelativeLayout that raises Rotated for a
// two-finger rotation on it.
using System;

namespace MR.Gestures
{
    public class RotateEventArgs : EventArgs
    {
        public RotateEventArgs(double angle, double totalAngle)
        {
            Angle = angle;
            TotalAngle = totalAngle;
        }

        /// <summary>Degrees turned since the last event of this gesture.</summary>
        public double Angle { get; }

        /// <summary>Degrees turned since the gesture began.</summary>
        public double TotalAngle { get; }
    }

    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        public event EventHandler<RotateEventArgs> Rotated;

        /// <summary>For a host: a rotation gesture of totalAngle degrees that has just ended.</summary>
        public void SendRotated(double totalAngle)
        {
            Rotated?.Invoke(this, new RotateEventArgs(totalAngle, totalAngle));
        }
    }
}
