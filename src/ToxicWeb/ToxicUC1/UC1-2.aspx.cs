/*
 * Runs a company registration form that either creates a new company record or edits the one whose
 * number is in Session["CNO"], chosen by the ActMod request value being "mod". Three cascading
 * city, town and road drop-down lists are filled from lookup tables, and their selected values are
 * later split back into parts to build the stored address. On OK the page checks for a duplicate
 * record when not editing, validates the fields (redirecting to a message page on failure), and
 * runs an INSERT or UPDATE that strSQLCom prepares on the shared objCmd. It then swaps Panel2 (the
 * form) for Panel1 (a read-only summary) and offers either a Back or an Apply button.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ToxicWeb.ToxicUC1
{
	public class UC1_2 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.RadioButton rdoType3;
		protected System.Web.UI.WebControls.RadioButton rdoType2;
		protected System.Web.UI.WebControls.RadioButton rdoType1;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.TextBox txtContant;
		protected System.Web.UI.WebControls.TextBox txtBoss;
		protected System.Web.UI.WebControls.TextBox txtCompanyNo;
		protected System.Web.UI.WebControls.TextBox txtFax4;
		protected System.Web.UI.WebControls.TextBox txtFax3;
		protected System.Web.UI.WebControls.TextBox txtFax2;
		protected System.Web.UI.WebControls.TextBox txtFax1;
		protected System.Web.UI.WebControls.TextBox txtTel4;
		protected System.Web.UI.WebControls.TextBox txtTel3;
		protected System.Web.UI.WebControls.TextBox txtTel2;
		protected System.Web.UI.WebControls.TextBox txtTel1;
		protected System.Web.UI.WebControls.TextBox txtA4;
		protected System.Web.UI.WebControls.TextBox txtA3;
		protected System.Web.UI.WebControls.TextBox txtA2;
		protected System.Web.UI.WebControls.TextBox txtA1;
		protected System.Web.UI.WebControls.DropDownList dlRoad;
		protected System.Web.UI.WebControls.DropDownList dlTown;
		protected System.Web.UI.WebControls.DropDownList dlCity;
		protected System.Web.UI.WebControls.TextBox txtCName;
		protected System.Web.UI.WebControls.TextBox txtAnswer;
		protected System.Web.UI.WebControls.TextBox txtQustion;
		protected System.Web.UI.WebControls.Button buOK;
		protected System.Web.UI.WebControls.TextBox labTemp;
		protected System.Web.UI.WebControls.Label labtxtCNO;
		protected System.Web.UI.WebControls.Label labtxtCName;
		protected System.Web.UI.WebControls.Label labAdd;
		protected System.Web.UI.WebControls.Label labTel;
		protected System.Web.UI.WebControls.Label labFax;
		protected System.Web.UI.WebControls.Label labtxtCompanyNo;
		protected System.Web.UI.WebControls.Label labtxtBoss;
		protected System.Web.UI.WebControls.Label labtxtContant;
		protected System.Web.UI.WebControls.Label labtxtEmail;
		protected System.Web.UI.WebControls.Label labKind;
		protected System.Web.UI.WebControls.Label labtxtQustion;
		protected System.Web.UI.WebControls.Label labtxtAnswer;
		protected System.Web.UI.WebControls.TextBox txtCno;
		protected System.Web.UI.WebControls.TextBox txtA5;
		protected System.Web.UI.WebControls.TextBox txtA6;
		protected System.Web.UI.WebControls.TextBox txtA7;
		protected System.Web.UI.WebControls.Label labBossId;
		protected System.Web.UI.WebControls.TextBox txtBossID;
		protected System.Web.UI.WebControls.TextBox txtTempCNO;
		protected System.Web.UI.WebControls.Button buBack;
		protected System.Web.UI.WebControls.Label labAdd3;
		protected System.Web.UI.WebControls.Button buApply;
	
		/// <summary>
		/// One command object is reused by the list binding, IsExist, getCNO, strSQLCom and
		/// buOK_Click; each of them sets its own Connection and CommandText before running, and
		/// buOK_Click relies on the Parameters that strSQLCom leaves on it.
		/// </summary>
		private SqlCommand objCmd = new SqlCommand(); 
		private SqlDataReader objDataReader;
	
		/// <summary>
		/// All set-up runs only on the first GET; on postbacks the lists and text boxes keep their
		/// values from view state.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				string City = null;
				string Town = null;
				string Road = null;
				
				// Appending "" turns a missing ActMod into an empty string, so Trim cannot fail on
				// null.
				if ((Request["ActMod"] + "").Trim() == "mod")
				{
					modData();
				}
				else
				{
					BindCity(City);
					
					if (Town != null)
					{
						dlTown.ClearSelection();
						dlTown.Items.FindByValue(Town).Selected = true;
					}
					// BindRoad keeps only the first three characters of the town value, which is
					// the postcode prefix.
					BindRoad(dlTown.SelectedValue, Road);
					
				}
				Panel1.Visible = false;
				Panel2.Visible = true;

				// The OK button's click runs chkInput in the browser first, and a false return
				// cancels the postback.
				labTemp.Text = "F";
				
				txtTel1.Attributes.Add("onKeyPress", "Checknum()");
				txtTel2.Attributes.Add("onKeyPress", "Checknum()");
				txtTel3.Attributes.Add("onKeyPress", "Checknum()");
				txtTel4.Attributes.Add("onKeyPress", "Checknum()");
				txtFax1.Attributes.Add("onKeyPress", "Checknum()");
				txtFax2.Attributes.Add("onKeyPress", "Checknum()");
				txtFax3.Attributes.Add("onKeyPress", "Checknum()");
				txtFax4.Attributes.Add("onKeyPress", "Checknum()");
				txtA3.Attributes.Add("onKeyPress", "Checknum()");
				buOK.Attributes.Add("OnClick", "return chkInput()");
			}
		}


		#region Web Form 設計工具產生的程式碼
		/// <summary>
		/// InitializeComponent attaches Page_Load and the control handlers before base.OnInit
		/// raises later page events, so they are in place for this request.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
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
			this.dlCity.SelectedIndexChanged += new System.EventHandler(this.dlCity_SelectedIndexChanged);
			this.dlTown.SelectedIndexChanged += new System.EventHandler(this.dlTown_SelectedIndexChanged);
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			this.buBack.Click += new System.EventHandler(this.buBack_Click);
			this.buApply.Click += new System.EventHandler(this.buApply_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// A city item's value is its code followed by its name whenever the two differ, so the
		/// first character is taken as the city code used to filter towns.
		/// </summary>
		private void BindCity(string Selected)
		{
	
			BindDropDownList(dlCity, " SELECT CityCode Code, CityName Name FROM CityCode ", Selected);
			BindArea(dlCity.SelectedValue.Substring(0,1),null);
		}
		
		/// <summary>
		/// Filters towns by the first character of the city value and then fills roads for the
		/// first town's three-character postcode; calling with an empty list selection would fail
		/// in Substring.
		/// </summary>
		private void BindArea(string strCityCode, string Selected)
		{
			
			BindDropDownList(dlTown, " SELECT PostCode Code, PostName Name FROM PostCode WHERE CityCode = '" + strCityCode.Substring(0,1).Replace("'", "''") + "' ", Selected);
			BindRoad(dlTown.SelectedValue.Substring(0,3),null);
		}
		
		private void BindRoad(string strZipCode, string Selected)
		{
			
			// Code and Name are both RoadName, so each road item takes the plain branch in
			// BindDropDownList and its value is the bare road name.
			BindDropDownList(dlRoad, " SELECT DISTINCT RoadName Code, RoadName Name FROM RoadCode WHERE PostCode = '" + strZipCode.Substring(0,3).Replace("'", "''") + "' ", Selected);
		}
		
		/// <summary>
		/// Fills a list from a query that must return Code and Name columns and, when Selected is
		/// given, selects the item whose value matches it; Selected must exist in the list or
		/// FindByValue returns null.
		/// </summary>
		private void BindDropDownList(DropDownList ddl, string SelectCmd, string Selected)
		{
			SqlConnection cnnDatabase = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			ddl.Items.Clear();
			
			objCmd.Connection = cnnDatabase;
			objCmd.Connection.Open();
			objCmd.CommandText = SelectCmd;
			objDataReader = objCmd.ExecuteReader();
			
			while(objDataReader.Read())
			{
				// When name and code differ, the value becomes the encoded code plus the name (for
				// example code "A" and name "X" give "AX"), which is why callers later slice the
				// value by position.
				if (objDataReader["Name"].ToString()!=objDataReader["Code"].ToString())
					ddl.Items.Add(new ListItem(Server.HtmlEncode(objDataReader["Name"].ToString()), Server.HtmlEncode(objDataReader["Code"].ToString()) + objDataReader["Name"].ToString()));
				else
					ddl.Items.Add(new ListItem(Server.HtmlEncode(objDataReader["Name"].ToString()), objDataReader["Code"].ToString()));
			}
			objDataReader.Close();
			objCmd.Dispose();
			cnnDatabase.Close();
			if (Selected != null) ddl.Items.FindByValue(Selected).Selected = true;
		}

		/// <summary>
		/// Fills the form from the row keyed by Session["CNO"], which must be set before an
		/// ActMod=mod request.
		/// </summary>
		private void modData()
		{
			string strSQLCmd = "";
			SqlConnection objConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand objCmd = new SqlCommand();

			strSQLCmd = " Select * from t_company_new Where c_no=@CNO ";
		
			objCmd.Connection = objConn;
			objCmd.Connection.Open();
			objCmd.CommandText = strSQLCmd;
			objCmd.Parameters.Add(new SqlParameter("@CNO", Session["CNO"].ToString()));
			SqlDataReader objDataReader = objCmd.ExecuteReader();
			if(objDataReader.Read())
			{
				// txtTempCNO keeps the real key for the later UPDATE even when txtCno is shown
				// blank.
				txtTempCNO.Text = objDataReader["C_NO"].ToString().Trim();

				txtCno.BackColor = Color.Gray;
				txtCno.ReadOnly = true;

				// Numbers beginning with "0Z" are those produced by getCNO, and they are not shown
				// as the control number, which leaves txtCno empty; buOK_Click then offers Apply.
				if (objDataReader["C_NO"].ToString() != "" && objDataReader["C_NO"].ToString().Substring(0,2) != "0Z")
					txtCno.Text = objDataReader["C_NO"].ToString();
				else
					txtCno.Text = "";

				txtCName.Text = objDataReader["Comp_Name"].ToString();
			
				// Only records with all three address parts stored can restore the cascading
				// lists; City and Town hold full list values, so each selection has to exist in
				// the freshly bound list.
				if (objDataReader["City"].ToString() != "" &&
					objDataReader["Town"].ToString() != "" &&
					objDataReader["Road"].ToString() != "")
				{
					BindCity(null);
					dlCity.SelectedValue = objDataReader["City"].ToString();
					BindArea(dlCity.SelectedValue,null);
					dlTown.SelectedValue = objDataReader["Town"].ToString();
					BindRoad(dlTown.SelectedValue.Substring(0,3),null);
					dlRoad.SelectedValue = objDataReader["Road"].ToString();

					txtA1.Text = objDataReader["A1"].ToString();
					txtA2.Text = objDataReader["A2"].ToString();
					txtA3.Text = objDataReader["A3"].ToString();
					txtA4.Text = objDataReader["A4"].ToString();
					txtA5.Text = objDataReader["A5"].ToString();
					txtA6.Text = objDataReader["A6"].ToString();
					txtA7.Text = objDataReader["A7"].ToString();
				}
				else
				{
					// Records lacking the split address show their stored Add3 text and get
					// default lists, so the user re-enters the address.
					labAdd3.Text = "<BR>為舊有地址格式, 有勞您重新填寫:<BR>原有地址:" + objDataReader["Add3"].ToString();
					labAdd3.Visible = true;

					string City = null;
					string Town = null;
					string Road = null;
					BindCity(City);
					
					if (Town != null)
					{
						dlTown.ClearSelection();
						dlTown.Items.FindByValue(Town).Selected = true;
					}
					BindRoad(dlTown.SelectedValue, Road);
				}

				// Reverses the format that TelCom writes. For example "(02)1234-5678分機9" splits on
				// '-' into "(02)1234" and "5678分機9"; the first part gives "02" and "1234", and the
				// second, split on '分' with '機' removed, gives "5678" and "9".
				if (objDataReader["contact_Te"].ToString().Trim() != "" && objDataReader["contact_Te"].ToString().IndexOf("(") == 0)
				{
					string[] aTel;
					string[] aTel1;
					string[] aTel2;
					string[] aTel3;
					aTel = objDataReader["contact_Te"].ToString().Split('-');
					aTel1 = aTel[0].Split(')');
					aTel2 = aTel1[0].Split('(');
					txtTel1.Text = aTel2[1];
					txtTel2.Text = aTel1[1];
					// Without '分' the part after the dash is discarded and the last two boxes are
					// cleared.
					if(aTel[1].IndexOf("分")>=0)
					{
						aTel3 = aTel[1].Split('分');
						txtTel3.Text = aTel3[0];
						txtTel4.Text = aTel3[1].Replace("機","");
					}
					else
					{
						txtTel3.Text = "";
						txtTel4.Text = "";
					}

				}

				// Same parsing as the phone number, applied to the fax fields.
				if (objDataReader["contact_fa"].ToString().Trim() != "" && objDataReader["contact_fa"].ToString().IndexOf("(") == 0)
				{
					string[] aFax;
					string[] aFax1;
					string[] aFax2;
					string[] aFax3;
					aFax = objDataReader["contact_fa"].ToString().Split('-');
					aFax1 = aFax[0].Split(')');
					aFax2 = aFax1[0].Split('(');
					txtFax1.Text = aFax2[1];
					txtFax2.Text = aFax1[1];
					if(aFax[1].IndexOf("分")>=0)
					{
						aFax3 = aFax[1].Split('分');
						txtFax3.Text = aFax3[0];
						txtFax4.Text = aFax3[1].Replace("機","");
					}
					else
					{
						txtFax3.Text = "";
						txtFax4.Text = "";
					}
				}
				
				txtCompanyNo.Text = objDataReader["Comp_ID"].ToString();
				txtBoss.Text = objDataReader["Boss"].ToString();
				txtBossID.Text = objDataReader["Boss_ID"].ToString();
				txtContant.Text = objDataReader["contact_na"].ToString();
				txtEmail.Text = objDataReader["Email"].ToString();

				// Kind "1", "2" or "3" checks the matching radio button; any other value leaves
				// all three unchecked.
				switch(objDataReader["Kind"].ToString())
				{
					case"1":
						rdoType1.Checked = true;
						break;
					case"2":
						rdoType2.Checked = true;
						break;
					case"3":
						rdoType3.Checked = true;
						break;

				}

				txtQustion.Text = objDataReader["Question"].ToString();
				txtAnswer.Text = objDataReader["Answer"].ToString();

			}
			objDataReader.Close();
			objCmd.Dispose();
			objConn.Close();

		}

		/// <summary>
		/// Returns "N" when no matching record exists; on a match it stores a message in session
		/// and redirects to ShowMsg, and Response.Redirect ends the response there.
		/// </summary>
		private string IsExist(string strKind)
		{
			string strSQLCmd = "";
			SqlConnection cnnDatabase = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
		
			objCmd.Connection = cnnDatabase;
			objCmd.Connection.Open();

			string strAdd = AddrCom();

			objCmd.Parameters.Clear();
			// Without a control number, a duplicate means the same boss ID and company ID together
			// with the same composed address or company name; with one, it is any row sharing that
			// C_NO.
			if (strKind == "UnNo")
			{
				objCmd.CommandText = " Select * from T_COMPANY_NEW where Boss_ID=@BossID And comp_ID=@CompID     And ( Add3=@Add3 Or Comp_Name=@CompName )";
				objCmd.Parameters.Add(new SqlParameter("@BossID", txtBossID.Text.Trim()));
				objCmd.Parameters.Add(new SqlParameter("@CompID", txtCompanyNo.Text.Trim()));
				objCmd.Parameters.Add(new SqlParameter("@Add3", strAdd));
				objCmd.Parameters.Add(new SqlParameter("@CompName", txtCName.Text.Trim()));
			}
			else
			{		
				objCmd.CommandText = "Select * from T_COMPANY_NEW where C_NO=@CNO";
				objCmd.Parameters.Add(new SqlParameter("@CNO", txtCno.Text.Trim()));
			}

			objDataReader = objCmd.ExecuteReader();
			if (objDataReader.Read())
			{
				objDataReader.Close();
				objCmd.Dispose();
				cnnDatabase.Close();
				Session["Title"] = "廠家註冊";
				Session["Msg"] = "資料已存在!<BR>請至廠家基本資料維護．";
				Session["PageAction"] = "../ToxicUC1/UC1-3.aspx";
				Response.Redirect("../IncFile/ShowMsg.aspx");
				return "Y";
			}
			else
			{
				objDataReader.Close();
				objCmd.Dispose();
				cnnDatabase.Close();
				return "N";
			}
		}
	
		/// <summary>
		/// Collects every problem into one message rather than stopping at the first; any message
		/// sends the user to ShowMsg with PageAction "Back", otherwise it returns and processing
		/// continues.
		/// </summary>
		private void chkFields(string strKind)
		{
			string strErr = "";
				
			// "UnNo" means no control number was typed, so the company ID and boss ID must
			// identify the company instead.
			if (strKind == "UnNo")
			{
				if (Public.CheckString(txtCompanyNo.Text.Trim()) == "ERR")
					strErr = strErr + "[營利事業統一編號]含有不合法字元.<BR><BR>";
				if (Public.CheckString(txtBossID.Text.Trim()) == "ERR")
					strErr = strErr + "[負責人身份證]含有不合法字元.<BR><BR>";
				
				if(txtCompanyNo.Text.Trim() =="")
					strErr = strErr + "[營利事業統一編號]未填寫.<BR><BR>";
				if(txtBossID.Text.Trim() =="")
					strErr = strErr + "[負責人身份證]未填寫.<BR><BR>";
			}
			else
			{
				if (Public.CheckString(txtCno.Text.Trim()) == "ERR")
					strErr = strErr + "[運作人管制編號]含有不合法字元.<BR><BR>";

				if(txtCno.Text.Trim() =="")
					strErr = strErr + "[運作人管制編號] 未填寫.<BR><BR>";
			}
			
			if(Public.CheckString(txtCName.Text.Trim()) =="ERR")
				strErr = strErr + "[運作人名稱]含有不合法字元.<BR><BR>";
			if(Public.CheckString(txtA3.Text.Trim()) =="ERR")
				strErr = strErr + "[運作人地址]含有不合法字元.<BR><BR>";
			if(Public.CheckString(txtTel1.Text.Trim()) =="ERR" || Public.CheckString(txtTel2.Text.Trim()) =="ERR" || Public.CheckString(txtTel3.Text.Trim()) =="ERR")
				strErr = strErr + "[電話號碼]含有不合法字元.<BR><BR>";
			if(Public.CheckString(txtContant.Text.Trim()) =="ERR")
				strErr = strErr + "[聯絡人姓名]含有不合法字元.<BR><BR>";
			if(Public.CheckString(txtEmail.Text.Trim()) =="ERR")
				strErr = strErr + "[電子郵件信箱]含有不合法字元.<BR><BR>";

			if(txtCName.Text.Trim() =="")
				strErr = strErr + "[運作人名稱] 未填寫.<BR><BR>";
			if(txtA3.Text.Trim() =="")
				strErr = strErr + "[運作人地址] 填寫不完整.<BR><BR>";
			if(txtTel1.Text.Trim() =="" || txtTel2.Text.Trim() =="" || txtTel3.Text.Trim() =="")
				strErr = strErr + "[電話號碼] 填寫不完整.<BR><BR>";
			if(txtContant.Text.Trim() =="")
				strErr = strErr + "[聯絡人姓名] 填寫不完整.<BR><BR>";
			if(txtEmail.Text.Trim() =="")
				strErr = strErr + "[電子郵件信箱] 填寫不完整.<BR><BR>";
			if(!rdoType1.Checked && !rdoType2.Checked && !rdoType3.Checked)
				strErr = strErr + "[機構類別] 填寫不完整.<BR><BR>";

			if (strErr!="")
			{
				Session["Title"] = "廠家註冊";
				Session["Msg"] = "資料填寫有誤!<BR><BR>" + strErr.Trim();
				Session["PageAction"] = "Back";
				Response.Redirect("../IncFile/ShowMsg.aspx");
			}
		}
			
		/// <summary>
		/// Returns the INSERT or UPDATE text for strMod and fills objCmd.Parameters for it; any
		/// other strMod returns "" and leaves the parameters untouched.
		/// </summary>
		private string strSQLCom(string strMod)
		{
			string strSQLCmd ="";

			string strAdd = "";
			string strtel = "";
			string strfax = "";
			string strKind = "";
			string strCNO = "";

			strAdd = AddrCom();
			strtel = TelCom();
			strfax = FaxCom();
			if(rdoType1.Checked) strKind = "1";
			else if(rdoType2.Checked) strKind = "2";
			else if(rdoType3.Checked) strKind = "3";
			// Builds a seven-character stamp: the year minus 1911 padded to three digits, then
			// two-digit month and day, so a result of 99 for the year and month 7 give "099" then
			// "07".
			int year = DateTime.Now.Year - 1911;
			string strYear = year.ToString();
			if(strYear.Length == 2) strYear = "0" + strYear;
			string strMonth = DateTime.Now.Month.ToString();
			if(strMonth.Length == 1) strMonth = "0" + strMonth;
			string strDay = DateTime.Now.Day.ToString();
			if(strDay.Length == 1) strDay = "0" + strDay;

			switch(strMod)
			{
				case"Insert":
					if(txtCno.Text.Trim() == "")
						strCNO = getCNO();
					else
						strCNO = txtCno.Text.Trim();
					// Parameter @CNO is read from txtTempCNO below, so both branches set it first;
					// getCNO has to run before Parameters.Clear because it runs its own query on
					// objCmd.
					txtTempCNO.Text = strCNO;

					strSQLCmd = " INSERT INTO T_COMPANY_NEW(C_NO,COMP_NAME,ADD1,ADD2,Road,ADD3,BOSS,CONTACT_TE,CONTACT_Fa,CONTACT_NA,EMAIL,Kind,question, answer,A1,A2,A3,A4,A5,A6,A7,City,Town,chgps_date,comp_id,boss_id) VALUES( @CNO" +
						",@CompName," + 
						"@Add1, @Add2,@Road,@Add3, " +
						"@Boss,@Tel,@Fax,@ContactName,@Email,@Kind," +
						"@Question, @Answer,@A1,@A2,@A3,@A4,@A5, @A6,@A7," +
						"@City,@Town," +
						"@ChgDate, @CompID,@BossID ) ";
					break;
				case"Update":
					txtTempCNO.Text = Session["CNO"].ToString();
					strSQLCmd = " Update T_COMPANY_NEW set COMP_NAME=@CompName,ADD1=@Add1,  ADD2=@Add2,Road=@Road, ADD3=@Add3" +
						",BOSS=@Boss,CONTACT_TE=@Tel,CONTACT_Fa=@Fax,CONTACT_NA=@ContactName,  EMAIL=" +
						"@Email,Kind=@Kind,question=@Question,answer=@Answer,  A1=@A1,A2=@A2,A3=@A3,A4=@A4,A5=@A5,  A6=@A6,A7=@A7,City=" +
						"@City,Town=@Town,  chgps_date=" +
						"@ChgDate,comp_id=@CompID,boss_id=@BossID  Where c_no=@CNO ";
					break;
			}

			if(strSQLCmd != "")
			{
				objCmd.Parameters.Clear();
				objCmd.Parameters.Add(new SqlParameter("@CNO", txtTempCNO.Text.Trim()));
				objCmd.Parameters.Add(new SqlParameter("@CompName", txtCName.Text));
				// Drops the first character (the city code) of the city value, leaving the city
				// name.
				objCmd.Parameters.Add(new SqlParameter("@Add1", dlCity.SelectedValue.Substring(1,dlCity.SelectedValue.Length-1)));
				// Drops the three-character postcode prefix of the town value, so for example
				// "100X" becomes "X".
				objCmd.Parameters.Add(new SqlParameter("@Add2", dlTown.SelectedValue.Substring(3,dlTown.SelectedValue.Length-3)));
				objCmd.Parameters.Add(new SqlParameter("@Road", dlRoad.SelectedValue));
				objCmd.Parameters.Add(new SqlParameter("@Add3", strAdd));
				objCmd.Parameters.Add(new SqlParameter("@Boss", txtBoss.Text));
				objCmd.Parameters.Add(new SqlParameter("@Tel", strtel));
				objCmd.Parameters.Add(new SqlParameter("@Fax", strfax));
				objCmd.Parameters.Add(new SqlParameter("@ContactName", txtContant.Text));
				objCmd.Parameters.Add(new SqlParameter("@Email", txtEmail.Text));
				objCmd.Parameters.Add(new SqlParameter("@Kind", strKind));
				objCmd.Parameters.Add(new SqlParameter("@Question", txtQustion.Text));
				objCmd.Parameters.Add(new SqlParameter("@Answer", txtAnswer.Text));
				objCmd.Parameters.Add(new SqlParameter("@A1", txtA1.Text));
				objCmd.Parameters.Add(new SqlParameter("@A2", txtA2.Text));
				objCmd.Parameters.Add(new SqlParameter("@A3", txtA3.Text));
				objCmd.Parameters.Add(new SqlParameter("@A4", txtA4.Text));
				objCmd.Parameters.Add(new SqlParameter("@A5", txtA5.Text));
				objCmd.Parameters.Add(new SqlParameter("@A6", txtA6.Text));
				objCmd.Parameters.Add(new SqlParameter("@A7", txtA7.Text));
				objCmd.Parameters.Add(new SqlParameter("@City", dlCity.SelectedValue));
				objCmd.Parameters.Add(new SqlParameter("@Town", dlTown.SelectedValue));
				objCmd.Parameters.Add(new SqlParameter("@ChgDate", strYear + strMonth + strDay));
				objCmd.Parameters.Add(new SqlParameter("@CompID", txtCompanyNo.Text.Trim()));
				objCmd.Parameters.Add(new SqlParameter("@BossID", txtBossID.Text.Trim()));
			}
			return strSQLCmd;
		}
		
		/// <summary>
		/// Builds the full address from the lists and parts A1 to A7. For example city name "C",
		/// town value "100X", road "R", A1 "5", A3 "12" and A5 "3" give "C100XR5巷12號3樓"; the town
		/// keeps its postcode prefix here.
		/// </summary>
		private string AddrCom()
		{
			string strAdd = "";
			strAdd = dlCity.SelectedValue.Substring(1,dlCity.SelectedValue.Length-1) + dlTown.SelectedValue + dlRoad.SelectedValue;
			if (txtA1.Text != "")
				strAdd = strAdd + txtA1.Text + "巷";
			if (txtA2.Text != "")
				strAdd = strAdd + txtA2.Text + "弄";
			if(txtA3.Text !="")
				strAdd = strAdd + txtA3.Text;
			if (txtA4.Text != "")
				strAdd = strAdd + "之" + txtA4.Text;
			// "號" is appended even when A3 is empty, so the result never ends on the road name
			// alone.
			strAdd = strAdd + "號";
			if (txtA5.Text != "")
				strAdd = strAdd + txtA5.Text + "樓";
			if (txtA6.Text != "")
				strAdd = strAdd + "之" + txtA6.Text;
			if (txtA7.Text != "")
				strAdd = strAdd + txtA7.Text + "室";
			
			return strAdd;
		}
			
		/// <summary>
		/// Returns "" when the first box is empty; otherwise it always includes "分機", even with a
		/// blank extension, which is the shape modData parses back.
		/// </summary>
		private string TelCom()
		{
			string strTel = "";
			if(txtTel1.Text != "")
			{
				strTel = "(" + txtTel1.Text.Trim() + ")" +  txtTel2.Text.Trim() + "-" + txtTel3.Text.Trim() + "分機" + txtTel4.Text.Trim() ;
			}
			else
			{
				strTel = "";
			}
			return strTel;
		}

		private string FaxCom()
		{
			string strFax = "";
			if(txtFax1.Text != "")
			{
				strFax = "(" + txtFax1.Text.Trim() + ")" +  txtFax2.Text.Trim() + "-" + txtFax3.Text.Trim() + "分機" + txtFax4.Text.Trim() ;
			}
			else
			{
				strFax = "";
			}
			return strFax;
		}
		
		/// <summary>
		/// Computes the next generated number from the highest "0Z" value found in either c_no or
		/// c_no1; with no such rows the aggregate is NULL, its ToString is empty, and "0Z000001" is
		/// returned.
		/// </summary>
		private string getCNO()
		{
			SqlConnection objConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			
			objCmd.Connection = objConn;
			objCmd.Connection.Open();
			string CNo = "";
		
			//查詢最大廠家代碼，並且代碼為0Z開頭的

			string strSQLCmd = " Select Max(Case When  c_no like '0Z%'  Then c_no else c_no1 End) MaxNO  from t_company_new   Where c_no like '0Z%' or c_no1 like '0Z%' ";
				
			objCmd.CommandText = strSQLCmd;
			objDataReader = objCmd.ExecuteReader();

			if(objDataReader.Read())
			{
				if (objDataReader["MaxNO"].ToString() != null && objDataReader["MaxNO"].ToString() != "")
				{
					// Reads the six characters after "0Z", so a stored maximum shorter than eight
					// characters makes Substring fail.
					int CNoNum = int.Parse(objDataReader["MaxNO"].ToString().Substring(2,6));
					CNoNum = CNoNum +1 ;

					// Padding then keeping the last six characters turns, for example, 41 + 1 = 42
					// into "0000042", then "000042", and finally "0Z000042".
					string CNo1 = "00000" + CNoNum.ToString();
			
					if(CNo1.Length < 6)
					{
						CNo = "";
					}
					else
					{
						CNo = "0Z" + CNo1.Substring(CNo1.Length - 6,6);
					}

					objDataReader.Close();
					objCmd.Dispose();
					objConn.Close();
					return CNo;
				}
				else
				{
					objDataReader.Close();
					objCmd.Dispose();
					objConn.Close();
					return "0Z000001";
				}
			}
			else
			{
				objDataReader.Close();
				objCmd.Dispose();
				objConn.Close();
				return "";
			}
		}
		
		/// <summary>
		/// BindArea uses only the first character, so the whole code-plus-name value can be passed.
		/// </summary>
		private void dlCity_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindArea(dlCity.SelectedValue,null);
		}

		/// <summary>
		/// BindRoad trims the town value to its three-character postcode.
		/// </summary>
		private void dlTown_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindRoad(dlTown.SelectedValue,null);
		}
		
		private void dlRoad_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

	/// <summary>
	/// Steps run in a fixed order: duplicate check, then field validation, then building the SQL,
	/// then executing it. Both checks redirect away on failure, so the write happens only when they
	/// pass.
	/// </summary>
	private void buOK_Click(object sender, System.EventArgs e)
	{
		string strSQLCmd = "";
		string isEx = "";
		string strKind = "";

		if(txtCno.Text.Trim() == "")
			strKind = "UnNo";
		
		// Only new registrations are checked for duplicates; in edit mode isEx stays "" and the
		// Update branch is used.
		if ((Request["ActMod"] + "").Trim() != "mod")
		{
			if(txtCno.Text.Trim() == "")
				isEx = IsExist("UnNo");
			else
				isEx = IsExist("");
		}
		SqlConnection objConn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			
		chkFields(strKind);
		if (isEx == "N" && (Request["ActMod"] + "").Trim() != "mod")
			strSQLCmd = strSQLCom("Insert");
		else if ((Request["ActMod"] + "").Trim() == "mod")
			strSQLCmd = strSQLCom("Update");
		// strSQLCom has already put the parameters on objCmd, so only the connection and text are
		// set here.
		if(strSQLCmd != "")
		{
			objCmd.Connection = objConn;
			objCmd.Connection.Open();
			objCmd.CommandText = strSQLCmd;
			objCmd.ExecuteNonQuery();
			objCmd.Dispose();
		}
			
		Panel1.Visible = true;
		Panel2.Visible = false;
			
		labtxtCNO.Text = txtCno.Text;
		labtxtCName.Text = txtCName.Text;
		labAdd.Text = AddrCom();
		labTel.Text = TelCom();
		labFax.Text = FaxCom();
		labtxtCompanyNo.Text = txtCompanyNo.Text;
		labtxtBoss.Text = txtBoss.Text;
		labBossId.Text = txtBossID.Text; 
		labtxtContant.Text = txtContant.Text;
		labtxtEmail.Text = txtEmail.Text;
		if(rdoType1.Checked) labKind.Text = "學校";
		else if(rdoType2.Checked) labKind.Text = "軍事機關";
		else if(rdoType3.Checked) labKind.Text = "其他";
		labtxtQustion.Text = txtQustion.Text;
		labtxtAnswer.Text = txtAnswer.Text;

		// A blank control number covers both new numbers made by getCNO and edited "0Z" records;
		// in either case the generated key is saved as ApplyCNO for buApply_Click.
		if (labtxtCNO.Text.Trim()=="")
		{
			buBack.Visible = false;
			buApply.Visible = true;
			Session["ApplyCNO"] = txtTempCNO.Text.Trim();
		}
		else
		{
			buBack.Visible = true;
			buApply.Visible = false;
		}
		objConn.Close();
	}

	/// <summary>
	/// New registrations go back to UC1-1, while edits return to UC2-1.
	/// </summary>
	private void buBack_Click(object sender, System.EventArgs e)
	{
		if ((Request["ActMod"] + "").Trim() != "mod")
		{
			Response.Redirect("UC1-1.aspx");
		}
		else
		{
			Response.Redirect("../ToxicUC2/UC2-1.aspx");
		}
	}

	/// <summary>
	/// Treats the saved generated number as the current company and stores the name, company ID and
	/// boss ID under session keys that UC3-index reads.
	/// </summary>
	private void buApply_Click(object sender, System.EventArgs e)
	{
		Session["CNO"] = Session["ApplyCNO"];
		Session["CName"] = txtCName.Text.Trim();
		Session["PName"] = txtCompanyNo.Text.Trim();
		Session["Power"] = txtBossID.Text.Trim();
		Response.Redirect("../ToxicUC3/UC3-index.aspx");
	}
	}
}
