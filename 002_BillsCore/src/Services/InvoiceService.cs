/*
 * Reads and writes invoices and derives their totals, search results, sort orders, month groups
 * and email text. Nearly every database method opens its own short-lived context from the shared
 * store and disposes it before returning. Every write that saves a change then calls
 * Store.NotifyChanged. Totals come from InvoiceCalculator with a Guid-keyed item map, and
 * overloads that take a map let callers load it once for many invoices. Create and Update run
 * Validate on the same context that saves, and Validate also picks the invoice number.
 */
using Bills.Core.Data;
using Bills.Core.Models;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Services;

public static class InvoiceService
{
	public const string ValidationTitle = "Check this invoice";

	/// <summary>
	/// Read from CoreContext on every access, so a replaced store is picked up by the next call.
	/// </summary>
	private static DataStore Store => CoreContext.Store;

	public static Dictionary<string, Item> ItemMap()
	{
		using var db = Store.Open();
		return ItemMap(db);
	}

	/// <summary>
	/// Copies the listed columns into fresh Item objects, materializes them, then keys them by Guid
	/// in memory; a repeated Guid would make ToDictionary throw.
	/// </summary>
	internal static Dictionary<string, Item> ItemMap(AppDbContext db)
	{
		return db.Items
			.AsNoTracking()
			.Select(i => new Item
			{
				Guid = i.Guid,
				CompanyId = i.CompanyId,
				Name = i.Name,
				ItemDescription = i.ItemDescription,
				Price = i.Price,
				IsArchived = i.IsArchived,
				IsHistoric = i.IsHistoric,
				TaxRate = i.TaxRate,
				CreatedDate = i.CreatedDate,
				UpdatedDate = i.UpdatedDate
			})
			.ToList()
			.ToDictionary(i => i.Guid);
	}

	internal static Dictionary<string, Customer> CustomerMap(AppDbContext db)
	{
		// Loads the whole customer table untracked, keyed by Guid, for lookups that would
		// otherwise query once per invoice.
		return db.Customers.AsNoTracking().ToList().ToDictionary(c => c.Guid);
	}

	public static Invoice? Find(string guid)
	{
		// Null or empty guid returns null without opening a context.
		if (string.IsNullOrEmpty(guid))
		{
			return null;
		}

		using var db = Store.Open();
		// Customer is included so CustomerOf and name-based search or sort can use it without
		// another query.
		return db.Invoices.AsNoTracking().Include(i => i.Customer).FirstOrDefault(i => i.Guid == guid);
	}

	/// <summary>
	/// Prefers the already loaded Customer, falls back to a lookup by CustomerId, and gives null
	/// when neither is set.
	/// </summary>
	public static Customer? CustomerOf(Invoice invoice)
	{
		if (invoice.Customer != null)
		{
			return invoice.Customer;
		}

		if (!string.IsNullOrEmpty(invoice.CustomerId))
		{
			return CustomerService.Find(invoice.CustomerId);
		}

		return null;
	}

	/// <summary>
	/// Falls back to the active company when CompanyId is empty or names no company that
	/// CompanyManager can find.
	/// </summary>
	public static Company CompanyOf(Invoice invoice)
	{
		if (!string.IsNullOrEmpty(invoice.CompanyId))
		{
			var company = CompanyManager.Find(invoice.CompanyId);
			if (company != null)
			{
				return company;
			}
		}

		return CompanyManager.ActiveCompany;
	}

	public static string DisplayNumber(Invoice invoice) => CompanyOf(invoice).DisplayNumber(invoice.InvoiceId);

	public static string DisplayNumber(Invoice invoice, Company company) => company.DisplayNumber(invoice.InvoiceId);

	/// <summary>
	/// Opens a context and loads the full item map on each call; for many invoices, pass a shared
	/// map instead.
	/// </summary>
	public static List<InvoiceCalculator.Line> Lines(Invoice invoice)
	{
		using var db = Store.Open();
		return InvoiceCalculator.Lines(invoice, ItemMap(db));
	}

