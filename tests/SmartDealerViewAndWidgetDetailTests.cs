/*
 * Integration tests that request the page over HTTP and check its text answers, its headers and
 * its log file. They cover plain, Base64 and TripleDES-encrypted query strings, empty results and
 * error logging. They need the site running on port 8080 with the test rows loaded.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// Requests to the site that ./start.sh serves, on the rows of tests/data.sql.
public class SmartDealerViewAndWidgetDetailTests
{
    const string PageUrl = "http://localhost:8080/SmartDealerViewAndWidgetDetail.aspx?";
    const string Query = "Token=101&MarketSegmentId=1&TimeInterval=1";
    /// <summary>
    /// Expected answer for Query, with columns joined by ~ and rows by |.
    /// </summary>
    const string Rows = "t1~s1~u1|t2~s2~u2";
    /// <summary>
    /// Climbs from the test binary folder to src/App_Data/Log.txt, where ErrorLog.Append writes
    /// when the site root is src.
    /// </summary>
    static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "src", "App_Data", "Log.txt");

    static string Get(string query)
    {
        using (WebClient client = new WebClient())
        {
            return client.DownloadString(PageUrl + query);
        }
    }

    [Fact]
    public void PlainQueryAnswersItsRowsAsText()
    {
        using (WebClient client = new WebClient())
        {
            Assert.Equal(Rows, client.DownloadString(PageUrl + Query));
            Assert.StartsWith("text/plain", client.ResponseHeaders["Content-Type"]);
            Assert.Equal("nosniff", client.ResponseHeaders["X-Content-Type-Options"]);
        }
    }

    [Fact]
    public void NoRowsAndParamAnswerNothing()
    {
        Assert.Equal("", Get("Token=102&MarketSegmentId=2&TimeInterval=1"));
        // Expects an empty answer when param is present, even with an otherwise valid query.
        Assert.Equal("", Get("param=1&" + Query));
    }

    [Fact]
    public void Base64QueryTakesItsOwnSeparators()
    {
        // The decoded text carries its own colsep and rowsep, which replace ~ and |.
        string enct = Convert.ToBase64String(Encoding.ASCII.GetBytes(Query + "&colsep=,&rowsep=;"));
        Assert.Equal("t1,s1,u1;t2,s2,u2", Get("type=1&enct=" + Uri.EscapeDataString(enct)));
    }

    [Fact]
    public void TdesQueryAnswersItsRows()
    {
        using (MD5 md5 = MD5.Create())
        using (TripleDES tdes = TripleDES.Create())
        {
            tdes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes("sample-wave-api-key"));
            tdes.Mode = CipherMode.ECB;
            byte[] plain = Encoding.UTF8.GetBytes(Query);
            // Mirrors DecryptTDES: the MD5 of the UTF-8 key, ECB mode, and TripleDES's default
            // PKCS7 padding.
            string enct = Convert.ToBase64String(tdes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            Assert.Equal(Rows, Get("type=2&enct=" + Uri.EscapeDataString(enct)));
        }
        // Without enct the plain query string is read.
        Assert.Equal(Rows, Get("type=2&" + Query));
    }

    [Fact]
    public void BadNumberAnswersNothingAndIsLoggedWithoutPassword()
    {
        // Clears the log so the assertions see only this request's entry.
        File.Delete(LogFile);
        Assert.Equal("", Get("Token=abc&MarketSegmentId=1&TimeInterval=1&DBPWD=secret42"));
        string log = File.ReadAllText(LogFile);
        Assert.Contains("System.FormatException", log);
        Assert.Contains("DBPWD=****", log);
        Assert.DoesNotContain("secret42", log);
    }
}
