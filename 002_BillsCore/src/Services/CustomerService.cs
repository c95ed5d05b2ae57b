using System.Text.RegularExpressions;
using Bills.Core.Data;
using Microsoft.EntityFrameworkCore;

namespace Bills.Core.Services;

/// <summary>
/// A warning the app gives before a customer is deleted. Any invoices still held by this
/// customer must be resolved first, so they are never orphaned (SPEC 5.2).
/// </summary>
public sealed record CustomerDeleteCheck(string Guid, string Name, int InvoiceCount)
{
    public const string BlockedTitle = "Can't Delete Customer";
    public const string ConfirmTitle = "Delete Customer?";

    public bool CanDelete => InvoiceCount == 0;

    public string BlockedMessage => $"{Name} still has {CustomerService.InvoiceCountText(InvoiceCount)}. Delete or reassign those invoices first.";

    public string ConfirmMessage => $"Deleting {Name} cannot be undone.";
}

/// <summary>A heading label and the customers filed under it.</summary>
public sealed record CustomerSection(string Key, IReadOnlyList<Customer> Customers);

/// <summary>
/// Create, edit, validate, list, delete and search customers on the active company (SPEC 5.1,
/// 5.2, 7.5). No UI; view models and pages call these statics.
/// </summary>
public static class CustomerService
{
    public const string ValidationTitle = "Oops!";

    static DataStore Store => CoreContext.Store;

    public static List<Customer> ForActiveCompany(string? search = null)
    {
        string companyId = CompanyManager.ActiveCompany.Guid;
        using var db = Store.Open();

        var list = db.Customers.AsNoTracking()
            .Where(c => c.CompanyId == companyId && !c.IsArchived)
            .ToList();

        var q = (search ?? "").Trim();
        if (q != "")
        {
            list = list.Where(c =>
                Has(c.FirstName, q) || Has(c.LastName, q) ||
                Has(c.CompanyName, q) || Has(c.Email, q)).ToList();
        }

        return Sorted(list);
    }

    static bool Has(string? value, string q) =>
        !string.IsNullOrEmpty(value) && value.Contains(q, StringComparison.CurrentCultureIgnoreCase);

    /// <summary>"Last (surname) first": customers with a surname sort A-Z by it; mononymous
    /// ones sort by their first name. (SPEC R-02)</summary>
    public static List<Customer> Sorted(IEnumerable<Customer> customers) =>
        customers
            .OrderBy(SortKey, StringComparer.CurrentCultureIgnoreCase)
            .ThenBy(c => c.FirstName ?? "", StringComparer.CurrentCultureIgnoreCase)
            .ToList();

    /// <summary>Group already-sorted customers under their SortKey letter, in the order the
    /// letters first appear. (SPEC R-006)</summary>
    public static List<CustomerSection> Sections(IEnumerable<Customer> sortedCustomers)
    {
        var keysInOrder = new List<string>();
        var buckets = new Dictionary<string, List<Customer>>();
        foreach (var c in sortedCustomers)
        {
            string key = SectionKey(c);
            if (!buckets.TryGetValue(key, out var bucket))
            {
                bucket = new List<Customer>();
                buckets[key] = bucket;
                keysInOrder.Add(key);
            }
            bucket.Add(c);
        }
        return keysInOrder.Select(k => new CustomerSection(k, buckets[k])).ToList();
    }

    public static Customer? Find(string? guid)
    {
        if (string.IsNullOrEmpty(guid)) return null;
        using var db = Store.Open();
        return db.Customers.AsNoTracking().FirstOrDefault(c => c.Guid == guid);
    }

    /// <summary>Not archived, so counts match what the invoices screen shows.</summary>
    public static int InvoiceCount(string guid, Models.InvoiceState? status = null)
    {
        string companyId = CompanyManager.ActiveCompany.Guid;
        using var db = Store.Open();
        var q = db.Invoices.Where(i => i.CustomerId == guid &&
                                       i.CompanyId == companyId && !i.IsArchived);
        if (status is { } s) q = q.Where(i => i.StatusRaw == (long)s);
        return q.Count();
    }

