namespace Bills.Core.Models;

public static class InvoiceStateExtensions
{
    /// <summary>Defined states are taken over; an unknown raw value becomes "Unpaid".</summary>
    public static InvoiceState FromRaw(this long raw) =>
        Enum.IsDefined(typeof(InvoiceState), raw) ? (InvoiceState)raw : InvoiceState.Unpaid;

    public static string Label(this InvoiceState state) => state switch
    {
        InvoiceState.Paid => "Paid",
        InvoiceState.Unpaid => "Unpaid",
        InvoiceState.Overdue => "Overdue",
        InvoiceState.Refunded => "Refunded",
        InvoiceState.Voided => "Voided",
        _ => "Unknown"
    };

    public static string PillLabel(this InvoiceState state) => state.Label().ToUpperInvariant();

    /// <summary>Pill text and border for the PDF: dark tones for a light page,
    /// light tones for the dark template.</summary>
    public static (string Light, string Dark) PillForeground(this InvoiceState state) => state switch
    {
        InvoiceState.Paid => ("#0a7d55", "#3ddc9a"),
        InvoiceState.Unpaid => ("#5b6068", "#a9aeb6"),
        InvoiceState.Overdue => ("#c03a2c", "#ff7a6b"),
        InvoiceState.Refunded => ("#3159a8", "#7ea6f0"),
        InvoiceState.Voided => ("#6a4fa3", "#b79df0"),
        _ => ("#5b6068", "#a9aeb6")
    };

    public static string PillBackgroundLight(this InvoiceState state) => state switch
    {
        InvoiceState.Paid => "#dcf5e8",
        InvoiceState.Unpaid => "#e9eaef",
        InvoiceState.Overdue => "#fde4e1",
        InvoiceState.Refunded => "#e5edfb",
        InvoiceState.Voided => "#efeaf7",
        _ => "#e9eaef"
    };
}