	public static List<InvoiceCalculator.Line> Lines(Invoice invoice, IReadOnlyDictionary<string, Item> items)
		=> InvoiceCalculator.Lines(invoice, items);

	public static InvoiceTotals Totals(Invoice invoice)
	{
		using var db = Store.Open();
		return Totals(invoice, ItemMap(db));
	}

	public static InvoiceTotals Totals(Invoice invoice, IReadOnlyDictionary<string, Item> items)
		=> Totals(InvoiceCalculator.Lines(invoice, items));

	/// <summary>
	/// All four figures are computed from the same line list, so subtotal, tax and total stay
	/// consistent with each other.
	/// </summary>
	public static InvoiceTotals Totals(IReadOnlyList<InvoiceCalculator.Line> lines)
	{
		return new InvoiceTotals(
			InvoiceCalculator.Subtotal(lines),
			InvoiceCalculator.TaxAmount(lines),
			InvoiceCalculator.TotalIncludingTax(lines),
			InvoiceCalculator.UniformRate(lines));
	}

	/// <summary>
	/// Loads the item map once for all invoices; a later invoice with the same Guid overwrites the
	/// earlier entry.
	/// </summary>
	public static Dictionary<string, InvoiceTotals> TotalsFor(IEnumerable<Invoice> invoices)
	{
		var map = ItemMap();
		var totals = new Dictionary<string, InvoiceTotals>();
		foreach (var invoice in invoices)
		{
			totals[invoice.Guid] = Totals(invoice, map);
		}

		return totals;
	}

	public static long GenerateInvoiceId(string companyId)
	{
		using var db = Store.Open();
		return GenerateInvoiceId(db, companyId);
	}

	/// <summary>
	/// Starts from the count of rows for the company and steps upward until a number is free, so
	/// gaps below the count are never reused. Example: numbers {1,2,5} give count 3, and 4 is free,
	/// so 4. Numbers {2,3} give count 2, then 3 is taken and 4 is free, so 4, and 1 stays unused.
	/// Archived invoices count too.
	/// </summary>
	internal static long GenerateInvoiceId(AppDbContext db, string companyId)
	{
		// The list keeps duplicates so the starting count is the row count, while the set only
		// answers membership.
		var used = db.Invoices.Where(i => i.CompanyId == companyId).Select(i => i.InvoiceId).ToList();
		var taken = new HashSet<long>(used);
		long next = used.Count;
		do
		{
			next++;
		} while (taken.Contains(next));

		return next;
	}

	public static bool IsInvoiceIdTaken(long id, string companyId)
	{
		using var db = Store.Open();
		return db.Invoices.Any(i => i.CompanyId == companyId && i.InvoiceId == id);
	}

	public static List<Invoice> ForActiveCompany(
		InvoiceState? status = null,
		string? customerGuid = null,
		string? search = null,
		InvoiceSort sort = InvoiceSort.Number)
	{
		string companyId = CompanyManager.ActiveCompany.Guid;
		using var db = Store.Open();
		var query = db.Invoices.AsNoTracking()
			.Include(i => i.Customer)
			.Where(i => i.CompanyId == companyId && !i.IsArchived);

		if (status != null)
		{
			// Filters on the stored StatusRaw column using the enum's numeric value.
			long raw = (long)status;
			query = query.Where(i => i.StatusRaw == raw);
		}

		if (!string.IsNullOrEmpty(customerGuid))
		{
			query = query.Where(i => i.CustomerId == customerGuid);
		}

		// Status and customer filters run in the database; the text search runs in memory on the
		// materialized list.
		IEnumerable<Invoice> list = query.ToList();
		if (!string.IsNullOrWhiteSpace(search))
		{
			list = Search(list, search).ToList();
		}

		// The item map is loaded only for amount sorting, reusing the open context.
		var map = sort == InvoiceSort.Amount ? ItemMap(db) : null;
		return [.. Sort(list, sort, map)];
	}

