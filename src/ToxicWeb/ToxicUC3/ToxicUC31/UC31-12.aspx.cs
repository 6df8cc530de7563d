/*
 * Shows and saves one month's operation records for a single toxic substance at one company place,
 * as an HTML table of numbered rows. Page_Load fills the header labels from the request. On a
 * first request it checks with LMonth that the previous month was reported, then has LastQty set
 * the row count and DataCtrl build the rows from T_R_Summary_New. On a postback it rebuilds the
 * rows from the posted form fields. buOK_Click writes all checked rows and a T_R_HANDLE_NEW header
 * row in one batch, then redirects with the header's Pkid. Every query reads its key values from
 * the header labels and gets its parameters through AddParam on a command that may hold several
 * statements.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace ToxicWeb.ToxicUC3.ToxicUC31
{
	/// <summary>
	/// UC31_12 的摘要描述。
	/// </summary>
	public class UC31_12 : System.Web.UI.Page
	{
		/// <summary>
		/// Header labels keep the record key (company, place, toxic number, year, season, month,
		/// permit list, status, concentration) across postbacks in view state; every query and
		/// insert reads its filter values back from them.
		/// </summary>
		protected System.Web.UI.WebControls.Label labCNO;
		protected System.Web.UI.WebControls.Label labCName;
		protected System.Web.UI.WebControls.Label labAddr;
		protected System.Web.UI.WebControls.Label labTel;
		protected System.Web.UI.WebControls.Label labPlace;
		protected System.Web.UI.WebControls.Label labPerNo;
		protected System.Web.UI.WebControls.Label labLastQty;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.Panel PanApply;
		protected System.Web.UI.WebControls.Label labYear;
		protected System.Web.UI.WebControls.Label labPkid;
		protected System.Web.UI.WebControls.Label labSeason;
		protected System.Web.UI.WebControls.Label labToxicNO;
		protected System.Web.UI.WebControls.Label labC;
		protected System.Web.UI.WebControls.Label labUnit;
		protected System.Web.UI.WebControls.Label labStatus;
		protected System.Web.UI.WebControls.Label labMonth;
		/// <summary>
		/// Set to the existing row count by LastQty, or to "0" by LMonth when the previous month
		/// has no rows.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtNUMTemp;
		protected System.Web.UI.WebControls.Button buOK;
		public UC31_12()
		{

		}

		/// <summary>
		/// Number of table rows; Page_Load, DataCtrl and buOK_Click read it with int.Parse, so an
		/// empty or non-numeric value throws FormatException.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtNum;
		/// <summary>
		/// Filled from TBoss and TAppName on the first load; buOK_Click falls back to the company
		/// defaults when either is blank.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox labBoss;
		protected System.Web.UI.WebControls.TextBox labAppName;

		protected System.Web.UI.WebControls.HyperLink Hyperlink2;
		/// <summary>
		/// HTML of the row chkData built last; it is overwritten for each row.
		/// </summary>
		private	string	strTable="";
		private string strOop="";
		private string strOCount="";
		/// <summary>
		/// Written inside a script tag at the end of every Page_Load; buOK_Click resets it to
		/// empty.
		/// </summary>
		private string strUP1 = "";
		/// <summary>
		/// Per-row HTML of the read-only target-place input, built by chkData.
		/// </summary>
		private string strTrPNO = "";
		/// <summary>
		/// " Selected " markers for the four options of the other-operation dropdown, in the order
		/// loss in transit, return, stocktaking, other.
		/// </summary>
		private string sOtherOp1="",sOtherOp2="",sOtherOp3="",sOtherOp4="";

		/// <summary>
		/// " Checked " markers for the operation radios: R1 unchange, R2 make, R3 import, R4
		/// export, R5 buy, R6 sell, R7 use, R8 store, R9 lade, R10 junk, R11 in, R12 out, R13
		/// turnin, R14 turnout, R15 other.
		/// </summary>
		private string	strR1 ="",strR2 ="",strR3 ="",strR4="",strR5="",strR6="",strR7="";
		private string	strR8 ="",strR9 ="",strR10 ="",strR11="",strR12="",strR13="",strR14="",strR15="";
		/// <summary>
		/// " Selected " markers for the quantity-change dropdown options "-", "+" and "1".
		/// </summary>
		private	string	sOtherCount1="",sOtherCount2="",sOtherCount3="";
		/// <summary>
		/// Per-row values that DataCtrl passes to chkData; because they are fields, a row with no
		/// matching database row keeps the values of the last row read.
		/// </summary>
		string	sopNoAddr="",soprnum="",stocknum="",sysnum="",smem="";

		/// <summary>
		/// Checks the login, then branches: a first request loads the header and database rows, and
		/// a postback rebuilds the rows from the form. The rows are LiteralControls added at run
		/// time and are not kept in view state, so they must be rebuilt on every request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此加入以下程式碼以初始化網頁
			bool chk=false;
			// Set on every request, before the login check.
			Session["PageAction"]="ToxicUC3/ToxicUC31/UC31-1.aspx";
			// Both session keys must be present; otherwise the request is redirected to the login
			// page and nothing below runs.
			if(Session["CNO"]==null || Session["CName"]==null)
			{
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>");
				Response.Redirect("../../Login.aspx");
			}
			else
			{
				if(!IsPostBack)
				{
					// The first row of this reader supplies the company name, address and phone
					// shown in the header.
					SqlDataReader dr=Public.DropDownListData(Session["CNO"].ToString(),Session["PlaceNo"].ToString(),"21");
					if(dr.Read())
					{
						labCName.Text=dr["comp_name"].ToString();
						labAddr.Text=dr["add3"].ToString();
						labTel.Text=dr["contact_tel"].ToString();
					}
					dr.Close();
					// The record key uses the company number from the request, not the one in the
					// session.
					labCNO.Text=Server.HtmlEncode(Request["CNo"]);

					// Request[...] searches the query string, form, cookies and server variables;
					// a missing key returns null, so Trim throws NullReferenceException.
					labYear.Text=Server.HtmlEncode(Request["Year"].Trim());
					labSeason.Text=Server.HtmlEncode(Request["Season"].Trim());
					// Holds "placeNo---name"; every query takes its first eight characters back as
					// place_no.
					labPlace.Text=Server.HtmlEncode(Request.QueryString["PlaceNo"].Trim()+"---"+Request.QueryString["PName"].Trim());
					// Comma-separated permit list, which LMonth, LastQty, strQ and buOK_Click sort
					// into permit columns; the single value "第四類" also switches the row markup and
					// the client check flag.
					labPerNo.Text=Server.HtmlEncode(Request.QueryString["PerNO"].Trim());
					labMonth.Text=Server.HtmlEncode(Request.QueryString["Month"].Trim());
					labStatus.Text=Server.HtmlEncode(Request.QueryString["Status"].Trim());
					labUnit.Text=Server.HtmlEncode(Request.QueryString["Unit"].Trim());
					labLastQty.Text=Server.HtmlEncode(Request.QueryString["LQty"].Trim());
					// Queries use the first five characters as toxic_no, and chkData uses the
					// first three in the lookup link.
					labToxicNO.Text=Server.HtmlEncode(Request["ToxicNo"].Trim());
					// Stored HTML-encoded and HtmlDecoded before it is used as the consistenc
					// filter.
					labC.Text=Server.HtmlEncode(Request["toxicC"].Trim());
					labBoss.Text=Request["TBoss"].Trim();
					labAppName.Text=Request["TAppName"].Trim();

					// A false result stops the page at the alert below, so no rows are built until
					// the previous month is reported.
					chk=LMonth();
					if(chk)
					{
						// Must run before DataCtrl because it replaces txtNum with this month's
						// existing row count when rows already exist.
						LastQty(1);
						DataCtrl(1,int.Parse(txtNum.Text.Trim()));

						// The row count and a '4' or '1' flag are passed to the client Send_Check
						// function on submit.
						if(labPerNo.Text=="第四類")	
							buOK.Attributes.Add("OnClick","return Send_Check("+txtNum.Text.Trim()+",'4')");
						else
							buOK.Attributes.Add("OnClick","return Send_Check("+txtNum.Text.Trim()+",'1')");
					}
					else
					{
						// Response.End ends the request here, so the final script write below is
						// skipped.
						Response.Write("<script>alert('請先申報上月份之運作記錄!');history.go(-1);</script>");
						Response.End();
					}
					
				}
				else
				{
					// Only writes the hidden LastQty; with getn 2 it leaves the posted txtNum, so
					// rows the user added stay.
					LastQty(2);
					// Refills the year from the request when the label came back empty.
					if(labYear.Text.Trim()=="")	
						labYear.Text=Server.HtmlEncode(Request["Year"].Trim());
					// Rebuilds every row from the posted rdoOP, oprnum, stocknum and other fields
					// so that the user's choices reappear.
					DataCtrl(2,int.Parse(txtNum.Text.Trim()));

					if(labPerNo.Text=="第四類")	
						buOK.Attributes.Add("OnClick","return Send_Check("+txtNum.Text.Trim()+",'4')");
					else
						buOK.Attributes.Add("OnClick","return Send_Check("+txtNum.Text.Trim()+",'1')");



				}

				// Runs on both branches; on the first load it is empty unless a handler set it.
				Response.Write("<script>"+strUP1+"</script>");
			}

		}
		#region Web Form 設計工具產生的程式碼
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that the Load and Click handlers are
		/// attached before the events fire.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// 設計工具的 Web Form 所需的呼叫
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Counts the previous month's rows for the same key and returns true when there are any.
		/// The first month of a season (1, 4, 7, 10, or 1 for season 5) always returns true after
		/// the query runs. Example: season 2, month 5, no April rows gives false and txtNUMTemp
		/// "0"; season 2, month 4 gives true whatever the count. When no count row is read, Ret
		/// stays empty and the result is true.
		/// </summary>
		private bool LMonth()
		{
			string strQ="";
			string Ret="";
			int month=0;
			SqlCommand com=new SqlCommand();
			// Month 1 gives 0, but seasons 1 and 5 return true for month 1 before the count is
			// used.
			month=(int.Parse(labMonth.Text.Trim())-1);
			// Each AddParam call adds the next @pN parameter to com, so the names follow the order
			// in which the filters are built.
			strQ= "Select count(*) S from T_R_Summary_New  Where c_no="+AddParam(com,labCNO.Text)+" "
				+" and place_no="+AddParam(com,labPlace.Text.Substring(0,8))+" "
				+" and toxic_no="+AddParam(com,labToxicNO.Text.Trim().Substring(0,5))+" "
				+" and Year="+AddParam(com,labYear.Text.Trim())+" and season="+AddParam(com,labSeason.Text.Trim())+" ";
		
			string[]shKind=null;

			String perNoList=labPerNo.Text.Trim();
			char[] splitter = { ',' };
			shKind=perNoList.Split(splitter);
			 
			string	per_no1="",per_no1_1="", per_no2="", per_no2_1="",use_no="";
			// Sorts the permit entries: one containing "字第" after its first character fills
			// per_no1, then per_no2; a 12-character entry fills per_no1_1, then per_no2_1; the
			// first 14-character entry becomes use_no; anything else is ignored. Example:
			// "A字第1,123456789012" sets per_no1 and per_no1_1.
			for(int iSH=0;iSH<shKind.Length;iSH++)
			{
				if(shKind[iSH].Trim().IndexOf("字第")>0)
				{
					if(per_no1=="")
						per_no1=shKind[iSH].Trim();
					else if(per_no2=="")
						per_no2=shKind[iSH].Trim();
				}
				else if(shKind[iSH].Trim().Length==12)
				{
					if(per_no1_1=="")
						per_no1_1=shKind[iSH].Trim();
					else if(per_no2_1=="")
						per_no2_1=shKind[iSH].Trim();
				}
				else if(shKind[iSH].Trim().Length==14 && use_no=="")
					use_no=shKind[iSH].Trim();					
			}

			if(per_no1!="")
			{
				// Each permit matches either of its two columns, and the permit conditions are
				// ANDed, so with two permits a row must carry both.
				strQ=strQ+" and (HD_PER_NO="+AddParam(com,per_no1)+" or HD_PER_NO_1="+AddParam(com,per_no1)+") ";
			}
			if(per_no2!="")
			{
				strQ=strQ+" and (HD_PER_NO="+AddParam(com,per_no2)+" or HD_PER_NO_1="+AddParam(com,per_no2)+") ";
			}

			if(per_no1_1!="")
			{
				strQ=strQ+" and (HD_PER1_NO="+AddParam(com,per_no1_1)+" or HD_PER1_NO_1="+AddParam(com,per_no1_1)+") ";
			}
			if(per_no2_1!="")
			{
				strQ=strQ+" and (HD_PER1_NO="+AddParam(com,per_no2_1)+" or HD_PER1_NO_1="+AddParam(com,per_no2_1)+") ";
			}
			// When a use number is present it replaces the Status filter; strQ adds Status in
			// every case.
			if(use_no!="")
				strQ=strQ+" and (HD_USE_NO="+AddParam(com,use_no)+") ";
			else	if(labStatus.Text.Trim()!="")
				strQ=strQ+" And Status="+AddParam(com,labStatus.Text.Trim())+" ";
			// HtmlDecode reverses the encoding applied in Page_Load, so the parameter holds the
			// raw concentration text.
			if(labC.Text.Trim()!="") strQ = strQ + " And consistenc=" + AddParam(com,HttpUtility.HtmlDecode(labC.Text.Trim())) + " ";
			// The previous month goes in as a quoted literal, so month 5 compares month with '4'.
			strQ = strQ + " and month='" + month.ToString() + "' ";

			// The connection string comes from the tox_99 appSettings key.
			SqlConnection con= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			com.Connection=con;
			com.Connection.Open();
			com.CommandText=strQ;
			SqlDataReader dr=com.ExecuteReader();
			if(dr.Read())
			{
				// The count comes back as text; any value other than "0" counts as reported.
				if(dr["S"].ToString().Trim()!="0") 
				{
					dr.Close();
					com.Dispose();
					Ret="true";			
					dr.Close();
					com.Dispose();
					con.Close();
				}
				else	
				{
					dr.Close();
					com.Dispose();
					con.Close();
					Ret="false";			
					txtNUMTemp.Text="0";
				}
			}
			// Applied after the query, so the first month of a season is accepted even with no
			// previous rows.
			switch (labSeason.Text)
				{
					case "1"://第一季
						if(labMonth.Text=="1") return true;
						break;
					case "2"://第二季　
						if(labMonth.Text=="4") return true;
						break;
					case "3"://第三季　
						if(labMonth.Text=="7") return true;
						break;
					case "4"://第四季　
						if(labMonth.Text=="10") return true;
						break;
              
					case "5"://一至十二月
						if(labMonth.Text=="1") return true;
						break;
             
					default:
						break;
				}

			// Ret stays empty only when no count row was read, and that case falls through to
			// true.
			if(Ret=="false")
				return false;
			else if(Ret=="true")
				return true;
				
				return true;
		}
		/// <summary>
		/// Writes a hidden LastQty input straight into the response for client scripts, then counts
		/// this month's rows. Outside the first month of a season, LastQty is the store_qty of the
		/// previous month's latest row, or 0 when there is none; in the first month it is the LQty
		/// value from the query string. With getn 1, a nonzero count becomes txtNum and txtNUMTemp.
		/// </summary>
		private void LastQty(int getn)
		{
			string strSQL="";
			string Y="";
			string fChk="T";
			int month=0;
			SqlConnection con= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand com=new SqlCommand();
			SqlDataReader dr;
			com.Connection=con;
			com.Connection.Open();

			month=(int.Parse(labMonth.Text.Trim())-1);

			int iY=0;
			iY=(int.Parse(labYear.Text)-1);
						Y="00"+iY.ToString();								//第一個數字補足3個數字
						if(Y.Length>3) Y=Y.Substring(Y.Length-3,3);

			// Uses the same first-month-of-season table as LMonth; "F" skips the previous-month
			// lookup.
			switch (labSeason.Text)
				{
					case "1"://第一季
						if(labMonth.Text=="1") fChk="F";
						break;
					case "2"://第二季　
						if(labMonth.Text=="4") fChk="F";
						break;
					case "3"://第三季　
						if(labMonth.Text=="7") fChk="F";
						break;
					case "4"://第四季　
						if(labMonth.Text=="10") fChk="F";
						break;
              
					case "5"://一至十二月
						if(labMonth.Text=="1") fChk="F";
						break;
             
					default:
						break;
				}

			if(fChk=="T")
			{
			// Grouping by store_qty gives one row per distinct stock value with its highest year,
			// season, month and serial; the descending order and top 1 pick the value whose group
			// has the latest serial, because year, season and month are fixed by the filters.
			strSQL="Select top 1 store_qty,max(serial_no) No,max(Year) Y,Max(Month) M,Max(Season) S  from T_R_Summary_New  Where c_no="+AddParam(com,labCNO.Text)+" "
				+" and place_no="+AddParam(com,labPlace.Text.Substring(0,8))+" "
				+" and toxic_no="+AddParam(com,labToxicNO.Text.Substring(0,5))+" and store_qty is not null ";

			string[]shKind=null;

			String perNoList=labPerNo.Text.Trim();
			char[] splitter = { ',' };
			shKind=perNoList.Split(splitter);
			 
			string	per_no1="",per_no1_1="",per_no2="",per_no2_1="",use_no="";
			for(int iSH=0;iSH<shKind.Length;iSH++)
			{
				if(shKind[iSH].Trim().IndexOf("字第")>0)
				{
					if(per_no1=="")
						per_no1=shKind[iSH].Trim();
					else if(per_no2=="")
						per_no2=shKind[iSH].Trim();
				}
				else if(shKind[iSH].Trim().Length==12)
				{
					if(per_no1_1=="")
						per_no1_1=shKind[iSH].Trim();
					else if(per_no2_1=="")
						per_no2_1=shKind[iSH].Trim();
				}
				else if(shKind[iSH].Trim().Length==14 && use_no=="")
					use_no=shKind[iSH].Trim();					
			}

			if(per_no1!="")
			{
				strSQL=strSQL+" and (HD_PER_NO="+AddParam(com,per_no1)+" or HD_PER_NO_1="+AddParam(com,per_no1)+") ";
			}
			if(per_no2!="")
			{
				strSQL=strSQL+" and (HD_PER_NO="+AddParam(com,per_no2)+" or HD_PER_NO_1="+AddParam(com,per_no2)+") ";
			}
			if(per_no1_1!="")
			{
				strSQL=strSQL+" and (HD_PER1_NO="+AddParam(com,per_no1_1)+" or HD_PER1_NO_1="+AddParam(com,per_no1_1)+") ";
			}
			if(per_no2_1!="")
			{
				strSQL=strSQL+" and (HD_PER1_NO="+AddParam(com,per_no2_1)+" or HD_PER1_NO_1="+AddParam(com,per_no2_1)+") ";
			}
			if(use_no!="")
				strSQL=strSQL+" and (HD_USE_NO="+AddParam(com,use_no)+") ";
		// Skips values that still equal the control's default text.
		if(labC.Text.Trim()!="" && labC.Text.Trim()!="labC" ) strSQL = strSQL + " and consistenc=" + AddParam(com,HttpUtility.HtmlDecode(labC.Text.Trim())) + " ";
		if(labStatus.Text.Trim()!="" && labStatus.Text.Trim()!="labStatus" ) strSQL = strSQL + " and Status=" + AddParam(com,labStatus.Text.Trim()) + " ";

		// Year and season are the current ones and only the month is one earlier.
		strSQL = strSQL + " and Year=" + AddParam(com,labYear.Text) + " and season=" + AddParam(com,labSeason.Text) + "  and month='" + month.ToString().Trim() + "'  Group by store_qty order by Y desc ,S desc ,M desc ,NO desc  ";



			com.CommandText=strSQL;
			dr=com.ExecuteReader();
			if(dr.Read())
			{
				// Written with Response.Write, so it appears in the output ahead of the page
				// markup.
				Response.Write("<input type=hidden name=LastQty value="+dr["store_qty"].ToString()+" >");
			}
				else
				Response.Write("<input type=hidden name=LastQty value=0 >");
			dr.Close();
			com.Cancel();
			}
			else
			Response.Write("<input type=hidden name=LastQty value=\""+labLastQty.Text.Trim()+"\">");

			// Reuses com: AddParam keeps numbering from Parameters.Count, so the new names do not
			// clash with those added for the first query.
			strSQL=strQ(1,com);
			com.CommandText=strSQL;
			dr=com.ExecuteReader();
			if(dr.Read())
			{
				// On a postback (getn 2) the posted txtNum is kept even when rows exist.
				if(dr["S"].ToString()!="0" && getn!=2)
				{
					txtNum.Text=dr["S"].ToString();
					txtNUMTemp.Text=dr["S"].ToString();
				}
			}
			dr.Close();
			com.Cancel();
		
			con.Close();

		}
		/// <summary>
		/// Shows the panel and adds num rows through chkData, numbered from 1. getth 1 reads this
		/// month's rows ordered by serial_no; getth 2 reads the posted fields whose names end in
		/// the row number. Any other value adds no rows.
		/// </summary>
		private void DataCtrl(int getth,int num)
		{
			PanApply.Visible=true;
			int listnum=1;
			String shSendUnit_No="",shsend_Desc="",shsend_Count="";
			String shPlace="";
			if(getth==1)
			{
				SqlConnection con= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
				SqlCommand com=new SqlCommand();
				com.Connection=con;
				com.Connection.Open();
				com.CommandText=strQ(2,com);

				SqlDataReader dr=com.ExecuteReader();
				// Always runs num times; once the reader runs out, each further row has no
				// operation checked.
				for(;listnum<=num;listnum++)
				{
					// The seven permit columns and the eight quantity columns are joined without
					// separators; each saved row has only the columns for its own operation, so
					// the join gives that row's value.
					if(dr.Read())
					{
						//許可文號
						sopNoAddr=dr["per_no_mak"].ToString().Trim().Replace("_"," ;")
							+" "+dr["per_no_imp"].ToString().Trim().Replace("_"," ")
							+" "+dr["per_no_sel"].ToString().Trim().Replace("_"," ")
							+" "+dr["use_goal_c"].ToString().Trim().Replace("_"," ")
							+" "+dr["per_no_exp"].ToString().Trim().Replace("_"," ")
							+" "+dr["per_no_sav"].ToString().Trim().Replace("_"," ")
							+" "+dr["per_no_oth"].ToString().Trim().Replace("_"," ");

						//數量
						soprnum=dr["MAKE_QTY"].ToString().Trim()
							+""+dr["import_qty"].ToString().Trim()
							+""+dr["export_qty"].ToString().Trim()
							+""+dr["sell_qty"].ToString().Trim()
							+""+dr["use_qty"].ToString().Trim()
							+""+dr["save_qty"].ToString().Trim()
							+""+dr["junk_qty"].ToString().Trim()
							+""+dr["other_qty"].ToString().Trim();

						//庫存&& 系統計算
						stocknum=dr["store_qty"].ToString().Trim();
						// The hidden sysnum starts equal to the stock value.
						sysnum=dr["store_qty"].ToString().Trim();

						//備註
						smem=dr["notes"].ToString().Trim()+dr["other_desc"].ToString().Trim();

						shPlace=dr["targetplace"].ToString().Trim();

						//運作
						shSendUnit_No="";shsend_Desc="";shsend_Count="";
						// The first non-empty quantity column decides the operation, in this
						// order. strSSQL saves buy, lade, in, out, turnin, turnout and unchange as
						// OTHER_QTY with a label in OTHER_DESC, and this switch maps the label
						// back; "購入" also maps to buy.
						if(dr["MAKE_QTY"].ToString()!="")			shSendUnit_No="make";
						else if(dr["import_qty"].ToString()!="")	shSendUnit_No="import";
						else if(dr["export_qty"].ToString()!="")	shSendUnit_No="export";
						else if(dr["sell_qty"].ToString()!="")		shSendUnit_No="sell";
						else if(dr["use_qty"].ToString()!="")		shSendUnit_No="use";
						else if(dr["save_qty"].ToString()!="")		shSendUnit_No="store";
						else if(dr["junk_qty"].ToString()!="")		shSendUnit_No="junk";
						else if(dr["other_qty"].ToString()!="")		
						{
							shSendUnit_No="other";
							switch(dr["other_desc"].ToString().Trim())			 
							{										
								// chkData's count switch matches only "-", "+" and "1", so these
								// count texts fall to its default, which selects the decrease
								// option.
								case "運送損失":	
									shsend_Desc="運送損失";
									shsend_Count="數量減少";
									break;
								case "退貨":
									shsend_Desc="退貨";
									shsend_Count="數量減少";
									break;
								case "盤點":
									shsend_Desc="盤點";
									shsend_Count="數量減少";
									break;
								case "其他":	
									shsend_Desc="其他";
									shsend_Count="其他";
									break;
								case "購買":
								case "購入":
									shSendUnit_No="buy";
								break;
								case "提貨":	
									shSendUnit_No="lade";
									break;
								case "撥入":
									shSendUnit_No="in";
									break;
								case "撥出":
									shSendUnit_No="out";
									break;
								case "轉入":	
									shSendUnit_No="turnin";
									break;
								case "轉出":
									shSendUnit_No="turnout";
									break;
								case "運作量無變動":
								    shSendUnit_No="unchange";
									break;
								default:		
									shSendUnit_No="other";
									shsend_Desc="";
									shsend_Count="";
								break;
							}
					
						}
	
						chkData(shSendUnit_No,shsend_Desc,shsend_Count,sopNoAddr,soprnum,stocknum,sysnum,smem,listnum,num,shPlace);
						
					}
					else
					{
						// Clears only the operation; the other values stay from the last row read.
						shSendUnit_No="";shsend_Desc="";shsend_Count="";

						chkData(shSendUnit_No,shsend_Desc,shsend_Count,sopNoAddr,soprnum,stocknum,sysnum,smem,listnum,num,shPlace);
					}
				}

				dr.Close();
				com.Dispose();
				con.Close();
			}
			else if(getth==2)	//由畫面接受
			{
				// Postback path: each row reads the fields named with its row number, as rendered
				// by chkData.
				for(listnum=1;listnum<=num;listnum++)
				{
					shSendUnit_No="";shsend_Desc="";shsend_Count="";
					shPlace="";
					if(Request["rdoOP"+listnum.ToString()]!=null)				shSendUnit_No=Request["rdoOP"+listnum.ToString()];
					// The other-operation description is used only when the row's operation is
					// "other".
					if(Request["selOtherOp"+listnum.ToString()]!=null && shSendUnit_No=="other")	shsend_Desc=Request["selOtherOp"+listnum.ToString()];
					if(Request["selOtherCount"+listnum.ToString()]!=null)		shsend_Count=Request["selOtherCount"+listnum.ToString()];
					// Appending "" turns a missing field into an empty string.
					sopNoAddr=Request["opNoAddr"+listnum.ToString()]+"";
					soprnum=Request["oprnum"+listnum.ToString()]+"";
					stocknum=Request["stocknum"+listnum.ToString()]+"";
					sysnum=Request["sysnum"+listnum.ToString()]+"";
					smem=Request["memo"+listnum.ToString()]+"";
					if(Request["dlTrplace"+listnum.ToString()]!=null)			shPlace=Request["dlTrplace"+listnum.ToString()];

					chkData(shSendUnit_No,shsend_Desc,shsend_Count,sopNoAddr,soprnum,stocknum,sysnum,smem,listnum,num,shPlace);

				}
			}

		}
		/// <summary>
		/// Builds the HTML of one table row and adds it to PanApply. It sets the checked radio and
		/// selected options from the values passed in, and for some operations adds the operation's
		/// word to the memo. Replace removes an existing copy first, so the word appears once at
		/// the end: a memo of "X購買" with buy stays "X購買". The onClick handler of each operation
		/// radio calls QtyCount, stocknumChange and the handler held in strOCountChan.
		/// </summary>
		private void chkData(
			string rdoOP,string selOtherOp,string selOtherCount,string sopNoAddr
			,string soprnum,string stocknum,string sysnum,string smem,int listnum,int num,string strTrplace)
		{
			// The markers are shared fields, so they are cleared for each row.
			strR1="";strR2="";strR3="";strR4="";strR5="";strR6="";strR7="";
			strR8="";strR9="";strR10="";strR11="";strR12="";strR13="";strR14="";strR15="";
			sOtherCount1="";sOtherCount2="";sOtherCount3="";
			sOtherOp1="";sOtherOp2="";sOtherOp3="";sOtherOp4="";

			string strOCountChan="";
			string strU="";
			switch(rdoOP)
			{
			
				case "make":	strR2=" Checked ";
					break;
				case "use":		strR7=" Checked ";
					break;
				case "junk":	strR10=" Checked ";
					break;
				case "import":	strR3=" Checked ";
					break;
				case "export":	strR4=" Checked ";
					break;
				case "sell":	strR6=" Checked ";
					break;
				case "store":	strR8=" Checked ";
					break;
				case "unchange":		strR1=" Checked ";
					break;
				case "buy":		strR5=" Checked ";
					smem=smem.Replace("購買","")+"購買";
					break;
				case "lade":	strR9=" Checked ";
					smem=smem.Replace("提貨","")+"提貨";
					break;
				case "in":	strR11=" Checked ";
					smem=smem.Replace("撥入","")+"撥入";
					break;
				case "out":		strR12=" Checked ";
					smem=smem.Replace("撥出","")+"撥出";
					break;
				case "turnin":	strR13=" Checked ";
					smem=smem.Replace("轉入","")+"轉入";
					break;
				case "turnout":	strR14=" Checked ";
					smem=smem.Replace("轉出","")+"轉出";
					break;

				case "other":	strR15=" Checked ";
					break;
				default:
					break;
			}
			switch(selOtherOp)
			{
			
				case "運送損失":	sOtherOp1=" Selected ";
					smem=smem.Replace("運送損失","")+"運送損失";
					break;
				case "退貨":	sOtherOp2=" Selected ";
					smem=smem.Replace("退貨","")+"退貨";
					break;
				case "盤點":	sOtherOp3=" Selected ";
					smem=smem.Replace("盤點","")+"盤點";
					break;
				case "其他":	sOtherOp4=" Selected ";
					break;
				// An unknown or empty description selects the first option, so rows that are not
				// "other" also show loss in transit selected.
				default:		sOtherOp1=" Selected ";
					break;
			}
			switch(selOtherCount)
			{
				
				case "-":		sOtherCount1=" Selected ";
					break;
				case "+":		sOtherCount2=" Selected ";
					break;
				case "1":		sOtherCount3=" Selected ";
					break;
				default:		sOtherCount1=" Selected ";
					break;
			}
			// "第四類" rows call the client strChange with the target-place value. Other rows get the
			// posted opNoAddr, or dlTrplace when opNoAddr is empty, as a JavaScript string literal
			// HTML-encoded for the single-quoted onClick attribute.
			if(labPerNo.Text=="第四類")	
			{
				strOCountChan="strChange(document.all.dlTrplace"+listnum+".value,document.all.opNoAddr"+listnum+",\""+labPerNo.Text+"\","+listnum+")";
				strTrPNO="<Input name=dlTrplace"+listnum+" id=dlTrplace"+listnum+" readonly value=\""+HttpUtility.HtmlEncode(strTrplace)+"\" >";
				

				strU="<INPUT size=8 value=\""+HttpUtility.HtmlEncode(sopNoAddr)+ "\" name=opNoAddr"+listnum+" readonly  style=background:background-color=#E0E0E0>";
			}
			else
			{

				if(Request["opNoAddr"+listnum.ToString()]!="")	strOCountChan=HttpUtility.HtmlEncode("'"+HttpUtility.JavaScriptStringEncode(Request["opNoAddr"+listnum.ToString()])+"'");
					else strOCountChan=HttpUtility.HtmlEncode("'"+HttpUtility.JavaScriptStringEncode(Request["dlTrplace"+listnum.ToString()])+"'");
			
				strTrPNO="<Input name=dlTrplace"+listnum+" id=dlTrplace"+listnum+" readonly value=\""+HttpUtility.HtmlEncode(strTrplace)+"\" >";
			
				strU="<INPUT size=8 value=\""+HttpUtility.HtmlEncode(sopNoAddr)+ "\" name=opNoAddr"+listnum+" readonly  style=background:background-color=#E0E0E0>";

			}
	
				// Select names end in the row number, so DataCtrl and strSSQL can read each row's
				// choice back.
				strOop= "<select name=selOtherOp"+listnum+" onchange='OtherSChan("+listnum+");'>\n" +
				" <option value=運送損失 "+sOtherOp1+">運送損失</option> \n" +
				" <option value=退貨 "+sOtherOp2+">退貨</option> \n" +
				" <option value=盤點 "+sOtherOp3+">盤點</option> \n" +
				" <option value=其他 "+sOtherOp4+">其他</option> \n" +
				" </select> \n" ;

			strOCount= " <select name=selOtherCount"+listnum+"> \n" +
				"<option value=- "+sOtherCount1+">數量減少</option> \n" +
				"<option value=+ "+sOtherCount2+">數量增加</option>  \n" +
				"<option value=1 "+sOtherCount3+">數量不變</option> \n" +
				"</select> \n" ;

		
			// Power "P" adds the session place number to the lookup link and "M" leaves PNO empty;
			// any other value leaves the link empty.
			string UPURL="";
			if(Session["Power"].ToString()=="P" )//-------  進入地方機關
			{
				UPURL="queryUP.asp?TNO="+labToxicNO.Text.Substring(0,3)+"&I="+listnum.ToString()+"&CNO="+Session["CNO"].ToString()+"&PNO="+Session["PlaceNo"].ToString();
			}
			else if(Session["Power"].ToString()=="M" )//-------  -進入中央機關
			{
				UPURL="queryUP.asp?TNO="+labToxicNO.Text.Substring(0,3)+"&I="+listnum.ToString()+"&CNO="+Session["CNO"].ToString()+"&PNO=";
			
			}
			// All fifteen radios of a row share the name rdoOP{n}, so the browser posts at most
			// one operation per row; that value drives DataCtrl on postback and strSSQL on save.
			strTable =" <TR vAlign=center align=middle> \n" +
				" <TD vAlign=center align=middle bgColor=#c0e0e0>"+listnum+"</TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR1+" value=unchange name=rdoOP"+listnum+"></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR2+" value=make name=rdoOP"+listnum+"   onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR3+" value=import name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR4+" value=export name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR5+" value=buy name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR6+" value=sell name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR7+" value=use name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR8+" value=store name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR9+" value=lade name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR10+" value=junk name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR11+" value=in name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR12+" value=out name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR13+" value=turnin name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR14+" value=turnout name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffcc99><INPUT type=radio "+strR15+" value=other name=rdoOP"+listnum+" onClick='QtyCount("+num+","+listnum+");stocknumChange("+listnum+");"+strOCountChan.Trim()+";'><BR>"+strOop+strOCount+"</TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffff99><INPUT size=5 MaxLength=13 value=\""+HttpUtility.HtmlEncode(soprnum)+"\" name=oprnum"+listnum+"   onBlur='return QtyCount("+num+","+listnum+")'></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#c1e0ff><INPUT size=5 value=\""+HttpUtility.HtmlEncode(stocknum)+"\" name=stocknum"+listnum+" onBlur='return stocknumChange("+listnum+")'><INPUT type=hidden size=5 name=sysnum"+listnum+" value=\""+HttpUtility.HtmlEncode(sysnum)+"\"></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffe8f3> "+strTrPNO.Trim()+"<BR><A onclick=\"noquery(this.href,'RemoteWindow','550','500');return false;\" href="+UPURL+">(點選帶入)</A> </TD> \n" +
				" <TD vAlign=center align=middle bgColor=#ffe8f3>"+strU+"</TD> \n" +
				" <TD vAlign=center align=middle bgColor=#c0e0e0><INPUT size=10 MaxLength=200 name=memo"+listnum+" value=\""+HttpUtility.HtmlEncode(smem)+"\"></TD> \n" +
				" <TD vAlign=center align=middle bgColor=#e2c7c7><INPUT type=button value=清除 name=clear onclick='clsData("+listnum+")')> </TD></TR> \n"; 

			// Added on every request; the page keeps no earlier copy.
			PanApply.Controls.Add(new LiteralControl(strTable));
			

		}

		/// <summary>
		/// Builds one INSERT into T_R_SUMMARY_NEW for each row from st to nd that has an operation
		/// checked, joined into one batch. Each insert carries the key columns, the row index as
		/// SERIAL_NO, Status, Kind, optional consistenc, the columns for its operation, the header
		/// permit columns and the posted STORE_QTY. Example: rdoOP2=sell adds SELL_QTY, PER_NO_SEL,
		/// targetplace, SELL_DESC and Notes from oprnum2, opNoAddr2, dlTrplace2, '販賣' and memo2.
		/// All values become parameters on com, so the batch runs as a single command.
		/// </summary>
		string strSSQL(int st,int nd,string consistenc,string shStatus,string shKind,string shPER_NO,string shPER_NO1,string shPER_NO_1,string shPER_NO_11,string shUSE_NO,SqlCommand com)
		{
			String strSQL1="";
			String SQLA="";
			String SQLB="";
			
			for(int i=st;i<=nd;i++)
			{
				//如果沒有勾選到不用處理
				if(Request["rdoOP"+i.ToString().Trim()]!=null && Request["rdoOP"+i.ToString().Trim()]!="")
				{
			

					// SQLB holds the column list and SQLA the values, kept in the same order.
					SQLB=" INSERT INTO T_R_SUMMARY_NEW(C_NO,PLACE_NO,TOXIC_NO,YEAR,SEASON,MONTH,SERIAL_NO,Status,Kind" ;
					SQLA=" VALUES("+ AddParam(com,labCNO.Text.ToUpper()) +","+ AddParam(com,labPlace.Text.ToUpper().Substring(0,8))
						+","+AddParam(com,labToxicNO.Text.Substring(0,5))+","+AddParam(com,labYear.Text)+","+AddParam(com,labSeason.Text)+","+AddParam(com,labMonth.Text.Trim())+",'"
						+ i.ToString() +"',"
					    + AddParam(com,shStatus) + ","
						+AddParam(com,shKind)+" ";
					if(consistenc!="")
					{
						SQLB=SQLB+",consistenc";

						SQLA=SQLA+","+AddParam(com,consistenc);
					}
				// make, use, junk, unchange, loss in transit and stocktaking store the fixed
				// placeholder text for permit and target place (use has no permit column); the
				// other operations take the posted opNoAddr and dlTrplace.
				switch(Request["rdoOP"+i.ToString().Trim()])
				{
					case "make":	//製造
						SQLB=SQLB+",MAKE_QTY,PER_NO_MAK,targetplace,MAKE_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+",'此欄位免填','此欄位免填','製造',"+AddParam(com,Request["memo"+i.ToString()]);

						break;
					case "use":		//使用
						SQLB=SQLB+",USE_QTY,targetplace,USE_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+",'此欄位免填','使用',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "junk":		//廢棄
						SQLB=SQLB+",JUNK_QTY,per_no_junk,targetplace,JUNK_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+",'此欄位免填','此欄位免填','廢棄',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "import":  //輸入
						SQLB=SQLB+",IMPORT_QTY,PER_NO_IMP,targetplace,IMPORT_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'輸入',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "export":	//輸出
						SQLB=SQLB+",EXPORT_QTY,PER_NO_EXP,targetplace,EXPORT_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'輸出',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "sell":	//販賣
						SQLB=SQLB+",SELL_QTY,PER_NO_SEL,targetplace,SELL_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'販賣',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "store":	//儲存
						SQLB=SQLB+",SAVE_QTY,PER_NO_SAV,targetplace,STORE_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'儲存',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "unchange":	//運作量無變動
						SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+",'此欄位免填','此欄位免填','運作量無變動',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "buy":	//購買
						SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'購買',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "lade":	//提貨
						SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'提貨',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "in":	//撥入
						SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'撥入',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "out":	//撥出
						SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'撥出',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "turnin":	//轉入
						SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'轉入',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "turnout":	//轉出
						SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
						SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'轉出',"+AddParam(com,Request["memo"+i.ToString()]);
						break;
					case "other":
							switch(Request["selOtherOp"+i.ToString()])
							{			 
								case "運送損失":	
									SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
									SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+",'此欄位免填','此欄位免填','運送損失',"+AddParam(com,Request["memo"+i.ToString()]);
									break;
								case "盤點":	
									SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
									SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+",'此欄位免填','此欄位免填','盤點',"+AddParam(com,Request["memo"+i.ToString()]);
									break;
								case "退貨":	
									SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
									SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,Request["opNoAddr"+i.ToString()])+","+AddParam(com,Request["dlTrplace"+i.ToString()])+",'退貨',"+AddParam(com,Request["memo"+i.ToString()]);
									break;
								case "其他":	
									// Blank permit or target values become the placeholder text; a
									// field that was not posted is null and Trim throws.
									string SendUnit_No=Request["opNoAddr"+i.ToString()].Trim();
									if(SendUnit_No=="") SendUnit_No="此欄位免填";
									string Unit_No=Request["dlTrplace"+i.ToString()].Trim();
									if(Unit_No=="")	Unit_No="此欄位免填";
									SQLB=SQLB+",OTHER_QTY,PER_NO_OTH,targetplace,OTHER_DESC,Notes";
									SQLA=SQLA+","+AddParam(com,Request["oprnum"+i.ToString()])+","+AddParam(com,SendUnit_No)+","+AddParam(com,Unit_No)+",'其他',"+AddParam(com,Request["memo"+i.ToString()]);
									break;
								// An unknown description adds no operation columns; the row is
								// still inserted with its keys, header permits and stock.
								default:
									break;
						}
					break;
					default:
							break;
					}
						// Closes both lists, so every inserted row gets the header permit columns
						// and the posted stocknum.
						SQLB=SQLB	+",HD_PER_NO, HD_PER_NO_1, HD_PER1_NO, HD_PER1_NO_1, HD_USE_NO,STORE_QTY) ";
						SQLA=SQLA	+"," + AddParam(com,shPER_NO) + ","+ AddParam(com,shPER_NO1) +","+ AddParam(com,shPER_NO_1)+","+ AddParam(com,shPER_NO_11) +"," + AddParam(com,shUSE_NO)
							+","+AddParam(com,Request["stocknum"+i.ToString()])+");" ;
						// Each statement ends with ";" so that the concatenated text runs as a
						// batch.
						strSQL1=strSQL1+ SQLB + SQLA;
						
						SQLB="";
						SQLA="";

				}
			}
			return strSQL1;
		}


		/// <summary>
		/// Builds a T_R_Summary_New query on the current key. Variants 1 and 3 count rows and
		/// variant 2 selects them ordered by serial_no. Variant 3 omits the month, so it counts the
		/// whole season. Permit filters follow the same sorting as LMonth, and Status is added
		/// whenever it is set.
		/// </summary>
		string strQ(int i,SqlCommand com)
		{
			string strQ="";
			string strQ1="";
			switch(i)
			{
				case 1:
					strQ="Select count(*) S from T_R_Summary_New  ";
					strQ1="";
					break;
				case 3:
					strQ="Select count(*) S from T_R_Summary_New  ";
					strQ1="";
					break;
				case 2:
					strQ="Select * from T_R_Summary_New ";
					strQ1=" order by serial_no ";
					break;

			}

			strQ=strQ+" Where c_no="+AddParam(com,labCNO.Text)+" "
				+" and place_no="+AddParam(com,labPlace.Text.Substring(0,8))+" "
				+" and toxic_no="+AddParam(com,labToxicNO.Text.Substring(0,5))+" "
				+" and Year="+AddParam(com,labYear.Text.Trim())+" and season="+AddParam(com,labSeason.Text.Trim())+" ";
		
			string[]shKind=null;

			String perNoList=labPerNo.Text.Trim();
			char[] splitter = { ',' };
			shKind=perNoList.Split(splitter);
			 
			string	per_no1="",per_no1_1="", per_no2="", per_no2_1="",use_no="";
			for(int iSH=0;iSH<shKind.Length;iSH++)
			{
				if(shKind[iSH].Trim().IndexOf("字第")>0)
				{
					if(per_no1=="")
						per_no1=shKind[iSH].Trim();
					else if(per_no2=="")
						per_no2=shKind[iSH].Trim();
				}
				else if(shKind[iSH].Trim().Length==12)
				{
					if(per_no1_1=="")
						per_no1_1=shKind[iSH].Trim();
					else if(per_no2_1=="")
						per_no2_1=shKind[iSH].Trim();
				}
				else if(shKind[iSH].Trim().Length==14 && use_no=="")
					use_no=shKind[iSH].Trim();					
			}

			if(per_no1!="")
			{
				strQ=strQ+" and (HD_PER_NO="+AddParam(com,per_no1)+" or HD_PER_NO_1="+AddParam(com,per_no1)+") ";
			}
			if(per_no2!="")
			{
				strQ=strQ+" and (HD_PER_NO="+AddParam(com,per_no2)+" or HD_PER_NO_1="+AddParam(com,per_no2)+") ";
			}
			if(per_no1_1!="")
			{
				strQ=strQ+" and (HD_PER1_NO="+AddParam(com,per_no1_1)+" or HD_PER1_NO_1="+AddParam(com,per_no1_1)+") ";
			}
			if(per_no2_1!="")
			{
				strQ=strQ+" and (HD_PER1_NO="+AddParam(com,per_no2_1)+" or HD_PER1_NO_1="+AddParam(com,per_no2_1)+") ";
			}
			if(use_no!="")
				strQ=strQ+" and (HD_USE_NO="+AddParam(com,use_no)+") ";
				
		if(labStatus.Text.Trim()!="") strQ = strQ + " And Status=" + AddParam(com,labStatus.Text.Trim()) + " ";
		if(labC.Text.Trim()!="") strQ = strQ + " and consistenc=" + AddParam(com,HttpUtility.HtmlDecode(labC.Text.Trim())) + " ";
		// Only variants 1 and 2 filter on the current month, and the ORDER BY is added at the same
		// point, after all conditions.
		if(i!=3) strQ = strQ + " and month=" + AddParam(com,labMonth.Text.Trim()) + " "+strQ1;

			return strQ;

		}

		private string AddParam(SqlCommand com,string value)
		{
			string name="@p"+com.Parameters.Count.ToString();
			if(value==null) value="";
			com.Parameters.Add(new SqlParameter(name,value));
			return name;
		}

		/// <summary>
		/// Saves the table. It builds a filter on the header key, counts the season's summary rows
		/// with strQ(3), and then either updates the T_R_HANDLE_NEW row and deletes this month's
		/// summary rows, or inserts a new header row. It appends the row inserts, runs everything
		/// as one command, then looks up the header Pkid and redirects to UC31-11 in edit mode.
		/// </summary>
		private void buOK_Click(object sender, System.EventArgs e)
		{
			int nu=1;
			int num=int.Parse(txtNum.Text);
			String sSQLa="";
			String sSQLb="";
			String sSQLc="";
			
			String sSQLd="";
			String sSQLhand="";

			String strPerno="";
			String strPerno_1="";
			String strPerno1="";
			String strPerno1_1="";
			String strUnuseno="";


			string tyear="";
			string tmonth="";
			string tday="";
			string tdate="";
			string maunit="";
			string mastatus="";
			string mac="";
			string strSUM="";
			String sboss="";
			String sappname="";

			String strPerNo7Chk=""; 	//許可文號用途時依分類區分

			strUP1="";

			SqlConnection con= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand com=new SqlCommand();
			com.Connection=con;
			com.Connection.Open();


			// Parsed as float and written into the header insert as a literal.
			float lastQ=float.Parse(labLastQty.Text);

			sboss=labBoss.Text.Trim();
			sappname=labAppName.Text.Trim();
			//原先為空白以查詢預設值並經由輸入頁面帶入資料
			SqlDataReader dr2=Public.DropDownListData(Session["CNO"].ToString(),"","2");
			// Fills a blank boss or applicant name from the company defaults.
			if(dr2.Read())	
			{
				if(sboss=="")	sboss=dr2["boss"].ToString();
				if(sappname=="")	sappname=dr2["contact_name"].ToString();
				dr2.Close();
			}

			string[]shKind=null;

			String perNoList=labPerNo.Text.Trim();
			char[] splitter = { ',' };
			shKind=perNoList.Split(splitter);

			// Unlike the other methods, each permit entry fills its own column: first and second
			// "字第" entries go to PER_NO and PER_NO_1, 12-character entries go to PER_NO1 and
			// PER_NO1_1, and only the first 14-character entry is kept. Kind comes from the first
			// entry only: 1, 2, 3, or 4 for anything else. Example: "123456789012,X字第5" gives Kind
			// "2".
			for(int iSH=0;iSH<shKind.Length;iSH++)
			{
				if(shKind[iSH].Trim().IndexOf("字第")>0)
				{
					if(strPerno=="")
						strPerno=shKind[iSH].Trim();
					else if(strPerno_1=="")
						strPerno_1=shKind[iSH].Trim();
					if(strPerNo7Chk=="") strPerNo7Chk="1";
				}
				else		if(shKind[iSH].Trim().Length==12)
				{
					if(strPerno1=="")
						strPerno1=shKind[iSH].Trim();
					else if(strPerno1_1=="")
						strPerno1_1=shKind[iSH].Trim();
					if(strPerNo7Chk=="") strPerNo7Chk="2";
				}
				else		if(shKind[iSH].Trim().Length==14)
				{
					if(strUnuseno=="")
						strUnuseno=shKind[iSH].Trim();
					if(strPerNo7Chk=="") strPerNo7Chk="3";
				}
				else
				{
					if(strPerNo7Chk=="") strPerNo7Chk="4";
				}
			}



			// Converts the year to the ROC calendar by subtracting 1911 and keeps three digits;
			// month and day are padded to two digits, so month 7 gives "07".
			tyear="0"+(System.DateTime.Now.Year-1911).ToString();
			if(tyear.Length>3) tyear=tyear.Substring(tyear.Length-3,3);

			tmonth="0"+System.DateTime.Now.Month.ToString();
			if(tmonth.Length>2) tmonth=tmonth.Substring(tmonth.Length-2,2);

			tday="0"+System.DateTime.Now.Day.ToString();
			if(tday.Length>2) tday=tday.Substring(tday.Length-2,2);
			
			tdate=tyear+tmonth+tday;
			maunit=labUnit.Text;
			mastatus=labStatus.Text;
			
			String s = "";

		
			if(labC.Text!="")
			mac=HttpUtility.HtmlDecode(labC.Text);
			else
			mac="";
			// Here each permit matches its own column exactly, not either of a pair as in strQ.
			s= " Where c_no=" + AddParam(com,labCNO.Text)
				+ " and place_no=" + AddParam(com,labPlace.Text.Substring(0,8))
				+ "    and Year=" + AddParam(com,labYear.Text) + " and season=" + AddParam(com,labSeason.Text)
				+ "    And toxic_no=" + AddParam(com,labToxicNO.Text.Substring(0,5)) + " ";

			if(strPerno!="")
			{
				s=s+" and HD_PER_NO="+AddParam(com,strPerno)+" ";
			}
			if(strPerno_1!="")
			{
				s=s+" and HD_PER_NO_1="+AddParam(com,strPerno_1)+" ";
			}
			if(strPerno1!="")
			{
				s=s+" and HD_PER1_NO="+AddParam(com,strPerno1)+" ";
			}
			if(strPerno1_1!="")
			{
				s=s+" and HD_PER1_NO_1="+AddParam(com,strPerno1_1)+" ";
			}
			if(strUnuseno!="")
			{
				s=s+" and HD_USE_NO="+AddParam(com,strUnuseno)+" ";
			}

			if(mac!="")
				s=s+" And consistenc="+AddParam(com,mac)+" ";
			if(mastatus!="")
				s=s+" And Status="+AddParam(com,mastatus)+" ";

			// Rewrites the filter for T_R_HANDLE_NEW column names and keeps the same parameter
			// names: " HD_PER_NO_1" becomes " PER_NO_1" and "HD_PER1_NO_1" becomes " PER_NO1_1".
			sSQLd=s.Replace(" HD_PER_NO"," PER_NO").Replace("HD_PER1_NO"," PER_NO1").Replace(" HD_USE_NO"," USE_NO");

			// The count runs on the same command, so its parameters follow those already added for
			// the filter.
			com.CommandText=strQ(3,com);
			SqlDataReader dr=com.ExecuteReader();
			if(dr.Read())
			{
				strSUM=dr["S"].ToString();
				dr.Close();
				com.Dispose();
				// A nonzero count means the season already has summary rows, so the header row
				// exists and is updated.
				if(strSUM!="0")
				{
				   
					// Keyin_date is written as an unpadded literal in year/month/day
					// hour:minute:second order.
					sSQLb=" Update T_R_HANDLE_NEW Set wname="+AddParam(com,sappname)+",Boss="+AddParam(com,sboss)+",last_unit="+AddParam(com,maunit)+",Keyin_name="+AddParam(com,sappname)+",last_Qty="+AddParam(com,labLastQty.Text.Trim())+","+
						"  Keyin_date='"+System.DateTime.Now.Year.ToString()+"/"+System.DateTime.Now.Month.ToString()+"/" +System.DateTime.Now.Day.ToString()
						+ " "+System.DateTime.Now.Hour.ToString()+":"+System.DateTime.Now.Minute.ToString()+":"+System.DateTime.Now.Second.ToString()
						+"', Status="+AddParam(com,mastatus)+" "+sSQLd;
					
					// Deletes this month's rows before the inserts, so saving again replaces the
					// month's records.
					sSQLhand=" Delete From T_R_SUMMARY_NEW "+s+" And Month="+AddParam(com,labMonth.Text.Trim())+" ";
					sSQLa=strSSQL(nu,num,mac,mastatus,strPerNo7Chk,strPerno,strPerno_1,strPerno1,strPerno1_1,strUnuseno,com);
			
				}
				else
				{
				  //save SQL into database
					sSQLb=" INSERT INTO T_R_HANDLE_NEW(C_NO, PLACE_NO, TOXIC_NO, YEAR, SEASON, PER_NO, PER_NO_1, PER_NO1, PER_NO1_1, USE_NO, "+
						"  APP_DATE,LAST_MONTH,LAST_QTY,wname,last_unit,consistenc,Keyin_name,Keyin_date,Status,Kind,boss) "+
						"  VALUES("+ AddParam(com,labCNO.Text.ToUpper()) +","+ AddParam(com,labPlace.Text.ToUpper().Substring(0,8))+","+AddParam(com,labToxicNO.Text.Substring(0,5))+
						", "+AddParam(com,labYear.Text)+","+AddParam(com,labSeason.Text)+","+AddParam(com,strPerno)+","+AddParam(com,strPerno_1)+","+AddParam(com,strPerno1)+","+AddParam(com,strPerno1_1)+","+AddParam(com,strUnuseno)+
						", '"+ tdate +"','',"+ lastQ +","+AddParam(com,sappname)+","+AddParam(com,maunit)+","+ AddParam(com,mac) + ","+AddParam(com,sappname)+", '"
						+System.DateTime.Now.Year.ToString()+"/"+System.DateTime.Now.Month.ToString()+"/" +System.DateTime.Now.Day.ToString()
						+ " "+System.DateTime.Now.Hour.ToString()+":"+System.DateTime.Now.Minute.ToString()+":"+System.DateTime.Now.Second.ToString()
						+"',"+ AddParam(com,mastatus) +",'"+strPerNo7Chk+"',"+AddParam(com,sboss)+") ";
					sSQLa=strSSQL(nu,num,mac,mastatus,strPerNo7Chk,strPerno,strPerno_1,strPerno1,strPerno1_1,strUnuseno,com);
		
				}
				// Header statement first, then the delete when there is one, then the row inserts.
				sSQLc=sSQLb+sSQLhand+sSQLa;

			}

			dr.Close();
			com.Dispose();

			// The batch runs with every parameter added above.
			com.CommandText=sSQLc;
			com.ExecuteNonQuery();
			com.Dispose();


			//取得pkid
			strPerno="Select Pkid From T_R_HANDLE_NEW "+sSQLd;
			// Uses the rewritten header filter with the parameters already on com.
			com.CommandText=strPerno;
			dr=com.ExecuteReader();
			if(dr.Read())
			{
				sSQLd="UC31-11.aspx?Aplace="+HttpUtility.HtmlDecode(labPlace.Text.Trim())+"&Aper_no="+labPerNo.Text.Trim()+"&Mode=mod&Pkid="+dr["Pkid"].ToString();
				dr.Close();
				con.Close();
				// Redirect ends the response, so the lines below run only when no Pkid is found.
				Response.Redirect(sSQLd);
			}
			dr.Close();
			com.Dispose();

			con.Close();
			

		}
	}

}
