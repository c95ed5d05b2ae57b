using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Bills.Core;

namespace Bills.App;

/// <summary>Display-facing projection of a <see cref="Cycle"/>; the detail panel reads <see cref="Cycle"/> directly.</summary>
public sealed record HistoryRow(Cycle Cycle, string Id, string Dates, string Total, string Paid,
    string LeftToPay, string Income, string Remainder);
