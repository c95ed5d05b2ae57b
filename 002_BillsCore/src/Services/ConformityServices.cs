namespace Bills.Core.Services;

// Row sort options for the list screens.
public enum ItemSort { Name, PriceHighToLow, PriceLowToHigh, RecentlyUpdated }
public enum InvoiceSort { Number, InvoiceDate, DueDate, Amount, Customer }
