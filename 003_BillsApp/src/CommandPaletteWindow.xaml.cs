using System.Text.Json;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Bills.Core;

namespace Bills.App;

/// <summary>
/// A suggestion row as rendered in the palette's dropdown. `init` for xaml
/// binding compatibility.
/// </summary>
public sealed record SuggestionRow(Suggestion Suggestion, string Title, string Subtitle);

/// <summary>
/// A comment row with a header line and the comment text.
/// </summary>
public sealed record CommentRow(string Header, string Text);

/// <summary>
/// A what-if staging row. RealVisibility controls whether the row's
/// real-change affordance is shown.
/// </summary>
public sealed record WhatIfRow(string Id, string Text, Visibility RealVisibility);

/// <summary>
/// A change-stream row. Opacity lets undone entries appear faded in the
/// list; UndoVisibility controls whether the undo affordance is shown.
/// </summary>
public sealed record ChangeRow(
    ChangeEvent Event,
    string When,
    string Who,
    string Device,
    string What,
    double Opacity,
    Visibility UndoVisibility);
