// Stand-in for the Rg.Plugins.Popup package (not served here): the animation settings a popup page carries
// (kept as data; with no frame clock off a phone the stand-in shows and hides popups at once).
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    /// <summary>What a popup page's Animation holds: how it comes in and goes out.</summary>
    public interface IPopupAnimation
    {
        uint DurationIn { get; }
        uint DurationOut { get; }
        bool HasBackgroundAnimation { get; }
    }
}

namespace Rg.Plugins.Popup.Animations.Base
{
    using Rg.Plugins.Popup.Contracts;

    /// <summary>Timings and easings shared by every popup animation.</summary>
    public abstract class BaseAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;
        public bool HasBackgroundAnimation { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Animations.Base;

    /// <summary>A popup that moves in from PositionIn and out to PositionOut.</summary>
    public class MoveAnimation : BaseAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Bottom;
        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Bottom;
    }

    /// <summary>A popup that moves in and out while scaling from ScaleIn and to ScaleOut.</summary>
    public class ScaleAnimation : MoveAnimation
    {
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;

        public ScaleAnimation()
        {
            PositionIn = MoveAnimationOptions.Center;
            PositionOut = MoveAnimationOptions.Center;
        }
    }
}
