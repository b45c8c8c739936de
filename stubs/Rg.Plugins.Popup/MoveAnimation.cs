// Stand-in for Rg.Plugins.Popup's MoveAnimation: keeps where a popup comes in from and goes out
// to; nothing is drawn here, so nothing moves.
namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }

    public class MoveAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
    }
}
