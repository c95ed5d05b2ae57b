/*
 * Defines a logging contract with three severity levels.
 */
namespace Bills.Core;

public interface IAppLog
{
    void Info(string message);
    void Warn(string message);
    /// <summary>
    /// The exception may be omitted to log an error by message alone.
    /// </summary>
    void Error(string message, Exception? ex = null);
}
