/*
 * Handles a posted password change. The raw body is logged with password values masked. The name
 * and both passwords are then checked for presence, and the account is looked up as XML to reject
 * unknown users and the two blocked channels. Finally the change is sent to the registration web
 * service. Validation failures and the final result both go through ReturnError, which logs to a
 * local file and to the central log endpoint, then answers with a self-submitting form that takes
 * the browser to the portal status page. Failures while writing logs are swallowed so they cannot
 * stop the request.
 */
using ElsaRa.cz.velnetraWEB.ws;

namespace ElsaRa
{
    public partial class ChangePassword : System.Web.UI.Page
    {
        /// <summary>
        /// Messages indexed by the integer that the service's ChangePassword returns, where index 1
        /// is success; the table holds entries for codes 0 to 6.
        /// </summary>
        string[] errCodes = { "Neidentifikovaný problém",
                              "Povedlo se",
                              "",
                              "",
                              "Nesprávná kombinace jména a hesla",
                              "Heslo nesmí být prázdné",
                              "Heslo nesmí být delší než 100 znaků"
                            };

        /// <summary>
        /// Logs the outcome, then writes a page whose body onload submits a hidden form to the
        /// portal status page, so the browser moves there carrying the name, a title and the
        /// message. errTitle decides how the status page presents the result, which is why
        /// Page_Load also calls this on success, passing a success title.
        /// </summary>
        protected void ReturnError(string err, string jmeno, string heslo, string errTitle, string hesloold, string sessionID, string step)
        {
            try
            {
                string logFile = @"C:\inetpub\wwwroot\player.service.example\logs\Psswd_error.txt";
                // Both password slots are written as *** so the error file records time, user name
                // and message but no password.
                System.IO.File.AppendAllText(logFile, string.Format("{0}|{1}|{2}|{3}|{4}\n", System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), jmeno, "***", "***", err));
            }
            catch { }
            try
            {
                // The message is Base64-encoded through SharedCode before posting; step tells the
                // central log which check produced the entry.
                System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "ERROR" },
                      { "Script", "ElsaRa.ChangePassword.aspx.cs" },
                      { "Step", step },
                      { "SessionID", sessionID },
                      { "Desc", SharedCode.Convert2Base64(err) },
                      { "UserName", jmeno}
                    };
                SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
            }
            catch { }

            // The password field is emitted blank, while name, title and message are
            // HTML-attribute-encoded so quotes or angle brackets in user input stay inside the
            // value attribute.
            Response.Write("<body onload=document.forms[0].submit();>");
            Response.Write("<form name=\"Form\" method=post action=\"http://www.service.example/portal/status.aspx\">");
            Response.Write(string.Format("<input type=hidden name=\"jmeno\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(jmeno)));
            Response.Write(string.Format("<input type=hidden name=\"heslo\" value=\"{0}\">", ""));
            Response.Write(string.Format("<input type=hidden name=\"errTitle\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(errTitle)));
            Response.Write(string.Format("<input type=hidden name=\"err\" value=\"{0}\">", System.Web.HttpUtility.HtmlAttributeEncode(err)));
            Response.Write("</form>");
            Response.Write("</body>");
        }


        /// <summary>
        /// Runs the whole change within one POST; a request with an empty body skips everything
        /// below, so this method writes nothing for it.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string sessionID = SharedCode.GetSessionID();

            // The body is read raw so it can be logged before the individual form fields are used.
            System.IO.StreamReader sr = new System.IO.StreamReader(Request.InputStream);
            string requestFromPost = sr.ReadToEnd();
            if (!string.IsNullOrEmpty(requestFromPost))
            {
                // Masks the value of any field whose name contains heslo:
                // jmeno=a&heslo=x&hesloold=y is logged as jmeno=a&heslo=***&hesloold=***.
                string loggedRequest = System.Text.RegularExpressions.Regex.Replace(requestFromPost, "(heslo[^=&]*=)[^&]*", "$1***");
                try
                {
                    System.IO.File.AppendAllText(@"C:\inetpub\wwwroot\player.service.example\logs\Psswd_entry.txt",
                         string.Format("{0}|{1}\n", System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), loggedRequest));
                }
                catch { }
                try
                {
                    // Desc is the masked body in Base64, then HTML-encoded, before it is posted to
                    // the log endpoint.
                    System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "INFO" },
                      { "Script", "ElsaRa.ChangePassword.aspx.cs" },
                      { "Step", "Entry" },
                      { "SessionID", sessionID },
                      { "Desc", System.Web.HttpUtility.HtmlEncode(SharedCode.Convert2Base64(loggedRequest)) }
                    };
                    SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
                }
                catch { }

                string jmeno = Request.Form["jmeno"];
                string heslo = Request.Form["heslo"];
                string hesloold = Request.Form["hesloold"];
                
                #region 1.Kontrola Vstupnich informaci

                // Checks run in the order name, new password, old password; the first empty one
                // ends the request with its own step tag, Error: 1 to Error: 3.
                if (string.IsNullOrEmpty(jmeno))
                { ReturnError("Jméno nesmí být prázdné", jmeno, heslo, "Při změně hesla došlo k chybě", hesloold, sessionID, "Error: 1"); }
                else if (string.IsNullOrEmpty(heslo))
                { ReturnError("Nové heslo nesmí být prázdné", jmeno, heslo, "Při změně hesla došlo k chybě", hesloold, sessionID, "Error: 2"); }
                else if (string.IsNullOrEmpty(hesloold))
                { ReturnError("Heslo nesmí být prázdné", jmeno, heslo, "Při změně hesla došlo k chybě", hesloold, sessionID, "Error: 3"); }
                else
                #endregion
                {
                    #region 2.Kontrola jestli existuje uzivatel
                    // GetAccountInfo returns the account as an XML string, which is logged raw to
                    // a file and the endpoint before it is parsed.
                    VelnetraRegistrationWEB velnetraReg = new VelnetraRegistrationWEB();
                    string accountInfo = velnetraReg.GetAccountInfo(jmeno);
                    try
                    {
                        System.IO.File.AppendAllText(@"C:\inetpub\wwwroot\player.service.example\logs\Psswd_accountInfo.txt",
                            string.Format("{0}|{1}|{2}\n\n", System.DateTime.Now, jmeno, accountInfo));
                    }
                    catch { }
                    try
                    {
                        System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "INFO" },
                      { "Script", "ElsaRa.ChangePassword.aspx.cs" },
                      { "Step", "AccountInfo" },
                      { "SessionID", sessionID },
                      { "UserName", jmeno },
                      { "Desc", System.Web.HttpUtility.HtmlEncode(SharedCode.Convert2Base64(accountInfo)) }
                    };
                        SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
                    }
                    catch { }

                    System.Xml.XmlDocument accountInfoDoc = new System.Xml.XmlDocument();
                    // A null resolver keeps LoadXml from fetching external DTDs or entities
                    // referenced in the service's reply.
                    accountInfoDoc.XmlResolver = null;
                    accountInfoDoc.LoadXml(accountInfo);

                    System.Xml.XmlNodeList accountNodes = accountInfoDoc.SelectNodes("/AccountInfo/row");
                    // No row under AccountInfo means the service does not know the name, so the
                    // request ends with step Error: 4.
                    if (accountNodes.Count == 0)
                    {
                        ReturnError("Nesprávné uživatelské jméno. Pokud jste se do VelneTrau registrovali přes Seznam.cz, Vaše uživatelské jméno a heslo se shoduje se jménem a heslem do služeb Seznamu.cz (tj. uživatelské jméno má tvar e-mailové adresy).",
                            jmeno, heslo, "Při změně hesla došlo k chybě", hesloold, sessionID, "Error: 4");
                        return;
                    }
                    #endregion

                    #region 3.Kontrola jestli jde o spravny kanal -- SeznamCZ blokace

                    string channel = "";
                    try
                    {
                        // Reads the Channel attribute of the first row, lower-cased so the
                        // comparisons below ignore case; if the attribute is missing, the access
                        // throws and the catch turns that into error 5.
                        channel = accountNodes[0].Attributes["Channel"].Value.ToLower();
                    }
                    catch
                    {
                        ReturnError("Nesprávné uživatelské jméno",
                            jmeno, heslo, "Při změně hesla došlo k chybě", hesloold, sessionID, "Error: 5");
                        return;
                    }

                    //kontrola jestli jde o SeznamCZ
                    if (channel == "seznamcz")
                    {
                        ReturnError("Vaše heslo do VelneTrau je shodné s heslem do služeb Seznamu. Musíte změnit heslo pro služby Seznamu.",
                            jmeno, heslo, "Při změně hesla došlo k chybě", hesloold, sessionID, "Error: 6");
                        return;
                    }

                    // This is the second blocked channel; a channel matching neither value goes on
                    // to the change itself.
                    if (channel == "orangesk")
                    {
                        ReturnError("Jste uživatelem VelneTrau přihlášeným přes Orange. Heslo lze měnit pouze prostřednictvím stránek Orange.", jmeno, heslo, "Při změně hesla došlo k chybě", hesloold, sessionID, "Error: 7");
                        return;
                    }

                    #endregion

                    #region 4.ChangePassword
                    // The old and new passwords go to the service together. Result 1 means
                    // success, and any other value picks its message from errCodes, for example 5
                    // selects the entry about an empty password.
                    int result = velnetraReg.ChangePassword(jmeno, hesloold, heslo);

                    if (result != 1)
                    {
                        ReturnError(errCodes[result], jmeno, heslo, "Při změně hesla došlo k chybě", hesloold, sessionID, "Error: 8");
                    }
                    else
                    {
                        // Success is also reported through ReturnError with a success title so the
                        // user lands on the same status page; that call logs step Error: 9 to the
                        // error file and as an ERROR entry before the success entries below are
                        // written.
                        ReturnError(errCodes[result], jmeno, heslo, "Změna hesla úspěšně provedena", hesloold, sessionID, "Error: 9");
                        // SUCCESS
                        try
                        {
                            string logFileS = @"C:\inetpub\wwwroot\player.service.example\logs\Psswd_success.txt";
                            // The success file records time and name, with both password slots
                            // masked.
                            System.IO.File.AppendAllText(logFileS, string.Format("{0}|{1}|{2}|{3}\n",
                                System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), jmeno, "***", "***"));
                        }
                        catch { }
                        try
                        {
                            System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "SUCCESS" },
                      { "Script", "ElsaRa.ChangePassword.aspx.cs" },
                      { "Step", "Success" },
                      { "SessionID", sessionID },
                      { "UserName", jmeno }
                    };
                            SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
                        }
                        catch { }
                    }
                    #endregion                                        
                }
            }
        }
    }
}
