using Bills.Core;

namespace Bills.App;

/// <summary>Reads a seed file into <see cref="SeedData"/>.</summary>
public static class SeedFile
{
    public static SeedData Load(string path) => SeedData.Parse(File.ReadAllText(path));
}
