// Stand-in for the app's backend: the service gateway's /rest API (availability, accounts, bills, usage, payments, autopay, wallet, arrangements, outages, preferences, profile, registration).
using System.Text.Json.Nodes;
using static ServiceGateway.Store;

namespace ServiceGateway;

static class Api
{
    const string M = "/rest/api/v1_0/mobile", L1 = "/rest/api/v1/lanlavik", PA = "/rest/api/v1_0/lanlavik/payment/arrangements", J = "/rest/api/v1_0/jalsaria";
    static readonly string[] AutoPayFields = { "paymentProfileToken", "paymentStartDate", "paymentPeriodSetting", "paymentEndDate", "numberOfPayments", "paymentOption",
        "paymentAmount", "maxPaymentAmount", "autoPaySchedule", "autoNumberOfDays", "fixedPaySchedule", "fixedWeeklyDay", "fixedMonthlyDay" };

    /// <summary>Runs the handler on the caller's account named by the call (path "ca", "contractAccount" or "accountNumber").</summary>
    static IResult Own(Call c, Func<JsonObject, IResult> f)
    {
        if (c.Own(c["ca", "contractAccount", "accountNumber"]) is not { } a) return Err(404, "Contract account not found for this user");
        Settle(a);
        return f(a);
    }

    static IResult Declined(JsonObject d) => Results.Text(new JsonObject
    {
        ["processorErrorCode"] = d.S("code"), ["processorErrorDescription"] = d.S("description"), ["message"] = "Payment declined by the processor"
    }.ToJsonString(), "application/json", null, 400);

    /// <summary>An address under the keys the app's address types use (and their common synonyms).</summary>
    static JsonObject Addr(JsonNode a)
    {
        var o = a.DeepClone().AsObject();
        o["houseNumber"] = a.S("house"); o["unitNumber"] = a.S("apt"); o["postalCode"] = a.S("zip");
        return o;
    }

