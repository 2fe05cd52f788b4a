/// <summary>
/// Main returns zero at once and does no work; the validator's exported methods are called from
/// JavaScript instead.
/// </summary>
class Program
{
    static int Main(string[] args)
    {
        return 0;
    }
}
