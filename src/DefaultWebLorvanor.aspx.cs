/*
 * Handles a posted registration form. It logs the incoming request with the password masked and
 * requires an 8-character SMS code. Through the VelnetraRegistrationWEB service it turns that code
 * into a phone number, checks the number and the username, creates the user, then sets advertising
 * consent, account type and payment info. A failed check or step calls ReturnError, which logs the
 * failure and writes an auto-submitting form that carries the entered values to an error page; the
 * caller then returns. On success it logs again and redirects to a download page, and every log
 * attempt swallows its own exceptions so logging cannot stop the flow.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;

namespace ElsaRa
{
	
	public class DefaultWebLorvanor : System.Web.UI.Page 
	{
		/// <summary>
		/// Indexed directly by the code CheckUserNameAvailability returns; index 1 is the success
		/// entry, so only codes other than 1 are looked up here.
		/// </summary>
		private string[] errCodes = new string[] {
			"Neidentifikovaný problém",
			"Povedlo se",
			"Takovýto uživatel již existuje",
			"Uživatelské jméno nesmí být prázdné",
			"Uživatelské jméno je delší než 100 znaků",
			"Neautorizováno",
			"Uživatelské jméno obsahuje nepovolené znaky"
		};
        /// <summary>
        /// Indexed by the code CreateNewUser returns; its numbering differs from errCodes, so the
        /// two tables cannot be swapped.
        /// </summary>
        private string[] errCodes2 = new string[] {
        	"Neidentifikovaný problém",
			"Povedlo se",
			"Takovýto uživatel již existuje",
			"Interní chyba",
			"Uživatelské jméno nesmí být prázdné",
			"Uživatelské jméno je delší než 100 znaků",
			"Neautorizováno",
			"Heslo nesmí být prázdné",
			"Heslo je delší než 100 znaků",
			"Uživatelské jméno obsahuje nepovolené znaky",
			"Interní chyba",
			"Interní chyba",
			"Tel. číslo není zaregistrované",
			"Neplatný identifikační SMS kód"
        };

        /// <summary>
        /// heslo is accepted but never written out: the logs store "***" and the form sends an
        /// empty value. The method only writes to the response and does not end it, so every caller
        /// returns right after calling it.
        /// </summary>
        protected void ReturnError(string err, string jmeno, string heslo, string pohlaviStr, string email, string token, string psc, string objednat, string msisdn, string sessionID, string step)
		{
        	// Empty catch keeps a missing or locked log file from blocking the error page.
        	try
        	{
				string logFile = "C:\\inetpub\\wwwroot\\player.music-portal.example\\logs\\DefaultWebLorvanor_error.txt";
				File.AppendAllText(logFile, string.Format("{0}|{1}|{2}|{3}|{4}|{5}\n", DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), jmeno, "***", email, token, err));
        	}
        	catch
        	{
        	}
        	
        	try
        	{
        		Dictionary<string, string> logData = new Dictionary<string, string> {
        				{ "InfoType", "ERROR" },
        				{ "Script", "ElsaRa.DefaultWebLorvanor.aspx.cs" },
        				{ "Step", step },
        				{ "SessionID", sessionID },
        				{ "Desc", SharedCode.Convert2Base64(err) },
        				{ "UserName", jmeno },
        				{ "Heslo", "***" },
        				{ "Email", email },
        				{ "Token", token },
        				{ "MSISDN", msisdn }
        			};
        		SharedCode.HttpPost("http://www.music-portal.example/ProcessLog.aspx", logData);
        	}
        	catch
        	{
        	}
        	
        	// The onload handler submits the hidden form at once, so the browser lands on the
        	// error page with the entered fields prefilled; each value is attribute-encoded
        	// because it came from the request.
        	HttpContext.Current.Response.Write("<body onload=document.forms[0].submit();>");
	        HttpContext.Current.Response.Write("<form name=\"Form\" method=post action=\"http://www.music-portal.example/portal/RegErrorLorvanor.aspx\">");
	        HttpContext.Current.Response.Write(string.Format("<input type=hidden name=\"jmeno\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(jmeno)));
	        HttpContext.Current.Response.Write(string.Format("<input type=hidden name=\"heslo\" value=\"{0}\">", ""));
	        HttpContext.Current.Response.Write(string.Format("<input type=hidden name=\"pohlavi\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(pohlaviStr)));
	        HttpContext.Current.Response.Write(string.Format("<input type=hidden name=\"validate\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(email)));
	        HttpContext.Current.Response.Write(string.Format("<input type=hidden name=\"sms\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(token)));
	        HttpContext.Current.Response.Write(string.Format("<input type=hidden name=\"psc\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(psc)));
	        HttpContext.Current.Response.Write(string.Format("<input type=hidden name=\"objednat\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(objednat)));
	        HttpContext.Current.Response.Write(string.Format("<input type=hidden name=\"err\" value=\"{0}\">", HttpUtility.HtmlAttributeEncode(err)));
	        HttpContext.Current.Response.Write("</form>");
	        HttpContext.Current.Response.Write("</body>");
		}
		
		protected void Page_Load(object sender, EventArgs e)
		{
			String sessionID = SharedCode.GetSessionID();
			
			// The raw body is read only for logging; an empty body skips the whole handler and
			// writes no response content.
			StreamReader sr = new StreamReader(Request.InputStream);
			String requestFromPost = sr.ReadToEnd();
			if(!String.IsNullOrEmpty(requestFromPost))
	        {
	        	NameValueCollection logFields = HttpUtility.ParseQueryString(requestFromPost);
	        	// The password is masked before the parsed fields are turned back into a loggable
	        	// string, so neither log receives it.
	        	if (logFields["heslo"] != null) logFields["heslo"] = "***";
	        	String loggedRequest = logFields.ToString();
	        	
	        	try
	        	{
					string logFile = "C:\\inetpub\\wwwroot\\player.music-portal.example\\logs\\DefaultWebLorvanor_entry.txt";
					File.AppendAllText(logFile, string.Format("{0}|{1}\n", DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), loggedRequest));
	        	}
	        	catch
	        	{
	        	}
	        	
	        	try
	        	{
	        		Dictionary<string, string> logData = new Dictionary<string, string> {
        				{ "InfoType", "INFO" },
	        			{ "Script", "ElsaRa.DefaultWebLorvanor.aspx.cs" },
	        			{ "Step", "Entry"},
	        			{ "SessionID", sessionID },
	        			{ "Desc", HttpUtility.HtmlEncode(SharedCode.Convert2Base64(loggedRequest)) }
	        		};
					SharedCode.HttpPost("http://www.music-portal.example/ProcessLog.aspx", logData);
	        	}
	        	catch
	        	{
	        	}
	        	
				String jmeno = Request.Form["jmeno"];
		        String heslo = Request.Form["heslo"];
		        String email = Request.Form["validate"];
		        // Gender defaults to 2; only the exact value "zena" gives 1.
		        Int32 pohlavi = 2;
		        String pohlaviStr = Request.Form["pohlavi"];
                if (pohlaviStr == "zena") pohlavi = 1;
		        // A missing sms field becomes an empty string so the length check below can run;
		        // an empty token then fails that check.
		        String token = Request.Form["sms"] ?? "";
		        String psc = Request.Form["psc"];
		        // objednat is fixed rather than read from the form; it is only echoed back in
		        // error forms.
		        String objednat = "velnetra_naplno";
		        bool canAdvertise = true;
		        String msisdn = "";
		        // Consent defaults to true; only the exact value "off" clears it, so a request
		        // without an agree field counts as consenting.
		        if (Request.Form["agree"] == "off") canAdvertise = false;
		        
		        // Any token that is not exactly 8 characters long is rejected before the service
		        // is contacted.
		        if (token.Length != 8)
		        {
		        	ReturnError("Zadaný kód je neplatný", jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 1");
		            return;
		        }
		        
		        cz.velnetraWEB.ws.VelnetraRegistrationWEB accMan = new cz.velnetraWEB.ws.VelnetraRegistrationWEB();
		        // The service maps the token to a phone number; a null or empty result means the
		        // code was not recognised.
		        msisdn = accMan.GetMSISDN(token);
                if (String.IsNullOrEmpty(msisdn))
                {
                    ReturnError("Identifikační SMS kód je neplatný", jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 2");
                    return;
                }
                // Each phone number may belong to one account only, so an already registered
                // number stops registration here.
                if (accMan.MSISDNExists(msisdn))
                {
                    ReturnError("Zadané telefonní číslo je již přiřazeno jinému účtu", jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 3");
                    return;
                }
                
                Int32 res = accMan.CheckUserNameAvailability(jmeno, "lorvanor");
                if(res != 1)
                {
                	// Any result other than 1 picks its message by position, e.g. res 3 shows
                	// errCodes[3].
                	ReturnError(errCodes[res], jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 4");
		            return;
                }
                
                // The phone number comes from the token lookup above, not from the form, which
                // ties the account to the verified number.
                res = accMan.CreateNewUser(jmeno, heslo, 2, "CZ", DateTime.Now, email, msisdn, pohlavi, 0, 0, 0, 0, 0, psc, "lorvanor", false, "", "", "", "smstoken");
		        if (res != 1)
                {
                	ReturnError(errCodes2[res], jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 5");
		            return;
                }
		        
                // Account settings are applied only after the user exists, because each of these
                // calls identifies the account by jmeno.
                res = accMan.SetCanAdvertise(jmeno, canAdvertise);
                // The trial ends 14 days after now, for example a request at 10:00 expires at
                // 10:00 fourteen days later, which is 336 hours.
                DateTime expire = DateTime.Now.Add(new TimeSpan(14, 0, 0, 0));
		        int accountTypeResult = accMan.SetAccountType(jmeno, 2, expire, 0, "lorvanor", "CZ", true, true);
		        int paymentResult = accMan.SetPaymentInfo(jmeno, 2, 0, 0);
		        // Both calls must return 1. The user already exists at this point, and nothing
		        // created earlier is undone on this path.
		        if (accountTypeResult != 1 || paymentResult != 1)
		        {
		        	ReturnError("Neidentifikovaný problém", jmeno, heslo, pohlaviStr, email, token, psc, objednat, msisdn, sessionID, "Error: 6");
		            return;
		        }
		        
		        try
		        {
					string logFile = "C:\\inetpub\\wwwroot\\player.music-portal.example\\logs\\DefaultWebLorvanor_success.txt";
					File.AppendAllText(logFile, string.Format("{0}|{1}|{2}|{3}|{4}\n", DateTime.Now.ToString("yyyyMMdd HH:mm:ss"), jmeno, "***", email, token));
		        }
		        catch
		        {
		        }
		        
		        try
		        {
		        		Dictionary<string, string> logData = new Dictionary<string, string> {
		        			{ "InfoType", "SUCCESS" },
		        			{ "Script", "ElsaRa.DefaultWebLorvanor.aspx.cs" },
		        			{ "Step", "Success"},
		        			{ "SessionID", sessionID },
		        			{ "Token", token },
		        			{ "UserName", jmeno },
		        			{ "Heslo", "***" },
		        			{ "Email", email }
		        		};
			    		SharedCode.HttpPost("http://www.music-portal.example/ProcessLog.aspx", logData);
		        	}
		        	catch
		        	{
		        	}
				
				// The redirect is reached only after every step has returned 1 and success has
				// been logged.
				Response.Redirect("http://shop.music-portal.example/download/VelneTraCZWeb.aspx");
			}
		}
	}
}