    public static Dictionary<string, int> InvoiceCounts()
    {
        string companyId = CompanyManager.ActiveCompany.Guid;
        using var db = Store.Open();
        return db.Invoices.AsNoTracking()
            .Where(i => i.CompanyId == companyId && !i.IsArchived && i.CustomerId != null)
            .Select(i => i.CustomerId!)
            .ToList()
            .GroupBy(id => id)
            .ToDictionary(g => g.Key, g => g.Count());
    }

    /// <summary>How much a customer has been billed, paid and is still owed, across the
    /// non-archived invoices in the active company. Tax included, like the invoice itself.</summary>
    public static CustomerBilling Billing(string guid)
    {
        string companyId = CompanyManager.ActiveCompany.Guid;
        using var db = Store.Open();
        var items = InvoiceService.ItemMap(db);

        double invoiced = 0, outstanding = 0;
        foreach (var invoice in db.Invoices.AsNoTracking()
                     .Where(i => i.CustomerId == guid && i.CompanyId == companyId && !i.IsArchived)
                     .ToList())
        {
            double total = InvoiceCalculator.TotalIncludingTax(InvoiceCalculator.Lines(invoice, items));
            invoiced += total;
            if (invoice.Status is Models.InvoiceState.Unpaid or Models.InvoiceState.Overdue)
                outstanding += total;
        }

        return new CustomerBilling(invoiced, outstanding);
    }

    public static ServiceResult<Customer> Save(Customer draft)
    {
        string firstName = Trimmed(draft.FirstName);
        string lastName = Trimmed(draft.LastName);
        string email = Trimmed(draft.Email);
        string address = Trimmed(draft.AddressLine1);
        string postcode = Trimmed(draft.Postcode);

        if (firstName == "") return ServiceResult<Customer>.Fail("Please fill in the customer's first name.", ValidationTitle, "FirstName");
        if (lastName == "") return ServiceResult<Customer>.Fail("Please fill in the customer's last name.", ValidationTitle, "LastName");
        if (email == "") return ServiceResult<Customer>.Fail("Please fill in the customer's email address.", ValidationTitle, "Email");
        if (address == "") return ServiceResult<Customer>.Fail("Please fill in the customer's address.", ValidationTitle, "AddressLine1");
        if (postcode == "") return ServiceResult<Customer>.Fail("Please fill in the customer's postal code.", ValidationTitle, "Postcode");

        Customer result;
        using (var db = Store.Open())
        {
            var existing = string.IsNullOrEmpty(draft.Guid)
                ? null
                : db.Customers.FirstOrDefault(c => c.Guid == draft.Guid);
            var customer = existing ?? new Customer
            {
                Guid = string.IsNullOrEmpty(draft.Guid) ? Guids.New() : draft.Guid,
                CreatedDate = DateTime.Now,
            };
            customer.FirstName = firstName;
            customer.LastName = lastName;
            customer.CompanyName = Trimmed(draft.CompanyName);
            customer.Email = email;
            customer.PhoneNumber = Trimmed(draft.PhoneNumber);
            customer.AddressLine1 = address;
            customer.AddressLine2 = Trimmed(draft.AddressLine2);
            customer.AddressLine3 = Trimmed(draft.AddressLine3);
            customer.County = Trimmed(draft.County);
            customer.Postcode = postcode;
            // A UI that can't choose the holder sends nothing: keep the record's holder on an
            // edit, fall back to the active company on a new customer.
            if (!string.IsNullOrEmpty(draft.CompanyId))
                customer.CompanyId = draft.CompanyId;
            else if (existing == null)
                customer.CompanyId = CompanyManager.ActiveCompany.Guid;

            if (existing == null) db.Customers.Add(customer);
            db.SaveChanges();
            result = customer;
        }

        Store.NotifyChanged();
        return ServiceResult<Customer>.Success(result);
    }

