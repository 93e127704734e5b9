// Stand-ins of the InControl types that the game names and its files lack, and of the DG.Tweening
// namespace, which the game only names in using lines. The host sets the touch stick.
namespace InControl
{
    public class TwoAxisInputControl
    {
        public float X, Y;
    }

    public class InputDevice
    {
        public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();
    }

    public static class InputManager
    {
        public static readonly InputDevice ActiveDevice = new InputDevice();
    }

    public abstract class BindingSource { }
    public class BindingListenOptions { }
}

namespace DG.Tweening
{
    static class Tweens { }
}
