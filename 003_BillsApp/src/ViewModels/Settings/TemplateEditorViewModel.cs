/*
 * Backs the invoice-template settings screen: the constructor takes the chosen company's template
 * as the draft and builds one row object per layout, font, show-or-hide flag and label, each
 * reading and writing that same draft through the editor. Any edit, whether from a row setter, the
 * accent colour or SelectLayout/SelectFont, changes the draft and then calls MarkChanged, which
 * raises DraftChanged so the view can call RenderPreview again. Reset swaps in a new draft, so
 * every row must then re-read it through Refresh. Save is the only step that writes the draft out,
 * through CompanyManager.
 */
using System.Collections.ObjectModel;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Pdf;
using Bills.Core.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Bills.App.ViewModels.Settings;

/// <summary>
/// Edits one company's invoice PDF. Nothing is live: every change is a local
/// draft, shown in a preview, until Save.
/// </summary>
public sealed partial class TemplateEditorViewModel : ObservableObject
{
    /// <summary>The hex accent colour being edited, kept in step with the draft.</summary>
    [ObservableProperty]
    private string _accentHex;

    /// <summary>Message shown under the Save button after a save.</summary>
    [ObservableProperty]
    private string _caption = "";

    /// <summary>
    /// The draft comes from one company, and every row reads and writes it through this editor.
    /// </summary>
    public TemplateEditorViewModel(string companyGuid)
    {
        // A null or empty guid, or one that Find does not resolve, falls back to the active
        // company.
        Company = (string.IsNullOrEmpty(companyGuid) ? null : CompanyManager.Find(companyGuid))
            ?? CompanyManager.ActiveCompany;

        Draft = Company.Template;
        // Setting the backing field skips OnAccentHexChanged, so loading the colour neither writes
        // to the draft nor raises DraftChanged.
        _accentHex = Draft.AccentHex;

        // The order of this array is the order of the radio buttons.
        foreach (var kind in new[] { InvoiceTemplate.LayoutKind.Classic,
                                     InvoiceTemplate.LayoutKind.Modern,
                                     InvoiceTemplate.LayoutKind.Minimal })
        {
            Layouts.Add(new LayoutChoice(kind));
        }

        foreach (var kind in new[] { InvoiceTemplate.FontKind.System,
                                     InvoiceTemplate.FontKind.Serif,
                                     InvoiceTemplate.FontKind.Rounded })
        {
            Fonts.Add(new FontChoice(kind));
        }

        // Each toggle gets a getter and a setter lambda for one flag on whatever Draft is current,
        // so it keeps working after Reset replaces the draft. Draft must be set before this point
        // because the FieldToggle constructor reads it.
        Fields.Add(new FieldToggle(this, "Logo", t => t.ShowLogo, (t, v) => t.ShowLogo = v));
        Fields.Add(new FieldToggle(this, "Status", t => t.ShowStatus, (t, v) => t.ShowStatus = v));
        Fields.Add(new FieldToggle(this, "Notes", t => t.ShowNotes, (t, v) => t.ShowNotes = v));
        Fields.Add(new FieldToggle(this, "Payment details", t => t.ShowPaymentDetails, (t, v) => t.ShowPaymentDetails = v));
        Fields.Add(new FieldToggle(this, "Tax column", t => t.ShowTaxColumn, (t, v) => t.ShowTaxColumn = v));
        Fields.Add(new FieldToggle(this, "Tax number", t => t.ShowVatNumber, (t, v) => t.ShowVatNumber = v));
        Fields.Add(new FieldToggle(this, "Company number", t => t.ShowRegNumber, (t, v) => t.ShowRegNumber = v));
        Fields.Add(new FieldToggle(this, "Due date", t => t.ShowDueDate, (t, v) => t.ShowDueDate = v));

        // Labels reach into the nested Labels object of the current draft in the same way.
        Labels.Add(new LabelField(this, "Title", t => t.Labels.Title, (t, v) => t.Labels.Title = v, isFooter: false));
        Labels.Add(new LabelField(this, "Bill to", t => t.Labels.BillTo, (t, v) => t.Labels.BillTo = v, isFooter: false));
        Labels.Add(new LabelField(this, "Item", t => t.Labels.Item, (t, v) => t.Labels.Item = v, isFooter: false));
        Labels.Add(new LabelField(this, "Cost", t => t.Labels.Cost, (t, v) => t.Labels.Cost = v, isFooter: false));
        Labels.Add(new LabelField(this, "Quantity", t => t.Labels.Qty, (t, v) => t.Labels.Qty = v, isFooter: false));
        Labels.Add(new LabelField(this, "Tax", t => t.Labels.Tax, (t, v) => t.Labels.Tax = v, isFooter: false));
        Labels.Add(new LabelField(this, "Amount", t => t.Labels.Amount, (t, v) => t.Labels.Amount = v, isFooter: false));
        Labels.Add(new LabelField(this, "Subtotal", t => t.Labels.Subtotal, (t, v) => t.Labels.Subtotal = v, isFooter: false));
        Labels.Add(new LabelField(this, "Tax total", t => t.Labels.TaxTotal, (t, v) => t.Labels.TaxTotal = v, isFooter: false));
        Labels.Add(new LabelField(this, "Total", t => t.Labels.Total, (t, v) => t.Labels.Total = v, isFooter: false));
        Labels.Add(new LabelField(this, "Invoice date", t => t.Labels.Issued, (t, v) => t.Labels.Issued = v, isFooter: false));
        Labels.Add(new LabelField(this, "Due date", t => t.Labels.Due, (t, v) => t.Labels.Due = v, isFooter: false));
        Labels.Add(new LabelField(this, "Notes", t => t.Labels.Notes, (t, v) => t.Labels.Notes = v, isFooter: false));
        Labels.Add(new LabelField(this, "Page", t => t.Labels.Page, (t, v) => t.Labels.Page = v, isFooter: false));

        Footer = new LabelField(this, "Footer text", t => t.FooterText, (t, v) => t.FooterText = v, isFooter: true);

        // Runs after both radio lists are filled, so the buttons match the loaded draft's layout
        // and font.
        SyncChoices();
    }

