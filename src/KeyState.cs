/// <summary>
/// Holds the state MAA1 threads through one computation: the two key halves, six round values
/// derived from them, and per-block working registers.
/// </summary>
internal class KeyState
{
    public long KeyLeft;
    public long KeyRight;
    public long RoundA;
    public long RoundB;
    public long RoundC;
    public long RoundD;
    public long RoundE;
    public long RoundF;
    public long WorkA;
    public long WorkB;
    public long Scratch;
    public long Rotating;
    public long Tail;
    public int Index;
    public int Count;
}
