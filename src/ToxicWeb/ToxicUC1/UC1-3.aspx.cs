/*
 * Lets a logged-in main account edit its company registration record. On first load it fills the
 * city, town and road drop-down cascade and then loads the stored row into the form; the OK button
 * writes the edited values back and shows them read-only. The three drop-downs depend on each
 * other through their item values: the leading characters of each value carry the city code (one
 * character) or postal code (three characters) used to query the next list. BindDropDownList and
 * buOK_Click share the objCmd and objDataReader fields, so each opens its own connection on that
 * command and closes its reader before the next query. Panel2 holds the edit form and Panel1 the
 * confirmation view.
 */
namespace ToxicWeb.ToxicUC1
{
    using System;
    using System.Configuration;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

	public class UC1_3 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button buOK;
		protected System.Web.UI.WebControls.TextBox txtAnswer;
		protected System.Web.UI.WebControls.TextBox txtQustion;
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
		protected System.Web.UI.WebControls.TextBox txtA5;
		protected System.Web.UI.WebControls.TextBox txtA4;
		protected System.Web.UI.WebControls.TextBox txtA3;
		protected System.Web.UI.WebControls.TextBox txtA2;
		protected System.Web.UI.WebControls.TextBox txtA1;
		protected System.Web.UI.WebControls.DropDownList dlRoad;
		protected System.Web.UI.WebControls.DropDownList dlTown;
		protected System.Web.UI.WebControls.DropDownList dlCity;
		protected System.Web.UI.WebControls.TextBox txtCName;
		protected System.Web.UI.WebControls.TextBox txtCNO;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.Label labtxtAnswer;
		protected System.Web.UI.WebControls.Label labtxtQustion;
		protected System.Web.UI.WebControls.Label labKind;
		protected System.Web.UI.WebControls.Label labtxtEmail;
		protected System.Web.UI.WebControls.Label labtxtContant;
		protected System.Web.UI.WebControls.Label labtxtBoss;
		protected System.Web.UI.WebControls.Label labtxtCompanyNo;
		protected System.Web.UI.WebControls.Label labFax;
		protected System.Web.UI.WebControls.Label labTel;
		protected System.Web.UI.WebControls.Label labAdd;
		protected System.Web.UI.WebControls.Label labtxtCName;
		protected System.Web.UI.WebControls.Label labtxtCNO;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.TextBox labTemp;

		/// <summary>
		/// Shared by BindDropDownList and buOK_Click; each call points it at a fresh connection
		/// before running its query.
		/// </summary>
		SqlCommand objCmd = new SqlCommand();
		SqlDataReader objDataReader;
		#region Web 表單設計工具建立的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 含 ASP.NET Web 表單設計工具所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			this.dlCity.SelectedIndexChanged += new System.EventHandler(this.dlCity_SelectedIndexChanged);
			this.dlTown.SelectedIndexChanged += new System.EventHandler(this.dlTown_SelectedIndexChanged);
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region FormFunction
		private void Page_Load(object sender, System.EventArgs e)
		{
			string Msg1 = "alert('您尚未登入!\n')";
			Session["PageAction"] = "ToxicUC1/UC1-3.aspx";
			// Without a company number and name in session the user is sent to the login page, and
			// Response.Redirect ends the request here.
			if(Session["CNO"] == null || Session["CName"] == null)
			{
				this.RegisterStartupScript("Startup","<script>" + Msg1 + "</script>");
				Response.Redirect("../Login.aspx");
			}
			// Only accounts whose session Power is "M" may edit; others get a title, message and
			// return page in session and are sent to the shared message page.
			if(Session["Power"].ToString() !="M")
			{
				Session["Title"] = "廠家註冊資料修改";
				Session["Msg"] = "非運作人主帳號．\n\n您無法做註冊資料修改．";
				Session["PageAction"] = "../ToxicUC1/UC1-1.aspx";
				Response.Redirect("../IncFile/ShowMsg.aspx");
			}
			if(!IsPostBack)
			{
				string strCity = null;
				string strTown = null;
				string strRoad = null;
				// Binding the cities cascades into towns and roads, so all three lists hold items
				// before getData selects the stored values.
				BindCity(strCity);
				
				if(strTown!=null)
				{
					dlTown.ClearSelection();
					dlTown.Items.FindByValue(strTown).Selected=true;
				}

				BindRoad(dlTown.SelectedValue,strRoad);
				// The page starts on the edit form (Panel2); buOK_Click switches to the
				// confirmation panel.
				Panel1.Visible =false;
				Panel2.Visible =true;
				labTemp.Text = "F";
				getData();
			}
		}
		