	public static Invoice? LatestForCompany(string companyId)
	{
		using var db = Store.Open();
		// "Latest" means the highest InvoiceId among unarchived invoices of the company, not the
		// newest date.
		return db.Invoices.AsNoTracking()
			.Include(i => i.Customer)
			.Where(i => i.CompanyId == companyId && !i.IsArchived)
			.OrderByDescending(i => i.InvoiceId)
			.FirstOrDefault();
	}

	/// <summary>
	/// Empty or whitespace queries return the input sequence itself. Otherwise tokens are ORed: an
	/// invoice is kept if any one token matches it, so "paid smith" keeps paid invoices as well as
	/// Smith's.
	/// </summary>
	public static IEnumerable<Invoice> Search(IEnumerable<Invoice> invoices, string? query)
	{
		string trimmed = (query ?? "").Trim();
		if (trimmed == "")
		{
			return invoices;
		}

		string[] tokens = trimmed.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (tokens.Length == 0)
		{
			return invoices;
		}

		// The customer map is loaded at most once per call, and only when some invoice has a
		// CustomerId but no loaded Customer.
		Dictionary<string, Customer>? customers = null;
		Customer? CustomerOf(Invoice i)
		{
			if (i.Customer != null)
			{
				return i.Customer;
			}

			if (string.IsNullOrEmpty(i.CustomerId))
			{
				return null;
			}

			if (customers == null)
			{
				using var db = Store.Open();
				customers = CustomerMap(db);
			}

			return customers.TryGetValue(i.CustomerId, out var c) ? c : null;
		}

		// ToList forces matching to run here, while the lazily opened context and the captured map
		// are still in scope.
		return invoices.Where(i => tokens.Any(t => Matches(i, t, CustomerOf(i)))).ToList();
	}

	/// <summary>
	/// Checks in order: the token equals a status label of the invoice's current status (ignoring
	/// case), it is the invoice number with or without a leading '#', then it appears in the
	/// customer's first, last or company name, then in the notes.
	/// </summary>
	private static bool Matches(Invoice invoice, string token, Customer? customer)
	{
		string lower = token.ToLowerInvariant();

		foreach (InvoiceState state in Enum.GetValues<InvoiceState>())
		{
			if (state.Label().ToLowerInvariant() == lower && invoice.StatusRaw == (long)state)
			{
				return true;
			}
		}

		if (lower.StartsWith('#'))
		{
			// A bare "#" leaves no digits, so it skips the number check and is tried as text.
			string digits = lower[1..];
			if (digits.Length > 0 && TryParseSearchNumber(digits, out long n) && invoice.InvoiceId == n)
			{
				return true;
			}
		}
		else if (TryParseSearchNumber(lower, out long n) && invoice.InvoiceId == n)
		{
			return true;
		}

		if (customer != null)
		{
			if (Contains(customer.FirstName, token) || Contains(customer.LastName, token) || Contains(customer.CompanyName, token))
			{
				return true;
			}
		}

		return Contains(invoice.Notes, token);
	}

