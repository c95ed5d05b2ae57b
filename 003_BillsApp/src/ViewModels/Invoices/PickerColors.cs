/*
 * Supplies one shared accent color, as a hex string, for picker swatches.
 */
namespace Bills.App.ViewModels.Invoices;

/// <summary>Picker swatch colors.</summary>
internal static class PickerColors
{
	/// <summary>
	/// Compile-time constant in #RRGGBB form.
	/// </summary>
	public const string AccentHex = "#0EA06E";
}
