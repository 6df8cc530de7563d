/*
 * Turns trade declaration data into SQL and runs it, and records client actions and failures in
 * log tables. Trade_X801 walks the X801T1, X801T2 and X801T3 tables of a DataSet and appends one
 * insert per row, built through the shared classSQLCmd generator. For status "U" it first puts in
 * front a script that copies the existing rows for the same Decl_NO into the _LOG tables and then
 * deletes them. The whole script runs as one transaction on conTrade. The other helpers use conn:
 * getDataReader reads, createPermitData fills three named tables, and ClientAction_log and
 * TradeFail_log write log rows while swallowing their own errors.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration ;
using System.Web;

/// <summary>
///cs_Trade 的摘要描述
/// </summary>
public class cs_Trade
{
    /// <summary>
    /// Used by getDataReader, createPermitData, ClientAction_log and TradeFail_log; its connection
    /// string comes from the same "Toxic" app setting as conTrade.
    /// </summary>
    public SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]); 
    /// <summary>
    /// Opened and closed only by Trade_X801 and Trade_X801_log, so the X801 lookup and batch never
    /// share an open state with conn, which the log writes open and close on their own.
    /// </summary>
    private SqlConnection conTrade = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]); 
    /// <summary>
    /// One command reused by every getDataReader call; each call overwrites its Connection and
    /// CommandText.
    /// </summary>
    private SqlCommand dbCmd = new SqlCommand();
    /// <summary>
    /// Shared by Trade_X801T1, T2 and T3; each sets TableName, adds fields, creates the statement
    /// and then clears the fields so the next row starts with none.
    /// </summary>
    private GeneratorSqlStr classSQLCmd = new GeneratorSqlStr();

    public cs_Trade()
    {
	}

    #region 共用 Function Area

     /// <summary>
    /// GetDataReader 由DB取得查詢出來的 DataReader
    /// </summary>
    /// <param name="strSQL">查詢SQL</param>
    /// <returns>SqlDataReader</returns>
    public SqlDataReader getDataReader(string strSQL) 
    { 
        // conn is left open after return because the reader still reads through it; closing the
        // reader and the connection is left to the caller.
        if (conn.State == ConnectionState.Closed)
            conn.Open(); 

        dbCmd.Connection = conn;
        dbCmd.CommandText = strSQL;
        // A failing query throws out of this method; nothing here catches it.
        SqlDataReader dr = dbCmd.ExecuteReader();
        
        return dr; 
    }

    /// <summary>
    /// ClientAction_log DB連線、斷線紀錄
    /// </summary>
    /// <param name="typeNO">紀錄類型</param>
    /// <param name="ClientAction">客戶動作訊息</param>
    /// <param name="STATE">連入DB狀態</param>
    public void ClientAction_log(string typeNO, string ClientAction, string STATE)
    {
        // Any error, including a missing HttpContext outside a web request or a failed insert, is
        // caught and dropped, so a lost log entry never reaches the caller.
        try
        {
            // The client IP as reported by the web server for the current request.
            string strAction = HttpContext.Current.Request.ServerVariables["remote_addr"];
            string strSQL = " Insert Into Login_ToxicActionLog(LoginDateTime,LoginIP,ActionMessge,Memo,Type) " + 
                " Values(getdate(),@LoginIP,@ActionMessge,@Memo,@Type)";
            SqlCommand cmd2 = new SqlCommand(strSQL, conn);
            // Null arguments are stored as empty strings, because SqlClient treats a parameter
            // whose value is null as not supplied.
            cmd2.Parameters.AddWithValue("@LoginIP", strAction ?? "");
            cmd2.Parameters.AddWithValue("@ActionMessge", ClientAction ?? "");
            cmd2.Parameters.AddWithValue("@Memo", STATE ?? "");
            cmd2.Parameters.AddWithValue("@Type", typeNO ?? "");
            // conn is opened and closed here; if it is already open, for example after
            // getDataReader, Open throws and the catch drops the entry.
            conn.Open();
	        cmd2.ExecuteNonQuery();
            conn.Close();
        }
        catch
        {}
    }
    #endregion 共用 Function Area

    /// <summary>
    /// createPermitData 產生顯示電子核單/電子轉檔單資料
    /// </summary>
    /// <param name="strSQL1">Header資料建立SQL</param>
    /// <param name="strSQL2">Detail資料建立SQL</param>
    /// <param name="strSQL3">核單資料建立SQL</param>
    /// <returns>DataSet電子核單 (HeaderSeciton電子核單DD、DetailSection電子核單DE、AuthorizationSection電子核單AP) / 
    ///                      轉檔BIN (HeaderSeciton轉檔DD、DetailSection轉檔DE、AuthorizationSection轉檔AP)跟WEB UI的欄位校正</returns>
    public DataSet createPermitData(string strSQL1, string strSQL2, string strSQL3)
    {
        // Fill opens conn if it is closed and returns it to the state it found it in, so this
        // method needs no explicit Open or Close.
        SqlDataAdapter tmpAdapter;
        DataSet dsSource = new DataSet();
        
        //Header
        tmpAdapter = new SqlDataAdapter(strSQL1, conn);
        // Callers look the results up by these three table names; a failing query throws, and no
        // later table is filled.
        tmpAdapter.Fill(dsSource, "HeaderSection");
        //Detail
        tmpAdapter = new SqlDataAdapter(strSQL2, conn);
        tmpAdapter.Fill(dsSource, "DetailSection");
        //Authorization
        tmpAdapter = new SqlDataAdapter(strSQL3, conn);
        tmpAdapter.Fill(dsSource, "AuthorizationSection");

        return dsSource;
    }

    /// <summary>
    /// TradeFail_log 進行Trade XML後續回應動作Fail資料
    /// </summary>
    /// <param name="strPerNO">核單編號</param>
    /// <param name="strTradeNO">轉檔編號</param>
    /// <param name="strActMod">動作選項</param>
    /// <remarks> 動作選項 CKCF：Check廠商、CaseNO、Role發生失敗 / CKC7：Check廠商、CaseNO、csv7_no資訊發生失敗 / 
    /// UP650 ：資料轉為XML/ Update TradeDD & TradeDE&TradeAP / UP750：資料轉為XML/ Update TradeDD & TradeDE& CSV7DE / 
    /// InsertX650 XML中的X650Header / InsertX750XML：XML中的X750Header / InsertX750CSV：CSV中的X750CSV7Header
    /// </remarks>
    public void TradeFail_log(string strPerNO, string strTradeNO, string strActMod)
    {
        // Works like ClientAction_log: it opens and closes conn around one parameterised insert,
        // and every error is swallowed.
        try
        {
            string strSQL = "INSERT INTO [Trade_FailLog]([TradeNO], [PermitNO], [ActMod]) VALUES(" +
                                "@TradeNO, @PermitNO, @ActMod);";
            SqlCommand cmd2 = new SqlCommand(strSQL, conn);
            cmd2.Parameters.AddWithValue("@TradeNO", strTradeNO ?? "");
            cmd2.Parameters.AddWithValue("@PermitNO", strPerNO ?? "");
            cmd2.Parameters.AddWithValue("@ActMod", strActMod ?? "");
            conn.Open();
            cmd2.ExecuteNonQuery();
            conn.Close();
        }
        catch
        { }
    }

    #region 財政部轉換檔 X801 Function
    
    /// <summary>
    /// Builds one SQL batch for the whole DataSet and returns true only if the batch committed.
    /// strInsStatus "U" first adds the backup-and-delete script; the row builders send rows to the
    /// _Log tables only for "C", and every other value, including "U", goes to the main tables.
    /// Example: "U" with 1 T1 row, 2 T2 rows and 3 T3 rows gives the backup script followed by 6
    /// inserts in one transaction.
    /// </summary>
    public bool Trade_X801(DataSet dsTrade, string strInsStatus)
    {
        bool blnUpFlag = false;
        string strSQLUp = "";

        // The dataset must hold an X801T1 table with at least one row; otherwise this indexing,
        // and the log calls below, throw outside any try.
        if (strInsStatus == "U")
            strSQLUp += Trade_X801_log(dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString());
        
        // Inserts are appended in the order the tables appear in the DataSet; tables whose
        // upper-cased name is not one of the three are skipped.
        for (int i = 0; i < dsTrade.Tables.Count; i++)
        {
            switch (dsTrade.Tables[i].TableName.ToUpper())
            {
                case "X801T1": 
                    for (int t1 = 0; t1 < dsTrade.Tables[i].Rows.Count; t1++)
                    {
                        // Building the statements is outside the try, so a missing column in a row
                        // throws out of this method instead of returning false.
                        strSQLUp += Trade_X801T1(dsTrade.Tables[i].Rows[t1], strInsStatus);
                    }
                    break;
                case "X801T2":
                    for (int t1 = 0; t1 < dsTrade.Tables[i].Rows.Count; t1++)
                    {
                        strSQLUp += Trade_X801T2(dsTrade.Tables[i].Rows[t1], strInsStatus);
                    }
                    break;
                case "X801T3":
                    for (int t1 = 0; t1 < dsTrade.Tables[i].Rows.Count; t1++)
                    {
                        strSQLUp += Trade_X801T3(dsTrade.Tables[i].Rows[t1], strInsStatus);
                    }
                    break;
            }
        }

        try
        {
            // XACT_ABORT ON makes any runtime error roll back the whole transaction, so the log
            // copies, deletes and inserts all apply or none do.
            SqlCommand cmd = new SqlCommand("SET XACT_ABORT ON BEGIN TRAN " + strSQLUp + " COMMIT TRAN", conTrade);
            conTrade.Open();
            cmd.ExecuteNonQuery();
            conTrade.Close();
            // Log type "3" marks X801 inserts; the Decl_NO is read from the first X801T1 row
            // again.
            ClientAction_log("3", "新增X801:" + dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString() + "完成", "新增DB完成");
            blnUpFlag = true;
        }
        catch
        {
            // Reached if opening, executing or the success log throws; the method then returns
            // false.
            ClientAction_log("3", "新增X801:" + dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString() + "失敗", "新增DB失敗");
        }
        return blnUpFlag;
    }

    /// <summary>
    /// Trade_X801_log 由trade_X801中把舊檔備份到trade_X801log
    /// </summary>
    /// <param name="Decl_NO">轉檔關封號碼</param>
    /// <returns>更新該卡倉單所有核單Log語法</returns>
    private string Trade_X801_log(string Decl_NO)
    {
        // Gathers every transaction_id stored under this Decl_NO into a quoted, comma-separated
        // list. The list drives the copy into the _LOG tables and the deletes from the main
        // tables. Example: ids A1 and B'2 give "'A1','B''2',", and Substring drops the final comma
        // to leave "'A1','B''2'".
        string strLink = "";
        string strSQL = "";
        SqlCommand dbCmd1 = new SqlCommand();

        dbCmd1.Connection = conTrade;
        // conTrade must be closed again before Trade_X801 opens it for the batch, which happens
        // below.
        dbCmd1.Connection.Open();
        dbCmd1.CommandText = "Select * from Trade_X801T1 Where Decl_NO=@Decl_NO ";
        dbCmd1.Parameters.AddWithValue("@Decl_NO", Decl_NO ?? "");
        SqlDataReader dr = dbCmd1.ExecuteReader();
        while (dr.Read())
        {
            // Doubling single quotes keeps each id inside its SQL string literal.
            strLink += "'" + dr["transaction_id"].ToString().Replace("'", "''") + "',";
        }
        dr.Close();
        conTrade.Close();
        // No stored rows for this Decl_NO means nothing to back up, so the batch holds only the
        // inserts.
        if (strLink == "") return strSQL;

        //Trade_X801T1
        strSQL += " Insert Into Trade_X801T1_LOG (" +
        "      vanid , transport_type , transaction_id , rateof_exchange , " + 
        "      party_name , party_id , party_addr , message_function , mawb , " +
        "     marks , locationof_goods , loading_port , ie_indicator , hawb , " +  
        "     goods_declaration_date , document_type , decl_no , dateof_loading , dateof_arrival_port , " + 
        "     customs_message_id , currency , country , copy_receiver_id , conveyance_ref_no , " +  
        "     buyer_country , AddDateTime , ChanDate " +  ") ";
        // Copies the current rows with ChanDate set to the server time; AddDateTime keeps the
        // original value.
        strSQL += " Select " +
        "      vanid , transport_type , transaction_id , rateof_exchange , " +  
        "      party_name , party_id , party_addr , message_function , mawb , " +
        "     marks , locationof_goods , loading_port , ie_indicator , hawb , " +   
        "     goods_declaration_date , document_type , decl_no , dateof_loading , dateof_arrival_port , " +  
        "     customs_message_id , currency , country , copy_receiver_id , conveyance_ref_no , " +  
        "     buyer_country , AddDateTime , getdate() " + 
        " From Trade_X801T1 " +
        " Where transaction_id in (" + strLink.Substring(0, strLink.Length - 1) + ") ";

        //Trade_X801T2
        strSQL += " Insert Into Trade_X801T2_LOG (" +
        "       transaction_id , container_no , ChanDate " +  ") ";
        strSQL += " Select " +
        "       transaction_id , container_no , getdate() " + 
        " From Trade_X801T2 " + 
        " Where transaction_id in (" + strLink.Substring(0, strLink.Length - 1) + ") ";

        //Trade_X801T3
        strSQL += "Insert Into Trade_X801T3_Log ( " + 
	            "	transaction_id , spec , product_country , net_weight ,  "+ 
                 "	model , goods_name , duty_regime_type , decl_item_no , dec1_quantity_unit ,  "+ 
                 "	dec1_quantity , customs_value , certificate_no , certificate_item_no , ccccode ,  "+ 
                 "	brand , ChanDate " +  ") " +
                 " Select  " +
                 "	transaction_id , spec , product_country , net_weight ,  "+ 
                 "	model , goods_name , duty_regime_type , decl_item_no , dec1_quantity_unit ,  "+ 
                 "	dec1_quantity , customs_value , certificate_no , certificate_item_no , ccccode ,  "+
                 "	brand , getdate() " +
                 "From Trade_X801T3 " +
                 " Where transaction_id in (" + strLink.Substring(0, strLink.Length - 1) + ") ";


        // The deletes come after all three copies in the same batch, so the copies read the rows
        // before they are removed.
        strSQL += "Delete From Trade_X801T2 Where transaction_id in (" + strLink.Substring(0, strLink.Length - 1) + ") " +
                  "Delete From Trade_X801T1 Where transaction_id in (" + strLink.Substring(0, strLink.Length - 1) + ") " +
                  "Delete From Trade_X801T3 Where transaction_id in (" + strLink.Substring(0, strLink.Length - 1) + ") ";

        return strSQL;
    }

    /// <summary>
    /// Trade_X801T1 塞Trade_X801T1資料的語法
    /// </summary>
    /// <param name="drXmlT1">Node InsertData</param>
    /// <param name="strInsState">新增狀態，Log or 新增</param>
    /// <returns>塞Trade_X801T1資料的語法</returns>
    private string Trade_X801T1(DataRow drXmlT1, string strInsState)
    {
        // Each value is read with ToString, so a DBNull column becomes an empty string and is
        // written as '' rather than NULL; a value spelled "null" in any case becomes SQL Null
        // through GeneratorSqlStr.
        string strSql = "";
        // Only "C" selects the log table; every other status writes to Trade_X801T1.
        if (strInsState == "C")
            classSQLCmd.TableName = "Trade_X801T1_Log";
        else 
            classSQLCmd.TableName = "Trade_X801T1";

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
        // Variable type writes getdate() unquoted, so SQL Server fills in its own time.
        classSQLCmd.AddParameter("AddDateTime", "getdate()", GeneratorSqlStr.DataType.Variable);

        // Mode is set on every call; TableName and Mode stay on the shared generator between
        // calls.
        classSQLCmd.Mode = GeneratorSqlStr.ModeType.Insert;
        strSql = classSQLCmd.Create_Str();
        // Without clearing, this row's fields would carry into the next statement built on
        // classSQLCmd.
        classSQLCmd.ClearParameter();

        return strSql;
    }

    /// <summary>
    /// Trade_X801T2 塞Trade_X801T2資料的語法
    /// </summary>
    /// <param name="drXmlT2">Node InsertData</param>
    /// <param name="strInsState">新增狀態，Log or 新增</param>
    /// <returns>塞Trade_X801T2資料的語法</returns>
    private string Trade_X801T2(DataRow drXmlT2, string strInsState)
    {
        // Same steps as Trade_X801T1, for the container rows.
        string strSql = "";
        if (strInsState == "C")
            classSQLCmd.TableName = "Trade_X801T2_Log";
        else
            classSQLCmd.TableName = "Trade_X801T2";

        classSQLCmd.AddParameter("transaction_id", drXmlT2["transaction_id"].ToString(), GeneratorSqlStr.DataType.Varchar);
        classSQLCmd.AddParameter("container_no", drXmlT2["container_no"].ToString(), GeneratorSqlStr.DataType.Varchar);

        classSQLCmd.Mode = GeneratorSqlStr.ModeType.Insert;
        // Produces one "Insert Into ...;" statement; Trade_X801 joins these directly into the
        // batch.
        strSql = classSQLCmd.Create_Str();
        classSQLCmd.ClearParameter();

        return strSql;
    }


    /// <summary>
    /// Trade_X801T3 塞Trade_X801T3資料的語法
    /// </summary>
    /// <param name="drXmlT3">Node InsertData</param>
    /// <param name="strInsState">新增狀態，Log or 新增</param>
    /// <returns>塞Trade_X801T3資料的語法</returns>
    private string Trade_X801T3(DataRow drXmlT3, string strInsState)
    {
        // Same steps as Trade_X801T1, for the item rows; every field, numeric ones included, is
        // added as Varchar, so each is quoted.
        string strSql = "";
        if (strInsState == "C")
            classSQLCmd.TableName = "Trade_X801T3_Log";
        else
            classSQLCmd.TableName = "Trade_X801T3";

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
        strSql = classSQLCmd.Create_Str();
        // Clearing here leaves the generator empty for the next row or table.
        classSQLCmd.ClearParameter();

        return strSql;
    }


    #endregion 財政部轉換檔 X801 Function
}
