using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Bills.Core;

namespace Bills.App;

/// <summary>Display-facing projection of a bill — the DataGrid binds to strings, never enums.</summary>
public sealed record SetupRow(Bill Bill, int SortOrder, string Name, string Category, string Frequency,
    string QtyCost, string Total, string DueDay, string Whose, string Notes, string Status);
