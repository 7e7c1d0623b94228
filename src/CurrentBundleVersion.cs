/// <summary>
/// Fixed version and build number strings, exposed as static read-only fields.
/// </summary>
public static class CurrentBundleVersion
{
    public static readonly string version = "1.0.0";
    public static readonly string buildNumber = "28";
}
