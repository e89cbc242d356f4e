/// <summary>
/// One block of up to 256 packed 32-bit words; Length holds the number of words in use.
/// </summary>
internal class DataBlock
{
    public int Length;
    public DataBlock Next;
    public long[] Words = new long[256];
}
