/*
 * Runs a search page for one company's waste confirmation applications in the Junk_State table and
 * acts on the rows found. Page_Load checks the session and, on the first request only, fills the
 * filter dropdowns through ListData. B_Query_Click screens the inputs, then binddata builds a
 * parameterized query from the session scope and the filters, binds it to DG_Junk and swaps the
 * criteria panel for the results panel. Sorting, paging and row commands all rebind through
 * binddata, and they share the sort order through Session["strOrder"] and ViewState["Sort"]. Row
 * commands either delete a record after backing it up, or redirect to edit or print pages chosen
 * by the record's "Y" flag.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC33
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	/// <summary>
	/// 廢棄物確認申請書資料查詢 的摘要描述。
	/// </summary>
	public class Q_Junk_State : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox T_ID;
		protected System.Web.UI.WebControls.Button B_Query;
		protected System.Web.UI.WebControls.Button B_GoHome;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.Label L_QueryText;
		protected System.Web.UI.WebControls.DropDownList dlEDate;
		protected System.Web.UI.WebControls.DropDownList dlEMonth;
		protected System.Web.UI.WebControls.DropDownList dlEYear;
		protected System.Web.UI.WebControls.DropDownList dlSDate;
		protected System.Web.UI.WebControls.DropDownList dlSMonth;
		protected System.Web.UI.WebControls.DropDownList dlSYear;
		protected System.Web.UI.WebControls.TextBox txtTName;
		protected System.Web.UI.WebControls.Label labCNO;
		protected System.Web.UI.WebControls.Label labCName;
		protected System.Web.UI.WebControls.DropDownList dlPlace;
		protected System.Web.UI.WebControls.DropDownList dlToxicNo;
		protected System.Web.UI.WebControls.DataGrid DG_Junk; //廢棄物確認申請書資料查詢
	
		//資料庫連線
		SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Toxic"]);

		/// <summary>
		/// Runs on every request, including postbacks, so the session check and labels repeat each
		/// time. Dropdown filling and the default sort run only on the first request, so the user's
		/// selections survive postbacks.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Session["PageAction"] ="ToxicUC3/ToxicUC33/Q_Junk_State.aspx";
			if(	Session["CNO"]==null || Session["CNO"].ToString() ==null )//檢查session
			{
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>") ;
				// Response.Redirect with one argument ends the response, so the lines below run
				// only when CNO is set.
				Response.Redirect("../../Login.aspx") ;
			}
			labCNO.Text=Session["CNO"].ToString();
			labCName.Text=Session["CName"].ToString();
			
			//放年月日顯示值
			dlSDate.Attributes.Add("onchange","DateChange(document.all.dlSMonth,document.all.dlSDate)") ;
			// Each date picker calls the client-side DateChange with its own month and day lists.
			dlEDate.Attributes.Add("onchange","DateChange(document.all.dlEMonth,document.all.dlEDate)") ;
			
			// 在此加入網頁控制項的初使化設定
			if(!this.IsPostBack)
			{
				
				//listdata()代入值給畫面下拉選單
				ListData(labCNO.Text);
				//以下顯示查詢條件
				Panel1.Visible=true;
				Panel2.Visible=false;
				// binddata appends this text directly to the SQL, and DG_Junk_SortCommand replaces
				// it.
				Session["strOrder"]=" Order by ID ";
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
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.B_Query.Click += new System.EventHandler(this.B_Query_Click);
			this.B_GoHome.Click += new System.EventHandler(this.B_GoHome_Click);
			this.DG_Junk.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DG_Junk_ItemCommand);
			this.DG_Junk.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DG_Junk_PageIndexChanged);
			this.DG_Junk.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(this.DG_Junk_SortCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//ListData()程式開始
		private void ListData(string ACNO)
		{
			//以下是查詢運作場所的Data
			SqlDataReader myReader=ToxicWeb.Public.DropDownListData(ACNO,"","1");
			SqlDataReader mydrToxic=ToxicWeb.Public.DLToxicData("A","");
			// Items[1] at the next step is the entry just added only if the list already holds
			// exactly one prompt item. With that prompt and the unit's own entry in place, i=2 is
			// the index the next place item will take.
			int i = 2;
			int j = 1;
			int tDate;
			string tstrDate;
			// The logged-in unit itself is the first real choice, shown as "CNO---CName" with CNO
			// as its value.
			dlPlace.Items.Add(Session["CNO"].ToString().Trim()+"---"+Session["CName"].ToString().Trim());
			dlPlace.Items[1].Value=Session["CNO"].ToString().Trim();
			while (myReader.Read())
			{
				// Rows with a blank place_no are skipped without advancing i, so i stays equal to
				// the index of the item just added.
				if(myReader["place_no"].ToString().Trim()!="")
				{
					dlPlace.Items.Add(myReader["place_no"].ToString()+"---"+myReader["comp_name"].ToString());
					dlPlace.Items[i].Value=myReader["place_no"].ToString().Trim();
					i++;
				}
			}
			myReader.Close();

			// The toxic list also assumes a single prompt item at index 0.
			i=1;
			while (mydrToxic.Read())
			{
				dlToxicNo.Items.Add(mydrToxic["toxic_no"].ToString()+"---"+mydrToxic["cName_U"].ToString());
				dlToxicNo.Items[i].Value=mydrToxic["toxic_no"].ToString();
				i++;
			}
			mydrToxic.Close();

			// For a current year of 2024: 2024-1911-91 = 22, so the loop counts i from 22 down to
			// 0 and adds years 113 down to 91, newest first.
			tDate=System.DateTime.Now.Year-1911-91;
			//以下為此明細表時間下拉選單
			for (i = tDate; i >= 0 ; i-- )//年
			{
				tDate=91+i;
				// Pads to three digits: 91 gives "0091", trimmed to "091", and 113 gives "00113",
				// trimmed to "113". The year is then always the first three characters of the
				// seven-character bounds built in binddata.
				tstrDate = "00" + tDate.ToString();
				if (tstrDate.Length > 3)
					tstrDate = tstrDate.Substring(tstrDate.Length - 3, 3);

				dlSYear.Items.Add(tstrDate);
				// j starts at 1 for the same reason i does: each list is assumed to hold one
				// prompt item.
				dlSYear.Items[j].Value = tstrDate;
			
				dlEYear.Items.Add(tstrDate);
				dlEYear.Items[j].Value = tstrDate;
				j++;
			}

			for (i=1; i<=12;i++) //月
			{
				// Pads to two digits: 1 gives "01", and 10 gives "010", trimmed to "10". The day
				// loop below pads the same way.
				tstrDate = "0" + i.ToString();
				if (tstrDate.Length > 2)
					tstrDate = tstrDate.Substring(tstrDate.Length - 2, 2);

				dlSMonth.Items.Add(tstrDate);
				dlSMonth.Items[i].Value = tstrDate;
			
				dlEMonth.Items.Add(tstrDate);
				dlEMonth.Items[i].Value = tstrDate;
			}

			for (i = 1;i<=31;i++ )//日
			{
				tstrDate = "0" + i.ToString();
				if (tstrDate.Length > 2)
					tstrDate = tstrDate.Substring(tstrDate.Length - 2, 2);

				dlSDate.Items.Add(tstrDate);
				dlSDate.Items[i].Value = tstrDate;
			
				dlEDate.Items.Add(tstrDate);
				dlEDate.Items[i].Value = tstrDate;
			}

		}//程式結束

		//查詢按鈕
		private void B_Query_Click(object sender, System.EventArgs e)
		{
			// Public.CheckString receives the first eight characters of the chosen place value and
			// the serial number text. An empty result lets the query run.
			string[] code={dlPlace.SelectedValue.Substring(0,8),"",T_ID.Text};//加入傳入的參數值
			string strCi =Public.CheckString(code);
			if(strCi!="")
				Response.Write("<script>alert('程序中斷訊息：\\n您所輸入的字串中包含不被系統接受的字元，請修正！');</script>");
			else
				binddata();
		}

		//查詢binddata()程式開始
		private void binddata()
		{
			// Both bounds become seven-character strings of three year digits, two month digits
			// and two day digits, compared as strings against Junk_Time.
			string starttime="";
			string endtime="";
			string tstrQuery="查詢條件：<font color=\"red\">";

			string sql=" Select a.C_No, b.Comp_Name , a.Place_No , c.comp_Name 'P_CompName' , a.Junk_Toxic, a.Junk_Time, a.Toxic001_Flag, a.Junk_Toxic + d.cname 'Toxic' ,a.id , a.Edit_State  From Junk_State a " +
				" Left Join op_company b ON a.C_no=b.C_no " + //公司基本資料檔名
				" Left Join op_place c ON  a.place_No=c.Place_No " + //廠(場)基本資料檔名
				" Left Join  c_toxic d  ON  a.Junk_Toxic=d.Toxic_no ";  //一般毒性物質基本資料檔名

			SqlCommand mySqlCommand=new SqlCommand();
			mySqlCommand.Connection=conn;
			
			//管理者或環保局可以查詢此事業單位已登錄的廢棄物確認申請書資料，否則只能查詢登錄帳號且已登錄資料
	
			if(Session["Power"].ToString()!="P")
			{
				
				// Users whose Power is not "P" see every record of the session company. "P" users
				// are further limited to their session PlaceNo.
				sql = sql + " Where a.C_No=@CNO  ";
			}
			else
			{
				sql = sql + " Where a.C_No=@CNO And a.Place_NO=@PlaceNo ";
				mySqlCommand.Parameters.Add("@PlaceNo",SqlDbType.VarChar).Value=Session["PlaceNo"].ToString();
			}
			mySqlCommand.Parameters.Add("@CNO",SqlDbType.VarChar).Value=Session["CNO"].ToString();
			//以下為時間查詢條件判斷,,有輸入起始時間才加入查詢,反之則反,若皆無則不限時間
			if(dlSYear.SelectedValue.Trim()!="" && dlSYear.SelectedValue.Trim()!="-請選擇年度-")
			{
				starttime =starttime+ dlSYear.SelectedValue.Trim();
			}
			else
				starttime=starttime+"000";

			if(dlSMonth.SelectedValue.Trim()!="" && dlSMonth.SelectedValue.Trim()!="-請選擇月份-")
				starttime=starttime+ dlSMonth.SelectedValue.Trim();
			else
				starttime=starttime+"00";
			
			if(dlSDate.SelectedValue.Trim()!="" && dlSDate.SelectedValue.Trim()!="-請選擇日期-")
				starttime=starttime+ dlSDate.SelectedValue.Trim();
			else
				starttime=starttime+"00";

			if(dlEYear.SelectedValue.Trim()!="" && dlEYear.SelectedValue.Trim()!="-請選擇年度-")
			{
				endtime =endtime+ dlEYear.SelectedValue.Trim();
			}
			else
				endtime=endtime+"999";

			if(dlEMonth.SelectedValue.Trim()!="" && dlEMonth.SelectedValue.Trim()!="-請選擇月份-")
				endtime=endtime+ dlEMonth.SelectedValue.Trim();
			else
				endtime=endtime+"99";

			if(dlEDate.SelectedValue.Trim()!="" && dlEDate.SelectedValue.Trim()!="-請選擇日期-")
				endtime=endtime+ dlEDate.SelectedValue.Trim();
			else
				endtime=endtime+"99";

			// "0000000" means no start part was chosen, so no lower bound is added. "9999999" does
			// the same for the upper bound.
			if (starttime!="" && starttime!="0000000")
			{
				sql=sql+" and a.Junk_Time>=@StartTime ";
				mySqlCommand.Parameters.Add("@StartTime",SqlDbType.VarChar).Value=starttime;
				tstrQuery=tstrQuery+"  廢棄認定聲明時間(起)："+starttime +"  ";
			}

			
			if (endtime!="" && endtime!="9999999")
			{
				sql=sql+ " and a.Junk_Time<=@EndTime ";
				mySqlCommand.Parameters.Add("@EndTime",SqlDbType.VarChar).Value=endtime;
				tstrQuery=tstrQuery+"  廢棄認定聲明時間(迄)："+endtime +"  ";
			}

			
			// The filter uses the first eight characters of the place value. The summary shows the
			// full value HTML-encoded, because L_QueryText renders it as HTML.
			if(dlPlace.SelectedValue.Substring(0,8) !="" && dlPlace.SelectedValue.Trim()!="-請選擇運作場所-")
			{
				sql =sql+ " and a.Place_No=@Place " ;
				mySqlCommand.Parameters.Add("@Place",SqlDbType.VarChar).Value=dlPlace.SelectedValue.Substring(0,8);
				tstrQuery=tstrQuery+"  運作場所："+HttpUtility.HtmlEncode(dlPlace.SelectedValue.Trim())+"  ";
			}
			
			if(txtTName.Text.Trim()!="")
			{
				// Wildcards on both sides match the name text anywhere, and the value is passed as
				// a parameter.
				sql = sql + " and a.Junk_Name like '%'+@JunkName+'%' ";
				mySqlCommand.Parameters.Add("@JunkName",SqlDbType.VarChar).Value=txtTName.Text;
				tstrQuery = tstrQuery + "  聲明廢棄物品名稱："+HttpUtility.HtmlEncode(txtTName.Text) +"  ";
			}
			if(T_ID.Text!="")
			{
				sql = sql + " and a.id like '%'+@ID+'%' ";
				mySqlCommand.Parameters.Add("@ID",SqlDbType.VarChar).Value=T_ID.Text;
				tstrQuery = tstrQuery + "  聲明書流水號："+HttpUtility.HtmlEncode(T_ID.Text) +"  ";
			}
			if(dlToxicNo.SelectedValue!="" && dlToxicNo.SelectedValue.Trim()!="-請選擇毒性化學物質-")
			{
				sql = sql + " and a.Junk_Toxic=@ToxicNo ";
				// Only the first five characters of the chosen toxic value are compared to
				// Junk_Toxic.
				mySqlCommand.Parameters.Add("@ToxicNo",SqlDbType.VarChar).Value=dlToxicNo.SelectedValue.Substring(0,5);
				tstrQuery = tstrQuery + " 毒性化學物質列管編號及名稱："+HttpUtility.HtmlEncode(dlToxicNo.SelectedValue.Trim())+"  ";
			}
			
			tstrQuery=tstrQuery+"</font>";
			
			// The sort text from Session is the only part concatenated into the SQL without
			// parameters.
			mySqlCommand.CommandText=sql+Session["strOrder"].ToString();
			SqlDataAdapter mySqlDataAdapter=new SqlDataAdapter(mySqlCommand);
			DataSet myDataSet=new DataSet();
			// SqlDataAdapter.Fill opens the closed connection itself and closes it again
			// afterwards.
			mySqlDataAdapter.Fill(myDataSet, "DG_Junk");
			DG_Junk.DataSource = myDataSet.Tables["DG_Junk"];
			DG_Junk.DataBind();

			// Cell 11 holds a state value. "1" turns cells 8 and 9 into disabled 審查通過 text, and
			// "0" disables cell 10 as 無法列印. Any other value leaves the row unchanged.
			// DG_Junk_ItemCommand checks whether cell 9 is enabled before it deletes.
			for(int i=0; i < DG_Junk.Items.Count; i ++)
			{
				if (DG_Junk.Items[i].Cells[11].Text=="1")
				{
					DG_Junk.Items[i].Cells[8].Text="審查通過";
					DG_Junk.Items[i].Cells[8].Enabled=false;
					DG_Junk.Items[i].Cells[9].Text="審查通過";
					DG_Junk.Items[i].Cells[9].Enabled=false;
				}
				else
				{
					if (DG_Junk.Items[i].Cells[11].Text=="0")
					{
						DG_Junk.Items[i].Cells[10].Text="無法列印";
						DG_Junk.Items[i].Cells[10].Enabled=false;
					}
				}
			}
			Panel1.Visible=false;
			Panel2.Visible=true;
			L_QueryText.Text=tstrQuery;

		}//binddata()程式結束


		//回上頁按鈕
		private void B_GoHome_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("../UC3-1.aspx");
			Response.End();
		}

		//循序方式
		private void DG_Junk_SortCommand(object source, System.Web.UI.WebControls.DataGridSortCommandEventArgs e)
		{	
			// The first click on a column sorts ascending and a second click on it sorts
			// descending. On a third click, ViewState holds "X desc", which no longer equals "X",
			// so the sort returns to ascending.
			if (this.ViewState["Sort"]!=null && e.SortExpression == this.ViewState["Sort"].ToString() )
			{
			
				this.ViewState["Sort"] = e.SortExpression + " desc";
			
			}
			else
			{	
			
				this.ViewState["Sort"] = e.SortExpression  ;
			}
			// Storing the order in Session keeps it for later paging and row commands that call
			// binddata.
			Session["strOrder"]=" Order by " + this.ViewState["Sort"].ToString() ;
			binddata();
		}

		//畫面明細表的修改、刪除、檢視功功能
		private void DG_Junk_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			string tstrT_id="";
			string tstrT_id_001="";
			// The switch tests CommandArgument. Cell 13 holds the record id passed on as T_ID, and
			// cell 12 holds the flag where "Y" selects the 001 tables and pages.
			switch(e.CommandArgument.ToString())
			{
				case("Delete")://刪除時所做的事
					tstrT_id =e.Item.Cells[13].Text;
					tstrT_id_001=e.Item.Cells[12].Text;
					
					string tstrCNO="";
					//若登錄帳號是審核人群組
					if(Session["Power"].ToString()=="P")
					{
						tstrCNO =Session["PlaceNo"].ToString();
					}
					else
					{
						tstrCNO =Session["PlaceNo"].ToString();
					}
					//查詢狀態檔，若狀態為審查通過（已通知）（state=1）則不允許刪除	
					if(e.Item.Cells[9].Enabled==true)
					{	
						#region 刪除前，先將此筆刪除之資料記錄下來
						//事件開始前，先判斷是否為，舊貯存檔，若是，刪除時，舊貯存明細檔也必須刪除
						string tstrSQL_D="";
						// The inserts come before the deletes in the batch; in the reverse order
						// the backup selects would find no rows. Detail rows are joined to the
						// header to copy Edit_Date and Edit_Name, and each backup row also stores
						// getdate() and @CNO.
						if (tstrT_id_001=="Y")
						{
							tstrSQL_D=" insert into Junk_State_m select *,getdate(),@CNO  from Junk_State where id=@ID  "+
							" insert into Junk_State_001Detail_m select a.* ,b.Edit_Date, b.Edit_Name,getdate(),@CNO from Junk_State_001Detail a left join Junk_State b on a.id=b.id where a.id=@ID " ;
							tstrSQL_D=tstrSQL_D +" delete Junk_State  where id=@ID "+
								" delete Junk_State_001Detail  where id=@ID ";
						}
						else//非舊貯存場所
						{
							tstrSQL_D=" insert into Junk_State_m select *,getdate(),@CNO from Junk_State where id=@ID  "+
								" insert into Junk_State_Detail_m select a.* ,b.Edit_Date, b.Edit_Name,getdate(),@CNO from Junk_State_Detail a left join Junk_State b on a.id=b.id where a.id=@ID " ;
							//刪除前先備份此筆資料
							tstrSQL_D=tstrSQL_D +" delete Junk_State  where id=@ID "+
								" delete Junk_State_Detail  where id=@ID ";
						}
						#endregion
						//刪除該筆資料及明細資料（僅限本事業單位之資料）
						tstrSQL_D=" if exists(select id from Junk_State where id=@ID and C_No=@CompNo) begin "+tstrSQL_D+" end ";
						
						// The batch is wrapped in an exists check on id and C_No, so it changes
						// nothing when the id does not belong to the session company.
						SqlCommand mycomm=new SqlCommand(tstrSQL_D,conn);
						// @CNO receives the session PlaceNo and is written into each backup row.
						mycomm.Parameters.Add("@CNO",SqlDbType.VarChar).Value=tstrCNO;
						mycomm.Parameters.Add("@ID",SqlDbType.VarChar).Value=tstrT_id;
						mycomm.Parameters.Add("@CompNo",SqlDbType.VarChar).Value=Session["CNO"].ToString();
						try
						{
							// The connection is opened only when it is closed, and the finally
							// block closes it on every path.
							if(conn.State.ToString()=="Closed") conn.Open();
								mycomm.ExecuteReader();//刪除
								conn.Close();
								Response.Write("<script>alert('刪除完成！');</script>");
						}
						catch
						{
							// Any exception is caught here and reported only as an alert.
							Response.Write("<script>alert('刪除失敗！');</script>");
						}
						finally
						{
							conn.Close();
						}
					}
					break;

				case("Select"):
					tstrT_id =e.Item.Cells[13].Text;
					tstrT_id_001=e.Item.Cells[12].Text;
					if(tstrT_id_001=="Y")
					{
						// Select, Print and PDetail each redirect, and Redirect ends the response,
						// so the rebind at the end runs only after Delete or an unmatched
						// argument. PDetail opens the same print pages as Print but with
						// Sub_State=Q.
						Response.Redirect("Junk_001M.aspx?T_ID=" + tstrT_id + "&Sub_State=1");
						Response.End();
					}
					else
					{
						Response.Redirect("Junk_Mod.aspx?T_ID=" + tstrT_id + "&Sub_State=1");
						Response.End();
					}
					break;

				case("Print"):
					tstrT_id =e.Item.Cells[13].Text;
					tstrT_id_001=e.Item.Cells[12].Text;
					if(tstrT_id_001=="Y")
					{
						Response.Redirect("Print_001Junk.aspx?T_ID=" + tstrT_id + "&Sub_State=1");
						Response.End();
					}
					else
					{
						Response.Redirect("Print_Junk.aspx?T_ID=" + tstrT_id + "&Sub_State=1");
						Response.End();
					}
					break;

				case("PDetail"):
					tstrT_id =e.Item.Cells[13].Text;
					tstrT_id_001=e.Item.Cells[12].Text;
					if(tstrT_id_001=="Y")//若為舊貯存場所清理必須連結至另一報表
					{
						Response.Redirect("Print_001Junk.aspx?T_ID=" + tstrT_id + "&Sub_State=Q");
						Response.End();
					}
					else
					{
						Response.Redirect("Print_Junk.aspx?T_ID=" + tstrT_id + "&Sub_State=Q");
						Response.End();
					}
					break;

			}
			// Rebinds so the grid reflects a deletion while keeping the current sort from Session.
			binddata();
		}

		//循序方式
		private void DG_Junk_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// The new page index must be set before binddata, so that DataBind renders that page.
			this.DG_Junk.CurrentPageIndex = e.NewPageIndex;
			binddata();
		}


	}
}
