// Stand-in for the XInputDotNetPure gamepad API, whose pads can't be read here: GetState returns
// what the host last set with SetState for that pad.
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons { public ButtonState A, B, X, Y, Start; }

    public struct GamePadDPad { public ButtonState Left, Right; }

    public struct GamePadThumbStick { public float X, Y; }

    public struct GamePadThumbSticks { public GamePadThumbStick Left; }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
    }

    public static class GamePad
    {
        private static GamePadState[] states = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex index) { return states[(int)index]; }

        public static void SetState(PlayerIndex index, GamePadState state) { states[(int)index] = state; }
    }
}
