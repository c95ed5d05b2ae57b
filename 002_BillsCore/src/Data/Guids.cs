/*
 * Produces new GUIDs as uppercase hyphenated strings for entity keys.
 */
namespace Bills.Core.Data;

public static class Guids
{
    public static string New() => System.Guid.NewGuid().ToString("D").ToUpperInvariant();
}