	/// <summary>
	/// Only a leading sign is allowed, so "1,000" or " 12" fail to parse and fall through to text
	/// matching, while "-5" parses.
	/// </summary>
	private static bool TryParseSearchNumber(string s, out long value)
		=> long.TryParse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out value);

	/// <summary>
	/// Null or empty text never matches; the comparison uses current-culture, case-insensitive
	/// rules.
	/// </summary>
	private static bool Contains(string? haystack, string needle)
		=> !string.IsNullOrEmpty(haystack) && haystack.Contains(needle, StringComparison.CurrentCultureIgnoreCase);

	/// <summary>
	/// Every order is descending except Customer, which is alphabetical, and ties are broken by the
	/// higher InvoiceId first. With DueDate, invoices without a due date come after dated ones.
	/// Amount sorting loads an item map when none is passed.
	/// </summary>
	public static IEnumerable<Invoice> Sort(IEnumerable<Invoice> invoices, InvoiceSort sort, IReadOnlyDictionary<string, Item>? items = null)
	{
		return sort switch
		{
			InvoiceSort.InvoiceDate => invoices.OrderByDescending(i => i.InvoiceDate).ThenByDescending(i => i.InvoiceId),
			InvoiceSort.DueDate => invoices.OrderByDescending(i => i.DueDate).ThenByDescending(i => i.InvoiceId),
			InvoiceSort.Amount => AmountOrdered(invoices, items ?? ItemMap()),
			InvoiceSort.Customer => CustomerOrdered(invoices),
			_ => invoices.OrderByDescending(i => i.InvoiceId)
		};
	}

	private static IEnumerable<Invoice> AmountOrdered(IEnumerable<Invoice> invoices, IReadOnlyDictionary<string, Item> map)
	{
		// Each invoice's tax-inclusive total is computed once and paired with it, rather than
		// recomputed on every comparison.
		return invoices
			.Select(i => (Invoice: i, Amount: InvoiceCalculator.TotalIncludingTax(InvoiceCalculator.Lines(i, map))))
			.OrderByDescending(x => x.Amount)
			.ThenByDescending(x => x.Invoice.InvoiceId)
			.Select(x => x.Invoice)
			.ToList();
	}

	private static IEnumerable<Invoice> CustomerOrdered(IEnumerable<Invoice> invoices)
	{
		Dictionary<string, Customer>? customers = null;
		// Uses the loaded Customer, otherwise the lazily loaded map; a missing customer is passed
		// to InvoiceName as null.
		string NameOf(Invoice invoice)
		{
			var customer = invoice.Customer;
			if (customer == null && !string.IsNullOrEmpty(invoice.CustomerId))
			{
				if (customers == null)
				{
					using var db = Store.Open();
					customers = CustomerMap(db);
				}

				customers.TryGetValue(invoice.CustomerId, out customer);
			}

			return CustomerService.InvoiceName(customer);
		}

		return invoices
			.Select(i => (Invoice: i, Name: NameOf(i)))
			.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase)
			.ThenByDescending(x => x.Invoice.InvoiceId)
			.Select(x => x.Invoice)
			.ToList();
	}

	/// <summary>
	/// Months appear in the order their first invoice is met, and invoices keep input order inside
	/// each month, so callers sort before grouping. Each group's amount is the sum of tax-inclusive
	/// totals.
	/// </summary>
	public static List<InvoiceMonthGroup> GroupByMonth(IEnumerable<Invoice> invoices, Company company, IReadOnlyDictionary<string, Item>? items = null)
	{
		IReadOnlyDictionary<string, Item> map = items ?? ItemMap();
		var keys = new List<string>();
		var buckets = new Dictionary<string, List<Invoice>>();
		foreach (var invoice in invoices)
		{
			string key = MonthKey(invoice.InvoiceDate, company);
			if (!buckets.TryGetValue(key, out var bucket))
			{
				bucket = [];
				buckets[key] = bucket;
				keys.Add(key);
			}

			bucket.Add(invoice);
		}

		return [.. keys.Select(k => new InvoiceMonthGroup(k, buckets[k], buckets[k].Sum(i => InvoiceCalculator.TotalIncludingTax(InvoiceCalculator.Lines(i, map)))))];
	}

	public static string MonthKey(DateTime? date, Company company)
		=> date is DateTime d ? CompanyFormatter.MonthYear(company, d) : "No Date";

	/// <summary>
	/// Returns the first failing message, or null with resolvedId set; on failure resolvedId stays
	/// 0. A negative or zero draft number means "assign the next free number". Example: editing
	/// invoice 7 and keeping 7 passes the taken check because currentNumber is 7, but changing it
	/// to an existing 8 fails.
	/// </summary>
	internal static string? Validate(AppDbContext db, InvoiceDraft draft, bool editing, long? currentNumber, string companyId, out long resolvedId)
	{
		resolvedId = 0;
		long invoiceId = draft.InvoiceId < 0 ? 0 : draft.InvoiceId;
		var items = draft.Basket.Items;

		// Only new invoices are stopped here; edits with an empty basket reach the later message.
		if (!editing && items.Count == 0)
		{
			return "This invoice has no items added to it.";
		}

		bool taken = db.Invoices.Any(i => i.CompanyId == companyId && i.InvoiceId == invoiceId);
		if (taken)
		{
			if (editing)
			{
				if (currentNumber != invoiceId)
				{
					return "This invoice ID is already taken.";
				}
			}
			else
			{
				long next = GenerateInvoiceId(db, companyId);
				return $"This invoice ID is already taken. Next free available invoice id is {next}";
			}
		}

		if (invoiceId == 0)
		{
			invoiceId = GenerateInvoiceId(db, companyId);
		}

		// Both sides are taken to end of day, so an Overdue invoice may be due today but not
		// tomorrow.
		if (draft.Status == InvoiceState.Overdue && draft.DueDate.EndOfDay() > DateTime.Now.EndOfDay())
		{
			return "The due date cannot be in the future if the invoice is Overdue.";
		}

		string customerGuid = draft.CustomerGuid;
		if (string.IsNullOrEmpty(customerGuid) || !db.Customers.Any(c => c.Guid == customerGuid))
		{
			return "You must select a customer";
		}

		if (items.Count == 0)
		{
			return "You must select atleast one item for the invoice.";
		}

		// The invoice date is compared against the end of the due day, so both dates on the same
		// day pass.
		if (draft.InvoiceDate > draft.DueDate.EndOfDay())
		{
			return "The invoice date cannot be after the due date.";
		}

		resolvedId = invoiceId;
		return null;
	}

	public static ServiceResult<Invoice> Create(InvoiceDraft draft)
	{
		// An empty CompanyGuid on the draft means the active company.
		string companyId = string.IsNullOrEmpty(draft.CompanyGuid) ? CompanyManager.ActiveCompany.Guid : draft.CompanyGuid;
		Invoice invoice;
		try
		{
			using var db = Store.Open();
			string? error = Validate(db, draft, false, null, companyId, out long number);
			if (error != null)
			{
				return ServiceResult<Invoice>.Fail(error, ValidationTitle);
			}

			invoice = new Invoice
			{
				CompanyId = companyId,
				CustomerId = draft.CustomerGuid,
				InvoiceDate = draft.InvoiceDate,
				InvoiceId = number,
				DueDate = draft.DueDate.EndOfDay(),
				Basket = draft.Basket.ToJson(),
				Status = draft.Status,
				Notes = draft.Notes ?? "",
				CreatedDate = DateTime.Now
			};
			db.Invoices.Add(invoice);
			db.SaveChanges();
		}
		catch (DbUpdateException)
		{
			return ServiceResult<Invoice>.Fail("Failed to create invoice. Please try again.");
		}

		// Reached only after a successful save, so validation failures do not notify.
		Store.NotifyChanged();
		// Re-read so the returned invoice has its Customer loaded; the saved entity is the
		// fallback.
		return ServiceResult<Invoice>.Success(Find(invoice.Guid) ?? invoice);
	}

	public static ServiceResult<Invoice> Update(string guid, InvoiceDraft draft)
	{
		try
		{
			using var db = Store.Open();
			// Tracked on purpose: the assignments below are what SaveChanges writes.
			var invoice = db.Invoices.FirstOrDefault(i => i.Guid == guid);
			if (invoice == null)
			{
				return ServiceResult<Invoice>.Fail("Failed to update invoice. Please try again.");
			}

			// An invoice with no CompanyId is moved to the active company, since companyId is
			// written back below.
			string companyId = string.IsNullOrEmpty(invoice.CompanyId) ? CompanyManager.ActiveCompany.Guid : invoice.CompanyId;
			string? error = Validate(db, draft, true, invoice.InvoiceId, companyId, out long number);
			if (error != null)
			{
				return ServiceResult<Invoice>.Fail(error, ValidationTitle);
			}

			invoice.Basket = draft.Basket.ToJson();
			invoice.CompanyId = companyId;
			invoice.InvoiceId = number;
			invoice.InvoiceDate = draft.InvoiceDate;
			invoice.DueDate = draft.DueDate.EndOfDay();
			invoice.Status = draft.Status;
			invoice.CustomerId = draft.CustomerGuid;
			invoice.Notes = draft.Notes ?? "";
			db.SaveChanges();
		}
		catch (DbUpdateException)
		{
			return ServiceResult<Invoice>.Fail("Failed to update invoice. Please try again.");
		}

		Store.NotifyChanged();
		var updated = Find(guid);
		return updated != null
			? ServiceResult<Invoice>.Success(updated)
			: ServiceResult<Invoice>.Fail("Failed to update invoice. Please try again.");
	}

	/// <summary>
	/// The copy keeps customer, basket and notes but resets status to Unpaid, dates to now with a
	/// due date 15 days later at end of day, and takes a new number; it gives null if the source is
	/// missing.
	/// </summary>
	public static Invoice? Duplicate(string guid)
	{
		Invoice copy;
		using (var db = Store.Open())
		{
			var source = db.Invoices.AsNoTracking().FirstOrDefault(i => i.Guid == guid);
			if (source == null)
			{
				return null;
			}

			string companyId = string.IsNullOrEmpty(source.CompanyId) ? CompanyManager.ActiveCompany.Guid : source.CompanyId;
			var now = DateTime.Now;
			copy = new Invoice
			{
				CompanyId = companyId,
				CustomerId = source.CustomerId,
				Basket = source.Basket,
				Notes = source.Notes,
				Status = InvoiceState.Unpaid,
				InvoiceDate = now,
				DueDate = now.AddDays(15).EndOfDay(),
				InvoiceId = GenerateInvoiceId(db, companyId),
				CreatedDate = now
			};
			db.Invoices.Add(copy);
			db.SaveChanges();
		}

		Store.NotifyChanged();
		return Find(copy.Guid) ?? copy;
	}

	/// <summary>
	/// A missing guid returns without saving or notifying.
	/// </summary>
	public static void Delete(string guid)
	{
		using (var db = Store.Open())
		{
			var invoice = db.Invoices.FirstOrDefault(i => i.Guid == guid);
			if (invoice == null)
			{
				return;
			}

			db.Invoices.Remove(invoice);
			db.SaveChanges();
		}

		Store.NotifyChanged();
	}

	public static void SetStatus(string guid, InvoiceState state)
	{
		using (var db = Store.Open())
		{
			var invoice = db.Invoices.FirstOrDefault(i => i.Guid == guid);
			// An unchanged status skips both the save and the notification.
			if (invoice == null || invoice.StatusRaw == (long)state)
			{
				return;
			}

			invoice.Status = state;
			db.SaveChanges();
		}

		Store.NotifyChanged();
	}

	public static bool CanMarkAsPaid(Invoice invoice) => CanMarkAsPaid(invoice.Status);

	public static bool CanMarkAsPaid(InvoiceState state)
		=> state is InvoiceState.Unpaid or InvoiceState.Overdue;

	/// <summary>
	/// Reads and writes in two separate contexts via Find and SetStatus; returns false for missing
	/// invoices or those not Unpaid or Overdue.
	/// </summary>
	public static bool MarkAsPaid(string guid)
	{
		var invoice = Find(guid);
		if (invoice == null || !CanMarkAsPaid(invoice))
		{
			return false;
		}

		SetStatus(guid, InvoiceState.Paid);
		return true;
	}

	/// <summary>
	/// Scans Unpaid invoices of every company and marks each Overdue once the clock passes the end
	/// of its due day, so any time on the due day leaves it unpaid. It saves and notifies only when
	/// at least one changed, and returns that count.
	/// </summary>
	public static int SweepOverdue(DateTime? now = null)
	{
		DateTime clock = now ?? DateTime.Now;
		int updated = 0;
		using (var db = Store.Open())
		{
			long raw = (long)InvoiceState.Unpaid;
			foreach (var invoice in db.Invoices.Where(i => i.StatusRaw == raw && i.DueDate != null).ToList())
			{
				if (invoice.DueDate is DateTime due && clock > due.EndOfDay())
				{
					invoice.Status = InvoiceState.Overdue;
					updated++;
				}
			}

			if (updated > 0)
			{
				db.SaveChanges();
			}
		}

		if (updated > 0)
		{
			Store.NotifyChanged();
		}

		return updated;
	}

	public static int DaysFor(string net) => PaymentTermService.DaysFor(net);

	public static string DisplayName(string net) => PaymentTermService.DisplayName(net);

	public static string CurrentTermLabel(DateTime invoiceDate, DateTime dueDate)
		=> PaymentTermService.CurrentTermLabel(invoiceDate, dueDate);

	/// <summary>
	/// Example: 1 March plus 30 days gives the end of 31 March.
	/// </summary>
	public static DateTime DueDateForTerm(DateTime invoiceDate, int days) => invoiceDate.AddDays(days).EndOfDay();

	/// <summary>
	/// Before 12 gives Morning, 12 to 16 Afternoon, 17 onward Evening.
	/// </summary>
	public static string Greeting(DateTime? now = null)
	{
		int hour = (now ?? DateTime.Now).Hour;
		if (hour < 12)
		{
			return "Morning";
		}

		if (hour < 17)
		{
			return "Afternoon";
		}

		if (hour < 24)
		{
			return "Evening";
		}

		return "Day";
	}

	public static string MailSubject(Company company)
	{
		// A null or blank company name gives the generic subject.
		string trimmed = (company.Name ?? "").Trim();
		return trimmed == "" ? "Your Invoice" : "Your invoice from " + trimmed;
	}

	/// <summary>
	/// Builds an HTML body with br tags; each present name part is followed by a space, and a null
	/// customer leaves the name empty. The trimmed company name signs it off.
	/// </summary>
	public static string MailBody(Invoice invoice, Company company, Customer? customer, DateTime? now = null)
	{
		string trimmed = (company.Name ?? "").Trim();
		string firstName = customer?.FirstName ?? "";
		string lastName = customer?.LastName ?? "";
		string name = "";
		if (firstName != "")
		{
			name = firstName + " ";
		}

		if (lastName != "")
		{
			name = name + lastName + " ";
		}

		string number = company.DisplayNumber(invoice.InvoiceId);
		return $"Good {Greeting(now)} {name} <br/><br/>Please find attatched to this email invoice {number}.<br/><br/> If you have any queries or would like to discuss this invoice, please do not hesitate to contact us. <br/><br/>All the best, <br/>{trimmed}";
	}

	/// <summary>
	/// The six random characters from Random.Shared make repeated exports of the same invoice get
	/// different file names.
	/// </summary>
	public static string MailAttachmentFileName(Invoice invoice)
	{
		const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		char[] suffix = new char[6];
		for (int i = 0; i < suffix.Length; i++)
		{
			suffix[i] = chars[Random.Shared.Next(chars.Length)];
		}

		return $"invoice-{invoice.InvoiceId}-{new string(suffix)}.pdf";
	}

	public static string ShareFileName(Invoice invoice, Company company)
	{
		// Slashes and colons become dashes so the display number is usable as a file name, for
		// example "INV/12:7" becomes "INV-12-7.pdf".
		return company.DisplayNumber(invoice.InvoiceId).Replace('/', '-').Replace(':', '-') + ".pdf";
	}
}