    /// <summary>The company whose invoices this template produces.</summary>
    public Company Company { get; }

    /// <summary>The template being edited. Saved only on <see cref="Save"/>.</summary>
    public InvoiceTemplate Draft { get; private set; }

    /// <summary>The layout radio buttons, in display order.</summary>
    public ObservableCollection<LayoutChoice> Layouts { get; } = new();

    /// <summary>The font radio buttons, in display order.</summary>
    public ObservableCollection<FontChoice> Fonts { get; } = new();

    /// <summary>The show-or-hide toggles, in display order.</summary>
    public ObservableCollection<FieldToggle> Fields { get; } = new();

    /// <summary>The editable labels, in display order.</summary>
    public ObservableCollection<LabelField> Labels { get; } = new();

    /// <summary>The editable footer text.</summary>
    public LabelField Footer { get; }

    /// <summary>Raised whenever the draft changes, so the preview re-renders.</summary>
    public event EventHandler? DraftChanged;

    /// <summary>
    /// Choosing the layout that is already set returns at once, so clicking the checked radio
    /// button again triggers no re-render.
    /// </summary>
    public void SelectLayout(InvoiceTemplate.LayoutKind kind)
    {
        if (Draft.Layout == kind) return;

        Draft.Layout = kind;
        // Updates every radio item, so the previously selected one is cleared.
        SyncChoices();
        MarkChanged();
    }

    public void SelectFont(InvoiceTemplate.FontKind kind)
    {
        if (Draft.Font == kind) return;

        Draft.Font = kind;
        SyncChoices();
        MarkChanged();
    }

    /// <summary>
    /// Exactly one item in each group is marked, the one whose Kind equals the draft's value; none
    /// is marked if the draft holds a kind that is not in the list.
    /// </summary>
    private void SyncChoices()
    {
        foreach (var choice in Layouts)
        {
            choice.IsSelected = choice.Kind == Draft.Layout;
        }

        foreach (var choice in Fonts)
        {
            choice.IsSelected = choice.Kind == Draft.Font;
        }
    }

    /// <summary>Discards every edit and restores the built-in defaults.</summary>
    public void Reset()
    {
        // Draft must be replaced before AccentHex is set. OnAccentHexChanged then finds the same
        // value on the new draft and returns without a second MarkChanged.
        Draft = InvoiceTemplate.Default;
        AccentHex = Draft.AccentHex;

        foreach (var field in Fields)
        {
            // Each row re-reads the new draft. SetProperty only writes back and raises MarkChanged
            // for rows whose value really changed.
            field.Refresh();
        }

        foreach (var label in Labels)
        {
            label.Refresh();
        }

        Footer.Refresh();
        SyncChoices();
        // Raised once more at the end, so the preview re-renders even when no row changed.
        MarkChanged();
    }

    /// <summary>
    /// Writes the draft to the company's template row. Returns false on error.
    /// </summary>
    public bool Save()
    {
        // Any exception from the save or the notification is logged and reported as false. The
        // caller decides what to show the user.
        try
        {
            CompanyManager.SaveTemplate(Company.Guid, Draft);
            // Runs only after SaveTemplate returns without throwing.
            SettingsStore.NotifySettingsChanged();
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Error("Saving invoice template failed", ex);
            return false;
        }
    }

    /// <summary>
    /// Internal so that FieldToggle and LabelField can signal their own edits.
    /// </summary>
    internal void MarkChanged()
    {
        DraftChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called by the generated AccentHex setter after the value changes.
    /// </summary>
    partial void OnAccentHexChanged(string value)
    {
        // The comparison ignores case, so "#FFAA00" typed over "#ffaa00" leaves the draft's stored
        // form as it is and raises no re-render.
        if (string.Equals(Draft.AccentHex, value, StringComparison.OrdinalIgnoreCase)) return;

        Draft.AccentHex = value;
        MarkChanged();
    }

    /// <summary>
    /// Renders a PDF with the given template. The company's latest invoice is
    /// shown in full, or just the header when there is none.
    /// </summary>
    public (byte[] Pdf, string Caption) RenderPreview(InvoiceTemplate template)
    {
        // Looks the company up again so the preview shows its current stored details, falling back
        // to the copy held since construction.
        var company = CompanyManager.Find(Company.Guid) ?? Company;
        var invoice = InvoiceService.LatestForCompany(company.Guid);

        if (invoice is not null)
        {
            var customer = InvoiceService.CustomerOf(invoice);
            var lines = InvoiceService.Lines(invoice);

            // The template is passed in instead of read from Draft, so the caller chooses what
            // gets rendered.
            return (InvoicePdfRenderer.Render(company, invoice, lines, customer, template),
                "Preview uses your latest invoice");
        }

        // With no invoice, only the header is drawn, and the caption tells the user why.
        return (InvoicePdfRenderer.RenderHeaderOnly(company, template),
            "Create an invoice to preview a full document");
    }
}
