/*
 * Registers a new user from a posted form whose 8-character code the registration web service
 * looks up to find a phone number or an e-mail address. Page_Load logs the raw request body with
 * password values masked and validates the code. It then checks that the phone, e-mail and user
 * name are free, creates the account, optionally grants a trial, and stores the user name and
 * class id in session through SetSession before redirecting. Any failed check calls ReturnError,
 * which logs locally and remotely and answers with a self-submitting form, after which Page_Load
 * returns. GetParam supplies tracking values from session, query string or form.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Collections.Generic;

namespace ElsaRa
{
	public class DefaultWeb : System.Web.UI.Page
	{
	    /// <summary>
	    /// Page_Load calls this only when the account info XML has exactly one row, so the session
	    /// carries the new user's name and class id into the page reached by the redirect.
	    /// </summary>
	    public void SetSession(string UserName, string UserClassID)
		{
			Session["UserName"] = UserName;
			Session["UserClassID"] = UserClassID;
		}

        /// <summary>
        /// Messages indexed by the code that CheckUserNameAvailability returns. Index 1 is the
        /// success code, so only 0 and 2 to 6 are ever shown. A return of 3 here gives the
        /// empty-name message, while the same 3 from CreateNewUser maps to an internal error in
        /// errCodes2.
        /// </summary>
        private string[] errCodes = new string[7] {
			"Neidentifikovaný problém"
		    ,"Povedlo se"
		    ,"Takovýto uživatel již existuje"
		    ,"Uživatelské jméno nesmí být prázdné"
		    ,"Uživatelské jméno je delší než 100 znaků"
		    ,"Neautorizováno"
            ,"Uživatelské jméno obsahuje nepovolené znaky"
        };

		/// <summary>
		/// Messages indexed by the code that CreateNewUser returns, with each code noted beside its
		/// entry. The 14 entries cover codes 0 to 13, and code 1 means success, so it is never
		/// shown.
		/// </summary>
		private string[] errCodes2 = new string[14] {
			"Neidentifikovaný problém"//0
		  , "Povedlo se"//1
          , "Takovýto uživatel již existuje"//2
          , "Interní chyba"//3
		  , "Uživatelské jméno nesmí být prázdné"//4
		  , "Uživatelské jméno je delší než 100 znaků"//5
		  , "Neautorizováno"//6
          , "Heslo nesmí být prázdné"//7
          , "Heslo je delší než 100 znaků"//8
          , "Uživatelské jméno obsahuje nepovolené znaky"//9
          , "Interní chyba"//10
          , "Interní chyba"//11
          , "Tel. číslo není zaregistrované"//12
          , "Neplatný identifikační SMS kód"//13
		};

		/// <summary>
		/// Reports a failure three ways: a local log line, a remote log post, and a page that posts
		/// the user's entered values on to the error page. The password argument is never written;
		/// the logs show *** and the posted field is empty. It does not end the response, so every
		/// caller returns right after calling it.
		/// </summary>
		protected void ReturnError(string err, string jmeno, string heslo, string pohlaviStr, string email, string token, string psc, string objednat, string msisdn, string sessionID, string step)
		{
			// Each logging attempt has an empty catch, so a file or network failure never blocks
			// the error page. Most callers pass err already HTML-encoded, so it is decoded once
			// for the plain-text log.
			try {
				File.AppendAllText(
					"C:\\inetpub\\wwwroot\\player.velnetra.example\\logs\\DefaultWeb_MJWeb_error.txt",
					string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}\n",
					DateTime.Now.ToString("yyyyMMdd HH:mm:ss"),
					jmeno,
					"***",
					email,
					token,
					msisdn,
					HttpUtility.HtmlDecode(err)
				));
			} catch { }

			// Desc is HTML-encoded and then passed through SharedCode.Convert2Base64 before
			// posting. The step label tells apart the different failure points for the same
			// session.
			try {
				Dictionary<string, string> dict = new Dictionary<string,string> {
					{ "InfoType", "ERROR" },
					{ "Script", "ElsaRa.DefaultWeb.aspx.cs" },
					{ "Step", step },
					{ "SessionID", sessionID },
					{ "Desc", SharedCode.Convert2Base64(HttpUtility.HtmlEncode(err)) },
					{ "UserName", jmeno },
					{ "Email", email },
					{ "Token", token },
					{ "Heslo", "***" },
					{ "MSISDN", msisdn }
				};

				SharedCode.HttpPost("http://www.velnetra.example/ProcessLog.aspx", dict);
			} catch { }

			// The onload handler submits the first form on the page, so the browser posts on to
			// the error page with no user action.
			Response.Write("<body onload=document.forms[0].submit();>");
			Response.Write("<form name=\"Form\" method=post action=\"http://www.velnetra.example/PageError.aspx\">");
			// Entered values are attribute-encoded, so quotes or angle brackets in them cannot
			// break out of the value attribute.
			Response.Write(string.Format("<input type=hidden name=\"jmeno\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(jmeno)));
			Response.Write(string.Format("<input type=hidden name=\"heslo\" value=\"{0}\">", ""));
			Response.Write(string.Format("<input type=hidden name=\"pohlavi\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(pohlaviStr)));
			Response.Write(string.Format("<input type=hidden name=\"validate\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(email)));
			Response.Write(string.Format("<input type=hidden name=\"sms\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(token)));
			Response.Write(string.Format("<input type=hidden name=\"psc\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(psc)));
			Response.Write(string.Format("<input type=hidden name=\"objednat\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(objednat)));
			Response.Write(string.Format("<input type=hidden name=\"err\" value=\"{0}\">", err));

			Response.Write("</form>");
			Response.Write("</body>");
		}

		/// <summary>
		/// Returns the first non-empty value for the key from session, then query string, then
		/// posted form, and falls back to an empty string, so callers never get null. An empty
		/// string stored in session does not win; the lookup moves on to the query string.
		/// </summary>
		private string GetParam(string paramName)
		{
			string value = "";

			if (System.Web.HttpContext.Current.Session[paramName] != null) value = System.Web.HttpContext.Current.Session[paramName].ToString();
			if (string.IsNullOrEmpty(value)) value = Request.QueryString[paramName];
			if (string.IsNullOrEmpty(value)) value = Request.Form[paramName];
			if (value == null) value = "";

			return value;
		}

        /// <summary>
        /// Acts only when the request has a body; a GET or an empty POST renders nothing from this
        /// code. Each failure path calls ReturnError with its own step label, Error: 1 to Error: 7,
        /// and returns, so each later service call happens only after every earlier check has
        /// passed.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
		{
            string sessionID = SharedCode.GetSessionID();
            // The whole body is read into a string only so it can be logged; the individual fields
            // are taken from Request.Form below.
            StreamReader reader = new StreamReader(Request.InputStream);
            string strRequest = reader.ReadToEnd();

            if (!String.IsNullOrEmpty(strRequest))
            {
                // Masks the value of any field whose name contains heslo, up to the next &, and
                // keeps the name and = through $1. For example, jmeno=a&heslo=abc&psc=1 becomes
                // jmeno=a&heslo=***&psc=1.
                string loggedRequest = System.Text.RegularExpressions.Regex.Replace(strRequest, "(heslo[^=&]*=)[^&]*", "$1***");
                try {
                    File.AppendAllText(
                        "C:\\inetpub\\wwwroot\\player.velnetra.example\\logs\\DefaultWeb_MJWeb_entry.txt",
                        string.Format("{0}|{1}\n",
                            DateTime.Now.ToString("yyyyMMdd HH:mm:ss"),
                            loggedRequest
                    ));
                } catch { }

                try
                {
                    Dictionary<string, string> dict = new Dictionary<string, string> {
                        { "InfoType", "INFO" },
                        { "Script", "ElsaRa.DefaultWeb.aspx.cs" },
                        { "Step", "Entry" },
                        { "SessionID", sessionID },
                        { "Desc", HttpUtility.HtmlEncode(SharedCode.Convert2Base64(loggedRequest)) }
                    };

                    SharedCode.HttpPost("http://www.velnetra.example/ProcessLog.aspx", dict);
                }
                catch { }

                string jmeno = Request.Form["jmeno"];
                string heslo = Request.Form["heslo"];
                string email = Request.Form["validate"];
                // Gender defaults to 2. Only the exact form value zena selects 1, so a missing
                // value or one in different case stays 2.
                int pohlavi = 2;
                string pohlaviStr = Request.Form["pohlavi"];
                if (pohlaviStr == "zena") pohlavi = 1;
                string token = Request.Form["sms"];
                // A missing code becomes empty, and surrounding whitespace is trimmed before the
                // length check.
                if (token == null) token = ""; else token = token.Trim();
                string psc = Request.Form["psc"];
                string objednat = Request.Form["objednat"];
                string msisdn = "";
                string actStep = "smstoken";
                // Only the first 8 characters of the code count. A 10-character entry is cut to 8,
                // while anything shorter than 8 after trimming, including empty, fails as Error:
                // 1.
                if (token.Length > 8) token = token.Substring(0, 8);
                if (token.Length < 8) { ReturnError(HttpUtility.HtmlEncode("Registrační kód je neplatný"), jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 1"); return; }

                cz.velnetraWEB.ws.VelnetraRegistrationWEB ws = new cz.velnetraWEB.ws.VelnetraRegistrationWEB();
                // The code is first tried as an SMS code; an empty phone number means it was not
                // one, and the e-mail branch takes over.
                msisdn = ws.GetMSISDN(token);
                if (string.IsNullOrEmpty(msisdn))
                {
                    // For an e-mail code, the address it was sent to must exist and must not
                    // already belong to an account. It must also equal the typed address ignoring
                    // case, so a typed address that differs only in letter case passes.
                    string email2 = ws.GetEmail(token);
                    if (string.IsNullOrEmpty(email2)) { ReturnError(HttpUtility.HtmlEncode("Registrační kód je neplatný"), jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 2"); return; }
                    if (ws.EmailExists(email2)) { ReturnError("Zadaná e-mailová adresa je již přiřazena jinému účtu", jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 3"); return; }
                    if (email.ToUpper() != email2.ToUpper()) { ReturnError("Zadaná e-mailová adresa se neshoduje s adresou, na kterou byl zaslán registrační kód", jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 4"); return; }
                    // actStep tells CreateNewUser which kind of code verified the account; it
                    // stays smstoken when a phone number was found.
                    actStep = "emailtoken";
                }
                else
                {
                    // A phone number already attached to an account stops the registration as
                    // Error: 5.
                    if (ws.MSISDNExists(msisdn)) { ReturnError("Zadané telefonní číslo je již přiřazeno jinému účtu", jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 5"); return; }
                }


                // Return code 1 means the name is free; any other value picks its message from
                // errCodes by index.
                int code = ws.CheckUserNameAvailability(jmeno, "");
                if (code != 1)
                {
                    ReturnError(HttpUtility.HtmlEncode(errCodes[code]), jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 6");
                    return;
                }
                // Tracking values come from session, query string or form, in that order, through
                // GetParam. Link is stored separately after the account is created.
                string action = GetParam("Action");
                string src = GetParam("Src");
                string src2 = GetParam("Src2");
                string link = GetParam("Link");
                // The password is passed as posted, the country is fixed to CZ and the
                // registration time is the server's current local time.
                code = ws.CreateNewUser(jmeno, heslo, 0, "CZ", DateTime.Now, email, msisdn, pohlavi, 0, 0, 0, 0, 0, psc, "", false, action, src, src2, actStep);

                if (code != 1)
                {
                    // errCodes2 has a different layout from errCodes, so the same number can yield
                    // a different message here.
                    ReturnError(HttpUtility.HtmlEncode(errCodes2[code]), jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 7");
                    return;
                }

                // These two follow-up calls store their result in code, but that result does not
                // change the flow.
                code = ws.SetCanAdvertise(jmeno, true);
                code = ws.SetRegLinkInfo(jmeno, link);

                bool isNaplno = false;
                // The posted objednat value is dropped here. Only the session Version value
                // decides the trial, compared with NAPLNO ignoring case.
                objednat = "";
                if (Session["Version"] != null) objednat = Session["Version"].ToString();
                if (!String.IsNullOrEmpty(objednat))
                {
                    if (objednat.ToUpper() == "NAPLNO") isNaplno = true;
                }

                // The trial branch calls SetAccountType and then SetPaymentInfo. It writes a
                // numbered file line and a remote log entry after each step, STEP1 to STEP3, so a
                // trace shows how far the sequence got.
                if (isNaplno)
                {
                    try {
                        File.AppendAllText(
                            "C:\\inetpub\\wwwroot\\player.velnetra.example\\logs\\DefaultWeb_MJWeb_SetPayment.txt",
                            string.Format("{0}|STEP1-TRIAL|{1}|{2}|{3}|{4}\n",
                                DateTime.Now.ToString("yyyyMMdd HH:mm:ss"),
                                jmeno,
                                "***",
                                email,
                                token
                        ));
                    } catch { }

                    try
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string> {
                            { "InfoType", "INFO" },
                            { "Script", "ElsaRa.DefaultWeb.aspx.cs" },
                            { "Step", "SetPayment - Trial: 1" },
                            { "SessionID", sessionID },
                            { "Token", token },
                            { "UserName", jmeno },
                            { "Heslo", "***" },
                            { "Email", email }
                        };

                        SharedCode.HttpPost("http://www.velnetra.example/ProcessLog.aspx", dict);
                    }
                    catch { }

                    // Account type 2 is set with an end date 14 days from now; a registration made
                    // on the 1st gets the 15th, at the same time of day.
                    code = ws.SetAccountType(jmeno, 2, DateTime.Now.AddDays(14), 0, "velnetra", "CZ", true, true);
                   
                    try {
                        File.AppendAllText(
                            "C:\\inetpub\\wwwroot\\player.velnetra.example\\logs\\DefaultWeb_MJWeb_SetPayment.txt",
                            string.Format("{0}|STEP2-TRIAL|{1}|{2}|{3}|{4}\n",
                                DateTime.Now.ToString("yyyyMMdd HH:mm:ss"),
                                jmeno,
                                "***",
                                email,
                                token
                        ));
                    } catch { }

                    try
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string> {
                            { "InfoType", "INFO" },
                            { "Script", "ElsaRa.DefaultWeb.aspx.cs" },
                            { "Step", "SetPayment - Trial: 2" },
                            { "SessionID", sessionID },
                            { "Token", token },
                            { "UserName", jmeno },
                            { "Heslo", "***" },
                            { "Email", email }
                        };

                        SharedCode.HttpPost("http://www.velnetra.example/ProcessLog.aspx", dict);
                    }
                    catch { }

					// Its return code, like that of SetAccountType, is only stored in code and
					// does not change the flow.
					code = ws.SetPaymentInfo(jmeno, 2, 0, 0);

                    try {
                        File.AppendAllText(
                            "C:\\inetpub\\wwwroot\\player.velnetra.example\\logs\\DefaultWeb_MJWeb_SetPayment.txt",
                            string.Format("{0}|STEP3-TRIAL|{1}|{2}|{3}|{4}\n",
                                DateTime.Now.ToString("yyyyMMdd HH:mm:ss"),
                                jmeno,
                                "***",
                                email,
                                token
                        ));
                    } catch { }

                    try
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string> {
                            { "InfoType", "INFO" },
                            { "Script", "ElsaRa.DefaultWeb.aspx.cs" },
                            { "Step", "SetPayment - Trial: 3" },
                            { "SessionID", sessionID },
                            { "Token", token },
                            { "UserName", jmeno },
                            { "Heslo", "***" },
                            { "Email", email }
                        };

                        SharedCode.HttpPost("http://www.velnetra.example/ProcessLog.aspx", dict);
                    }
                    catch { }
                }

                // The account info is XML with an AccountInfo root holding row elements, and the
                // class id is read from the ClassId attribute of a row.
                string accountInfo = ws.GetAccountInfo(jmeno);
                XmlDocument accountInfoDoc = new XmlDocument();
                accountInfoDoc.LoadXml(accountInfo);
                XmlNodeList accts = accountInfoDoc.SelectNodes("/AccountInfo/row");
                string strUserClasID = "";
                if (accts != null)
                {
                    // Session is set only when exactly one row comes back. Zero or several rows,
                    // or a missing ClassId attribute caught by the surrounding catch, leave the
                    // session unset, while the redirect below still happens.
                    if (accts.Count == 1)
                    {
                        try {
							strUserClasID = accts[0].Attributes["ClassId"].Value;
							SetSession(jmeno, strUserClasID);

                            try {
                                File.AppendAllText(
                                    "C:\\inetpub\\wwwroot\\player.velnetra.example\\logs\\DefaultWeb_MJWeb_SetSessionSucc.txt",
                                    string.Format("{0}|{1}|{2}|{3}|{4}\n",
                                        DateTime.Now.ToString("yyyyMMdd HH:mm:ss"),
                                        jmeno,
                                        "***",
                                        email,
                                        token
                                ));
                            } catch { }

                            try
                            {
                                Dictionary<string, string> dict = new Dictionary<string, string> {
                                    { "InfoType", "INFO" },
                                    { "Script", "ElsaRa.DefaultWeb.aspx.cs" },
                                    { "Step", "SetSessionSucc" },
                                    { "SessionID", sessionID },
                                    { "Token", token },
                                    { "UserName", jmeno },
                                    { "Heslo", "***" },
                                    { "Email", email }
                                };

                                SharedCode.HttpPost("http://www.velnetra.example/ProcessLog.aspx", dict);
                            }
                            catch { }
                        }
                        catch { }
                    }
                }

                // Success is logged and the browser is redirected with registrace=1 whether or not
                // the session was set.
                try {
                    File.AppendAllText(
                        "C:\\inetpub\\wwwroot\\player.velnetra.example\\logs\\DefaultWeb_MJWeb_success.txt",
                        string.Format("{0}|{1}|{2}|{3}|{4}\n",
                            DateTime.Now.ToString("yyyyMMdd HH:mm:ss"),
                            jmeno,
                            "***",
                            email,
                            token
                    ));
                } catch { }

                try
                {
                    Dictionary<string, string> dict = new Dictionary<string, string> {
                        { "InfoType", "SUCCESS" },
                        { "Script", "ElsaRa.DefaultWeb.aspx.cs" },
                        { "Step", "Success" },
                        { "SessionID", sessionID },
                        { "Token", token },
                        { "UserName", jmeno },
                        { "Heslo", "***" },
                        { "Email", email }
                    };

                    SharedCode.HttpPost("http://www.velnetra.example/ProcessLog.aspx", dict);
                }
                catch { }

                // Response.Redirect with only a URL ends the response, so nothing after it runs
                // for this request.
                Response.Redirect("http://www.velnetra.example/VelneTraCZweb.aspx?registrace=1");
            }
		}
	}
}
