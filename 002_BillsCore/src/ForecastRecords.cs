/*
 * Immutable records for income occurrences, paydays and daily forecast balances.
 */
using System;

namespace Bills.Core;

public sealed record IncomeOccurrence(IncomeSource Source, DateOnly Date, decimal Amount);
public sealed record PayDate(string IncomeId, string Member, DateOnly Date);
public sealed record ForecastPoint(DateOnly Date, decimal Balance);
