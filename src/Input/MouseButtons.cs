namespace ALDARO.Input
{
    /// <summary>
    /// Button numbers for InputState.IsNewMouseButtonPress.
    /// </summary>
    public static class MouseButtons
    {
        public const int LeftButton = 1;
        public const int RightButton = 2;
        public const int MiddleButton = 3;
    }
}
