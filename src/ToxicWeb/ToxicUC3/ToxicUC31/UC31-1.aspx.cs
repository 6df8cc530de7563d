/*
 * Starts a toxic-substance application by letting the user pick an operating place and a toxic
 * substance. It then lists matching permit numbers as checkboxes. On first load, Page_Load fills
 * both dropdowns through ListData and the contact fields from the first row of a lookup. Changing
 * either dropdown calls AddCtrl once both are off their placeholder entries. AddCtrl queries the
 * permits and writes raw HTML checkboxes into the AJAX panel. buOK_Click forwards the posted
 * place, ticked permits, substance and contact names to UC31-11.aspx in the query string.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC31
{
	public class UC31_1 : System.Web.UI.Page
	{
		protected Label labCNO;
		protected Label labCName;
		protected DropDownList dlPlaceSel;
		protected Panel PanApply1;
		protected RadioButton rdoS11;
		protected RadioButton rdoS12;
		protected RadioButton rdoS13;
		protected RadioButton rdoU11;
		protected RadioButton rdoU12;
		protected RadioButton rdoU13;
		protected Label labLastQty1;
		protected DropDownList dlMonth1;
		protected Button buNOop1;
		protected Panel PanApply2;
		protected TextBox TextBox1;
		protected RadioButton rdoUnitW;
		protected RadioButton rdbUnitV;
		protected DropDownList dlTotixNO1;
		protected TextBox txtU1;
		protected DropDownList dlTotixNO2;
		protected TextBox txtU2;
		protected DropDownList dlTotixNO3;
		protected TextBox txtU3;
		protected RadioButton rdoS21;
		protected RadioButton rdoS22;
		protected RadioButton rdoS23;
		protected RadioButton rdoU21;
		protected RadioButton rdoU22;
		protected RadioButton rdoU23;
		protected Label labLastQty2;
		protected DropDownList dlMonth2;
		protected Button buNOop2;
		protected Button buOK;
		protected Label labAddr;
		protected Label labTel;
		protected DropDownList dlToxicNo;
		protected TextBox txtAppName;
		protected TextBox txtBoss;
		/// <summary>
		/// Receives the generated checkbox HTML from AddCtrl.
		/// </summary>
		protected MagicAjax.UI.Controls.AjaxPanel PanPermit;
		protected RadioButtonList RadioButtonList1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判斷是否登入狀態
			Session["PageAction"]="ToxicUC3/ToxicUC31/UC31-1.aspx";
			// Without CNO or CName in session, the page redirects to the login page before filling
			// any control.
			if (Session["CNO"]==null || Session["CName"]==null)
			{
				RegisterStartupScript( "Startup", "<script>alert('您尚未登入!\n')</script>" ) ;
				Response.Redirect("../../Login.aspx");
			}
			else
			{
				if (!IsPostBack) 
				{
					// The continue button stays hidden until AddCtrl finds at least one permit.
					buOK.Visible=false;
					ListData(Session["CNO"].ToString(),Session["PlaceNo"].ToString());
					// Only the first row returned for code "21" is used, for address, phone, owner
					// and contact name.
					SqlDataReader dr = Public.DropDownListData(Session["CNO"].ToString(),Session["PlaceNo"].ToString(),"21");
					if (dr.Read())
					{
				    labAddr.Text=dr["add3"].ToString();
				    labTel.Text=dr["contact_tel"].ToString();
				    txtBoss.Text=dr["boss"].ToString();
				    txtAppName.Text=dr["contact_name"].ToString();
					dr.Close();
					}
					else
					{
					labAddr.Text="";
					labTel.Text="";
					txtBoss.Text="";
					txtAppName.Text="";
					}
					
					labCNO.Text=Session["CNO"].ToString();
					labCName.Text=Session["CName"].ToString();

				}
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
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.dlPlaceSel.SelectedIndexChanged += new System.EventHandler(this.dlPlaceSel_SelectedIndexChanged);
			this.dlToxicNo.SelectedIndexChanged += new System.EventHandler(this.dlToxicNo_SelectedIndexChanged);
			this.PanPermit.AjaxCallStart += new System.EventHandler(this.PanPermit_AjaxCallStart);
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 讀出運作場所
		/// </summary>
		/// <param name="ACNO"></param>
		/// <param name="APNO"></param>
		private void ListData(string ACNO,string APNO)
		{
			// Any power other than "P" clears the place filter, so all places of the company are
			// listed.
			if (Session["Power"].ToString()!="P")
				APNO="";
			
			SqlDataReader dr = Public.DropDownListData(ACNO,APNO,"11"); //讀出運作場所
			// Starting at 1 assumes the dropdown already holds exactly one item, its placeholder,
			// so Items[getPlaceNum] is always the item just added.
			int getPlaceNum=1;

			dlPlaceSel.ClearSelection();
			// The company itself is always offered first as a place, in the form "CNO---CName".
			dlPlaceSel.Items.Add(Session["CNO"].ToString()+"---"+Session["CName"].ToString());
			dlPlaceSel.Items[getPlaceNum].Value=Session["CNO"].ToString()+"---"+Session["CName"].ToString();
			getPlaceNum=getPlaceNum+1;
			while (dr.Read())
			{
				// Blank places and a place equal to the company number are skipped, since the
				// company entry was added already.
				if (dr["place_no"].ToString().Trim()!="" && dr["place_no"].ToString().Trim()!=Session["CNO"].ToString())
				{
					dlPlaceSel.Items.Add(dr["place_no"].ToString()+"---"+dr["comp_name"].ToString());
					dlPlaceSel.Items[getPlaceNum].Value=dr["place_no"].ToString()+"---"+dr["comp_name"].ToString();
					getPlaceNum=getPlaceNum+1;
				}
				
			}
			dr.Close();

			dr=Public.DLToxicData("A","");
			// Restarts at 1 on the same assumption: dlToxicNo begins with one placeholder item.
			getPlaceNum=1;
			while(dr.Read()) //讀出毒性物質
			{
				if (dr["toxic_no"].ToString().Trim()!="")
				{
					dlToxicNo.Items.Add(dr["toxic_no"].ToString()+"---"+dr["cname"].ToString());
					dlToxicNo.Items[getPlaceNum].Value=dr["toxic_no"].ToString() +"---"+ dr["cname"].ToString();
					getPlaceNum=getPlaceNum+1;
				}
			}  
			dr.Close();		
		}

		/// <summary>
		/// 查詢運作場所及毒性化學物質
		/// </summary>
		private void AddCtrl(int getPaht)
		{
			String sqlstr="";
			String ctrlstr="";

			// The same 180-day cutoff as text, so permits deleted within the last 180 days still
			// count.
			DateTime dt=DateTime.Now.AddDays(-180);
			string date1 = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" +dt.Day.ToString("00");


			// The panel is shown even when no permit is found, so the notice below is visible.
			PanPermit.Visible=true;
			SqlConnection cnn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			cnn.Open();
			//1 一般毒物登載資料
			sqlstr = " Select distinct A.per_no from permit_doc A "+ 
				" Left Join Permit_Toxic B on A.per_no= B.per_no "+ 
				" Where A.C_No=@CNO and  A.place_no=@PlaceNo"+
				"  and (A.del is NULL or A.del ='' or (isnull(a.Del,'')<>''  and convert(varchar(10),del_date,120)>@date1 ) ) "+
				"       And (B.content_no1=@ToxicNo or "+
				"B.content_no2=@ToxicNo or "+
				"B.content_no3=@ToxicNo) "+
				
				"Union    "+
				"Select distinct A.per_no from permit_doc A "+ 
				"Left Join Permit_Toxic B on A.per_no= B.per_no "+ 
				"Left Join Permit_store C on A.per_no= C.per_no  "+
				"Where A.C_No=@CNO and  C.store_no=@PlaceNo"+
                "  and (A.del is NULL or A.del =''  or (isnull(a.Del,'')<>'' and convert(varchar(10),del_date,120)>@date1 ) ) "+
				"       And (B.content_no1=@ToxicNo or "+
				"B.content_no2=@ToxicNo or "+
				"B.content_no3=@ToxicNo) "+

                "Union    " +
                "Select A.per_no1 from permit1_doc A " +
                "Left Join Permit1_Toxic B on isnull(A.per_no1,'')= isnull(B.per_no1,'') and "+
                " isnull(A.per_no2,'')= isnull(B.per_no2,'') "+
                "Where C_No=@CNO and place_no=@PlaceNo " +
                " and (del is NULL or del ='' "+
                " or (isnull(a.Del,'')<>'' and convert(varchar(10),del_date,120)>@date1 ) ) "+
				"       And (B.content_no1=@ToxicNo or "+
				"B.content_no2=@ToxicNo or "+
				"B.content_no3=@ToxicNo) " +

                "union    " +
                "Select A.per_no2 from permit1_doc A " +
                "Left Join Permit1_Toxic B on isnull(A.per_no1,'')= isnull(B.per_no1,'') and " +
                " isnull(A.per_no2,'')= isnull(B.per_no2,'') " +
                "Where C_No=@CNO and place_no=@PlaceNo " +
                " and (del is NULL or del =''  or (isnull(a.Del,'')<>'' and convert(varchar(10),del_date,120)>@date1 ) ) " +
                "       And (B.content_no1=@ToxicNo or " +
                "B.content_no2=@ToxicNo or " +
                "B.content_no3=@ToxicNo) " +


				"Union  "+ //代理證件
				
				"Select A.per_no from AgentSetData A "+
				"Left Join permit_toxic B on a.per_no =b.per_no  "+
				"Left Join permit_toxic C on a.per_no = c.per_no  "+
				"Where A.C_No=@CNO and A.C_no=@PlaceNo "+
				" and Agent_State='Y' "+
				"       And ((B.content_no1=@ToxicNo or "+
				"B.content_no2=@ToxicNo or "+
				"B.content_no3=@ToxicNo) "+
				"       Or (C.content_no1=@ToxicNo or "+
				"C.content_no2=@ToxicNo or "+
				"C.content_no3=@ToxicNo)) "+
                
                "Union   " +
                "Select A.per_no from permit2_doc A " +
                "Left Join Permit2_Toxic B on A.per_no= B.per_no " +
                "Where C_No=@CNO and place_no=@PlaceNo " +
                " and  (del is NULL or del ='4'  or (isnull(Del,'4')<>'4' and convert(varchar(10),del_date,120)>@date1 ) ) "+
                "      And (B.content_no1=@ToxicNo or " +
                "B.content_no2=@ToxicNo or " +
                "B.content_no3=@ToxicNo) " +
				
				"Union    "+
				"Select '第四類' from c_toxic Where class like '%4%' and toxic_no=@ToxicNo ";
				
			// The union finds permit numbers for the company, place and substance across the
			// permit tables, agent records marked 'Y' and store locations. Each match is on any of
			// three content columns. A final branch adds one literal row when the substance's
			// class contains 4; since UNION takes column names from the first select, it is read
			// as per_no.
			SqlCommand cmd=new SqlCommand(sqlstr,cnn);
			cmd.Parameters.Add(new SqlParameter("@CNO",labCNO.Text));
			// The place number is the first 8 characters of the selected "number---name" value,
			// and the substance number is the first 5.
			cmd.Parameters.Add(new SqlParameter("@PlaceNo",dlPlaceSel.SelectedValue.Substring(0,8)));
			cmd.Parameters.Add(new SqlParameter("@ToxicNo",dlToxicNo.SelectedValue.Substring(0,5)));
			cmd.Parameters.Add(new SqlParameter("@date1",date1));
			SqlDataReader dr=cmd.ExecuteReader();
			int chkCount=0;
			
			while (dr.Read())
			{
				// Only non-blank numbers become checkboxes, all named per_no, so the browser posts
				// the ticked values together under that one name.
				if (dr["per_no"].ToString().Trim()!="")
				{
					ctrlstr=ctrlstr+"<input type=checkbox name=per_no value="+dr["per_no"].ToString()+">"+dr["per_no"].ToString()+"   ";
				}
				// Every row is counted, blank or not, and the total is passed to the client-side
				// ckInupt check.
				chkCount=chkCount+1;

			}

			// Substance "06701" always gets one extra fixed permit checkbox and adds one to the
			// count.
			if (dlToxicNo.SelectedValue.Substring(0,5)=="06701")
			{
			ctrlstr=ctrlstr+"<input type=checkbox name=per_no value=\"067-00-00001\"1>067-00-00001 ";
			chkCount=chkCount+1;
			}

			
			// With no checkbox at all, a notice replaces the list and the button is hidden.
			if (ctrlstr=="")
			{
                ctrlstr = "<font color=red>目前系統無任何相關證件，請確認您是否無申請該毒性化學物質之證件．<BR>若無，則免申報；若有，請電洽各地方環保局補登證件．<BR>謝謝您．</font>";

                buOK.Visible = false;
			}
			else
			{
				// The client-side check runs before postback; if it returns false the click is
				// cancelled.
				buOK.Attributes.Add("OnClick","return ckInupt("+chkCount.ToString()+")");	
				buOK.Visible=true;
			}			
			
			// The HTML is added as a literal, so the checkboxes are not server controls and are
			// read back through Request.
			PanPermit.Controls.Add(new LiteralControl(ctrlstr));
			dr.Close();
			cmd.Dispose();
			cnn.Close();

		
		}


		private void buOK_Click(object sender, System.EventArgs e)
		{
			String getURL="";
			// Request["per_no"] carries the ticked permit values posted under that shared name.
			// Mode=app and an empty Pkid are fixed for a new application.
			getURL="UC31-11.aspx?Aplace="+Request["dlPlaceSel"]+"&Aper_no="+Request["per_no"]+"&Mode=app&Pkid=&TNO="+Request["dlToxicNo"]+
				   "&TBoss="+Request["txtBoss"]+"&TAppName="+Request["txtAppName"];
			Response.Redirect(getURL);
		}

		private void dlToxicNo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
			// Compares with the placeholder texts, so the query runs only once both lists have a
			// real selection.
			if ((dlPlaceSel.SelectedValue.Trim()!="-請選擇運作場所-")&&(dlToxicNo.SelectedValue.Trim()!="-請選擇毒性化學物質-"))
					AddCtrl(2);
		}

		private void PanPermit_AjaxCallStart(object sender, System.EventArgs e)
		{
		
		}

		private void dlPlaceSel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Also requires a non-empty substance value before comparing it with its placeholder.
			if (dlToxicNo.SelectedValue!="")
				if ((dlPlaceSel.SelectedValue.Trim()!="-請選擇運作場所-")&&(dlToxicNo.SelectedValue.Trim()!="-請選擇毒性化學物質-"))
				AddCtrl(2);
		}

		public UC31_1()
		{
		}

	}
}
