/*
 * Gives an ASP.NET page the data access and web-service calls for exchanging trade documents and
 * keeping logs of them. wsTradeData picks one of four sets of three queries by document kind and
 * fills a DataSet with the tables HeaderSection, DetailSection and AuthorizationSection. It passes
 * the first header value and an action code of A, U or D to the EPS0020 proxy, then writes the
 * outcome to Login_WSActionLog and any failure to Trade_FailLog. Trade_X801 turns the X801T1 to
 * X801T3 tables of a DataSet into one batch of INSERT statements built through the shared
 * GeneratorSqlStr. For status U, that batch first archives and deletes the rows stored under the
 * same Decl_NO. Reads use conn, while every write opens conTrade and closes it again, so a method
 * must close conTrade before another one opens it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;



namespace ToxicWeb.ToxicUC3.ToxicUC35
{
    /// <summary>
    /// Holds helpers on a Page subclass, and every instance builds its own connections and command
    /// from the Toxic app setting.
    /// </summary>
    public class cs_Trade : System.Web.UI.Page
    {

        /// <summary>
        /// Read connection shared by getDataReader and both createPermitData overloads;
        /// getDataReader leaves it open for the reader it returns.
        /// </summary>
        public SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);

        /// <summary>
        /// Write connection used by the two log methods, Trade_X801 and Trade_X801_log, each of
        /// which opens it and closes it again; opening it while it is already open throws.
        /// </summary>
        SqlConnection conTrade = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
        /// <summary>
        /// Single command reused by every getDataReader call, whose connection and text are
        /// overwritten each time.
        /// </summary>
        SqlCommand dbCmd = new SqlCommand();
        /// <summary>
        /// One builder shared by the three row methods, so each sets TableName and Mode itself and
        /// calls ClearParameter after Create_Str before it returns.
        /// </summary>
        GeneratorSqlStr classSQLCmd = new GeneratorSqlStr();       

        /// <summary>
        /// Picks the client address for log rows: a usable entry of X-Forwarded-For first, then
        /// REMOTE_ADDR, then UserHostAddress.
        /// </summary>
        public static string IPAddress
        {
            get
            {
                string strClientIP = String.Empty;
                strClientIP = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                if (strClientIP != null && strClientIP != String.Empty)
                {
                    // A header value with no dot is dropped, and the code falls through to
                    // REMOTE_ADDR.
                    if (strClientIP.IndexOf(".") == -1)
                        strClientIP = null;
                    else if (strClientIP.IndexOf(",") != -1)
                    {
                        strClientIP = strClientIP.Replace(" ", "").Replace("'", "");
                        string[] temp = strClientIP.Split(",;".ToCharArray());
                        for (int i = 0; i < temp.Length; i++)
                        {
                            if (IsIPAddress(temp[i])
                                && temp[i].Substring(0, 3) != "10."
                                && temp[i].Substring(0, 7) != "192.168"
                                && temp[i].Substring(0, 7) != "172.16.")
                            {
                                return temp[i];
                            }
                        }
                    }
                    else if (IsIPAddress(strClientIP))
                        return strClientIP;
                    else
                        strClientIP = null;
                }

                // When no entry of a list qualifies, strClientIP still holds the cleaned list,
                // which is neither null nor empty, so these fallbacks are skipped and that list is
                // returned.
                if (strClientIP == null || strClientIP == String.Empty)
                    strClientIP = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                if (strClientIP == null || strClientIP == String.Empty)
                    strClientIP = System.Web.HttpContext.Current.Request.UserHostAddress;
                return strClientIP;
            }
        }

        public static bool IsIPAddress(string str1)
        {
            if (str1 == null || str1 == string.Empty || str1.Length < 7 || str1.Length > 15) return false;

            string regformat = @"^\d{1,3}[\.]\d{1,3}[\.]\d{1,3}[\.]\d{1,3}$";
            Regex regex = new Regex(regformat, RegexOptions.IgnoreCase);
            return regex.IsMatch(str1);
        }

        /// <summary>
        /// Runs raw SQL text on the shared conn and returns an open reader. The caller must close
        /// it, because SqlConnection allows one open reader at a time without MARS, and dbCmd is
        /// overwritten by the next call.
        /// </summary>
        public SqlDataReader getDataReader(string strSQL)
        {
            if (conn.State == ConnectionState.Closed) conn.Open();
            dbCmd.Connection = conn;
            dbCmd.CommandText = strSQL;
            SqlDataReader myDR = dbCmd.ExecuteReader();

            return myDR;
        }

        /// <summary>
        /// Writes one row to Login_WSActionLog stamped with getdate() and IPAddress. Null arguments
        /// are stored as empty strings, and any exception is swallowed, so logging never stops the
        /// caller. Callers in this class pass type "2" for the document exchange and "3" for X801
        /// writes.
        /// </summary>
        public void ClientAction_log(string typeNO, string ClientAction,string STATE)
        {
            try
            {
                string strIPAddress = ToxicUC3.ToxicUC35.cs_Trade.IPAddress;
                string strSQLdoc = " Insert Into Login_WSActionLog(LoginDateTime,LoginIP,ActionMessge,Memo,Type) "
                                 + " Values(getdate(),@LoginIP,@ActionMessge,@Memo,@Type)";

                SqlCommand conInsLog = new SqlCommand(strSQLdoc, conTrade);
                conInsLog.Parameters.AddWithValue("@LoginIP", strIPAddress ?? "");
                conInsLog.Parameters.AddWithValue("@ActionMessge", ClientAction ?? "");
                conInsLog.Parameters.AddWithValue("@Memo", STATE ?? "");
                conInsLog.Parameters.AddWithValue("@Type", typeNO ?? "");
                conTrade.Open();
                conInsLog.ExecuteNonQuery();
                conTrade.Close();
                
            }
            catch
            {}
            
        }

        /// <summary>
        /// Runs three raw SQL texts on conn into one DataSet as HeaderSection, DetailSection and
        /// AuthorizationSection, in that order, so the header is Tables[0]. Fill opens conn when it
        /// is closed and restores the state it found.
        /// </summary>
        public DataSet createPermitData(string strSQL1,string strSQL2,string strSQL3)
        {
            SqlDataAdapter myadapter;
            DataSet myDS = new DataSet();

            myadapter = new SqlDataAdapter(strSQL1, conn);
            myadapter.Fill(myDS, "HeaderSection");

            myadapter = new SqlDataAdapter(strSQL2, conn);
            myadapter.Fill(myDS, "DetailSection");
            
            myadapter = new SqlDataAdapter(strSQL3, conn);
            myadapter.Fill(myDS, "AuthorizationSection");

            return myDS;
        }

        DataSet createPermitData(string strSQL1, string strSQL2, string strSQL3, string strTradeNo, string strFCNO)
        {
            DataSet myDS = new DataSet();
            string[] strSQLs = { strSQL1, strSQL2, strSQL3 };
            string[] strTables = { "HeaderSection", "DetailSection", "AuthorizationSection" };

            for (int i = 0; i < strSQLs.Length; i++)
            {
                SqlDataAdapter myadapter = new SqlDataAdapter(strSQLs[i], conn);
                myadapter.SelectCommand.Parameters.AddWithValue("@TradeNo", strTradeNo ?? "");
                myadapter.SelectCommand.Parameters.AddWithValue("@FCNO", strFCNO ?? "");
                myadapter.Fill(myDS, strTables[i]);
            }

            return myDS;
        }

        /// <summary>
        /// Records a failed exchange in Trade_FailLog with null arguments stored as empty strings.
        /// Like ClientAction_log, it ignores every exception, and callers pass the permit name
        /// first and the trade number second.
        /// </summary>
        public void TradeFail_log(string strPerNO, string strTradeNO,string strActMod )
        {
            try
            {
                string TradeFail_log = "INSERT INTO [Trade_FailLog]([TradeNO], [PermitNO], [ActMod]) VALUES(@TradeNO, @PermitNO, @ActMod);";
                SqlCommand conInsLog = new SqlCommand(TradeFail_log, conTrade);
                conInsLog.Parameters.AddWithValue("@TradeNO", strTradeNO ?? "");
                conInsLog.Parameters.AddWithValue("@PermitNO", strPerNO ?? "");
                conInsLog.Parameters.AddWithValue("@ActMod", strActMod ?? "");
                conTrade.Open();
                conInsLog.ExecuteNonQuery();
                conTrade.Close();
            }
            catch { }
        }
        

        /// <summary>
        /// Writes an X801 declaration held in up to three tables of dsTrade as one batch on
        /// conTrade and returns whether it ran. For example, X801T1 with 1 row and X801T2 with 3
        /// rows give 4 INSERT statements. dsTrade must have an X801T1 table with at least one row,
        /// because its first Decl_NO names the log messages. A status of "C" sends the inserts to
        /// the _Log tables instead.
        /// </summary>
        public bool Trade_X801(DataSet dsTrade,string strInsStatus)
        {
            bool isInsSucess = false;
            string strInsSQL = "";
            // For status U, the archive-and-delete statements for the stored Decl_NO go first, so
            // the old rows are copied and removed before the new inserts in the same batch.
            if (strInsStatus == "U") { strInsSQL += Trade_X801_log(dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString()); }

            for (int i = 0; i < dsTrade.Tables.Count; i++)
            {
                // Table names are matched after ToUpper, so x801t2 counts too, and tables with any
                // other name are ignored.
                switch (dsTrade.Tables[i].TableName.ToUpper())
                { 
                    case "X801T1":
                        for (int j = 0; j < dsTrade.Tables[i].Rows.Count; j++)
                            strInsSQL += Trade_X801T1(dsTrade.Tables[i].Rows[j],strInsStatus);
                        break;
                    case "X801T2":
                        for (int j = 0; j < dsTrade.Tables[i].Rows.Count; j++)
                            strInsSQL += Trade_X801T2(dsTrade.Tables[i].Rows[j],strInsStatus);
                        break;
                    case "X801T3":
                        for (int j = 0; j < dsTrade.Tables[i].Rows.Count; j++)
                            strInsSQL += Trade_X801T3(dsTrade.Tables[i].Rows[j],strInsStatus);
                        break;
                }

            }
            // The whole batch runs as one command, so a failing statement ends it with false and a
            // type 3 failure log; statements that ran before the error are not undone here.
            try
            {
                SqlCommand conInsLog = new SqlCommand(strInsSQL, conTrade);
                conTrade.Open();
                conInsLog.ExecuteNonQuery();
                conTrade.Close();

                ClientAction_log("3", "新增X801:" + dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString() + "完成", "新增DB完成");

                isInsSucess = true;
            }
            catch
            {
                ClientAction_log("3", "新增X801:" + dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString() + "失敗", "新增DB失敗");
                isInsSucess = false;
            }

            return isInsSucess;
        }

        /// <summary>
        /// Builds, without running them, SQL statements that copy every row stored for Decl_NO from
        /// Trade_X801T1, T2 and T3 into their _LOG tables with ChanDate set to getdate(), then
        /// deletes those rows. The rows are found through the transaction_id values that
        /// Trade_X801T1 holds for the declaration.
        /// </summary>
        string Trade_X801_log(string Decl_NO)
        {
            string strSQL = "";
            string strDel = "";

            SqlCommand conSel = new SqlCommand();
            conSel.Connection = conTrade;
            conSel.Connection.Open();
            conSel.CommandText = "Select * from Trade_X801T1 Where Decl_NO=@Decl_NO ";
            conSel.Parameters.AddWithValue("@Decl_NO", Decl_NO ?? "");
            SqlDataReader drSel = conSel.ExecuteReader();
            while (drSel.Read())
            {strSQL += "'" + drSel["transaction_id"].ToString().Replace("'", "''") + "',"; }
            drSel.Close();
            // conTrade is closed here because Trade_X801 opens it again to run the batch.
            conTrade.Close();

            // Each INSERT ... SELECT reads the live rows, so the copies must come before the
            // deletes later in the same string.
            strDel += " Insert Into Trade_X801T1_LOG "
                + " (	"
                + " vanid , transport_type , transaction_id , rateof_exchange , "
                + "	party_name , party_id , party_addr , message_function , mawb , "
                + "	marks , locationof_goods , loading_port , ie_indicator , hawb , "
                + "	goods_declaration_date , document_type , decl_no , dateof_loading , dateof_arrival_port , "
                + "	customs_message_id , currency , country , copy_receiver_id , conveyance_ref_no , "
                + "	buyer_country , AddDateTime , ChanDate "
                + " )"
                + " Select "
                + "	vanid , transport_type , transaction_id , rateof_exchange , "
                + "	party_name , party_id , party_addr , message_function , mawb , "
                + "	marks , locationof_goods , loading_port , ie_indicator , hawb , "
                + "	goods_declaration_date , document_type , decl_no , dateof_loading , dateof_arrival_port , "
                + "	customs_message_id , currency , country , copy_receiver_id , conveyance_ref_no , "
                + "	buyer_country , AddDateTime , getdate() "
                + " From Trade_X801T1 "
                + " Where transaction_id in (" + strSQL.Substring(0, strSQL.Length - 1) + ") ";


            strDel += " Insert Into Trade_X801T2_LOG " +
                " ( " +
                "	transaction_id , container_no , ChanDate " +
                " ) " +
                " Select " +
                "	transaction_id , container_no , getdate() " +
                " From Trade_X801T2 " +
                " Where transaction_id in (" + strSQL.Substring(0, strSQL.Length - 1) + ") ";

            strDel += "Insert Into Trade_X801T3_Log ( " +
                "	transaction_id , spec , product_country , net_weight , " +
                "	model , goods_name , duty_regime_type , decl_item_no , dec1_quantity_unit , " +
                "	dec1_quantity , customs_value , certificate_no , certificate_item_no , ccccode , " +
                "	brand , ChanDate " +
                " ) Select " +
                "	transaction_id , spec , product_country , net_weight , " +
                "	model , goods_name , duty_regime_type , decl_item_no , dec1_quantity_unit , " +
                "	dec1_quantity , customs_value , certificate_no , certificate_item_no , ccccode , " +
                "	brand , getdate() " +
                " From Trade_X801T3 " +
                " Where transaction_id in (" + strSQL.Substring(0, strSQL.Length - 1) + ") ";

            // Rows are deleted from T3 and T2 before T1, the detail tables ahead of the table that
            // carries Decl_NO.
            strDel += "Delete From Trade_X801T3 Where transaction_id in (" + strSQL.Substring(0, strSQL.Length - 1) + ") " +
                " Delete From Trade_X801T2 Where transaction_id in (" + strSQL.Substring(0, strSQL.Length - 1) + ") " +
                " Delete From Trade_X801T1 Where transaction_id in (" + strSQL.Substring(0, strSQL.Length - 1) + ") ";

            return strDel;

        }
        /// <summary>
        /// Returns one INSERT statement for a header row, into Trade_X801T1_Log when strInsState is
        /// "C" and into Trade_X801T1 otherwise.
        /// </summary>
        string Trade_X801T1(DataRow drXmlT1, string strInsState)
        {
            string strSQL = "";

            if (strInsState == "C") classSQLCmd.TableName = "Trade_X801T1_Log";
            else classSQLCmd.TableName = "Trade_X801T1";

            // Every column is read with ToString and passed as Varchar, so a DBNull value becomes
            // an empty string, and a column missing from the row throws ArgumentException.
            classSQLCmd.AddParameter("transaction_id", drXmlT1["transaction_id"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("vanid", drXmlT1["vanid"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("copy_receiver_id", drXmlT1["copy_receiver_id"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("message_function", drXmlT1["message_function"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("transport_type", drXmlT1["transport_type"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("ie_indicator", drXmlT1["ie_indicator"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("decl_no", drXmlT1["decl_no"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("customs_message_id", drXmlT1["customs_message_id"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("party_id", drXmlT1["party_id"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("party_name", drXmlT1["party_name"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("party_addr", drXmlT1["party_addr"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("goods_declaration_date", drXmlT1["goods_declaration_date"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("dateof_arrival_port", drXmlT1["dateof_arrival_port"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("dateof_loading", drXmlT1["dateof_loading"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("buyer_country", drXmlT1["buyer_country"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("country", drXmlT1["country"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("loading_port", drXmlT1["loading_port"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("locationof_goods", drXmlT1["locationof_goods"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("conveyance_ref_no", drXmlT1["conveyance_ref_no"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("currency", drXmlT1["currency"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("rateof_exchange", drXmlT1["rateof_exchange"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("marks", drXmlT1["marks"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("document_type", drXmlT1["document_type"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("mawb", drXmlT1["mawb"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("hawb", drXmlT1["hawb"].ToString(), GeneratorSqlStr.DataType.Varchar);
            // AddDateTime is given the text getdate() with DataType.Variable instead of a Varchar
            // value.
            classSQLCmd.AddParameter("AddDateTime", "getdate()", GeneratorSqlStr.DataType.Variable);

            // Mode must be set before Create_Str, and ClearParameter runs after it so the next row
            // starts with no parameters from this one.
            classSQLCmd.Mode = GeneratorSqlStr.ModeType.Insert;
            strSQL = classSQLCmd.Create_Str();
            classSQLCmd.ClearParameter();

            return strSQL;
        }

        /// <summary>
        /// Returns the INSERT for one container row, with transaction_id and container_no, into
        /// Trade_X801T2_Log for "C" and into Trade_X801T2 otherwise.
        /// </summary>
        string Trade_X801T2(DataRow drXmlT2, string strInsState)
        {
            string strSQL = "";

            if (strInsState == "C") classSQLCmd.TableName = "Trade_X801T2_Log";
            else classSQLCmd.TableName = "Trade_X801T2";

            classSQLCmd.AddParameter("transaction_id", drXmlT2["transaction_id"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("container_no", drXmlT2["container_no"].ToString(), GeneratorSqlStr.DataType.Varchar);


            classSQLCmd.Mode = GeneratorSqlStr.ModeType.Insert;
            strSQL = classSQLCmd.Create_Str();
            classSQLCmd.ClearParameter();

            return strSQL;
        }

        /// <summary>
        /// Returns the INSERT for one goods item row with its fifteen columns, into
        /// Trade_X801T3_Log for "C" and into Trade_X801T3 otherwise.
        /// </summary>
        string Trade_X801T3(DataRow drXmlT3, string strInsState)
        {
            string strSQL = "";

            if (strInsState == "C") classSQLCmd.TableName = "Trade_X801T3_Log";
            else classSQLCmd.TableName = "Trade_X801T3";

            classSQLCmd.AddParameter("transaction_id", drXmlT3["transaction_id"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("decl_item_no", drXmlT3["decl_item_no"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("ccccode", drXmlT3["ccccode"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("goods_name", drXmlT3["goods_name"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("brand", drXmlT3["brand"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("model", drXmlT3["model"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("spec", drXmlT3["spec"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("product_country", drXmlT3["product_country"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("net_weight", drXmlT3["net_weight"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("dec1_quantity", drXmlT3["dec1_quantity"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("dec1_quantity_unit", drXmlT3["dec1_quantity_unit"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("customs_value", drXmlT3["customs_value"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("certificate_no", drXmlT3["certificate_no"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("certificate_item_no", drXmlT3["certificate_item_no"].ToString(), GeneratorSqlStr.DataType.Varchar);
            classSQLCmd.AddParameter("duty_regime_type", drXmlT3["duty_regime_type"].ToString(), GeneratorSqlStr.DataType.Varchar);

            classSQLCmd.Mode = GeneratorSqlStr.ModeType.Insert;
            strSQL = classSQLCmd.Create_Str();
            classSQLCmd.ClearParameter();

            return strSQL;
        }


        public void wsTradeData(string strTradeNo, string strFCNO, string strStatus, string strTranType)
        {//授權
            string strPerSQL1 = "" , strPerSQL2 = "" , strPerSQL3 = "", strExName = "";
            
            bool isSuccess = false;
            string strType = "";
            DataSet dsTrade = new DataSet();
            StringWriter stringWriter = new StringWriter();
            
            #region 查詢資料
            // Only X, G, A and P set the queries; any other value leaves all three empty for
            // createPermitData.
            switch (strTranType)
            {
                case "X"://運輸
                    strPerSQL1 = "select top 1 listieno1+listieno2+listieno3 PermitNo,GSPer_no PermitName,gocip CompanyID,goname CompanyName,goemail EMail,case when substring(listieno1,6,1)='1' then 'E' else 'I' end TradeType,convert(char(10),adddatetime,120) ValidDateStart,convert(char(10),movedate,120) ValidDate,convert(char(10),appdate,120) ApplyDate,convert(char(10),handledate,120) PermitDate,'' LoadingDate,'' BuyerNation,'' DecNation,'' StartPort,'' PermitQty,'' WasteDocType,convert(char(19),handledate,120) ChanDate"
                     + " from list6app_1 A left join list6app_2 B on A.listno1+A.listno2+A.listno3+A.listno4+A.listno5=B.listno1+B.listno2+B.listno3+B.listno4+B.listno5"
                     + " where (A.listno1+A.listno2+A.listno3+A.listno4+A.listno5)=@FCNO";

                    // GoodsWeight is scaled by wtunit: a weight in metric tons (公噸) is multiplied
                    // by 1000 and one in grams (公克) is divided by 1000, so 2 tons gives 2000 and
                    // 500 grams gives 0.5; any other unit is used as stored.
                    strPerSQL2 = "select '1' PremitItem,ccc_code CCCCode,'' MakeNation,goodsname GoodsName,'' GoodsType,'' GoodSpec,"
                     + " case when wtunit='公噸' then movewt*1000 when wtunit='公克' then movewt/1000 else movewt end GoodsWeight,'' GoodsQty,'' GoodsQtyUnit"
                     + " from list6app_1 A left join list6app_2 B on A.listno1+A.listno2+A.listno3+A.listno4+A.listno5=B.listno1+B.listno2+B.listno3+B.listno4+B.listno5"
                     + " where (A.listno1+A.listno2+A.listno3+A.listno4+A.listno5)=@FCNO";

                    strPerSQL3 = "Select '' [CompanyID],'' [CompanyName],'' [EMail],'' [GoodsQty],'' [GoodsQtyUnit],'' [StartDate],'' [FinishDate] ";
                    strExName = "運送聯單";
                    break;
                case "G"://專文
                    strPerSQL1 = " Select A.TradeNo PermitNo,isNull(A.ID,'') PermitName,Rtrim(B.tax_no) CompanyID,Rtrim(B.name) CompanyName, "
                        + "         B.email EMail,'I' TradeType,convert(varchar(10),C.CheckDateTime,120) ValidDate, "
                        + "         convert(varchar(10),C.ApplyDateTime,120) ApplyDate, "
                        + "         convert(varchar(10),C.AdcDate,120) PermitDate,'' LoadingDate,'' BuyerNation,MDCExpNation DecNation, "
                        + "         '' StartPort, 0 PermitQty,'' WasteDocType, Case When isnull(C.CheckDateTime,'')<>'' "
                        + "         and (C.CheckDateTime>C.ModDateTime)Then convert(varchar(19),C.CheckDateTime,120) "
                        + "         Else convert(varchar(19),C.ModDateTime,120) End ChanDate "
                        + " From Online_Ggreement A "
                        + " Left Join Online_Apply C on A.ID=C.ID "
                        + " Left Join B_Fact B on A.cno=B.contrcode  "
                        + " Where A.TradeNO=@TradeNo";


                    strPerSQL2 = " Select 1 PermitItem,'' CCCCode,MDCMakeNation MakeNation,MDCCName GoodsName, "
                        + "         Rtrim(A.MDCspec1) GoodsType,Rtrim(A.MDCspec2) GoodsSpec,MDCQty GoodsWeight, "
                        + "         isNull(MDCQty,'') GoodsQty,isNull(MDCQtyUNit,'') GoodsQtyUnit "
                        + "   From Online_Ggreement A "
                        + "   Where A.TradeNO=@TradeNo";
                    strPerSQL3 = " Select '' CompanyID,'' CompanyName,'' EMail, '' GoodsQty, '' GoodsQtyUnit, '' StartDate, '' FinishDate ";
                    strExName = "專供文件";

                    break;
                
                // This query matches case P except that its header also requires C.CNO=@FCNO, so
                // the authorisation row of one company is chosen, and its StartDate and FinishDate
                // are formatted as yyyy-mm-dd text.
                case "A"://授權
                    strPerSQL1 = "Select A.TradeNo PermitNo,A.Per_NO PermitName,Rtrim(B.tax_no) CompanyID,Rtrim(B.name) CompanyName,B.email EMail, "
                        + "	    'I' TradeType,convert(varchar(10),valid_date,120) ValidDate,convert(varchar(10),app_date,120) ApplyDate, "
                        + "	    convert(varchar(10),adc_date,120) PermitDate,'' LoadingDate,'' BuyerNation,mcountry DecNation, "
                        + "	    '' StartPort, 0 PermitQty,'' WasteDocType, Case When isnull(C.ModDateTime,'')<>'' Then "
                        + "       convert(varchar(19),C.ModDateTime,120) Else convert(varchar(19),C.AddDateTime,120) End ChanDate"
                        + " From Permit_Lic1Doc A "
                        + "	Left Join B_Fact B on A.c_no=B.contrcode "
                        + "	Left Join Permit_Lic1Authorization C on A.Per_NO=C.per_no "
                        + " Where A.Per_NO=@TradeNo And C.CNO=@FCNO ";

                    strPerSQL2 = "Select   1 PermitItem,'' CCCCode,mcountry MakeNation,Rtrim(CName) GoodsName, "
                        + "	    Rtrim(F.Name) GoodsType,Rtrim(Spec2) GoodsSpec,'' GoodsWeight,'' GoodsQty,'' GoodsQtyUnit"
                        + " From Permit_Lic1Doc A "
                        + "	Left Join B_Spec F on A.spec1=F.ID "
                        + "	Left Join B_Fact B on A.c_no=B.contrcode "
                        + " Where A.Per_NO=@TradeNo";
                    strPerSQL3 = " Select  Rtrim(B.tax_no) CompanyID,Rtrim(B.Name) CompanyName, isNULL(FactMail,'') EMail, GoodsQty, " +
                                 "        GoodsQtyUnit, convert(varchar(10),StartDate,120) StartDate, convert(varchar(10),FinishDate,120) FinishDate " +
                                 "  From Permit_Lic1Authorization A " +
                                 "  Left Join B_Fact B ON A.CNO=B.contrcode " +
                                 "  Where A.Per_NO=@TradeNo  ";
                    strExName = "許可證授權";
                    break;
                
                case "P"://許可證

                    strPerSQL1 = "Select A.TradeNo PermitNo,A.Per_NO PermitName,Rtrim(B.tax_no) CompanyID,Rtrim(B.name) CompanyName,B.email EMail, "
                        + "	    'I' TradeType,convert(varchar(10),valid_date,120) ValidDate,convert(varchar(10),app_date,120) ApplyDate, "
                        + "	    convert(varchar(10),adc_date,120) PermitDate,'' LoadingDate,'' BuyerNation,mcountry DecNation, "
                        + "	    '' StartPort, 0 PermitQty,'' WasteDocType, Case When isnull(C.ModDateTime,'')<>'' Then "
                        + "       convert(varchar(19),C.ModDateTime,120) Else convert(varchar(19),C.AddDateTime,120) End ChanDate"
                        + " From Permit_Lic1Doc A "
                        + "	Left Join B_Fact B on A.c_no=B.contrcode "
                        + "	Left Join Permit_Lic1Authorization C on A.Per_NO=C.per_no "
                        + " Where A.Per_NO=@TradeNo ";

                    strPerSQL2 = "Select   1 PermitItem,'' CCCCode,mcountry MakeNation,Rtrim(CName) GoodsName, "
                        + "	    Rtrim(F.Name) GoodsType,Rtrim(Spec2) GoodsSpec,'' GoodsWeight,'' GoodsQty,'' GoodsQtyUnit"
                        + " From Permit_Lic1Doc A "
                        + "	Left Join B_Spec F on A.spec1=F.ID "
                        + "	Left Join B_Fact B on A.c_no=B.contrcode "
                        + " Where A.Per_NO=@TradeNo";

                    strPerSQL3 = " Select Rtrim(B.tax_no) CompanyID,Rtrim(B.Name) CompanyName, isNULL(FactMail,'') EMail, GoodsQty, "
                        + "        GoodsQtyUnit, StartDate, FinishDate "
                        + "  From Permit_Lic1Authorization A "
                        + "  Left Join B_Fact B ON A.CNO=B.contrcode "
                        + "  Where A.Per_NO=@TradeNo  ";
                    strExName = "許可證";
                    break;
            }
            #endregion
            
            // The DataSet holds the header in Tables[0]; later steps read Rows[0], so a number
            // with no header row throws there.
            dsTrade = createPermitData(strPerSQL1, strPerSQL2, strPerSQL3, strTradeNo, strFCNO);
            dsTrade.WriteXml("e:\\dd.xml");
            
            try
            {

                // The status words for add (新增), modify (修改) and delete (刪除) become A, U and D;
                // any other word leaves strType empty and still sends it.
                switch (strStatus)
                {
                    case "新增":
                        strType = "A";
                        break;
                    case "修改":
                        strType = "U";
                        break;
                    case "刪除":
                        strType = "D";
                        break;
                }

                //驗證憑證宣告
                System.Net.ServicePointManager.CertificatePolicy = new ToxicWeb.I150_EPS.MyPolicy();

                ToxicWeb.I150_EPSService.EPS0020 webSvc = new ToxicWeb.I150_EPSService.EPS0020();
                // Timeout is in milliseconds, so a call that lasts longer than 20 seconds fails
                // with an exception.
                webSvc.Timeout = 20000;

                // Rows[0][0] is the first header column, PermitNo in all four queries, and it
                // identifies the document to the service.
                isSuccess = webSvc.CertificateWebService(dsTrade.Tables[0].Rows[0][0].ToString(), stringWriter.ToString(), strType);
                if (isSuccess)
                {
                    ClientAction_log("2", "授權同意文件交換-" + strExName + "(" + strStatus + "):" + dsTrade.Tables[0].Rows[0][0].ToString(), "成功");
                }
                else
                {
                    ClientAction_log("2", "授權同意文件交換-" + strExName + "(" + strStatus + "):" + dsTrade.Tables[0].Rows[0][0].ToString(), "失敗");
                    // Column 1 is PermitName and column 0 is PermitNo, which match TradeFail_log's
                    // order of permit number first, trade number second.
                    TradeFail_log(dsTrade.Tables[0].Rows[0][1].ToString(), dsTrade.Tables[0].Rows[0][0].ToString(), strType);                
                }
            }
            catch (HttpException httpEx)
            {
                // Only HttpException is caught, and it is logged as a system error with a fail
                // row; any other exception, including a failing query, reaches the caller.
                if (httpEx != null)
                {
                    ClientAction_log("2", "授權同意文件交換-" + strExName + "(" + strStatus + "):系統異常", "失敗");
                    TradeFail_log(dsTrade.Tables[0].Rows[0][1].ToString(), dsTrade.Tables[0].Rows[0][0].ToString(), strType);
                }                
            }

            // The DataSet is disposed only when the method gets this far, after the exchange and
            // its logging.
            dsTrade.Dispose();
        }    
    }
}
