// Stand-in for the app's backend: its web pages (sign-in landing, usage widget, outage map, bill-pay portal, bill PDFs), the digital bill and the test-only control.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using static ServiceGateway.Store;

namespace ServiceGateway;

static class Web
{
    public static readonly Dictionary<string, (JsonObject Acct, JsonObject Inv)> Downloads = new();
    static readonly Dictionary<string, string> Periods = new() { ["offPeak"] = "OffPeak", ["midPeak"] = "MidPeak", ["peak"] = "Peak", ["summerSuperPeak"] = "SummerSuperPeak" };

    public static string E(string s) => WebUtility.HtmlEncode(s ?? "");
    public static IResult Page(string title, string body, int status = 200) => Results.Content(
        $"<!DOCTYPE html><html><head><meta name='viewport' content='width=device-width'><title>{E(title)}</title></head><body><h1>{E(title)}</h1>{body}</body></html>", "text/html", Encoding.UTF8, status);
    public static string Hidden(Call c, params string[] keys) => string.Concat(keys.Where(k => c[k] != null).Select(k => $"<input type='hidden' name='{k}' value='{E(c[k])}'>"));
    public static string Field(string label, string name, string value = "") => $"<label>{E(label)} <input name='{name}' value='{E(value)}'></label><br>";
    static string Form(Call c, string action, string fields, string button) =>
        $"<form method='post' action='{c.Http.Request.Path}'>{Hidden(c, "TOKEN1", "TOKEN2", "LANDINGPAGE", "RETURNURL", "ACCOUNTLIST", "PAYMENTPROFILETOKEN", "MOBILE", "ACCOUNTNUMBER")}" +
        $"<input type='hidden' name='ACTION' value='{action}'>{fields}<button>{button}</button></form>";
    /// <summary>The portal's end states are pages whose address the app watches for (success, failure, guestpay, bill-summary, ...).</summary>
    static IResult Result(Call c, string page, IDictionary<string, string> q) =>
        Results.Redirect($"{c.Base}/LANLAVIK/{page}?r=1" + string.Concat(q.Select(p => $"&{p.Key}={Uri.EscapeDataString(p.Value ?? "")}")));
    static string Brand(string number) => number[0] switch { '4' => "VISA", '5' or '2' => "MASTERCARD", '6' => "DISCOVER", '3' => "AMEX", _ => "CARD" };
    static string TypeName(JsonObject m) => m.S("accountType") == "ACH" ? "Bank account" : m.S("accountSubType")[..1] + m.S("accountSubType")[1..].ToLowerInvariant();
    static bool Expiry(string mmyy) => mmyy?.Length == 4 && int.TryParse(mmyy[..2], out var m) && m is >= 1 and <= 12 && int.TryParse(mmyy[2..], out _);

