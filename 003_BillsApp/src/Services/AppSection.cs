namespace Bills.App.Services;

/// <summary>The five top-level sections of the app.</summary>
public enum AppSection
{
  Invoices,
  Items,
  Customers,
  Reports,
  Settings,
}