    /// <summary>A minimal customer for quick invoicing; the full record detail can be added later.</summary>
    public static ServiceResult<Customer> CreateQuick(string? firstName, string? lastName, string? companyName, string? email, string? phone)
    {
        string fn = Trimmed(firstName);
        string ln = Trimmed(lastName);
        string cn = Trimmed(companyName);
        if (fn == "" && ln == "" && cn == "")
            return ServiceResult<Customer>.Fail("Enter a first name, last name or company name.", "Missing name", "FirstName");

        string em = Trimmed(email);
        if (em != "" && !IsValidEmail(em))
            return ServiceResult<Customer>.Fail("Please provide a valid email address.", "Invalid email", "Email");

        var customer = new Customer
        {
            CompanyId = CompanyManager.ActiveCompany.Guid,
            FirstName = fn,
            LastName = ln,
            CompanyName = cn,
            Email = em,
            PhoneNumber = Trimmed(phone),
            CreatedDate = DateTime.Now,
        };
        using (var db = Store.Open())
        {
            db.Customers.Add(customer);
            db.SaveChanges();
        }

        Store.NotifyChanged();
        return ServiceResult<Customer>.Success(customer);
    }

    static string Trimmed(string? s) => (s ?? "").Trim();

    /// <summary>Works out the current customer's immediate delete result.</summary>
    public static CustomerDeleteCheck? CheckDelete(string? guid)
    {
        var customer = Find(guid);
        if (customer == null) return null;

        using var db = Store.Open();
        int invoiceCount = db.Invoices.Count(i => i.CustomerId == guid);
        return new CustomerDeleteCheck(guid!, DisplayName(customer), invoiceCount);
    }

    /// <summary>Deletes a customer only when no invoices still hold them (SPEC 5.2).</summary>
    public static ServiceResult Delete(string? guid)
    {
        var check = CheckDelete(guid);
        if (check == null) return ServiceResult.Success();
        if (!check.CanDelete) return ServiceResult.Fail(check.BlockedMessage, CustomerDeleteCheck.BlockedTitle, null);

        using (var db = Store.Open())
        {
            var customer = db.Customers.FirstOrDefault(c => c.Guid == guid);
            if (customer == null) return ServiceResult.Success();
            db.Customers.Remove(customer);
            db.SaveChanges();
        }

        Store.NotifyChanged();
        return ServiceResult.Success();
    }

    public static string DisplayName(Customer? customer)
    {
        if (customer == null) return "Customer";
        string full = (customer.FirstName + " " + customer.LastName).Trim();
        if (full != "") return full;
        string company = (customer.CompanyName ?? "").Trim();
        return company != "" ? company : "Customer";
    }

    /// <summary>What goes on an invoice addressed to this customer: the company name when
    /// present, otherwise the person's name. "To:" lines use this because "To:" is ambiguous
    /// between a business and a person. (SPEC R-03)</summary>
    public static string InvoiceName(Customer? customer)
    {
        if (customer == null) return "Customer";
        if (!string.IsNullOrWhiteSpace(customer.CompanyName)) return customer.CompanyName!;

        string person = customer.FirstName ?? "";
        if (!string.IsNullOrEmpty(customer.LastName))
            person = person + (person == "" ? "" : " ") + customer.LastName;
        return person == "" ? "Customer" : person;
    }

    /// <summary>"Greet the named contact": the person's own name, without the company, for a
    /// salutation ("Dear ...") or a form's "To:". Falls back to whatever name exists rather than
    /// going blank. (SPEC R-03)</summary>
    public static string PersonalName(Customer? customer)
    {
        if (customer == null) return "";
        string f = (customer.FirstName ?? "").Trim();
        string l = (customer.LastName ?? "").Trim();
        if (f == "" && l == "") return InvoiceName(customer);
        if (f == "") return l;
        if (l == "") return f;
        return f + " " + l;
    }

    public static string Subtitle(Customer? customer)
    {
        if (customer == null) return "";
        string company = (customer.CompanyName ?? "").Trim();
        if (company != "" && !company.Equals(DisplayName(customer), StringComparison.CurrentCultureIgnoreCase))
            return company;
        return (customer.Email ?? "").Trim();
    }

