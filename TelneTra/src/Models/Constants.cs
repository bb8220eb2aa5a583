/*
 * Holds the app's fixed settings in one static class: validation regexes, pre-encoded email query
 * text, phone and web links, sign-in and payment settings, relative API endpoint paths, and
 * business values kept as strings. Only the regex and query-string members are const, so their
 * values are compiled into callers. The rest are static fields set at type initialization, and
 * most can still be reassigned. The color members depend on the running app's resource dictionary
 * rather than on values stored here.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace TelneTra.Models
{
	public static class Constants
	{
        #region Regex
        /// <summary>
        /// The local part is runs of letters, digits, underscore and hyphen joined by single dots.
        /// The domain allows no underscore, needs at least one dot, and ends in a label of 2 to 63
        /// letters. Leading or doubled dots, a plus sign and a numeric last label all fail to
        /// match.
        /// </summary>
        public const string RegExEmail = @"^[_a-zA-Z0-9-]+(\.[_a-zA-Z0-9-]+)*@[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*(\.[a-zA-Z]{2,63})$";
        /// <summary>
        /// Lookaheads require at least one uppercase letter, one lowercase letter, one digit and
        /// one symbol from the listed set. The negative lookahead rejects any %, +, * or double
        /// quote (written "" in the verbatim string). Total length must be 8 to 32 characters.
        /// "Abcdef1!" matches, "Abcdef1!+" fails on the plus, and "Abcdefg1" fails for lack of a
        /// symbol.
        /// </summary>
        public const string RegExPassword = @"^(?=.*[A-Z])(?=.*[a-z])(?=.*\d)(?=.*[\`\~\!\@\#\$\^\&\(\)\-_\=\[\{\]\}\\\|\;\:\'\,\<\.\>\/\?])(?!.*[\%\+\*""]).{8,32}$";
        #endregion
        #region Special Url Query Strings
        /// <summary>
        /// These four strings are already percent-encoded and go into a URL query unchanged.
        /// Encoding them again would turn each % into %25.
        /// </summary>
        public const string FeedbackEmailSubject = "LANLAVIK%20app%20feedback";
        public const string FeedbackEmailBody = "**Please%20provide%20your%20name,%20device%20model%20and%20feedback.";
        public const string ContactEmailSubject = "Questions%20from%20LANLAVIK%20app";
        public const string ContactEmailBody = "%0D%0A%0D%0A%2ANote%3A%20For%20your%20security%2C%20please%20don%E2%80%99t%20send%20account%2C%20credit%20card%20or%20social%20security%20numbers%20via%20email.%20Please%20call%20or%20visit%20us%20for%20billing%20or%20payment%20questions.%2A%0D%0A";
        #endregion
        #region Values
        public static string AppName = "TelneTra";
        public static string SupportPhoneNumber = "tel:15555550100";
        public static string SparkWirePhoneNumber = "tel:15555550100";
        public static string OutageReportPhoneNumber = "tel:15555550101";
        public static double CacheTime = 60;
        /// <summary>
        /// This is the only readonly field in the class, so unlike the plain static fields it
        /// cannot be reassigned after type initialization.
        /// </summary>
        public static readonly bool UseMockServices = false;
        public static string CurrentApiVersion = "1.0";
        public static System.DateTime ForceUpdateDate = new System.DateTime(2022, 3, 1);
        #endregion
        #region Colors
        /// <summary>
        /// Read from the app resources on each access, so Application.Current and its resources
        /// must already be loaded by then.
        /// </summary>
        public static Color PageBackgroundColor => (Color)Application.Current.Resources["PageBackgroundGray"];
        /// <summary>
        /// This indexes the resource dictionary directly with no fallback. ActiveIconColor below
        /// reads the same key but returns Color.Yellow when it is missing.
        /// </summary>
        public static Color ButtonTextColor => (Color)Application.Current.Resources["WarningYellowColor"];

        public static Color ActiveIconColor
        {
            get
            {
                // TryGetValue handles a missing key, but the cast still assumes the stored object
                // is a Color.
                if (Application.Current.Resources.TryGetValue("WarningYellowColor", out object activeTextColor))
                {
                    return (Color)activeTextColor;
                }

                return Color.Yellow;
            }
        }
        #endregion
        #region Public Urls
        public static string EnergyTipsUrl = "https://www.utility.example/energytips";
        public static string EnergyEfficientHomeUrl = "https://www.utility.example/EEH";
        public static string EnergyCostEstimatorUrl = "https://www.utility.example/CostEstimator";
        public static string OutageFAQsUrl = "https://www.utility.example/outagefaqs";
        public static string ContactUrl = "https://utility.example/Contact";
        public static string PayStationFinderUrl = "https://www.utility.example/paystation";
        public static string PrivacyPolicyUrl = "https://www.utility.example/privacy";
        public static string TermsAndConditionsUrl = "https://www.utility.example/terms";
        #endregion
        #region Api Url's
        /// <summary>
        /// This is the host only. Every endpoint path further down is relative, begins with a slash
        /// and carries no host.
        /// </summary>
        public static string BaseUrl = "https://servicegateway1.utility.example:5443";
        #region Okta Url's
        public static string OktaAuthorizationUrl = $"https://auth.utility.example/oauth2/YOUR_AUTH_SERVER_ID";
        public static string OktaTokenUrl = $"https://auth.utility.example/oauth2/YOUR_AUTH_SERVER_ID/v1/token";
        public static string OktaRevokeTokenUrl = $"https://auth.utility.example/oauth2/YOUR_AUTH_SERVER_ID/v1/revoke";
        public static string OktaClearUserSessionsUrl = $"https://auth.utility.example/api/v1/users";
        /// <summary>
        /// Ends with codeChallenge= and no value after it.
        /// </summary>
        public static string ChallengeUrl = $"https://mobileapp.utility.example/login/index?codeChallenge=";
        public static string RedirectUri = $"https://www.utility.example";
        public static string RedirectUriDeeplink = $"https://mobileapp.utility.example/items/callback";
        public static string MyAccountDowntimeInfo = "https://myaccount.utility.example/signin/downtimemementojson";
        #endregion
        #region Web view payment Url's
        public static string ClientID = $"YOUR_CLIENT_ID";
        public static string Audience = $"YOUR_CLIENT_ID";
        /// <summary>
        /// S256 is the PKCE method in which the code challenge is the base64url-encoded SHA-256
        /// hash of the code verifier, rather than the verifier itself.
        /// </summary>
        public static string ChallengeMethod = $"S256";
        public static string PaymentsSSOUrl = $"https://payments.utility.example/LANLAVIK/SsoLogin.aspx";
        public static string PaymentsOTPUrl = $"https://payments.utility.example/LANLAVIK/OneTimeLogin_NPE.aspx";
        /// <summary>
        /// Like the neighbouring payment URLs, this one uses https.
        /// </summary>
        public static string RetryOTPUrl = $"https://payments.utility.example/LANLAVIK/RetryOTP_NPE.aspx";
        public static string ReturnUrl = $"https://myaccount.utility.example";
        #endregion
        #region Web view outage Url's
        public static string OutageServiceCommunityListUrl = $"https://usage.utility.example/omkml/api/communitylist/";
        public static string OutageMapUrl = $"https://usage.utility.example/mobileoutagemap/";
        #endregion
        #region Web view My Account Url's
        public static string MyAccountUrl = $"https://myaccount.utility.example/";
        #endregion
        #region Web view Feedback Url's
        public static string FeedbackUrl = $"https://forms.utility.example/forms/mama_feedback_prod";
        #endregion
        #region Web view Installment History Url's
        /// <summary>
        /// Built from MyAccountUrl during static initialization, which runs in textual order, so
        /// MyAccountUrl must stay declared above it. If it were moved below, it would still be null
        /// here and this path would start with "manage/". The value is fixed once, so later changes
        /// to MyAccountUrl do not reach it.
        /// </summary>
        public static string PaymentInstallmentHistory = $@"{MyAccountUrl}manage/paymentarrangements/installmentplan";
        #endregion
        #region Web view Opower Widget Url
        public static string OpowerWidgetSource = $"https://usage.utility.example/OpowerWidget";
        #endregion
        #region APIs of Service Gateway
        public static string CreateSessionToken = @"/rest/api/v1/lanlavik/security/sessionToken";
        public static string ApiVersion = $@"/rest/api/util/apiCurrentVersion";
        public static string SAPConnectivity = $@"/rest/api/v1_0/monitor/sap/status";
        #endregion APIs of Service Gateway
        #region APIs of Service

        #region Unauthenticated
        public static string OktaProfileGroup = $@"/rest/api/v1_0/mobile/profile/group";
        public static string UserSession = $@"/rest/api/v1_0/mobile/security/userSession";
        public static string Authorization = $@"/rest/api/v1_0/mobile/security/authenticate";
        public static string AccountSummary = $@"/rest/api/v1_0/mobile/account/summary";
        public static string UserInfo = $@"/rest/api/v1/lanlavik/mama/dashboard/userInfo";
        public static string AccountList = $@"/rest/api/v1/lanlavik/mama/dashboard/accountList";
        public static string UserProfile = $@"/rest/api/v1/lanlavik/profile";
        public static string Address = $@"/rest/api/v1/lanlavik/customer/contacts/address";
        public static string BpProfile = $@"/rest/api/v1_0/mobile/profile/bp/isUnique";
        public static string CheckLegitCode = $@"/rest/api/v1_0/mobile/account/legitCodeCheck";
        public static string CustomerAddress = @"/api/v1/lanlavik/customer/contacts/address";
        public static string Profile = $@"/rest/api/v1_0/mobile/profile";
        public static string OutageReport = $@"/rest/api/v1_0/mobile/outage/report";
        public static string OutageVerification = $@"/rest/api/v1_0/mobile/outage/verification";
        public static string UpdateProfile = $@"/rest/api/v1_0/mobile/profile/updateUsers";
        public static string ValidateContract = $@"/rest/api/v1_0/mobile/registration/validateBPAccessCode";
        public static string EmailProfile = $@"/rest/api/v1_0/mobile/profile/email/isUnique";
        public static string UsernameProfile = $@"/rest/api/v1_0/mobile/profile/username/isUnique";
        public static string RegisterCustomer = $@"/rest/api/v1_0/mobile/registration/utility";
        public static string Password = $@"/rest/api/v1_0/mobile/profile/password";
        public static string Invoices = $@"/rest/api/v1_0/mobile/billing/digitalBill/invoices";
        public static string DigitalBill = $@"/rest/api/v1_0/mobile/billing/digitalBill";
        public static string Paperless = $@"/rest/api/v1_0/mobile/billing/paperless";
        public static string PaymentStatus = $@"/rest/api/v1_0/mobile/bpp/paymentStatus";
        public static string PaymentHistory = $@"/rest/api/v1_0/mobile/payment/history";
        public static string PaymentInfo = $@"/rest/api/v1_0/mobile/payment/info";
        public static string Preferences = $@"/rest/api/v1_0/mobile/notification/preference";
        public static string PreferenceEligibility = $@"/rest/api/v1_0/mobile/notification/eligibility";
        public static string JalsariaSSOLogin = $@"/rest/api/v1_0/mobile/bpp/loginSession";
        public static string BillPdf = $@"/rest/api/v1_0/mobile/bpp/loadBill";
        public static string UnbilledUsage = $@"/rest/api/v1_0/mobile/billing/usage/unbilled";
        public static string UnauthBPEnroll = $@"/rest/api/v1_0/mobile/bpp/unAuthBPEnroll";
        public static string PendingPayments = $@"/rest/api/v1_0/mobile/bpp/pendingPayments";
        public static string OutageInfo = $@"/rest/api/v1_0/mobile/outage/info";
        public static string AcceptTerms = $@"/rest/api/v1_0/mobile/profile/acceptTerms";
        public static string PaymentArrangementsEligibility = $@"/rest/api/v1_0/lanlavik/payment/arrangements/eligibility";
        public static string PreviewInstallments = $@"/rest/api/v1_0/lanlavik/payment/arrangements/installments/preview";
        public static string InstallmentsHistory = $@"/rest/api/v1_0/lanlavik/payment/arrangements/installments/history";
        public static string CreateInstallments = $@"/rest/api/v1_0/lanlavik/payment/arrangements/installments";
        public static string MinimumPayment = $@"/rest/api/v1_0/lanlavik/payment/arrangements/minimumpayments";
        public static string PaymentDeferral = $@"/rest/api/v1_0/lanlavik/payment/arrangements/deferral";
        public static string QueueMinimumPayment = $@"/rest/api/v1_0/lanlavik/payment/override";
        public static string Feedback = @"/rest/api/v1_0/lanlavik/util/email";
        public static string UnauthAppDeprecatedCheck = $@"/rest/api/v1_0/mobile/security/isDeprecated";
        public static string JalsariaBillHistory = $@"/rest/api/v1_0/mobile/billing/history";
        public static string UserVoiceFeedback = $@"/rest/api/v1/lanlavik/mama/feedback";
        public static string UpdateSelectedAccountOkta = $@"/rest/api/v1/lanlavik/profile/updateSelectedAccountMobile";
        #endregion
        #region Semi Authenticated
        public static string NativePaymentWallet = $@"/rest/api/v1_0/jalsaria/digitalWallet";
        public static string NativePaymentAutopay = $@"/rest/api/v1_0/jalsaria/autoPay";
        public static string NativeBillPay = $@"/rest/api/v1_0/jalsaria/billPay";
        #endregion
        #region Things to Move
        /// <summary>
        /// Kept as a string so the leading zero survives; stored as an integer, 016 would become
        /// 16.
        /// </summary>
        public static string MobileChannel = "016";
        public static string MobileChannelText = "MOB";
        public static string ActiveInstallmentsAvailableCode = "80";
        public static string MinPayNoCollectionFee = "None";
        public static string MinPayCollectionFee = "$15";
        /// <summary>
        /// Numeric and money values in this region are strings. MaxInstallmentsAllowed must be
        /// parsed to 12 before any comparison, and MinPayCollectionFee already includes the dollar
        /// sign, so it is display text rather than a number.
        /// </summary>
        public static string MaxInstallmentsAllowed = "12";
        public static string PaymentInstallmentsProgressStatus = "InProgress";
        /// <summary>
        /// A rate stored as text: once parsed, 0.015 is 1.5%, so on a balance of 200.00 it gives
        /// 3.00.
        /// </summary>
        public static string AvoidLateFeePercentage = "0.015";
        public static string PaymentIntercept = "PaymentPaperlessInterceptVisibility";
        public static string AuthPaymentCount = "AuthPaymentCount";
        /// <summary>
        /// These payment status literals are all lowercase, so a case-sensitive comparison matches
        /// only lowercase text.
        /// </summary>
        public static string PendingPaymentScheduled = "scheduled";
        public static string PendingPaymentAuthorized = "authorized";
        public static string PendingPaymentApproved = "approved";
        public static string PendingPayment = "pending";
        #endregion
        #endregion
        #endregion
    }
}