    public static void Map(WebApplication app)
    {
        #region Availability
        app.On("GET", "/rest/api/util/apiCurrentVersion", false, c => Ok(new JsonObject { ["versions"] = Settings["apiVersions"].DeepClone() }));
        app.On("GET", "/rest/api/v1_0/monitor/sap/status", false, c => Ok(new JsonObject { ["isAvailable"] = Flag(Is(Settings["sapAvailable"])), ["sapUpTime"] = Settings.S("sapUpTime") ?? "" }));
        app.On("GET", M + "/security/isDeprecated/{version}", false, c => Is(Settings["appVersionDeprecated"])
            ? Err(410, $"App version {c["version"]} is no longer supported") : Ok(new JsonObject { ["message"] = "OK" }));
        app.On("GET", "/signin/downtimemementojson", false, c =>
        {
            var m = Settings["maintenance"];
            DateTime? start = DateTime.TryParse(m.S("start"), Inv, default, out var s) ? s : null, end = DateTime.TryParse(m.S("end"), Inv, default, out var e) ? e : null;
            var now = DateTime.Now;
            if (end < now) start = end = null;
            var o = new JsonObject
            {
                ["IsDowntimeActive"] = start <= now && now < end, ["HasNextDowntimeStart"] = start != null, ["HasNextDowntimeEnd"] = end != null,
                ["WithinThreeDaysOfDowntime"] = start - now <= TimeSpan.FromDays(3), ["AreStartAndEndOnSameDay"] = start != null && start?.Date == end?.Date
            };
            if (start != null) o["NextDowntimeStartText"] = start.Value.ToString("s", Inv);
            if (end != null) o["NextDowntimeEndText"] = end.Value.ToString("s", Inv);
            return Ok(o);
        });
        #endregion

        #region Outages
        app.On("POST", M + "/outage/verification", false, c =>
        {
            var phone = Digits(c["telephoneNumber"]);
            var a = Account(c["contractAccount"]) ?? List("accounts").FirstOrDefault(x => phone != "" && Digits(x.S("phone")) == phone && x["serviceAddress"].S("house") == c["houseNumber"]?.Trim());
            if (a == null) return Err(404, "No account matches that house number and phone number");
            var bp = Bp(a.S("businessPartner"));
            var s = a["serviceAddress"];
            return Ok(new JsonObject
            {
                ["firstName"] = bp.S("firstName"), ["lastName"] = bp.S("lastName"), ["primaryTelNum"] = a.S("phone"), ["serviceHouseNumber"] = s.S("house"),
                ["serviceStreet"] = s.S("street"), ["serviceApt"] = s.S("apt"), ["serviceBuilding"] = s.S("building"), ["serviceCity"] = s.S("city"),
                ["serviceState"] = s.S("state"), ["serviceZip"] = s.S("zip"), ["contractAcct"] = a.S("contractAccount"), ["message"] = "OK"
            });
        });
        app.On("POST", M + "/outage/report", false, c =>
        {
            if (Account(c["contractAccount"]) is not { } a) return Err(404, "Contract account not found");
            var ca = a.S("contractAccount");
            Arr(Db, "outageReports").Add(new JsonObject
            {
                ["contractAccount"] = ca, ["callbackPhone"] = c["callbackPhone"], ["outageType"] = c["outageType"], ["ani"] = c["ani"], ["reportingAgent"] = c["reportingAgent"], ["reportedAt"] = Now()
            });
            var e = Outage(ca);
            if (e == null)
                Arr(Db, "outages").Add(e = new JsonObject
                {
                    ["eventID"] = Id("E"), ["contractAccounts"] = new JsonArray(ca), ["start"] = Now(), ["etr"] = DateTime.Now.AddHours(4).ToString("s", Inv),
                    ["description"] = "Outage reported; crew being assigned", ["customersAffected"] = "1", ["crewAssigned"] = "false", ["active"] = true
                });
            return Ok(new JsonObject { ["message"] = "Outage report received", ["eventID"] = e.S("eventID") });
        });
        app.On("GET", M + "/outage/info", true, c => Own(c, a =>
        {
            static string T(string s) => DateTime.Parse(s, Inv).ToString("MM/dd/yyyy hh:mm tt", Inv);
            var e = Outage(a.S("contractAccount"));
            return Ok(e == null
                ? new JsonObject { ["message"] = "OK", ["outageStartDateTime"] = "No Outage", ["estimatedRestorationDateTime"] = "No Outage", ["outageDescription"] = "No Outage" }
                : new JsonObject
                {
                    ["message"] = "OK", ["eventID"] = e.S("eventID"), ["outageStartDateTime"] = T(e.S("start")), ["estimatedRestorationDateTime"] = T(e.S("etr")),
                    ["customerEffected"] = e.S("customersAffected"), ["asOfDateTime"] = T(Now()), ["crewAssigned"] = e.S("crewAssigned"), ["outageDescription"] = e.S("description")
                });
        }));
        app.On("GET", "/omkml/api/communitylist/{*rest}", false, c =>
        {
            var rows = List("communities").Select(m =>
            {
                var ev = List("outages").Where(e => Is(e["active"]) && e["contractAccounts"].AsArray().Any(x => Account(x.ToString())?["serviceAddress"].S("city") == m.S("city"))).ToList();
                var b = m["boundary"].AsArray().Select(x => x.ToString()).ToList();
                var ctr = m["center"].AsArray().Select(x => x.ToString()).ToList();
                return (JsonNode)new JsonObject
                {
                    ["Title"] = m.S("title"), ["OutageCount"] = ev.Count.ToString(), ["CustomersImpacted"] = ev.Sum(e => Dec(e, "customersAffected")).ToString(Inv),
                    ["UpdateOn"] = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", Inv), ["BoundaryMinLong"] = b[0], ["BoundaryMinLat"] = b[1], ["BoundaryMaxLong"] = b[2],
                    ["BoundaryMaxLat"] = b[3], ["ZoomLevel"] = m.S("zoomLevel"), ["GeocenterLat"] = ctr[0], ["GeocenterLong"] = ctr[1]
                };
            }).ToList();
            return Ok(new JsonObject { ["TotalCount"] = rows.Count, ["Returndata"] = Many(rows) });
        });
        #endregion

        #region Payment sessions, balance, history
        app.On("POST", M + "/bpp/loginSession", true, c =>
        {
            if (!string.Equals(c["username"], c.User.S("username"), StringComparison.OrdinalIgnoreCase)) return Err(403, "Username does not match the signed-in user");
            var g = Hex(16);
            Portal[g] = (c.User, null, Hex(24));
            return Ok(new JsonObject { ["sessionGuid"] = g, ["EBPPToken"] = Portal[g].Ebpp, ["message"] = "OK" });
        });
        app.On("POST", M + "/bpp/unAuthBPEnroll", false, c =>
        {
            if (Account(c["contractAccount"]) is not { } a) return Err(404, "Account not found");
            var g = Hex(16);
            Portal[g] = (null, a, null);
            return Ok(new JsonObject
            {
                ["sessionGuid"] = g, ["accountType"] = a.S("acctType"), ["contractAccount"] = a.S("contractAccount"), ["doNotAcceptCheck"] = a.S("doNotAcceptCheck"),
                ["doNotAcceptACH"] = a.S("doNotAcceptACH"), ["doNotAcceptCC"] = a.S("doNotAcceptCC"), ["LANLAVIKAddress"] = Addr(a["serviceAddress"]), ["message"] = "OK"
            });
        });
        app.On("GET", M + "/payment/info", true, c => Own(c, a =>
        {
            var last = L(a, "payments").OrderByDescending(p => Day(p.S("dateOfPayment"))).FirstOrDefault();
            return Ok(new JsonObject
            {
                ["paymentInfo"] = new JsonObject
                {
                    ["currentBalance"] = a.S("balance"), ["currentDueDate"] = Fmt(Latest(a)?.S("dueDate"), "MM/dd/yyyy"), ["lastPayment"] = last?.S("amount") ?? "0.00",
                    ["lastPaymentDate"] = Fmt(last?.S("dateOfPayment"), "MM/dd/yyyy"), ["pastDueAmount"] = a.S("pastDue"), ["depositHeld"] = a.S("depositHeld"),
                    ["dunningLevel"] = a.S("dunningLevel"), ["dunningNoticeAmount"] = a.S("pastDue"), ["reconnectionFee"] = "0.00"
                }
            });
        }));
        app.On("GET", M + "/bpp/paymentStatus/{ca}", true, c => Own(c, a => Ok(new JsonObject { ["hasRecurringPayment"] = Flag(L(a, "autopay").Count > 0) })));
        app.On("GET", M + "/bpp/pendingPayments", true, c => Own(c, a =>
        {
            var list = L(a, "pending");
            var rows = list.Select(p =>
            {
                var o = Clone(p, "profileToken", "posted");
                o["paymentDate"] = Fmt(p.S("paymentDate"), "MM/dd/yyyy");
                o["paymentEntryDate"] = Fmt(p.S("paymentEntryDate"), "MM/dd/yyyy");
                return (JsonNode)o;
            });
            return Ok(new JsonObject
            {
                ["pendingPaymentsCount"] = list.Count.ToString(), ["pendingPaymentsTotal"] = Money(list.Sum(p => Dec(p, "paymentAmount"))),
                ["paymentHistory"] = new JsonObject { ["payments"] = Many(rows) }
            });
        }));
        // An account without posted payments gets no list (the app shows its "no payments" message then).
        app.On("GET", M + "/payment/history/{ca}", true, c => Own(c, a => Ok(new JsonObject
        {
            ["payments"] = L(a, "payments").Count == 0 ? null : Many(L(a, "payments").Select(p =>
            {
                var o = Clone(p);
                o["contractAccount"] = a.S("contractAccount");
                o["dateOfPayment"] = Fmt(p.S("dateOfPayment"), c["dateFormat"] ?? "MM/dd/yyyy");
                return (JsonNode)o;
            }))
        })));
        app.On("GET", M + "/billing/history", true, c => Own(c, a =>
        {
            DateTime from = Day(c["startDate"]), to = Day(c["endDate"]);
            if (to == DateTime.MinValue) to = DateTime.MaxValue;
            return Ok(new JsonObject
            {
                ["bills"] = Many(Invoices(a).Where(i => Day(i.S("issueDate")) >= from && Day(i.S("issueDate")) <= to).Select(i => (JsonNode)new JsonObject
                {
                    ["contractAccount"] = a.S("contractAccount"), ["issueDate"] = Fmt(i.S("issueDate"), "MM/dd/yyyy"), ["amountDue"] = Money(Totals(a, i).Total),
                    ["docNumber"] = i.S("invoiceNumber"), ["dueDate"] = Fmt(i.S("dueDate"), "MM/dd/yyyy"), ["token"] = ""
                }))
            });
        }));
        #endregion

        #region Wallet, bill pay, autopay
        app.On("GET", J + "/digitalWallet/{username}", true, c =>
        {
            if (!string.Equals(c["username"], c.User.S("username"), StringComparison.OrdinalIgnoreCase)) return Err(403, "Username does not match the signed-in user");
            var list = Many(L(c.User, "wallet").Select(w => (JsonNode)Clone(w, "number")));
            return Ok(new JsonObject { ["payProfileList"] = list, ["paymentProfiles"] = list.DeepClone(), ["message"] = "OK" });
        });
        app.On("POST", J + "/billPay", true, c => Own(c, a =>
        {
            if (Method(c.User, c["paymentProfileToken"]) is not { } w || (c["paymentType"] ?? w.S("accountType")) != w.S("accountType")) return Err(400, "Unknown payment method");
            decimal amt = Dec(c["paymentAmount"]); var day = Day(c["paymentDate"]);
            if (amt <= 0 || day < DateTime.Today) return Err(400, "Invalid payment amount or date");
            if (Decline(w.S("number")) is { } d) return Declined(d);
            var p = Pay(a, w, amt, day, "Mobile", c["payerName"]);
            return Ok(new JsonObject { ["confirmationCode"] = p.S("confirmCode"), ["paymentID"] = p.S("paymentID"), ["message"] = "OK" });
        }));
        app.On("PUT", J + "/billPay", true, c => Own(c, a =>
        {
            if (L(a, "pending").FirstOrDefault(x => x.S("paymentID") == c["paymentID"] && x["posted"] == null) is not { } p) return Err(404, "No scheduled payment with that ID");
            if (Method(c.User, c["paymentProfileToken"] ?? p.S("profileToken")) is not { } w) return Err(400, "Unknown payment method");
            decimal amt = Dec(c["paymentAmount"]); var day = Day(c["paymentDate"]);
            if (amt <= 0 || day < DateTime.Today) return Err(400, "Invalid payment amount or date");
            if (Decline(w.S("number")) is { } d) return Declined(d);
            p["confirmCode"] = Id();
            Schedule(a, p, w, amt, day, p.S("paySource"), p.S("payerName"));
            return Ok(new JsonObject { ["confirmationCode"] = p.S("confirmCode"), ["paymentID"] = p.S("paymentID"), ["message"] = "OK" });
        }));
        app.On("DELETE", J + "/billPay", true, c => Own(c, a =>
        {
            if (L(a, "pending").FirstOrDefault(x => x.S("paymentID") == c["paymentID"]) is not { } p) return Err(404, "No scheduled payment with that ID");
            if (p["posted"] != null) return Err(409, "The payment has already been processed");
            Arr(a, "pending").Remove(p);
            return Ok(new JsonObject { ["confirmationCode"] = Id(), ["message"] = "Payment cancelled" });
        }));
        app.On("GET", J + "/autoPay", true, c =>
        {
            var accounts = Accounts(c.User);
            if (c.User.S("selectedAccount") != null) accounts = accounts.Take(1).ToList();
            var list = Many(accounts.SelectMany(a => L(a, "autopay")).Select(r => (JsonNode)Clone(r)));
            return Ok(new JsonObject { ["recurringProfileList"] = list, ["recurringProfiles"] = list.DeepClone(), ["message"] = "OK" });
        });
        app.On("POST,PUT", J + "/autoPay", true, c => Own(c, a =>
        {
            var put = c.Http.Request.Method == "PUT";
            var r = L(a, "autopay").FirstOrDefault(x => x.S("recurringProfileToken") == c["recurringProfileToken"]);
            if (put ? r == null : L(a, "autopay").Count > 0) return put ? Err(404, "No autopay with that token") : Err(409, "The account is already enrolled in autopay");
            if (Method(c.User, c["paymentProfileToken"] ?? r?.S("paymentProfileToken")) == null) return Err(400, "Unknown payment method");
            if (!put) Arr(a, "autopay").Add(r = new JsonObject { ["recurringProfileToken"] = Id("RP"), ["accountNumber"] = a.S("contractAccount") });
            foreach (var k in AutoPayFields)
                if (c.Raw(k == "paymentStartDate" ? "recurringPaymentStartDate" : k) is { } v) r[k] = v; else if (!put) r[k] = "";
            return Ok(new JsonObject { ["accountNumber"] = a.S("contractAccount"), ["recurringProfileToken"] = r.S("recurringProfileToken"), ["requestID"] = Id("RQ"), ["message"] = "OK" });
        }));
        app.On("DELETE", J + "/autoPay", true, c => Own(c, a =>
        {
            if (L(a, "autopay").FirstOrDefault(x => x.S("recurringProfileToken") == c["recurringProfileToken"]) is not { } r) return Err(404, "No autopay with that token");
            Arr(a, "autopay").Remove(r);
            return Ok(new JsonObject { ["recurringProfileToken"] = r.S("recurringProfileToken"), ["requestID"] = Id("RQ"), ["accountNumber"] = a.S("contractAccount"), ["message"] = "Autopay cancelled" });
        }));
        #endregion

        #region Payment arrangements
        app.On("GET", PA + "/eligibility/{ca}", true, c => Own(c, a =>
        {
            var ar = a["arrangements"];
            bool plan = L(ar, "plans").Any(p => p.S("status") == "InProgress"), balance = Dec(a, "balance") > 0;
            bool min = Dec(ar, "minimumPayment") > 0 && ar["minPayAccepted"] == null && balance, inst = Is(ar["installments"]) && balance && !plan, defer = Dec(ar, "deferral") > 0 && ar["deferralEnrolment"] == null;
            static JsonNode R(string type, bool ok, string code, string why) => new JsonObject
            {
                ["paymentArrangementType"] = type, ["eligibilityFlag"] = ok ? "Y" : "N", ["eligibilityCode"] = code, ["reasonNotEligible"] = ok ? "" : why
            };
            return Ok(new JsonObject
            {
                ["isEligibleForMinimumPayments"] = min, ["isEligibleForInstallments"] = inst || plan, ["isEligibleForDeferrals"] = defer,
                ["eligibilityCheckResults"] = new JsonArray(R("MinimumPayment", min, min ? "00" : "10", ar["minPayAccepted"] != null ? "A minimum payment offer was accepted" : "No minimum payment offer"),
                    R("Installments", inst, plan ? "80" : inst ? "00" : "10", plan ? "An installment plan is active" : "Not eligible for installments"),
                    R("Deferral", defer, defer ? "00" : "10", ar["deferralEnrolment"] != null ? "A deferral is in place" : "No deferral offer"))
            });
        }));
        app.On("GET", PA + "/deferral/{ca}", true, c => Own(c, a =>
        {
            var ar = a["arrangements"];
            if (Dec(ar, "deferral") <= 0) return Err(404, "No deferral offer for this account");
            var e = ar["deferralEnrolment"];
            var due = Day(Latest(a)?.S("dueDate"));
            return Ok(new JsonObject
            {
                ["deferralAmount"] = e?.S("deferralAmount") ?? ar.S("deferral"), ["deferralDate"] = e?.S("deferralDate") ?? Iso((due > DateTime.Today ? due : DateTime.Today).AddDays(30)),
                ["message"] = e == null ? "OK" : "Enrolled"
            });
        }));
        app.On("POST", PA + "/deferral", true, c => Own(c, a =>
        {
            var ar = a["arrangements"];
            if (Dec(ar, "deferral") <= 0 || Dec(c["deferralAmount"]) != Dec(ar, "deferral")) return Err(400, "The deferral does not match the offer");
            ar["deferralEnrolment"] = new JsonObject
            {
                ["deferralAmount"] = c["deferralAmount"], ["deferralDate"] = c["deferralDate"], ["emailAddress"] = c["emailAddress"], ["firstName"] = c["firstName"], ["enrolledOn"] = Now()
            };
            Mail(c["emailAddress"], "Payment deferral", $"{c["firstName"]}, ${c["deferralAmount"]} of account {a.S("contractAccount")} is deferred to {c["deferralDate"]}.");
            return Ok(new JsonObject { ["message"] = "OK" });
        }));
        app.On("GET", PA + "/installments/history/{ca}", true, c => Own(c, a => Ok(new JsonObject { ["installments"] = Arr(a["arrangements"], "plans").DeepClone() })));
        app.On("GET", PA + "/installments/preview/{ca}", true, c => Own(c, a =>
        {
            decimal bal = Dec(a, "balance");
            if (!Is(a["arrangements"]["installments"]) || bal <= 0) return Err(400, "Not eligible for installments");
            var n = Math.Clamp(int.TryParse(c["maxInstallments"], out var m) ? m : 12, 1, 24);
            return Ok(new JsonObject
            {
                ["installments"] = Many(Enumerable.Range(1, n).Select(i => (JsonNode)new JsonObject { ["installmentNumber"] = i.ToString(), ["originalAmount"] = Money(bal), ["items"] = Items(a, bal, i) }))
            });
        }));
        app.On("POST", PA + "/installments", true, c => Own(c, a =>
        {
            var ar = a["arrangements"];
            decimal bal = Dec(a, "balance");
            if (!int.TryParse(c["numInstallments"], out var n) || n < 1 || n > 24 || !Is(ar["installments"]) || bal <= 0 || L(ar, "plans").Any(p => p.S("status") == "InProgress"))
                return Err(400, "Not eligible for this installment plan");
            var items = Items(a, bal, n);
            Arr(ar, "plans").Add(new JsonObject { ["status"] = "InProgress", ["numInstallments"] = n.ToString(), ["channel"] = c["channel"], ["createdOn"] = Now(), ["items"] = items });
            return Ok(new JsonObject
            {
                ["createInstallmentsOutput"] = new JsonObject
                {
                    ["installments"] = new JsonObject
                    {
                        ["totalAmount"] = Money(bal),
                        ["installDetails"] = Many(items.Select(i => (JsonNode)new JsonObject { ["numRequested"] = n.ToString(), ["installmentSequence"] = i.S("number"), ["amount"] = i.S("amount") }))
                    }
                }
            });
        }));
        app.On("GET", PA + "/minimumpayments/{ca}", true, c => Own(c, a =>
        {
            var ar = a["arrangements"];
            if (Dec(ar, "minimumPayment") <= 0) return Err(404, "No minimum payment offer for this account");
            var o = ar["minPayOffer"] ??= new JsonObject
            {
                ["minimumPaymentAmount"] = ar.S("minimumPayment"), ["dueDate"] = Iso(DateTime.Today.AddDays(7)), ["alternateDueDate"] = Iso(DateTime.Today.AddDays(14)), ["contactLogID"] = Id("CL")
            };
            return Ok(o.DeepClone());
        }));
        app.On("POST", PA + "/minimumpayments", true, c => Own(c, a =>
        {
            var ar = a["arrangements"];
            if (ar["minPayOffer"] is not { } o || o.S("contactLogID") != c["contactLogID"]) return Err(400, "No such minimum payment offer");
            ar["minPayAccepted"] = new JsonObject
            {
                ["minPaymentAmount"] = c["minPaymentAmount"], ["dueDate"] = c["dueDate"], ["alternateDueDate"] = c["alternateDueDate"], ["alternateDueDateAccepted"] = c["alternateDueDateAccepted"],
                ["offerResponse"] = c["offerResponse"], ["contactLogID"] = c["contactLogID"], ["acceptedOn"] = Now()
            };
            return Ok(new JsonObject { ["minimumPaymentOutput"] = o.DeepClone() });
        }));
        app.On("POST", "/rest/api/v1_0/lanlavik/payment/override", true, c => Own(c, a =>
        {
            var q = new JsonObject();
            foreach (var k in new[] { "contractAccount", "minPaymentAmount", "dueDate", "optionalPaymentText", "customerConfirmationMessage" }) q[k] = c[k] ?? "";
            Arr(a["arrangements"], "minPayQueued").Add(q.DeepClone());
            return Ok(q);
        }));
        #endregion

        #region Notification preferences
        JsonObject OwnContract(Call c) => List("accounts").FirstOrDefault(a => a.S("contract") == c["contract"] && Owns(c.User, a));
        app.On("GET", M + "/notification/eligibility", true, c => OwnContract(c) is { } a
            ? Ok(new JsonObject { ["isEligible"] = a.S("notificationEligible") }) : Err(404, "Contract not found for this user"));
        app.On("GET", M + "/notification/preference", true, c => OwnContract(c) is null ? Err(404, "Contract not found for this user") : Ok(new JsonObject
        {
            ["preferences"] = Many(List("preferences").Where(p => p.S("deviceId") == c["deviceId"] && p.S("objectValue") == c["contract"]).Select(p => (JsonNode)Clone(p)))
        }));
        app.On("POST", M + "/notification/preference", true, c =>
        {
            var a = List("accounts").FirstOrDefault(x => x.S("contract") == c["contract", "objectValue"] && Owns(c.User, x));
            if (a == null || c["messageCode"] == null || c["deviceId"] == null) return Err(400, "Contract, message code and device are required");
            foreach (var old in List("preferences").Where(p => p.S("deviceId") == c["deviceId"] && p.S("objectValue") == a.S("contract") && p.S("messageCode") == c["messageCode"]))
                Arr(Db, "preferences").Remove(old);
            var p = new JsonObject { ["preferenceId"] = Id("PF") };
            foreach (var k in new[] { "categoryCode", "messageCode", "objectTypeCode", "deviceId", "deviceType", "program", "attributeValue", "attributeType" }) p[k] = c[k];
            p["objectValue"] = a.S("contract"); p["contractAccount"] = a.S("contractAccount"); p["businessPartner"] = a.S("businessPartner");
            p["value"] = c["enroll"] ?? "true"; p["channelCode"] = "PUSH"; p["statusCode"] = "A"; p["startDate"] = Iso(DateTime.Today);
            Arr(Db, "preferences").Add(p);
            return Ok(new JsonObject { ["message"] = "OK", ["preferenceId"] = p.S("preferenceId") });
        });
        app.On("DELETE", M + "/notification/preference/{id}", true, c =>
        {
            var p = List("preferences").FirstOrDefault(x => x.S("preferenceId") == c["id"] && Account(x.S("contractAccount")) is { } a && Owns(c.User, a));
            if (p == null) return Err(404, "Preference not found");
            Arr(Db, "preferences").Remove(p);
            return Ok(new JsonObject { ["message"] = "OK" });
        });
        #endregion

        #region Profile, password, registration
        app.On("GET", M + "/profile/bp/isUnique/{bp}", false, c => Bp(c["bp"]) is null ? Err(404, "Business partner not found")
            : Ok(new JsonObject { ["isUnique"] = Flag(!List("users").Any(u => u.S("businessPartner") == c["bp"])) }));
        app.On("GET", M + "/profile/email/isUnique", false, c => Ok(new JsonObject { ["isEmailEligible"] = Flag(c["email"]?.Contains('@') == true && UserBy(c["email"]) == null) }));
        app.On("GET", M + "/profile/username/isUnique/{username}", false, c =>
            Ok(new JsonObject { ["isUnique"] = Flag(UserBy(c["username"]) == null), ["isUsernameEligible"] = Flag(UserBy(c["username"]) == null) }));
        app.On("POST", M + "/profile/password", false, c =>
        {
            // Recovery: the user gets a temporary password by email (see the outbox); it replaces the old one.
            if (UserBy(c["username", "email"]) is { } u)
            {
                u["password"] = $"Tmp!{Hex(3)}7x";
                Mail(u.S("email"), "Password recovery", $"Your temporary password is {u.S("password")}");
            }
            return Ok(new JsonObject { ["message"] = "If the account exists, a recovery email was sent" });
        });
        app.On("PUT", M + "/profile/password", true, c =>
        {
            if (c["password"] is not { } pw) return Err(400, "A password is required");
            c.User["password"] = pw;
            return Ok(new JsonObject { ["message"] = "Password updated" });
        });
        app.On("PUT,POST", M + "/profile/acceptTerms", true, c =>
        {
            c.User["ebppAcceptTerms"] = c["ebppAcceptTerms"] ?? "";
            return Ok(new JsonObject { ["message"] = "OK" });
        });
        foreach (var path in new[] { L1 + "/profile", M + "/profile" })
            app.On("GET", path, true, c =>
            {
                var u = c.User;
                var bp = Bp(u.S("businessPartner"));
                return Ok(new JsonObject
                {
                    ["authProvider"] = "okta", ["needsProfileCleanup"] = u.S("needsProfileCleanup") ?? "false", ["needsEmailVerification"] = u.S("needsEmailVerification") ?? "false",
                    ["username"] = u.S("username"), ["OID"] = u.S("oid"), ["firstname"] = bp.S("firstName"), ["lastname"] = bp.S("lastName"), ["emailaddress"] = u.S("email"),
                    ["businesspartner"] = bp.S("businessPartner"), ["hasMultipleBP"] = u.S("hasMultipleBP") ?? "false", ["hasMultipleEmails"] = u.S("hasMultipleEmails") ?? "false", ["ebppAcceptTerms"] = u.S("ebppAcceptTerms") ?? "",
                    ["isOrgBP"] = bp.S("isOrgBP")
                });
            });
        app.On("GET,POST,PUT", M + "/registration/validateBPAccessCode", false, c =>
        {
            if (Account(c["contractAccount"]) is not { } a || a.S("accessCode") != c["accessCode"]?.Trim()) return Err(404, "No account found");
            var bp = Bp(a.S("businessPartner"));
            return Ok(new JsonObject
            {
                ["acctType"] = a.S("acctType"), ["businessPartner"] = bp.S("businessPartner"), ["bpFirstName"] = bp.S("firstName"), ["bpLastName"] = bp.S("lastName"),
                ["isOrgBP"] = bp.S("isOrgBP"), ["hasLegitCode"] = Flag(a.S("legitCode") != ""), ["serviceAddress"] = Addr(a["serviceAddress"]), ["message"] = "OK"
            });
        });
        app.On("GET,POST,PUT", M + "/account/legitCodeCheck/{ca?}/{code?}", false, c =>
        {
            if (Account(c["ca", "contractAccount", "accountNumber"]) is not { } a) return Err(404, "No account found");
            var code = c["code", "legitCode", "legitimationCode", "confidentialityCode"]?.Trim();
            return Ok(new JsonObject { ["isValid"] = Flag(a.S("legitCode") != "" && string.Equals(code, a.S("legitCode"), StringComparison.OrdinalIgnoreCase)), ["message"] = "OK" });
        });
        app.On("POST", M + "/registration/utility", false, c =>
        {
            if (Account(c["accountNumber", "contractAccount"]) is not { } a || a.S("accessCode") != c["accessCode"]?.Trim()) return Err(404, "No account found");
            var bp = Bp(a.S("businessPartner"));
            string email = c["email"], username = c["username"] ?? email, password = c["userPassword", "password"];
            if (a.S("acctType") != "residential") return Err(400, "Only residential accounts can register");
            if (List("users").Any(u => u.S("businessPartner") == bp.S("businessPartner"))) return Err(409, "A profile already exists for this account");
            if (email?.Contains('@') != true || UserBy(email) != null || UserBy(username) != null) return Err(409, "Email already associated with an account");
            if (a.S("legitCode") != "" && !string.Equals(c["legitimationCode"]?.Trim(), a.S("legitCode"), StringComparison.OrdinalIgnoreCase)) return Err(400, "The confidentiality code is incorrect");
            if (string.IsNullOrEmpty(password)) return Err(400, "A password is required");
            Arr(Db, "users").Add(new JsonObject
            {
                ["username"] = username, ["email"] = email, ["password"] = password, ["oid"] = "00u" + Hex(7), ["businessPartner"] = bp.S("businessPartner"),
                ["needsProfileCleanup"] = "false", ["needsEmailVerification"] = "false", ["ebppAcceptTerms"] = "", ["isSpanish"] = c["isSpanish"] ?? "false", ["wallet"] = new JsonArray()
            });
            if (Is(c["enrollPaperless"])) foreach (var x in List("accounts").Where(x => x.S("businessPartner") == bp.S("businessPartner"))) x["dispatchControl"] = "ZE00";
            Mail(email, "Welcome", $"Your profile {username} is ready.");
            return Ok(new JsonObject { ["businessPartnerNumber"] = bp.S("businessPartner"), ["isOrgBp"] = bp.S("isOrgBP"), ["message"] = "OK" });
        });
        #endregion

        #region Accounts, usage, address
        app.On("GET", L1 + "/mama/dashboard/userInfo", true, c =>
        {
            var list = Many(Accounts(c.User).Select(a => (JsonNode)UserInfo(a)));
            return Ok(new JsonObject { ["userInfoList"] = list, ["userInfo"] = list.DeepClone(), ["accounts"] = list.DeepClone(), ["message"] = "OK" });
        });
        app.On("GET", M + "/billing/usage/unbilled/{ca?}", true, c => Own(c, a => Ok(Unbilled(a))));
        foreach (var path in new[] { L1 + "/customer/contacts/address/{ca?}", "/api/v1/lanlavik/customer/contacts/address/{ca?}" })
            app.On("GET", path, true, c => Own(c, a => Ok(new JsonObject { ["serviceAddress"] = Addr(a["serviceAddress"]), ["mailingAddress"] = Addr(a["mailingAddress"]), ["message"] = "OK" })));
        #endregion

        #region Digital bills, PDFs, paperless, feedback
        app.On("GET", M + "/billing/digitalBill/invoices/{ca?}", true, c => Own(c, a => Ok(new JsonObject
        {
            ["invoices"] = Many(Invoices(a).Select(i => (JsonNode)new JsonObject
            {
                ["invoiceNumber"] = i.S("invoiceNumber"), ["issueDate"] = Fmt(i.S("issueDate"), c["dateFormat"] ?? "MM/dd/yyyy"), ["dueDate"] = Fmt(i.S("dueDate"), c["dateFormat"] ?? "MM/dd/yyyy"),
                ["totalAmount"] = Money(Totals(a, i).Total), ["isPV"] = a.S("hasPV"), ["isBudgetBilling"] = Flag(a["budgetAmount"] != null)
            })),
            ["message"] = "OK"
        })));
        // The bill of the invoice named in the path or query; with none named (GetLatestDigitalBill), the latest bill.
        app.On("GET", M + "/billing/digitalBill/{p1?}/{p2?}", true, c =>
        {
            var keys = new[] { c["p1"], c["p2"], c["contractAccount"], c["invoiceDocumentNumber", "invoiceNumber"] }.Where(k => k != null).ToList();
            if (keys.Select(c.Own).FirstOrDefault(x => x != null) is not { } a) return Err(404, "Contract account not found for this user");
            var others = keys.Where(k => c.Own(k) != a && k != "latest").ToList();
            var i = others.Count > 0 ? Invoices(a).FirstOrDefault(x => others.Contains(x.S("invoiceNumber"))) : Latest(a);
            return i == null ? Err(404, "Bill not found") : Ok(Web.Bill(a, i));
        });
        app.On("GET", M + "/bpp/loadBill", true, c => Own(c, a =>
        {
            if (L(a, "invoices").FirstOrDefault(i => i.S("invoiceNumber") == c["invoiceNumber", "invoiceDocumentNumber"]) is not { } i) return Err(404, "Bill not found");
            var t = Hex(12);
            Web.Downloads[t] = (a, i);
            return Ok(new JsonObject { ["url"] = $"{c.Base}/bills/{t}.pdf", ["message"] = "OK" });
        }));
        app.On("PUT,POST", M + "/billing/paperless", true, c => Own(c, a =>
        {
            a["dispatchControl"] = c["dispatchControl"] ?? "";
            return Ok(new JsonObject { ["message"] = "OK" });
        }));
        foreach (var path in new[] { "/rest/api/v1_0/lanlavik/util/email", L1 + "/mama/feedback" })
            app.On("POST", path, false, c =>
            {
                Mail("feedback@utility.example", "App feedback", string.Join("\n", c.Args.Select(p => $"{p.Key}: {p.Value}")));
                return Ok(new JsonObject { ["message"] = "OK" });
            });
        #endregion
    }

