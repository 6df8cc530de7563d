/*
 * Code-behind for a search page over handling records in t_r_handle_new: the first load fills the
 * filter lists, and the postback from the search panel builds a SQL query from the filters and
 * binds it to dgQuery. The query and its sort order are kept in Session["strQuery"] and
 * Session["strOrder"], so the sort, paging and delete handlers re-run the same search with
 * BindQuery. BindQuery enables row editing for each row, based on Session["Flag"] or on
 * TestSeason. Row commands delete the checked records and their summary rows, or redirect to the
 * edit or print page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ToxicWeb.ToxicUC3.ToxicUC31
{
	public class UC31_2 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.DropDownList dlToxicNo;
		protected System.Web.UI.WebControls.TextBox txtToxicName;
		protected System.Web.UI.WebControls.DropDownList dlSeason;
		protected System.Web.UI.WebControls.DropDownList dlYear;
		protected System.Web.UI.WebControls.DropDownList dlPlace;
		protected System.Web.UI.WebControls.Label labCName;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.DataGrid dgQuery;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.TextBox txtNum;
		protected System.Web.UI.WebControls.Label labCNO;
		protected System.Web.UI.WebControls.DropDownList dlSYear;
		protected System.Web.UI.WebControls.DropDownList dlSMonth;
		protected System.Web.UI.WebControls.DropDownList dlSDate;
		protected System.Web.UI.WebControls.DropDownList dlEYear;
		protected System.Web.UI.WebControls.DropDownList dlEDate;
		protected System.Web.UI.WebControls.DropDownList dlEMonth;
		public UC31_2()
		{
		}
		/// <summary>
		/// Holds the search SQL being built during the postback in Page_Load. BindQuery takes its
		/// own strSQL parameter, so this field only feeds Session["strQuery"].
		/// </summary>
		string strSQL="";
		/// <summary>
		/// A new page instance is made for each request, so this DataSet starts empty each time.
		/// BindQuery fills it at most once per request.
		/// </summary>
		DataSet ds=new DataSet();

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil. Null is returned unchanged.
		/// </summary>
		private static string SqlValue(string value)
		{
			if(value==null)
				return value;
			return value.Replace("'","''");
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Session["PageAction"] is set to this page's path before the login check runs.
			Session["PageAction"]="ToxicUC3/ToxicUC31/UC31-2.aspx";
			if(Session["CNO"]==null||Session["CName"]==null)
			{
				this.RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>");
				Response.Redirect("../../Login.aspx");
			}
			labCNO.Text=Session["CNO"].ToString();
			labCName.Text=Session["CName"].ToString();
			// The day lists call the client-side DateChange script with their matching month list
			// when changed.
			dlSDate.Attributes.Add("onchange","DateChange(document.all.dlSMonth,document.all.dlSDate)");
			dlEDate.Attributes.Add("onchange","DateChange(document.all.dlEMonth,document.all.dlEDate)");

			if(!IsPostBack)
			{
				ListData(Session["CNO"].ToString(),Session["PlaceNo"].ToString());
				Panel1.Visible=true;
				Panel2.Visible=false;
			}
			else
			{
				// Panel1 is the search panel: only a postback while it is shown runs a new search.
				// Any other postback, such as paging, sorting or a row command, just hides it, and
				// the grid handlers rebind from the Session query.
				if(Panel1.Visible==true)
				{
					Panel1.Visible=false;
					string sText="",eText="";
					string aPValue="";
					
					// Maps each place number to a company name from three tables. Each later union
					// part only adds numbers not already found, so op_place takes precedence, then
					// op_company, then company_pwd.
					aPValue="\tSelect place_no,comp_name from op_place "
						+"\tUnion "
						+"\tSelect c_no,comp_name from op_company where c_no not in (Select place_no from op_place) "
						+"\tUnion "
						+"\tSelect place_no,pcomp_name from company_pwd where place_no not in (Select place_no from op_place union Select c_no from op_company) ";

					// The innermost select joins the five permit columns with <br> and collapses
					// doubled <br> twice, so empty columns leave no blank lines. The two outer
					// selects then strip one trailing and one leading <br>. place_no is shown as
					// number<BR>name and toxic_no as "number - name", and the filters below
					// compare against these display forms.
					this.strSQL=""
						+"  Select  Pkid,place_no,Year,season,toxic_no,app_date,"
						+"case when left(per_noA,4)='<br>' then right(per_noA,len(per_noA)-4) else per_noA end per_no,"
						+"consistenc   from "
						+"  ( "
						+"Select  Pkid,place_no,Year,season,toxic_no,app_date,"
						+"case when right(per_no,4)='<br>' then left(per_no,len(per_no)-4) else per_no end per_noA,"
						+"consistenc   from "
						+"  (Select  Pkid,(a.place_no+'<BR>'+c.comp_name) place_no,Year,season,(a.toxic_no+' - '+b.Cname_U) toxic_no,app_date,  "
						+"  replace(replace(isnull(per_no,'')+'<br>'+isnull( per_no_1,'')+'<br>'+isnull( per_no1,'')+'<br>'+ "
						+"isnull(per_no1_1,'')+'<br>'+ isnull(use_no,''),'<br><br>','<br>'),'<br><br>','<br>')  per_no,"
						+"consistenc   From t_r_handle_new A " 
						+"  Left Join c_toxic  B on A.toxic_no=B.toxic_no " 
						+"  Left Join ("+aPValue+") C On  " 
						+"A.place_no=C.place_no "
						+"Where c_no='"+SqlValue(labCNO.Text)+"'"
						+" ) ATable  " 
						+" ) QueryTable where 1=1 " 
						+"";
				
					// Compares the first 8 characters of the shown place_no with the first 8 of
					// the selected value, which is the place number itself.
					if(Request["dlPlace"]!="-請選擇運作場所-")
						strSQL+=" and left(place_no,8)='"+SqlValue(Request["dlPlace"].Substring(0,8))+"' ";
					if(Request["dlYear"]!="-請選擇年度-")
						strSQL+=" and [Year]='"+SqlValue(Request["dlYear"])+"' ";
					if(Request["dlSeason"]!="-請選擇季別-")
						strSQL+=" and season='"+SqlValue(Request["dlSeason"])+"' ";

					// Builds the start date as year+month+day text. A missing month or day becomes
					// "00" once a year is set, e.g. year "105" alone gives "1050000", so the whole
					// year is included. With no year and a month chosen, sText is the month alone.
					if(dlSYear.SelectedValue!="-請選擇年度-")
						sText+=dlSYear.SelectedValue;
					if(dlSMonth.SelectedValue!="-請選擇月份-")
						sText+=dlSMonth.SelectedValue;
					else if(sText!="")
						sText+="00";
					if(dlSDate.SelectedValue!="-請選擇日期-")
						sText+=dlSDate.SelectedValue;
					else if(sText!="")
						sText+="00";
					if(sText!="")
						strSQL+=" and app_date>='"+SqlValue(sText)+"' ";

					// The end date pads with "12" and "31" instead, e.g. year "105" alone gives
					// "1051231". Both bounds are compared with app_date as strings.
					if(dlEYear.SelectedValue!="-請選擇年度-")
						eText+=dlEYear.SelectedValue;
					if(dlEMonth.SelectedValue!="-請選擇月份-")
						eText+=dlEMonth.SelectedValue;
					else if(eText!="")
						eText+="12";
					if(dlEDate.SelectedValue!="-請選擇日期-")
						eText+=dlEDate.SelectedValue;
					else if(eText!="")
						eText+="31";
					if(eText!="")
						strSQL+=" and app_date<='"+SqlValue(eText)+"' ";
					
					if(Request["txtToxicName"]!="")
						strSQL+=" and toxic_no like '%"+SqlValue(Request["txtToxicName"].Trim())+"%' ";
					// Matches the first 5 characters of the shown "number - name" toxic_no against
					// the first 5 of the selected value.
					if(Request["dlToxicNo"]!="-請選擇毒性化學物質-")
						strSQL+=" and left(toxic_no,5)='"+SqlValue(Request["dlToxicNo"].Substring(0,5))+"' ";

					if(Request["txtNum"]!="")
						strSQL+=" and consistenc like '%"+SqlValue(Request["txtNum"].Trim())+"%' ";

					// Stored so that sorting, paging and deleting can rebuild the same result.
					// Each grid handler adds Session["strOrder"] to Session["strQuery"].
					Session["strQuery"]=strSQL;
					Session["strOrder"]=" Order by Year,season,toxic_no ";
					BindQuery(Session["strQuery"].ToString()+Session["strOrder"].ToString());

				}
				else
					Panel1.Visible=false;
				
				Panel2.Visible=true;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 此為設計工具支援所必須，請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			this.dgQuery.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgQuery_ItemCommand);
			this.dgQuery.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgQuery_PageIndexChanged);
			this.dgQuery.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(this.dgQuery_SortCommand);
			this.dgQuery.SelectedIndexChanged += new System.EventHandler(this.dgQuery_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void ListData(string ACNO,string APNO)
		{
			// Unless the user's Power is "P", the place number is cleared before it is passed to
			// Public.DropDownListData.
			if(Session["Power"].ToString()!="P")
				APNO="";
			SqlDataReader PNRead=Public.DropDownListData(ACNO,APNO,"11");  //運作單位清單
			SqlDataReader TRead=Public.DLToxicData("A","");  //毒化物清單
			int aCount=2,aIndex=1,bYear=0;
			string aName="";

			// The company's own entry has its Value set by index 1, so the list must already hold
			// exactly one item before this Add.
			dlPlace.Items.Add(Session["CNO"].ToString().Trim()+"---"+Session["CName"].ToString().Trim());
			dlPlace.Items[1].Value=Session["CNO"].ToString().Trim();
			while(PNRead.Read())
			{
				// Blank place numbers are skipped, and so is the company's own number, because it
				// was already added above.
				if(PNRead["place_no"].ToString().Trim()!=""&&PNRead["place_no"].ToString().Trim()!=Session["CNO"].ToString())
				{
					dlPlace.Items.Add(PNRead["place_no"].ToString()+"---"+PNRead["comp_name"].ToString());
					dlPlace.Items[aCount].Value=PNRead["place_no"].ToString().Trim();
					aCount+=1;
				}
			}
			PNRead.Close();

			aCount=1;
			while(TRead.Read())
			{
				dlToxicNo.Items.Add(TRead["toxic_no"].ToString()+"---"+TRead["cName_U"].ToString());
				dlToxicNo.Items[aCount].Value=TRead["toxic_no"].ToString();
				aCount+=1;
			}
			TRead.Close();

			// Fills the year lists from the current year down to 91, newest first. For example, in
			// 2024 aCount is 2024-1911-91=22, so bYear runs from 113 down to 91. Each value is
			// padded to three digits, e.g. "0091" is cut to "091". The same values are added to
			// all three year lists.
			aCount=DateTime.Now.Year-1911-91;
			while(aCount>=0)
			{
				bYear=91+aCount;
				aName="00"+bYear.ToString();
				if(aName.Length>3)
					aName=aName.Substring(aName.Length-3,3);
			
				dlYear.Items.Add(aName);
				dlYear.Items[aIndex].Value=aName;
				dlSYear.Items.Add(aName); 
				dlSYear.Items[aIndex].Value=aName;
				dlEYear.Items.Add(aName);
				dlEYear.Items[aIndex].Value=aName;
				
				aIndex+=1;
				aCount-=1;
			}

			for(int i=1;i<=12;i++)
			{ 
				// Pads to two digits: "0"+"12" is "012", which is cut to "12", while "0"+"5" stays
				// "05".
				aName="0"+i.ToString();
				if(aName.Length>2)
					aName=aName.Substring(aName.Length-2,2);
				dlSMonth.Items.Add(aName);
				dlSMonth.Items[i].Value=aName;
				dlEMonth.Items.Add(aName);
				dlEMonth.Items[i].Value=aName;
			}
			for(int i=1;i<=31;i++)
			{ 
				aName="0"+i.ToString();
				if(aName.Length>2)
					aName=aName.Substring(aName.Length-2,2);
				dlSDate.Items.Add(aName);
				dlSDate.Items[i].Value=aName;
				dlEDate.Items.Add(aName);
				dlEDate.Items[i].Value=aName;
			}
		}
		/// <summary>
		/// Returns "Y" when today falls after the start and on or before the end of the filing
		/// window for the given year and season code, and otherwise returns "". strY is converted
		/// by adding 1911, and bYear2 is the following year. Each bound is passed through
		/// Public.SelSeason. Codes "4" and "5" also accept a second window in early January of the
		/// next year. An empty year, or a code outside "1" to "5", returns "".
		/// </summary>
		private string TestSeason(string strY,string strM)
		{
			int bYear1=0,bYear2=0;
			if(strY.Trim()!="")
			{
				bYear1=int.Parse(strY)+1911;
				bYear2=int.Parse(strY)+1912;
				switch(strM)
				{
					case "1":    //檢查申報起始日
						if(DateTime.Now.Date>Public.SelSeason(bYear1.ToString()+"/01/10"))
							if(DateTime.Now.Date<=Public.SelSeason(bYear1.ToString()+"/04/10"))
								return "Y";

						break;
					case "2":   //檢查申報起始日
						if(DateTime.Now.Date>Public.SelSeason(bYear1.ToString()+"/04/10"))
							if(DateTime.Now.Date<=Public.SelSeason(bYear1.ToString()+"/07/10"))
								return "Y";

						break;
					case "3":   //檢查申報起始日
						if(DateTime.Now.Date>Public.SelSeason(bYear1.ToString()+"/07/10"))
							if(DateTime.Now.Date<=Public.SelSeason(bYear1.ToString()+"/10/10"))
								return "Y";
						break;
					case "4":    //檢查申報起始日
						if(DateTime.Now.Date>Public.SelSeason(bYear1.ToString()+"/10/10"))
							if(DateTime.Now.Date<=Public.SelSeason(bYear1.ToString()+"/12/31"))
								return "Y";
						if(DateTime.Now.Date>Public.SelSeason(bYear2.ToString()+"/01/01"))
							if(DateTime.Now.Date<=Public.SelSeason(bYear2.ToString()+"/01/10"))
								return "Y";
						break;
					case "5":	 //檢查申報起始日
						if(DateTime.Now.Date>Public.SelSeason(bYear1.ToString()+"/01/15"))
							if(DateTime.Now.Date<=Public.SelSeason(bYear1.ToString()+"/12/31"))
								return "Y";
						if(DateTime.Now.Date>Public.SelSeason(bYear2.ToString()+"/01/01"))
							if(DateTime.Now.Date<=Public.SelSeason(bYear2.ToString()+"/01/15"))
								return "Y";
					break;
				}
			}
			return "";
		}
		private void BindQuery(string strSQL)
		{
			SqlConnection aSqlConn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			aSqlConn.Open();
			// The query runs only when the table is not yet in ds. Since ds is new on each
			// request, this is once per request.
			if(ds.Tables["QueryTable"]==null)
			{
				SqlDataAdapter sda=new SqlDataAdapter(strSQL,aSqlConn);
				sda.Fill(ds,"QueryTable");
			}
			dgQuery.DataSource=ds.Tables["QueryTable"].DefaultView;
			dgQuery.DataBind();
			
			// With Session["Flag"] equal to "1", every row has its checkbox cell and buMod shown.
			// Otherwise TestSeason on the Year and season cells decides this for each row, and
			// buPrint stays visible in both cases.
			for(int d=0;d<dgQuery.Items.Count;d++)
			{
				if(Session["Flag"].ToString()=="1")
				{
					dgQuery.Items[d].Cells[1].Enabled=true;
					dgQuery.Items[d].Cells[9].FindControl("buMod").Visible=true;
					dgQuery.Items[d].Cells[9].FindControl("buPrint").Visible=true;
				}
				else
				{
					if(TestSeason(dgQuery.Items[d].Cells[3].Text,dgQuery.Items[d].Cells[4].Text)=="Y")
					{
						dgQuery.Items[d].Cells[1].Enabled=true;
						dgQuery.Items[d].Cells[9].FindControl("buMod").Visible=true;
						dgQuery.Items[d].Cells[9].FindControl("buPrint").Visible=true;
					}
					else
					{
						dgQuery.Items[d].Cells[1].Enabled=false;
						dgQuery.Items[d].Cells[9].FindControl("buMod").Visible=false;
						dgQuery.Items[d].Cells[9].FindControl("buPrint").Visible=true;
					}
				}
			}
			aSqlConn.Close();
		}
		/// <summary>
		/// Clicking the same column twice sorts it descending. A third click compares against the
		/// stored "x desc", does not match, and sorts ascending again.
		/// </summary>
		private void dgQuery_SortCommand(object source, System.Web.UI.WebControls.DataGridSortCommandEventArgs e)
		{
			// Determine sort order.
			if(ViewState["Sort"] != null && 
				e.SortExpression == ViewState["Sort"].ToString() )
				ViewState["Sort"] = e.SortExpression + " desc";
			else
				ViewState["Sort"] = e.SortExpression;
			
			// The new order replaces the default Year, season, toxic_no order for later paging and
			// deletes too.
			Session["strOrder"]=" Order by "+ViewState["Sort"].ToString();
			BindQuery(Session["strQuery"].ToString()+Session["strOrder"].ToString());
		}

		private void dgQuery_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dgQuery.CurrentPageIndex=e.NewPageIndex;
			BindQuery(Session["strQuery"].ToString()+Session["strOrder"].ToString());
		}
		private void dgQuery_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			string sqlDelete="",sqlT="",sqlText="";
			string UNO="",PNO="",PNO1="",P1NO="",P11NO="",CNO="";
			CheckBox chk;
			Label Pkid;
			SqlConnection aSqlConn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);  //資料庫連線
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=aSqlConn;
			cmd.Connection.Open();

			switch(e.CommandArgument.ToString())
			{
				case "Delete":
					// For each checked row, the record is read by its labPkid value, and a select
					// is built for the matching t_r_summary_new row. The summary row must match
					// the record's company, place, year, season and toxic number, plus each
					// non-empty permit number, consistenc and Status. The record select and the
					// summary select are appended for every checked row.
					for(int i=0;i<this.dgQuery.Items.Count;i++)
					{
						chk=(CheckBox)dgQuery.Items[i].Cells[1].FindControl("chkDel");
						Pkid=(Label)dgQuery.Items[i].Cells[10].FindControl("labPkid");
						if(chk.Checked==true)
						{
							UNO="";PNO="";PNO1="";P1NO="";P11NO="";CNO="";
							sqlT="Select * From t_r_handle_new where pkid="+Pkid.Text;
							cmd.CommandText=sqlT;
							SqlDataReader aRead1=cmd.ExecuteReader();
							if(aRead1.Read())
							{
								if(aRead1["USE_NO"].ToString()!="")
									UNO=" '"+SqlValue(aRead1["USE_NO"].ToString().Trim())+"' ";
								if(aRead1["PER_NO"].ToString()!="")
									PNO=" '"+SqlValue(aRead1["PER_NO"].ToString().Trim())+"' ";
								if(aRead1["PER_NO_1"].ToString()!="")
									PNO1=" '"+SqlValue(aRead1["PER_NO_1"].ToString().Trim())+"' ";
								if(aRead1["PER_NO1"].ToString()!="")
									P1NO=" '"+SqlValue(aRead1["PER_NO1"].ToString().Trim())+"' ";
								if(aRead1["PER_NO1_1"].ToString()!="")
									P11NO=" '"+SqlValue(aRead1["PER_NO1_1"].ToString().Trim())+"' ";
								if(aRead1["consistenc"].ToString()!="")
									CNO=" '"+SqlValue(aRead1["consistenc"].ToString().Trim())+"' ";
								
								sqlText="Select * from t_r_summary_new "
									+" Where c_no='"+SqlValue(aRead1["c_no"].ToString())+"' and place_no='"+SqlValue(aRead1["place_no"].ToString())+"'"
									+"    and Year='"+SqlValue(aRead1["Year"].ToString())+"' and season='"+SqlValue(aRead1["season"].ToString())+"'"
									+"    and toxic_no='"+SqlValue(aRead1["toxic_no"].ToString())+"' ";

								if(UNO!="")
									sqlText=sqlText+"   and HD_USE_NO="+UNO+" ";
								if(PNO!="")
									sqlText=sqlText+"   and HD_PER_NO="+PNO+" ";
								if(PNO1!="")
									sqlText=sqlText+"   and HD_PER_NO_1="+PNO1+" ";
								if(P1NO!="")
									sqlText=sqlText+"   and HD_PER1_NO="+P1NO+" ";
								if(P11NO!="")
									sqlText=sqlText+"   and HD_PER1_NO_1="+P11NO+" ";
								if(CNO!="")
									sqlText=sqlText+"   and consistenc="+CNO+" ";
								if(aRead1["Status"].ToString()!="")
									sqlText=sqlText+"   and Status='"+SqlValue(aRead1["Status"].ToString())+"' ";

								sqlDelete=sqlDelete+sqlT+"  "+sqlText;
							}
							aRead1.Close();
							cmd.Dispose();
						}
					}
		
					// Turns every appended "Select *" into "Delete". One batch then removes both
					// the handle records and their summary rows, and an empty batch is not run.
					sqlDelete=sqlDelete.Replace("Select *","Delete");
					
					cmd.CommandText=sqlDelete;
					if(sqlDelete!="") cmd.ExecuteNonQuery();
					
					BindQuery(Session["strQuery"].ToString()+Session["strOrder"].ToString());
					break;
				case "Edit":
					string Parsql=""
						+"\tSelect place_no,comp_name from op_place "
						+"\tUnion "
						+"\tSelect c_no,comp_name from op_company where c_no not in (Select place_no from op_place) "
						+"\tUnion "
						+"\tSelect place_no,pcomp_name from company_pwd where place_no not in (Select place_no from op_place union Select c_no from op_company) ";
					// Looks up the record's place number joined to its company name, using the
					// same three-table name map as the search. It then passes that text with the
					// pkid to UC31-11.aspx in mod mode.
					Pkid=(Label)dgQuery.Items[e.Item.ItemIndex].Cells[10].FindControl("labPkid");
					sqlT="Select (a.place_no+'---'+b.comp_name) Place_no "
						+"From t_r_handle_new a "
						+"Left Join ("+Parsql+") b on a.place_no=b.place_no where a.pkid="+Pkid.Text;
					cmd.CommandText=sqlT;
					SqlDataReader aRead=cmd.ExecuteReader();
					if(aRead.Read())
					{
						sqlT="UC31-11.aspx?Aplace="+aRead["Place_no"].ToString()+"&APer_no="+"&Mode="+"mod"+"&Pkid="+Pkid.Text.Trim();
						aRead.Close();
						aSqlConn.Close();
						Response.Redirect(sqlT);
					}
					aRead.Close();
					break;
				case "Print":
					Pkid=(Label)dgQuery.Items[e.Item.ItemIndex].Cells[10].FindControl("labPkid");
					aSqlConn.Close();
					Response.Redirect("UC31-Print.aspx?Pkid="+Pkid.Text);
					break;
			}
			cmd.Dispose();
			aSqlConn.Close();
		}

		private void dgQuery_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
}
}
