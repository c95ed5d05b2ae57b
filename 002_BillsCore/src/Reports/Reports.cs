namespace Bills.Core.Reports;

// Spending-report domain: selectable range, what a chart segment/table row drills into,
// export target.

public enum ReportPeriod
{
    ThisMonth,
    Last3Months,
    ThisYear,
    Last12Months,
    AllTime,
}

public enum ReportDrilldownKind
{
    All,
    Status,
    Bucket,
    Customer,
    Item,
    Tax,
}

public enum ReportExportFormat
{
    Csv,
    Pdf,
}
