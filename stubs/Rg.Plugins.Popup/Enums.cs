// Stand-in for the Rg.Plugins.Popup package (not served here): the enums its popup pages and animations take.
using System;

namespace Rg.Plugins.Popup.Enums
{
    /// <summary>Where a popup comes in from or goes out to.</summary>
    public enum MoveAnimationOptions
    {
        None,
        Center,
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>Which sides of a popup get the system (status bar, notch) padding.</summary>
    [Flags]
    public enum PaddingSide
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }
}
