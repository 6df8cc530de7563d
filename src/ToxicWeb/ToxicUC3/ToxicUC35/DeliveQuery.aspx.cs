/*
 * Searches declaration records in the List6App tables and shows them in a grid. The Tms
 * query-string value picks one of five modes (S, V, N, A or F). That mode sets the title and which
 * filters are enabled through strTitle, the SQL that DataBing builds, and the grid columns that
 * btnOutput reveals. On first load Page_Load fills the ROC-year, month and day drop-downs through
 * BindDate and ddlIndex, and WstDate later turns those selections into the query's date bounds. A
 * grid command stores the chosen number in Session["LookLNo"] and redirects to a detail page
 * chosen by record kind and approval state.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	
	/// <summary>
	///		DeliveQuery 的摘要描述。
	/// </summary>
	public class DeliveQuery : System.Web.UI.Page
	{
		//預設資料庫連結
		protected SqlConnection ToxicConn = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
	
		/// <summary>
		/// Panel1 holds the search form and Panel2 holds the results. btnSearch_Click and
		/// btnReturn_Click toggle them in opposite directions.
		/// </summary>
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.TextBox txtAppNo;
		protected System.Web.UI.WebControls.TextBox txtListNo;
		protected System.Web.UI.WebControls.TextBox txtOCName;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.Button btnGoMainweb;
		protected System.Web.UI.WebControls.DataGrid dtgListTable;
		protected System.Web.UI.WebControls.Button btnRenew;
		/// <summary>
		/// The selected item's text is compared with the literal "-------無-------" to decide
		/// whether a government-name LIKE filter is added to the query.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlGov;
		protected System.Web.UI.WebControls.Button btnReturn;
		protected System.Web.UI.WebControls.Label lblReTitle;
		/// <summary>
		/// The four year/month drop-downs hold ROC years and plain month numbers as text. Their day
		/// lists are rebuilt from them, and WstDate reads all three to form a date.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlYearE;
		protected System.Web.UI.WebControls.DropDownList ddlYearS;
		protected System.Web.UI.WebControls.DropDownList ddlMonS;
		protected System.Web.UI.WebControls.DropDownList ddlDayS;
		protected System.Web.UI.WebControls.DropDownList ddlDayE;
		protected System.Web.UI.WebControls.DropDownList ddlMonE;
		/// <summary>
		/// A selected value of "-----不分類-----" means no filter. Any other value adds a CASE
		/// expression that is compared with the item's text.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlAppType;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label LabListNo;
		/// <summary>
		/// A value other than "-----不分類-----" adds a State equality filter, compared against the
		/// trimmed selected value.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlState;

		/// <summary>
		/// Runs on every request. The session check and the title update happen on postbacks too,
		/// but the date lists are built and defaulted only on the first load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Reads Tms without a null test. Every request therefore needs a Tms value, even
			// though a later line checks it for null.
			Session["PageAction"] = "ToxicUC3/ToxicUC35/DeliveQuery.aspx?Tms=" + Request.QueryString["Tms"].ToString();
			
			//Session檢查
			if(Session["CNO"] == null || Session["CName"] == null)
			{
				// Both CNO and CName must be in the session. When either is missing, the browser
				// is sent to the login page.
				RegisterStartupScript("Startup", "<script>alert('您尚未登入!\n')</script>");
				Response.Redirect("../../Login.aspx");
			}
			//設定標題文字
			if(Request.QueryString["Tms"] != null)
				lblReTitle.Text = strTitle(Request.QueryString["Tms"].ToString());
			else
				lblReTitle.Text = "" ;
			//繫結月資料
			if(!IsPostBack)
			{	//繫結年份、月份
				// The order matters. The day lists need a selected year and month already bound:
				// BindDate leaves the year at index 1, and the month at index 0 ("1"). For
				// example, when the current ROC year is 113, the day lists are built for year 93,
				// month 1, so both hold 31 entries until a month change rebinds them.
				BindDate(ddlYearS,"Y","","");
				BindDate(ddlMonS,"M","","");
				BindDate(ddlDayS,"D",ddlYearS.SelectedItem.Text,ddlMonS.SelectedItem.Text);
			
				BindDate(ddlYearE,"Y","","");
				BindDate(ddlMonE,"M","","");
				BindDate(ddlDayE,"D",ddlYearE.SelectedItem.Text,ddlMonE.SelectedItem.Text);
			//設定預設值
			//年份
				ddlYearS.SelectedIndex=ddlIndex(ddlYearS,"Y");
				// The defaults overwrite the index that BindDate chose. When the current year or
				// month text isn't in the list, ddlIndex returns 0.
				ddlYearE.SelectedIndex=ddlIndex(ddlYearE,"Y");
			//月份
				ddlMonS.SelectedIndex=ddlIndex(ddlMonS,"M");
				// Only ddlDayE gets a default day, today's number. ddlDayS keeps index 0, which is
				// day 1.
				ddlMonE.SelectedIndex=ddlIndex(ddlMonE,"M");
			//日期
				ddlDayE.SelectedIndex=ddlIndex(ddlDayE,"D");
				
			}
		}
	
	//檔案下載連結
		public string GetFileUrl(object fn, string type)
		{
			// fn is a data-bound value. Its ToString() output is trimmed before any check, so
			// surrounding spaces don't affect the pattern test or the substrings.
			string filename = fn.ToString().Trim();
			string filepath = "";
		
			//產生四碼目錄路徑
			if(type == "1")
				if(System.Text.RegularExpressions.Regex.IsMatch(filename,"^[A-Z0-9]{8}"))
				{
					// Type "1" builds a download path only when the first 8 characters are
					// uppercase letters or digits. The path nests a 3-character folder inside an
					// 8-character folder. For example, upPath "/up" and file "AB12CD34X.pdf" give
					// "/up/DeliveList/AB1/AB12CD34/AB12CD34X.pdf".
					String upPath = ConfigurationSettings.AppSettings["upPath"] + "/DeliveList/";
					String Path = upPath  + filename.Substring(0,3) + "/";
					String TimePath = Path + filename.Substring(0,8) + "/";
					filepath = TimePath + filename;
				}
			    else
			        filepath = "";
			//產生查詢
			else if (type == "2")
			{
				// Types "2" and "3" return fixed link captions, but only for a non-empty value.
				// Any other type, or an empty value, returns "".
				if(filename != "")
					filepath = "查詢";
			}
			//產生列印聯單
			else if(type == "3")
			{
				if(filename != "")
					filepath = "列印聯單";
			}
				
			// The result is always a string, never null, so a binding expression can use it
			// directly.
			return filepath;
		}
		

		#region Web Form 設計工具產生的程式碼
		/// <summary>
		/// InitializeComponent must run before base.OnInit. It wires Page_Load and the control
		/// events that the page lifecycle raises later.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// 包含此為 ASP.NET Web Form 設計工具所需的呼叫。
			//
			InitializeComponent();
			// Only after this call does the base page go on with its own initialisation for this
			// request.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		/// 修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ddlGov.SelectedIndexChanged += new System.EventHandler(this.ddlGov_SelectedIndexChanged);
			this.ddlMonS.SelectedIndexChanged += new System.EventHandler(this.ddlMonS_SelectedIndexChanged);
			this.ddlMonE.SelectedIndexChanged += new System.EventHandler(this.ddlMonE_SelectedIndexChanged);
			this.ddlAppType.SelectedIndexChanged += new System.EventHandler(this.ddlAppType_SelectedIndexChanged);
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.btnRenew.Click += new System.EventHandler(this.btnRenew_Click);
			this.btnGoMainweb.Click += new System.EventHandler(this.btnGoMainweb_Click);
			this.dtgListTable.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgListTable_ItemCommand);
			this.dtgListTable.SelectedIndexChanged += new System.EventHandler(this.dtgListTable_SelectedIndexChanged);
			this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

//搜尋程式區---------------------------------------------------
		#region 搜尋載入資料
		//搜尋按鈕
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// DataBing runs first. It binds the grid and sets column visibility before the results
			// panel is shown.
			DataBing();
			// The results view replaces the search form. btnReturn_Click reverses exactly these
			// visibility changes, apart from dtgListTable.
			Panel2.Visible =true;
			dtgListTable.Visible =true;
			Label1.Visible=true;
			Panel1.Visible =false;
			btnReturn.Visible =true;

		}
		
		//重新查詢
		private void btnRenew_Click(object sender, System.EventArgs e)
		{
			// Resets the text filters and the start and end year/month to the defaults. ddlDayS,
			// ddlAppType and ddlState keep their current selection.
			ddlGov.SelectedIndex=0;
		txtAppNo.Text="";
		txtListNo.Text="";
		txtOCName.Text="";
		// ddlDayS and ddlDayE are not rebuilt here. Their item lists still belong to the month
		// they were last bound for, and ddlDayE is simply set to today's day number if it is
		// present.
		ddlYearS.SelectedIndex=ddlIndex(ddlYearS,"Y");
		ddlMonS.SelectedIndex=ddlIndex(ddlMonS,"M");
			ddlYearE.SelectedIndex=ddlIndex(ddlYearE,"Y");

			// After this, the end month is the current month, but ddlDayE's items still come from
			// the previous BindDate call.
			ddlMonE.SelectedIndex=ddlIndex(ddlMonE,"M");
			ddlDayE.SelectedIndex=ddlIndex(ddlDayE,"D");

		}
		
		/// <summary>
		/// Hides the results and shows the search form again. The grid keeps its data, so a later
		/// search rebinds it.
		/// </summary>
		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			// These settings mirror the visibility changes made by btnSearch_Click.
			Label1.Visible=false;
			Panel1.Visible =true;
			Panel2.Visible =false;
			btnReturn.Visible =false;
		}
		//txtKey:多次專區,單次專區 ,A:副聯 
		private void btnOutput()
		{
			//多次專區副聯,單次專區副聯
			if(Request.QueryString["Tms"].ToString()=="A")
				dtgListTable.Columns[9].Visible=true;
			//多次專區隱藏
			if(Request.QueryString["Tms"].ToString()=="S")
			{
				// Columns 17 and 18 are positions in the grid's declared column list. Those
				// positions must stay the same for this mapping to keep working.
				dtgListTable.Columns[17].Visible =true;
				dtgListTable.Columns[18].Visible =true;
			}
			
			// The result is trimmed before matching, unlike the two checks above it. The switch
			// decides the final visibility of columns 17 and 18 for every listed mode, and any
			// other Tms leaves the columns as declared.
			switch(Request.QueryString["Tms"].ToString().Trim())
			{
			//多次專區隱藏
			//異動申報與副聯
				case "A":
					// Mode A reveals column 9 as well as columns 17 and 18.
					dtgListTable.Columns[9].Visible=true;
					dtgListTable.Columns[17].Visible =true;
					dtgListTable.Columns[18].Visible =true;
					break;
				// Mode S reveals both columns 17 and 18.
				case "S":
					dtgListTable.Columns[17].Visible =true;
					dtgListTable.Columns[18].Visible =true;
					break;
				//多次專區隱藏
				//多次專區
				case "N":
					// Mode N reveals column 17 and hides column 18.
					dtgListTable.Columns[17].Visible =true;
					dtgListTable.Columns[18].Visible =false;
					break;
				//輸入輸出專區隱藏
				//所有副聯申報
				case "F":
					// Modes F and V hide both columns.
					dtgListTable.Columns[17].Visible =false;
					dtgListTable.Columns[18].Visible =false;
					break;
				// Mode V hides both columns, the same as mode F.
				case "V":
					dtgListTable.Columns[17].Visible =false;
					dtgListTable.Columns[18].Visible =false;
					break;
			}
		
		}

		//返回列印聯單
		private void btnGoMainweb_Click(object sender, System.EventArgs e)
		{
			// The false argument keeps the current request running instead of aborting the thread.
			// Any code after the redirect in this request still executes.
			Response.Redirect("../UC3-1.aspx",false);
		}

		//月批次
		private void ddlMonS_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing the list is required because BindDate inserts items without removing old
			// ones. Without it, the new days would be added on top of the old list.
			ddlDayS.Items.Clear();
			// Rebuilds the start-day list for the selected ROC year and month. For example, 113
			// and 2 give February 2024, which is 29 days.
			BindDate(ddlDayS,"D",ddlYearS.SelectedItem.Text,ddlMonS.SelectedItem.Text);
		}
		//月批次
		private void ddlMonE_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The same rebuild for the end range. The selected day falls back to the first item
			// because the old items are gone.
			ddlDayE.Items.Clear();
			// Uses the end year and month, so the end date can come from a different month length
			// than the start date.
			BindDate(ddlDayE,"D",ddlYearE.SelectedItem.Text,ddlMonE.SelectedItem.Text);
		}
		

		//標題文字
		private string strTitle(string strQs)
		{
		//txtKey:多次專區N,副聯F,單次專區S 
			string strQ="";

			// For example, "F" disables both the declaration-type filter and the state filter and
			// returns "副聯". "V" changes no control.
			switch (strQs)
			{
				case "S":	//單次專區
					ddlAppType.Enabled =true;
					LabListNo.Visible =true;
					strQ="單次";
					break;
				case "F":	//副聯
						ddlAppType.Enabled =false;
						ddlState.Enabled =false;
					strQ="副聯";
					break;
				case "V":
					strQ="輸入輸出";
					break;
				case "N":
					ddlAppType.Enabled =false;
					strQ="多次";
					break;
				case "A":
					ddlAppType.Enabled =true;
					strQ="";
					break;
			}
			return strQ;

		}
		
		//執行Search,讀出資料到DataGrid中
		private void DataBing()
		{
			// At most one branch below applies. The "+=" in the A and F branches therefore appends
			// to an empty string.
			string strQuery="";
			SqlCommand myCommand = new SqlCommand();
			SqlDataAdapter myAdapter;
			DataSet dsPosts = new DataSet();

//查詢資料------------------------------------------------

			//單次-------------------------------------------
			if((Request.QueryString["Tms"] !=null)&&(Request.QueryString["Tms"]=="S" || Request.QueryString["Tms"]=="V"))
			{
				// Mode S or V selects from List6App_1 joined to GOVT. It concatenates the five
				// ListNo parts into one number and turns the MTime, AppType and State codes into
				// display text.
				strQuery =" Select  a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5  ListNo,a.GOName , ";
				strQuery +="\tb.GOVABR,case a.MTime  when 'S' then '單次運送' when 'N' then '多次運送' when 'V' then '輸出輸入' End as MTime, ";
				// AppDate is rendered as an ROC date followed by the time. For example, 2024-03-05
				// 14:07:09 becomes "1130305 14:07:09": Year-1911, then characters 6-7 and 9-10 of
				// style 111 (yyyy/mm/dd), then the last 9 characters of style 120, which include
				// the leading space. HandleDate becomes "--" while State is 'W'.
				strQuery +="\ta.selfDesNo,case a.AppType when 'G' then case when a.Mtime='V' and substring(a.ListIENo1,6,1)='1' then '輸出申報'  when a.Mtime='V' and substring(a.ListIENo1,6,1)='2' then '輸入申報' else case when substring(a.ListIENo1,6,1)='1'then '輸出申報' when substring(a.ListIENo1,6,1)='2' then '輸入申報' else '一般申報' end end when 'M' then '變更申報' End as AppType,a.WayType,"+
					"Convert(varchar(3),Year(a.AppDate)-1911)+substring(Convert(varchar(10),a.AppDate,111),6,2)+substring(Convert(varchar(10),a.AppDate,111),9,2)+right(Convert(varchar(20),a.AppDate,120),9) AppDate, "+
					"Case When a.State ='W' Then '--' else Convert(varchar(3),Year(HandleDate)-1911)+substring(Convert(varchar(10),HandleDate,111),6,2)+substring(Convert(varchar(10),HandleDate,111),9,2)+right(Convert(varchar(20),HandleDate,120),9) end as HandleDate,a.ListNo2,a.GoodsName,a.ListNo4,"+
					"case a.State when 'G' then '核准' when 'W' then '審核中' when 'D' then '退件' End State,a.Note,"+
					"case when isnull(a.ListIENo1+a.ListIENo2+a.ListIENo3,'')<>'' then a.ListIENo1+a.ListIENo2+a.ListIENo3 else '' end ListIENo,a.mtime m,'' SM, a.TrPlan ,a.ExDoc ";
				strQuery += " From List6App_1 a ";
				strQuery += " Left Join GOVT b on a.ListNo1=b.GOVNO where 1=1 ";
				// The list-number text matches either the concatenated list number or the
				// concatenated ListIENo parts. Both are substring LIKE tests, so an empty box
				// matches any non-null value.
				strQuery	+=	"\tand ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 like '%'+@ListNo+'%'";
				strQuery	+=	"\tor  a.ListIENo1+a.ListIENo2+a.ListIENo3 like '%'+@ListNo+'%')";
				strQuery	+=	"\tand a.GOName like '%'+@OCName+'%'";
				// Inside this branch, V limits MTime to 'V' and S accepts both 'S' and 'V'.
				if((Request.QueryString["Tms"] !=null)&&(Request.QueryString["Tms"]=="N" || Request.QueryString["Tms"]=="V"))
					strQuery	+=	" and a.MTime =@Tms";
				else if((Request.QueryString["Tms"] !=null)&&(Request.QueryString["Tms"]=="S"))
					strQuery += " and a.MTime in ('S','V') ";
				strQuery	+=	" and a.selfDesNo like '%'+@AppNo+'%'";
				strQuery		+=	" and (a.AppDate>=@DateS and a.AppDate<=@DateE)";
				// The owner test compares ListNo2 with the session's CNO, or KeyinName with
				// PlaceNo. The N and A branches instead use PlaceNo on both sides.
				strQuery		+=	" and (ListNo2=@CNO or KeyinName=@PlaceNo)";
				// The filter recomputes the same ListIENo1 sixth-character rule as the displayed
				// AppType. For example, a V row whose ListIENo1 has '1' at position 6 matches
				// "輸出申報".
				if(ddlAppType.SelectedValue!="-----不分類-----")
					strQuery	+= " and (case when a.Mtime='V' and substring(a.ListIENo1,6,1)='1' then '輸出申報' when a.Mtime='V' and substring(a.ListIENo1,6,1)='2' then '輸入申報' else '一般申報' End)=@AppType ";
				if(ddlGov.SelectedItem.Text!="-------無-------")
					strQuery	+=	" and b.govname like '%'+@Gov+'%' ";
				if(ddlState.SelectedValue!="-----不分類-----")
					strQuery +=" and a.State=@State\t";

				// Only the list number is trimmed. The name and the application number are passed
				// as typed.
				myCommand.Parameters.Add(new SqlParameter("@ListNo", txtListNo.Text.Trim()));
				myCommand.Parameters.Add(new SqlParameter("@OCName", txtOCName.Text));
				myCommand.Parameters.Add(new SqlParameter("@Tms", Request.QueryString["Tms"].ToString()));
				myCommand.Parameters.Add(new SqlParameter("@AppNo", txtAppNo.Text));
				// WstDate sends the bounds as text. The start is at 00:00:00 and the end at
				// 23:59:59, so both boundary days are included.
				myCommand.Parameters.Add(new SqlParameter("@DateS", WstDate(ddlYearS,ddlMonS,ddlDayS)));
				myCommand.Parameters.Add(new SqlParameter("@DateE", WstDate(ddlYearE,ddlMonE,ddlDayE)));
				// Session["CNO"] was checked in Page_Load. Session["PlaceNo"] is read without a
				// null test.
				myCommand.Parameters.Add(new SqlParameter("@CNO", Session["CNO"].ToString()));
				myCommand.Parameters.Add(new SqlParameter("@PlaceNo", Session["PlaceNo"].ToString()));
				// @AppType is added only when its clause was added. That keeps the parameter list
				// and the SQL text in step.
				if(ddlAppType.SelectedValue!="-----不分類-----")
					myCommand.Parameters.Add(new SqlParameter("@AppType", ddlAppType.SelectedItem.Text));
				myCommand.Parameters.Add(new SqlParameter("@Gov", ddlGov.SelectedItem.Text));
				myCommand.Parameters.Add(new SqlParameter("@State", ddlState.SelectedValue.Trim()));

			}			

			//多次-------------------------------------------
			if((Request.QueryString["Tms"] !=null)&&(Request.QueryString["Tms"]=="N"))
			{
				// Mode N uses the same columns as the S/V branch. Its AppType is a plain G/M
				// mapping, without the ListIENo1 export/import rule.
				strQuery =" Select  a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5  ListNo,a.GOName , ";
				strQuery +=" b.GOVABR,case a.MTime  when 'S' then '單次運送' when 'N' then '多次運送' when 'V' then '輸出輸入' End as MTime, ";
				strQuery +=" a.selfDesNo, ";
				strQuery +=" case a.AppType when 'G' then '一般申報' when 'M' then '變更申報' End as AppType ";
				strQuery +=" ,a.WayType,"+
					"Convert(varchar(3),Year(a.AppDate)-1911)+substring(Convert(varchar(10),a.AppDate,111),6,2)+substring(Convert(varchar(10),a.AppDate,111),9,2)+right(Convert(varchar(20),a.AppDate,120),9) AppDate, "+
					"Case When a.State ='W' Then '--' else Convert(varchar(3),Year(HandleDate)-1911)+substring(Convert(varchar(10),HandleDate,111),6,2)+substring(Convert(varchar(10),HandleDate,111),9,2)+right(Convert(varchar(20),HandleDate,120),9) end as HandleDate,a.ListNo2,a.GoodsName,a.ListNo4,"+
					"case a.State when 'G' then '核准' when 'W' then '審核中' when 'D' then '退件' End State,a.Note,"+
					"case when isnull(a.ListIENo1+a.ListIENo2+a.ListIENo3,'')<>'' then a.ListIENo1+a.ListIENo2+a.ListIENo3 else '' end ListIENo,a.mtime m,'' SM, a.TrPlan ,a.ExDoc "+
                  "from List6App_1 a ";
				strQuery +=" left join GOVT b on a.ListNo1=b.GOVNO where 1=1 ";
				strQuery	+=	" and ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 like '%'+@ListNo+'%'";
				strQuery	+=	" or  a.ListIENo1+a.ListIENo2+a.ListIENo3 like '%'+@ListNo+'%')";
				strQuery	+=	" and a.GOName like '%'+@OCName+'%'";
				// The outer condition has already limited this branch to N, so only the MTime =
				// @Tms clause can apply here.
				if((Request.QueryString["Tms"] !=null)&&(Request.QueryString["Tms"]=="N"))
					strQuery	+=	" and a.MTime =@Tms";
				else if((Request.QueryString["Tms"] !=null)&&(Request.QueryString["Tms"]=="S"))
					strQuery += " and a.MTime in ('S','V') ";
				strQuery	+=	" and a.selfDesNo like '%'+@AppNo+'%'";
				strQuery		+=	" and (a.AppDate>=@DateS and a.AppDate<=@DateE)";
				// Unlike the S/V branch, both sides of the owner test compare against PlaceNo.
				strQuery		+=	" and (ListNo2=@PlaceNo or KeyinName=@PlaceNo)";
				if(ddlAppType.SelectedValue!="-----不分類-----")
					strQuery	+= " and (case when a.Mtime='V' and substring(a.ListIENo1,6,1)='1' then '輸出申報' when a.Mtime='V' and substring(a.ListIENo1,6,1)='2' then '輸入申報' else '一般申報' End)=@AppType ";
				if(ddlGov.SelectedItem.Text!="-------無-------")
					strQuery	+=	" and b.govname like '%'+@Gov+'%' ";
				if(ddlState.SelectedValue!="-----不分類-----")
					strQuery +=" and a.State=@State\t";

				myCommand.Parameters.Add(new SqlParameter("@ListNo", txtListNo.Text.Trim()));
				myCommand.Parameters.Add(new SqlParameter("@OCName", txtOCName.Text));
				myCommand.Parameters.Add(new SqlParameter("@Tms", Request.QueryString["Tms"].ToString()));
				myCommand.Parameters.Add(new SqlParameter("@AppNo", txtAppNo.Text));
				myCommand.Parameters.Add(new SqlParameter("@DateS", WstDate(ddlYearS,ddlMonS,ddlDayS)));
				myCommand.Parameters.Add(new SqlParameter("@DateE", WstDate(ddlYearE,ddlMonE,ddlDayE)));
				myCommand.Parameters.Add(new SqlParameter("@PlaceNo", Session["PlaceNo"].ToString()));
				if(ddlAppType.SelectedValue!="-----不分類-----")
					myCommand.Parameters.Add(new SqlParameter("@AppType", ddlAppType.SelectedItem.Text));
				myCommand.Parameters.Add(new SqlParameter("@Gov", ddlGov.SelectedItem.Text));
				myCommand.Parameters.Add(new SqlParameter("@State", ddlState.SelectedValue.Trim()));
			}
			//副聯-------------------------------------------
			if((Request.QueryString["Tms"] !=null)&&(Request.QueryString["Tms"]=="A"))
			{
				// Mode A wraps a UNION ALL of two selects in a derived table. That way the
				// optional State filter can be applied once, to the combined rows.
				strQuery += " select * from ( ";
				//狀態為副聯且有異動記錄的
				strQuery += " Select d.ListNo1+d.ListNo2+d.ListNo3+d.ListNo4+d.ListNo5  ListNo,a.GOName , "+
					"  b.GOVABR,'副聯' MTime,  "+
					"  a.selfDesNo, "+
					"case a.AppType when 'G' then case when a.Mtime='V' and substring(a.ListIENo1,6,1)='1' then '輸出申報' when a.Mtime='V' and substring(a.ListIENo1,6,1)='2' then '輸入申報' else case when substring(a.ListIENo1,6,1)='1'then '輸出申報' when substring(a.ListIENo1,6,1)='2' then '輸入申報' else '一般申報' end end when 'M' then '變更申報' End  as AppType,"+
					"a.WayType,"+
					"Convert(varchar(3),Year(a.AppDate)-1911)+substring(Convert(varchar(10),a.AppDate,111),6,2)+substring(Convert(varchar(10),a.AppDate,111),9,2)+right(Convert(varchar(20),a.AppDate,120),9) AppDate, "+
					"Case When a.State ='W' Then '--' else Convert(varchar(3),Year(HandleDate)-1911)+substring(Convert(varchar(10),HandleDate,111),6,2)+substring(Convert(varchar(10),HandleDate,111),9,2)+right(Convert(varchar(20),HandleDate,120),9) end as HandleDate,a.ListNo2,a.GoodsName,a.ListNo4,"+
					"case a.State when 'G' then '核准' when 'W' then '審核中' when 'D' then '退件' End State,a.Note, '' ListIENo,'F' m  ,"+
					"case when isnull(d.onumber,'')<>''  then '副聯' END  SM , a.TrPlan ,a.ExDoc "+
                  " from List6App_1 a  "+
					" left join list6app_2 c on c.listno1+c.listno2+c.listno3+c.listno4+c.listno5=a.listno1+a.listno2+a.listno3+a.listno4+a.listno5"+
					"   left join list6app_2 d on convert(varchar(36),d.onumber)=convert(varchar(36),c.autonumber)"+
					"  left join GOVT b on a.ListNo1=b.GOVNO  "+
					" where d.onumber is not null ";
				// Both halves repeat the same user filters. Each half must list them, because the
				// conditions sit inside each select.
				strQuery += "and 1=1 ";
				strQuery	+=	" and ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 like '%'+@ListNo+'%'";
				strQuery	+=	" or  a.ListIENo1+a.ListIENo2+a.ListIENo3 like '%'+@ListNo+'%')";
				strQuery	+=	" and a.GOName like '%'+@OCName+'%'";
				strQuery	+=	" and a.selfDesNo like '%'+@AppNo+'%'";
				strQuery		+=	" and (a.AppDate>=@DateS and a.AppDate<=@DateE)";
				strQuery		+=	" and (a.ListNo2=@PlaceNo or KeyinName=@PlaceNo)";
				if(ddlAppType.SelectedValue!="-----不分類-----")
					strQuery	+= " and (case when a.Mtime='V' and substring(a.ListIENo1,6,1)='1' then '輸出申報' when a.Mtime='V' and substring(a.ListIENo1,6,1)='2' then '輸入申報' else '一般申報' End)=@AppType ";
				if(ddlGov.SelectedItem.Text!="-------無-------")
					strQuery	+=	" and b.govname like '%'+@Gov+'%' ";

				strQuery += " union all ";

				//狀態為副聯沒有異動記錄的
				strQuery += " Select Distinct c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5  ListNo,a.GOName , "+
					"   b.GOVABR,case a.MTime  when 'S' then '單次運送' when 'N' then '多次運送' when 'V' then '輸出輸入' End as MTime,   "+
					"a.selfDesNo,"+
					"case a.AppType when 'G' then case when a.Mtime='V' and substring(a.ListIENo1,6,1)='1' then '輸出申報' when a.Mtime='V' and substring(a.ListIENo1,6,1)='2' then '輸入申報' else case when substring(a.ListIENo1,6,1)='1'then '輸出申報' when substring(a.ListIENo1,6,1)='2' then '輸入申報' else '一般申報' end end when 'M' then '變更申報' End as AppType,"+
					"a.WayType,"+
					"Convert(varchar(3),Year(a.AppDate)-1911)+substring(Convert(varchar(10),a.AppDate,111),6,2)+substring(Convert(varchar(10),a.AppDate,111),9,2)+right(Convert(varchar(20),a.AppDate,120),9) AppDate, "+
					"Case When a.State ='W' Then '--' else Convert(varchar(3),Year(HandleDate)-1911)+substring(Convert(varchar(10),HandleDate,111),6,2)+substring(Convert(varchar(10),HandleDate,111),9,2)+right(Convert(varchar(20),HandleDate,120),9) end as HandleDate,a.ListNo2,a.GoodsName,a.ListNo4,"+
					"case a.State when 'G' then '核准' when 'W' then '審核中' when 'D' then '退件' End State,a.Note,"+
					"case when isnull(a.ListIENo1+a.ListIENo2+a.ListIENo3,'')<>'' then a.ListIENo1+a.ListIENo2+a.ListIENo3 else '' end ListIENo,a.mtime m  ,"+
					"case a.MTime  when 'S' then '單次運送' when 'N' then '多次運送' when 'V' then '輸出輸入' End as  SM , a.TrPlan ,a.ExDoc "+
                  " from List6App_1 a  "+
					" left join list6app_2 c on c.listno1+c.listno2+c.listno3+c.listno4+c.listno5=a.listno1+a.listno2+a.listno3+a.listno4+a.listno5"+
					"    left join GOVT b on a.ListNo1=b.GOVNO  "+
					" where c.onumber is null ";
				strQuery += "and 1=1 ";
				strQuery	+=	" and ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 like '%'+@ListNo+'%'";
				strQuery	+=	" or  a.ListIENo1+a.ListIENo2+a.ListIENo3 like '%'+@ListNo+'%')";
				strQuery	+=	" and a.GOName like '%'+@OCName+'%'";
				strQuery	+=	" and a.selfDesNo like '%'+@AppNo+'%'";
				strQuery		+=	" and (a.AppDate>=@DateS and a.AppDate<=@DateE)";
				strQuery		+=	" and (a.ListNo2=@PlaceNo or KeyinName=@PlaceNo)";
				if(ddlAppType.SelectedValue!="-----不分類-----")
					strQuery	+= " and (case when a.Mtime='V' and substring(a.ListIENo1,6,1)='1' then '輸出申報' when a.Mtime='V' and substring(a.ListIENo1,6,1)='2' then '輸入申報' else '一般申報' End)=@AppType ";
				if(ddlGov.SelectedItem.Text!="-------無-------")
					strQuery	+=	" and b.govname like '%'+@Gov+'%' ";
				// The alias "a" now names the derived table. The State filter therefore tests the
				// display text produced inside it, not the raw code.
				strQuery +=" ) a  ";
				// The derived table's State column holds display text such as "核准". Comparing it
				// with the selected value matches only if ddlState's values use that same text.
				if(ddlState.SelectedValue!="-----不分類-----")
					strQuery +=" where a.State=@State\t";

				myCommand.Parameters.Add(new SqlParameter("@ListNo", txtListNo.Text.Trim()));
				myCommand.Parameters.Add(new SqlParameter("@OCName", txtOCName.Text));
				// Mode A uses no @Tms and no @CNO parameter. Its owner test relies only on
				// PlaceNo.
				myCommand.Parameters.Add(new SqlParameter("@AppNo", txtAppNo.Text));
				myCommand.Parameters.Add(new SqlParameter("@DateS", WstDate(ddlYearS,ddlMonS,ddlDayS)));
				myCommand.Parameters.Add(new SqlParameter("@DateE", WstDate(ddlYearE,ddlMonE,ddlDayE)));
				myCommand.Parameters.Add(new SqlParameter("@PlaceNo", Session["PlaceNo"].ToString()));
				if(ddlAppType.SelectedValue!="-----不分類-----")
					myCommand.Parameters.Add(new SqlParameter("@AppType", ddlAppType.SelectedItem.Text));
				myCommand.Parameters.Add(new SqlParameter("@Gov", ddlGov.SelectedItem.Text));
				myCommand.Parameters.Add(new SqlParameter("@State", ddlState.SelectedValue.Trim()));
			}

			//所有副聯查詢---------------------------------------
			if((Request.QueryString["Tms"] !=null)&&(Request.QueryString["Tms"]=="F"))
			{
			//多次專區結果
			//副聯為多次
			strQuery += " select b.listno1+b.listno2+b.listno3+b.listno4+b.listno5 ListNo,cname GOName,GOVABR,'副聯' MTime,a.selfDESNo,a.AppType,'' WayType"+
					"  ,Convert(varchar(3),Year(e.AppDate)-1911)+substring(Convert(varchar(10),e.AppDate,111),6,2)+substring(Convert(varchar(10),e.AppDate,111),9,2)+right(Convert(varchar(20),e.AppDate,120),9) AppDate"+
					"  ,Case When a.State ='W' Then '--' else Convert(varchar(3),Year(a.HandleDate)-1911)+substring(Convert(varchar(10),a.HandleDate,111),6,2)+substring(Convert(varchar(10),a.HandleDate,111),9,2)+right(Convert(varchar(20),a.HandleDate,120),9) end [HandleDate]"+
					"  ,b.ListNo2,e.GoodsName,b.ListNo4,case a.State when 'G' then '核准' when 'W' then '審核中' when 'D' then '退件' End State"+
					"  ,a.Note,'' ListIENo,e.mtime m,'' SM,'' TrPlan ,'' ExDoc"+
                  "  from list6app_2 b"+
					"  left join list6app_2 c on convert(varchar(36),b.onumber)=convert(varchar(36),c.autonumber) "+
					"  left join list6app_3 a on a.listno1+a.listno2+a.listno3+a.listno4+a.listno5=b.listno1+b.listno2+b.listno3+b.listno4+b.listno5"+
					"  left join govt d on d.govno=c.listno1"+
					"  left join list6app_1 e on convert(varchar(36),e.listno1+e.listno2+e.listno3+e.listno4+e.listno5)=convert(varchar(36),c.listno1+c.listno2+c.listno3+c.listno4+c.listno5)"+
					"  where ( "+
					" e.listieno1+e.listieno2+e.listieno3 like '%'+@ListNo+'%' "+
					"  or "+
					" b.listno1+b.listno2+b.listno3+b.listno4+b.listno5 like '%'+@ListNo+'%' "+
					"  ) "	+
					" and (e.ListNo2=@PlaceNo or e.KeyinName=@PlaceNo)";
				// In this mode the government filter uses d, the government of the parent row c.
				if(ddlGov.SelectedItem.Text!="-------無-------")
					strQuery	+=	" and d.govname like '%'+@Gov+'%' ";
				strQuery		+=	" and (e.AppDate>=@DateS and e.AppDate<=@DateE)";
				strQuery	+=	" and e.selfDesNo like '%'+@AppNo+'%'";
				strQuery	+=	" and e.GOName like '%'+@OCName+'%'";

				// In this mode the list number is passed untrimmed. There are no @AppType or
				// @State parameters because this SQL has no such clauses.
				myCommand.Parameters.Add(new SqlParameter("@ListNo", txtListNo.Text));
				myCommand.Parameters.Add(new SqlParameter("@PlaceNo", Session["PlaceNo"].ToString()));
				myCommand.Parameters.Add(new SqlParameter("@Gov", ddlGov.SelectedItem.Text));
				myCommand.Parameters.Add(new SqlParameter("@DateS", WstDate(ddlYearS,ddlMonS,ddlDayS)));
				myCommand.Parameters.Add(new SqlParameter("@DateE", WstDate(ddlYearE,ddlMonE,ddlDayE)));
				myCommand.Parameters.Add(new SqlParameter("@AppNo", txtAppNo.Text));
				myCommand.Parameters.Add(new SqlParameter("@OCName", txtOCName.Text));
			}
			// Every mode ends with the same ordering on the AppDate alias. In every mode AppDate
			// is the formatted ROC string, whose fixed width keeps the text order chronological.
			strQuery += " order by AppDate Desc ";
		
			myCommand.CommandText = strQuery;
			myCommand.Connection = ToxicConn;
			myAdapter = new SqlDataAdapter(myCommand);
			dsPosts = new DataSet();
			// Fill opens the connection if needed and loads the rows into a table named "Data".
			// The grid is bound to that table.
			myAdapter.Fill(dsPosts,"Data");
			dtgListTable.DataSource = dsPosts.Tables["Data"];			
			dtgListTable.DataBind();
			// Column visibility is set after binding. It depends only on Tms, not on the rows
			// returned.
			btnOutput();
		}
		
		//dtgListTable按鈕事件
		private void dtgListTable_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{	
			// Stored before the command is examined, so every command leaves the row's cell-14
			// text in the session.
			Session["LookLNo"] =e.Item.Cells[14].Text;

			// Spaces are removed from the list number before it goes into the query string. "核准"
			// selects Lno=P, and every other state selects Lno=X.
			if(e.CommandArgument.ToString()=="SeeData")
			{
				//副聯
				if(Request.QueryString["Tms"].ToString()=="F")
				{
					if(e.Item.Cells[8].Text.Trim()=="核准")
						Response.Redirect("LookFData.aspx?Lno=P&Type=F&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
					else
						Response.Redirect("LookFData.aspx?Lno=X&Type=F&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
				}
				else
				{
					// In the other modes, the row's kind code (S, V, N or F) picks the detail
					// page. An unknown code falls through with no redirect.
					switch(e.Item.Cells[16].Text)
					{
						//單次單次記錄誤植
						case "S":
							if(e.Item.Cells[10].Text.Trim()=="一般申報" || e.Item.Cells[10].Text.Trim()=="輸出申報" || e.Item.Cells[10].Text.Trim()=="輸入申報")
								if(e.Item.Cells[8].Text.Trim()=="核准")
									Response.Redirect("LookData.aspx?Lno=P&Type=S&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);	
								else
									Response.Redirect("LookData.aspx?Lno=X&Type=S&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);	
							else
								if(e.Item.Cells[8].Text.Trim()=="核准")
									Response.Redirect("LookData.aspx?Lno=P&Type=S&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);	
								else
									Response.Redirect("LookData.aspx?Lno=X&Type=S&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);	
							break;
						case "V":
							if(e.Item.Cells[8].Text.Trim()=="核准")
								Response.Redirect("LookVData.aspx?Lno=P&Type=V&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
							else
								Response.Redirect("LookVData.aspx?Lno=X&Type=V&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
							break;
						case "N":
							if(e.Item.Cells[8].Text.Trim()=="核准")
								Response.Redirect("LookNData.aspx?Lno=P&Type=N&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
							else
								Response.Redirect("LookNData.aspx?Lno=X&Type=N&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
							break;
						case "F":
							if(e.Item.Cells[8].Text.Trim()=="核准")
								Response.Redirect("LookFData.aspx?Lno=P&Type=F&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
							else
								Response.Redirect("LookFData.aspx?Lno=X&Type=F&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
							break;
					}
				}
			}
			//副聯的部份
			//副聯指向的申報
			//副聯的申報兩狀態(已核准,未核准),來自三個table,查詢結果顯示兩個page可show 
			//* 由副聯找原始申報,2,3 , 顯示結果的標號
			//1.核准的 2.未核准的, 連結List6app_1 by 副聯申報單號

			if(e.CommandArgument.ToString()=="SeeDataV")
			{
				// SeeDataV uses the LinkButton2 text from cell 4 rather than cell 14, and sends
				// Type=FV to LookVData.aspx. Only modes S and A redirect.
				Session["LookLNo"] =((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text;
				switch(Request.QueryString["Tms"].ToString())
				{
					case "S":
						if(e.Item.Cells[10].Text.Trim()=="一般申報" || e.Item.Cells[10].Text.Trim()=="輸出申報" || e.Item.Cells[10].Text.Trim()=="輸入申報")
							if(e.Item.Cells[8].Text.Trim()=="核准")
							Response.Redirect("LookVData.aspx?Lno=P&Type=FV&ListNo="+((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text+"",true);
						else
							Response.Redirect("LookVData.aspx?Lno=X&Type=FV&ListNo="+((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text+"",true);
						else
							if(e.Item.Cells[8].Text.Trim()=="核准")
							Response.Redirect("LookVData.aspx?Lno=P&Type=FV&ListNo="+((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text+"",true);
						else
							Response.Redirect("LookVData.aspx?Lno=X&Type=FV&ListNo="+((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text+"",true);
						break;
					case "A":
						if(e.Item.Cells[10].Text.Trim()=="一般申報" || e.Item.Cells[10].Text.Trim()=="輸出申報" || e.Item.Cells[10].Text.Trim()=="輸入申報")
							if(e.Item.Cells[8].Text.Trim()=="核准")
							Response.Redirect("LookVData.aspx?Lno=P&Type=FV&ListNo="+((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text+"",true);
						else
							Response.Redirect("LookVData.aspx?Lno=X&Type=FV&ListNo="+((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text+"",true);
						else
							if(e.Item.Cells[8].Text.Trim()=="核准")
							Response.Redirect("LookVData.aspx?Lno=P&Type=FV&ListNo="+((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text+"",true);
						else
							Response.Redirect("LookVData.aspx?Lno=X&Type=FV&ListNo="+((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text+"",true);
						break;
				}
			}

			if(e.CommandArgument.ToString()=="Print")
			{
				// Print uses the same page choice as SeeData, but passes the LinkButton2 text with
				// spaces removed, and Type=V on every target page.
				string strPRT=((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text;
				//副聯區
				if(Request.QueryString["Tms"].ToString()=="F")
				{
					if(e.Item.Cells[8].Text.Trim()=="核准")
						Response.Redirect("LookFData.aspx?Lno=P&Type=F&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
					else
						Response.Redirect("LookFData.aspx?Lno=X&Type=F&ListNo="+e.Item.Cells[14].Text.Replace(" ","")+"",true);
				}
				else
				{
					//判斷申報表種類
					switch(e.Item.Cells[16].Text)
					{
						//真正的單次記錄誤植
						case "S":
							if(e.Item.Cells[10].Text.Trim()=="一般申報" || e.Item.Cells[10].Text.Trim()=="輸出申報" || e.Item.Cells[10].Text.Trim()=="輸入申報")
								if(e.Item.Cells[8].Text.Trim()=="核准")
									Response.Redirect("LookData.aspx?Lno=P&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);	
								else
									Response.Redirect("LookData.aspx?Lno=X&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);	
							else
								if(e.Item.Cells[8].Text.Trim()=="核准")
									Response.Redirect("LookData.aspx?Lno=P&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);	
								else
									Response.Redirect("LookData.aspx?Lno=X&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);	
							break;
						case "V":
							if(e.Item.Cells[8].Text.Trim()=="核准")
								Response.Redirect("LookVData.aspx?Lno=P&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);
							else
								Response.Redirect("LookVData.aspx?Lno=X&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);
							break;
						case "N":
							if(e.Item.Cells[8].Text.Trim()=="核准")
								Response.Redirect("LookNData.aspx?Lno=P&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);
							else
								Response.Redirect("LookNData.aspx?Lno=X&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);
							break;
						case "F":
							if(e.Item.Cells[8].Text.Trim()=="核准")
								Response.Redirect("LookFData.aspx?Lno=P&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);
							else
								Response.Redirect("LookFData.aspx?Lno=X&Type=V&ListNo="+strPRT.Replace(" ","")+"",true);
							break;
					}
				}
			}
			//副聯的列印功能已經在前端記錄瀏覽
			if(e.CommandArgument.ToString()=="PrintV")
			{
				// PrintV always opens LookVData.aspx as approved (Lno=P). It does not look at the
				// row's state.
				Session["LookLNo"] =((LinkButton)e.Item.Cells[4].FindControl("LinkButton2")).Text;
				Response.Redirect("LookVData.aspx?Lno=P&Type=V&ListNo="+Session["LookLNo"],true);
			}
		}

		#endregion

		#region 處理日期用
		//處理日期下拉選單
		private void BindDate(DropDownList objddl,string Type,string Year,string Mon)
		{
			// Each case inserts at index 0 while counting down, so the finished list is in
			// ascending order. Existing items are not cleared, so callers rebuilding a list must
			// clear it first.
			switch (Type)
			{
				case "Y":
					// Lists ROC years from 92 up to the current year. For example, in 2024 that is
					// 92 to 113, and index 1 selects 93.
					for (int i=DateTime.Now.Year-1911;i>91;i--)
						objddl.Items.Insert(0,i.ToString());

					objddl.SelectedIndex=1;
					break;

				case "M":
					for (int i=12;i>0;i--)
						objddl.Items.Insert(0,i.ToString());
					break;

				case "D":
					//年份轉換成西元年再轉成int算日期
					for (int i=DateTime.DaysInMonth(int.Parse(Year)+1911,int.Parse(Mon));i>0;i--)
						objddl.Items.Insert(0,i.ToString());
					break;
			}
		}

		//預設的INDEX
		private int ddlIndex(DropDownList objddl,string Type)
		{
			// If no item matches, index stays 0, so the first item is selected. If several items
			// match, the last one wins.
			int index=0;
			
			switch (Type)
			{
				// Compares item text with the current ROC year. For example, in 2024 it looks for
				// "113".
				case "Y":
					for (int i=0;i<objddl.Items.Count;i++)
						if (objddl.Items[i].Text==(DateTime.Now.Year-1911).ToString())
							index=i;
					break;

				case "M":
					for (int i=0;i<objddl.Items.Count;i++)
						if(objddl.Items[i].Text==DateTime.Now.Month.ToString())
							index=i;
					break;

				// Looks for today's day number. The list may have been built for a shorter month,
				// in which case no item matches and the result is 0.
				case "D":
					for(int i=0; i<objddl.Items.Count; i++)
						if(objddl.Items[i].Text==DateTime.Now.Day.ToString())
							index =i;

					break;
			}
			return index;
		}

		//轉成年月日
		private string WstDate(DropDownList objddlY,DropDownList objddlM,DropDownList objddlD)
		{
			string strY ="";
			string strM ="";
			string strD ="";
			string strReturn="";
			// The year text must parse as an integer. Adding 1911 converts it back to a Gregorian
			// year for SQL.
			strY = (int.Parse(objddlY.SelectedItem.Text)+1911).ToString();
			strM = objddlM.SelectedItem.Text;
			// The test compares object references, so only ddlDayE gets the end-of-day time. Any
			// other day list gets midnight.
			if(objddlD==ddlDayE)
				strD = objddlD.SelectedItem.Text+" 23:59:59";
			else
				strD = objddlD.SelectedItem.Text+" 00:00:00";
             
			// Produces text such as "2024/3/5 23:59:59", with no zero padding. SQL Server converts
			// this text to a date when comparing it with AppDate.
			strReturn = strY + "/" + strM + "/" + strD;
			return strReturn;
		
		}
		#endregion

		private void dtgListTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void ddlGov_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Shows the chosen government in Label4. This only fires on a postback where the
			// selection changed.
			Label4.Text = ddlGov.SelectedItem.ToString();
		}

		private void ddlAppType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Shows the chosen declaration type in Label3, followed by "@".
			Label3.Text = ddlAppType.SelectedItem.Text + "@";
		}
		
	}
}
