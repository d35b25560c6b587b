/*
 * Assigns each command name a fixed numeric code that fits in one byte.
 */
namespace MelviRex.Tools
{
    public enum Command
    {
        Read = 0x03,
        Monitor = 0x04,
        Write = 0x06,
        Information = 0x11,
        Graph = 0x64,
        Error = 0x80
    }
}
