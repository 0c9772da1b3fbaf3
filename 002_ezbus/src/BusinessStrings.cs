/// <summary>
/// Holds only static state: two flags, a binary reader, a byte buffer, a short count, a byte key,
/// and an int-keyed string cache presized for 181 entries.
/// </summary>
internal static class BusinessStrings
{
    private static bool _loaded;
    private static System.IO.BinaryReader _reader;
    private static byte[] _buffer;
    private static short _count;
    private static bool _initialized;
    private static byte[] _key;
    private static readonly System.Collections.Generic.Dictionary<int, string> _cache = new System.Collections.Generic.Dictionary<int, string>(181);
}
