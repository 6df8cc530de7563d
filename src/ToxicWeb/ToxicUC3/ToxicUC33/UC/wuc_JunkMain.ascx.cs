/*
 * Fills a form with company and operating place details. On the first load, Session isFlag chooses
 * the path: "Y" restores the place, boss, note and three behavior checkboxes from the request and
 * shows the quantity fields, while any other value uses the session's place and hides those
 * fields. ListData fills the company text boxes and the place list, selecting the wanted place and
 * loading its details through GetPlaceData. On postback, the selected place's first eight
 * characters reload those details.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC33.UC
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		WUC_JunkMain 的摘要描述。
	/// </summary>
	public  class wuc_JunkMain : System.Web.UI.UserControl
	{
		public System.Web.UI.WebControls.TextBox T_Boss;
		public System.Web.UI.WebControls.Label lab_P_EPB;
		public System.Web.UI.WebControls.TextBox T_Note;
		public System.Web.UI.WebControls.Label labJunkDate;
		public System.Web.UI.WebControls.TextBox L_PAddr;
		public System.Web.UI.WebControls.DropDownList dlPlaceSel;
		public System.Web.UI.WebControls.TextBox L_CBossId;
		public System.Web.UI.WebControls.TextBox L_CBoss;
		public System.Web.UI.WebControls.TextBox L_CAddr;
		public System.Web.UI.WebControls.TextBox L_CompName;
		public System.Web.UI.WebControls.Label L_CNO;
		public System.Web.UI.WebControls.Panel panMain;
		public System.Web.UI.WebControls.TextBox T_Junk_Name;
		public System.Web.UI.WebControls.DropDownList D_Unit;
		public System.Web.UI.WebControls.TextBox T_Junk_Qty;
		public System.Web.UI.WebControls.Label labSysText;
		public System.Web.UI.WebControls.DropDownList dlYear;
		public System.Web.UI.WebControls.DropDownList dlMonth;
		public System.Web.UI.WebControls.DropDownList dlDay;
		public System.Web.UI.WebControls.CheckBoxList C_Behavior;
		public System.Web.UI.HtmlControls.HtmlInputFile filMyFile;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (IsPostBack!=true)
			{
				// Session isFlag and CNO, and on the "Y" path the PNO, Boss and T_Note request
				// values, must be present, or ToString throws NullReferenceException.
				string strFlag=Session["isFlag"].ToString().Trim();
				labJunkDate.Text=Public.getDate();
				T_Junk_Qty.Attributes.Add("onKeyPress","Checknum()");
				T_Junk_Qty.Attributes.Add("onChange","checkFloat(4)");
				if (strFlag=="Y")
				{
					string strPNO=Request["PNO"].ToString().Trim();	//PLACE_NO
					// ListData runs first, so the Boss request value below overwrites the boss it
					// loads into T_Boss.
					ListData(Session["CNO"].ToString(),strPNO.Trim());
					T_Boss.Text=Request["Boss"].ToString().Trim();
					T_Note.Text=Request["T_Note"].ToString().Trim();
					// Only "Y" selects an item; the list needs at least three items.
					if (Request["A0"]=="Y") C_Behavior.Items[0].Selected=true;
					if (Request["A1"]=="Y") C_Behavior.Items[1].Selected=true;
					if (Request["A2"]=="Y") C_Behavior.Items[2].Selected=true;
					T_Junk_Qty.Visible=true;
					T_Junk_Name.Visible=true;
					D_Unit.Visible=true;
				}
				else
				{
					ListData(Session["CNO"].ToString(),Session["PlaceNo"].ToString());
					T_Junk_Qty.Visible=false;
					T_Junk_Name.Visible=false;
					D_Unit.Visible=false;
				}
			}
			else
			{
				// Item values are place_no + "---" + comp_name, so "F0000001---Name" gives
				// "F0000001". A value shorter than eight characters makes Substring throw.
				if (dlPlaceSel.SelectedValue!="-請選擇運作場所-")
					GetPlaceData(dlPlaceSel.SelectedValue.Substring(0,8));
			}
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 做為設計工具之支援所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
		/// 來修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 執行事件副程式
		private void ListData(string ACNO,string APNO)
		{
			//CompData
			string strPlaceno = APNO;	
			// Both callers pass Session["CNO"] as ACNO, so this company lookup and the place
			// lookup use the same company.
			SqlDataReader dr=ToxicWeb.Public.DropDownListData(Session["CNO"].ToString(),"","2");
			if (dr.Read())
			{
				// L_CNO is filled from the place_no column of the company row.
				L_CNO.Text=dr["place_no"].ToString();
				L_CompName.Text=dr["comp_name"].ToString();
				L_CAddr.Text=dr["add3"].ToString();
				L_CBoss.Text=dr["boss"].ToString();
				T_Boss.Text=dr["boss"].ToString();
				L_CBossId.Text=dr["boss_id"].ToString();
			}
			dr.Close();

			//Placedata
			if (Session["Power"].ToString()!="P") APNO="";
			//APPLY PLACE
			SqlDataReader drPlace=ToxicWeb.Public.DropDownListData(ACNO,APNO,"1");	
			// ASelIndex starts at 1 because the list must already hold one leading item; each
			// added place then sits at Items[ASelIndex]. APNO was blanked above unless Power is
			// "P", while strPlaceno keeps the value used to match.
			int ASelIndex=1;
			dlPlaceSel.ClearSelection();
			while (drPlace.Read())
			{
				// Rows with a blank place_no are skipped without advancing the index.
				if (drPlace["place_no"].ToString().Trim()!="")
				{
					dlPlaceSel.Items.Add(drPlace["place_no"].ToString()+"---"+drPlace["comp_name"].ToString());
					dlPlaceSel.Items[ASelIndex].Value=drPlace["place_no"]+"---"+drPlace["comp_name"];
					// The matched place is selected and its county and address are loaded straight
					// away.
					if (drPlace["place_no"].ToString().Trim()==strPlaceno)	
					{
						dlPlaceSel.SelectedIndex =ASelIndex;
						GetPlaceData(strPlaceno);
					}
					ASelIndex++;
				}
			}
			drPlace.Close();

			
		
		}
		/// <summary>
		/// Reads the county name and address for a place number. If there is no row, both fields
		/// keep their previous values.
		/// </summary>
		private void GetPlaceData(string PNO)
		{
			SqlDataReader dr=Public.DLPlaceDetailData(PNO);
			if (dr.Read())
			{
				lab_P_EPB.Text= dr["county_na"].ToString();
				L_PAddr.Text= dr["add3"].ToString();
			}
			dr.Close();
		}
		private void DateAdd(string strY, string strM, string strD)
		{
		}
		#endregion
}
}
