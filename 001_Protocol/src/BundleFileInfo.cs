/// <summary>
/// Holds one bundle file's name, hash, CRC and byte size.
/// </summary>
public class BundleFileInfo
{
    public string name;
    public string hash;
    public uint crc;
    public long size;
}
