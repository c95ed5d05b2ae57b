using System.Text.Json;
using System.Text.Json.Nodes;

namespace Bills.Core;

/// <summary>
/// The desired state of one field before a change-event is minted. Setting a field to null is a
/// value, not an absence: Present=false with a key leaves the field untouched.
/// </summary>
public sealed record FieldWrite(string Key, string Field, bool Present, JsonNode? Value);

/// <summary>
/// One field's old and new value, captured at edit time. Both worlds need this: the spreadsheet
/// engine re-derives the merged state from argb colours and cannot answer "what did the twelve
/// edits this morning change?" (Bills-iOS-App-Functional-Specification.md §19).
/// </summary>
public sealed record FieldChange(string Key, string Field, bool HadBefore, JsonNode? Before, bool HasAfter, JsonNode? After);
