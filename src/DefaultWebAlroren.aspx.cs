/*
 * Registers a new account from a posted form tied to an SMS code. The raw body is logged with
 * password fields masked. The eight-character code is resolved to a phone number through the
 * registration web service, and that number must not already belong to an account. The name is
 * then checked for availability, the user is created, and the newsletter flag, a fourteen-day
 * account type and payment settings are stored. Each failed check goes to ReturnError, which logs
 * and posts the entered values back to the portal's registration error page; success redirects to
 * a download page.
 */
using ElsaRa.cz.velnetraWEB.ws;

namespace ElsaRa
{
    public partial class DefaultWebAlroren : System.Web.UI.Page
    {
        /// <summary>
        /// Messages for CheckUserNameAvailability results, indexed by the returned code, where 1 is
        /// success.
        /// </summary>
        string[] errCodes = { "Neidentifikovaný problém",
                              "Povedlo se",
                              "Takovýto uživatel již existuje",
                              "Uživatelské jméno nesmí být prázdné",
                              "Uživatelské jméno je delší než 100 znaků",
                              "Neautorizováno",
                              "Uživatelské jméno obsahuje nepovolené znaky"
                            };

        /// <summary>
        /// Messages for CreateNewUser results, whose codes are numbered differently. Code 4 here is
        /// the empty-name message, while 4 in errCodes is the name-too-long one, so each table
        /// belongs to its own call.
        /// </summary>
        string[] errCodes2 = { "Neidentifikovaný problém",
                              "Povedlo se",
                              "Takovýto uživatel již existuje",
                              "Interní chyba", //3
                              "Uživatelské jméno nesmí být prázdné",
                              "Uživatelské jméno je delší než 100 znaků",
                              "Neautorizováno", //6
                              "Heslo nesmí být prázdné",
                              "Heslo je delší než 100 znaků",
                              "Uživatelské jméno obsahuje nepovolené znaky", //9
                              "Interní chyba", //10
                              "Interní chyba", //11
                              "Tel. číslo není zaregistrované", //12
                              "Neplatný identifikační SMS kód"
                            };

