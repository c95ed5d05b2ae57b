namespace Bills.App.Services;

/// <summary>Concrete target form of an in-app navigation route.</summary>
public enum RouteKind
{
  OpenInvoice,
  OpenCustomer,
  OpenItem,
  NewInvoice,
  NewCustomer,
  NewItem,
  OpenCompanyEditor,
  OpenReport,
}
