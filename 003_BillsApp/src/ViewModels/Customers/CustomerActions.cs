/*
 * Static actions that turn a customer into a call, email, map, website launch or clipboard copy.
 * Each first asks CustomerService for a usable value and shows a validation toast under the shared
 * "Oops!" title when there is none. Launches call FileService.LaunchAsync without awaiting it, so
 * these methods return before the launch completes. DeleteAsync is the only awaited action: it
 * checks, confirms, deletes and reports, and returns true only on success.
 */
using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Customers;

/// <summary>
/// Actions over a customer — call, email, map, delete. Shared by the detail
/// view and any list rows.
/// </summary>
public static class CustomerActions
{
    /// <summary>
    /// Public, so other views can show the same wording.
    /// </summary>
    public const string OopsTitle = "Oops!";

    public const string InvalidPhoneMessage = "Please provide a valid phone number to call this customer.";
    public const string InvalidEmailMessage = "Please provide a valid email address to email this customer.";
    public const string NoAddressMessage = "Please provide an address to map this customer.";

    public static void Call(Customer? customer)
    {
        // Gets the raw number; a null result means no callable number, which includes a null
        // customer.
        var phone = CustomerService.CallablePhone(customer?.PhoneNumber);
        if (phone is null) { ToastService.Validation(OopsTitle, InvalidPhoneMessage); return; }
        FileService.LaunchAsync("tel:" + phone); // no toast — the dialer covers it
    }

    public static void Email(Customer? customer)
    {
        // Unlike Call, this passes the whole customer and lets CustomerService pick the address.
        var email = CustomerService.MailableEmail(customer);
        if (email is null) { ToastService.Validation(OopsTitle, InvalidEmailMessage); return; }
        FileService.LaunchAsync("mailto:" + email);
    }

    public static void CopyEmail(Customer? customer)
    {
        var email = CustomerService.MailableEmail(customer);
        if (email is null) { ToastService.Validation(OopsTitle, InvalidEmailMessage); return; }
        // Success shows a toast; a failed copy has already been logged by CopyText and shows
        // nothing.
        if (CopyText(email)) ToastService.Success("Copied", "The email address is on your clipboard.");
    }

    public static void OpenMaps(Customer? customer)
    {
        // A null URL means there is no address to map.
        var url = CustomerService.MapsUrl(customer);
        if (url is null)
        { ToastService.Validation(OopsTitle, NoAddressMessage); return; }
        FileService.LaunchAsync(url);
    }

    public static void CopyAddress(Customer? customer)
    {
        var address = CustomerService.Address(customer);
        // Address signals "none" with an empty string, not null.
        if (address == "") { ToastService.Validation(OopsTitle, NoAddressMessage); return; }
        // CRLF, so it pastes into a letter's own envelope shape — not \n (Windows Notepad shows one "line").
        if (CopyText(address.Replace("\n", "\r\n"))) ToastService.Success("Copied", "The address is on your clipboard.");
    }

    public static void OpenWebsite(Customer? customer)
    {
        var url = CustomerService.WebsiteUrl(customer);
        if (url is null) return; // silent when there isn't a usable one — there's no empty state for this
        FileService.LaunchAsync(url); // no toast — it's a simple link a user would expect to open directly
    }

    /// <summary>
    /// Confirm, then delete; true when something changed. A blocked delete gets
    /// a dialog, not a toast, saying why.
    /// </summary>
    public static async Task<bool> DeleteAsync(string guid)
    {
        // Null means the customer no longer exists, so it returns false without any dialog.
        var check = CustomerService.CheckDelete(guid);
        if (check is null) return false; // gone already
        if (!check.CanDelete)
        {
            await DialogService.AlertAsync("Can't Delete Customer", check.BlockedMessage);
            return false;
        }
        // Cancelling returns false and deletes nothing.
        if (!await DialogService.ConfirmAsync("Delete Customer?", check.ConfirmMessage, "Delete", isDestructive: true))
        {
            return false;
        }

        // The delete can still fail after a passing check. A failure titled "Can't Delete
        // Customer" gets the same alert dialog with the service's message, and any other failure
        // gets a generic error toast.
        var res = CustomerService.Delete(guid);
        if (!res.Ok)
        {
            // The TOCTOU window between the check and the delete.
            if (res.ErrorTitle == "Can't Delete Customer") await DialogService.AlertAsync("Can't Delete Customer", res.Error!);
            else ToastService.Error("Delete failed", "We couldn't delete that customer. Please try again.");
            return false;
        }
        // Uses the name from the earlier check, since the record is gone by now.
        ToastService.Success("Customer deleted", $"{check.Name} was removed.");
        return true;
    }

    /// <summary>Put text on the clipboard; false when that failed.</summary>
    private static bool CopyText(string text)
    {
        // Builds a text-only copy package and flushes it, so the text stays on the clipboard after
        // the app closes. Any exception is logged and reported as false.
        try
        {
            var package = new Windows.ApplicationModel.DataTransfer.DataPackage
            {
                RequestedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.Copy,
            };
            package.SetText(text);
            Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(package);
            Windows.ApplicationModel.DataTransfer.Clipboard.Flush();
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Error("Clipboard copy failed", ex);
            return false;
        }
    }
}
