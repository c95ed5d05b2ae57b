/*
 * Discards every message; share Instance wherever an IAppLog is needed but no output is wanted.
 */
namespace Bills.Core;

public sealed class NullLog : IAppLog
{
    public static readonly NullLog Instance = new();
    public void Info(string message) { }
    public void Warn(string message) { }
    public void Error(string message, Exception? ex = null) { }
}