		/// <summary>
		/// Reads the T_Company_New row whose C_No equals the session company number and copies it
		/// into the form, or stores a message and redirects when there is none. It uses a local
		/// command, not the shared objCmd field.
		/// </summary>
		private void getData()
		{
			SqlConnection objConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand objCmd = new SqlCommand();
			objCmd.Connection=objConn;
			objCmd.Connection.Open();
			objCmd.CommandText = "Select * From T_Company_New Where C_No=@CNo ";
			objCmd.Parameters.Add(new SqlParameter("@CNo",Session["CNO"].ToString()));
			SqlDataReader rd=objCmd.ExecuteReader();
			if(rd.Read())
			{
				txtCNO.Text =rd["C_NO"].ToString();
				txtCName.Text =rd["COMP_NAME"].ToString();
				// Each list is rebound before its value is set, so towns match the stored city and
				// roads match the stored town. A NULL column gives an empty string from ToString
				// and keeps the first item. A stored value must equal an item value, where city
				// and town values are the code followed by the name.
				BindCity(null);
				if(rd["City"].ToString()!=null && rd["City"].ToString() != "")
					dlCity.SelectedValue=rd["City"].ToString();
				BindArea(dlCity.SelectedValue,null);
				if(rd["Town"].ToString()!=null && rd["Town"].ToString() !="")
					dlTown.SelectedValue=rd["Town"].ToString();
				BindRoad(dlTown.SelectedValue,null);
				if(rd["Road"].ToString() !="")
					dlRoad.SelectedValue=rd["Road"].ToString();
				
				txtA1.Text=rd["A1"].ToString();
				txtA2.Text=rd["A2"].ToString();
				txtA3.Text=rd["A3"].ToString();
				txtA4.Text=rd["A4"].ToString();
				txtA5.Text=rd["A5"].ToString();
				
				// Splits a number in the form buOK_Click writes, "(area)number-part分機extension".
				// For "(1)234-567分機8", splitting on '-' gives "(1)234" and "567分機8". Splitting the
				// first on ')' gives "(1" and "234", and then on '(' gives "" and "1". Splitting
				// the second on '分' gives "567" and "機8", and dropping 機 leaves "8". Only values
				// starting with "(" are parsed.
				if(rd["Tel"].ToString().Trim() !="" && rd["Tel"].ToString().IndexOf("(")==0)
				{
					string[] ss1,ss2,ss3,ss4;
					ss1 = rd["Tel"].ToString().Split('-');
					ss2 = ss1[0].Split(')');
					ss3 =ss2[0].Split('(');
					txtTel1.Text =ss3[1];
					txtTel2.Text =ss2[1];
					ss4=ss1[1].Split('分');
					txtTel3.Text=ss4[0];
					txtTel4.Text=ss4[1].Replace("機","");
				}

				// The fax number is parsed the same way as the phone number.
				if(rd["fax"].ToString().Trim() !="" && rd["fax"].ToString().IndexOf("(")==0)
				{
					string[] ss1,ss2,ss3,ss4;
					ss1 = rd["fax"].ToString().Split('-');
					ss2 = ss1[0].Split(')');
					ss3 =ss2[0].Split('(');
					txtFax1.Text =ss3[1];
					txtFax2.Text =ss2[1];
					ss4=ss1[1].Split('分');
					txtFax3.Text=ss4[0];
					txtFax4.Text=ss4[1].Replace("機","");
					}
					
				txtCompanyNo.Text = rd["COMP_ID"].ToString();
				txtBoss.Text =rd["BOSS"].ToString();
				txtContant.Text =rd["CONTACT_NA"].ToString();
				txtEmail.Text =rd["EMAIL"].ToString();
				txtQustion.Text =rd["question"].ToString();
				txtAnswer.Text =rd["answer"].ToString();
				
				// Kind "1", "2" or "3" checks the matching radio button; any other value leaves
				// all three unchecked.
				switch(rd["kind"].ToString())
				{
					case "1":
						rdoType1.Checked=true;
						break;
					case "2":
						rdoType2.Checked=true;
						break;
					case "3":
						rdoType3.Checked=true;
						break;
				}
			}
			else
			{
				Session["Title"] = "廠家註冊資料修改";
				Session["Msg"] = "找不到相關廠家資料．\n\n請聯絡系統相關負責人(02)5550-0100．";
				Session["PageAction"] = "../ToxicUC1/UC1-1.aspx";
				// The reader and connection are closed before the redirect, because
				// Response.Redirect ends the request and the closes below would not run.
				rd.Close();
				objConn.Close();
				Response.Redirect("../IncFile/ShowMsg.aspx");
			}
			rd.Close();
			objCmd.Dispose();
			objConn.Close();
		}