    public static string Initials(Customer? customer)
    {
        if (customer == null) return "?";
        string first = (customer.FirstName ?? "").Trim();
        string last = (customer.LastName ?? "").Trim();
        string initials = "";
        if (first.Length > 0) initials += first[0];
        if (last.Length > 0) initials += last[0];
        if (initials == "")
        {
            foreach (string part in (customer.CompanyName ?? "").Trim()
                                    .Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2))
                initials += part[0];
        }
        return initials == "" ? "?" : initials.ToUpper();
    }

    /// <summary>The letter a customer's name is filed under (SPEC R-006): last (surname) if
    /// present, otherwise first name, so customers with only a first name still group under
    /// sensible letters.</summary>
    public static string SortKey(Customer customer)
    {
        string ln = (customer.LastName ?? "").Trim();
        return ln == "" ? DisplayName(customer) : ln;
    }

    /// <summary>The letter heading a customer is filed under in the sectioned list.</summary>
    public static string SectionKey(Customer customer) => SectionLetter(SortKey(customer));

    /// <summary>Initial letter of a name, or "#" when it doesn't start with a letter. (SPEC R-006)</summary>
    public static string SectionLetter(string? value)
    {
        string s = (value ?? "").Trim();
        return s.Length > 0 && char.IsLetter(s[0]) ? s.Substring(0, 1).ToUpper() : "#";
    }

    public static string Address(Customer? customer) => customer?.FormattedAddress.Trim() ?? "";

    public static string InvoiceCountText(int count) => count == 1 ? "1 invoice" : $"{count.ToString("N0")} invoices";

    public static bool IsValidEmail(string? email) => !string.IsNullOrEmpty(email) && EmailRegex.IsMatch(email);

    static readonly Regex EmailRegex = new("^[A-Z0-9a-z._%+-]+@[A-Za-z0-9.-]+\\.[A-Za-z]{2,}$", RegexOptions.CultureInvariant);

    // Finds a website that a customer stored inside the name or address fields.
    static readonly Regex WebsiteRegex = new("\\b((https?://)?(www\\.)?[a-z0-9][a-z0-9-]*(\\.[a-z0-9-]+)*\\.[a-z]{2,}(/[^\\s]*)?)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>The saved email address, or null when there isn't one worth mailing to.
    /// Spaces are stripped first. (SPEC R-025)</summary>
    public static string? MailableEmail(Customer? customer)
    {
        var address = (customer?.Email ?? "").Trim().Replace(" ", "");
        return IsValidEmail(address) ? address : null;
    }

    public static bool IsCallablePhone(string? phone) => CallablePhone(phone) != null;

    /// <summary>The saved number with its spaces removed, or null when the string holds
    /// anything but digits. The check runs after the spaces are removed.
    /// (SPEC R-025)</summary>
    public static string? CallablePhone(string? phone)
    {
        var number = (phone ?? "").Trim().Replace(" ", "");
        if (number.Length == 0) return null;

        foreach (var ch in number)
        {
            if (ch is < '0' or > '9') return null;
        }

        return number;
    }

    /// <summary>A map search for the saved address, shared by every platform (SPEC R-006).
    /// Always the Apple Maps scheme.</summary>
    public static string? MapsUrl(Customer? customer)
    {
        string address = Address(customer).Replace("\n", ", ").Trim();
        return address == "" ? null : "http://maps.apple.com/?q=" + Uri.EscapeDataString(address);
    }

    /// <summary>The first website-looking string in the name and address lines, or null.
    /// Platform-owned launchers call the browser around this string.</summary>
    public static string? WebsiteUrl(Customer? customer)
    {
        if (customer is null) return null;

        string source = string.Join(" ", new string?[]
        {
            customer.CompanyName,
            customer.AddressLine1,
            customer.AddressLine2,
            customer.AddressLine3
        });
        if (source.Trim() == "") return null;

        foreach (Match match in WebsiteRegex.Matches(source))
        {
            int start = match.Index;
            if (start > 0 && source[start - 1] == '@') continue;
            string value = match.Value.TrimEnd('.', ',', ';', ')');
            if (!value.Contains('.')) continue;
            return value.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? value : "http://" + value;
        }
        return null;
    }
}
