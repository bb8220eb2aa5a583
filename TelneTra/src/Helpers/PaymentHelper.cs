/*
 * Produces self-submitting HTML forms that hand the user to an external payment portal, and turns
 * the portal's callback query and error codes into values and readable text. Each Generate method
 * returns a form whose name and id are "t", followed by a script calling t.submit(), so the page
 * posts as soon as a web view renders it. ParsePaymentUri reads the callback fields.
 * GetPaymentProcessingErrorMessage and GetPaymentMethodText map raw codes and account data to
 * display strings.
 */
using TelneTra.Models;
using System.Web;
using System.Text;

namespace TelneTra.Helpers
{
    public class PaymentHelper
    {
        /// <summary>
        /// Builds a page that posts to the payment portal as soon as it loads. The account is
        /// HTML encoded, so a quote in it stays inside its attribute.
        /// </summary>
        public static string GenerateForm(string token1, string token2, string contractAccount, JalsariaPageType page)
        {
            var form = new StringBuilder();

            // The trailing t.submit() finds the form because the browser exposes an element's id
            // as a global name, so the id must stay "t".
            form.Append("<form name=\"t\" id=\"t\" action=\"" + Constants.PaymentsSSOUrl + "\" method=\"post\">");
            form.Append("<input type=\"hidden\" name=\"TOKEN1\" value=\"" + token1 + "\">");
            form.Append("<input type=\"hidden\" name=\"TOKEN2\" value=\"" + token2 + "\">");
            // The landing page is sent as the enum's integer value, not its name.
            form.Append("<input type=\"hidden\" name=\"LANDINGPAGE\" value=\"" + ((int)page).ToString() + "\">");
            form.Append("<input type=\"hidden\" name=\"RETURNURL\" value=\"" + Constants.ReturnUrl + "\">");
            form.Append("<input type=\"hidden\" name=\"ACCOUNTLIST\" value=\"" + HttpUtility.HtmlAttributeEncode(contractAccount) + "\">");
            form.Append("</form><script>t.submit();</script>");

            return form.ToString();
        }

        public static string GenerateFormOTP(string token2, string contractAccount)
        {
            var form = new StringBuilder();

            form.Append("<form name=\"t\" id=\"t\" action=\"" + Constants.PaymentsOTPUrl + "\" method=\"post\">");
            // MOBILE is always sent as 1.
            form.Append("<input type=\"hidden\" name=\"MOBILE\" value=\"" +  "1" + "\">");
            form.Append("<input type=\"hidden\" name=\"TOKEN2\" value=\"" + token2 + "\">");
            form.Append("<input type=\"hidden\" name=\"ACCOUNTNUMBER\" value=\"" + HttpUtility.HtmlAttributeEncode(contractAccount) + "\">");
            form.Append("</form><script>t.submit();</script>");

            return form.ToString();
        }

        public static string GenerateRetryFormOTP(string token2, string paymentAmount, string emailAddress, string contractAccount)
        {
            var form = new StringBuilder();

            form.Append("<form name=\"t\" id=\"t\" action=\"" + Constants.RetryOTPUrl + "\" method=\"post\">");
            form.Append("<input type=\"hidden\" name=\"MOBILE\" value=\"" + "1" + "\">");
            // Every variable value here is HTML attribute encoded, so quotes or ampersands in the
            // amount or e-mail stay inside their attributes.
            form.Append("<input type=\"hidden\" name=\"TOKEN2\" value=\"" + HttpUtility.HtmlAttributeEncode(token2) + "\">");
            form.Append("<input type=\"hidden\" name=\"PAYMENTAMOUNT\" value=\"" + HttpUtility.HtmlAttributeEncode(paymentAmount) + "\">");
            form.Append("<input type=\"hidden\" name=\"CUSTOMEREMAIL\" value=\"" + HttpUtility.HtmlAttributeEncode(emailAddress) + "\">");
            form.Append("<input type=\"hidden\" name=\"ACCOUNTNUMBER\" value=\"" + HttpUtility.HtmlAttributeEncode(contractAccount) + "\">");
            form.Append("</form><script>t.submit();</script>");

            return form.ToString();
        }