    public static void Map(WebApplication app)
    {
        // RedirectUri (the code lands here after authorize), RedirectUriDeeplink, MyAccountUrl and ReturnUrl.
        foreach (var path in new[] { "/", "/items/callback" })
            app.On("GET", path, false, c => Page("TelneTra", c["code"] != null ? "<p>Signed in. You can return to the app.</p>" : "<p>My account</p>"));

        // The usage widget; the app calls LoadOpowerWidgetBetter(token) and polls IsWidgetRunning().
        app.On("GET", "/OpowerWidget", false, c => Page("Energy use", "<pre id='u'>Loading...</pre><script>var running=false;" +
            "function LoadOpowerWidgetBetter(t){fetch('/OpowerWidget/usage',{headers:{Authorization:'Bearer '+t}}).then(function(r){return r.json();})" +
            ".then(function(d){document.getElementById('u').textContent=d.bills.map(function(b){return b.period+': '+b.kwh+' kWh, $'+b.amount;}).join('\\n');})" +
            ".catch(function(){document.getElementById('u').textContent='Usage is unavailable.';}).then(function(){running=true;});}" +
            "function IsWidgetRunning(){return running;}</script>"));
        app.On("GET", "/OpowerWidget/usage", true, c =>
        {
            var a = Accounts(c.User).First();
            return Ok(new JsonObject
            {
                ["contractAccount"] = a.S("contractAccount"),
                ["bills"] = Many(Invoices(a).Select(i => (JsonNode)new JsonObject
                {
                    ["period"] = $"{Fmt(i.S("from"), "MMM d")} - {Fmt(i.S("to"), "MMM d, yyyy")}", ["kwh"] = Lines(a, i).Sum(l => l.Kwh).ToString(Inv), ["amount"] = Money(Totals(a, i).Total)
                }))
            });
        });

        // The outage map; the app calls loadViewData(...) and refreshAndSwitchAccount(...).
        app.On("GET", "/mobileoutagemap/{*rest}", false, c => Page("Outage map", "<pre id='m'></pre><script>" +
            "function show(h,addr,lat,lng,ev){fetch('/omkml/api/communitylist/').then(function(r){return r.json();}).then(function(d){document.getElementById('m').textContent=" +
            "addr+' ('+lat+', '+lng+')'+(ev?' - outage '+ev:'')+'\\n'+d.Returndata.map(function(x){return x.Title+': '+x.OutageCount+' outages, '+x.CustomersImpacted+' customers';}).join('\\n');});}" +
            "function loadViewData(h,a,la,lo,ev){show(h,a,la,lo,ev);}function refreshAndSwitchAccount(h,a,la,lo,ev){show(h,a,la,lo,ev);}</script>"));

        // A bill's PDF, by the download token that loadBill handed out.
        app.On("GET", "/bills/{file}", false, c =>
        {
            if (!Downloads.TryGetValue(Path.GetFileNameWithoutExtension(c["file"]), out var d)) return Err(404, "Bill not found");
            var t = Totals(d.Acct, d.Inv);
            var lines = new List<string> { "TelneTra bill " + d.Inv.S("invoiceNumber"), "Account " + d.Acct.S("contractAccount"),
                $"Service period {Fmt(d.Inv.S("from"), "MM/dd/yyyy")} - {Fmt(d.Inv.S("to"), "MM/dd/yyyy")}" };
            lines.AddRange(Lines(d.Acct, d.Inv).Select(l => $"{l.Key}: {l.Kwh} kWh x {l.Rate} = {Money(l.Amount)}"));
            lines.AddRange(new[] { $"Customer charge {Money(t.Fee)}", $"Taxes {Money(t.Tax)}", $"Total due {Money(t.Total)} by {Fmt(d.Inv.S("dueDate"), "MM/dd/yyyy")}" });
            return Results.File(Pdf(lines), "application/pdf", d.Inv.S("invoiceNumber") + ".pdf");
        });

        // The payment portal's availability checks (the jalsariaAvailable setting), and the portal's end-state pages.
        app.On("GET", "/LANLAVIK/{page}", false, c => Page(c["page"], string.Concat(c.Http.Request.Query.Where(q => q.Key != "r").Select(q => $"<p>{E(q.Key)}: {E(q.Value)}</p>")),
            Is(Settings["jalsariaAvailable"]) ? 200 : 503));

        // The bill-pay provider's portal for a signed-in user (a bpp/loginSession session): add, edit or delete a payment method, or pay.
        app.On("POST", "/LANLAVIK/SsoLogin.aspx", false, c =>
        {
            if (!Portal.TryGetValue(c["TOKEN2"] ?? "", out var s) || s.User == null || s.Ebpp != c["TOKEN1"]) return Page("Session expired", "<p><a href='/LANLAVIK/cancel'>Back</a></p>", 401);
            if (Account(c["ACCOUNTLIST"]) is not { } a || !Owns(s.User, a)) return Page("Account not found", "<p><a href='/LANLAVIK/cancel'>Back</a></p>", 403);
            var wallet = L(s.User, "wallet");
            if (c["PAYMENTPROFILETOKEN"] is { } edit)
            {
                if (wallet.FirstOrDefault(w => w.S("encryptedPaymentProfileToken") == edit) is not { } m) return Page("Payment method not found", "<p><a href='/LANLAVIK/editpaymentmethodback'>Back</a></p>", 404);
                var q = new Dictionary<string, string> { ["PaymentMethod"] = m.S("accountType"), ["PaymentType"] = TypeName(m), ["PaymentAccountMasked"] = m.S("maskedPayAccountNumber") };
                if (c["ACTION"] == "delete")
                {
                    Arr(s.User, "wallet").Remove(m);
                    q["PaymentMethodAction"] = "Delete";
                    return Result(c, "cancelpaymentmethod", q);
                }
                if (c["ACTION"] == "update" && (m.S("accountType") == "ACH" || Expiry(c["EXPIRATION"] ?? m.S("creditExpiration"))))
                {
                    m["profileName"] = c["PROFILENAME"] ?? m.S("profileName");
                    if (m.S("accountType") == "CC") { m["creditExpiration"] = c["EXPIRATION"] ?? m.S("creditExpiration"); m["creditZipCode"] = c["ZIP"] ?? m.S("creditZipCode"); }
                    q["PaymentMethodAction"] = "Update";
                    return Result(c, "changepaymentmethod", q);
                }
                return Page("Edit payment method", (c["ACTION"] != null ? "<p>Check the details and try again.</p>" : "") + $"<p>{E(TypeName(m))} {E(m.S("maskedPayAccountNumber"))}</p>" +
                    Form(c, "update", Field("Name", "PROFILENAME", m.S("profileName")) + (m.S("accountType") == "CC" ? Field("Expiration (MMYY)", "EXPIRATION", m.S("creditExpiration")) + Field("ZIP", "ZIP", m.S("creditZipCode")) : ""), "Save") +
                    Form(c, "delete", "", "Delete") + "<p><a href='/LANLAVIK/editpaymentmethodback'>Back</a></p>");
            }
            if (c["ACTION"] == "add")
            {
                var num = Digits(c["NUMBER"]);
                bool ach = c["METHOD"] == "ACH";
                if (num.Length < 8 || (ach ? Digits(c["ROUTING"]).Length != 9 : !Expiry(c["EXPIRATION"]))) return Result(c, "failure", new Dictionary<string, string> { ["Reason"] = "Invalid payment method" });
                var m = new JsonObject
                {
                    ["paymentProfileToken"] = Id("pp"), ["encryptedPaymentProfileToken"] = Hex(12), ["profileName"] = c["PROFILENAME"] ?? (ach ? "Bank account" : Brand(num)), ["accountType"] = ach ? "ACH" : "CC",
                    ["accountSubType"] = ach ? "CHECKING" : Brand(num), ["number"] = num, ["maskedPayAccountNumber"] = Mask(num), ["bankRoutingNo"] = ach ? Digits(c["ROUTING"]) : null,
                    ["bankAccountType"] = ach ? "CHECKING" : null, ["creditExpiration"] = ach ? null : c["EXPIRATION"], ["creditType"] = ach ? null : Brand(num), ["creditZipCode"] = c["ZIP"],
                    ["firstName"] = c["FIRSTNAME"], ["lastName"] = c["LASTNAME"], ["dateAdded"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Inv)
                };
                Arr(s.User, "wallet").Add(m);
                return Result(c, "success", new Dictionary<string, string> { ["PaymentType"] = TypeName(m), ["PaymentAccountMasked"] = m.S("maskedPayAccountNumber") });
            }
            string error = null;
            if (c["ACTION"] == "pay")
            {
                decimal amt = Dec(c["AMOUNT"]);
                var day = c["DATE"] == null ? DateTime.Today : Day(c["DATE"]);
                if (Method(s.User, c["PROFILE"]) is not { } m || amt <= 0 || day < DateTime.Today) error = "Check the payment details and try again.";
                else if (Decline(m.S("number")) is { } d) error = $"{d.S("description")} ({d.S("code")}). Choose another payment method.";
                else
                {
                    var p = Pay(a, m, amt, day, "Portal", null);
                    return Result(c, "bill-summary", new Dictionary<string, string> { ["ConfirmationNumber"] = p.S("confirmCode") });
                }
            }
            Settle(a);
            var options = string.Concat(wallet.Select(w => $"<option value='{E(w.S("paymentProfileToken"))}'>{E(w.S("profileName"))} {E(w.S("maskedPayAccountNumber"))}</option>"));
            return Page("Payments", (error != null ? $"<p>{E(error)}</p>" : "") + $"<p>Account {E(a.S("contractAccount"))}: balance ${E(a.S("balance"))}</p>" +
                Form(c, "pay", $"<select name='PROFILE'>{options}</select><br>" + Field("Amount", "AMOUNT", a.S("balance")) + Field("Date (yyyy-MM-dd)", "DATE", Iso(DateTime.Today)), "Pay") +
                "<h2>Add a payment method</h2>" + Form(c, "add", "<select name='METHOD'><option>CC</option><option>ACH</option></select><br>" + Field("Name", "PROFILENAME") +
                Field("Card or account number", "NUMBER") + Field("Expiration (MMYY)", "EXPIRATION") + Field("Routing number", "ROUTING") + Field("ZIP", "ZIP"), "Save") +
                "<p><a href='/LANLAVIK/addpaymentmethodback'>Back</a> <a href='/LANLAVIK/cancel'>Cancel</a></p>");
        });

        // The guest one-time payment (a bpp/unAuthBPEnroll session); a declined card or bank account comes back with the processor's code.
        foreach (var path in new[] { "/LANLAVIK/OneTimeLogin_NPE.aspx", "/LANLAVIK/RetryOTP_NPE.aspx" })
            app.On("POST", path, false, c =>
            {
                if (!Portal.TryGetValue(c["TOKEN2"] ?? "", out var s) || s.Acct == null || Account(c["ACCOUNTNUMBER"]) != s.Acct) return Page("Session expired", "<p><a href='/LANLAVIK/cancel'>Back</a></p>", 401);
                var a = s.Acct;
                Settle(a);
                var num = Digits(c["NUMBER"]);
                bool ach = c["METHOD"] == "ACH";
                decimal amt = Dec(c["PAYMENTAMOUNT"]);
                if (c["ACTION"] == "pay" && num.Length >= 8 && amt > 0 && (ach ? Digits(c["ROUTING"]).Length == 9 : Expiry(c["EXPIRATION"])))
                {
                    var m = new JsonObject { ["accountType"] = ach ? "ACH" : "CC", ["accountSubType"] = ach ? "CHECKING" : Brand(num), ["maskedPayAccountNumber"] = new string('*', 12) + num[^4..] };
                    var q = new Dictionary<string, string>
                    {
                        ["ConfirmationNumber"] = "", ["PaymentMethod"] = m.S("accountType"), ["PaymentType"] = TypeName(m), ["PaymentAccountMasked"] = m.S("maskedPayAccountNumber"),
                        ["PaymentAmount"] = Money(amt), ["PaymentDate"] = DateTime.Now.ToString("M/d/yyyy hh:mm:ss tt", Inv), ["EmailAddress"] = c["CUSTOMEREMAIL"],
                        ["LANLAVIKAccount"] = a.S("contractAccount"), ["ProcessorErrorCode"] = "", ["ProcessorErrorDescription"] = ""
                    };
                    if (Decline(num) is { } d) { q["ProcessorErrorCode"] = d.S("code"); q["ProcessorErrorDescription"] = d.S("description"); }
                    else
                    {
                        q["ConfirmationNumber"] = Pay(a, m, amt, DateTime.Today, "Guest", c["NAME"]).S("confirmCode");
                        Mail(c["CUSTOMEREMAIL"], "Payment receipt", $"${Money(amt)} paid to account {a.S("contractAccount")}, confirmation {q["ConfirmationNumber"]}.");
                    }
                    return Result(c, "guestpay", q);
                }
                return Page("Pay your bill", (c["ACTION"] != null ? "<p>Check the payment details and try again.</p>" : "") + $"<p>Account {E(a.S("contractAccount"))}: balance ${E(a.S("balance"))}</p>" +
                    Form(c, "pay", Field("Amount", "PAYMENTAMOUNT", c["PAYMENTAMOUNT"] ?? a.S("balance")) + Field("Email", "CUSTOMEREMAIL", c["CUSTOMEREMAIL"]) + Field("Name", "NAME") +
                    "<select name='METHOD'><option>CC</option><option>ACH</option></select><br>" + Field("Card or account number", "NUMBER") + Field("Expiration (MMYY)", "EXPIRATION") +
                    Field("Routing number", "ROUTING"), "Pay") + "<p><a href='/LANLAVIK/cancel'>Cancel</a></p>");
            });

        // Test-only: read the whole state; change the settings (deprecation flag, maintenance window, SAP and payment portal availability).
        app.On("GET", "/__test/data", false, c => Ok(Db));
        app.On("POST", "/__test/reset", false, c => { Reset(); return Ok(Settings); });
        app.On("POST", "/__test/data", false, c =>
        {
            foreach (var (k, v) in c.Args) if (Settings.ContainsKey(k)) Settings[k] = v?.DeepClone();
            return Ok(Settings);
        });
    }

