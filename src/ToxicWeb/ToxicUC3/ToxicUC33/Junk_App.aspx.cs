namespace ToxicWeb.ToxicUC3.ToxicUC33
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using System.IO;


	/// <summary>
	/// Junk_App 的摘要描述。
	/// </summary>
	public class Junk_App: System.Web.UI.Page
	{
		private System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
		protected TextBox T_TEL1;
		protected TextBox T_TEL2;
		protected TextBox T_TEL3;
		protected TextBox T_TEL4;
		protected TextBox T_PEmail;
		protected TextBox T_Note;
		protected TextBox T_num;
		protected Label L_tempID;
		protected Label L_num;
		protected Button B_GoHome;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.HtmlControls.HtmlInputFile filMyFile;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Mess;
		protected Label L_CNO;
		protected Label L_PCompName;
		protected System.Web.UI.WebControls.Panel panSupplier1;
		protected System.Web.UI.WebControls.Label labJunkDate;
		protected System.Web.UI.WebControls.Label labAppDate;
		protected System.Web.UI.WebControls.Label labCName;
		protected System.Web.UI.WebControls.Label lab_P_EPB;
		protected System.Web.UI.WebControls.Button buJunk_001;
		protected System.Web.UI.WebControls.DropDownList dlPlaceSel;
		protected System.Web.UI.WebControls.TextBox T_Boss;
		protected System.Web.UI.WebControls.CheckBoxList C_Behavior;
		protected System.Web.UI.WebControls.Button B_Save;
		protected System.Web.UI.WebControls.Button B_Num;
		protected System.Web.UI.HtmlControls.HtmlGenericControl JS;
		protected System.Web.UI.WebControls.TextBox L_CompName;
		protected System.Web.UI.WebControls.TextBox L_CAddr;
		protected System.Web.UI.WebControls.TextBox L_CBoss;
		protected System.Web.UI.WebControls.TextBox L_CBossId;
		protected System.Web.UI.WebControls.TextBox L_PAddr;
		protected string strFileFolder=ConfigurationSettings.AppSettings["upPath"] + "/Junk/";

		//引入 UserControl 檔案
		protected ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkMain daFormObjMain = new ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkMain();
		protected ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail daFormObjDetail = new ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail();
		protected ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail001 daFormObjDetail001 = new ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail001();
		protected ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkClean daFormObjClean = new ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkClean();

		protected System.Web.UI.WebControls.LinkButton lbData1;
		protected System.Web.UI.WebControls.LinkButton lbData2;
		protected System.Web.UI.WebControls.LinkButton lbData3;

		protected System.Web.UI.WebControls.RadioButton rdoKind1;
		protected System.Web.UI.WebControls.RadioButton rdoKind2;

		#region Web Form 設計工具產生的程式碼
		
		#region  Feild Page_Load
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此加入此網頁的初始化程式碼
			Session["PageAction"]= "ToxicUC3/UC3-1.aspx";
			if(Session["CNO"]==null||Session["CName"]==null)
			{
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\\n')</script>");
				Response.Redirect("../../Login.aspx");
			}

			
			daFormObjMain = (UC.wuc_JunkMain) this.FindControl("Wuc_JunkMain1");
			daFormObjDetail = (UC.wuc_JunkDetail) this.FindControl("Wuc_JunkDetail1");
			daFormObjDetail001 = (UC.wuc_JunkDetail001) this.FindControl("Wuc_JunkDetail0011");
			daFormObjClean = (UC.wuc_JunkClean) this.FindControl("Wuc_JunkClean1");

			if (!IsPostBack) {
				daFormObjMain.panMain.Visible=true;
				daFormObjDetail.panDetail.Visible = false;
				daFormObjDetail001.panDetail001.Visible =false;
				daFormObjClean.panClean.Visible =false;
			}
		}
		#endregion
		
		
		#region Component Designer
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 設計器支援所需的方法 - 不要使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{

			this.rdoKind1.CheckedChanged += new EventHandler(rdoKind1_CheckedChanged);
			this.rdoKind2.CheckedChanged += new EventHandler(rdoKind2_CheckedChanged);

			this.lbData1.Click += new System.EventHandler(this.lbData1_Click);
			this.lbData2.Click += new System.EventHandler(this.lbData2_Click);
			this.lbData3.Click += new System.EventHandler(this.lbData3_Click);

			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#endregion


		private void rdoKind1_CheckedChanged(object sender, EventArgs e)
		{
			Session["isFlag"] = "N";
			daFormObjMain.T_Junk_Name.Visible = false;
			daFormObjMain.T_Junk_Qty.Visible = false;
			daFormObjMain.D_Unit.Visible  = false;
			daFormObjMain.labSysText.Visible = true;

			objCtrl(Convert.ToString(Session["lbFlag"]));
		}

		private void rdoKind2_CheckedChanged(object sender, EventArgs e)
		{
			Session["isFlag"] = "Y";
			daFormObjMain.T_Junk_Name.Visible = true;
			daFormObjMain.T_Junk_Qty.Visible = true;
			daFormObjMain.D_Unit.Visible  = true;
			daFormObjMain.labSysText.Visible = false;

			objCtrl(Convert.ToString(Session["lbFlag"]));
		}

		#region 標籤版面顯示區
		private void lbData1_Click(object sender, System.EventArgs e)
		{
			Session["lbFlag"] = "1";
			objCtrl("1");
		}

		private void lbData2_Click(object sender, System.EventArgs e)
		{
			Session["lbFlag"] = "2";
			objCtrl("2");
		}

		private void lbData3_Click(object sender, System.EventArgs e)
		{
			Session["lbFlag"] = "3";
			objCtrl("3");
		}

		private void objCtrl(string strFlag)
		{
			switch (strFlag) 
			{
				case "1":
					daFormObjMain.panMain.Visible=true;
					daFormObjDetail.panDetail.Visible = false;
					daFormObjDetail001.panDetail001.Visible =false;
					daFormObjClean.panClean.Visible =false;
					break;
				case "2":
					daFormObjMain.panMain.Visible = false;
					if (Session["isFlag"].ToString() == "N") {
						daFormObjDetail.panDetail.Visible =true;
						daFormObjDetail001.panDetail001.Visible =false;
					}
					if (Session["isFlag"].ToString() == "Y") {
						daFormObjDetail.panDetail.Visible =false;
						daFormObjDetail001.panDetail001.Visible =true;
					}
					daFormObjClean.panClean.Visible =false;
					break;
				case "3":
					daFormObjMain.panMain.Visible=false;
					daFormObjDetail.panDetail.Visible=false;
					daFormObjDetail001.panDetail001.Visible =false;
					daFormObjClean.panClean.Visible =true;
					break;
			}
		}
		#endregion	//標籤版

		private  void up_pic(){

			string strDID = Public.getDataID(dlPlaceSel.SelectedValue.Substring(0,8)) ;
			string fileName="";

			HttpPostedFile myFile =filMyFile.PostedFile;
			try{ 
				if ((filMyFile.PostedFile != null)){   
					int nFileLen = myFile.ContentLength;
					if (nFileLen > 0) {

						//儲存成byte

						byte[] myData = new Byte[nFileLen];
						myFile.InputStream.Read(myData, 0, nFileLen);


						//取得檔名及副檔名	 from 本機端選取位置
						fileName=Path.GetFileName(myFile.FileName);


						int aa=fileName.IndexOf(".");
						if (aa < 0) aa = fileName.Length;
						fileName=fileName.Substring(aa,fileName.Length-aa);
						fileName= strDID + fileName;

			
						//取得實體路徑，同名舊檔將被覆寫
						string fullPath = Server.MapPath(strFileFolder + fileName);

						
						WriteToFile(fullPath, ref myData);

						
					}

				}
			}
			catch (System.Data.SqlClient.SqlException Sqlerror) {
				Response.Write("<script>alert('照片上傳失敗。代碼："+Sqlerror.Number.ToString()+"  "+Sqlerror.Message.ToString()+"');</script>");
			}
		}


		private void WriteToFile(string strPath, ref byte[] Buffer)
		{
			// Create a file
			FileStream newFile = new FileStream(strPath, FileMode.Create);

			// Write data to the file
			newFile.Write(Buffer, 0, Buffer.Length);

			// Close file
			newFile.Close();
		}

		#region AddCtrl()
		private void AddCtrl(string getMod) {

			int nowNum=1;
			switch(Session["isFlag"].ToString()) {
				case "Y":
					nowNum=int.Parse(T_num.Text.ToString());
					daFormObjDetail.panDetailSupplier.Visible=true;
					daFormObjDetail001.panDetail001Supplier.Visible =false;
					daFormObjClean.panCleanSupplier.Visible =true;
					break;
				case "N":
					nowNum=int.Parse(T_num.Text.ToString());
					daFormObjDetail.panDetailSupplier.Visible=true;
					daFormObjDetail001.panDetail001Supplier.Visible =false;
					daFormObjClean.panCleanSupplier.Visible =true;
					break;
			}
		}

		private void AddCtrlObj(int getPaht,int num_count) {

			if (Session["isFlag"].ToString() == "N") {
				string strfTrans = "select Toxic_no , Toxic_no+'---'+cname_u 'cname' from c_toxic order by Toxic_no";

				System.Data.SqlClient.SqlDataAdapter DaTrans = new System.Data.SqlClient.SqlDataAdapter(strfTrans, conn);  
				System.Data.DataSet dtTrans = new System.Data.DataSet();

				
				DaTrans.Fill(dtTrans);

			}
		}
		#endregion

	}
}
