/*
 * Records whether something was paid, by whom, and when in UTC.
 */
namespace Bills.Core;
public sealed record PaidInfo(bool Paid, string By, DateTime Utc);
