/*
 * Records, for one keyed part, the order in which up to ten numbers were colorized.
 */
using System.Runtime.InteropServices;

public struct PartProgress
{
    private byte _colorizedCount;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
    private byte[] _progress;

    private string _key; 
    public int partIndex;

    public PartProgress(string key)
    {
        _colorizedCount = 0;
        _progress = new byte[10];
        _key = key;
        partIndex = 0;
    }

    public string Key => _key;
    public byte ColorizedCount => _colorizedCount;

    public void AddColorized(int colorizedNumber)
    {
        // Writes the number to the next slot and advances the count; an eleventh call runs past
        // the 10-byte array, and values above 255 wrap in the byte cast.
        _progress[_colorizedCount++] = (byte)colorizedNumber;
    }

    public int IndexByNumber(int number)
    {
        // Returns the number stored at a given order position, so position 0 gives the first
        // colorized number.
        return _progress[number];
    }
}
