<%@ WebService Language="C#" Class="VelnetraRegistrationWEB" %>
// Stand-in for the music service's registration SOAP web service, which can't be had here:
// the 13 methods that the site's client calls, on accounts, codes and vouchers kept in memory
// and seeded at start from data.xml beside this file.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Web.Services;
using System.Xml;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(Name = "VelnetraRegistrationWEBSoap")]
public class VelnetraRegistrationWEB : WebService
{
    const string DateFormat = "yyyy-MM-ddTHH:mm:ss";
    static readonly XmlDocument data = new XmlDocument();

    static VelnetraRegistrationWEB()
    {
        data.Load(HostingEnvironment.MapPath("~/data.xml"));
    }

    // the first element <kind> whose attribute equals value, without regard to case
    static XmlElement Find(string kind, string attribute, string value)
    {
        foreach (XmlElement e in data.DocumentElement.GetElementsByTagName(kind))
            if (string.Equals(e.GetAttribute(attribute), value, StringComparison.OrdinalIgnoreCase))
                return e;
        return null;
    }

    static XmlElement Account(string userName)
    {
        return Find("account", "UserName", userName);
    }

    // 0 good, 1 empty, 2 over 100 characters, 3 forbidden characters, 4 taken
    static int NameProblem(string userName)
    {
        if (string.IsNullOrEmpty(userName)) return 1;
        if (userName.Length > 100) return 2;
        if (!Regex.IsMatch(userName, @"^[\w.@-]+$")) return 3;
        return Account(userName) == null ? 0 : 4;
    }

    // stores the values on the account's element; 1, or 0 for an unknown account
    static int Store(string userName, params object[] namesAndValues)
    {
        XmlElement account = Account(userName);
        if (account == null) return 0;
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            object value = namesAndValues[i + 1];
            account.SetAttribute((string)namesAndValues[i], value is DateTime ? ((DateTime)value).ToString(DateFormat) : Convert.ToString(value));
        }
        return 1;
    }

    [WebMethod]
    public string GetAccountInfo(string userName)
    {
        lock (data)
        {
            XmlDocument info = new XmlDocument();
            info.AppendChild(info.CreateElement("AccountInfo"));
            XmlElement account = Account(userName);
            if (account != null)
            {
                XmlElement row = info.CreateElement("row");
                foreach (string name in new string[] { "ClassId", "UserName", "Channel", "AccountType", "RevertAccountAfter", "Country" })
                    if (account.HasAttribute(name)) row.SetAttribute(name, account.GetAttribute(name));
                info.DocumentElement.AppendChild(row);
            }
            return info.OuterXml;
        }
    }

    [WebMethod]
    public string GetMSISDN(string token)
    {
        lock (data) { XmlElement sms = Find("sms", "Code", token); return sms == null ? "" : sms.GetAttribute("MSISDN"); }
    }

    [WebMethod]
    public string GetEmail(string token)
    {
        lock (data) { XmlElement email = Find("email", "Code", token); return email == null ? "" : email.GetAttribute("Email"); }
    }

    [WebMethod]
    public bool EmailExists(string email)
    {
        lock (data) return Find("account", "Email", email) != null;
    }

    [WebMethod]
    public bool MSISDNExists(string msisdn)
    {
        lock (data) return Find("account", "MSISDN", msisdn) != null;
    }

    [WebMethod]
    public int CheckUserNameAvailability(string userName, string channel)
    {
        lock (data) return new int[] { 1, 3, 4, 6, 2 }[NameProblem(userName)];
    }

    [WebMethod]
    public int CreateNewUser(string userName, string password, int accountType, string country, DateTime regDate, string email, string msisdn, int sex, int info1, int info2, int info3, int info4, int info5, string psc, string channel, bool option, string action, string src, string src2, string regStep)
    {
        lock (data)
        {
            int problem = NameProblem(userName);
            if (problem != 0) return new int[] { 1, 4, 5, 9, 2 }[problem];
            if (string.IsNullOrEmpty(password)) return 7;
            if (password.Length > 100) return 8;
            int classId = 0;
            foreach (XmlElement a in data.DocumentElement.GetElementsByTagName("account"))
                classId = Math.Max(classId, int.Parse(a.GetAttribute("ClassId")));
            XmlElement account = data.CreateElement("account");
            account.SetAttribute("UserName", userName);
            data.DocumentElement.AppendChild(account);
            return Store(userName, "Password", password, "ClassId", classId + 1, "AccountType", accountType, "Country", country,
                "RegDate", regDate, "Email", email, "MSISDN", msisdn, "Sex", sex, "Psc", psc, "Channel", channel,
                "Action", action, "Src", src, "Src2", src2, "RegStep", regStep);
        }
    }

    [WebMethod]
    public int SetCanAdvertise(string userName, bool canAdvertise)
    {
        lock (data) return Store(userName, "CanAdvertise", canAdvertise);
    }

    [WebMethod]
    public int SetRegLinkInfo(string userName, string link)
    {
        lock (data) return Store(userName, "RegLink", link);
    }

    [WebMethod]
    public int SetAccountType(string userName, int accountType, DateTime revertAccountAfter, int revertToType, string channel, string country, bool isTrial, bool isNewAccount)
    {
        lock (data) return Store(userName, "AccountType", accountType, "RevertAccountAfter", revertAccountAfter, "RevertToType", revertToType,
            "AccountTypeChannel", channel, "Country", country, "IsTrial", isTrial, "IsNewAccount", isNewAccount);
    }

    [WebMethod]
    public int SetPaymentInfo(string userName, int paymentType, int amount, int period)
    {
        lock (data) return Store(userName, "PaymentType", paymentType, "PaymentAmount", amount, "PaymentPeriod", period);
    }

    [WebMethod]
    public int ChangePassword(string userName, string oldPassword, string newPassword)
    {
        lock (data)
        {
            XmlElement account = Account(userName);
            if (account == null || account.GetAttribute("Password") != oldPassword) return 4;
            if (string.IsNullOrEmpty(newPassword)) return 5;
            if (newPassword.Length > 100) return 6;
            return Store(userName, "Password", newPassword);
        }
    }

    [WebMethod]
    public int ApplyVoucher(string userName, string password, string voucherCode)
    {
        lock (data)
        {
            XmlElement account = Account(userName);
            if (account == null || account.GetAttribute("Password") != password) return 4;
            XmlElement voucher = Find("voucher", "Code", voucherCode);
            if (voucher == null) return 3;
            if (voucher.HasAttribute("UsedBy")) return 2;
            if (DateTime.Parse(voucher.GetAttribute("Expires"), CultureInfo.InvariantCulture) < DateTime.Now) return 6;
            DateTime from = DateTime.Now;
            if (account.HasAttribute("RevertAccountAfter"))
            {
                DateTime revertAfter = DateTime.ParseExact(account.GetAttribute("RevertAccountAfter"), DateFormat, CultureInfo.InvariantCulture);
                if (revertAfter > from) from = revertAfter;
            }
            voucher.SetAttribute("UsedBy", userName);
            return Store(userName, "RevertAccountAfter", from.AddDays(int.Parse(voucher.GetAttribute("Days"))));
        }
    }
}
