/*
 * Builds permit data for one trade number, sends it as XML to the EPS0020 web service and writes a
 * log row for each exchange. wsTradeData picks header and detail queries by transaction type,
 * loads three tables through createPermitData, maps the status text to an action code, calls the
 * service, and on failure records the trade in Trade_FailLog. Trade_X801 works apart from that
 * path: it turns an X801 DataSet into one SQL batch built row by row through the shared
 * GeneratorSqlStr builder. For an update, the batch first archives and deletes the earlier rows
 * via Trade_X801_log. Reads go through conn and writes through conTrade; each method opens and
 * closes the connection it uses around each command.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

namespace ToxicWeb
{
	/// <summary>
	/// eps_tra 的摘要描述。
	/// </summary>
	public class eps_tra : System.Web.UI.Page
	{
		/// <summary>
		/// Used for reads: getDataReader leaves it open for the caller to close, and
		/// createPermitData hands it to data adapters.
		/// </summary>
		public SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Toxic"]);
		/// <summary>
		/// Used for writes and for the lookup in Trade_X801_log; each user opens and closes it
		/// around one command, so two of them must not run at the same time on one page instance.
		/// </summary>
		private SqlConnection conTrade = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Toxic"]); 
		/// <summary>
		/// Shared by every getDataReader call, which overwrites its connection and text each time,
		/// so only one reader from it can be in use at a time.
		/// </summary>
		private SqlCommand dbCmd = new SqlCommand();
		/// <summary>
		/// Shared builder: TableName, the parameter list and Mode carry over between calls until
		/// ClearParameter, so each Trade_X801T* method clears it after building its statement.
		/// </summary>
		private GeneratorSqlStr classSQLCmd = new GeneratorSqlStr(); 

		public eps_tra()
		{
			//有關 Web Form 設計工具的必要項
		}

		/// <summary>
		/// Picks the client address in three steps: the forwarded-for header first, then
		/// REMOTE_ADDR, then UserHostAddress, each used only when the one before is null or empty.
		/// </summary>
		public static string IPAddress
		{
			get
			{
				string ip = string.Empty;
				
				ip = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];//如果使用代理，獲取真實IP
							
				if (ip != null && ip != string.Empty)
				{
					// A value with no dot cannot be an IPv4 address, so it is dropped and the
					// REMOTE_ADDR fallback is used.
					if ( ip.IndexOf(".") == -1 )
						ip = null;
					else if (ip.IndexOf(",") != -1)
					{
						//很多時候，第一個IP非用戶的真實IP，而是代理IP
						ip = ip.Replace(" ", "").Replace("'", "");
						string[] temparyip = ip.Split(",;".ToCharArray());
						for (int i = 0; i < temparyip.Length; i++)
						{
							// IsIPAddress rejects strings shorter than 7 characters and && stops
							// at the first false test, so Substring(0, 7) cannot run past the end
							// of an entry.
							if (IsIPAddress(temparyip[i])
								&& temparyip[i].Substring(0, 3) != "10."
								&& temparyip[i].Substring(0, 7) != "192.168"
								&& temparyip[i].Substring(0, 7) != "172.16.")
							{
								return temparyip[i];	//找到不是內網的地址
							}
						}
					}
					else if (IsIPAddress(ip)) //代理即是IP格式
						return ip;
					else
						ip = null;	//代理中的內容 非IP，取IP
				}
			
				// Also reached when the header was missing or was set to null above for not being
				// an address.
				if (ip == null || ip == string.Empty)
					ip = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
			
				if (ip == null || ip == string.Empty)
					ip = System.Web.HttpContext.Current.Request.UserHostAddress;
			
				return ip;
			}
		}
		/// <summary>
		/// Checks shape only: four groups of 1 to 3 digits joined by dots, 7 to 15 characters in
		/// all. It does not check that each group is at most 255.
		/// </summary>
		public static bool IsIPAddress(string str1)
		{
			if (str1 == null || str1 == string.Empty || str1.Length < 7 || str1.Length > 15) return false;
			string regformat = @"^\d{1,3}[\.]\d{1,3}[\.]\d{1,3}[\.]\d{1,3}$";
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(regformat,
			System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			return regex.IsMatch(str1);      
		}
				
		/// <summary>
		/// Opens conn only when it is closed and returns the open reader. The caller must close
		/// both the reader and conn, as the 修改 branch of wsTradeData does.
		/// </summary>
		public System.Data.SqlClient.SqlDataReader getDataReader(string strSQL)
		{
			if (conn.State == System.Data.ConnectionState.Closed)  conn.Open();
			dbCmd.Connection = conn;
			dbCmd.CommandText = strSQL;
			System.Data.SqlClient.SqlDataReader reader = dbCmd.ExecuteReader();
			return reader;

		}
		/// <summary>
		/// Writes one Login_WSActionLog row stamped with the database server's getdate(). Any error
		/// is ignored, so logging never stops the caller.
		/// </summary>
		public void ClientAction_log(string typeNO,string ClientAction,string STATE)

		{
			try
			{
				string strIP=IPAddress;
				string str = " Insert Into Login_WSActionLog(LoginDateTime,LoginIP,ActionMessge,Memo,Type) " + 
							  " Values(getdate(),@LoginIP,@ActionMessge,@Memo,@Type)";
				SqlCommand cmd = new SqlCommand(str,conTrade);
				// Concatenating with "" turns a null argument into an empty string before it
				// becomes a parameter value.
				cmd.Parameters.Add(new SqlParameter("@LoginIP", "" + strIP));
				cmd.Parameters.Add(new SqlParameter("@ActionMessge", "" + ClientAction));
				cmd.Parameters.Add(new SqlParameter("@Memo", "" + STATE));
				cmd.Parameters.Add(new SqlParameter("@Type", "" + typeNO));
				conTrade.Open();
				cmd.ExecuteNonQuery();
				conTrade.Close();

			}
			catch {}
		}
		/// <summary>
		/// Runs three queries on conn into one DataSet. Table order matters: wsTradeData reads
		/// Tables[0] as the header, taking the permit number from column 0 and the name from column
		/// 1.
		/// </summary>
		public System.Data.DataSet createPermitData(string strSQL1,string strSQL2,string strSQL3)
		{      
			SqlDataAdapter cmd = new SqlDataAdapter(strSQL1,conn);
			//建立dataset
			DataSet ds = new DataSet();
			// Fill opens conn when it is closed and closes it again afterwards, so this method
			// leaves the connection state as it found it.
			cmd.Fill(ds,"HeaderSection");
			cmd = new SqlDataAdapter(strSQL2,conn);
			cmd.Fill(ds,"DetailSection");
			cmd = new SqlDataAdapter(strSQL3,conn);
			cmd.Fill(ds,"AuthorizationSection");
			return ds;
		}
		/// <summary>
		/// Records a failed exchange in Trade_FailLog. wsTradeData passes the header's first two
		/// columns and the action code, and any error here is ignored.
		/// </summary>
		public void TradeFail_log(string strPerNO,string strTradeNO,string strActMod)
		{
			try
			{
				string strSqlCmd;
				strSqlCmd="INSERT INTO [Trade_FailLog]([TradeNO], [PermitNO], [ActMod]) VALUES(@TradeNO, @PermitNO, @ActMod);";
				SqlCommand cmd=new SqlCommand(strSqlCmd,conTrade); 
				cmd.Parameters.Add(new SqlParameter("@TradeNO", "" + strTradeNO));
				cmd.Parameters.Add(new SqlParameter("@PermitNO", "" + strPerNO));
				cmd.Parameters.Add(new SqlParameter("@ActMod", "" + strActMod));
				conTrade.Open();
				cmd.ExecuteNonQuery();
				conTrade.Close();					
			}
			catch{}
			
		}
		/// <summary>
		/// Builds one SQL batch from the X801T1, X801T2 and X801T3 tables, matched without regard
		/// to case, and runs it in a single ExecuteNonQuery. Other tables are skipped. "U" first
		/// puts in the archive-and-delete SQL for the Decl_NO of the first X801T1 row, so that
		/// table needs at least one row. Returns true only if the batch ran without an exception.
		/// </summary>
		public bool Trade_X801(System.Data.DataSet dsTrade,string strInsStatus)
		{

			bool bExs=false;
			string strTradeSql="";
			//刪除原資料
			if(strInsStatus=="U")
				strTradeSql+=Trade_X801_log(dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString());
			
			//寫入XML 資料
			for(int i=0;i<dsTrade.Tables.Count;i++)
			{
				// Statements are added in table order, so rows are inserted in whatever order the
				// DataSet holds the tables.
				switch(dsTrade.Tables[i].TableName.ToUpper())
				{
					case "X801T1":					
						for(int j=0;j<dsTrade.Tables[i].Rows.Count;j++)						
							strTradeSql+= Trade_X801T1(dsTrade.Tables[i].Rows[j],strInsStatus);					
						break;
					case "X801T2":						
						for(int j=0;j<dsTrade.Tables[i].Rows.Count;j++)						
							strTradeSql+= Trade_X801T2(dsTrade.Tables[i].Rows[j],strInsStatus);						
						break;
					case "X801T3":
						for(int j=0;j<dsTrade.Tables[i].Rows.Count;j++)
							strTradeSql+= Trade_X801T3(dsTrade.Tables[i].Rows[j],strInsStatus);				
						break;
				}
			}
			
			// If no row produced SQL, the command text is empty and ADO.NET throws on execution,
			// so that case lands in the catch and is logged as a failure.
			try
			{
				SqlCommand cmd = new SqlCommand(strTradeSql,conTrade); 
				conTrade.Open();
				cmd.ExecuteNonQuery();
				conTrade.Close();
				
				ClientAction_log("3","新增X801:" + dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString()  + "完成","新增DB完成");
				bExs=true;
			}
			catch
			{
				ClientAction_log("3","新增X801:" + dsTrade.Tables["X801T1"].Rows[0]["Decl_NO"].ToString()  + "失敗","新增DB失敗");
				bExs=false;
			}
			return bExs;
		
		}
		/// <summary>
		/// Returns SQL, without running it, that copies every row for Decl_NO in the three
		/// Trade_X801 tables into their _LOG tables with ChanDate set to getdate(), and then
		/// deletes the originals. It runs only the lookup query, and closes conTrade afterwards
		/// because Trade_X801 opens it again.
		/// </summary>
		private string Trade_X801_log(string Decl_NO)
		{
			string strSqlCmd,strTranItem="";
			strSqlCmd="";
			// Transaction_ID
			SqlCommand objSql=new SqlCommand();
			objSql.Connection=conTrade;
			objSql.Connection.Open();
			objSql.CommandText="Select * from Trade_X801T1 Where Decl_NO=@Decl_NO ";
			objSql.Parameters.Add(new SqlParameter("@Decl_NO", "" + Decl_NO));
			SqlDataReader dr=objSql.ExecuteReader();
			while(dr.Read())
			{
				// Builds a quoted list for IN (...), doubling single quotes. Ids A1 and B'2 give
				// "'A1','B''2',", and each use below drops the trailing comma with Substring(0,
				// Length-1).
				strTranItem+="'" + dr["transaction_id"].ToString().Replace("'", "''") + "',";
			}
			dr.Close();
			conTrade.Close();
			// With no matching rows there is nothing to archive, and the empty result leaves the
			// caller's batch unchanged.
			if(strTranItem=="") return strSqlCmd;

			// The archive inserts come before the deletes in the same batch, so the copies are
			// read from rows that still exist.
			strSqlCmd+=" Insert Into Trade_X801T1_LOG " + 
						" (      vanid , transport_type , transaction_id , rateof_exchange , " +
						"      party_name , party_id , party_addr , message_function , mawb , " +
						"      marks , locationof_goods , loading_port , ie_indicator , hawb , " +
						"      goods_declaration_date , document_type , decl_no , dateof_loading , dateof_arrival_port , " +
						"      customs_message_id , currency , country , copy_receiver_id , conveyance_ref_no , " +
						"      buyer_country , AddDateTime , ChanDate  " +
						") " +
						"Select      vanid , transport_type , transaction_id , rateof_exchange , " +
						"      party_name , party_id , party_addr , message_function , mawb , " +
						"      marks , locationof_goods , loading_port , ie_indicator , hawb , " +
						"      goods_declaration_date , document_type , decl_no , dateof_loading , dateof_arrival_port , " +
						"      customs_message_id , currency , country , copy_receiver_id , conveyance_ref_no , " +
						"       buyer_country , AddDateTime , getdate() " +
						" From  Trade_X801T1 " +
						" Where transaction_id in (" + strTranItem.Substring(0,strTranItem.Length-1) + ") ";
		

			strSqlCmd+=" Insert Into Trade_X801T2_LOG " + 
						"      ( " +   
						" transaction_id , container_no , ChanDate " +
						"      ) " +
						"Select   " +
						" transaction_id , container_no , getdate() " +
						" From  Trade_X801T2 " +
						" Where transaction_id in (" + strTranItem.Substring(0,strTranItem.Length-1) + ") ";


			strSqlCmd+="Insert Into Trade_X801T3_Log ( " +
						"	transaction_id , spec , product_country , net_weight , " +
						"	model , goods_name , duty_regime_type , decl_item_no , dec1_quantity_unit , " +
						"	dec1_quantity , customs_value , certificate_no , certificate_item_no , ccccode , " +
						"	brand , ChanDate " +
						") Select " +
						"	transaction_id , spec , product_country , net_weight , " +
						"	model , goods_name , duty_regime_type , decl_item_no , dec1_quantity_unit , " +
						"	dec1_quantity , customs_value , certificate_no , certificate_item_no , ccccode , " +
						"	brand , getdate() " +
						"From  Trade_X801T3 " +
						" Where transaction_id in (" + strTranItem.Substring(0,strTranItem.Length-1) + ") ";



			// Deletes T3 and T2 before T1, removing the rows keyed by transaction_id in the two
			// detail tables before the header rows that share it.
			strSqlCmd+="DELETE " +
						"FROM Trade_X801T3 " +
						"WHERE transaction_id in(" + strTranItem.Substring(0,strTranItem.Length-1) + ") " +
						"DELETE " +
						"FROM Trade_X801T2 " +
						"WHERE transaction_id in(" + strTranItem.Substring(0,strTranItem.Length-1) + ") " +
						"DELETE " +
						"FROM Trade_X801T1 " +
						"WHERE transaction_id in(" + strTranItem.Substring(0,strTranItem.Length-1) + ") ";
			return strSqlCmd;
		    
		}
		/// <summary>
		/// Builds one INSERT for a header row. "C" sends it to Trade_X801T1_Log and any other state
		/// to Trade_X801T1. Every column is read from the row, so a DataRow that lacks one of these
		/// columns throws.
		/// </summary>
		private string Trade_X801T1(System.Data.DataRow drXmlT1,string strInsState)
		{
			string strSqlCmd="";
			if(strInsState=="C")
				classSQLCmd.TableName="Trade_X801T1_Log";
			else
				classSQLCmd.TableName="Trade_X801T1";
			classSQLCmd.AddParameter("transaction_id",drXmlT1["transaction_id"].ToString(),GeneratorSqlStr.DataType.Varchar);	
			classSQLCmd.AddParameter("vanid",drXmlT1["vanid"].ToString(),GeneratorSqlStr.DataType.Varchar);	
			classSQLCmd.AddParameter("copy_receiver_id",drXmlT1["copy_receiver_id"].ToString(),GeneratorSqlStr.DataType.Varchar);	
			classSQLCmd.AddParameter("message_function",drXmlT1["message_function"].ToString(),GeneratorSqlStr.DataType.Varchar);										
			classSQLCmd.AddParameter("transport_type",drXmlT1["transport_type"].ToString(),GeneratorSqlStr.DataType.Varchar);												
			classSQLCmd.AddParameter("ie_indicator",drXmlT1["ie_indicator"].ToString(),GeneratorSqlStr.DataType.Varchar);												
			classSQLCmd.AddParameter("decl_no",drXmlT1["decl_no"].ToString(),GeneratorSqlStr.DataType.Varchar);	
			classSQLCmd.AddParameter("customs_message_id",drXmlT1["customs_message_id"].ToString(),GeneratorSqlStr.DataType.Varchar);													
			classSQLCmd.AddParameter("party_id",drXmlT1["party_id"].ToString(),GeneratorSqlStr.DataType.Varchar);																									
			classSQLCmd.AddParameter("party_name",drXmlT1["party_name"].ToString(),GeneratorSqlStr.DataType.Varchar);																							
			classSQLCmd.AddParameter("party_addr",drXmlT1["party_addr"].ToString(),GeneratorSqlStr.DataType.Varchar);							
			classSQLCmd.AddParameter("goods_declaration_date",drXmlT1["goods_declaration_date"].ToString(),GeneratorSqlStr.DataType.Varchar);																					
			classSQLCmd.AddParameter("dateof_arrival_port",drXmlT1["dateof_arrival_port"].ToString(),GeneratorSqlStr.DataType.Varchar);																				
			classSQLCmd.AddParameter("dateof_loading",drXmlT1["dateof_loading"].ToString(),GeneratorSqlStr.DataType.Varchar);																								
			classSQLCmd.AddParameter("buyer_country",drXmlT1["buyer_country"].ToString(),GeneratorSqlStr.DataType.Varchar);																							
			classSQLCmd.AddParameter("country",drXmlT1["country"].ToString(),GeneratorSqlStr.DataType.Varchar);																						
			classSQLCmd.AddParameter("loading_port",drXmlT1["loading_port"].ToString(),GeneratorSqlStr.DataType.Varchar);																								
			classSQLCmd.AddParameter("locationof_goods",drXmlT1["locationof_goods"].ToString(),GeneratorSqlStr.DataType.Varchar);																						
			classSQLCmd.AddParameter("conveyance_ref_no",drXmlT1["conveyance_ref_no"].ToString(),GeneratorSqlStr.DataType.Varchar);																					
			classSQLCmd.AddParameter("currency",drXmlT1["currency"].ToString(),GeneratorSqlStr.DataType.Varchar);																					
			classSQLCmd.AddParameter("rateof_exchange",drXmlT1["rateof_exchange"].ToString(),GeneratorSqlStr.DataType.Varchar);																					
			classSQLCmd.AddParameter("marks",drXmlT1["marks"].ToString(),GeneratorSqlStr.DataType.Varchar);																							
			classSQLCmd.AddParameter("document_type",drXmlT1["document_type"].ToString(),GeneratorSqlStr.DataType.Varchar);
			classSQLCmd.AddParameter("mawb",drXmlT1["mawb"].ToString(),GeneratorSqlStr.DataType.Varchar);				
			classSQLCmd.AddParameter("hawb",drXmlT1["hawb"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			// AddDateTime gets the text getdate() with DataType.Variable, not Varchar like the
			// other columns.
			classSQLCmd.AddParameter("AddDateTime","getdate()",GeneratorSqlStr.DataType.Variable);			
			classSQLCmd.Mode=GeneratorSqlStr.ModeType.Insert;
			strSqlCmd=classSQLCmd.Create_Str();
			// Clearing is needed because classSQLCmd is a field; without it the next row's
			// statement would also carry this row's columns.
			classSQLCmd.ClearParameter();

	
			return strSqlCmd;
		}
		/// <summary>
		/// Builds one INSERT for a container row. The "C" state sends it to the _Log table, as in
		/// Trade_X801T1.
		/// </summary>
		private string Trade_X801T2(System.Data.DataRow drXmlT2,string strInsState)
		{
			string strSqlCmd="";
			if(strInsState=="C")
				classSQLCmd.TableName="Trade_X801T2_Log";
			else
				classSQLCmd.TableName="Trade_X801T2";
			classSQLCmd.AddParameter("transaction_id",drXmlT2["transaction_id"].ToString(),GeneratorSqlStr.DataType.Varchar);					
			classSQLCmd.AddParameter("container_no",drXmlT2["container_no"].ToString(),GeneratorSqlStr.DataType.Varchar);								
			classSQLCmd.Mode=GeneratorSqlStr.ModeType.Insert;
			strSqlCmd=classSQLCmd.Create_Str();
			classSQLCmd.ClearParameter();
			return strSqlCmd;
		}
		/// <summary>
		/// Builds one INSERT for an item row from fifteen columns, sent to Trade_X801T3_Log for "C"
		/// and to Trade_X801T3 otherwise.
		/// </summary>
		private string Trade_X801T3(System.Data.DataRow drXmlT3,string strInsState)
		{
			string strSqlCmd="";
			if(strInsState=="C")
				classSQLCmd.TableName="Trade_X801T3_Log";
			else
				classSQLCmd.TableName="Trade_X801T3";
			classSQLCmd.AddParameter("transaction_id",drXmlT3["transaction_id"].ToString(),GeneratorSqlStr.DataType.Varchar);													
			classSQLCmd.AddParameter("decl_item_no",drXmlT3["decl_item_no"].ToString(),GeneratorSqlStr.DataType.Varchar);																								
			classSQLCmd.AddParameter("ccccode",drXmlT3["ccccode"].ToString(),GeneratorSqlStr.DataType.Varchar);							
			classSQLCmd.AddParameter("goods_name",drXmlT3["goods_name"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("brand",drXmlT3["brand"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("model",drXmlT3["model"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("spec",drXmlT3["spec"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("product_country",drXmlT3["product_country"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("net_weight",drXmlT3["net_weight"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("dec1_quantity",drXmlT3["dec1_quantity"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("dec1_quantity_unit",drXmlT3["dec1_quantity_unit"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("customs_value",drXmlT3["customs_value"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("certificate_no",drXmlT3["certificate_no"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("certificate_item_no",drXmlT3["certificate_item_no"].ToString(),GeneratorSqlStr.DataType.Varchar);			
			classSQLCmd.AddParameter("duty_regime_type",drXmlT3["duty_regime_type"].ToString(),GeneratorSqlStr.DataType.Varchar);	
			classSQLCmd.Mode=GeneratorSqlStr.ModeType.Insert;
			strSqlCmd=classSQLCmd.Create_Str();
			classSQLCmd.ClearParameter();
			return strSqlCmd;
		}
		/// <summary>
		/// strTranType picks the queries: "S" for a 不列管證明 record or "X" for a 運送聯單 record.
		/// strStatus (新增, 修改 or 刪除) becomes action A, U or D. The XML of all three tables goes to
		/// the web service together with the header's first column. strFCNO is not read.
		/// </summary>
		public void wsTradeData(string strTradeNo,string strFCNO,string strStatus,string strTranType)
		{
			string strPMsql="";
			string strDetailSql="";
			string strCompSql="";
			string strPermitName="";
			
			
			bool bExs=false;
			string strActMod="";
			System.Data.DataSet dsTemp = new System.Data.DataSet();
			System.IO.StringWriter strTr;
			strTr = new System.IO.StringWriter();
			HtmlTextWriter tr=new HtmlTextWriter(strTr);
			

			System.Data.SqlClient.SqlDataReader Treader;
			
			// Single quotes are doubled because the trade number is placed straight into the SQL
			// text below.
			strTradeNo=("" + strTradeNo).Replace("'", "''");
			switch(strTranType)
			{
				case "S":
					// The same id fills both PermitNo and PermitName. The company comes from a
					// left join on company name, so the header row is still returned when no
					// company matches.
					strPMsql=" select " + 
						"  id PermitNo,id PermitName,comp_id CompanyID,cname CompanyName,chkdate ValidDateStart,"+
						"  pasdate MoveDate,newdate AppDate,chkdate PermitDate,'' LoadingDate,'' BuyerNation,'' DecNation ,'' StartPort , "+
						"  '' PermitQty,'' WasteDocType,chkdate ChanDate " +
						"  ,* " +
						"  from uncontrol_toxic A left join t_company_new B on A.cname=B.comp_name  "+
						" where A.id='" + strTradeNo + "'" ;
										
					strDetailSql=" select " +
						"  '1' PermitItem,ccc_no CCCCode,'' MakeNation,nu_cname GoodsName,'' GoodsType,'' GoodsSpec,'' GoodsWeight, "+
						"  '' GoodsQty,'' GoodsQtyUnit " +
						"  from uncontrol_toxic A left join t_company_new B on A.cname=B.comp_name  "+
						"  where a.id='" + strTradeNo + "'" ;
				
					
					//公司基本資料
					strCompSql="Select '' [CompanyID],'' [CompanyName],'' [EMail],'' [GoodsQty],'' [GoodsQtyUnit],'' [StartDate],'' [FinishDate] ";
					strPermitName="不列管證明";
					break;
					//聯單
				case "X":
					// PermitNo joins listieno1 to listieno3. TradeType is 'E' when the 6th
					// character of listieno1 is '1', otherwise 'I'. Rows whose moditem contains
					// 取消運送 are excluded, and top 1 with order by validdate desc keeps the latest
					// one.
					strPMsql=" select top 1 " +
						" listieno1+listieno2+listieno3 PermitNo,GSPer_no PermitName,gocip CompanyID,goname CompanyName,goemail EMail, " + 
						"   case when substring(listieno1,6,1)='1' then 'E' else 'I' end TradeType," + 
						"   case when isnull(b.validdate,'')='' then '' else convert(char(10),b.validdate,120) end   " +
						"   ValidDateStart," +
						"   case when isnull(b.movedate,'')='' then '' else convert(char(10),b.movedate,120) end " +
						"   ValidDate" + 
						"  ,convert(char(10),appdate,120) ApplyDate,convert(char(10),handledate,120) PermitDate,'' LoadingDate,'' BuyerNation, "+
						"  '' DecNation,'' StartPort,'' PermitQty," +
						"  '' WasteDocType,convert(varchar(19),getdate(),120) ChanDate" +
						"    from list6app_1 A left join list6app_2 B on A.listno1+A.listno2+A.listno3+A.listno4+A.listno5=B.listno1+B.listno2+B.listno3+B.listno4+B.listno5  " +
						"  left join list6app_2 c on convert(varchar(36),c.onumber)=convert(varchar(36),b.autonumber)   " +
						"   where (A.listIEno1+A.listIEno2+A.listIEno3)='" + strTradeNo + "' " 
						+ "   and b.moditem not like '%取消運送%' " +
						" order by validdate desc" 	;		//List6app_2

					// Unions rows from both joined list6app_2 levels and converts weights by unit:
					// 公噸 times 1000, 公克 divided by 1000, other units unchanged. For example 2.5 公噸
					// plus 300 公克 of the same goods gives 2500 + 0.3, and Str(...,20,1) with LTrim
					// returns "2500.3". Dots and dashes are removed from the CCC code, so
					// "2903.12-00" becomes "29031200".
					strDetailSql=" select top 1 PermitItem, " + 
						" replace(replace(ccccode,'.',''),'-','') CCCCode,MakeNation,GoodsName,GoodsType,GoodsSpec,LTrim(Str(sum(GoodsWeight),20,1)) GoodsWeight,GoodsQty,GoodsQtyUnit " +
						" from(" +
						" select '1' PermitItem,ccc_code CCCCode,'' MakeNation,goodsname GoodsName,'' GoodsType,'' GoodsSpec,  " +
						"  case when c.wtunit='公噸' then c.movewt*1000 when c.wtunit='公克' then c.movewt/1000 else c.movewt end GoodsWeight  " +
						"  ,'' GoodsQty,'' GoodsQtyUnit  " +
						"  from list6app_1 A left join list6app_2 B on A.listno1+A.listno2+A.listno3+A.listno4+A.listno5=B.listno1+B.listno2+B.listno3+B.listno4+B.listno5  " +
						"  left join list6app_2 c on convert(varchar(36),c.onumber)=convert(varchar(36),b.autonumber)  " +
						"  where (A.listIEno1+A.listIEno2+A.listIEno3)='" + strTradeNo + "' " +
						"  and c.moditem not like '%取消運送%' and c.moditem not like '%副聯變更%' " +
						" union all " +
						" select '1' PermitItem,ccc_code CCCCode,'' MakeNation,goodsname GoodsName,'' GoodsType,'' GoodsSpec,  " +
						"  case when wtunit='公噸' then movewt*1000 when wtunit='公克' then movewt/1000 else movewt end GoodsWeight  " +
						"  ,'' GoodsQty,'' GoodsQtyUnit " +
						" from list6app_1 A left join list6app_2 B on A.listno1+A.listno2+A.listno3+A.listno4+A.listno5=B.listno1+B.listno2+B.listno3+B.listno4+B.listno5  " +
						" where (A.listIEno1+A.listIEno2+A.listIEno3)='" + strTradeNo   + "' " +
						" and moditem not like '%副聯變更%' " +
						" and moditem not like '%取消運送%' " +
						" ) a " +
						" group by PermitItem,CCCCode,MakeNation,GoodsName,GoodsType,GoodsSpec,GoodsQty,GoodsQtyUnit " ;			
					//公司基本資料
					strCompSql="Select '' [CompanyID],'' [CompanyName],'' [EMail],'' [GoodsQty],'' [GoodsQtyUnit],'' [StartDate],'' [FinishDate] ";
					strPermitName="運送聯單";
				
				
					break;
				}
			//建立dataset
			dsTemp=createPermitData(strPMsql,strDetailSql,strCompSql);
		
			// The XML is built before the status is resolved and holds all three tables under
			// their section names.
			dsTemp.WriteXml(tr);
			try
			{
				// A status other than these three leaves strActMod empty, and the empty string is
				// still sent.
				switch(strStatus)
				{
					case "新增":
						strActMod="A";
						break;
					case "修改":
						// For a modification the detail query runs again: a positive summed weight
						// in the first row means update (U), and a weight of zero or less, or no
						// row at all, means delete (D).
						Treader=getDataReader(strDetailSql);
						if(Treader.Read())
						{
							if(float.Parse(Public.IsNum(Treader["GoodsWeight"].ToString(),"0"))>0)
								strActMod="U";
							else
								strActMod="D";
						}
						else
							strActMod="D";
						Treader.Close();
						conn.Close();
						break;
					case "刪除":
						strActMod="D";
						break;
						
				}
				// The certificate policy is set on ServicePointManager, which affects every HTTPS
				// call in the process, not only this one.
				System.Net.ServicePointManager.CertificatePolicy=new I150_EPS.MyPolicy();
				I150_EPSService.EPS0020 eps=new ToxicWeb.I150_EPSService.EPS0020();
				// The SOAP client timeout is in milliseconds, so the call gives up after 20
				// seconds.
				eps.Timeout=20000;
				bExs=eps.CertificateWebService(dsTemp.Tables[0].Rows[0][0].ToString(),strTr.ToString(),strActMod);
				// Stores the outcome in the session for other pages to read.
				Session["EPSTF"]=bExs;
				if(bExs)					
					ClientAction_log("2","授權同意文件交換-" + strPermitName +"(" +strStatus+"):" + dsTemp.Tables[0].Rows[0][0].ToString(),"成功");
				else
				{
					ClientAction_log("2","授權同意文件交換-" + strPermitName +"(" +strStatus+"):" + dsTemp.Tables[0].Rows[0][0].ToString(),"失敗");
					TradeFail_log(dsTemp.Tables[0].Rows[0][1].ToString(),dsTemp.Tables[0].Rows[0][0].ToString(),strActMod);
				}
			}
			catch(HttpException HtpExcep)
			{
				// Only HttpException is caught here. Any other exception from the service call or
				// the status lookup goes up to the caller without a log row.
				if(HtpExcep!=null)
				{
					ClientAction_log("2","授權同意文件交換-" + strPermitName +"(" +strStatus+"):系統異常","失敗");
					TradeFail_log(dsTemp.Tables[0].Rows[0][1].ToString(),dsTemp.Tables[0].Rows[0][0].ToString(),strActMod);
				}
			}
			finally{}
			dsTemp.Dispose();
		}
	}
}
