namespace Agilent.SA.ADemod
{
    /// <summary>
    /// The trace a remote command names.
    /// </summary>
    public enum WhichTrace
    {
        Trace1,
        Trace2,
        Trace3,
        Trace4,
        Trace5,
        Trace6,
        Trace7,
        Trace8,
    }

    /// <summary>
    /// The limit line a remote command names; the value is the limit number.
    /// </summary>
    public enum WhichLimit
    {
        One = 1,
        Two,
        Three,
        Four,
        Five,
        Six,
    }
}
