/*
 * Applies a voucher code to an existing account from a posted form. The name, password and
 * eight-character code are checked, then the registration web service applies the voucher.
 * Afterwards the account type is set again using the account's current type, revert date and
 * country, read from GetAccountInfo's XML. Failures go to ReturnError, which logs remotely and
 * answers with a self-submitting form to the portal's voucher error page; success redirects to the
 * voucher success page. Log writes are wrapped so their failures are ignored.
 */
using ElsaRa.cz.velnetraWEB.ws;

namespace ElsaRa
{
    public partial class PoukazAlroren : System.Web.UI.Page
    {
        /// <summary>
        /// Messages for ApplyVoucher result codes, indexed by the code, where 1 is success; the
        /// table covers codes 0 to 8.
        /// </summary>
        string[] errCodes = { "Neidentifikovaný problém",
                              "Povedlo se",
                              "Tento kód již byl použit",
                              "Zadaný kód je neplatný",
                              "Uživatelské jméno nebo heslo nebylo zadáno správně nebo uživatel není registrován",
                              "Neautorizováno",
                              "Platnost poukazu vypršela",
                              "Aktuální typ účtu na VelneTrau neumožňuje použít tento poukaz",
                              "K vašemu účtu je stále aktivní jiný, dříve zadaný, poukaz"
                            };

        /// <summary>
        /// Posts the failure to the central log with the message as plain text rather than Base64,
        /// writes no local file, then emits a page that auto-submits a hidden form to the voucher
        /// error page. The password is sent blank and the other values are HTML-attribute-encoded.
        /// </summary>
        protected void ReturnError(string err, string jmeno, string heslo, string pohlaviStr, string email, string token, string psc, string objednat,
            string sessionID, string step)
        {
            try
            {
                System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "ERROR" },
                      { "Script", "ElsaRa.PoukazAlroren.aspx.cs" },
                      { "Step", step },
                      { "SessionID", sessionID },
                      { "Desc", err },
                      { "UserName", jmeno},
                      { "Email", email},
                      { "Token", token}
                    };
                SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
            }
            catch { }