		#endregion
		#region FormItem
		
		/// <summary>
		/// Fills the city list, then the town list for the selected city's one-character code,
		/// which in turn fills the road list.
		/// </summary>
		private void BindCity(string Selected)
		{
			BindDropDownList(dlCity," SELECT CityCode Code, CityName Name FROM CityCode ",Selected);
			BindArea(dlCity.SelectedValue.Substring(0,1),null);
		}

		/// <summary>
		/// Only the first character of strCityCode is used, so both a bare code and a full item
		/// value such as "AAlpha" select towns with CityCode 'A'. Quotes are doubled before the
		/// code goes into the SQL text. Afterwards the roads for the first three characters of the
		/// selected town value are bound.
		/// </summary>
		private void BindArea(string strCityCode,string Selected)
		{
			BindDropDownList(dlTown," SELECT PostCode Code, PostName Name FROM PostCode WHERE CityCode = '"+ strCityCode.Substring(0,1).Replace("'","''") +"' ",Selected);
			BindRoad(dlTown.SelectedValue.Substring(0,3),null);
		}

		/// <summary>
		/// Uses the first three characters of strZipCode as the postal code. Road items have equal
		/// Code and Name, so their values are the plain road names.
		/// </summary>
		private void BindRoad(string strZipCode,string Selected)
		{
			BindDropDownList(dlRoad," SELECT DISTINCT RoadName Code, RoadName Name FROM RoadCode WHERE PostCode = '"+ strZipCode.Substring(0,3).Replace("'","''") +"' " ,Selected);
		}

		/// <summary>
		/// Refills ddl from a query that returns Code and Name columns. When the two differ, the
		/// item value is the encoded code followed by the name: code "100" and name "Centre" give
		/// "100Centre", which is why callers cut the code back out with Substring. When they match,
		/// the value is just the code. A non-null Selected must equal one of the new item values.
		/// </summary>
		private void BindDropDownList (DropDownList ddl, string SelectCmd, string Selected)
		{
			SqlConnection objConn = new SqlConnection (ConfigurationSettings.AppSettings["tox_99"]);
			
			ddl.Items.Clear();
			objCmd.Connection = objConn;
			objCmd.Connection.Open();
			
			objCmd.CommandText = SelectCmd;
			objDataReader= objCmd.ExecuteReader();
			while (objDataReader.Read())
			{
				if(objDataReader["Name"].ToString() != objDataReader["Code"].ToString())
					ddl.Items.Add(new ListItem(Server.HtmlEncode(objDataReader["Name"].ToString()),Server.HtmlEncode(objDataReader["Code"].ToString()) + objDataReader["Name"].ToString()));
				else
					ddl.Items.Add(new ListItem(Server.HtmlEncode(objDataReader["Name"].ToString()),objDataReader["Code"].ToString()));
				 
			}
			// The reader is closed before the connection so that the shared objCmd can run its
			// next query.
			objDataReader.Close();
			objConn.Close();

			if(Selected != null)
				ddl.Items.FindByValue(Selected).Selected = true;
		}

