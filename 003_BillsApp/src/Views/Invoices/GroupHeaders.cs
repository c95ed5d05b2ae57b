/*
 * Supplies full-width group headers for grouped lists by handling the event that chooses each
 * header container. It reuses the container the list offers and fills it with a header control
 * whose two texts come from the caller's function.
 */
namespace Bills.App.Views.Invoices;

using Bills.App.Controls;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

/// <summary>
/// Renders the per-group header shared by the grouped lists on the invoices
/// page. The header texts are re-assigned from the extractor each time a
/// header container is recycled, so a header always shows the current
/// group's text.
/// </summary>
internal static class GroupHeaders
{
    /// <summary>
    /// Wires the per-group header handler on list. The extractor returns the
    /// two text portions to display.
    /// </summary>
    /// <param name="list">The grouped list view to attach headers to.</param>
    /// <param name="describe">Projects a group into its (head,
    /// foot) text portions.</param>
    public static void Attach(ListViewBase list, System.Func<object, (string Head, string Foot)> describe)
        => list.ChoosingGroupHeaderContainer += (_, args) =>
    {
        // If the offered container is missing or is not a ListViewHeaderItem, the cast yields null
        // and a fresh one is created.
        var item = args.GroupHeaderContainer as ListViewHeaderItem ?? new ListViewHeaderItem();
        var (head, foot) = describe(args.Group);

        // stretch the container to full width.
        item.HorizontalContentAlignment = HorizontalAlignment.Stretch;
        // A new header control replaces the content each time, rather than updating the old one.
        item.Content = new Bills.App.Controls.SectionHeader
        {
            Text = head,
            Trailing = foot,
        };

        // Assigning the container back makes the list use it, including one created above.
        args.GroupHeaderContainer = item;
    };
}
