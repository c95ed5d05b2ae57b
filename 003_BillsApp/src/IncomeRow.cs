/*
 * Carries one row's five values, each already formatted as a string.
 */
using System.Windows.Controls;
using Bills.Core;

namespace Bills.App;

public sealed record IncomeRow(string Id, string Name, string Amount, string Rule, string InCycle);