    /// <summary>The digital bill (Invoice tree) of an invoice, worked out from its usage and the account's rates; its messages are the invoice's own.</summary>
    public static JsonObject Bill(JsonObject a, JsonObject i)
    {
        var t = Totals(a, i);
        var lines = Lines(a, i);
        string Msg(string k) => i.S(k) ?? "";
        var issued = Day(i.S("issueDate"));
        var prev = Invoices(a).FirstOrDefault(x => Day(x.S("issueDate")) < issued);
        var lastYear = Invoices(a).FirstOrDefault(x => Math.Abs((Day(x.S("issueDate")) - issued.AddYears(-1)).TotalDays) < 16);
        decimal Kwh(JsonObject x) => x == null ? 0 : Lines(a, x).Sum(l => l.Kwh);
        string Dollars(JsonObject x) => x == null ? "0.00" : Money(Totals(a, x).Total);
        var bp = Bp(a.S("businessPartner"));
        JsonNode m = a["mailingAddress"], s = a["serviceAddress"];
        var graph = new JsonObject { ["FlatFromUsage"] = Tou(a) ? "0" : Kwh(i).ToString(Inv), ["FlatSentGeneration"] = "0" };
        foreach (var l in lines.Where(l => Tou(a) && Periods.ContainsKey(l.Key)))
        {
            graph[Periods[l.Key] + "TotalUsage"] = l.Kwh.ToString(Inv);
            graph[Periods[l.Key] + "TotalCost"] = Money(l.Amount);
        }
        var usage = lines.Select(l => (JsonNode)new JsonObject
        {
            ["LineItemType"] = "Energy", ["ElectricityChargeItem"] = Tou(a) && Periods.ContainsKey(l.Key) ? Periods[l.Key] + " energy" : "Energy", ["ElectricityChargeType"] = l.Key,
            ["QuantityUsage"] = $"{l.Kwh} kWh", ["Rate"] = l.Rate.ToString(Inv), ["ExtendedAmount"] = Money(l.Amount)
        }).Append(new JsonObject { ["LineItemType"] = "Fee", ["ElectricityChargeItem"] = "Customer charge", ["QuantityUsage"] = "", ["Rate"] = "", ["ExtendedAmount"] = Money(t.Fee) });
        var diff = Kwh(prev) == 0 ? 0 : Math.Round((Kwh(i) - Kwh(prev)) / Kwh(prev) * 100);
        // Budget billing (the account's budgetAmount): this bill's and the earlier bills' differences between the electricity charges and the budget.
        decimal? budget = a["budgetAmount"] != null ? Dec(a, "budgetAmount") : null;
        decimal Over(JsonObject x) { var u = Totals(a, x); return u.Energy + u.Fee + u.Tax - budget.GetValueOrDefault(); }
        var carried = Invoices(a).Where(x => Day(x.S("issueDate")) < issued).Sum(Over);
        // Activity since the last statement: the payments made after the previous bill was issued, up to this one.
        var activity = prev == null ? new List<JsonObject>() : L(a, "payments").Where(p => Day(p.S("dateOfPayment")) > Day(prev.S("issueDate")) && Day(p.S("dateOfPayment")) <= issued).ToList();
        var eft = a.S("eftFlag") == "true" ? $"Your bank account ending in {a.S("eftLastFourDigits")} will be drafted ${Money(t.Total)} on {Fmt(i.S("dueDate"), "MM/dd/yyyy")}." : "";
        return new JsonObject
        {
            ["invoiceHeader"] = new JsonObject
            {
                ["InvoiceDueDate"] = Fmt(i.S("dueDate"), "MM/dd/yyyy"), ["IsNoArchive"] = "false", ["IsRestricted"] = "false", ["CeBillMsg"] = Msg("CeBillMsg"), ["InvoiceAmountDue"] = Money(t.Total),
                ["MailingAddress"] = new JsonObject
                {
                    ["CustomerName1"] = $"{bp.S("firstName")} {bp.S("lastName")}", ["ContractAccountName"] = $"{bp.S("firstName")} {bp.S("lastName")}", ["InCareOf"] = "", ["HouseNumber"] = m.S("house"),
                    ["Street"] = m.S("street"), ["Building"] = m.S("building"), ["UnitNumber"] = m.S("apt"), ["City"] = m.S("city"), ["Region"] = m.S("state"), ["PostalCode"] = m.S("zip"),
                    ["IsAddressChange"] = "false", ["Country"] = "US"
                },
                ["InvoiceLabels"] = new JsonObject
                {
                    ["NewBudgetBillingChargeLabel"] = "New budget billing charge", ["ElectricityChargesLabel"] = "Electricity charges", ["TaxesFeesCreditsLabel"] = "Taxes, fees and credits",
                    ["TotalInvoiceAmountLabel"] = "Total amount due", ["TotalLabel"] = "Total"
                },
                ["InvoiceGeneral"] = new JsonObject
                {
                    ["CurrentChargeTextMsg"] = "Current charges", ["CurrentChargeAmount"] = Money(t.Total), ["ContractAccount"] = a.S("contractAccount"), ["InvoiceDocumentNumber"] = i.S("invoiceNumber"),
                    ["DueDateText"] = "Due " + Fmt(i.S("dueDate"), "MMM dd, yyyy"), ["IsCancelled"] = "false", ["LateChargeAmount"] = i.S("LateChargeAmount") ?? "0.00", ["LateChargeMessage"] = Msg("LateChargeMessage"), ["CorrectedInvoiceMsg"] = Msg("CorrectedInvoiceMsg"),
                    ["InvoiceIssueDate"] = Fmt(i.S("issueDate"), "MM/dd/yyyy"), ["CustomerType"] = a.S("acctType"), ["InvoiceTotalAmountMsg"] = "Total amount due", ["InvoiceTotalAmount"] = Money(t.Total),
                    ["EFTPayDueMsg"] = eft, ["EFTPayDueAmount"] = eft == "" ? "" : Money(t.Total), ["IsPV"] = a.S("hasPV"), ["IsBB"] = Flag(budget != null)
                },
                ["OTInvoiceTotals"] = new JsonObject
                {
                    ["EnergyChargeSubtotalforInvoiceAmount"] = Money(t.Energy + t.Fee + t.Tax), ["OptionalProgramsSubtotalAmount"] = Money(t.Programs), ["TotalOtherChargesAmount"] = Money(t.Other),
                    ["TotalActivityChargesAmount"] = Money(-activity.Sum(p => Dec(p, "amount"))), ["TotalInvoiceAmount"] = Money(t.Total)
                },
                ["BudgetBilling"] = budget == null ? new JsonObject { ["HeaderText"] = "", ["NewBudgetBillingCharge"] = Msg("NewBudgetBillingCharge") } : new JsonObject
                {
                    ["HeaderText"] = "Budget billing", ["LastMonthAccumulatedDifference"] = Money(carried), ["DifferenceThisMonth"] = Money(Over(i)),
                    ["NewAccumulatedDifference"] = Money(carried + Over(i)), ["NewBudgetBillingCharge"] = Msg("NewBudgetBillingCharge"), ["YearEndBBSettlementMsg"] = Msg("YearEndBBSettlementMsg")
                },
                ["BudgetBillingCharge"] = new JsonObject { ["AmountThisMonth"] = Money(budget.GetValueOrDefault()) },
                ["ActivitySinceLastStatement"] = Many(activity.Select(p => (JsonNode)new JsonObject
                {
                    ["Text"] = $"{p.S("description")} {Fmt(p.S("dateOfPayment"), "MM/dd/yyyy")}", ["Amount"] = Money(-Dec(p, "amount")), ["Main"] = "", ["Sub"] = "", ["ToolTipItem"] = "", ["ToolTipType"] = ""
                })),
                ["OtherChargesAndCredits"] = (i["otherCharges"]?.DeepClone() ?? new JsonArray()),
                ["OptionalPrograms"] = Many(Programs(a, i).Select(x => (JsonNode)new JsonObject
                {
                    ["ItemDescription"] = x.Name, ["ItemQuantity"] = $"{x.Kwh} kWh", ["ItemUnitPrice"] = x.Price.ToString(Inv), ["ItemExtendedPrice"] = Money(x.Amount), ["TaxText"] = "", ["TaxAmount"] = "0.00",
                    ["ToolTipItem"] = "", ["ToolTipType"] = $"{x.Name.Replace("*", "")} adds ${x.Price.ToString(Inv)} for each kWh you use."
                }))
            },
            ["invoiceBillDetails"] = new JsonObject
            {
                ["BillLabels"] = new JsonObject { ["ThisBillPeriodLabel"] = "This bill period", ["LastBillPeriodLabel"] = "Last bill period", ["SameBillLastYearLabel"] = "Same period last year", ["MeterNumberLabel"] = "Meter number" },
                ["ContractsBillPeriod"] = new JsonArray(new JsonObject
                {
                    ["ContractNumber"] = a.S("contract"), ["RateCategory"] = a.S("rateCategory"), ["RateCode"] = a.S("rateCategory"), ["Cycle"] = "01",
                    ["ServiceAddress"] = new JsonObject
                    {
                        ["HouseNumber"] = s.S("house"), ["Street"] = s.S("street"), ["BuildingNumber"] = s.S("building"), ["UnitNumber"] = s.S("apt"), ["PremiseDesc"] = "", ["City"] = s.S("city"), ["Zip"] = s.S("zip")
                    },
                    ["UsageCompare"] = new JsonObject
                    {
                        ["CurrentBillPeriodFromDate"] = Fmt(i.S("from"), "MM/dd/yy"), ["CurrentBillPeriodToDate"] = Fmt(i.S("to"), "MM/dd/yy"),
                        ["CurrentBillPeriodNumberOfDays"] = ((Day(i.S("to")) - Day(i.S("from"))).Days + 1).ToString(), ["CurrentBillPeriodTotalkWh"] = Kwh(i).ToString(Inv),
                        ["CurrentBillPeriodTotalDollars"] = Money(t.Total), ["LastMonthBillPeriodTotalkWh"] = Kwh(prev).ToString(Inv), ["LastMonthBillPeriodTotalDollars"] = Dollars(prev),
                        ["LastYearBillPeriodTotakWh"] = Kwh(lastYear).ToString(Inv), ["LastYearBillPeriodTotalDollars"] = Dollars(lastYear),
                        ["UsageDifferenceTextPercentage"] = prev == null ? "" : Math.Abs(diff).ToString(Inv) + "%", ["LowerIndicator"] = Flag(diff < 0), ["HigherIndicator"] = Flag(diff > 0),
                        ["UsageDifferenceIndicatorText"] = prev == null ? "" : diff < 0 ? "lower than last period" : "higher than last period"
                    },
                    ["ElectricityCharges"] = new JsonObject
                    {
                        ["FinalBillMsg"] = Msg("FinalBillMsg"), ["ProratedBillMsg"] = Msg("ProratedBillMsg"),
                        ["OTEnergyChargeSubTotal"] = new JsonObject
                        {
                            ["EnergyChargeSubtotalAmountforBill"] = Money(t.Energy + t.Fee + t.Tax), ["UsageDetailSubTotalAmountforBill"] = Money(t.Energy + t.Fee), ["FeeDetailSubTotalAmountforBill"] = Money(t.Tax)
                        },
                        ["TODGraph"] = graph,
                        ["UsageDetail"] = Many(usage),
                        ["TaxesFeesCredits"] = new JsonArray(new JsonObject
                        {
                            ["LineItemType"] = "Tax", ["TaxesFeesCreditsItem"] = "State and local taxes", ["TaxesFeesCreditsType"] = "Tax", ["QuantityUsage"] = "", ["Rate"] = a.S("taxRate"), ["ExtendedAmount"] = Money(t.Tax),
                            ["ToolTipItem"] = $"Taxes are {Dec(a, "taxRate") * 100:0.##}% of the energy and customer charges."
                        }),
                        ["MeterReads"] = new JsonArray(new JsonObject { ["MeterLineItemType"] = "Electric", ["MeterNumber"] = i.S("meterNumber"), ["EstimatedMeterReadMsg"] = Msg("EstimatedMeterReadMsg") })
                    }
                })
            },
            ["message"] = "OK"
        };
    }

    /// <summary>A one-page PDF of text lines.</summary>
    static byte[] Pdf(IEnumerable<string> lines)
    {
        var text = "BT /F1 12 Tf 50 740 Td 16 TL " + string.Concat(lines.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") ' ")) + "ET";
        var objects = new[] { "<</Type/Catalog/Pages 2 0 R>>", "<</Type/Pages/Kids[3 0 R]/Count 1>>",
            "<</Type/Page/Parent 2 0 R/MediaBox[0 0 612 792]/Contents 4 0 R/Resources<</Font<</F1 5 0 R>>>>>>",
            $"<</Length {text.Length}>>\nstream\n{text}\nendstream", "<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>" };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int k = 0; k < objects.Length; k++) { offsets.Add(pdf.Length); pdf.Append($"{k + 1} 0 obj\n{objects[k]}\nendobj\n"); }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n")));
        pdf.Append($"trailer\n<</Size {objects.Length + 1}/Root 1 0 R>>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }
}
