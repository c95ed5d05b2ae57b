namespace Bills.Core.Services;

// Failures are reported to the user as dialogs rather than exceptions. A
// service therefore returns a result with the message and lets the UI layer
// decide what to show.
public sealed class ServiceResult
{
    public string? Error { get; }
    public string? ErrorTitle { get; }
    public string? ErrorField { get; }
    public bool Ok => Error == null;

    private ServiceResult(string? error, string? title, string? field)
    {
        Error = error; ErrorTitle = title; ErrorField = field;
    }

    public static ServiceResult Success() => new(null, null, null);
    public static ServiceResult Fail(string error, string? title = null, string? field = null)
        => new(error, title, field);
}

public sealed class ServiceResult<T> where T : class
{
    public T? Value { get; }
    public string? Error { get; }
    public string? ErrorTitle { get; }
    public string? ErrorField { get; }
    public bool Ok => Error == null && Value != null;

    private ServiceResult(T? value, string? error, string? title, string? field)
    {
        Value = value; Error = error; ErrorTitle = title; ErrorField = field;
    }

    public static ServiceResult<T> Success(T value) => new(value, null, null, null);
    public static ServiceResult<T> Fail(string error, string? title = null, string? field = null)
        => new(null, error, title, field);
}
