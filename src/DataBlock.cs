/// <summary>
/// One block of up to 256 packed 32-bit words, plus a slot for the value stored after the last
/// one; Length holds the number of words in use.
/// </summary>
internal class DataBlock
{
    public int Length;
    public DataBlock Next;
    public long[] Words = new long[257];
}
