namespace Shared.ServiceInterfaces
{
    /// <summary>
    /// Plays sounds on the device.
    /// </summary>
    public interface IAudio
    {
        void Play(string file);

        void KeyboardClick();
    }
}