        /// <summary>
        /// Logs the failure, then writes a page whose onload submits a hidden form to the
        /// registration error page. The form refills jmeno, pohlavi, validate, sms, psc and
        /// objednat so the form can be shown again, and sends the password blank.
        /// </summary>
        protected void ReturnError(
            string err,
            string jmeno,
            string heslo,
            string pohlaviStr,
            string email,
            string token,
            string psc,
            string objednat,
            string msisdn,
            string sessionID,
            string step)
        {
            try
            {
                string logFile = @"C:\inetpub\wwwroot\player.service.example\logs\DefaultWebAlroren_error.txt";
                // Records time, name, e-mail, SMS code and message; the password slot is written
                // as ***.
                System.IO.File.AppendAllText(logFile, string.Format("{0}|{1}|{2}|{3}|{4}|{5}\n",
                    System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), jmeno, "***", email, token, err));
            }
            catch { }
            try
            {
                // Unlike the file, the posted entry also carries msisdn, which is still empty when
                // the failure came before the code was looked up.
                System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "ERROR" },
                      { "Script", "ElsaRa.DefaultWebAlroren.aspx.cs" },
                      { "Step", step },
                      { "SessionID", sessionID },
                      { "Desc", SharedCode.Convert2Base64(err) },
                      { "UserName", jmeno},
                      { "Email", email},
                      { "Token", token},
                      { "MSISDN", msisdn}
                    };
                SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
            }
            catch { }
            Response.Write("<body onload=document.forms[0].submit();>");
            Response.Write("<form name=\"Form\" method=post action=\"http://www.service.example/portal/RegErrorAlroren.aspx\">");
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


        /// <summary>
        /// Handles one POST; with an empty body nothing below runs and this method writes no
        /// output.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string sessionID = SharedCode.GetSessionID();
            
            System.IO.StreamReader sr = new System.IO.StreamReader(Request.InputStream);
            string requestFromPost = sr.ReadToEnd();
            if (!string.IsNullOrEmpty(requestFromPost))
            {
                // Masks the values of fields whose names contain heslo, so heslo=abc is logged as
                // heslo=***.
                string loggedRequest = System.Text.RegularExpressions.Regex.Replace(requestFromPost, "(heslo[^=&]*=)[^&]*", "$1***");
                try
                {
                    System.IO.File.AppendAllText(@"C:\inetpub\wwwroot\player.service.example\logs\DefaultWebAlroren_entry.txt",
                        string.Format("{0}|{1}\n", System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), loggedRequest));
                }
                catch { }
                try
                {
                    System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "INFO" },
                      { "Script", "ElsaRa.DefaultWebAlroren.aspx.cs" },
                      { "Step", "Entry" },
                      { "SessionID", sessionID },
                      { "Desc", System.Web.HttpUtility.HtmlEncode(SharedCode.Convert2Base64(loggedRequest)) }
                    };
                    SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
                }
                catch { }

                #region DEFINICE promennych
                string jmeno = Request.Form["jmeno"];
                string heslo = Request.Form["heslo"];
                // The e-mail arrives in the validate field and the SMS code in sms; a missing sms
                // field becomes an empty string, so the length check below does not throw.
                string email = Request.Form["validate"];
                int sex = 2; //MALE
                // Only the value zena switches sex to 1; any other value, or a missing field,
                // keeps 2.
                string pohlaviStr = Request.Form["pohlavi"];
                if (pohlaviStr == "zena") sex = 1; //FEMALE
                string token = Request.Form["sms"] ?? "";
                string psc = Request.Form["psc"];
                // web is not sent to the service; it only fills the objednat field of the error
                // form.
                string web = "velnetra_naplno";
                bool newsletter = false;
                string msisdn = "";
                // A ticked HTML checkbox posts on by default, so newsletter becomes true exactly
                // when agree was ticked.
                if (Request.Form["agree"] == "on") newsletter = true;
                #endregion

                #region 1.Kontrola SMS kodu
                // The code must be exactly eight characters. Spaces are not stripped here, so a
                // code typed with a space fails this check.
                if (token.Length != 8)
                {
                    ReturnError("Zadaný kód je neplatný", jmeno, heslo, pohlaviStr, email, token, psc, web, msisdn, sessionID, "Error: 1");
                }
                else
                {
                    VelnetraRegistrationWEB accMan = new VelnetraRegistrationWEB();
                    // GetMSISDN maps the SMS code to a phone number; an empty or null result is
                    // treated as an unknown code.
                    msisdn = accMan.GetMSISDN(token);

                    if (string.IsNullOrEmpty(msisdn))
                    {
                        ReturnError("Identifikační SMS kód je neplatný", jmeno, heslo, pohlaviStr, email, token, psc, web, msisdn, sessionID, "Error: 2");
                    }
                    else if (accMan.MSISDNExists(msisdn))
                    {
                        // A number already attached to another account blocks the registration
                        // before the name is checked.
                        ReturnError("Zadané telefonní číslo je již přiřazeno jinému účtu", jmeno, heslo, pohlaviStr, email, token, psc, web, msisdn, sessionID, "Error: 3");
                    }
                    else
                    {
                        // Availability is checked under the same channel string later passed to
                        // CreateNewUser and SetAccountType; a result other than 1 ends the request
                        // with the matching errCodes entry.
                        int result = accMan.CheckUserNameAvailability(jmeno, "alroren");
                        if (result != 1)
                        {
                            ReturnError(errCodes[result], jmeno, heslo, pohlaviStr, email, token, psc, web, msisdn, sessionID, "Error: 4");
                            return;
                        }

                        // Creates the account using the phone number resolved from the SMS code
                        // and the sex from the form; the channel string and the smstoken argument
                        // are fixed for this page.
                        result = accMan.CreateNewUser(
                            jmeno,
                            heslo,
                            2,
                            "CZ",
                            System.DateTime.Now,
                            email,
                            msisdn,
                            sex,
                            0,
                            0,
                            0,
                            0,
                            0,
                            psc,
                            "alroren",
                            false,
                            "",
                            "",
                            "",
                            "smstoken");
                        if (result != 1)
                        {
                            ReturnError(errCodes2[result], jmeno, heslo, pohlaviStr, email, token, psc, web, msisdn, sessionID, "Error: 5");
                        }
                        else
                        {
                            // From here the account exists; the result of setting the newsletter
                            // flag is not checked.
                            accMan.SetCanAdvertise(jmeno, newsletter);

                            // The account type set below reverts fourteen days from now, so a
                            // registration at noon reverts at noon two weeks later.
                            System.DateTime revertAfter = System.DateTime.Now.Add(new System.TimeSpan(14, 0, 0, 0));
                            // SetAccountType and SetPaymentInfo both run before either result is
                            // checked, so the payment call happens even when the type call fails.
                            // A failure of either is reported as error 6, and this code does not
                            // remove the account it has just created.
                            int accountTypeResult = accMan.SetAccountType(jmeno, 2, revertAfter, 0, "alroren", "CZ", true, true);
                            int paymentResult = accMan.SetPaymentInfo(jmeno, 2, 0, 0);
                            if (accountTypeResult != 1 || paymentResult != 1)
                            {
                                ReturnError("Neidentifikovaný problém", jmeno, heslo, pohlaviStr, email, token, psc, web, msisdn, sessionID, "Error: 6");
                                return;
                            }
                            try
                            {
                                // The success file records name, e-mail and SMS code, with the
                                // password slot masked.
                                string logFileS = @"C:\inetpub\wwwroot\player.service.example\logs\DefaultWebAlroren_success.txt";
                                System.IO.File.AppendAllText(logFileS, string.Format("{0}|{1}|{2}|{3}|{4}\n",
                                    System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), jmeno, "***", email, token));
                            }
                            catch { }
                            try
                            {
                                System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>
                    { { "InfoType", "SUCCESS" },
                      { "Script", "ElsaRa.DefaultWebAlroren.aspx.cs" },
                      { "Step", "Success" },
                      { "SessionID", sessionID },
                      { "Token", token},
                      { "UserName", jmeno },
                      { "Email", email}
                    };
                                SharedCode.HttpPost("http://www.service.example/ProcessLog.aspx", data);
                            }
                            catch { }
                            // Response.Redirect ends the response here, so a successful
                            // registration leaves the browser on the download page.
                            Response.Redirect("http://shop.service.example/download/VelneTraCZWebAlroren.aspx");
                        }
                    }
                }
                #endregion
            }            
        }
    }
}
