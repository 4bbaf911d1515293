/*
 * Builds a short landing-page link from a descriptive title and stores the mapping in the Links
 * table. MakeFriendlyLink pulls the target out of the link parameter of an existing URL, turns the
 * title into a lower-case hyphenated slug, and inserts the pair unless that slug is already
 * stored. It returns either the new link or a message string, so callers must tell the two apart
 * by content.
 */
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Text;

namespace ElsaRa
{
    public partial class FriendlyLinks : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }

        public string MakeFriendlyLink(string oldlink, string newlink)
        {
            //check and fix old link
            if (string.IsNullOrEmpty(oldlink))
            {
                return "ERROR: Empty link!";
            }
            if (string.IsNullOrEmpty(newlink))
            {
                return "ERROR: Empty new link!";
            }
            // Captures the text between the first link= and the next &: for
            // page.aspx?link=abc&id=1 the group is abc. A URL with no & after the value fails the
            // match and gets the format message.
            Regex r = new Regex(".*?link=(.*?)\\&.*");
            Match m = r.Match(oldlink);
            if (m.Success)
                oldlink = m.Groups[1].Value;
            else
            {
                return "The link has incorrect format!";
            }

            //make new link
            StringBuilder link = new StringBuilder();

            // Spaces and underscores become hyphens and -+- collapses to a single hyphen, so Red +
            // Blue becomes red-blue.
            string niceName = newlink.Replace(' ', '-').ToLower();
            niceName = niceName.Replace('_', '-');
            niceName = niceName.Replace("-+-", "-");

            StringBuilder invalidChars = new StringBuilder();

            // Collects each character that is not a hyphen, an ASCII lower-case letter or a digit;
            // accented letters land here too.
            for (int i = 0; i < niceName.Length; i++)
            {
                if ((niceName[i] != '-')
                    && ((niceName[i] < 'a') || (niceName[i] > 'z'))
                    && ((niceName[i] < '0') || (niceName[i] > '9')))
                {
                    invalidChars.Append(niceName[i]);
                }
            }

            if (invalidChars.Length > 0)
            {
                // Splits on the collected characters and rejoins with hyphens; together with the
                // collapse below, summer sale 50%! ends as summer-sale-50-.
                string[] niceParts = niceName.Split(invalidChars.ToString().ToCharArray());
                for (int i = 0; i < niceParts.Length - 1; i++)
                {
                    link.Append(niceParts[i]);
                    link.Append("-");
                }
                link.Append(niceParts[niceParts.Length - 1]);
            }
            else
                link.Append(niceName);

            niceName = link.ToString();

            niceName = Regex.Replace(niceName, "-+", "-");

            string friendlyLink = "http://service.example/lp/" + niceName;

            string DALconnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["velnetra"].ConnectionString;
            using (SqlConnection conn = new SqlConnection(DALconnectionString))
            {
                conn.Open();

                string queryString = "select * from Links where nicelink=@nicelink";
                SqlCommand command = new SqlCommand(queryString, conn);
                command.Parameters.AddWithValue("@nicelink", niceName);
                SqlDataReader reader = command.ExecuteReader();
                if (!reader.Read())
                {
                    queryString = "insert into Links (nicelink, link) values (@nicelink, @link)";
                    command = new SqlCommand(queryString, conn);
                    command.Parameters.AddWithValue("@nicelink", niceName);
                    // The extracted target is stored URL-encoded next to the slug.
                    command.Parameters.AddWithValue("@link", System.Web.HttpUtility.UrlEncode(oldlink));
                    // The reader is closed before the insert because a SqlConnection does not run
                    // a second command while a reader is open on it unless multiple active result
                    // sets are enabled.
                    reader.Close();
                    command.ExecuteNonQuery();
                }
                else
                {
                    return "Duplicate nice link";
                }
            }
            return friendlyLink;
        }
    }
}