		/// <summary>
		/// Passes the whole city value; BindArea keeps its first character and also rebinds the
		/// roads.
		/// </summary>
		private void dlCity_SelectedIndexChanged(object sender, EventArgs e)
		{
			BindArea(this.dlCity.SelectedValue,null);
		}

		/// <summary>
		/// Passes the whole town value; BindRoad keeps its first three characters.
		/// </summary>
		private void dlTown_SelectedIndexChanged(object sender, EventArgs e)
		{
			BindRoad(this.dlTown.SelectedValue,null);
		}
		#endregion
		/// <summary>
		/// Checks that the company row exists, updates it from the form on the shared objCmd, then
		/// shows the saved values on Panel1.
		/// </summary>
		private void buOK_Click(object sender, System.EventArgs e)
		{
			string sql="";
			string Add3="" ,Tel="",Fax ="",Kind="";
			SqlConnection objConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			objCmd.Connection=objConn;
			objCmd.Connection.Open();
			objCmd.CommandText = "Select * from T_COMPANY_NEW where C_NO=@C_NO";
			// Parameters are cleared only here, so the @C_NO added next stays in the collection
			// and is reused by the UPDATE's WHERE clause.
			objCmd.Parameters.Clear();
			objCmd.Parameters.Add(new SqlParameter("@C_NO",Session["CNO"].ToString()));
			objDataReader = objCmd.ExecuteReader();
			if(objDataReader.Read())
			{
				// The reader must be closed before ExecuteNonQuery runs on the same connection.
				objCmd.Dispose();
				objDataReader.Close();
				// Builds the full address from the city name (the city value without its first
				// character), the whole town value and the road, then adds lane, alley, number,
				// floor and room parts for each non-empty box. For city "AAlpha", town
				// "100Centre", road "Main" and only A3 = "5", Add3 is "Alpha100CentreMain5號".
				Add3=dlCity.SelectedValue.Substring(1,dlCity.SelectedValue.Length-1)+dlTown.SelectedValue+dlRoad.SelectedValue;
				if(txtA1.Text !="")Add3=Add3+txtA1.Text+"巷";if(txtA2.Text !="")Add3=Add3+txtA2.Text+"弄";
				if(txtA3.Text !="")Add3=Add3+txtA3.Text+"號";if(txtA4.Text !="")Add3=Add3+txtA4.Text+"樓";
				if(txtA5.Text !="")Add3=Add3+"之"+txtA5.Text+"室";

				// Phone and fax are saved as "(area)number-part分機extension", the form that getData
				// splits. An empty area box saves an empty string.
				if(txtTel1.Text !="")Tel="("+txtTel1.Text.Trim()+")"+txtTel2.Text.Trim()+"-"+txtTel3.Text.Trim()+"分機"+
					txtTel4.Text.Trim();else Tel="";
				if(txtFax1.Text !="")Fax="("+txtFax1.Text.Trim()+")"+txtFax2.Text.Trim()+"-"+txtFax3.Text.Trim()+"分機"+
						txtFax4.Text.Trim();else Fax="";
				// Kind stays empty when no radio button is checked.
				if(rdoType1.Checked)Kind="1";else if(rdoType2.Checked)Kind="2";else if(rdoType3.Checked)Kind="3";
				
				sql=" Update T_COMPANY_NEW Set COMP_NAME=@COMP_NAME, ADD1=@ADD1, ADD2=@ADD2";
				sql=sql+",Road=@Road, ADD3=@ADD3,BOSS=@BOSS,TEL=@TEL,FAX=@FAX";
				sql=sql+",CONTACT_NA=@CONTACT_NA, EMAIL=@EMAIL,Kind=@Kind,question=@question,answer=@answer, A1=@A1,A2=@A2,A3=@A3,";
				sql=sql+"A4=@A4,A5=@A5,City=@City,Town=@Town  Where C_NO=@C_NO ";

				objCmd.CommandText=sql;
				objCmd.Parameters.Add(new SqlParameter("@COMP_NAME",txtCName.Text));
				// ADD1 and ADD2 strip the one-character city code and the three-character postal
				// code from the item values, leaving the names. City and Town below store the full
				// values, which getData selects again.
				objCmd.Parameters.Add(new SqlParameter("@ADD1",dlCity.SelectedValue.Substring(1,dlCity.SelectedValue.Length-1)));
				objCmd.Parameters.Add(new SqlParameter("@ADD2",dlTown.SelectedValue.Substring(3,dlTown.SelectedValue.Length-3)));
				objCmd.Parameters.Add(new SqlParameter("@Road",dlRoad.SelectedValue));
				objCmd.Parameters.Add(new SqlParameter("@ADD3",Add3));
				objCmd.Parameters.Add(new SqlParameter("@BOSS",txtBoss.Text));
				objCmd.Parameters.Add(new SqlParameter("@TEL",Tel));
				objCmd.Parameters.Add(new SqlParameter("@FAX",Fax));
				objCmd.Parameters.Add(new SqlParameter("@CONTACT_NA",txtContant.Text));
				objCmd.Parameters.Add(new SqlParameter("@EMAIL",txtEmail.Text));
				objCmd.Parameters.Add(new SqlParameter("@Kind",Kind));
				objCmd.Parameters.Add(new SqlParameter("@question",txtQustion.Text));
				objCmd.Parameters.Add(new SqlParameter("@answer",txtAnswer.Text));
				objCmd.Parameters.Add(new SqlParameter("@A1",txtA1.Text));
				objCmd.Parameters.Add(new SqlParameter("@A2",txtA2.Text));
				objCmd.Parameters.Add(new SqlParameter("@A3",txtA3.Text));
				objCmd.Parameters.Add(new SqlParameter("@A4",txtA4.Text));
				objCmd.Parameters.Add(new SqlParameter("@A5",txtA5.Text));
				objCmd.Parameters.Add(new SqlParameter("@City",dlCity.SelectedValue));
				objCmd.Parameters.Add(new SqlParameter("@Town",dlTown.SelectedValue));
				objCmd.ExecuteNonQuery();
				objCmd.Dispose();
			}
			objDataReader.Close();
			// The confirmation panel is shown even when no row matched; in that case the address,
			// phone and fax labels are empty because Add3, Tel and Fax kept their initial values.
			Panel1.Visible =true;
			Panel2.Visible =false;
			labtxtCNO.Text = txtCNO.Text;
			labtxtCName.Text = txtCName.Text;
			labAdd.Text=Add3;
			labTel.Text =Tel;
			labFax.Text =Fax;
			labtxtCompanyNo.Text = txtCompanyNo.Text;
			labtxtBoss.Text = txtBoss.Text;
			labtxtContant.Text = txtContant.Text;
			labtxtEmail.Text = txtEmail.Text;
			// labKind shows a display text for the checked kind; with none checked it keeps its
			// previous text.
			if(rdoType1.Checked)labKind.Text = "學校";else if(rdoType2.Checked) labKind.Text ="軍事機關"; else if(rdoType3.Checked) labKind.Text = "其他";
			labtxtQustion.Text = txtQustion.Text;
			labtxtAnswer.Text = txtAnswer.Text;
			objConn.Close();
		}
	
	}
}