    /// <summary>Installments of a total: equal amounts (the last takes the rounding), monthly from the bill's due date.</summary>
    static JsonArray Items(JsonObject a, decimal total, int n)
    {
        var each = Math.Floor(total / n * 100) / 100;
        var due = Day(Latest(a)?.S("dueDate"));
        if (due < DateTime.Today) due = DateTime.Today.AddDays(7);
        return Many(Enumerable.Range(1, n).Select(k =>
        {
            var amt = Money(k == n ? total - each * (n - 1) : each);
            return (JsonNode)new JsonObject { ["number"] = k.ToString(), ["amountTotal"] = amt, ["amount"] = amt, ["amountUnpaid"] = amt, ["dueDate"] = Iso(due.AddMonths(k - 1)) };
        }));
    }

    static JsonObject UserInfo(JsonObject a)
    {
        Settle(a);
        var info = new JsonObject();
        foreach (var k in new[] { "contractAccount", "contract", "premiseID", "eftFlag", "eftLastFourDigits", "doNotAcceptACH", "doNotAcceptCC", "doNotAcceptCheck", "isDNP", "isaFlag", "isSmartMeter", "serviceStartDate", "moveOutDate" })
            info[k] = a.S(k);
        info["hasLegitCode"] = Flag(a.S("legitCode") != "");
        var u = Unbilled(a);
        return new JsonObject
        {
            ["accountInfo"] = info,
            ["billingInfo"] = new JsonObject
            {
                ["rateCategory"] = a.S("rateCategory"), ["currentCharges"] = Money(Math.Max(0, Dec(a, "balance") - Dec(a, "pastDue"))), ["paymentDueDate"] = Fmt(Latest(a)?.S("dueDate"), "MM/dd/yyyy"),
                ["totalAmountDue"] = a.S("balance"), ["dispatchControl"] = a.S("dispatchControl"), ["ebillEnrolled"] = Flag(a.S("dispatchControl") == "ZE00"), ["depositHeld"] = a.S("depositHeld"),
                ["pastDueAmount"] = a.S("pastDue"), ["nextBillingDate"] = Period(a).End.AddDays(1).ToString("MMM dd, yyyy", Inv)
            },
            ["dunningInfo"] = new JsonObject { ["dunningLevel"] = a.S("dunningLevel"), ["dunningAmount"] = a.S("pastDue"), ["dunningNoticeDate"] = "", ["reconnectionFee"] = "0.00", ["dunningProcedure"] = "" },
            ["serviceAddress"] = Addr(a["serviceAddress"]),
            ["usageInfo"] = new JsonObject { ["netCost"] = u.S("netCostSummary"), ["netUsage"] = u.S("netUsageSummary"), ["usageStartDate"] = u.S("billingStartDate"), ["usageEndDate"] = u.S("lastUsageDate") }
        };
    }

