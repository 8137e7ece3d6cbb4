/*
 * Serves market-movement rows as delimited plain text on a first, non-postback request.
 * SmartDealer picks a parameter set: plain query string, Base64 text ("type" 1) or TDES-decrypted
 * text ("type" 2) taken from "enct". It logs that set with DBPWD masked by MaskSecrets, copies the
 * values into the page fields, and runs stp_GetPeriodicMarketMovementData with Token,
 * MarketSegmentId and TimeInterval. The columns named in colSeq are copied into dtNew and written
 * out with the chosen column and row separators. Any exception is logged and leaves the response
 * body empty.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Specialized;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FT;
using FT.GenericBL;
using FT.TradingBL;

public partial class FrontEnd_SmartDealerViewAndWidgetDetail : System.Web.UI.Page
{
    string DBIP = "";
    string DBName = "";
    string DBUID = "";
    string DBPWD = "";
    string Token = "";
    string MarketSegmentId = "";
    string TimeInterval = "";
    string DBDSNBit = "";
    /// <summary>
    /// Default separators; the query values "colsep" and "rowsep" replace them.
    /// </summary>
    string colsep = "~";
    string rowsep = "|";
    string strRes = string.Empty;
    DataTable dtNew = new DataTable();
    /// <summary>
    /// Column names to copy from the procedure result, split on '|'; their order here is the column
    /// order of dtNew.
    /// </summary>
    string colSeq = "sTitle|sSizePosInfo|sURL";
    /// <summary>
    /// Holds whichever parameter set SmartDealer selects; every field below is read from it.
    /// </summary>
    System.Collections.Specialized.NameValueCollection nvQS = new NameValueCollection();
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            SmartDealer();
        }
    }
    public bool SmartDealer()
    {
        // When "param" is present nothing is done, and the method returns true on every path, so
        // its result does not show whether output was written.
        if (Request.QueryString["param"] == null)
        {
            try
            {
                string enctype = Request.QueryString["type"];

                // Decoding is used only for type 1 or 2 together with "enct"; type 1 or 2 without
                // "enct", or any other type, falls back to the raw query string.
                if ((enctype == "1" || enctype == "2"))
                {
                    if (Request.QueryString["enct"] != null)
                    {
                        string encParam = Request.QueryString["enct"];
                        if (enctype == "1")
                        {
                            string strDesc = String.Empty;
                            byte[] data = null;
                            // Invalid Base64 is swallowed, so data stays null and strDesc stays
                            // empty. Parsing that gives an empty collection, and every field keeps
                            // its default.
                            try
                            {
                                data = Convert.FromBase64String(encParam);
                            }
                            catch { }
                            if (data != null)
                            {
                                strDesc = ASCIIEncoding.ASCII.GetString(data);
                            }
                            // Logs a masked copy parsed separately, so the password never reaches
                            // the log; nvQS gets its own parse on the next line.
                            ErrorLog.WriteLog("SmartDealerViewAndWidgetDetail.aspx", "3.SmartDealerViewAndWidgetDetailParameter", MaskSecrets(HttpUtility.ParseQueryString(strDesc)));

                            nvQS = HttpUtility.ParseQueryString(strDesc);
                        }
                        else if (enctype == "2")
                        {
                            // Decrypts with the configured key, then parses the plain text as a
                            // query string.
                            nvQS = HttpUtility.ParseQueryString(CommonMethods.DecryptTDES(encParam, ConfigManager.WAVE_API_KEY));
                            ErrorLog.WriteLog("SmartDealerViewAndWidgetDetail.aspx", "2.SmartDealerViewAndWidgetDetailParameter", MaskSecrets(nvQS));

                        }

                    }
                    else
                    {
                        nvQS = Request.QueryString;
                        ErrorLog.WriteLog("SmartDealerViewAndWidgetDetail.aspx", "1.Backworrd Compatible", MaskSecrets(nvQS));
                    }
                }

                else
                {
                    nvQS = Request.QueryString;
                    ErrorLog.WriteLog("SmartDealerViewAndWidgetDetail.aspx", "1.Backworrd Compatible", MaskSecrets(nvQS));

                }
                

                #region Assign Variable
                if (nvQS["DBIP"] != null)
                {
                    DBIP = nvQS["DBIP"].Trim();
                }

                if (nvQS["DBName"] != null)
                {
                    DBName = nvQS["DBName"].Trim();
                }

                if (nvQS["DBUID"] != null)
                {
                    DBUID = nvQS["DBUID"].Trim();
                }

                if (nvQS["DBPWD"] != null)
                {
                    DBPWD = nvQS["DBPWD"].Trim();
                }

                if (nvQS["Token"] != null)
                {
                    Token = nvQS["Token"].Trim();
                }

                if (nvQS["MarketSegmentId"] != null)
                {
                    MarketSegmentId = nvQS["MarketSegmentId"].Trim();
                }

                if (nvQS["TimeInterval"] != null)
                {
                    TimeInterval = nvQS["TimeInterval"].Trim();
                }
                if (nvQS["DBDSNBit"] != null)
                {
                    DBDSNBit = nvQS["DBDSNBit"].Trim();
                }
                if (nvQS["colsep"] != null)
                {                 
                    // Trim means a separator made only of spaces becomes empty.
                    colsep = nvQS["colsep"].Trim();
                }
                if (nvQS["rowsep"] != null)
                {                  
                    rowsep = nvQS["rowsep"].Trim();
                }


                
                string[] Arr_ColSeq = colSeq.Trim().Split('|');
                // Columns are added only when colSeq names more than one; with the three names
                // here all are added.
                if (Arr_ColSeq.Length > 1)
                {
                    for (int i = 0; i < Arr_ColSeq.Length; i++)
                    {
                        dtNew.Columns.Add(Arr_ColSeq[i].Trim());
                       
                    }
                }
               
                #endregion

                    Database databaseOdinFE = DatabaseFactory.CreateDatabase(GenericConfigManager.ODINFEED_CONN_STRING, true);

                    // A missing Token, MarketSegmentId or TimeInterval leaves "".
                    // Convert.ToInt32("") throws FormatException, which the catch below logs, and
                    // nothing is written.
                    DataSet dsRes = databaseOdinFE.ExecuteDataSet("stp_GetPeriodicMarketMovementData", Convert.ToInt32(Token), Convert.ToInt32(MarketSegmentId), Convert.ToInt32(TimeInterval));


                    // A result with no tables throws on Tables[0], which is also caught and
                    // logged.
                    if (dsRes != null && dsRes.Tables[0].Rows.Count > 0)
                {

                    for (int i = 0; i < dsRes.Tables[0].Rows.Count; i++)
                    {
                        DataRow row = dtNew.NewRow();
                        // The row is added before it is filled. Because dtNew starts empty, index
                        // i in dtNew is the same row as row i of the result.
                        dtNew.Rows.Add(row );
                        for (int j = 0; j < Arr_ColSeq.Length; j++)
                        {
                            // A colSeq name missing from the result throws ArgumentException,
                            // which ends the loop through the catch.
                            dtNew.Rows[i][Arr_ColSeq[j].Trim()] = dsRes.Tables[0].Rows[i][Arr_ColSeq[j].Trim()];
                        }
                    }

                    strRes = FECommonMethod.ProcessDataTable(dtNew, colsep, rowsep);

                    Page.Response.ContentType = "text/plain";
                    // Stops browsers from treating the text body as another content type.
                    Page.Response.AddHeader("X-Content-Type-Options", "nosniff");
                    Page.Response.Write(strRes);
                    return true;
                    
                }
                else
                {
                    // This case writes no body; the message stays in strRes.
                    strRes = "No record found";
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog("SmartDealerViewAndWidgetDetail.aspx", "Page_Load", ex.ToString(), "FE");
            }
        }
        return true;
    }

    /// <summary>
    /// Copies the values into a new query-string collection, so the caller's collection is never
    /// changed. DBPWD is replaced by "****" before ToString builds the URL-encoded text; null input
    /// gives an empty string.
    /// </summary>
    private static string MaskSecrets(NameValueCollection values)
    {
        NameValueCollection masked = HttpUtility.ParseQueryString(string.Empty);
        if (values != null)
        {
            masked.Add(values);
        }
        if (masked["DBPWD"] != null)
        {
            masked["DBPWD"] = "****";
        }
        return masked.ToString();
    }
}
