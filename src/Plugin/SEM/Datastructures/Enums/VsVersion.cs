namespace Plugin.SEM.Datastructures.Enums
{
    /// <summary>
    /// The file generation of a project: Version1 and Version1Dot2 are the older one, Version2 the
    /// newer one.
    /// </summary>
    public enum VsVersion
    {
        Version1,
        Version1Dot2,
        Version2,
    }
}