        public static string GenerateEditPaymentForm(string token1, string token2, string profileToken, string contractAccount, JalsariaPageType page)
        {
            var form = new StringBuilder();

            // This is the same post to the SSO portal as GenerateForm, with PAYMENTPROFILETOKEN
            // added between the tokens and the landing page.
            form.Append("<form name=\"t\" id=\"t\" action=\"" + Constants.PaymentsSSOUrl + "\" method=\"post\">");
            form.Append("<input type=\"hidden\" name=\"TOKEN1\" value=\"" + token1 + "\">");
            form.Append("<input type=\"hidden\" name=\"TOKEN2\" value=\"" + token2 + "\">");
            form.Append("<input type=\"hidden\" name=\"PAYMENTPROFILETOKEN\" value=\"" + profileToken + "\">");
            form.Append("<input type=\"hidden\" name=\"LANDINGPAGE\" value=\"" + ((int)page).ToString() + "\">");
            form.Append("<input type=\"hidden\" name=\"RETURNURL\" value=\"" + Constants.ReturnUrl + "\">");
            form.Append("<input type=\"hidden\" name=\"ACCOUNTLIST\" value=\"" + HttpUtility.HtmlAttributeEncode(contractAccount) + "\">");
            form.Append("</form><script>t.submit();</script>");

            return form.ToString();
        }

        public static PaymentJalsariaCallbackResponse ParsePaymentUri(string uri)
        {
            // The indexer returns null for any field that is absent, so missing callback data
            // shows up as null properties rather than an exception; present values come back
            // URL-decoded.
            var uriDecoded = HttpUtility.ParseQueryString(uri);
            var response = new PaymentJalsariaCallbackResponse()
            {
                ConfirmationNumber = uriDecoded["ConfirmationNumber"],
                PaymentMethod = uriDecoded["PaymentMethod"],
                PaymentType = uriDecoded["PaymentType"],
                PaymentAccountMasked = uriDecoded["PaymentAccountMasked"],
                PaymentAmount = uriDecoded["PaymentAmount"],
                PaymentDate = uriDecoded["PaymentDate"],
                EmailAddress = uriDecoded["EmailAddress"],
                LANLAVIKAccount = uriDecoded["LANLAVIKAccount"],
                ProcessorErrorCode = uriDecoded["ProcessorErrorCode"],
                ProcessorErrorDescription = uriDecoded["ProcessorErrorDescription"]
            };

            return response;
        }

        public static string GetPaymentProcessingErrorMessage(string errorCode, string paymentType, string originalErrorMessage)
        {
            // Any unmatched code or type returns originalErrorMessage. For example, errorCode R01
            // with paymentType ACH gives the insufficient-funds text, while R05 with ACH, or card
            // code 302 with ACH, returns the original message unchanged.
            var message = originalErrorMessage;

            // Codes are looked up only within their payment type and compared case-sensitively; a
            // type other than ACH or CC translates nothing.
            if (paymentType == "ACH")
            {
                if (errorCode == "R01")
                {
                    message = "Insufficient funds. Please change your payment method.";
                }
                else if (errorCode == "R02")
                {
                    message = "Account is closed. Please change your payment method.";
                }
                else if (errorCode == "R03")
                {
                    message = "Account not found. Please change your payment method.";
                }
                else if (errorCode == "R04")
                {
                    message = "Invalid account number. Please change your payment method.";
                }
                else if (errorCode == "R13")
                {
                    message = "Account number is incorrect. Please change your payment method.";
                }
            }

            else if (paymentType == "CC")
            {
                if (errorCode == "302")
                {
                    message = "Payment amount exceeds issuer limit. Please change your payment method.";
                }
                else if (errorCode == "530")
                {
                    message = "Transaction declined. No other information provided by card issuer. Please change your payment method.";
                }
                else if (errorCode == "591")
                {
                    message = "Invalid card number. Please change your payment method.";
                }
                else if (errorCode == "502")
                {
                    message = "Card reported lost/stolen. Please change your payment method.";
                }
                else if (errorCode == "522")
                {
                    message = "Card has expired. Please change your payment method.";
                }
                else if (errorCode == "902")
                {
                    message = "System error/malfunction with issuer. Please re-submit your payment or try a different payment method.";
                }
            }

            return message;
        }

        public static string GetPaymentMethodText(string accountType, string cardType, string paymentDescription)
        {
            var paymentMethodText = string.Empty;

            if (accountType == "ACH")
            {
                // Shows the last four characters of paymentDescription; a description shorter than
                // four characters, or a null one, throws. With "123456789", ACH gives "Bank
                // account ****6789".
                paymentMethodText = "Bank account ****" + paymentDescription.Substring(paymentDescription.Length-4);
            }
            else
            {
                // Any accountType other than ACH, including null, is treated as a card; with
                // cardType "Debit" and "123456789" the result is "Debit ****6789".
                paymentMethodText = cardType+" ****" + paymentDescription.Substring(paymentDescription.Length - 4);
            }

            return paymentMethodText;
        }
    }
}
