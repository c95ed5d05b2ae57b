/*
 * Runs each invoice action and reports the outcome to the user. Every failure is logged through
 * AppLog and shown as one shared error toast, and every success toast names the invoice by its
 * display number. PDF work goes through RenderPdfAsync, which re-reads the invoice and renders on
 * a worker thread; it returns null after it has already reported an error, so callers simply stop.
 * Files to hand over are written into a new unique folder under the app's temp folder. Share,
 * print and email each try a primary route and then fall back: share to the Save panel, print to
 * opening the file, and email to a mailto composer plus the attachment path on the clipboard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Bills.App.Services;
using Bills.Core.Data;
using Bills.Core.Models;
using Bills.Core.Services;

namespace Bills.App.ViewModels.Invoices;

/// <summary>
/// The invoice actions shared by the detail pane and the editor's title menu. Either place shows the
/// same button, and the two never disagreed, wording, toast, navigation, or the delete guard.
/// </summary>
public static class InvoiceActions
{
	/// <summary>
	/// ErrorTitle serves both the error toast and the email alert dialogs, so every failure shows
	/// the same title.
	/// </summary>
	public const string ErrorTitle = "Something went wrong";
	public const string ErrorMessage = "Sorry. Something went wrong. Please try again";
	public const string InvalidEmailMessage = "Please provide a valid email address to email this customer.";
	public const string NoComposerMessage = "We're sorry! We seem to be having issues presenting the email composer.";

	private static void SomethingWentWrong() => ToastService.Error(ErrorTitle, ErrorMessage);


	/// <summary>
	/// Marks as paid.
	/// </summary>
	/// <param name="invoice"/>
	/// <returns>Whether anything was recorded. False when nothing was owed - the command was already disabled.</returns>
	public static bool MarkAsPaid(Invoice invoice)
	{
		// The check runs before any write, so an invoice that owes nothing returns false with no
		// log, no toast and no change.
		if (!InvoiceService.CanMarkAsPaid(invoice)) return false;

		try
		{
			// A false result from the service also returns false silently; only a thrown exception
			// produces the error toast.
			if (!InvoiceService.MarkAsPaid(invoice.Guid)) return false;
		}
		catch (Exception exception)
		{
			AppLog.Error("Mark as paid failed", exception);
			SomethingWentWrong();
			return false;
		}

		ToastService.Success("Invoice paid", InvoiceService.DisplayNumber(invoice) + " is now marked as paid");
		return true;
	}


	/// <summary>
	/// Sets the status.
	/// </summary>
	/// <param name="invoice"/>
	/// <param name="state"/>
	public static void SetStatus(Invoice invoice, InvoiceState state)
	{
		// The stored invoice is re-read so the comparison uses its current status; a missing
		// invoice or an unchanged status means no write and no toast.
		Invoice? current = InvoiceService.Find(invoice.Guid);
		if (current == null || current.Status == state) return;

		try
		{
			InvoiceService.SetStatus(invoice.Guid, state);
		}
		catch (Exception exception)
		{
			AppLog.Error("Set status failed", exception);
			SomethingWentWrong();
			return;
		}

		ToastService.Success("Status updated", InvoiceService.DisplayNumber(current) + " is now " + state.Label());
	}


	/// <summary>
	/// Duplicates and opens the copy.
	/// </summary>
	/// <param name="invoice"/>
	/// <returns>The new invoice; <see langword="null"/> on failure (after surfacing the error).</returns>
	public static Invoice? Duplicate(Invoice invoice)
	{
		Invoice? copy;
		try
		{
			// A thrown exception and a null result both end in the same path: one error toast and
			// a null return.
			copy = InvoiceService.Duplicate(invoice.Guid);
		}
		catch (Exception exception)
		{
			AppLog.Error("Duplicate failed", exception);
			copy = null;
		}

		if (copy == null)
		{
			SomethingWentWrong();
			return null;
		}

		ToastService.Success("Invoice duplicated", "Created " + InvoiceService.DisplayNumber(copy));
		// The copy is opened only after it was created and announced, and is then returned to the
		// caller.
		NavigationService.OpenInvoice(copy.Guid);
		return copy;
	}


	/// <summary>
	/// Confirms, deletes, reports.
	/// </summary>
	/// <param name="invoice"/>
	/// <returns>Whether it was deleted, for deciding whether a caller navigates away.</returns>
	public static async Task<bool> ConfirmAndDeleteAsync(Invoice invoice)
	{
		// Cancelling the dialog returns false with nothing deleted and no toast.
		if (!await DialogService.ConfirmAsync("Delete Invoice", "This invoice will be permanently deleted.", "Delete", true)) return false;

		// The display number is captured before the delete, so the success toast can still name
		// the invoice after its record is gone.
		string number = InvoiceService.DisplayNumber(invoice);

		try
		{
			InvoiceService.Delete(invoice.Guid);
		}
		catch (Exception exception)
		{
			AppLog.Error("Delete invoice failed", exception);
			SomethingWentWrong();
			return false;
		}

		ToastService.Success("Invoice deleted", number + " was deleted");
		return true;
	}


	/// <summary>
	/// Renders the invoice to PDF bytes against its own frozen client and company snapshot.
	/// </summary>
	/// <param name="invoice"/>
	public static byte[] RenderPdf(Invoice invoice)
	{
		// The company, customer and lines are loaded from the invoice's own records; a null
		// customer is passed on unchanged to the renderer.
		Company company = InvoiceService.CompanyOf(invoice);
		Customer? customer = InvoiceService.CustomerOf(invoice);
		var lines = InvoiceService.Lines(invoice);
		return RenderPdf(company, invoice, lines, customer);
	}


	/// <summary>
	/// Renders from explicit data. Used by the print preview, which shows the unsaved form.
	/// </summary>
	/// <param name="company"/>
	/// <param name="invoice"/>
	/// <param name="lines"/>
	/// <param name="customer"/>
	public static byte[] RenderPdf(Company company, Invoice invoice, IReadOnlyList<InvoiceCalculator.Line> lines, Customer? customer)
	{
		// Both overloads pass through here, so fonts are configured before every render, including
		// the print preview of an unsaved form; the layout template comes from the company.
		Bills.Core.Pdf.PdfFonts.EnsureConfigured();
		return Bills.Core.Pdf.InvoicePdfRenderer.Render(company, invoice, lines, customer, company.Template);
	}


	/// <summary>
	/// Renders off the UI thread.
	/// </summary>
	/// <param name="invoice"/>
	/// <returns><see langword="null"/> on failure (after surfacing the error).</returns>
	private static async Task<byte[]?> RenderPdfAsync(Invoice invoice)
	{
		try
		{
			// Re-read: the invoice may have been edited since this view model was built.
			Invoice fresh = InvoiceService.Find(invoice.Guid) ?? invoice;
			// Any exception from the re-read or the render is caught here, logged and shown, so
			// callers only need to check for null.
			return await Task.Run(() => RenderPdf(fresh));
		}
		catch (Exception exception)
		{
			AppLog.Error("Invoice PDF render failed", exception);
			SomethingWentWrong();
			return null;
		}
	}


	/// <summary>
	/// Writes the PDF somewhere openable. Always lands in a fresh folder under our own temp folder.
	/// </summary>
	/// <param name="fileName"/>
	/// <param name="bytes"/>
	public static string WriteUniqueTempFile(string fileName, byte[] bytes)
	{
		// A new 32-hex-digit folder per call means two files with the same name never overwrite
		// each other or a copy that is still open.
		string directory = Path.Combine(FileService.TempFolder, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(directory);

		// Failures creating the folder or writing the file are not caught here; Share, Print and
		// Email each wrap this call in their own handlers.
		string path = Path.Combine(directory, FileService.SanitiseFileName(fileName));
		File.WriteAllBytes(path, bytes);
		return path;
	}


	/// <summary>
	/// Share - the native share sheet, handing over the PDF.
	/// </summary>
	/// <param name="invoice"/>
	public static async Task ShareAsync(Invoice invoice)
	{
		byte[]? bytes = await RenderPdfAsync(invoice);
		if (bytes == null) return;

		var company = InvoiceService.CompanyOf(invoice);
		string number = InvoiceService.DisplayNumber(invoice, company);
		string fileName = InvoiceService.ShareFileName(invoice, company);

		try
		{
			// Only a true result ends here; a false result, or an exception that is logged without
			// a toast, falls through to the Save panel so the user can still keep the PDF.
			if (await ShareService.ShareFileAsync(WriteUniqueTempFile(fileName, bytes), number))
			{
				return;
			}
		}
		catch (Exception exception)
		{
			AppLog.Error("Share invoice failed", exception);
		}

		await ExportBytesAsync(fileName, bytes);
	}


	/// <summary>
	/// Download - save a copy to a folder the user picks.
	/// </summary>
	/// <param name="invoice"/>
	public static async Task ExportAsync(Invoice invoice)
	{
		byte[]? bytes = await RenderPdfAsync(invoice);
		if (bytes == null) return;

		var company = InvoiceService.CompanyOf(invoice);
		await ExportBytesAsync(InvoiceService.ShareFileName(invoice, company), bytes);
	}


	/// <summary>
	/// Shows the Save panel and reports the outcome.
	/// </summary>
	/// <param name="fileName">A name with its real .pdf extension. FileSavePicker appends the choice as an extra extension, so the extension is stripped before it is passed on.</param>
	/// <param name="bytes"/>
	private static async Task ExportBytesAsync(string fileName, byte[] bytes)
	{
		try
		{
			// For a share name such as "Invoice 7.pdf", the picker receives "Invoice 7" and
			// ".pdf", so the saved file does not end in ".pdf.pdf".
			await FileService.SaveAsAsync(Path.GetFileNameWithoutExtension(fileName), ".pdf", bytes);
		}
		catch (Exception exception)
		{
			AppLog.Error("Save invoice PDF failed", exception);
			SomethingWentWrong();
		}
	}


	/// <summary>
	/// Print - hand the PDF to the printer, falling back to opening the file.
	/// </summary>
	/// <param name="invoice"/>
	public static async Task PrintAsync(Invoice invoice)
	{
		byte[]? bytes = await RenderPdfAsync(invoice);
		if (bytes == null) return;

		var company = InvoiceService.CompanyOf(invoice);
		string number = InvoiceService.DisplayNumber(invoice, company);

		try
		{
			// The printer is tried first; if it reports false, the PDF is opened with its default
			// handler, and only a failed launch or an exception shows the error toast.
			if (await PrintService.PrintPdfAsync(bytes, number))
			{
				return;
			}

			if (!await FileService.LaunchAsync(WriteUniqueTempFile(InvoiceService.ShareFileName(invoice, company), bytes)))
			{
				SomethingWentWrong();
			}
		}
		catch (Exception exception)
		{
			AppLog.Error("Print invoice failed", exception);
			SomethingWentWrong();
		}
	}


	/// <summary>
	/// Email - opening a composer on this device.
	/// </summary>
	/// <param name="invoice"/>
	public static async Task EmailAsync(Invoice invoice)
	{
		// The invoice is re-read so the address and body reflect the latest edits; if it is no
		// longer found, the passed object is used.
		Invoice fresh = InvoiceService.Find(invoice.Guid) ?? invoice;
		Customer? customer = InvoiceService.CustomerOf(fresh);

		string? email = CustomerService.MailableEmail(customer);
		// With no mailable address, the user is alerted before any rendering, so no PDF work is
		// done for a customer who cannot be emailed.
		if (email == null)
		{
			await DialogService.AlertAsync(ErrorTitle, InvalidEmailMessage, "OK");
			return;
		}

		byte[]? bytes = await RenderPdfAsync(fresh);
		if (bytes == null) return;

		var company = InvoiceService.CompanyOf(fresh);
		string subject = InvoiceService.MailSubject(company);
		string body = PlainText(InvoiceService.MailBody(fresh, company, customer));

		string path;
		try
		{
			// The attachment uses MailAttachmentFileName, not the ShareFileName used for sharing,
			// saving and printing.
			path = WriteUniqueTempFile(InvoiceService.MailAttachmentFileName(fresh), bytes);
		}
		catch (Exception exception)
		{
			AppLog.Error("Email attachment failed", exception);
			SomethingWentWrong();
			return;
		}

		// The native share sheet, which is the only way to attach a file.
		try
		{
			// Only a true result ends here; a false result or a logged exception moves on to the
			// mailto fallback.
			if (await ShareService.ShareFileAsync(path, subject, body))
			{
				return;
			}
		}
		catch (Exception exception)
		{
			AppLog.Error("Email share failed", exception);
		}

		// No share route on this hardware, or the user cancelled. Fall back to a composer, and put the
		// attachment on the clipboard so a text-only mailto still leaves it attachable.
		string mailto = $"mailto:{email}?subject={Uri.EscapeDataString(subject)}&body={Uri.EscapeDataString(body)}";
		// The subject and body are escaped with Uri.EscapeDataString, so spaces, ampersands and
		// the newlines from PlainText survive in the query string; the address itself is inserted
		// as it is.
		if (!await FileService.LaunchAsync(mailto))
		{
			// If no mail handler launches, the user is alerted and the clipboard and Explorer
			// steps are skipped.
			await DialogService.AlertAsync(ErrorTitle, NoComposerMessage, "OK");
			return;
		}

		try
		{
			// A clipboard failure is only logged, so the file is still revealed below.
			var package = new Windows.ApplicationModel.DataTransfer.DataPackage();
			package.SetText(path);
			Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(package);
		}
		catch (Exception exception)
		{
			AppLog.Error("Copy attachment path failed", exception);
		}

		// The attachment is shown in Explorer so the user can attach it by hand to the message the
		// composer opened.
		FileService.RevealInExplorer(path);
	}


	/// <summary>
	/// Strips the <c>&lt;br/&gt;</c> that <see cref="InvoiceService.MailBody"/> uses for line breaks in the HTML
	/// header/footer, for a plain-text consumer like <c>mailto</c>.
	/// </summary>
	/// <param name="html"/>
	public static string PlainText(string html)
		=> html.Replace("<br/>", "\n").Replace("<br />", "\n").Replace("<br>", "\n");
}
