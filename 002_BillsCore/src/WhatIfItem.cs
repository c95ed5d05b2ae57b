// WhatIf.cs
//
// Helpers for the finance.html "what if?" sandbox — a pending one-off income or
// expense shown in a chosen cycle's spreadsheet column, standing outside Firestore
// (never touches the real Bill/Cycle/spend data; refreshing or navigating away just
// drops it). See ADR-012 for the full reasoning, including why MonthColumn carries it
// as an extra column rather than it being part of the real Cycle/BillState tree.

namespace Bills.Core;

/// <summary>
/// One pending sandbox item — shown in <see cref="MonthColumn.WhatIf"/> (finance.html's
/// synthetic column) as extra income or an extra outgoing under <see cref="Name"/>.
/// </summary>
public sealed record WhatIfItem(
    string Id,      // client id (10 hex chars of a Guid) — lets the tab update one item in place
    string Name,
    decimal Amount,
    string CycleId, // the column it sits in, e.g. "2027-07"
    bool IsIncome)
{
    public static WhatIfItem New(string name, decimal amount, string cycleId, bool isIncome)
    {
        // 10 hex chars of a fresh Guid — enough bits that a collision across one
        // household's session is not a realistic concern.
        var id = Guid.NewGuid().ToString("N")[..10];
        return new WhatIfItem(id, name.Trim(), Math.Abs(amount), cycleId, isIncome);
    }
}
