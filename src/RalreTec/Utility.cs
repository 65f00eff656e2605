namespace RalreTec
{
    /// <summary>
    /// Named by "using static RalreTec.Utility;" in three items; none of them calls a member, so it holds none.
    /// </summary>
    public static class Utility
    {
    }
}