    /// <summary>The current period so far: the account's daily kWh of each rate period times its rates, through yesterday.</summary>
    static JsonObject Unbilled(JsonObject a)
    {
        var (start, end) = Period(a);
        int days = (DateTime.Today - start).Days;
        var rates = a["rates"].AsObject();
        var o = new JsonObject
        {
            ["rateCategory"] = a.S("rateCategory"), ["rateDescription"] = a.S("rateDescription"), ["lastUsageDate"] = Iso(DateTime.Today.AddDays(-1)), ["billingStartDate"] = Iso(start),
            ["billingEndDate"] = Iso(end), ["billingCycleDaysLeft"] = (end - DateTime.Today).Days.ToString(), ["billDuration"] = ((end - start).Days + 1).ToString(),
            ["isTOUCustomer"] = Flag(Tou(a)), ["isMidPeak"] = Flag(rates.ContainsKey("midPeak")), ["isSuperPeak"] = Flag(rates.ContainsKey("summerSuperPeak")), ["isInEligible"] = a.S("isInEligible") ?? "false",
            ["hasUsageData"] = Flag(days > 0), ["hasPV"] = a.S("hasPV"), ["hasPVGenMeter"] = a.S("hasPV"), ["message"] = "OK"
        };
        // Solar (hasPV): the daily kWh sent to the grid in each period earns that period's rate; the rest of dailySolarKwh is used at home.
        decimal cost = 0, kwh = 0, sent = 0, solar = Dec(a, "dailySolarKwh") * days;
        foreach (var k in new[] { "offPeak", "midPeak", "peak", "summerSuperPeak", "ev" })
        {
            decimal use = Dec(a["dailyKwh"], k) * days, rate = Dec(rates, k), amt = Math.Round(use * rate, 2), exp = Dec(a["dailyExportKwh"], k) * days, cr = Math.Round(exp * rate, 2);
            cost += amt - cr; kwh += use; sent += exp;
            o[k] = new JsonObject
            {
                ["kWhFromLANLAVIK"] = use.ToString(Inv), ["kWhToLANLAVIK"] = exp.ToString(Inv), ["netKwH"] = (use - exp).ToString(Inv), ["cost"] = Money(amt), ["credit"] = Money(cr), ["netCost"] = Money(amt - cr),
                ["costPerKwH"] = rate.ToString(Inv), ["generationPerKwH"] = a["generationPerKwH"].S(k) ?? "0"
            };
        }
        o["generation"] = new JsonObject { ["kWhFromLANLAVIK"] = kwh.ToString(Inv), ["kWhToLANLAVIK"] = sent.ToString(Inv), ["totalUsage"] = (kwh + solar - sent).ToString(Inv),
            ["consumedGeneration"] = (solar - sent).ToString(Inv), ["totalGeneration"] = solar.ToString(Inv) };
        o["netCostSummary"] = Money(cost);
        o["netUsageSummary"] = (kwh - sent).ToString(Inv);
        return o;
    }
}
