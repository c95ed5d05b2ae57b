/*
 * Immutable records for three data shapes: a page of change events with an optional cursor, an
 * invite preview, and a created invite.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using Bills.Core;

namespace Bills.Client;

public sealed record EventPage(
    IReadOnlyList<ChangeEvent> Events,
    string? Cursor,
    bool More);

public sealed record InvitePreview(
    string Type,
    string InviterName,
    DateTimeOffset Expires,
    bool Valid,
    string Status);

/// <summary>
/// Unlike InvitePreview, this record has no Valid or Status members; it holds Token, Hash and Path
/// instead.
/// </summary>
public sealed record CreatedInvite(
    string Token,
    string Hash,
    string Type,
    DateTimeOffset Expires,
    string Path);
