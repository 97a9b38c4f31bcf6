// Stand-in for the MR.Gestures package: a RelativeLayout that reports rotation gestures.
using System;

namespace MR.Gestures
{
    public class RotateEventArgs : EventArgs
    {
        public RotateEventArgs()
        {
        }

        public RotateEventArgs(double angle, double deltaAngle, double totalAngle)
        {
            Angle = angle;
            DeltaAngle = deltaAngle;
            TotalAngle = totalAngle;
        }

        public double Angle { get; set; }
        public double DeltaAngle { get; set; }
        public double TotalAngle { get; set; }
    }

    /// <summary>
    /// Rotated fires only through SendRotated here; no touch gesture raises it.
    /// </summary>
    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        public event EventHandler<RotateEventArgs> Rotated;

        public void SendRotated(RotateEventArgs e)
        {
            Rotated?.Invoke(this, e);
        }
    }
}
