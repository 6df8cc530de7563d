/*
 * Lets a user pick a company or site record for a calling page, either by searching permit records
 * or by typing in a new one, and hands the chosen values back through hidden inputs, session keys
 * and client-side startup scripts. The query string value B selects the mode. O and A query
 * usp_QueryPermitV2 into dtgNo2, and the other modes query usp_QueryPermitV into dtgNo. B also
 * decides which session keys are written and which script function a choice triggers. Page_Load,
 * search, show-all and paging all go through BindData, while the grid ItemCommand handlers and
 * btnSave fill the same set of hidden fields.
 */
using System;
using System.Data;
using System.Web;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	public class UCSearFac : System.Web.UI.UserControl
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidNo;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidNa;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidPerm;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidAddr;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidContN;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidContEmail;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidContTelLNo;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidContTelTNo;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidContTelExit;
		protected System.Web.UI.WebControls.DataGrid dtgNo;		
		protected System.Web.UI.WebControls.Button btnSear;
		protected System.Web.UI.WebControls.TextBox tbCNoNa;
		protected System.Web.UI.WebControls.Button btnKeyinNew;
		protected System.Web.UI.WebControls.Panel pnlNewEdit;
		protected System.Web.UI.WebControls.Panel pnlChoice;
		protected System.Web.UI.WebControls.Button btnGiveUp;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.RadioButtonList rbltGrant;
		protected System.Web.UI.WebControls.TextBox tbGrantNo;
		protected System.Web.UI.WebControls.TextBox tbMRoom;
		protected System.Web.UI.WebControls.TextBox tbMFloor;
		protected System.Web.UI.WebControls.TextBox tbMNo;
		protected System.Web.UI.WebControls.TextBox tbMLane;
		protected System.Web.UI.WebControls.TextBox tbMNh;
		protected System.Web.UI.WebControls.TextBox tbMVill;
		protected System.Web.UI.WebControls.DropDownList ddltMTown;
		protected System.Web.UI.WebControls.DropDownList ddltMCity;
		protected System.Web.UI.WebControls.TextBox tbMTLExit;
		protected System.Web.UI.WebControls.TextBox tbMTNo;
		protected System.Web.UI.WebControls.TextBox tbMTelLNo;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox tbRoad;
		protected System.Web.UI.WebControls.TextBox tbEmail;
		protected System.Web.UI.WebControls.TextBox tbConp;
		protected System.Web.UI.WebControls.TextBox tbCname;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
		protected System.Web.UI.WebControls.TextBox txtFacNo;
		protected System.Web.UI.WebControls.Button btnAll; 
		protected System.Web.UI.WebControls.DataGrid dtgNo2;
		protected System.Web.UI.WebControls.Button Button4;
		/// <summary>
		/// One connection per control instance serves every query of the request. Data adapters
		/// open and close it themselves when it is closed, and BindDropDownList opens and closes it
		/// explicitly.
		/// </summary>
		SqlConnection ToxicConn = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
		SqlCommand objCmd = new SqlCommand();
		/// <summary>
		/// Used only inside BindDropDownList, which closes it before returning.
		/// </summary>
		private SqlDataReader objDataReader;		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The initial bind happens only on a first, non-postback request with all three
			// session keys set. Later grid refreshes come only from the event handlers.
			if (Session["CNO"] != null && Session["CName"] != null && Session["PlaceNo"] != null && !IsPostBack)
			{
				// B must be in the query string, because ToString on a missing value throws
				// NullReferenceException.
				if (Request.QueryString["B"].ToString() == "O")
					dtgNo2.CurrentPageIndex = 0;
				else
					dtgNo.CurrentPageIndex = 0;

				// "%%" becomes "%%%%" inside BindData, a LIKE pattern that matches every permit
				// number.
				BindData(Request.QueryString["B"].ToString(), "%%");				
			}
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 設計工具需要此項呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
		/// 修改此方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			btnSear.Click += new System.EventHandler(this.btnSear_Click);
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			this.dtgNo.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgNo_ItemCommand);
			this.dtgNo.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dtgNo_PageIndexChanged);
            this.dtgNo.SelectedIndexChanged += new System.EventHandler(this.dtgNo_SelectedIndexChanged);
			this.dtgNo2.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgNo2_ItemCommand);
			this.dtgNo2.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dtgNo2_PageIndexChanged);
            this.dtgNo2.SelectedIndexChanged += new System.EventHandler(this.dtgNo2_SelectedIndexChanged);
			this.btnKeyinNew.Click += new System.EventHandler(this.btnKeyinNew_Click);
			this.ddltMCity.SelectedIndexChanged += new System.EventHandler(this.ddltMCity_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnGiveUp.Click += new System.EventHandler(this.btnGiveUp_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSear_Click(object sender, System.EventArgs e)
		{
			// An empty search box only raises a browser alert, and the grid is left as it is.
			if (tbCNoNa.Text == "")
				Response.Write("<script>alert('請輸入管制編號或運作人名稱')</script>");
			else
			{
				// The page index is reset before rebinding, so a narrowed result set is shown from
				// its first page instead of a page that may no longer exist.
				if (Request.QueryString["B"].ToString() == "O" || Request.QueryString["B"].ToString() == "A")
					dtgNo2.CurrentPageIndex = 0;
				else
					dtgNo.CurrentPageIndex = 0;

				BindData(Request.QueryString["B"].ToString(), tbCNoNa.Text);
			}
		}

		#region BindDataGrid

		/// <summary>
		/// Picks the stored procedure and target grid from strQs and wraps strper_no in percent
		/// signs for a contains match, so "123" is sent as "%123%". A strQs that matches no case
		/// adds no parameters to the procedure call.
		/// </summary>
		private void BindData(string strQs, string strper_no)
		{			
			string strProcName = "";
			if (strQs == "O" || strQs == "A")
				strProcName = "usp_QueryPermitV2";
			else
				strProcName = "usp_QueryPermitV";

			string Toxic = "";
			SqlDataAdapter LogV = new SqlDataAdapter(strProcName, ToxicConn);
			LogV.SelectCommand.CommandType = CommandType.StoredProcedure;

			#region 查詢條件
			// S and X send identical parameters, as do O and AO. O and AO pass the session PlaceNo
			// as @wheretype, whereas S, X, A and E pass "1". S, X and E fix @Toxic to "000", while
			// O, A and AO derive it from the permit text in objlbPermTValue.
			switch (strQs)
			{
				case "S":
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Cno", Session["PlaceNo"].ToString()));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@PType", "%備查%"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Per_no", "%" + strper_no + "%"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@wheretype", "1"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Toxic", "000"));
					break;
				case "X":
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Cno", Session["PlaceNo"].ToString()));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@PType", "%備查%"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Per_no", "%" + strper_no + "%"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@wheretype", "1"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Toxic", "000"));
					break;
				case "O":
					// PerNoToxicNo cuts three characters out of the permit text. A text with an
					// unrecognised first character yields an empty @Toxic.
					Toxic = PerNoToxicNo(Request.QueryString["objlbPermTValue"].ToString());
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Cno", Session["PlaceNo"].ToString()));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@PType", "*"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Per_no", "%" + strper_no + "%"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@wheretype", Session["PlaceNo"].ToString()));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Toxic", Toxic));
					break;
				case "A":
					Toxic = PerNoToxicNo(Request.QueryString["objlbPermTValue"].ToString());
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Cno", Session["PlaceNo"].ToString()));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@PType", "*"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Per_no", "%" + strper_no + "%"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@wheretype", "1"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Toxic", Toxic));
					break;
				case "AO":
					Toxic = PerNoToxicNo(Request.QueryString["objlbPermTValue"].ToString());
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Cno", Session["PlaceNo"].ToString()));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@PType", "*"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Per_no", "%" + strper_no + "%"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@wheretype", Session["PlaceNo"].ToString()));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Toxic", Toxic));
					break;
				case "E":
					Toxic = PerNoToxicNo(Request.QueryString["objlbPermTValue"].ToString());
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Cno", Session["PlaceNo"].ToString()));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@PType", "*"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Per_no", "%" + strper_no + "%"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@wheretype", "1"));
					LogV.SelectCommand.Parameters.Add(new SqlParameter("@Toxic", "000"));
					break;
			}
			#endregion

			DataSet dstPerm = new DataSet();
			// Fill opens the shared connection because it is closed at this point, and closes it
			// again afterwards.
			LogV.Fill(dstPerm, "XNo");

			if (strQs == "O" || strQs == "A")
			{
				dtgNo2.DataSource = dstPerm.Tables["XNo"];
				dtgNo2.DataBind();
				dtgNo2.Visible = true;
				// Only in mode O, rows whose cell 8 contains either term of the pattern lose
				// Button3 in cell 5 and have cells 6 and 7 hidden.
				if (Request.QueryString["B"].ToString() == "O")
				{
					for (int i = 0; i < dtgNo2.Items.Count; i++)
					{
						Regex TReg = new Regex("(販賣|輸入)");
						if (TReg.IsMatch(dtgNo2.Items[i].Cells[8].Text))
						{
							dtgNo2.Items[i].Cells[5].FindControl("Button3").Visible = false;
							dtgNo2.Items[i].Cells[6].Visible = false;
							dtgNo2.Items[i].Cells[7].Visible = false;
						}
					}
				}
			}
			else
			{
				dtgNo.DataSource = dstPerm.Tables["XNo"];
				dtgNo.DataBind();
				dtgNo.Visible = true;
			}
			LogV.Dispose();
		}

		/// <summary>
		/// Handles the CHO command from dtgNo. Cell 3 is used as the c_no key and as HidNo, cell 4
		/// becomes HidNa, and cells 1 and 2 joined by a colon become HidPerm. The matching
		/// op_company row then fills the address and contact inputs. GetGType is set to S for every
		/// command, not only CHO.
		/// </summary>
		private void dtgNo_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			Session["GetGType"] = "S";
			if (e.CommandArgument.ToString() == "CHO")
			{
				if (Request.QueryString["B"].ToString() == "O")
					Session["OFacNo"] = e.Item.Cells[3].Text;
				HidNo.Value = e.Item.Cells[3].Text;
				HidNa.Value = e.Item.Cells[4].Text;
				HidPerm.Value = e.Item.Cells[1].Text + ":" + e.Item.Cells[2].Text;				
				
				if (Request.QueryString["B"].ToString() == "S")
				{
					Session["FacNo"] = e.Item.Cells[3].Text;
					// RegisterStartupScript emits the call after the form markup, so the client
					// function runs once the hidden inputs rendered with these values exist.
					// Separate keys keep this call and the getValue call below from replacing each
					// other.
					this.Page.RegisterStartupScript("getSWValue", "<script>getSWValue()</script>");					
				}					

				if (Request.QueryString["B"].ToString() == "X")
				{
					Session["FacNo"] = e.Item.Cells[3].Text;
					this.Page.RegisterStartupScript("getSFValue", "<script>getSFValue()</script>");					
				}
                        
				string strno = e.Item.Cells[3].Text;
				// contact_tel2 and contact_tel3 are concatenated into TNo. Under SQL Server's
				// default null handling, a NULL in either part makes TNo NULL, which ToString
				// below turns into an empty string.
				string strSearch = " select add3,contact_name,email,contact_tel1 as 'LNo',contact_tel2+contact_tel3 as 'TNo',contact_tel4 as'Exit' from op_company where c_no=@c_no";

				SqlDataAdapter daFac = new SqlDataAdapter(strSearch, ToxicConn);
				daFac.SelectCommand.Parameters.Add(new SqlParameter("@c_no", strno));
				DataSet dsFac = new DataSet();
				daFac.Fill(dsFac, "FacData");
				ToxicConn.Close();

				// At least one matching row is expected, since Rows[0] on an empty table throws.
				// ItemArray positions follow the order of the select list.
				HidAddr.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[0].ToString();
				HidContN.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[1].ToString();
				HidContEmail.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[2].ToString();
				HidContTelLNo.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[3].ToString();
				HidContTelTNo.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[4].ToString();
				HidContTelExit.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[5].ToString();
                        
				if (Request.QueryString["B"].ToString() == "O" || Request.QueryString["B"].ToString() == "A" || Request.QueryString["B"].ToString() == "E" || Request.QueryString["B"].ToString() == "AO")
					this.Page.RegisterStartupScript("getValue", "<script>getValue()</script>");
			}
		}
		#endregion

		/// <summary>
		/// Same hand-back as dtgNo_ItemCommand, but HidPerm comes from cells 0 and 1. CHO2 looks up
		/// op_company by the trimmed cell 3, and CHO3 uses cells 6 and 7 and looks up op_place by
		/// place_no instead.
		/// </summary>
		private void dtgNo2_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			Session["GetGType"] = "S";
			if (e.CommandArgument.ToString() == "CHO2")
			{
				if (Request.QueryString["B"].ToString() == "O")
					Session["OFacNo"] = e.Item.Cells[3].Text;
				HidNo.Value = e.Item.Cells[3].Text;
				HidNa.Value = e.Item.Cells[4].Text;
				HidPerm.Value = e.Item.Cells[0].Text + ":" + e.Item.Cells[1].Text;
						
				if (Request.QueryString["B"].ToString() == "S")
				{
					Session["FacNo"] = e.Item.Cells[3].Text;
					this.Page.RegisterStartupScript("getSWValue", "<script>getSWValue()</script>");					
				}					

				if (Request.QueryString["B"].ToString() == "X")
				{
					Session["FacNo"] = e.Item.Cells[3].Text;
					this.Page.RegisterStartupScript("getSFValue", "<script>getSFValue()</script>");					
				}
                        
				// Trimming removes surrounding whitespace from the cell text before it becomes the
				// @c_no value.
				string strno = e.Item.Cells[3].Text.Trim();
				string strSearch = " select add3,contact_name,email,contact_tel1 as 'LNo',contact_tel2+contact_tel3 as 'TNo',contact_tel4 as'Exit' from op_company where c_no=@c_no";

				SqlDataAdapter daFac = new SqlDataAdapter(strSearch, ToxicConn);
				daFac.SelectCommand.Parameters.Add(new SqlParameter("@c_no", strno));
				DataSet dsFac = new DataSet();
				daFac.Fill(dsFac, "FacData");
				ToxicConn.Close();

				HidAddr.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[0].ToString();
				HidContN.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[1].ToString();
				HidContEmail.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[2].ToString();
				HidContTelLNo.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[3].ToString();
				HidContTelTNo.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[4].ToString();
				HidContTelExit.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[5].ToString();
                        
				if (Request.QueryString["B"].ToString() == "O" || Request.QueryString["B"].ToString() == "A" || Request.QueryString["B"].ToString() == "E" || Request.QueryString["B"].ToString() == "AO")
					this.Page.RegisterStartupScript("getValue", "<script>getValue()</script>");
			}

			// A separate if rather than else, although one command argument can match only one of
			// the two blocks.
			if (e.CommandArgument.ToString() == "CHO3")
			{
				if (Request.QueryString["B"].ToString() == "O")
					Session["OFacNo"] = e.Item.Cells[6].Text;
				HidNo.Value = e.Item.Cells[6].Text;
				HidNa.Value = e.Item.Cells[7].Text;
				HidPerm.Value = e.Item.Cells[0].Text + ":" + e.Item.Cells[1].Text;
						
				if (Request.QueryString["B"].ToString() == "S")
				{
					Session["FacNo"] = e.Item.Cells[6].Text;
					this.Page.RegisterStartupScript("getSWValue", "<script>getSWValue()</script>");					
				}					

				if (Request.QueryString["B"].ToString() == "X")
				{
					Session["FacNo"] = e.Item.Cells[6].Text;
					this.Page.RegisterStartupScript("getSFValue", "<script>getSFValue()</script>");					
				}
                        
				string strno = e.Item.Cells[6].Text.Trim();
				string strSearch = " select add3,contact_name,email,contact_tel1 as 'LNo',contact_tel2+contact_tel3 as 'TNo',contact_tel4 as'Exit' from op_place where place_no=@place_no";

				SqlDataAdapter daFac = new SqlDataAdapter(strSearch, ToxicConn);
				daFac.SelectCommand.Parameters.Add(new SqlParameter("@place_no", strno));
				DataSet dsFac = new DataSet();
				daFac.Fill(dsFac, "FacData");
				ToxicConn.Close();

				HidAddr.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[0].ToString();
				HidContN.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[1].ToString();
				HidContEmail.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[2].ToString();
				HidContTelLNo.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[3].ToString();
				HidContTelTNo.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[4].ToString();
				HidContTelExit.Value = dsFac.Tables["FacData"].Rows[0].ItemArray[5].ToString();
                        
				if (Request.QueryString["B"].ToString() == "O" || Request.QueryString["B"].ToString() == "A" || Request.QueryString["B"].ToString() == "E" || Request.QueryString["B"].ToString() == "AO")
					this.Page.RegisterStartupScript("getValue", "<script>getValue()</script>");
			}			
		}

		/// <summary>
		/// Returns one address part with its suffix, chosen by the text box ID. For example,
		/// tbMLane holding "5" gives "5巷". An empty box or an ID outside the switch returns "", so
		/// missing parts simply drop out of the joined address.
		/// </summary>
		private string strAddr(TextBox objtb)
		{			
			string strTmp = "";
			if (objtb.Text == "")
			{	}
			else
			{	
				switch (objtb.ID)
				{
					case "tbRoad":
						strTmp += tbRoad.Text;						
						break;
					case "tbMVill":
						strTmp += tbMVill.Text + "村里";
						break;
					case "tbMNh":
						strTmp += tbMNh.Text + "鄰";
						break;
					case "tbMLane":
						strTmp += tbMLane.Text + "巷";
						break;
					case "tbMNo":
						strTmp += tbMNo.Text + "號";
						break;
					case "tbMFloor":
						strTmp += tbMFloor.Text + "樓";
						break;
					case "tbMRoom":
						strTmp += tbMRoom.Text + "室";
						break;
				}
			}			
			return strTmp;
		}

		/// <summary>
		/// Takes three characters from the number part that GetPerno returns. Type 1 takes
		/// positions 6 to 8, and types 2 and 3 take the first three. For example, a type 1 number
		/// "ABCDEF123XYZ" gives "123". An unknown type returns "", and a number part too short for
		/// the Substring throws ArgumentOutOfRangeException.
		/// </summary>
		private string PerNoToxicNo(string strtxtPerno)
		{
			string strTmp = "";
			// GetPerno runs again in each branch and returns the same pair each time.
			switch (GetPerno(strtxtPerno)[1])
			{
				case "1":
					strTmp = GetPerno(strtxtPerno)[0].Substring(6, 3);
					break;
				case "2":
					strTmp = GetPerno(strtxtPerno)[0].Substring(0, 3);
					break;
				case "3":
					strTmp = GetPerno(strtxtPerno)[0].Substring(0, 3);
					break;
			}
			return strTmp;
		}

		/// <summary>
		/// Returns a two-element array: [0] is the text with its prefix removed, and [1] is the
		/// type code. A leading 許 drops 4 characters and gives type "1". A leading 登 or 核 drops 5
		/// and gives "2" or "3". Any other first character leaves both elements empty. An empty
		/// PerText throws from Substring(0, 1).
		/// </summary>
		public string[] GetPerno(string PerText)
		{
			string strPerno = "";
			string strPerType = "";
			string[] aPerno;

			switch (PerText.Substring(0, 1))
			{
				case "許":
					strPerno = PerText.Substring(4, PerText.Length - 4);
					strPerType += "1";
					break;
				case "登":
					strPerno = PerText.Substring(5, PerText.Length - 5);
					strPerType += "2";
					break;
				case "核":
					strPerno = PerText.Substring(5, PerText.Length - 5);
					strPerType += "3";
					break;
			}
			aPerno = new string[2];
			aPerno[0] = strPerno;
			aPerno[1] = strPerType;
			return aPerno;
		}

		/// <summary>
		/// Clears any earlier FacNo, swaps the choice panel for the entry panel, and loads the city
		/// list together with the towns of its first city.
		/// </summary>
		private void btnKeyinNew_Click(object sender, EventArgs e)
		{
			Session["FacNo"] = "";
			pnlNewEdit.Visible = true;
			pnlChoice.Visible = false;
			BindCity(ddltMCity, ddltMTown, null);
		}

		private void btnGiveUp_Click(object sender, System.EventArgs e)
		{
			Response.Write("<script>window.close();</script>");
		}

		/// <summary>
		/// Builds the hand-back values from the typed-in fields instead of a grid row, and sets
		/// GetGType to D.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Session["GetGType"] = "D";
			// txtFacNo must be exactly 8 characters long, or an alert is shown. With no grant
			// option selected, nothing is set and no message appears.
			if (txtFacNo.Text.Length == 8)
			{
				if (rbltGrant.SelectedIndex != -1)
				{
					HidPerm.Value = rbltGrant.SelectedItem.Text + ":" + tbGrantNo.Text;

					if (Request.QueryString["B"].ToString() == "O" || Request.QueryString["B"].ToString() == "A")
					{
						if (Request.QueryString["B"].ToString() == "O")
							Session["OFacNo"] = txtFacNo.Text;
						HidNo.Value = txtFacNo.Text;
						HidNa.Value = tbCname.Text;
						// Example: city text, town text, then each non-empty part with its suffix,
						// so a road, lane "5" and number "12" end as road + "5巷" + "12號" after the
						// city and town names.
						HidAddr.Value = ddltMCity.SelectedItem.Text + ddltMTown.SelectedItem.Text + strAddr(tbRoad) + strAddr(tbMVill) + strAddr(tbMNh) + strAddr(tbMLane) + strAddr(tbMNo) + strAddr(tbMFloor) + strAddr(tbMRoom);
						HidContN.Value = tbConp.Text;
						HidContEmail.Value = tbEmail.Text;
						HidContTelLNo.Value = tbMTelLNo.Text;
						HidContTelTNo.Value = tbMTNo.Text;
						HidContTelExit.Value = tbMTLExit.Text;
					}

					// In mode S the values go into session keys instead of the hidden inputs, and
					// HidPerm is the only hidden input set.
					if (Request.QueryString["B"].ToString() == "S")
					{
						Session["FacNo"] = txtFacNo.Text;
						Session["HidNa"] = tbCname.Text;
						Session["HidAddr"] = ddltMCity.SelectedItem.Text + ddltMTown.SelectedItem.Text + strAddr(tbRoad) + strAddr(tbMVill) + strAddr(tbMNh) + strAddr(tbMLane) + strAddr(tbMNo) + strAddr(tbMFloor) + strAddr(tbMRoom);
						Session["HidContN"] = tbConp.Text;
						Session["HidContEmail"] = tbEmail.Text;
						Session["HidContTelLNo"] = tbMTelLNo.Text;
						Session["HidContTelTNo"] = tbMTNo.Text;
						Session["HidContTelExit"] = tbMTLExit.Text;
					}

					// Both branches emit a getValue call and differ only in the registration key.
					if (Request.QueryString["B"].ToString() == "X")
						this.Page.RegisterStartupScript("getSFValue", "<script>getValue()</script>");
					else
						this.Page.RegisterStartupScript("getSWValue", "<script>getValue()</script>");
				}
			}			
			else
				Response.Write("<script>alert('請輸入運作人管制編號')</script>");
		}

		#region BindDropDownList縣市行政司法等區域
		/// <summary>
		/// Always populates ddltMCity and ddltMTown and leaves its own list arguments unused.
		/// Selected applies only to the city list.
		/// </summary>
		private void BindCity(DropDownList ddltCity, DropDownList ddltTown, string Selected)
		{
			BindDropDownList(ddltMCity, " SELECT CityCode Code, CityName Name FROM CityCode ", Selected);
			// Right after a rebind with nothing selected, SelectedValue is the first city's value.
			// Its first character is the city code, as built in BindDropDownList.
			BindArea(ddltMTown, ddltMCity.SelectedValue.Substring(0, 1), null);
		}

		private void BindArea(DropDownList ddltTown, string strCityCode, string Selected)
		{
			// Single quotes are doubled before the one-character city code is placed in the SQL
			// literal.
			BindDropDownList(ddltMTown, " SELECT PostCode Code, PostName Name FROM PostCode " + "WHERE CityCode = '" + strCityCode.Substring(0, 1).Replace("'", "''") + "' ", Selected);
		}

		/// <summary>
		/// Fills a list from a query that returns Code and Name columns, using the shared command
		/// and connection, and closes both before optionally preselecting an item.
		/// </summary>
		private void BindDropDownList(DropDownList ddl, string SelectCmd, string Selected)
		{
			ddl.Items.Clear();
			objCmd.Connection = ToxicConn;
			objCmd.Connection.Open();
			objCmd.CommandText = SelectCmd;
			objDataReader = objCmd.ExecuteReader();
            // When Name differs from Code, the item value is the encoded code followed by the
            // name, so code "A" and name "X" give "AX". That is why callers take Substring(0, 1)
            // to recover the code. When they are equal, the value is just the code.
            while (objDataReader.Read())            
                if(objDataReader["Name"].ToString() != objDataReader["Code"].ToString())
                    ddl.Items.Add(new ListItem(Server.HtmlEncode(objDataReader["Name"].ToString()), Server.HtmlEncode(objDataReader["Code"].ToString()) + objDataReader["Name"].ToString()));
                else
                    ddl.Items.Add(new ListItem(Server.HtmlEncode(objDataReader["Name"].ToString()), objDataReader["Code"].ToString()));
            
			objDataReader.Close();
			objCmd.Dispose();
			ToxicConn.Close();

			// Selected must equal a stored value in that combined form. FindByValue returns null
			// otherwise, and setting Selected on it throws.
			if (Selected != null)
				ddl.Items.FindByValue(Selected).Selected = true;
		}
		#endregion

		/// <summary>
		/// Reloads the towns for the newly chosen city, using the code prefix of its value.
		/// </summary>
		private void ddltMCity_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindArea(ddltMTown, ddltMCity.SelectedValue.Substring(0, 1), null);
		}

		/// <summary>
		/// Rebinds with every record but keeps the current page index, so a grid already paged
		/// forward stays on that page number.
		/// </summary>
		private void btnAll_Click(object sender, System.EventArgs e)
		{
			BindData(Request.QueryString["B"].ToString(), "%%");
		}

		private void dtgNo_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// The new index must be set before BindData, because DataBind renders the page that
		/// CurrentPageIndex points to. The current search text is reused, or every record when the
		/// box is empty.
		/// </summary>
		private void dtgNo_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dtgNo.CurrentPageIndex = e.NewPageIndex;
			if (tbCNoNa.Text != "")
				BindData(Request.QueryString["B"].ToString(), tbCNoNa.Text);
			else
				BindData(Request.QueryString["B"].ToString(), "%%");
		}

		/// <summary>
		/// Same as dtgNo_PageIndexChanged, but for dtgNo2, which only modes O and A bind.
		/// </summary>
		private void dtgNo2_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dtgNo2.CurrentPageIndex = e.NewPageIndex;
			if (tbCNoNa.Text != "")
				BindData(Request.QueryString["B"].ToString(), tbCNoNa.Text);
			else
				BindData(Request.QueryString["B"].ToString(), "%%");
		}

		private void dtgNo2_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Moves dtgNo to a page computed from the rows shown now, then rebinds with the current
		/// search text or with every record.
		/// </summary>
		private void Button4_Click(object sender, System.EventArgs e)
		{
			if (tbCNoNa.Text != "")
			{
				// Items.Count is at most PageSize, so for a full page of 10 rows with PageSize 10
				// the result is 10 / 10 - 1 = 0, the first page.
				dtgNo.CurrentPageIndex = dtgNo.Items.Count / dtgNo.PageSize - 1;
				BindData(Request.QueryString["B"].ToString(), tbCNoNa.Text);
			}
			else
			{
				dtgNo.CurrentPageIndex = dtgNo.Items.Count / dtgNo.PageSize - 1;
				BindData(Request.QueryString["B"].ToString(), "%%");
			}
		}
	}
}