            Response.Write("<body onload=document.forms[0].submit();>");
            Response.Write("<form name=\"Form\" method=post action=\"http://www.service.example/portal/PoukazErrorAlroren.aspx\">");
            Response.Write(string.Format("<input type=hidden name=\"jmeno\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(jmeno)));
            Response.Write(string.Format("<input type=hidden name=\"heslo\" value=\"{0}\">", ""));
            Response.Write(string.Format("<input type=hidden name=\"pohlavi\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(pohlaviStr)));
            Response.Write(string.Format("<input type=hidden name=\"validate\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(email)));
            Response.Write(string.Format("<input type=hidden name=\"sms\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(token)));
            Response.Write(string.Format("<input type=hidden name=\"psc\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(psc)));
            Response.Write(string.Format("<input type=hidden name=\"objednat\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(objednat)));
            Response.Write(string.Format("<input type=hidden name=\"err\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(err)));
            Response.Write("</form>");
            Response.Write("</body>");
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            string sessionID = SharedCode.GetSessionID();

            System.IO.StreamReader sr = new System.IO.StreamReader(Request.InputStream);
            string requestFromPost = sr.ReadToEnd();
            // With no body there is nothing to process, so the method returns before any logging.
            if (string.IsNullOrEmpty(requestFromPost))
                return;

            string jmeno = Request.Form["jmeno"];
            string heslo = Request.Form["heslo"];
            string token = Request.Form["sms"] ?? "";
            // Spaces are stripped, so a code typed as 1234 5678 counts as eight characters.
            token = token.Replace(" ", "");
            // These stay empty and serve only to fill the error form's fields.
            string pohlaviStr = "";
            string email = "";
            string psc = "";
            string web = "";

            try
            {
                // The raw body is not logged here; the file gets time, name, a masked password and
                // the code.
                System.IO.File.AppendAllText(@"C:\inetpub\wwwroot\player.service.example\logs\poukazy_entry.txt",
                    string.Format("{0}|{1}|{2}|{3}\n", System.DateTime.Now, jmeno, "***", token));
            }
            catch { }
            try
            {
                System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "INFO" },
                      { "Script", "ElsaRa.PoukazAlroren.aspx.cs" },
                      { "Step", "Entry" },
                      { "SessionID", sessionID },
                      { "UserName", jmeno },
                      { "Token", token}
                    };
                SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
            }
            catch { }

            #region 1.Kontrola Vstupnich informaci

            // Checks run in the order name, password, code length; the length check is the only
            // format check on the code, and its validity is left to ApplyVoucher.
            if (string.IsNullOrEmpty(jmeno))
            { ReturnError("Zadané uživatelské jméno nesmí být prázdné", jmeno, heslo, pohlaviStr, email, token, psc, web, sessionID, "Error: 1"); }
            else if (string.IsNullOrEmpty(heslo))
            { ReturnError("Zadané heslo nesmí být prázdné", jmeno, heslo, pohlaviStr, email, token, psc, web, sessionID, "Error: 2"); }
            else if (token.Length != 8)
            { ReturnError("Zadaný kód je neplatný", jmeno, heslo, pohlaviStr, email, token, psc, web, sessionID, "Error: 3"); }
            else
            {
                VelnetraRegistrationWEB accMan = new VelnetraRegistrationWEB();

                // ApplyVoucher receives name, password and code. A result other than 1 ends the
                // request with the errCodes message for that code, for example 6 selects the
                // voucher-expired text.
                int result = accMan.ApplyVoucher(jmeno, heslo, token);
                if (result != 1)
                {
                    ReturnError(errCodes[result], jmeno, heslo, pohlaviStr, email, token, psc, web, sessionID, "Error: 4");
                    return;
                }
                try
                {
                    System.IO.File.AppendAllText(@"C:\inetpub\wwwroot\player.service.example\logs\poukazy_success.txt",
                        string.Format("{0}|{1}|{2}|{3}\n", System.DateTime.Now, jmeno, "***", token));
                }
                catch { }
                try
                {
                    System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "SUCCESS" },
                    { "Script", "ElsaRa.PoukazAlroren.aspx.cs" },
                    { "Step", "Success" },
                      { "SessionID", sessionID },
                      { "UserName", jmeno },
                      { "Token", token}
                    };
                    SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
                }
                catch { }
                // The account is read back after the voucher was applied, so the values below are
                // those the service reports at that point.
                string accountInfo = accMan.GetAccountInfo(jmeno);
                try
                {
                    System.IO.File.AppendAllText(@"C:\inetpub\wwwroot\player.service.example\logs\poukazy_accountInfo.txt", accountInfo + "\n\n");
                }
                catch { }
                try
                {
                    System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "INFO" },
                    { "Script", "ElsaRa.PoukazAlroren.aspx.cs" },
                    { "Step", "AccountInfo" },
                      { "SessionID", sessionID },
                      { "UserName", jmeno },
                      { "Token", token},
                      { "Desc", System.Web.HttpUtility.HtmlEncode(SharedCode.Convert2Base64(accountInfo)) }
                    };
                    SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
                }
                catch { }
                System.Xml.XmlDocument accountInfoDoc = new System.Xml.XmlDocument();
                accountInfoDoc.XmlResolver = null;
                accountInfoDoc.LoadXml(accountInfo);
                System.Xml.XmlNodeList accountNodes = accountInfoDoc.SelectNodes("/AccountInfo/row");
                int accountType;
                // A non-numeric AccountType leaves accountType at 0, because the TryParse result
                // is not checked.
                int.TryParse(accountNodes[0].Attributes["AccountType"].Value, out accountType);
                // RevertAccountAfter is optional. When absent, the revert date is now; when
                // present, only its first ten characters are passed to Convert.ToDateTime.
                string revertAfterWeb = (accountNodes[0].Attributes["RevertAccountAfter"] == null) ? "" : accountNodes[0].Attributes["RevertAccountAfter"].Value;
                System.DateTime revertAfter = (revertAfterWeb == "") ? System.DateTime.Now : System.Convert.ToDateTime(accountNodes[0].Attributes["RevertAccountAfter"].Value.Substring(0, 10));
                // Sets type 2 with the revert date and country read above, passing the read
                // AccountType as the fourth argument; both trailing flags are false here, whereas
                // registration passes true.
                int accountTypeResult = accMan.SetAccountType(jmeno, 2, revertAfter, accountType, "alroren", accountNodes[0].Attributes["Country"].Value, false, false);
                if (accountTypeResult != 1)
                {
                    // By this point the voucher has been applied and logged as a success, yet a
                    // failure here still sends the user to the voucher error page.
                    ReturnError("Neidentifikovaný problém", jmeno, heslo, pohlaviStr, email, token, psc, web, sessionID, "Error: 5");
                    return;
                }
                // Redirect ends the response after the account type was set successfully.
                Response.Redirect("http://www.service.example/portal/PoukazSuccessAlroren.aspx");
            }
            #endregion

        }
    }
}
