/*
 * Lets a logged-in user look up an existing transport list by its list number or import/export
 * number, check whether it may still be changed, show its transport rows for editing, and then
 * submit the change. btnChkIn_Click drives the lookup: CheckMPower checks who owns the list and
 * records its Mtime kind in lbAppType. ModData then loads the header into table Mod1 and the
 * transport rows into table Mod2 of dsMod. Mod picks a state code from the date gap, and
 * ModSingleList or ModMtimesList turn that code into binding, row limits or an alert.
 * btnAppSend_Click validates the rows through CheckDataAll and switches to the print view, and
 * btnSend_Click allocates new list numbers through AutoListNo, inserts each changed row and
 * redirects to ResponseInfo.aspx.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using System.Net;

	using System.IO;
	/// <summary>
	///		DeliveFList 的摘要描述。
	/// </summary>
	public class DeliveFList : ShowPrintFList
	{
		protected System.Web.UI.WebControls.TextBox tbKeyinName;
		protected System.Web.UI.WebControls.TextBox tbOldAppNo;
		protected System.Web.UI.WebControls.TextBox tbAppDate;
		protected System.Web.UI.WebControls.TextBox tbCSetNo;
		protected System.Web.UI.WebControls.TextBox tbOCName;
		protected System.Web.UI.WebControls.TextBox tbOEmConP;
		protected System.Web.UI.WebControls.TextBox tbOTelLNo;
		protected System.Web.UI.WebControls.TextBox tbOTLExit;
		protected System.Web.UI.WebControls.TextBox tbOTLNo;
		protected System.Web.UI.WebControls.Panel pnlBtn;
		protected System.Web.UI.WebControls.Panel pnlTitle;
		protected System.Web.UI.WebControls.Panel pnlTable;
		protected System.Web.UI.WebControls.Panel pnlPrintList;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Label lbAppDate;
		/// <summary>
		/// Holds the Mtime code (S, N or V) that CheckMPower reads from the database; ModData, Mod,
		/// AutoListNo and btnSend_Click all branch on this text.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbAppType;
		protected System.Web.UI.WebControls.Repeater rptModData;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.Button btnSend;
		protected System.Web.UI.WebControls.Button btnChkIn;
		protected System.Web.UI.WebControls.Button btnAppSend;
		protected System.Web.UI.WebControls.Button btnGiveup;
		protected System.Web.UI.WebControls.Button btnBackMain;
		protected MagicAjax.UI.Controls.AjaxPanel AjaxPanel1;
		/// <summary>
		/// Filled by ModData with two tables: Mod1, the list header, and Mod2, the transport rows
		/// sorted by move date. Mod, ModMtimesList, ModDataControl and BindModData all read these
		/// tables by row and column position.
		/// </summary>
		public DataSet dsMod = new DataSet();
		protected System.Web.UI.WebControls.Label script;
		/// <summary>
		/// Validation messages that CheckDataAll collects for the alert in btnAppSend_Click. Each
		/// message ends with an escaped \n, which becomes a line break inside the JavaScript alert
		/// string.
		/// </summary>
		string strMes = "";
		protected System.Web.UI.WebControls.Label lbC_No;
		protected System.Web.UI.WebControls.Label test;
		/// <summary>
		/// This label's text, minus its last character, becomes the o or Lno value in several of
		/// btnSend_Click's redirects.
		/// </summary>
		protected System.Web.UI.WebControls.Label listno;
		protected System.Web.UI.WebControls.Label oan;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此置入使用者程式碼以初始化網頁
			test.Text=Server.HtmlEncode(Request["id"]);
			
			Session["PageAction"]="ToxicUC3/ToxicUC35/DeliveFList.aspx";

			// CNO and CName must both be in session; if either is missing, the user is sent back
			// to the login page.
			if(Session["CNO"]==null || Session["CName"]==null)//判斷是否已登入
			{
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>");
				Response.Redirect("../../Login.aspx"); //返回登入畫面
			}
  		// Only on first load is the application date set to today. lbAppDate is what the later
  		// date checks parse, and tbAppDate copies it for Mod.
  		if (!IsPostBack)
			{
				lbAppDate.Text=System.DateTime.Now.ToShortDateString();
				tbAppDate.Text=lbAppDate.Text;
				// Image is reset to 0 here and set to 1 by BindPrintList when the print view is
				// shown.
				Session["Image"]="0";
 			}
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
		/// 修改這個方法的內容。
		/// </summary> 
		private void InitializeComponent()
		{    
			this.btnChkIn.Click += new System.EventHandler(this.btnChkIn_Click);
			this.rptModData.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.rptModData_ItemDataBound);
			this.rptModData.ItemCommand += new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.rptModData_ItemCommand);
			this.btnAppSend.Click += new System.EventHandler(this.btnAppSend_Click);
			this.btnGiveup.Click += new System.EventHandler(this.btnGiveup_Click);
			this.btnBackMain.Click += new System.EventHandler(this.btnBackMain_Click);
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Looks up the entered number and shows its transport rows that can still be changed. Any
		/// exception from Mod or the steps after it is caught, such as reading row 0 of an empty
		/// lookup, and reported as a list that cannot be found or cannot take a supplementary list.
		/// </summary>
		private void btnChkIn_Click(object sender, System.EventArgs e)
		{	
			Label2.Visible=true;
			// Clearing the repeater first means a failed lookup leaves no rows from an earlier
			// search on screen.
			rptModData.DataSource="";
			rptModData.DataBind();
			try
			{
				// Spaces are removed before the blank check, so input made only of spaces counts
				// as empty.
				if (tbOldAppNo.Text.Replace(" ","")=="")
					Response.Write("<script>alert('請輸入聯單核章號碼或簽審編號!!')</script>");
				else
				{
					// The original contact boxes are cleared so they stay empty unless BindModData
					// fills them for this number.
					tbOCName.Text="";
					tbOEmConP.Text="";
					tbOTelLNo.Text="";
					tbOTLNo.Text="";
					tbOTLExit.Text="";
					Mod();
					// Some rows are locked: those whose ModItem text is longer than four
					// characters and starts with the cancel-transport marker. In such a row every
					// option and both edit boxes are disabled, rb4 is forced on and rb5 off, so
					// the row cannot be edited.
					for(int i=0;i<=rptModData.Items.Count-1;i++)
					{
						if(((Label)rptModData.Items[i].FindControl("ModItem")).Text.Length>4)
						{
							if(((Label)rptModData.Items[i].FindControl("ModItem")).Text.Substring(0,4)=="取消運送")
							{
								((RadioButton)rptModData.Items[i].FindControl("rb1")).Enabled=false;
								((RadioButton)rptModData.Items[i].FindControl("rb2")).Enabled=false;
								((RadioButton)rptModData.Items[i].FindControl("rb3")).Enabled=false;
								((RadioButton)rptModData.Items[i].FindControl("rb4")).Enabled=false;
								((CheckBox)rptModData.Items[i].FindControl("rb4")).Checked=true;
								((CheckBox)rptModData.Items[i].FindControl("rb5")).Checked=false;
								((RadioButton)rptModData.Items[i].FindControl("rb5")).Enabled=false;
								((TextBox)rptModData.Items[i].FindControl("tbMDate")).Enabled=false;
								((TextBox)rptModData.Items[i].FindControl("tbMoveW")).Enabled=false;

								
							}
						}
					}
				}
			}
			catch
			{
				rptModData.Visible=false;		
				Response.Write("<script>alert('查無此運送聯單資料或該聯單不能申請副聯，請重新輸入!!')</script>");
			}
		}
		#region Check Mod Data
		/// <summary>
		/// Runs only when CheckMPower accepts the number. The gap is the application date minus the
		/// earliest move date, which is row 0 of Mod2 because that table is sorted. A gap of zero
		/// or less gives M. A positive gap gives M1 for bulk packing (PackType SM) up to 3 days, M2
		/// for bulk packing beyond that, and M3 for any other packing. Example: application on day
		/// 10 with the earliest move on day 8 gives 2, so SM becomes M1; a move on day 5 gives 5
		/// and M2.
		/// </summary>
		public void Mod()
		{
			if(CheckMPower())
			{
			    ModData();
				// Column 25 of the header query is ListNo2. Reading row 0 throws when the header
				// lookup returned nothing, and btnChkIn_Click catches that.
				lbC_No.Text=dsMod.Tables["Mod1"].Rows[0].ItemArray[25].ToString(); //origimporter
				//離最早運送日期天數
				DateTime dSDateS=System.DateTime.Parse(tbAppDate.Text);				//申請日期
				DateTime dSDateM=System.DateTime.Parse(dsMod.Tables["Mod2"].Rows[0].ItemArray[0].ToString());	//最早運送日期
				TimeSpan dCount=dSDateS - dSDateM;									//差距Timespan
				int dSCount=dCount.Days;											//差距天數

				if(dSCount > 0)
				{
					// Column 1 of the header query is PackType; it is trimmed before the
					// comparison with SM.
					string strPackType=dsMod.Tables["Mod1"].Rows[0].ItemArray[1].ToString().Trim();
					if(strPackType=="SM")
					{
						if(dSCount <= 3)
							ViewState["ModState"]="M1";
						else
							ViewState["ModState"]="M2";
					}
					else
						ViewState["ModState"]="M3";
				}
				else
					ViewState["ModState"]="M";

				// S lists use only the state code; other kinds also weigh the latest move date in
				// ModMtimesList.
				if(lbAppType.Text=="S")
					ModSingleList(ViewState["ModState"].ToString());
				else
					ModMtimesList(ViewState["ModState"].ToString());
			}
		}

		/// <summary>
		/// Runs two lookups by the same number, matching it against either the five-part list
		/// number or the three-part import/export number. The first, ct, requires the list to
		/// belong to the session's PlaceNo and to be in state G. The second, ct2, requires an Mtime
		/// of V, N or S. Failing the first alerts that the list is under review or not the user's;
		/// failing the second alerts that the number is unknown. On success lbAppType takes the
		/// Mtime of the first ct2 row, which every later step branches on.
		/// </summary>
		private bool CheckMPower()
		{
			bool result=true;
			string strListNo=tbOldAppNo.Text;
			string strsql, strsql2;
			SqlDataAdapter oda, oda2;

			DataSet ds=new DataSet();

			strsql= " select ListNo2,OldListNo from List6App_1 where ((ListNo1+ListNo2+ListNo3+ListNo4+ListNo5)=@No" +
						" or (ListIENo1+ListIENo2+ListIENo3)=@No) and KeyinName=@PlaceNo" +
						" and state='G' ";

			strsql2= " select ListNo2,OldListNo,Mtime from List6App_1 where ((ListNo1+ListNo2+ListNo3+ListNo4+ListNo5)=@No" +
					" or (ListIENo1+ListIENo2+ListIENo3)=@No) and MTime in ('V','N','S') ";

			oda=new SqlDataAdapter(strsql,ToxicConn);
			oda.SelectCommand.Parameters.Add("@No",strListNo);
			oda.SelectCommand.Parameters.Add("@PlaceNo",Session["PlaceNo"].ToString());
			oda2=new SqlDataAdapter(strsql2,ToxicConn);
			oda2.SelectCommand.Parameters.Add("@No",strListNo);
			oda.Fill(ds,"ct");
			oda2.Fill(ds,"ct2");
			if(ds.Tables["ct"].Rows.Count==0)
			{
				result=false;
				// JavaScriptStringEncode stops quotes or line breaks in the typed number from
				// ending the alert's string literal early.
				Response.Write("<script>alert('無法變更[" + HttpUtility.JavaScriptStringEncode(tbOldAppNo.Text) + "]運送聯單資料，\\n原因為聯單審核中或無變更權限!!')</script>");
			}
			else
			{
				if(ds.Tables["ct2"].Rows.Count==0)
				{
					result=false;
					Response.Write("<script>alert('[" + HttpUtility.JavaScriptStringEncode(tbOldAppNo.Text) + "]查無此聯單號，\\n請確認您所輸入的聯單號碼是否正確!!')</script>");
				}
				else
					lbAppType.Text=ds.Tables["ct2"].Rows[0].ItemArray[2].ToString();//Mtime

			}
			oda.Dispose();
			oda2.Dispose();
			return result;
		}

		/// <summary>
		/// Builds and runs the header query (Mod1) and the transport-row query (Mod2) for the
		/// trimmed number, choosing filters by lbAppType. Both tables are added to dsMod under
		/// fixed names, so Mod and BindModData can read them right after this call.
		/// </summary>
		public void ModData()
		{
			string strsql1, strsql2="",strWhere="";
			SqlDataAdapter oda, oda2;
			strsql1="";
			// Column order matters here. Mod reads PackType at 1 and ListNo2 at 25, and
			// BindModData reads GOName at 14, GOEc at 16 and the three GOETel columns at 17 to 19.
			// The CASE expressions turn type codes 1 to 3 into display prefixes, and any other
			// code gives null.
			strsql1= @" select WayType, PackType, case GSPType when '1' then '許可證:' when '2' then '登記備查:' when '3' then '核可文件:' end as 'GSPType', GSPer_No, GoodsName, ConUnit, 
														Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, 
														case GOPType when '1' then '許可證:' when '2' then '登記備查:'   when '3' then '核可文件:' end as 'GOPType',GOPer_No, 
														GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, ApplyName,MTime,OldListNo,
														DvePnBkWay,ListNo2 
														from List6App_1 A left join op_company B on a.ListNo2=b.c_no" ;
			// Every branch uses the same number match; only the Mtime filter changes, and any kind
			// other than S or N is filtered as V.
			if(lbAppType.Text=="S")
			{
				strWhere=@" where ((ListIENo1+ListIENo2+ListIENo3)=@No" +
					" or (listno1+listno2+listno3+listno4+listno5)=@No)";
				strWhere=strWhere + " and MTime='S'";
			}
			else if(lbAppType.Text=="N")
			{
				strWhere=@" where ((ListIENo1+ListIENo2+ListIENo3)=@No" +
					" or (listno1+listno2+listno3+listno4+listno5)=@No)";
				strWhere=strWhere + " and MTime='N'";
			}
			else
			{
				strWhere=@" where ((ListIENo1+ListIENo2+ListIENo3)=@No" +
					" or (listno1+listno2+listno3+listno4+listno5)=@No)";
				strWhere=strWhere + " and MTime='V'";
			}
			strsql1 = strsql1 + strWhere ;
			

			if(lbAppType.Text=="N")
			{
				strsql2="";
				// Each MoveWt is printed with three decimals and then trimmed of trailing zeros by
				// testing its last one, two and three characters: 12.340 keeps two decimals as
				// 12.34, 12.500 keeps one as 12.5, and 12.000 falls through to 12. OldListNo gets
				// the supplementary-list suffix when the row's number differs from onumber, and
				// ono falls back to AutoNumber when onumber is null. The first half of the union
				// finds rows through the row their onumber points to; the second half finds rows
				// that match directly.
				strsql2= strsql2+ @" select Convert(Varchar(10),a.MoveDate,111) MoveDate,
										case when right(str(a.MoveWt,10,3),1) >0 then str(a.MoveWt,10,3)
										when right(str(a.MoveWt,10,3),2) >0 then str(a.MoveWt,10,2)
										when right(str(a.MoveWt,10,3),3) >0 then str(a.MoveWt,10,1)
										when right(str(a.MoveWt,10,3),3) <= 0 then str(a.MoveWt,10) 
										end MoveWt, 
										a.WtUnit,a.ModItem,a.AutoNumber [AutoNumber],
										case when a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5<>a.onumber
										then a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5+'(副聯)'
										else a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 end [OldListNo],
										 a.CarKind,a.ModItem,case when a.onumber is null then a.autonumber else a.onumber end ono
										from List6App_2  A left join List6App_1 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 
										left join list6app_2 c on  convert(varchar(36),a.onumber)=convert(varchar(36),c.AUTONUMBER)
										 where (((ListIENo1+ListIENo2+ListIENo3)=@No" +
										" or (c.listno1+c.listno2+c.listno3+c.listno4+c.listno5)=@No ) or " +
									    "c.onumber=@No  " +
									    " and Mtime ='N') and a.moditem not like '%(副聯變更)%' and a.moditem not like '%取消運送%'  " +
										" union All " +
										@" select Convert(Varchar(10),a.MoveDate,111) MoveDate,
										case when right(str(a.MoveWt,10,3),1) >0 then str(a.MoveWt,10,3) 
										when right(str(a.MoveWt,10,3),2) >0 then str(a.MoveWt,10,2)
										when right(str(a.MoveWt,10,3),3) >0 then str(a.MoveWt,10,1)
										when right(str(a.MoveWt,10,3),3) <= 0 then str(a.MoveWt,10) 
										end MoveWt, 
										a.WtUnit,a.ModItem,a.AutoNumber [AutoNumber],
										case when a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5<>a.onumber
										then a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5+'(副聯)'
										else a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										end [OldListNo],a.CarKind,a.ModItem,case when a.onumber is null then a.autonumber else a.onumber end ono 
										  from List6App_2  A left join List6App_1 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5  
										 where (((ListIENo1+ListIENo2+ListIENo3)=@No" +
										" or (A.listno1+A.listno2+A.listno3+A.listno4+A.listno5)=@No or a.onumber=@No) and Mtime ='N') and a.moditem not like '%(副聯變更)%' and a.moditem not like '%取消運送%'  " ;
			}
			else if(lbAppType.Text=="V")
			{
				strsql2="";
				// For V lists the first half returns the rows c whose onumber points at a matched
				// row a, not a itself. The second half returns the matched rows through a right
				// join on the header. Both halves leave out rows marked as a supplementary change
				// or a cancelled transport.
				strsql2=strsql2+  " select Convert(Varchar(10),c.MoveDate,111) MoveDate,case when right(str(c.MoveWt,10,3),1) >0 then str(c.MoveWt,10,3) when right(str(c.MoveWt,10,3),2) >0 then str(c.MoveWt,10,2) when right(str(c.MoveWt,10,3),3) >0 then str(c.MoveWt,10,1) when right(str(c.MoveWt,10,3),3) <= 0 then str(c.MoveWt,10) end MoveWt, c.WtUnit,c.ModItem,c.AutoNumber [AutoNumber],case when c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5<>c.onumber then c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5+'(副聯)' else c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5 end [OldListNo],c.CarKind,c.ModItem,case when c.onumber is null then c.autonumber else c.onumber end ono  " +
								" from list6app_2 a " +
								" left join list6app_1 b on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5  "+
								" join list6app_2 c on convert(varchar(36),c.onumber)=convert(varchar(36),a.autonumber) "+
								" where (((ListIENo1+ListIENo2+ListIENo3)=@No" +
								" or (A.listno1+A.listno2+A.listno3+A.listno4+A.listno5)=@No or a.onumber=@No" +
								") and Mtime ='V') " +
								"  and c.moditem not like '%(副聯變更)%' and c.moditem not like '%取消運送%'  " +
								" union All " +
								@" select Convert(Varchar(10),a.MoveDate,111) MoveDate,
										case when right(str(a.MoveWt,10,3),1) >0 then str(a.MoveWt,10,3) 
										when right(str(a.MoveWt,10,3),2) >0 then str(a.MoveWt,10,2)
										when right(str(a.MoveWt,10,3),3) >0 then str(a.MoveWt,10,1)
										when right(str(a.MoveWt,10,3),3) <= 0 then str(a.MoveWt,10) 
										end MoveWt, 
										a.WtUnit,a.ModItem,a.AutoNumber [AutoNumber]
										,case when a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5<>a.onumber
										then a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5+'(副聯)'
										else a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										end [OldListNo],a.CarKind,a.ModItem,case when a.onumber is null then a.autonumber else a.onumber end ono 
										  from List6App_2  A right join List6App_1 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5   "+
								
								"  where (((ListIENo1+ListIENo2+ListIENo3)=@No" +
								" or (A.listno1+A.listno2+A.listno3+A.listno4+A.listno5)=@No or a.onumber=@No" +
								") and Mtime ='V')  and a.moditem not like '%(副聯變更)%' and a.moditem not like '%取消運送%' " ;
			}
			else if(lbAppType.Text=="S")
			{
				strsql2="";
				// Same shape as the N query but with Mtime S. Here the supplementary-change filter
				// matches the marker text without the surrounding parentheses.
				strsql2= strsql2+ @" select Convert(Varchar(10),a.MoveDate,111) MoveDate,
										case when right(str(a.MoveWt,10,3),1) >0 then str(a.MoveWt,10,3)
										when right(str(a.MoveWt,10,3),2) >0 then str(a.MoveWt,10,2)
										when right(str(a.MoveWt,10,3),3) >0 then str(a.MoveWt,10,1)
										when right(str(a.MoveWt,10,3),3) <= 0 then str(a.MoveWt,10) 
										end MoveWt, 
										a.WtUnit,a.ModItem,a.AutoNumber [AutoNumber],
										case when a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5<>a.onumber
										then a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5+'(副聯)'
										else a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 end [OldListNo],
										 a.CarKind,a.ModItem,case when a.onumber is null then a.autonumber else a.onumber end ono
										from List6App_2  A left join List6App_1 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 
										left join list6app_2 c on 
									 convert(varchar(36),a.onumber)=convert(varchar(36),c.AUTONUMBER)
									 where (((ListIENo1+ListIENo2+ListIENo3)=@No" +
									" or (c.listno1+c.listno2+c.listno3+c.listno4+c.listno5)=@No ) or " +
								    "c.onumber=@No  " +
								    " and Mtime ='S') and a.moditem not like '%副聯變更%' and a.moditem not like '%取消運送%'  " +
									" union All " +
									@" select Convert(Varchar(10),a.MoveDate,111) MoveDate,
										case when right(str(a.MoveWt,10,3),1) >0 then str(a.MoveWt,10,3) 
										when right(str(a.MoveWt,10,3),2) >0 then str(a.MoveWt,10,2)
										when right(str(a.MoveWt,10,3),3) >0 then str(a.MoveWt,10,1)
										when right(str(a.MoveWt,10,3),3) <= 0 then str(a.MoveWt,10) 
										end MoveWt, 
										a.WtUnit,a.ModItem,a.AutoNumber [AutoNumber],
										case when a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5<>a.onumber
										then a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5+'(副聯)'
										else a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										end [OldListNo],a.CarKind,a.ModItem,case when a.onumber is null then a.autonumber else a.onumber end ono 
										  from List6App_2  A left join List6App_1 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5  
										 where (((ListIENo1+ListIENo2+ListIENo3)=@No" +
									" or (A.listno1+A.listno2+A.listno3+A.listno4+A.listno5)=@No or a.onumber=@No) and Mtime ='S') and a.moditem not like '%副聯變更%'"+
									" and a.moditem not like '%取消運送%'  " ;
			}
			else
			{
				// This fallback joins the header either on the row's own number or on its onumber,
				// and filters on Mtime S.
				strsql2= strsql2 + @" select Convert(Varchar(10),a.MoveDate,111) MoveDate,
										case when right(str(a.MoveWt,10,3),1) >0 then str(a.MoveWt,10,3)
										when right(str(a.MoveWt,10,3),2) >0 then str(a.MoveWt,10,2)
										when right(str(a.MoveWt,10,3),3) >0 then str(a.MoveWt,10,1)
										when right(str(a.MoveWt,10,3),3) <= 0 then str(a.MoveWt,10) 
										end MoveWt, 
										a.WtUnit,a.ModItem,a.AutoNumber [AutoNumber]
										,case when a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5<>a.onumber
										then a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5+'(副聯)'
										else a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5
										end [OldListNo],a.CarKind,a.ModItem,case when a.onumber is null then a.autonumber else a.onumber end ono 
										from List6App_2 " + 
									@" A left join List6App_1 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 " +
									" or a.onumber=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 " +
									" where (((ListIENo1+ListIENo2+ListIENo3)=@No" +
									" or (A.listno1+A.listno2+A.listno3+A.listno4+A.listno5)=@No or a.onumber=@No" +
									") and Mtime ='S') and moditem not like '%(副聯變更)%' and moditem not like '%取消運送%'";
			}
			// MoveDate is a yyyy/mm/dd string (style 111), so sorting the whole union by it is
			// chronological. Mod relies on row 0 being the earliest row, and ModMtimesList on the
			// last row being the latest.
			strsql2=strsql2 + " order by MoveDate";
			oda=new SqlDataAdapter(strsql1,ToxicConn);
			oda.SelectCommand.Parameters.Add("@No",tbOldAppNo.Text.Trim());
			oda2=new SqlDataAdapter(strsql2,ToxicConn);
			oda2.SelectCommand.Parameters.Add("@No",tbOldAppNo.Text.Trim());
			oda.Fill(dsMod,"Mod1");
			oda2.Fill(dsMod,"Mod2");
			oda.Dispose();
			oda2.Dispose();
		}
		
		/// <summary>
		/// M (no move date has passed yet) and M1 (bulk packing, at most 3 days past) show the
		/// rows. M2 and M3 only alert, and any other code does nothing.
		/// </summary>
		private void ModSingleList(string ModState)
		{
			switch(ModState)
			{
				case "M":
					BindModData();
					break;
				case "M1":
					BindModData();
					break;
				case "M2":
					Response.Write("<script>alert('[" + HttpUtility.JavaScriptStringEncode(tbOldAppNo.Text) + "]該聯單為散裝運送，\\n運送日期皆已超過法定3日，無法進行變更')</script>");
					break ;
				case "M3":
					Response.Write("<script>alert('[" + HttpUtility.JavaScriptStringEncode(tbOldAppNo.Text) + "]該聯單之運送日期已過，\\n無法進行變更')</script>");
					break;
			}
		}

		/// <summary>
		/// For multi-move lists the decision also uses the latest move date, taken from the last
		/// Mod2 row, which exists because Mod already read row 0. The gap is the application date
		/// minus that date. M2 goes ahead only while the latest move is at most 3 days past, and M3
		/// only while it is still in the future (gap below zero). Example: a latest move two days
		/// after the application date gives -2, so M3 binds the rows. When rows are shown for M1
		/// and M2, ModDataControl then limits each row.
		/// </summary>
		private void ModMtimesList(string ModState)
		{
			int dSCountM = dsMod.Tables["Mod2"].Rows.Count;
			DateTime dSDate=System.DateTime.Parse(lbAppDate.Text);							//申請日期
			DateTime dMDate=System.DateTime.Parse(dsMod.Tables["Mod2"].Rows[dSCountM-1].ItemArray[0].ToString());	//最晚運送日期
			TimeSpan dCount=dSDate - dMDate;												//差距Timespan
			int dSCount=dCount.Days;														//差距天數

			switch(ModState)
			{
				case "M":
					BindModData();
					break;
				case "M1":
					BindModData();
					ModDataControl();
					break;
				case "M2":
					if(dSCount <= 3)
					{
						BindModData();
						ModDataControl();
					}
					else
						Response.Write("<script>alert('[" + HttpUtility.JavaScriptStringEncode(tbOldAppNo.Text) + "]該聯單為散裝運送，\\n唯運送日期皆已超過法定3日，無法進行變更')</script>");
					break ;
				case "M3":
					if(dSCount <0)
						BindModData();
					else
						Response.Write("<script>alert('[" + HttpUtility.JavaScriptStringEncode(tbOldAppNo.Text) + "]該聯單之運送日期已過，\\n無法進行變更')</script>");
					break;
			}
		}
		
		/// <summary>
		/// Walks the repeater items and the Mod2 rows in step, which works because BindModData
		/// bound the repeater straight from Mod2. For each row the gap is the application date
		/// minus that row's move date. More than 3 days hides the row, 1 to 3 days disables rb1,
		/// rb2 and rb4, and zero or less leaves every option open. Example: a move 2 days before
		/// the application date leaves only rb3 and rb5 usable.
		/// </summary>
		private void ModDataControl()
		{
			//判斷每list是否執行變更
			int dSCountM = dsMod.Tables["Mod2"].Rows.Count;
			DateTime dSDateS=System.DateTime.Parse(lbAppDate.Text);						//申請日期
			DateTime dSDateM=System.DateTime.Today.Date;								//送貨日期
			int dCount=0;																//差距天數
			RadioButton rb1 =null,rb2=null,rb3=null,rb4=null,rb5=null;

			for(int i=0;i<=rptModData.Items.Count-1;i++)
			{
				dSDateM=System.DateTime.Parse(dsMod.Tables["Mod2"].Rows[i].ItemArray[0].ToString());	//取查詢運送日期
				TimeSpan Tcount=dSDateS - dSDateM;															//差距Timespan
				dCount=Tcount.Days;																			//算出天數差異

				rb1=(RadioButton)rptModData.Items[i].FindControl("rb1");
				rb2=(RadioButton)rptModData.Items[i].FindControl("rb2");
				rb3=(RadioButton)rptModData.Items[i].FindControl("rb3");
				rb4=(RadioButton)rptModData.Items[i].FindControl("rb4");
				rb5=(RadioButton)rptModData.Items[i].FindControl("rb5");
				
				if(dCount > 3)
					rptModData.Items[i].Visible=false;
				else
				{
					if ( dCount > 0)
					{
						rb1.Enabled=false;
						rb2.Enabled=false;
						rb4.Enabled=false;
					}
				}
			}
		}
		
		/// <summary>
		/// With no header row nothing is bound, and the contact boxes stay as btnChkIn_Click
		/// cleared them.
		/// </summary>
		public void BindModData()
		{
			if(dsMod.Tables["Mod1"].Rows.Count > 0)
			{
				tbOCName.Text = dsMod.Tables["Mod1"].Rows[0].ItemArray[14].ToString();
				tbOEmConP.Text = dsMod.Tables["Mod1"].Rows[0].ItemArray[16].ToString();
				tbOTelLNo.Text = dsMod.Tables["Mod1"].Rows[0].ItemArray[17].ToString();
				tbOTLNo.Text = dsMod.Tables["Mod1"].Rows[0].ItemArray[18].ToString();
				tbOTLExit.Text = dsMod.Tables["Mod1"].Rows[0].ItemArray[19].ToString();
				rptModData.DataSource = dsMod.Tables["Mod2"];
				rptModData.DataBind();
			}
		}
		#endregion
		/// <summary>
		/// When validation fails, emits a script that first calls one chkrb function per row and
		/// then alerts the collected messages. For row j (1-based), rbSelectIndex's result is
		/// parsed and increased by one to pick the function: a returned 2 for row 1 gives
		/// chkrb3(1).
		/// </summary>
		private void btnAppSend_Click(object sender, System.EventArgs e)
		{
			string strSMes="";
			if (!CheckDataAll())
			{
				int j=1;
				if (this.rptModData.Items.Count!=0)
				{
					while (j<=this.rptModData.Items.Count)
					{
						strSMes=strSMes+ "\nchkrb" + (int.Parse(rbSelectIndex("Index",j-1))+1) +
							"(" + j + ");\n" ;
						j=j+1;
					}
				}
				script.Visible=true;
				// The script goes out through a Label, whose text is written to the page without
				// encoding, so the script tags run in the browser.
				this.script.Text="<script>"+strSMes+"alert('"+strMes+"');</script>";
			}
			else
			{
				BindPrintList();
			}
		}

		/// <summary>
		/// Marks Session Image as 1, shows the print user control and hides the button, title and
		/// table panels. btnBack_Click later shows only the table again.
		/// </summary>
		public void BindPrintList()
		{
			this.Session["Image"]="1";
			showUserControl("1");
			this.pnlBtn.Visible=false ;
			this.pnlTable.Visible=false ;
			this.pnlTitle.Visible=false ;


		}

		/// <summary>
		/// Checks every repeater row and adds a numbered message for each failure, so all failures
		/// are reported together. A row fails when its changed date is earlier than the application
		/// date, or when its quantity text is exactly 0; a blank date counts as the application
		/// date and passes. The request also fails when every row has rb5 checked. That includes an
		/// empty repeater, where both counts are 0.
		/// </summary>
		private bool CheckDataAll()
		{
			bool result=true;	// 是否符合運送條件
			RadioButton rb5;
			TextBox tbMDate, tbMoveW;
			DateTime dSDateS=System.DateTime.Parse(lbAppDate.Text);						//申請日期
			DateTime dSDateM=System.DateTime.Today.Date;								//送貨日期
			int dSCount =	0;															//差距天數
			int cntCancel=0;															//取消選項次數
			for(int i=0;i<=this.rptModData.Items.Count-1;i++)
			{				
				// 檢查日期
				rb5=(RadioButton)this.rptModData.Items[i].FindControl("rb5");			//其他事項
				tbMDate=(TextBox)this.rptModData.Items[i].FindControl("tbMDate");		//變更日期
				tbMoveW=(TextBox)this.rptModData.Items[i].FindControl("tbMoveW");		//變更數量
				
				if(tbMDate.Text!="")
					dSDateM=System.DateTime.Parse(tbMDate.Text);
				else
					dSDateM=dSDateS;

				// Example: an application date of day 10 with a changed date of day 9 gives 1,
				// which fails; a changed date of day 10 gives 0 and passes.
				TimeSpan dCount=dSDateS - dSDateM;										//差距Timespan
				dSCount=dCount.Days;													//算出天數差異
				if(dSCount>0)
				{
					this.strMes=strMes+"-第"+(i+1)+"項"+"-變更日期需要為今日之後!\\n";
					result=false;
				}
				// 檢查數量
				if(tbMoveW.Text=="0")
				{
					// The test compares text, so only the exact entry 0 is rejected here.
					this.strMes=strMes+"-第"+(i+1)+"項"+"-變更數量不可為零!\\n";
					result=false;
				}
				// btnSend_Click skips rows that have rb5 checked, so at least one row must have a
				// different option.
				rb5=(RadioButton)this.rptModData.Items[i].FindControl("rb5");
				if (rb5.Checked==true)
					cntCancel+=1;
			}
			//cntCancel介於0~Items.count間，代表需至少執行一項變更
			if(cntCancel == this.rptModData.Items.Count)
			{
				strMes=strMes+"至少須要做一項變更，方可申請!\\n";
				result=false;
			}

			return result ;
		}

		/// <summary>
		/// Redirecting to the page itself starts a fresh GET, which drops the loaded rows and view
		/// state.
		/// </summary>
		private void btnGiveup_Click(object sender, System.EventArgs e)
		{
			string strurl="DeliveFList.aspx";             
			Response.Redirect(strurl);	
		}

		private void btnBackMain_Click(object sender, System.EventArgs e)
		{
			// Passing false lets the current request finish instead of ending at the redirect.
			Response.Redirect("../UC3-1.aspx",false);
		}

		/// <summary>
		/// Works on the last item already in Items, not on e.Item. For that item it shows the
		/// list-number labels, attaches the calendar picker to tbMDate, and wires rb1 to rb5 to
		/// their chkrb scripts. Each script gets Items.Count, that item's 1-based position, as its
		/// argument. Nothing is done while Items is empty.
		/// </summary>
		private void rptModData_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			if (this.rptModData.Items.Count!=0)
			{	
				//listno
				((Label)rptModData.Items[rptModData.Items.Count-1].FindControl("lbListNoMemo")).Visible = true ;
				((Label)rptModData.Items[rptModData.Items.Count-1].FindControl("lbListNo")).Visible = true ;
				
				((TextBox)rptModData.Items[rptModData.Items.Count-1].FindControl("tbMDate")).Attributes.Add("onclick","javascript:calendar(this);");
				((RadioButton)rptModData.Items[rptModData.Items.Count-1].FindControl("rb1")).Attributes.Add("onclick","chkrb1(" + 
					this.rptModData.Items.Count.ToString() + ")");
				((RadioButton)rptModData.Items[rptModData.Items.Count-1].FindControl("rb2")).Attributes.Add("onclick","chkrb2(" + 
					this.rptModData.Items.Count.ToString() + ")");
				((RadioButton)rptModData.Items[rptModData.Items.Count-1].FindControl("rb3")).Attributes.Add("onclick","chkrb3(" + 
					this.rptModData.Items.Count.ToString() + ")");
				((RadioButton)rptModData.Items[rptModData.Items.Count-1].FindControl("rb4")).Attributes.Add("onclick","chkrb4(" + 
					this.rptModData.Items.Count.ToString() + ")");
				((RadioButton)rptModData.Items[rptModData.Items.Count-1].FindControl("rb5")).Attributes.Add("onclick","chkrb5(" + 
					this.rptModData.Items.Count.ToString() + ")");
			}
		}

		/// <summary>
		/// Allocates the new list number and inserts one record for each row not marked rb5. For V
		/// lists it also calls wsTradeData, then redirects to ResponseInfo.aspx with query values
		/// that depend on lbAppType. Session flistno joins the five parts returned by
		/// AutoListNo(0), which also sets FileListNo.
		/// </summary>
		private void btnSend_Click(object sender, System.EventArgs e)
		{
			//產生聯單編號
			Session["flistno"]=AutoListNo(0)[0]+AutoListNo(0)[1]+AutoListNo(0)[2]+AutoListNo(0)[3]+AutoListNo(0)[4];
			//寫入異動資料
			for (int i=0;i<=rptModData.Items.Count-1;i++)
			{
				if (((RadioButton)rptModData.Items[i].FindControl("rb5")).Checked==false)
				{
					ExecInsert(i);
					// FileListNoAll collects each inserted number followed by a comma; the
					// redirects and lookups below drop the final comma with Substring.
					FileListNoAll=FileListNoAll + FileListNo + ",";
				}
			}

			//寄發申請副聯之聯單號碼
			if (lbAppType.Text=="V")
			{
				string strOrderNumber="";
				// A number starting with EPJ is used directly as the order number. Otherwise the
				// import/export number of the matching list is looked up, and the last row read is
				// kept.
				if (tbOldAppNo.Text.Substring(0,3)=="EPJ")
					strOrderNumber=tbOldAppNo.Text.Trim();
				else
				{
					// Single quotes are doubled so the typed number stays inside the SQL string
					// literal.
					string strsql2=" Select (listieno1+listieno2+listieno3) ListIENo from List6App_1 where (listno1+listno2+listno3+listno4+listno5)='" + tbOldAppNo.Text.Replace("'","''") + "'";
					SqlDataReader rd=Public.DataRd(strsql2);
					while (rd.Read()) strOrderNumber=rd["ListIENo"].ToString();
					rd.Close();
				}
				//執行快遞
				wsTradeData(strOrderNumber,"","修改","X");
			}
			// The else on the EPJ test belongs to that inner if. The else if that follows belongs
			// to the outer V test, so N, S and other kinds reach the later branches.
			if (lbAppType.Text=="V")
				if (tbOldAppNo.Text.Substring(0,3)=="EPJ")
				{
					string strouid="";
					char[] splitter = {','};
					string strListNos=FileListNoAll.Substring(0,FileListNoAll.Length-1);
					string[] arrListNo = strListNos.Split(splitter);
					for (int i=0;i<(arrListNo.Length-1);i++)
					{
							string strsql1=" Select onumber from List6App_2 where (listno1+listno2+listno3+listno4+listno5)='" + arrListNo[i].Trim().Replace("'","''") + "'";
							SqlDataReader rd1=Public.DataRd(strsql1);
							while (rd1.Read()) strouid=strouid + rd1["onumber"].ToString().Trim() + ",";
							rd1.Close();
					}
					// For EPJ lists, o carries every new number, comma-separated, and Lno carries
					// the original number.
					Response.Redirect("ResponseInfo.aspx?Lno=" + tbOldAppNo.Text + "&LnoType=FV&o=" + FileListNoAll.Substring(0,FileListNoAll.Length-1));
				}
				else
				{
					// FileListNoAll without its last comma is compared as one list number, and the
					// ListIENo of the last row read is kept in Session zoa.
					string strsql=" Select (listieno1+listieno2+listieno3) ListIENo from List6App_1 where (listno1+listno2+listno3+listno4+listno5)='" +
										   FileListNoAll.Substring(0,FileListNoAll.Length-1).Replace("'","''") + "'";
					SqlDataReader rd=Public.DataRd(strsql);
					while (rd.Read()) 
					{
						Session["zoa"]=rd["ListIENo"].ToString();
					}
					rd.Close();
					Response.Redirect("ResponseInfo.aspx?Lno=" + tbOldAppNo.Text + "&LnoType=F" +lbAppType.Text + "&o=" + listno.Text.Substring(0,listno.Text.Length-1)+"&oo=y");
				}
			else if (lbAppType.Text=="N")
				Response.Redirect("ResponseInfo.aspx?Lno=" + tbOldAppNo.Text + "&LnoType=FN&o=" + listno.Text.Substring(0,listno.Text.Length-1));
			else if (lbAppType.Text=="S")
				Response.Redirect("ResponseInfo.aspx?Lno=" + tbOldAppNo.Text + "&LnoType=FS&o=" + listno.Text.Substring(0,listno.Text.Length-1));
			else
			{
				string strouid="";
				string strsql=" Select onumber from List6App_2 where (listno1+listno2+listno3+listno4+listno5)='" +
										FileListNoAll.Substring(0,FileListNoAll.Length-1).Replace("'","''") + "'";
				SqlDataReader rd=Public.DataRd(strsql);
				while (rd.Read()) strouid=strouid + rd["onumber"].ToString().Trim() + ",";
				rd.Close();

				// Other kinds redirect with listno.Text, minus its last character, as Lno.
				Response.Redirect("ResponseInfo.aspx?Lno=" + listno.Text.Substring(0,listno.Text.Length-1) + "&LnoType=F");
			}
		}
		/// <summary>
		/// Sums the quantity in kilograms across the rows, then copies the V header row into
		/// List6App_1_log and updates its EPSState. A row with none of rb1, rb3 or rb4 checked adds
		/// its original weight; rb4 subtracts it; rb1 or rb3 add the new weight in the chosen unit.
		/// Example: 2 公噸 unchanged, 500 公斤 with rb4 and 3000 公克 with rb3 give 2000 - 500 + 3 =
		/// 1503.
		/// </summary>
		private void EPSStateUpdate()            
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
			float SumMoveWtVol=0;//耗用運送數量
			for(int i=0;i<rptModData.Items.Count;i++)
			{
				if (((CheckBox)rptModData.Items[i].FindControl("rb1")).Checked==false && ((CheckBox)rptModData.Items[i].FindControl("rb3")).Checked==false && ((CheckBox)rptModData.Items[i].FindControl("rb4")).Checked==false)
					SumMoveWtVol+=float.Parse(CheckMoveAmt(((Label)rptModData.Items[i].FindControl("lbMoveW")).Text,((Label)rptModData.Items[i].FindControl("lbMUnit")).Text).ToString());
				else if(((CheckBox)rptModData.Items[i].FindControl("rb4")).Checked==true)
						SumMoveWtVol-=float.Parse(CheckMoveAmt(((Label)rptModData.Items[i].FindControl("lbMoveW")).Text,((Label)rptModData.Items[i].FindControl("lbMUnit")).Text).ToString());
					else
						SumMoveWtVol+=float.Parse(CheckMoveAmt(((TextBox)rptModData.Items[i].FindControl("tbMoveW")).Text,((DropDownList)rptModData.Items[i].FindControl("ddlMUnit")).SelectedItem.Text).ToString());
			}
			//寫入運送聯單記錄
			string strSQL=" insert into List6App_1_log "+
						  " (AutoNumber,ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, ListIENo1, ListIENo2, ListIENo3, EPSState, MTime, "+
						  " SelfDesNo, AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, "+
						  "CCC_Code, GOPType, GOPer_No, GOC_No, GOCIP, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, "+
						  "MoveType, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit, "+
						  "GAPType, GAPer_No, GAC_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, "+
						  "StartPtC_No, StartPtName, StartPtAddr_City, StartPtAddr_Town, StartPtAddr_Road, StartPtAddr_Village, StartPtAddr_Neighbor, StartPtAddr_Lane, StartPtAddr_No, StartPtAddr_Floor, StartPtAddr_Room, "+
						  " EndPtC_No, EndPtName, EndPtAddr_City, EndPtAddr_Town, EndPtAddr_Road, EndPtAddr_Village, EndPtAddr_Neighbor, EndPtAddr_Lane, EndPtAddr_No, EndPtAddr_Floor, EndPtAddr_Room, ApplyName, KeyinName, AppDate, KeyinDate, State, DvePnBkWay, HandleDate, Handler, OldListNo, Note, LogDate) " +
						  " select AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, ListIENo1, ListIENo2, ListIENo3, "+
					      " EPSState, MTime, SelfDesNo, AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, "+
					      " CCC_Code, GOPType, GOPer_No, GOC_No, GOCIP, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, "+
				          " MoveType, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit, "+
				          " GAPType, GAPer_No, GAC_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, "+
				          " StartPtC_No, StartPtName, StartPtAddr_City, StartPtAddr_Town, StartPtAddr_Road, StartPtAddr_Village, StartPtAddr_Neighbor, StartPtAddr_Lane, StartPtAddr_No, StartPtAddr_Floor, StartPtAddr_Room, "+
				          " EndPtC_No, EndPtName, EndPtAddr_City, EndPtAddr_Town, EndPtAddr_Road, EndPtAddr_Village, EndPtAddr_Neighbor, EndPtAddr_Lane, EndPtAddr_No, EndPtAddr_Floor, EndPtAddr_Room, ApplyName, KeyinName, AppDate, KeyinDate, State, DvePnBkWay, HandleDate, Handler, "+
						  " OldListNo, Note, getdate()"+
						  " from List6App_1 where MTime='V' and listieno1+listieno2+listieno3=@ListIENo ";
			// chkEPSState runs while this string is being built, so its update and service call
			// happen before the log copy. Its bool result is written in its text form, True or
			// False.
			strSQL+="  update list6app_1 set EPSState='"+chkEPSState("G",tbOldAppNo.Text,SumMoveWtVol)+"' where MTime='V' and listieno1+listieno2+listieno3=@ListIENo ";
		
			SqlCommand myCommand = new SqlCommand(strSQL,myConnection);
			myCommand.Parameters.Add("@ListIENo",tbOldAppNo.Text.Trim());
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();

		}

		/// <summary>
		/// Writes MoveWQty into the transport row of the V list that has this import/export number,
		/// then reads that list's header with its rows. When strState is G and a row is found, it
		/// builds an XML document from three sections and submits it with CertificateWebService in
		/// mode U, returning that result. The header and detail sections come from stored
		/// procedures, and the authorization section has only empty columns. Otherwise it returns
		/// false.
		/// </summary>
		private bool chkEPSState(string strState,string ListIENo,float MoveWQty)
		{
			bool r=false;
			string strSql=" SELECT GSPer_No, GOCIP, CCC_Code, GoodsName, b.MoveDate FROM List6App_1 A left join List6App_2 B "+
						  " on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 "+
						  " where ListIENo1+ListIENo2+ListIENo3=@ListIENo and mtime='V' ";
			string strsql=" Update List6App_2 set MoveWt=@MoveWt where ListNo1+ListNo2+ListNo3+ListNo4+ListNo5=( select ListNo1+ListNo2+ListNo3+ListNo4+ListNo5 from list6app_1 where ListIENo1+ListIENo2+ListIENo3=@ListIENo and mtime='V')";
			SqlCommand myCommand = new SqlCommand(strsql, ToxicConn);
			myCommand.Parameters.Add("@MoveWt",MoveWQty.ToString());
			myCommand.Parameters.Add("@ListIENo",ListIENo.ToString());
			ToxicConn.Open();
			myCommand.ExecuteNonQuery();
	
			// The same command object is reused for the read, so it still carries both parameters;
			// the extra @MoveWt does not change the select.
			myCommand.CommandText=strSql;
			SqlDataReader myReader = myCommand.ExecuteReader();
			if(strState=="G" && myReader.Read())
			{
				// MyPolicy is set as the process-wide certificate policy before the service object
				// is created and called.
				ServicePointManager.CertificatePolicy=new ToxicWeb.I150_EPS.MyPolicy();
				ToxicWeb.I150_EPSService.EPS0020 myEPS=new ToxicWeb.I150_EPSService.EPS0020();
				DataSet ds=new DataSet();
				string strEPS1=" Execute usp_ByEPS_SqlToXml1 ";
						strEPS1+=" @ListIENo1=@ListIENo1 ";
						strEPS1+=" ,@ListIENo2=@ListIENo2 ";
						strEPS1+=" ,@ListIENo3=@ListIENo3 ";
						strEPS1+=" ,@GSPer_No=@GSPer_No ";
						strEPS1+=" ,@comp_ID=@comp_ID ";
						strEPS1+=" ,@MoveStartDate=@MoveStartDate ";
						// MoveDate is passed as a parameter only when the first row has one;
						// otherwise an empty literal is written into the call.
						if(myReader["MoveDate"].ToString()!="")
							strEPS1+=" ,@MoveDate=@MoveDate ";
						else
							strEPS1+=" ,@MoveDate=''";
						strEPS1+=" ,@AppDate=@AppDate ";
						strEPS1+=" ,@HandleDate=@HandleDate ";
						strEPS1+=" ,@ListNo2=@ListNo2 ";
						strEPS1+=" ,@comp_name='" + "" + "' ";
				SqlCommand cmdEPS1=new SqlCommand(strEPS1,ToxicConn);
				// The import/export number is split into 9, 4 and 1 characters, so it needs at
				// least 14.
				cmdEPS1.Parameters.Add("@ListIENo1",ListIENo.ToString().Substring(0,9));
				cmdEPS1.Parameters.Add("@ListIENo2",ListIENo.ToString().Substring(9,4));
				cmdEPS1.Parameters.Add("@ListIENo3",ListIENo.ToString().Substring(13,1));
				cmdEPS1.Parameters.Add("@GSPer_No",myReader["GSPer_No"].ToString());
				cmdEPS1.Parameters.Add("@comp_ID",myReader["GOCIP"].ToString().Trim());
				// Dates use the current culture's text form with the 上午 and 下午 markers removed.
				cmdEPS1.Parameters.Add("@MoveStartDate",System.DateTime.Parse(System.DateTime.Now.ToString()).ToString().Replace("上午","").Replace("下午",""));
				if(myReader["MoveDate"].ToString()!="")
					cmdEPS1.Parameters.Add("@MoveDate",myReader["MoveDate"].ToString().Replace("上午","").Replace("下午",""));
				cmdEPS1.Parameters.Add("@AppDate",System.DateTime.Now.ToString().Replace("上午","").Replace("下午",""));
				// Hour, minute and second are added without zero padding, so nine o'clock, five
				// minutes and three seconds read 9:5:3.
				cmdEPS1.Parameters.Add("@HandleDate",Public.DateParse("") + " " + System.DateTime.Now.Hour + ":" + System.DateTime.Now.Minute + ":" + System.DateTime.Now.Second);
				cmdEPS1.Parameters.Add("@ListNo2",this.lbC_No.Text);
						
				string strEPS2=" Execute usp_ByEPS_SqlToXml2 ";
						strEPS2+=" @CCC_Code=@CCC_Code ";
			      		strEPS2+=" ,@GoodsName=@GoodsName ";
						strEPS2+=" ,@WtUnit='"+""+"' ";
						strEPS2+=" ,@MoveWt=@MoveWt ";
				SqlCommand cmdEPS2=new SqlCommand(strEPS2,ToxicConn);
				// CCC_Code is cut to its first 15 characters before dots and dashes are removed.
				cmdEPS2.Parameters.Add("@CCC_Code",myReader["CCC_Code"].ToString().Substring(0,15).Replace(".","").Replace("-",""));
				cmdEPS2.Parameters.Add("@GoodsName",myReader["GoodsName"].ToString());
				cmdEPS2.Parameters.Add("@MoveWt",decimal.Parse(MoveWQty.ToString()).ToString());
				string strEPS3=" Select '' [CompanyID],'' [CompanyName],'' [EMail],'' [GoodsQty],'' [GoodsQtyUnit],'' [StartDate],'' [FinishDate] ";
				// The reader is closed before the adapters run on the same connection, because
				// ADO.NET refuses another command on a connection with an open reader unless MARS
				// is enabled.
				myReader.Close();
		      
				SqlDataAdapter myCommand1 = new SqlDataAdapter(cmdEPS1);
				myCommand1.Fill(ds,"HeaderSection");myCommand1.Dispose();
				myCommand1 = new SqlDataAdapter(cmdEPS2);
				myCommand1.Fill(ds,"DetailSection");myCommand1.Dispose();
				myCommand1 = new SqlDataAdapter(strEPS3,ToxicConn);
				myCommand1.Fill(ds,"AuthorizationSection");myCommand1.Dispose();
				StringWriter theWriter = new StringWriter();
				System.Web.UI.HtmlTextWriter htmlWriter = new System.Web.UI.HtmlTextWriter(theWriter);
				// The DataSet's three tables become the three named sections of the XML sent to
				// the service.
				ds.WriteXml(htmlWriter);
				r=myEPS.CertificateWebService(ListIENo.ToString(),theWriter.ToString(),"U");
			} 
			// Closing an already closed reader has no effect, so this one call covers both paths.
			myReader.Close();
			ToxicConn.Close();
			return r;
		}

		/// <summary>
		/// Converts an amount to kilograms by its unit: 公噸 is multiplied by 1000, 公斤 stays as is
		/// and 公克 is divided by 1000. For example, 2.5 公噸 gives 2500. Any other unit gives 0.
		/// </summary>
		private double CheckMoveAmt(string strAmt,string unit)
		{
			double result=0;
			
			switch (unit)
			{
				case "公噸":
					result=double.Parse(strAmt)*1000;
					break;
				case "公斤":
					result=double.Parse(strAmt);
					break;
				case "公克":
					result=double.Parse(strAmt)/1000;
					break;
			}
			return result;
		}

		/// <summary>
		/// Builds a new list number from the old one's parts plus a fresh serial. For non-V lists
		/// the parts come from tbOldAppNo; for V lists they come from the lbListNo label of the
		/// repeater item at index. Either source needs at least 15 characters: 2 from position 0, 8
		/// from 2 and 5 from 10. The year part is the ROC year (Gregorian year minus 1911) in three
		/// digits. FileListNo receives the joined number: 2 + 8 + 5 + 3 + 4 = 22 characters.
		/// </summary>
		public string[] AutoListNo(int index)
		{
		    PageInit();
			string strGovNo="";
			if(lbAppType.Text!="V")
				strGovNo=tbOldAppNo.Text.Substring(0,2);
			else
				strGovNo=((Label)this.rptModData.Items[index].FindControl("lbListNo")).Text.Substring(0,2);
			ViewState["GovNo"]=strGovNo ;
			if (strGovNo=="")
				Response.Redirect("DeliveFList.aspx");

			string strFac_No="" ;
			if(lbAppType.Text!="V")
				strFac_No=tbOldAppNo.Text.Substring(2,8);
			else
				strFac_No=((Label)this.rptModData.Items[index].FindControl("lbListNo")).Text.Substring(2,8);

			string strToxicNo="" ;
			if(lbAppType.Text!="V")
				strToxicNo=tbOldAppNo.Text.Substring(10,5);
			else
				strToxicNo=((Label)this.rptModData.Items[index].FindControl("lbListNo")).Text.Substring(10,5);

			string strYear="" ;
			int intYear=System.DateTime.Now.Year;
			int iYear=intYear-1911;
			// Before 2011 the ROC year has two digits, so 99 becomes 099; from 2011 on it is 100
			// or more.
			if (intYear <2011)
				strYear="0"+iYear.ToString();
			else
				strYear=iYear.ToString();

			string strListNo5="";
			string strsql="";
			// The serial comes back through the @@New_ID output variable, which is declared
			// Char(4), so it is four characters and padded if shorter.
			strsql+=" Declare @@New_ID as Char(4), @Fac_No Char(8),@Year Char(3),@SGVOT Char(2),@ToxicNo char(5)";
			strsql+=" Set @Fac_No=@pFac_No";
			strsql+=" Set @Year=@pYear";
			strsql+=" Set @SGVOT=@pSGVOT";
			strsql+=" Set @ToxicNo=@pToxicNo";
			strsql+=" Execute usp_List6App_GetNew_ID  @Fac_No,@Year,@SGVOT,@ToxicNo,@@New_ID OUTPUT ";
			strsql+=" Select @@New_ID";
			SqlDataAdapter myCommand = new SqlDataAdapter(strsql, ToxicConn);
			myCommand.SelectCommand.Parameters.Add("@pFac_No",strFac_No);
			myCommand.SelectCommand.Parameters.Add("@pYear",strYear);
			myCommand.SelectCommand.Parameters.Add("@pSGVOT",strGovNo);
			myCommand.SelectCommand.Parameters.Add("@pToxicNo",strToxicNo);
			DataSet ds=new DataSet();
			myCommand.Fill(ds,"NewID");
			strListNo5=ds.Tables["NewID"].Rows[0].ItemArray[0].ToString();

			string[] returnAutoListNo;
			returnAutoListNo=new string[5] {strGovNo,strFac_No,strToxicNo,strYear,strListNo5};

			FileListNo=returnAutoListNo[0]+returnAutoListNo[1]+returnAutoListNo[2]+returnAutoListNo[3]+returnAutoListNo[4];

			return returnAutoListNo;
		}


		private void rptModData_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
		{
		}

		/// <summary>
		/// Leaves the print list and shows the editing table again. The button and title panels
		/// that BindPrintList hid stay hidden.
		/// </summary>
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			this.pnlPrintList.Visible=false ;
			this.pnlTable.Visible=true ;
		}
	}
}
