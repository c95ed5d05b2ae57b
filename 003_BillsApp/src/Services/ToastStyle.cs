namespace Bills.App.Services;

/// <summary>Visual style of a toast message.</summary>
public enum ToastStyle
{
  Dark,
  Success,
  Warning,
  Error,
  Info,
}
