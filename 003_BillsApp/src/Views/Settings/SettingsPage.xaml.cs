/*
 * Hosts the Settings section: a list of entries on one side and one sub-screen (companies, invoice
 * template, payment terms, tax rates) in a detail host beside it, plus quick toggles, data export
 * and import, and about links. Navigation wiring ties it to the shell: on arrival it installs back
 * and "New" handlers, subscribes to route and reselect events, restores the last open screen, and
 * then handles any pending deep link. ShowScreen is the single path that swaps the detail content,
 * and it keeps the static remembered screen, the per-screen view fields and ViewModel.Screen in
 * step.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Bills.App.Controls;
using Bills.App.Services;
using Bills.App.ViewModels.Settings;
using Bills.Core.Services;

using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Bills.App.Views.Settings;

/// <summary>Settings: list on the left, the selected screen on the right.</summary>
public sealed partial class SettingsPage : Page {

    /// <summary>Which screen was open, so returning ⚙ shows it again.</summary>
    private static SettingsScreen _remembered = SettingsScreen.None;

    public SettingsViewModel ViewModel { get; } = new();

    /// <summary>
    /// Only the field for the screen currently shown is non-null; ShowScreen clears all four before
    /// building a new one, so NewInCurrentScreen never reaches a discarded view.
    /// </summary>
    private CompaniesListView _companies;
    private TemplateEditorView _template;
    private PaymentTermsView _terms;
    private TaxRatesView _taxes;

    public SettingsPage() {
        InitializeComponent();
        ViewModel.Reload();

        // Any data change reloads the view model and refreshes the company card via OnDataChanged.
        DataObserver.Attach(this, OnDataChanged);
        // Removing the handlers again on unload keeps the shared NavigationService from calling
        // into a page that is no longer in the tree.
        Unloaded += (_, _) => {
            NavigationService.RouteRequested -= OnRoute;
            NavigationService.SectionReselected -= OnSectionReselected;
        };
    }

    // ----- Lifecycle, back button & deep links ---------------------------

    protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e) {
        base.OnNavigatedTo(e);

        // These handlers are assigned again on every arrival because other sections install their
        // own in the same slots.
        NavigationService.BackHandler = Layout.HandleBack;
        NavigationService.NewInCurrentSection = NewInCurrentScreen;
        NavigationService.RouteRequested += OnRoute;
        // Returning to an already-open Settings (⚙ twice, another shell
        // navigation) must still drop back to the operational list — both pages
        // are cached, so OnNavigatedTo won't fire again.
        NavigationService.SectionReselected += OnSectionReselected;

        // The remembered screen is restored before the pending route is handled, so a company
        // editor opened by a deep link appears over the restored screen rather than being replaced
        // by it.
        if (_remembered != SettingsScreen.None) {
            ShowScreen(_remembered);
        }

        // Taking the route consumes it, so a deep link queued while another section was showing
        // runs once here.
        RouteRequest pending = NavigationService.TakePendingRoute(AppSection.Settings);
        if (pending != null) {
            Handle(pending);
        }
    }

    protected override void OnNavigatedFrom(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e) {
        NavigationService.RouteRequested -= OnRoute;
        NavigationService.SectionReselected -= OnSectionReselected;
        // Remember the screen only while the user is staying in Settings. If
        // they've gone to another section, the next visit lands on the list.
        if (NavigationService.CurrentSection != AppSection.Settings) {
            _remembered = SettingsScreen.None;
        }
        base.OnNavigatedFrom(e);
    }

    private void OnRoute(object sender, RouteRequest r) {
        if (r.Section == AppSection.Settings) {
            Handle(r);
        }
    }

    private void Handle(RouteRequest route) {
        switch (route.Kind) {
            case RouteKind.OpenCompanyEditor: {
                // Queuing on the dispatcher opens the dialog after the current navigation handler
                // returns instead of during it. Only OpenCompanyEditor is acted on; any other kind
                // is ignored.
                DispatcherQueue.TryEnqueue(() => OpenCompanyEditorAsync(route.Id));
                break;
            }
        }
    }

    // ----- ⚙ reselected: back to the list --------------------------------

    /// <summary>
    /// Re-picking the Settings entry always drops back to the operational
    /// list, even when another shell navigation left a sub-screen open.
    /// </summary>
    private void OnSectionReselected(object sender, AppSection section) {
        if (section == AppSection.Settings) {
            ShowScreen(SettingsScreen.None);
        }
    }

    /// <summary>
    /// The "New" hand-off. Settings has no single record list of its own —
    /// it hosts several (Companies, Payment terms, Tax rates, …). A sub-screen
    /// that exposes NewAsync() adds a record there and SettingsViewModel.Screen
    /// — the back chevron's state — is left exactly as it was; everywhere else
    /// it falls back to the editor for a new company.
    /// </summary>
    private void NewInCurrentScreen() {
        switch (ViewModel.Screen) {
            // Each case requires the view to exist; if it were null despite a matching Screen,
            // control falls through to the new-company editor.
            case SettingsScreen.PaymentTerms when _terms != null: _ = _terms.NewAsync(); return;
            case SettingsScreen.TaxRates when _taxes != null: _ = _taxes.NewAsync(); return;
        }

        _ = OpenCompanyEditorAsync(null);
    }

    // ----- Data changes from anywhere -------------------------------------

    private void OnDataChanged() {
        // Reloading the view model keeps the quick-setting rows in step with the store after edits
        // made in any other section.
        ViewModel.Reload();
        CompanyCard.Refresh();
    }

    // ----- Screens ----------------------------------------------------------

    private void ShowScreen(SettingsScreen screen, string templateCompanyGuid = null) {
        _remembered = screen;

        // All views are dropped first, so a failed construction below leaves no stale reference
        // behind.
        _companies = null;
        _template = null;
        _terms = null;
        _taxes = null;

        UIElement content = null;

        try {
            switch (screen) {
                case SettingsScreen.Companies: {
                    _companies = new CompaniesListView();
                    // A company edited from the list goes through the same editor path as a deep
                    // link, so choosing "open template" there also switches screens.
                    _companies.EditRequested += (_, guid) => _ = OpenCompanyEditorAsync(guid);
                    _companies.NewRequested += (_, _) => OpenCompanyEditorAsync(null);
                    content = _companies;
                    break;
                }
                case SettingsScreen.Template: {
                    _template = new TemplateEditorView(templateCompanyGuid);
                    // Closing the template editor returns to the list through ShowScreen, which
                    // also clears the remembered screen.
                    _template.Closed += (_, _) => ShowScreen(SettingsScreen.None);
                    content = _template;
                    break;
                }
                case SettingsScreen.PaymentTerms: {
                    _terms = new PaymentTermsView();
                    content = _terms;
                    break;
                }
                case SettingsScreen.TaxRates: {
                    _taxes = new TaxRatesView();
                    content = _taxes;
                    break;
                }
            }
        }
        catch (Exception e) {
            AppLog.Error("Opening settings screen " + screen + " failed", e);
            ToastService.Error("Something went wrong", e.Message);
            content = null;
            screen = SettingsScreen.None;
            _remembered = SettingsScreen.None;
        }

        // For None, content stays null and the detail host is emptied; Screen is assigned last so
        // it matches what is actually shown.
        DetailHost.Child = content;
        ViewModel.Screen = screen;
    }

    private void OnLayoutBackRequested(object sender, EventArgs e) => ShowScreen(SettingsScreen.None);
    private void OnCompaniesClick(object sender, RoutedEventArgs e) => ShowScreen(SettingsScreen.Companies);
    private void OnTemplateClick(object sender, RoutedEventArgs e) => ShowScreen(SettingsScreen.Template);
    private void OnPaymentTermsClick(object sender, RoutedEventArgs e) => ShowScreen(SettingsScreen.PaymentTerms);
    private void OnTaxRatesClick(object sender, RoutedEventArgs e) => ShowScreen(SettingsScreen.TaxRates);

    /// <summary>
    /// The editor returns a result instead of acting on other tabs itself;
    /// here the Template transition happens with the new company's GUID.
    /// </summary>
    private async Task OpenCompanyEditorAsync(string guid) {
        CompanyEditorOutcome outcome = await CompanyEditorDialog.ShowAsync(guid);

        if (outcome.Kind == CompanyEditorOutcomeKind.OpenTemplate) {
            ShowScreen(SettingsScreen.Template, outcome.CompanyGuid);
        }
    }

    // ----- Quick settings ----------------------------------------------------

    private void OnVatToggled(object sender, bool on) {
        // A failed save is reported but not rethrown, so the reload below still runs.
        try {
            SettingsStore.VatIncluded = on;
        }
        catch (Exception e) {
            AppLog.Error("Saving VAT_INCLUDED failed", e);
            ToastService.Error("Sorry. Something went wrong. Please try again");
        }

        // The toggle is set from the reloaded value, so after a failed save it flips back to
        // whatever the store still holds.
        ViewModel.Reload();
        VatRow.IsOn = ViewModel.VatIncluded;
    }

    private async void OnDemoToggled(object sender, bool on) {
        bool current = Core.Data.DataStore.Shared.IsDemoMode;
        // The row is put back to the stored mode before asking, so a cancelled dialog or a failed
        // switch leaves the toggle showing the real state. The early return below also absorbs a
        // repeat call carrying the current value.
        DemoRow.IsOn = current;

        if (on == current) {
            return;
        }

        bool confirmed = await DialogService.ConfirmAsync(
            on ? "Turn on demo mode?" : "Turn off demo mode?",
            on
                ? "The app will switch to a throw away store filled with sample companies, invoices and customers. Your real data stays exactly where it is."
                : "The sample data is discarded and your real companies and invoices come back.",
            on ? "Turn On" : "Turn Off",
            isDestructive: false);

        if (!confirmed) {
            return;
        }

        // If the switch throws, the success toast is skipped and demo mode stays as it was.
        try {
            Bootstrapper.SetDemoMode(on);
        }
        catch (Exception e) {
            AppLog.Error("Switching demo mode failed", e);
            ToastService.Error("Sorry. Something went wrong. Please try again", e.Message);
            return;
        }

        ToastService.Validation(
            on ? "Demo mode on" : "Demo mode off",
            on ? "You're now browsing sample data." : "Your own data is back.");
    }

    // ----- Data: export / import ------------------------------------------------

    private async void OnExportClick(object sender, RoutedEventArgs e) {
        try {
            string json = Core.Transfer.DataTransfer.Export();
            // UTF-8 without a byte-order mark, so the file starts directly with the JSON text.
            byte[] data = new System.Text.UTF8Encoding(false).GetBytes(json);

            string saved = await FileService.SaveAsAsync(Core.Transfer.DataTransfer.SuggestedFileName(), ".json", data);

            // A null path means the save dialog produced no file, so no toast is shown.
            if (saved != null) {
                ToastService.Success("Data exported", Path.GetFileName(saved) + " was saved.");
            }
        }
        catch (Exception ex) {
            AppLog.Error("Export failed", ex);
            ToastService.Error("Export failed", ex.Message);
        }
    }

    private async void OnImportClick(object sender, RoutedEventArgs e) {
        PickedFile file;

        // Picker errors are reported separately from import errors; a null result means no file
        // was chosen and ends the handler silently.
        try {
            file = await FileService.OpenJsonAsync();
        }
        catch (Exception ex) {
            AppLog.Error("Import: picking the file failed", ex);
            ToastService.Error("Import failed", ex.Message);
            return;
        }

        if (file == null) {
            return;
        }

        // Imports are refused in demo mode, so merged records always land in the real store.
        if (Core.Data.DataStore.Shared.IsDemoMode) {
            await DialogService.AlertAsync("Import failed", "Turn off demo mode before importing data.");
            return;
        }

        bool confirmed = await DialogService.ConfirmAsync(
            "Import data?",
            $"The companies, customers, items and invoices in {file.Name} are merged into your data. Records that already exist are replaced.",
            "Import",
            isDestructive: false);

        if (!confirmed) {
            return;
        }

        Core.Transfer.DataImportResult result;

        try {
            result = Core.Transfer.DataTransfer.Import(file.Text);
        }
        catch (Exception ex) {
            AppLog.Error("Import failed", ex);
            // An exception is turned into a failed result carrying its message with all counts
            // zero, so thrown errors and reported errors reach the same alert below.
            result = new Core.Transfer.DataImportResult(ex.Message, 0, 0, 0, 0, 0, 0, 0);
        }

        if (!result.Ok) {
            await DialogService.AlertAsync("Import failed", result.Error);
            return;
        }

        // One line per record kind with its count from the result; the last line uses Append so
        // the summary has no trailing newline.
        string summary = new System.Text.StringBuilder()
            .AppendLine($"Companies: {result.Companies}")
            .AppendLine($"Customers: {result.Customers}")
            .AppendLine($"Items: {result.Items}")
            .AppendLine($"Invoices: {result.Invoices}")
            .AppendLine($"Tax rates: {result.Taxes}")
            .AppendLine($"Payment terms: {result.PaymentTerms}")
            .Append($"Settings: {result.Settings}")
            .ToString();

        await DialogService.AlertAsync("Import complete", summary);
    }

    private void OnShowDataFolderClick(object sender, RoutedEventArgs e) {
        FileService.RevealInExplorer(Core.Data.DataStore.Shared.DataFolder);
    }

    // ----- About ------------------------------------------------------------------

    private async void OnSupportClick(object sender, RoutedEventArgs e) {
        bool ok = await FileService.LaunchAsync(SettingsSupport.MailtoUri());

        if (!ok) {
            ToastService.Error("We're sorry! We seem to be having issues presenting the email composer.");
        }
    }

    private async void OnRateClick(object sender, RoutedEventArgs e) {
        const string StoreProductId = "YOUR_STORE_PRODUCT_ID";

        string uri = null;

        // When the constant is non-empty the review link uses that product id; otherwise a
        // packaged build builds one from its package family name, and an unpackaged build gets no
        // link.
        if (!string.IsNullOrEmpty(StoreProductId)) {
            uri = $"ms-windows-store://review/?ProductId={StoreProductId}";
        }
        else if (SettingsSupport.IsPackaged) {
            try {
                uri = "ms-windows-store://review/?PFN=" + Windows.ApplicationModel.Package.Current.Id.FamilyName;
            }
            catch {
                // Reading the package identity can throw, and that case is handled the same as
                // having no link.
                uri = null;
            }
        }

        // A missing link and a failed launch both end in the same info toast.
        bool ok = uri != null && await FileService.LaunchAsync(uri);

        if (!ok) {
            ToastService.Info("Rate the app", "Reviews are available in the Microsoft Store version of Bills.");
        }
    }

    private async void OnPrivacyClick(object sender, RoutedEventArgs e) {
        // The launch result is discarded; a failed launch shows nothing.
        _ = await FileService.LaunchAsync(SettingsSupport.PrivacyUrl);
    }

    private void OnAppInfoClick(object sender, RoutedEventArgs e) {
        try {
            var package = new Windows.ApplicationModel.DataTransfer.DataPackage();
            package.SetText(SettingsSupport.SupportString);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(package);
            // Flushing keeps the copied text on the clipboard after the app exits.
            Windows.ApplicationModel.DataTransfer.Clipboard.Flush();
        }
        catch (Exception ex) {
            AppLog.Error("Copying app info failed", ex);
            // Any failure while building or setting the clipboard content is logged and skips the
            // confirmation toast.
            ToastService.Error("Sorry. Something went wrong. Please try again", null);
            return;
        }

        ToastService.Info("App information copied to clipboard");
    }
}
