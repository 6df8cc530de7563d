/*
 * Static helpers shared by the site's pages, built around SQL Server queries on connection strings
 * read from AppSettings. IdChk and IdChk1 check credentials and, on success, copy the account's
 * columns into the per-thread fields CNo, CName, PName, Power and Flag, so those fields hold data
 * only after one of these methods has returned "Y" on the same thread. The lookup methods that
 * return a SqlDataReader open their own connection and, for most of them, bind it to the reader
 * through CommandBehavior.CloseConnection, so the caller must close the reader to release the
 * connection. The remaining methods validate strings, numbers and dates, build period codes and
 * labels, and export report data as a DataSet or an XML file.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
namespace ToxicWeb
{
	/// <summary>
	/// Public 的摘要描述。
	/// </summary>
	public class Public : System.Web.UI.Page
	{
		/// <summary>
		/// Attached to Load in InitializeComponent; the page does nothing when it loads.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form 設計工具產生的程式碼
		/// <summary>
		/// Calls InitializeComponent before base.OnInit, so Page_Load is already attached to Load
		/// when the base class runs its init steps.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// 提醒: 這個呼叫是 ASP.NET Web Form 設計工具所必須的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		/// 修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Each thread has its own copy of these fields. The initializer runs only on the thread
		/// that first touches the class, so on any other thread they stay null until IdChk or
		/// IdChk1 assigns them.
		/// </summary>
		[ThreadStatic] public static string CNo="";
		[ThreadStatic] public static string CName="";
		[ThreadStatic] public static string PName="";
		[ThreadStatic] public static string Power="";
		[ThreadStatic] public static string Flag="";

		/// <summary>
		/// Turns a null argument into an empty string, so each parameter built through it carries a
		/// string value and never null.
		/// </summary>
		private static string SqlValue(string strValue)
		{
			return strValue==null ? "" : strValue;
		}

		/// <summary>
		/// Returns "Y" on success, "N" when no row matches and "P" when the matching row holds an
		/// empty password. An empty Place_NO means a master login: the user number is used as the
		/// place number and only power "M" rows match. Otherwise only power "P" rows match. Status
		/// is not read.
		/// </summary>
		public static string IdChk(string USER_NO, string USER_PWD,string Place_NO,string Status)
	   {
		   string StrIdChk="";
		   string Kind="P";
		   System.Data.SqlClient.SqlConnection MyDbConn=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
		    MyDbConn.Open();
			string MyCommand="";
			
			// Place_NO is replaced here before the parameter is bound, so a master login compares
			// place_no against the user number.
			if(Place_NO.ToString()=="")
				{Place_NO=USER_NO;Kind="M";}
		  MyCommand="Select * from Company_PWD Where isNULL(Del,'')<>'Y' And C_No=@CNo and pwd=@Pwd  "
			  +"and place_no=@PlaceNo and pwd is not null and power='" + Kind
			  +"'" ;				   
	   
		System.Data.SqlClient.SqlCommand MyCmd=new System.Data.SqlClient.SqlCommand(MyCommand,MyDbConn); 
			MyCmd.Parameters.Add("@CNo",USER_NO.ToString());
			MyCmd.Parameters.Add("@Pwd",USER_PWD.ToString());
			// Only the first 8 characters of the place number are compared. A Place_NO shorter
			// than 8 characters makes Substring throw ArgumentOutOfRangeException before the query
			// runs.
			MyCmd.Parameters.Add("@PlaceNo",Place_NO.ToString().Substring(0,8));
	   
			System.Data.SqlClient.SqlDataReader ss=MyCmd.ExecuteReader();

			// Only the first matching row is read, even if several rows match.
			if(ss.Read())
			{
			   // The query requires pwd to equal @Pwd, so this branch is reached only when
			   // USER_PWD is also empty. For example, an empty password against a stored empty pwd
			   // gives "P", and the shared fields are left as they were.
			   if(ss["pwd"].ToString()=="")//若密碼為空值
					StrIdChk="P"; //若密碼遺失
				else{
					CNo=ss["C_No"].ToString();
					CName=ss["Ccomp_name"].ToString();
					PName=ss["pcomp_name"].ToString();
					Power=ss["Power"].ToString();
					Flag=ss["Flag"].ToString();
					StrIdChk="Y"; //登入成功
				}
			}else{
				StrIdChk="N"; //無此帳號密碼
		}
			ss.Close();	
			MyDbConn.Close();
			return StrIdChk;
	   }
		

		/// <summary>
		/// Matches a company by name, ID and boss ID among t_company_new rows whose c_no begins
		/// with "0Z". Returns "Y", "N" or "R". On "Y" it reuses the shared fields: PName receives
		/// Comp_ID and Power receives Boss_id, while Flag is left untouched.
		/// </summary>
		public static string IdChk1(string User_Name, string Comp_ID,string Boss_ID)
		{
			string StrIdChk="";
			System.Data.SqlClient.SqlConnection MyDbConn=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			MyDbConn.Open();
			// StrIdChk holds the SQL text here, not a result code.
			StrIdChk=" Select * from t_company_new   Where Left(c_no,2)='0Z' And "
		+"Comp_name=@CompName"
		+" and Comp_ID=@CompID    "
		+ " and Boss_ID=@BossID ";
		      
			System.Data.SqlClient.SqlCommand MyCmd=new System.Data.SqlClient.SqlCommand(StrIdChk,MyDbConn); 
			MyCmd.Parameters.Add("@CompName",User_Name.ToString());
			MyCmd.Parameters.Add("@CompID",Comp_ID.ToString());
			MyCmd.Parameters.Add("@BossID",Boss_ID.ToString());
			// CloseConnection makes each ss.Close() on the return paths below also close MyDbConn.
			System.Data.SqlClient.SqlDataReader ss=MyCmd.ExecuteReader(CommandBehavior.CloseConnection); 
			if(ss.Read())
			{
				
			// Compares the first two characters of C_No in C# with an ordinal string comparison,
			// after the query has already filtered on the same prefix.
			if(ss["C_No"].ToString().Substring(0,2)!="0Z")//若字首號碼不屬清潔公司
              {ss.Close(); return "R";} 
			else{
				 CNo=ss["C_No"].ToString();
				CName=ss["comp_name"].ToString();
				PName=ss["Comp_ID"].ToString();
				Power=ss["Boss_id"].ToString();
				ss.Close();
				return "Y"; 
			}
			}else{
				ss.Close();
				   return "N"; //無此帳號密碼
			}
		
		}

		/// <summary>
		/// Writes one audit row into motion_apply. strField names the column that receives the
		/// server's getdate() timestamp. For example, strField "SomeTimeColumn" gives the column
		/// list (User_Id,User_Name,ip_address,SomeTimeColumn,motion).
		/// </summary>
		public static void InsLog(string strCNO,string strCName,string strIP,string strField, string strMsg)
		{
			string StrLog="";
			StrLog=" Insert Into motion_apply (User_Id,User_Name,ip_address,"
				+strField +",motion)"
				+" Values(@UserId,@UserName,@IpAddress,getdate(),@Motion"
				+")";
				System.Data.SqlClient.SqlCommand MyCmd=new System.Data.SqlClient.SqlCommand();
				System.Data.SqlClient.SqlConnection MyDbConn=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
				MyCmd.Connection=MyDbConn;
				// The connection is opened outside the try, so a failure to connect reaches the
				// caller. Only errors from the insert itself are swallowed.
				MyCmd.Connection.Open();
				MyCmd.CommandText=StrLog;
				MyCmd.Parameters.Add("@UserId",SqlValue(strCNO));
				MyCmd.Parameters.Add("@UserName",SqlValue(strCName));
				MyCmd.Parameters.Add("@IpAddress",SqlValue(strIP));
				MyCmd.Parameters.Add("@Motion",SqlValue(strMsg));
				try{
					MyCmd.ExecuteNonQuery();
				}catch{}
				finally
				{
					// The finally closes the connection whether the insert succeeded or its
					// exception was discarded.
					MyDbConn.Close();
				}					
		}
		
		public static System.Data.SqlClient.SqlDataReader DropDownListData(string CNO,string PNO,string Status)
		{
			string StrDDR="";
			string StrDDR1="";
			System.Data.SqlClient.SqlCommand MyCmd=new System.Data.SqlClient.SqlCommand();
			MyCmd.Parameters.Add("@PNO",SqlValue(PNO));
			if(Status=="1")
			{
                // An empty PNO adds no place filter, so every place under the company is listed.
                if (PNO != "") StrDDR1 = " And Place_no=@PNO";
                // Each branch of the union uses place_no when it is non-empty and falls back to
                // c_no otherwise, so company-level permits appear under the company number. A row
                // counts when it is not deleted or was deleted within the last three months.
                // permit2_doc also treats del '4' as current, and permit3_doc is filtered on
                // permit3_toxic.del instead.
                StrDDR = " select distinct * from (  select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end place_no ,b.comp_name from permit_doc a "
                    + " left join (select place_no,comp_name from op_place union select c_no,comp_name from op_company ) b "
                    + "  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where a.del is NULL or a.del ='' or ( del_date> dateadd(mm,-3,getdate())) "
                    + " union "
                    + "   select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.comp_name from permit1_doc  a "
                    + " left join (select place_no,comp_name from op_place union select c_no,comp_name from op_company ) b "
                    + "   on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where a.del is NULL or a.del ='' or ( del_date> dateadd(mm,-3,getdate())) "
                    + " union "
                    + "   select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.comp_name from permit2_doc a "
                    + " left join (select place_no,comp_name from op_place union select c_no,comp_name from op_company ) b "
                    + "  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where a.del is NULL or del='4' or ( del_date> dateadd(mm,-3,getdate())) "
                    + " union "
                    + "   select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.comp_name from permit3_doc a "
                    + " left join permit3_toxic c on a.per_no=c.per_no "
                    + "  left join (select place_no,comp_name from op_place union select c_no,comp_name from op_company ) b "
                    + "  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where isNull(c.del,'')<>'Y' "
                    + " ) QueryData "
                    + " where c_no=@CNO " + StrDDR1 + "Order by c_no,place_no";
                MyCmd.Parameters.Add("@CNO",SqlValue(CNO));
			}else if(Status=="11"){
                if (PNO != "") StrDDR1 = " And Place_no=@PNO";
                // The 90-day cutoff is computed on the web server, not in SQL as in Status "1".
                DateTime TodayDate = DateTime.Now.AddDays(-90);
                // Zero-padded year-month-day text has the same layout as
                // convert(varchar(10),…,120), so the string comparison '>' in the query orders
                // these values the same way the dates order.
                string Bdate = TodayDate.Year.ToString() + "-" + TodayDate.Month.ToString("00") + "-" + TodayDate.Day.ToString("00");

                // Compared with Status "1", this branch adds store rows from permit_store. It also
                // excludes from the name lookup any op_company row whose c_no already appears in
                // op_place, so each place number takes only one name from the union.
                StrDDR = " select distinct * from (  select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end place_no ,b.comp_name from permit_doc a "
                    + " left join (select place_no,comp_name from op_place union select c_no,comp_name from op_company where c_no not in (select Place_no from op_place) ) b "
                    + "  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where (a.del is NULL or a.del ='') or (isnull(a.Del,'')<>''  and convert(varchar(10),a.del_date,120)>'" + Bdate + "' ) "
                    + " union "
                    + " Select a.c_no,B.store_no,B.store_name from permit_doc A "
                    + "   Left JOin permit_store B on A.per_no=B.per_no "
                    + "   where a.del is NULL or a.del ='' and isnull(B.store_no,'')<>'' "
                    + " union "
                    + "   select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.comp_name from permit1_doc  a "
                    + " left join (select place_no,comp_name from op_place union select c_no,comp_name from op_company where c_no not in (select Place_no from op_place) ) b "
                    + "   on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where (a.del is NULL or a.del ='') or (isnull(a.Del,'')<>''  and convert(varchar(10),a.del_date,120)>'" + Bdate + "' ) "
                    + " union "
                    + "   select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.comp_name from permit2_doc a "
                    + " left join (select place_no,comp_name from op_place union select c_no,comp_name from op_company where c_no not in (select Place_no from op_place) ) b "
                    + "  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where (a.del is NULL or del='4') or (isnull(a.Del,'4')<>'4'  and convert(varchar(10),a.del_date,120)>'" + Bdate + "' ) "
                    + "  union "
                    + " select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.comp_name from permit3_doc a  "
                    + "  left Join permit3_toxic c on a.per_no=c.per_no "
                    + " left join (select place_no,comp_name from op_place union select c_no,comp_name from op_company where c_no not in (select Place_no from op_place) ) b "
                    + "   on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where (c.del is NULL or c.del='' ) or (isnull(a.Del,'')<>'' and isnull(a.Del,'')<>'N' and convert(varchar(10),c.Del_time,120)>'" + Bdate + "' ) "
                    + " ) QueryData "
                    + " where c_no=@CNO " + StrDDR1 + "Order by c_no,place_no";     
                MyCmd.Parameters.Add("@CNO",SqlValue(CNO));
            }else if(Status=="41"){
                string Kind = "P";
                // When the place equals the company or is empty, master ("M") accounts are listed.
                // Otherwise CNO is overwritten with PNO, so the @CNO bound below carries the place
                // number.
                if (PNO == CNO || PNO=="") Kind = "M"; else CNO = PNO;

                StrDDR = " Select a.*,b.pkid,b.email,b.cid,b.pwd from Company_PWD b Left Join "
                    + "( select distinct * from (  select c_no place_no,comp_name,add3,isnull(boss,'') boss,isnull(boss_id,'') boss_id,isnull(contact_name,'') contact_name, "
                    + " Case When isnull(contact_tel1,'')<>'' and isnull(contact_tel2,'')<>'' and isnull(contact_tel3,'')<>'' and  isnull(contact_tel4,'')<>''  "
                    + "  then   '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3+'#'+contact_tel4  "
                    + " When  isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>'' and isnull(contact_tel3,'')<>'' then  '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3  Else '' End contact_tel,isnull(contact_fax,'') contact_fax "
                    + "  from op_company "
                    + " union "
                    + "   select place_no,comp_name,add3,isnull(boss,'') boss,isnull(boss_id,'') boss_id,isnull(contact_name,'') contact_name, "
                    + " Case When isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>'' and isnull(contact_tel3,'')<>'' and  isnull(contact_tel4,'')<>''  then   "
                    + " '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3+'#'+contact_tel4 "
                    + "  When  isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>'' and isnull(contact_tel3,'')<>'' then   '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3  Else '' End contact_tel, "
                    + "   isnull(contact_fax,'') contact_fax from op_place where place_no not in (select c_no from op_company) "
                    + " union "
                    + "   select c_no,comp_name,add3,isnull(boss,'') boss,isnull(boss_id,'') boss_id,isnull(contact_name,'') contact_name,"
                    + "		contact_te contact_tel,isnull(contact_fa,'') contact_fax from t_company_new where c_no not in "
                    + "		( select c_no from op_company union select place_no from op_Place ) ) QueryData "
                    + " ) a "
                    + "   On a.place_no=b.place_no Where b.c_no =@CNO And b.power='" + Kind + "' ";
                if (PNO != "") StrDDR = StrDDR + " And b.place_no =@PNO ";
                // Bound after the reassignment at the top of this branch, so the parameter gets
                // the replaced value.
                MyCmd.Parameters.Add("@CNO",SqlValue(CNO));

            } else{//登入前
				// By default a place's "P" account is matched by place number. Status "21" matches
				// any account by company number and takes priority over the PNO tests. When PNO
				// equals CNO or is empty, only the company's "M" account is matched.
				string KindStr="  On a.place_no=b.place_no Where b.place_no =@CNO And b.power='P' ";				
				if(Status=="21")
					KindStr="  On a.place_no=b.c_no Where b.c_no =@CNO ";
				else if(PNO==CNO || PNO=="")
					KindStr="  On a.place_no=b.c_no Where b.c_no =@CNO And b.power='M' ";
				else
					CNO=PNO;
				// Bound after CNO may have been replaced by PNO above. Moving this line earlier
				// would bind the company number instead of the place number.
				MyCmd.Parameters.Add("@CNO",SqlValue(CNO));
				// top 1 returns at most one row. The union lists each company and each op_place
				// row whose place_no is not also a company c_no, with phone parts joined as
				// (area)number-ext.
				StrDDR=" Select top 1 a.*,b.* from (select distinct * from (  select c_no place_no,comp_name,add3,isnull(boss,'') boss,isnull(boss_id,'') boss_id,isnull(contact_name,'') contact_name, "
				+ " Case When isnull(contact_tel1,'')<>'' and isnull(contact_tel2,'')<>'' and isnull(contact_tel3,'')<>'' and  isnull(contact_tel4,'')<>''  "
				+ "  then   '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3+'#'+contact_tel4  "
				+ " When  isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>'' and isnull(contact_tel3,'')<>'' then  '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3  Else '' End contact_tel,isnull(contact_fax,'') contact_fax "
				+ "  from op_company "
				+ " union "
				+ "   select place_no,comp_name,add3,isnull(boss,'') boss,isnull(boss_id,'') boss_id,isnull(contact_name,'') contact_name, "
				+ " Case When isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>'' and isnull(contact_tel3,'')<>'' and  isnull(contact_tel4,'')<>''  then   "
				+ " '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3+'#'+contact_tel4 "
				+ "  When  isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>'' and isnull(contact_tel3,'')<>'' then   '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3  Else '' End contact_tel, "
				+ "   isnull(contact_fax,'') contact_fax from op_place where place_no not in (select c_no from op_company) ) QueryData "
				+ " ) a "
				+ "  Left Join Company_PWD b "+KindStr;
			}

			SqlConnection MyDbConn=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			MyCmd.Connection=MyDbConn;
			MyCmd.Connection.Open();
			MyCmd.CommandText=StrDDR;
			System.Data.SqlClient.SqlDataReader ds;
			// The reader keeps the connection open after MyCmd is disposed; closing the reader is
			// what closes the connection.
			ds=MyCmd.ExecuteReader(CommandBehavior.CloseConnection);
			MyCmd.Dispose();
			return ds;
		}

		/// <summary>
		/// Kind selects the query on C_toxic: "A" returns all rows; "4" returns class-4 rows,
		/// optionally one toxic_no; "41" and "01" return a combined "number - name" column; "A1"
		/// returns distinct three-character prefixes from non-class-4, undeleted rows. An
		/// unrecognised Kind leaves only the ORDER BY clause as the command text, which the server
		/// rejects.
		/// </summary>
		public static System.Data.SqlClient.SqlDataReader DLToxicData(string Kind,string strN)
		{
			string StrDLTD="";
			System.Data.SqlClient.SqlCommand MyCmd=new System.Data.SqlClient.SqlCommand();		
			switch(Kind){
				case "A":
					StrDLTD=" Select * From C_toxic ";
					break;
				case "4":
					StrDLTD=" Select * From C_toxic Where class like '%4%' ";
					if(strN!="")
					{
						StrDLTD=StrDLTD+" And toxic_no=@ToxicNo ";
						MyCmd.Parameters.Add("@ToxicNo",SqlValue(strN));
					}
					break;
				case "41":
					// The combined value is aliased as toxic_no, so the ORDER BY added below sorts
					// by the display text.
					StrDLTD=" Select (toxic_no+' - '+cname_u) toxic_no From C_toxic Where class like '%4%' ";
					break;
				case "01":
					// strN is inserted verbatim as the contents of the IN list, so it must already
					// be a comma-separated list written in SQL syntax.
					StrDLTD=" Select (toxic_no+' - '+cname_u) toxic_no From C_toxic Where toxic_no in ("+strN+") ";
					break;
				case "A1":
					StrDLTD=" Select DISTINCT LEFT(TOXIC_NO,3) as Toxic_no FROM C_TOXIC Where Class not like '%4%' And isnull(Del,'')<>'Y' ";
					break;
			}
			// Appended to every branch, so no branch may end with its own ORDER BY.
			StrDLTD=StrDLTD+" Order by Toxic_no";
			SqlConnection MyDbConn=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			MyDbConn.Open();
			MyCmd.Connection=MyDbConn;
			MyCmd.CommandText=StrDLTD;
			System.Data.SqlClient.SqlDataReader ds=MyCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return ds;
		}

		/// <summary>
		/// Runs two queries on one connection. The first finds which permit table holds the number:
		/// Kind "1" for permit_doc, "2" for either number column of permit1_doc, "3" for
		/// permit2_doc. The second returns that permit's toxic rows, with up to three content names
		/// resolved from c_toxic.
		/// </summary>
		public static System.Data.SqlClient.SqlDataReader DLPermitData(string strN)
		{
			string StrDLTD="";
			string PKind="";
			System.Data.SqlClient.SqlCommand MyCmd=new System.Data.SqlClient.SqlCommand();
			StrDLTD=" Select * from (Select per_no,'1' Kind from Permit_doc "
				+ " Union All "
				+ " Select per_no1,'2' Kind from permit1_doc "
				+ " Union All "
				+ " Select per_no2,'2' Kind from permit1_doc "
				+ " Union All " 
				+ " Select per_no,'3' Kind from permit2_doc ) Q where per_no=@PerNo";
			MyCmd.Parameters.Add("@PerNo",SqlValue(strN));
			SqlConnection MyDbConn=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			MyCmd.Connection=MyDbConn;
			MyCmd.Connection.Open();
			MyCmd.CommandText=StrDLTD;
			// Opened without CloseConnection, so closing this reader leaves the connection open
			// for the second query on the same command.
			SqlDataReader ss=MyCmd.ExecuteReader();
			// Only the first match sets PKind. When nothing matches, PKind stays empty and the
			// switch below falls to the permit_doc default.
			if(ss.Read())
				PKind=ss["Kind"].ToString();
			// The first reader must be closed before the same connection can run the second query.
			ss.Close();
			MyCmd.Dispose();

			StrDLTD=" Select * from ( Select a.toxic_qty,b.*,c.cname_u toxicName1,d.cname_u toxicName2,e.cname_u toxicName3 From ";
			switch(PKind){
				case "1":                                                  
				default:
					StrDLTD=StrDLTD+ " permit_doc a left join permit_toxic b on a.per_no =b.per_no "
						+ " Left Join c_toxic c on b.content_no1=c.toxic_no "
						+" Left Join c_toxic d on b.content_no2=d.toxic_no "
						+" Left Join c_toxic e on b.content_no3=e.toxic_no ";
					break;
				case "2":
					StrDLTD=StrDLTD+ " permit1_doc a left join permit1_toxic b on a.per_no1 =b.per_no1 and a.per_no2=b.per_no2 "
						+ " Left Join c_toxic c on b.content_no1=c.toxic_no "
						+" Left Join c_toxic d on b.content_no2=d.toxic_no "
						+" Left Join c_toxic e on b.content_no3=e.toxic_no ";
					break;
				case "3":
					StrDLTD=StrDLTD+ " permit2_doc a left join permit2_toxic b on a.per_no =b.per_no "
						+ " Left Join c_toxic c on b.content_no1=c.toxic_no "
						+" Left Join c_toxic d on b.content_no2=d.toxic_no "
						+" Left Join c_toxic e on b.content_no3=e.toxic_no ";
					break;
			}
			StrDLTD=StrDLTD+" Where a.per_no=@PerNo) Q ";
			MyCmd.CommandText=StrDLTD;
			// This reader owns the connection through CloseConnection; the caller closes it.
			SqlDataReader ds=MyCmd.ExecuteReader(CommandBehavior.CloseConnection);		
			return ds;		
		}
		/// <summary>
		/// kind "1" lists the distinct companies (FCno) linked to company CNO; kind "2" lists the
		/// UDCompany_Permit rows for one FCNO under CNO. Power "P" further limits the rows to place
		/// PNO. PKind equal to 第四類 keeps perKind '4' rows; any other value, including empty, keeps
		/// the others.
		/// </summary>
		public static System.Data.SqlClient.SqlDataReader DLUpCompany(string kind,string FCNO, string Power,string CNO,string PNO,string PKind)
		{
		
			string StrDLTD="";
			switch(kind){
				case "1":
					StrDLTD=" Select distinct a.FCno,a.FCName,a.Addr From UDCompany a Left Join UDCompany_Permit b on "
						+ " a.cno=b.cno and a.placeno=b.placeno and a.fcno=b.fcno Where a.CNo=@CNO ";
					break;
				case "2":
					StrDLTD=" Select * From UDCompany_Permit a Where a.FCNo=@FCNO and a.CNo=@CNO ";
					break;
			}
			if(Power=="P")
				StrDLTD=StrDLTD+" And a.PlaceNo=@PNO";
		   if(PKind=="第四類") 	   
			StrDLTD=StrDLTD+" And perKind='4' ";
		   else
			StrDLTD=StrDLTD+" And perKind<>'4' ";

			SqlConnection MyDbConn=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			System.Data.SqlClient.SqlCommand MyCmd=new System.Data.SqlClient.SqlCommand();
			MyCmd.Parameters.Add("@CNO",SqlValue(CNO));
			MyCmd.Parameters.Add("@FCNO",SqlValue(FCNO));
			MyCmd.Parameters.Add("@PNO",SqlValue(PNO));
			MyCmd.Connection=MyDbConn;
			MyCmd.Connection.Open();
			MyCmd.CommandText=StrDLTD;
			System.Data.SqlClient.SqlDataReader ds=MyCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return ds;
		}
		/// <summary>
		/// Executes strSQL exactly as given on the tox_99 connection and returns a reader that
		/// closes that connection when it is closed.
		/// </summary>
		public static System.Data.SqlClient.SqlDataReader DataRd(string strSQL)
		{
			SqlConnection MyDbConn=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			System.Data.SqlClient.SqlCommand MyCmd=new System.Data.SqlClient.SqlCommand();
			MyCmd.Connection=MyDbConn;
			MyCmd.Connection.Open();
			MyCmd.CommandText=strSQL;
			System.Data.SqlClient.SqlDataReader ds=MyCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return ds;
		}

		/// <summary>
		/// Moves a date that falls on a Sunday or on 10 October forward one day, and a Saturday
		/// forward two. For example, a Saturday the 10th in a month other than October becomes
		/// Monday the 12th. Parsing uses the current culture, so the input format must match it.
		/// </summary>
		public static DateTime SelSeason(string strDate)
		{
			DateTime Ret;
			Ret=DateTime.Parse(strDate);
			if(DateTime.Parse(strDate).DayOfWeek==DayOfWeek.Sunday || (DateTime.Parse(strDate).Month.ToString()=="10" && DateTime.Parse(strDate).Day.ToString()=="10"))  
				Ret=DateTime.Parse(strDate).AddDays(1);
			else if(DateTime.Parse(strDate).DayOfWeek==DayOfWeek.Saturday) 
				Ret=DateTime.Parse(strDate).AddDays(2);
			return Ret;
		}
		/// <summary>
		/// Shifts today by Num*2 months, subtracts 1911 from the year, and maps the month to
		/// (month+1)/2-1: months 3–4 give 1, 5–6 give 2, … 11–12 give 5. January and February give
		/// 0, which becomes period 6 of the previous year. The year and period digits are padded to
		/// four characters; for example, a computed year of 99 with period 2 gives "0992".
		/// </summary>
		public static string getPeriod(int Num)
		{ 
			DateTime aDate=DateTime.Now.AddMonths(Num*2);
			int yearNum=int.Parse(aDate.Year.ToString())-1911;
			int monthNum=(int.Parse(aDate.Month.ToString())+1)/2-1;
			if(monthNum==0)
			{
				monthNum=6;
				yearNum=yearNum-1;
			}
			string strRet =yearNum.ToString() + monthNum.ToString();
			return strRet.PadLeft(4,'0');
		}
		/// <summary>
		/// Unions report-type rows for one company. A Rate_List item belongs to a type when its
		/// ReportTypeNN flag is 'Y' and its PartItem contains one of the company's cla_type_no
		/// codes in tseadb..B_base_cla. The result is joined to ReportType for names. Class "1"
		/// returns type, name and item; "2" and "4" return IndexID, type and name; any other value
		/// returns items only.
		/// </summary>
		public static DataSet getItem(string Com_ctr_no,string Class){
			string sql="";
			string strClass="";
			
			if (Class=="1")
				strClass=" A.ReportType,B.ReportName,A.Item  ";
			else if (Class=="2" || Class=="4")
				strClass=" B.IndexID,A.ReportType,B.ReportName ";
			else 
				strClass=" A.Item ";


			sql+=" Select  distinct "+strClass+"  From( ";
			sql+=" Select distinct '1' as 'ReportType',  Item ,annual_apply ";
			sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
			sql+=" Where   ReportType01='Y' AND  B.com_ctr_no=@ComCtrNo  AND ( list_no1 in('1','2') or  list_no2 in('1','2') )";
			sql+=" union ";

			sql+=" Select distinct '2' as 'ReportType', Item ,annual_apply ";
			sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
			sql+=" Where   ReportType02='Y' AND  B.com_ctr_no=@ComCtrNo AND ( list_no1 in('1','2') or  list_no2 in('1','2')  )";
			sql+=" union ";
			
			sql+=" Select distinct '3' as 'ReportType', Item ,annual_apply ";
			sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
			sql+=" Where   ReportType03='Y' AND  B.com_ctr_no=@ComCtrNo AND ( list_no1 in('1','2') or  list_no2 in('1','2')  )";
			// Class "4" omits type 14 here, and types 12, 13 and P below, and adds type 9 in their
			// place.
			if(Class!="4"){
				sql+=" union ";
				sql+=" Select distinct '14' as 'ReportType', Item ,annual_apply ";
				sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
				sql+=" Where   ReportType14='Y' AND  B.com_ctr_no=@ComCtrNo AND ( list_no1 in('1','2') or  list_no2 in('1','2')  )";
			}

			sql+=" union ";
			sql+=" Select distinct '4' as 'ReportType', Item ,annual_apply ";
			sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
			sql+=" Where   ReportType04='Y' AND  B.com_ctr_no=@ComCtrNo AND ( list_no1 in('1','2') or  list_no2 in('1','2')  )";
			
			sql+=" union ";
			sql+=" Select distinct '5' as 'ReportType',  Item ,annual_apply ";
			sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
			sql+=" Where   ReportType05='Y' AND  B.com_ctr_no=@ComCtrNo AND ( list_no1 in('1','2') or  list_no2 in('1','2')  )";
			
			
			sql+=" union ";
			sql+=" Select distinct '6' as 'ReportType', Item ,annual_apply ";
			sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
			sql+=" Where   ReportType06='Y' AND  B.com_ctr_no=@ComCtrNo AND ( list_no1 in('1','2') or  list_no2 in('1','2')  )";
			
			if(Class!="4"){
				sql+=" union ";
				sql+=" Select distinct '12' as 'ReportType', Item ,annual_apply ";
				sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
				sql+=" Where  B.com_ctr_no=@ComCtrNo AND  list_no3 in('1','2') and b.cla_type_no in('011','012','013','014','015','016')";
				sql+=" union ";
				sql+=" Select distinct '13' as 'ReportType', Item ,annual_apply ";
				sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
				sql+=" Where  B.com_ctr_no=@ComCtrNo AND  list_no3 in('1','2') and b.cla_type_no not in('011','012','013','014','015','016') ";
				sql+=" union ";
				// Type P carries empty item values and depends only on the company holding one of
				// the codes 061–063, not on matching PartItem.
				sql+=" Select distinct 'P' as 'ReportType', '' ,'' ";
				sql+=" From Rate_List A Join  tseadb..B_base_cla B on B.cla_type_no in ('061','062','063')  ";
				sql+=" Where  B.com_ctr_no=@ComCtrNo AND ( list_no1 in('1','2') or  list_no2 in('1','2')) ";
			}else{
				sql+=" union ";
				sql+=" Select distinct '9' as 'ReportType', Item ,annual_apply ";
				sql+=" From Rate_List A Join  tseadb..B_base_cla B on A.PartItem like '%'+B.cla_type_no+'%'  ";
				sql+=" Where  B.com_ctr_no=@ComCtrNo AND  list_no3 in('1','2') ";
			}
			sql+=" ) A Join ReportType B on A.ReportType=B.ReportType ";
			string ConnStr=ConfigurationSettings.AppSettings["BusinessConn"];
			SqlConnection myConn=new SqlConnection(ConnStr);
			System.Data.SqlClient.SqlDataAdapter myDataAdapter=new SqlDataAdapter(sql,myConn);
			myDataAdapter.SelectCommand.Parameters.Add("@ComCtrNo",SqlValue(Com_ctr_no));
			DataSet myTemp=new DataSet();
			// Fill opens and closes the connection itself, so no explicit Open or Close is needed.
			myDataAdapter.Fill(myTemp);
			return myTemp;
		}	

		/// <summary>
		/// Returns true when tseadb..v_YearCom has at least one row for the company; no column is
		/// read.
		/// </summary>
		public static bool chkYearCom(string Com_ctr_no)
		{
			string StrYearCom="";
			bool blnsrt;
			StrYearCom=" select * from tseadb..v_YearCom Where  Com_ctr_no=@ComCtrNo ";
			string Connstring=ConfigurationSettings.AppSettings["tseadbConn"];
			SqlConnection Connsql=new SqlConnection(Connstring);
			SqlCommand cmd=new SqlCommand(StrYearCom,Connsql);
			cmd.Parameters.Add("@ComCtrNo",SqlValue(Com_ctr_no));
			Connsql.Open();
			System.Data.SqlClient.SqlDataReader ss=cmd.ExecuteReader();
			if(ss.Read())
			{
				blnsrt=true;
			}else{
				blnsrt= false;
			}
			ss.Close();
			Connsql.Close();
			return blnsrt;
		}
		/// <summary>
		/// Both NeedPower and strAllow are upper-cased before matching. Any "N" in strAllow denies
		/// and "A" grants everything. Otherwise the right is granted when NeedPower+Step appears,
		/// when "F"+Step appears for I, D or U, or, for S, when any of F, I, D or U appears at that
		/// step. For example, ("s","2","u2") checks "S2", then finds "U2" and returns true.
		/// </summary>
		public static bool IsAllow(string NeedPower,string Step,string strAllow){

			NeedPower=NeedPower.ToUpper();
			strAllow=strAllow.ToUpper();
			if(strAllow==null || strAllow=="" || strAllow.IndexOf("N")!=-1) return false;
			if(strAllow.IndexOf("A")>=0 ) return true;
			if(strAllow.IndexOf(NeedPower+Step)>=0 ) return true;
			if (NeedPower=="I" || NeedPower=="D" || NeedPower=="U")
				if(strAllow.IndexOf("F"+Step)>=0 ) return true;
			if (NeedPower=="S")
				if(strAllow.IndexOf("F"+Step)>=0 || strAllow.IndexOf("I"+Step)>=0 || strAllow.IndexOf("D"+Step)>=0 || strAllow.IndexOf("U"+Step)>=0 ) return true;
			return false;
		}
		/// <summary>
		/// Needs at least four characters: three for the year and one for the period. "1123"
		/// becomes "112年3期", while a fourth digit of 7 marks the whole year, so "1127" becomes
		/// "112年全年".
		/// </summary>
		public static string getPeriod_CH(string Period){
				if(Period.Substring(3,1)!="7")
					Period=Period.Substring(0,3) + "年" + Period.Substring(3,1)  +"期";
				else
			        Period=Period.Substring(0,3) + "年全年";

				return Period;
		}
		/// <summary>
		/// Returns the ReportColumn rows whose period range contains Period, ordered by IndexID, as
		/// alternating English and Chinese names joined by '|'. For example, rows (a,甲) and (b,乙)
		/// give "A|甲|B|乙". On a SqlException the message is returned instead, and it is also
		/// upper-cased.
		/// </summary>
		public static string getTypeRow(int intType,string Period)
		{
			string StrStr="";
			string  myCommandText="";
			myCommandText=" Select *  From [ReportColumn] Where ReportType="+intType.ToString() 
				+" and @Period between StartPeriod and EndPeriod ";
			myCommandText=myCommandText+"Order By IndexID ";
			string ConnStr=ConfigurationSettings.AppSettings["BusinessConn"];
			SqlConnection myConn=new SqlConnection(ConnStr);
			SqlCommand Mycomm=new SqlCommand(myCommandText,myConn);
			Mycomm.Parameters.Add("@Period",SqlValue(Period));
			myConn.Open();
			
			System.Data.SqlClient.SqlDataReader ss=null;
			try
			{
				ss=Mycomm.ExecuteReader();
				while (ss.Read())
				{
					if(StrStr!="")   
						StrStr=StrStr+"|";
					StrStr=StrStr+ss["ColumnEn"].ToString() + "|" + ss["ColumnCh"].ToString();
				}
			}
			catch(SqlException  Err)
			{StrStr=Err.Message.ToString();}
			finally
			{
				ss.Close();
			}
			myConn.Close();;
			return StrStr.ToUpper();
		}
		/// <summary>
		/// Fills five tables in one DataSet, each named after its source table. Every query
		/// excludes periods ending in 7, so a whole-year period yields empty tables.
		/// </summary>
		public static DataSet OutputDataSet(string Com_ctr_no,string Period)
		{
			string StrStr="";
			string ConnStr=ConfigurationSettings.AppSettings["BusinessConn"];
			
			
			StrStr=" Select AutoID, Com_ctr_no, Period, ReportType, Supplier_no,Import_no,Container_product_no,SellCom_no,SellCom_name,Material_no,Rate,Empty,Empty_Plus,Volume,SellAmount,SellWeight,BusinessAmount,BusinessWeight,SelfProductAmount,OtherBusinessAmount,ImportAmount,ImportWeight,SellReduceAmount,SellReduceWeight,ExportAmount,ExportWeight,OtherProductAmount,OtherExportAmount,MustpayAmount,MustpayWeight,MustpayUSDollar,ImportUSDollar,ReduceUSDollar,MustpayMoney,[Note] ";
			StrStr=StrStr+" From Business ";
			StrStr=StrStr+" Where  Com_ctr_no=@ComCtrNo AND Period=@Period AND Right(Period,1)<>'7'  AND (ReportType='1' or ReportType='2' or ReportType='3' or ReportType='4' or ReportType='5' or ReportType='6') Order by ReportType ASC,AutoID ASC"; 
			SqlConnection myConn=new SqlConnection(ConnStr);
			System.Data.SqlClient.SqlDataAdapter myDataAdapter=new SqlDataAdapter(StrStr,myConn);
			myDataAdapter.SelectCommand.Parameters.Add("@ComCtrNo",SqlValue(Com_ctr_no));
			myDataAdapter.SelectCommand.Parameters.Add("@Period",SqlValue(Period));
			DataSet myTemp=new DataSet();
			myDataAdapter.Fill(myTemp,"Business");
			
			StrStr=" Select AutoID, ThisID, Com_ctr_no, Period, ReportType, ReportMain, Sell_com_no, Rmport_date, Rmport_no, Invoice_date, Invoice_no, Deduct_Amount, Deduct_Weight, ReduceUSDollar,[Note]";
			StrStr=StrStr+" From Business_B ";
			StrStr=StrStr+" Where  Com_ctr_no=@ComCtrNo AND Period=@Period AND Right(Period,1)<>'7' Order by ReportType ASC,AutoID ASC"; 
			// A new adapter is made for each table on the same connection; each Fill opens and
			// closes that connection on its own.
			myDataAdapter=new SqlDataAdapter(StrStr,myConn);
			myDataAdapter.SelectCommand.Parameters.Add("@ComCtrNo",SqlValue(Com_ctr_no));
			myDataAdapter.SelectCommand.Parameters.Add("@Period",SqlValue(Period));
			myDataAdapter.Fill(myTemp,"Business_B");
			
			StrStr=" Select AutoID, Com_ctr_no, Period, A1_01, A1_02, A3_01, A3_02, B2_01, B2_02, B2_03, SelfProductAmount, ImportAmount, OtherExportAmount, OtherProductAmount, OtherBusinessAmount, MustpayAmount ";
			StrStr=StrStr+" From Business04 ";
			StrStr=StrStr+" Where  Com_ctr_no=@ComCtrNo AND Period=@Period AND Right(Period,1)<>'7' Order by AutoID ASC"; 
			myDataAdapter=new SqlDataAdapter(StrStr,myConn);
			myDataAdapter.SelectCommand.Parameters.Add("@ComCtrNo",SqlValue(Com_ctr_no));
			myDataAdapter.SelectCommand.Parameters.Add("@Period",SqlValue(Period));
			myDataAdapter.Fill(myTemp,"Business04");

			StrStr=" Select AutoID, Com_ctr_no, Period, Fac_no, Fac_name, Amount, Class ";
			StrStr=StrStr+" From Business04_B ";
			StrStr=StrStr+" Where  Com_ctr_no=@ComCtrNo AND Period=@Period AND Right(Period,1)<>'7' Order by AutoID ASC"; 
			myDataAdapter=new SqlDataAdapter(StrStr,myConn);
			myDataAdapter.SelectCommand.Parameters.Add("@ComCtrNo",SqlValue(Com_ctr_no));
			myDataAdapter.SelectCommand.Parameters.Add("@Period",SqlValue(Period));
			myDataAdapter.Fill(myTemp,"Business04_B");

			
			StrStr=" Select AutoID, Com_ctr_no, Period, ReportType, OtherBusinessNo,OtherBusinessName,AnoOtherBusinessNo,AnoOtherBusinessName,Material_no,Empty,Empty_Plus,Volume,OtherProductAmount,OtherProductWeight,BuyWeight,BuyAmount,[Note]";
			StrStr=StrStr+" From Business09 ";
			StrStr=StrStr+" Where  Com_ctr_no=@ComCtrNo AND Period=@Period AND Right(Period,1)<>'7' AND (ReportType='9' or ReportType='10') Order by ReportType ASC,AutoID ASC"; 
			myDataAdapter=new SqlDataAdapter(StrStr,myConn);
			myDataAdapter.SelectCommand.Parameters.Add("@ComCtrNo",SqlValue(Com_ctr_no));
			myDataAdapter.SelectCommand.Parameters.Add("@Period",SqlValue(Period));
			myDataAdapter.Fill(myTemp,"Business09");

			return myTemp;
		}
		/// <summary>
		/// Returns an empty string on success and the exception message on any failure, including
		/// failures inside OutputDataSet. The XML is written without a schema.
		/// </summary>
		public static string OutputFile(string Com_ctr_no,string Period,string fileName)
		{
			string StrStr="";
			try{
				DataSet myTemp=OutputDataSet(Com_ctr_no,Period);
				myTemp.WriteXml(fileName,XmlWriteMode.IgnoreSchema);
			}
			catch(Exception Err)
			{
				StrStr=Err.Message.ToString();
			}
			return StrStr;
		}
		/// <summary>
		/// Returns "ERR" as soon as any element contains one of the listed characters, and ""
		/// otherwise, including for an empty array. Unlike the single-string overload, this list
		/// also rejects '@'.
		/// </summary>
		public static string CheckString(string[] strInstr)
		{
			char[] chkchar={'\'','\"','/','\\','<','>','=','?','!','&','@','?'};
			for(int i=0;i<=strInstr.GetLength(0)-1;i++)
				for(int j=0;j<=chkchar.GetLength(0)-1;j++)
					if(strInstr.GetValue(i).ToString().IndexOf(chkchar.GetValue(j).ToString())!=-1)
						return "ERR";
			return "";
		}
		public static string CheckString(string strInstr)
		{
			char[] chkchar={'\'','\"','/','\\','<','>','=','?','!','&','?'};
			for(int j=0;j<=chkchar.GetLength(0)-1;j++)
				if(strInstr.IndexOf(chkchar.GetValue(j).ToString())!=-1)
					return "ERR";
			return "";
		}
		/// <summary>
		/// Uses double.Parse under the current culture, so both the decimal and group separators
		/// follow that culture.
		/// </summary>
		public static bool IsNum(string strNum)
		{
			if(strNum=="")
				return false;
			else{
				try{
					double.Parse(strNum);		
				}catch{				
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Returns the input unchanged when it parses as a number, and errNum otherwise.
		/// </summary>
		public static string IsNum(string strNum, string errNum)
		{
			if(strNum=="")
				return errNum;
			else{
				try{
					double.Parse(strNum);		
				}catch{				
					return errNum;
				}
				return strNum;
			}
		}
		/// <summary>
		/// Rounds to floatNum decimals, where any value outside 0–6 becomes 2, and returns the
		/// result as text or errNum on failure. Convert.ToInt64 rounds halves to even, so
		/// ToInt64(n×10^floatNum)/10^floatNum gives "3.14159" → 314 → "3.14", and "0.125" at two
		/// places can give "0.12". An OverflowException from a huge value is caught and yields
		/// errNum.
		/// </summary>
		public static string IsNum(string strNum, string errNum,int floatNum)
		{
			if(strNum=="")
				return errNum;
			else{
				double myFloatNum=10;
				double retNum=0;
				long tmpInt=0;
				if(floatNum>6 || floatNum<0) floatNum=2;
				try{
					// The added 0.0000001 lifts exact halves off the tie, so "2.5" becomes 3
					// rather than the even 2.
					if (floatNum==0) 
						retNum=(Convert.ToInt64(double.Parse(strNum)+0.0000001)); 
					else
					{
						// The loop runs floatNum-1 times starting from 10, so myFloatNum ends as
						// 10^floatNum; for example, floatNum 3 gives 1000.
						for(int i=1;i<floatNum;i++) myFloatNum=myFloatNum*10;
						tmpInt=Convert.ToInt64(double.Parse(strNum) * myFloatNum);
                        strNum = tmpInt.ToString();
						retNum=double.Parse(strNum)/myFloatNum;
					}
					
				}catch{				
					return errNum;
				}
				return retNum.ToString();
			}
		}
		public static bool IsDate(string strDate)
		{
			if(strDate=="")
				return false;
			else{
				try{
					DateTime.Parse(strDate);		
				}catch{				
					return false;
				}
				return true;
			}
		}	
		public static string DateParse(string strDate)
		{			
			// An empty input yields today's date. An unparseable input throws from DateTime.Parse.
			if(strDate != "") strDate = DateTime.Parse(strDate).ToShortDateString();
			else strDate = DateTime.Now.ToShortDateString();
			return strDate;
		}			
		public static string DateParse(string strDate, bool BOOL)
		{			
			// With BOOL false, an empty input is returned as the empty string instead of today's
			// date.
			if(strDate != "") strDate = DateTime.Parse(strDate).ToShortDateString();
			else if(BOOL)  strDate = DateTime.Now.ToShortDateString();
			return strDate;
		}	
		public static int CheckTestID_Login(string Com_ctr_no)
		{
			string strTmp="22222222,11111111,TEST0001,"
				+ "TEST0002,TEST0003,TEST0004,TEST0005,"
				+ "TEST0006,TEST0007,TEST0008,TEST0009,TEST0010" ;
			// Returns the character position of the upper-cased number in the list, or -1 when it
			// is absent. Any substring matches, so "TEST" is found, and an empty string gives 0.
			int Pos=strTmp.IndexOf(Com_ctr_no.ToUpper());
			return Pos;
		}
		/// <summary>
		/// Returns {previous month, current month}, or {null, current month} once today is past the
		/// 10th of the month as shifted by SelSeason. Before the shifted 10 January both months are
		/// returned, so in January index 0 holds 12.
		/// </summary>
		public static string[] CheckMonth()
		{
			string[] strRet=new string[2];
			//判斷年底該傳幾月
			//DateTime.Now.Date >2005/1/10,大於該日傳當月
			//DateTime.Now.Date <2005/1/10,寫進兩個月
			if(DateTime.Now.Date < SelSeason(DateTime.Now.Year.ToString()+"/1/10"))
			{
				//不管如何都輸出兩個月，寫死沒關係了
				strRet[0]=(DateTime.Now.AddMonths(-1)).Month.ToString();
				// AddMonths(-1) above wraps across the year boundary, so the month pair stays
				// consistent in January.
				strRet[1]=DateTime.Now.Month.ToString();
				return strRet;
			}
			else if (DateTime.Now.Date > SelSeason(DateTime.Now.Month.ToString()+"/10")) 
			{
				// Index 0 is left null on this path, so callers must check it before use.
				strRet[1]=DateTime.Now.Month.ToString();
				return strRet; 
			}
			else if(DateTime.Now.Date <= SelSeason(DateTime.Now.Month.ToString()+"/10"))
			{
				//不管如何都輸出兩個月，寫死沒關係了
				strRet[0]=(DateTime.Now.AddMonths(-1)).Month.ToString();
				// Reached on or before this month's shifted 10th outside early January, so both
				// months are returned.
				strRet[1]=DateTime.Now.Month.ToString();
				return strRet;
			}
			else
				return strRet;
		}
	}
}
