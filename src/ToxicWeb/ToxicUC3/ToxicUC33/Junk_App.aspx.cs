/*
 * An ASP.NET page for filing a disposal application: it checks the login in Session, shows one of
 * several user-control panels as tabs, and builds a variable number of detail rows in code.
 * Session["isFlag"] chooses the form kind: "N" gives ordinary rows with up to three toxic
 * substances each, and "Y" gives rows for clearing an old storage site. Rows are rebuilt on every
 * request, so their posted values can be read back on save. Saving runs B_Save_Click, then up_pic
 * (optional photo upload), then saveDetail (check rows and build their inserts), then savedata.
 * savedata sends the master insert and all detail inserts as one transaction, then redirects to a
 * print page.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC33
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Web;
	using System.Web.UI;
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
		/// <summary>
		/// One connection for the whole page. AddCtrlObj uses it through a data adapter's Fill,
		/// which opens and closes a closed connection itself. savedata opens it explicitly and
		/// closes it in its finally block.
		/// </summary>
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
		/// <summary>
		/// Folder for uploaded photos, relative to the site, read from the upPath app setting.
		/// up_pic passes it through Server.MapPath.
		/// </summary>
		protected string strFileFolder=ConfigurationSettings.AppSettings["upPath"] + "/Junk/";

		//引入 UserControl 檔案
		protected ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkMain daFormObjMain = new ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkMain();
		/// <summary>
		/// The new instances made here are only placeholders. Page_Load replaces all four with the
		/// controls found in the page markup.
		/// </summary>
		protected ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail daFormObjDetail = new ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail();
		protected ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail001 daFormObjDetail001 = new ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkDetail001();
		protected ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkClean daFormObjClean = new ToxicWeb.ToxicUC3.ToxicUC33.UC.wuc_JunkClean();

		/// <summary>
		/// These three links act as tab headers for the main, detail and clean panels.
		/// </summary>
		protected System.Web.UI.WebControls.LinkButton lbData1;
		protected System.Web.UI.WebControls.LinkButton lbData2;
		protected System.Web.UI.WebControls.LinkButton lbData3;

		/// <summary>
		/// These two radio buttons choose the form kind. rdoKind2 means "Y" and rdoKind1 means "N"
		/// in Session["isFlag"].
		/// </summary>
		protected System.Web.UI.WebControls.RadioButton rdoKind1;
		protected System.Web.UI.WebControls.RadioButton rdoKind2;

		#region Web Form 設計工具產生的程式碼
		
		#region  Feild Page_Load
		/// <summary>
		/// Runs on every request before the click handlers. It rebuilds the dynamic detail rows so
		/// that their IDs match what the browser posts back.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此加入此網頁的初始化程式碼
			Session["PageAction"]= "ToxicUC3/UC3-1.aspx";
			// Both CNO and CName must be in Session. If either is missing, the user is sent to the
			// login page.
			if(Session["CNO"]==null||Session["CName"]==null)
			{
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\\n')</script>");
				Response.Redirect("../../Login.aspx");
			}

			
			// The IDs must match the user-control instances declared in the page markup. If one is
			// missing, FindControl returns null and the next line that uses it throws.
			daFormObjMain = (UC.wuc_JunkMain) this.FindControl("Wuc_JunkMain1");
			daFormObjDetail = (UC.wuc_JunkDetail) this.FindControl("Wuc_JunkDetail1");
			daFormObjDetail001 = (UC.wuc_JunkDetail001) this.FindControl("Wuc_JunkDetail0011");
			daFormObjClean = (UC.wuc_JunkClean) this.FindControl("Wuc_JunkClean1");
			// These fields now point at the main user control's own place list and file input.
			// B_Save_Click, up_pic, buJunk_001_Click and savedata read them through these fields.
			dlPlaceSel = daFormObjMain.dlPlaceSel;
			filMyFile = daFormObjMain.filMyFile;

			if (!IsPostBack) {
				daFormObjMain.panMain.Visible=true;
				daFormObjDetail.panDetail.Visible = false;
				daFormObjDetail001.panDetail001.Visible =false;
				daFormObjClean.panClean.Visible =false;
				// This expects Session["isFlag"] to be set already to "Y" or "N". ToString on a
				// missing entry throws.
				rdoKind2.Checked = Session["isFlag"].ToString() == "Y";
				rdoKind1.Checked = !rdoKind2.Checked;
			}
			// AddCtrl runs on postbacks too. Dynamically added controls are not kept between
			// requests, and saveDetail finds row values by these IDs.
			AddCtrl("1");
		}
		#endregion
		
		
		#region Component Designer
		/// <summary>
		/// InitializeComponent must run before base.OnInit, so the event handlers, including the
		/// Load handler, are wired before the page raises them.
		/// </summary>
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

			this.B_Save.Click += new System.EventHandler(this.B_Save_Click);
			this.B_Num.Click += new System.EventHandler(this.B_Num_Click);
			this.buJunk_001.Click += new System.EventHandler(this.buJunk_001_Click);

			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#endregion


		/// <summary>
		/// This switches to the ordinary form. It hides the main panel's name, quantity and unit
		/// inputs, and shows the system text label in their place. Then it redraws whichever tab
		/// Session["lbFlag"] last selected.
		/// </summary>
		private void rdoKind1_CheckedChanged(object sender, EventArgs e)
		{
			Session["isFlag"] = "N";
			daFormObjMain.T_Junk_Name.Visible = false;
			daFormObjMain.T_Junk_Qty.Visible = false;
			daFormObjMain.D_Unit.Visible  = false;
			daFormObjMain.labSysText.Visible = true;

			// Convert.ToString returns "" when no tab was clicked yet. objCtrl then matches no
			// case and leaves the panels as they are.
			objCtrl(Convert.ToString(Session["lbFlag"]));
		}

		/// <summary>
		/// This switches to the old-storage-site form. It shows the name, quantity and unit inputs
		/// that savedata reads when isFlag is "Y".
		/// </summary>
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
		/// <summary>
		/// Each tab link stores its number in Session["lbFlag"], so a later change of form kind can
		/// redraw the same tab.
		/// </summary>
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

		/// <summary>
		/// This makes exactly one of the main, detail or clean panels visible, given "1", "2" or
		/// "3". Any other value changes nothing.
		/// </summary>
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
				// Tab 2 shows one of two detail controls, chosen by Session["isFlag"]: panDetail
				// for "N" and panDetail001 for "Y".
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

		/// <summary>
		/// This saves an optional photo named after the new record ID, then hands off to
		/// saveDetail. If the file is not an image, it shows an alert and returns before
		/// saveDetail, so nothing is saved.
		/// </summary>
		private  void up_pic(){

			// The first eight characters of the selected place value are the place number.
			// Public.getDataID turns them into the record ID, which is shared by the photo name
			// and every insert. The value must be at least eight characters long.
			string strDID = Public.getDataID(dlPlaceSel.SelectedValue.Substring(0,8)) ;
			string fileName="";

			HttpPostedFile myFile =filMyFile.PostedFile;
			try{ 
				if ((filMyFile.PostedFile != null)){   
					int nFileLen = myFile.ContentLength;
					if (nFileLen > 0) {

						//儲存成byte

						byte[] myData = new Byte[nFileLen];
						// The file body is read into memory with a single Read call sized to
						// ContentLength.
						myFile.InputStream.Read(myData, 0, nFileLen);


						//取得檔名及副檔名	 from 本機端選取位置
						fileName=Path.GetFileName(myFile.FileName);
						if (!Public.IsPhoto(fileName)) {
							this.Mess.InnerHtml = "<script>alert('照片上傳失敗：只接受 jpg、jpeg、gif、png、bmp 圖檔。')</script>";
							return;
						}


						// The extension is taken from the first dot onward. For example, "a.b.jpg"
						// gives ".b.jpg", so the stored name is the record ID plus ".b.jpg". A
						// name with no dot gives an empty extension.
						int idot=fileName.IndexOf(".");
						if (idot < 0) idot = fileName.Length;
						fileName=fileName.Substring(idot,fileName.Length-idot);
						fileName= strDID + fileName;

			
						//取得實體路徑，同名舊檔將被覆寫
						string fullPath = Server.MapPath(strFileFolder + fileName);

						
						// An older file with the same record ID and extension is replaced.
						WriteToFile(fullPath, ref myData);

						
					}

				}
			}
			catch (System.Data.SqlClient.SqlException Sqlerror) {
				// Only SqlException is caught here. Any other error from reading or writing the
				// file leaves this method.
				Response.Write("<script>alert('照片上傳失敗。代碼："+Sqlerror.Number.ToString()+"  "+Sqlerror.Message+"');</script>");
			}

			// This also runs when no file was posted. In that case fileName stays "" and is saved
			// as an empty photo name.
			this.saveDetail(strDID, fileName);
		}


		/// <summary>
		/// FileMode.Create creates the file, or truncates it if it exists, before the buffer is
		/// written.
		/// </summary>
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
		/// <summary>
		/// This decides how many detail rows to build and which supplier panels to show for the
		/// current form kind. It then builds the rows.
		/// </summary>
		private void AddCtrl(string getMod) {

			// If isFlag is neither "Y" nor "N", no case matches and one row is built.
			int nowNum=1;
			switch(Session["isFlag"].ToString()) {
				case "Y":
					// For example, if T_num holds "5", five rows are built. If it holds "x", the
					// count in L_num from the previous request is reused. L_num must then hold a
					// number, or int.Parse throws.
					if (!int.TryParse(T_num.Text, out nowNum)) nowNum=int.Parse(L_num.Text);	//項數非數字：維持目前的列數
					daFormObjDetail.panDetailSupplier.Visible=false;
					daFormObjDetail001.panDetail001Supplier.Visible =true;
					daFormObjClean.panCleanSupplier.Visible =true;
					break;
				case "N":
					if (!int.TryParse(T_num.Text, out nowNum)) nowNum=int.Parse(L_num.Text);
					daFormObjDetail.panDetailSupplier.Visible=true;
					daFormObjDetail001.panDetail001Supplier.Visible =false;
					daFormObjClean.panCleanSupplier.Visible =true;
					break;
			}
			AddCtrlObj(int.Parse(getMod), nowNum);
		}

		/// <summary>
		/// This adds num_count rows of server controls to the panel for the current form kind. It
		/// records the count in L_num, where saveDetail reads it as its loop limit.
		/// </summary>
		private void AddCtrlObj(int getPaht,int num_count) {

			if (Session["isFlag"].ToString() == "N") {
				// The toxic-substance list is loaded once and bound to all three lists of every
				// row. Each list shows the number followed by "---" and the name.
				string strfTrans = "select Toxic_no , Toxic_no+'---'+cname_u 'cname' from c_toxic order by Toxic_no";

				System.Data.SqlClient.SqlDataAdapter DaTrans = new System.Data.SqlClient.SqlDataAdapter(strfTrans, conn);  
				System.Data.DataSet dtTrans = new System.Data.DataSet();

				
				DaTrans.Fill(dtTrans);

				//一般明細：物品名稱、毒化物列管編號1~3、含量1~3、物品數量、貯存位置、備註（同 Junk_Mod）
				for (int i=1;i<=num_count;i++) {
					Panel pan = daFormObjDetail.panSupplier1;
					AddRowStart(pan, i);
					pan.Controls.Add(NewText("Junk_Name" + i, "物品名稱", true));
					pan.Controls.Add(new LiteralControl("</td><td align=middle>"));
					for (int k=1;k<=3;k++) {
						DropDownList DL_Toxic_No = new DropDownList();
						// Control IDs are the field name, then the substance slot k (1 to 3), then
						// the row number. For example, slot 1 of row 12 is Toxic_No112. saveDetail
						// rebuilds these same IDs.
						DL_Toxic_No.ID = "Toxic_No" + k + i;
						DL_Toxic_No.DataSource = dtTrans;
						DL_Toxic_No.DataTextField = "cname";
						DL_Toxic_No.DataValueField = "Toxic_no";
						DL_Toxic_No.DataBind();
						// A blank first item lets a slot be left empty.
						DL_Toxic_No.Items.Insert(0,"");
						DL_Toxic_No.Attributes.Add("title", "毒化物列管編號" + k);
						pan.Controls.Add(DL_Toxic_No);
						pan.Controls.Add(new LiteralControl("<BR>"));
					}
					pan.Controls.Add(new LiteralControl("</td><td align=middle>"));
					for (int k=1;k<=3;k++) {
						pan.Controls.Add(NewNum("Toxic_Quantity" + k + i, "毒化物含量" + k));
						pan.Controls.Add(NewList("Toxic_Unit" + k + i, "毒化物含量單位" + k, new string[] {"%W/W", "V/V"}));
						pan.Controls.Add(new LiteralControl("<BR>"));
					}
					pan.Controls.Add(new LiteralControl("</td><td align=middle>"));
					pan.Controls.Add(NewNum("Junk_Amount" + i, "物品數量"));
					pan.Controls.Add(NewList("Junk_Unit" + i, "物品數量單位", new string[] {"公斤", "公噸", "公克"}));
					AddRowEnd(pan, i);
				}
			}
			else {
				//舊貯存場所清理明細：編號、物品名稱、製造廠家、製造號碼、型式、製造年月、停止使用年月日、貯存位置、備註（同 Junk_001M）
				int iYear = DateTime.Now.Year - 1911;
				for (int i=1;i<=num_count;i++) {
					Panel pan = daFormObjDetail001.panDetail001Supplier;
					AddRowStart(pan, i);
					foreach (string strField in new string[] {"T_NUM:編號", "Junk_Name:物品名稱", "MakeFac:製造廠家", "MakeNo:製造號碼", "T_Type:型式（規格）"}) {
						// Each entry has the form "ID prefix:title". For example, "MakeFac:製造廠家"
						// in row 3 gives a single-line box MakeFac3 with that title.
						pan.Controls.Add(NewText(strField.Split(':')[0] + i, strField.Split(':')[1], false));
						pan.Controls.Add(new LiteralControl("</td><td align=middle>"));
					}
					// The manufacture year list offers a blank plus the current year and the four
					// years before it. The stop year list offers a blank plus the current year and
					// the year before it.
					pan.Controls.Add(NewList("MakeY" + i, "製造年", Nums(iYear, iYear - 4, "000")));
					pan.Controls.Add(NewList("MakeM" + i, "製造月", Nums(1, 12, "00")));
					pan.Controls.Add(new LiteralControl("</td><td align=middle>"));
					pan.Controls.Add(NewList("StopDY" + i, "停止使用年", Nums(iYear, iYear - 1, "000")));
					pan.Controls.Add(NewList("StopDM" + i, "停止使用月", Nums(1, 12, "00")));
					pan.Controls.Add(NewList("StopDD" + i, "停止使用日", Nums(1, 31, "00")));
					AddRowEnd(pan, i);
				}
			}
			L_num.Text = num_count.ToString();
		}

		//明細列開頭：項次、刪除
		private void AddRowStart(Panel pan, int i) {
			// The delete box is plain HTML, not a server control. A browser posts a checkbox only
			// when it is ticked, so saveDetail treats any posted chkDel value as "skip this row".
			pan.Controls.Add(new LiteralControl("<tr onmouseout=highlight(this,'#ffffff') onmouseover=highlight(this,'#FFE6F4')>\n<td align=middle><font size=2>" + i + "</font></td>" +
				"<td align=middle><input type=checkbox value=Y id=chkDel" + i + " name=chkDel" + i + " ></td><td align=middle>"));
		}

		//明細列結尾：貯存位置、備註
		private void AddRowEnd(Panel pan, int i) {
			pan.Controls.Add(new LiteralControl("</td><td align=middle>"));
			pan.Controls.Add(NewText("Junk_Place" + i, "貯存位置", true));
			pan.Controls.Add(new LiteralControl("</td><td align=middle>"));
			pan.Controls.Add(NewText("Note" + i, "備註", true));
			pan.Controls.Add(new LiteralControl("</td></tr>\n"));
		}

		/// <summary>
		/// Multi-line boxes are 90pt wide and 45pt high. Single-line boxes are 70pt wide. The title
		/// attribute gives each box its tooltip.
		/// </summary>
		private TextBox NewText(string strID, string strTitle, bool isMultiLine) {
			TextBox T = new TextBox();
			T.ID = strID;
			if (isMultiLine) {
				T.TextMode = TextBoxMode.MultiLine;//多行輸入
				T.Height = Unit.Parse("45pt");
			}
			T.Width = Unit.Parse(isMultiLine ? "90pt" : "70pt");
			T.Attributes.Add("title", strTitle);
			return T;
		}

		/// <summary>
		/// This builds a 50pt single-line box whose key press and change events call the
		/// client-side functions Checknum and checkFloat(4).
		/// </summary>
		private TextBox NewNum(string strID, string strTitle) {
			TextBox T = NewText(strID, strTitle, false);
			T.Width = Unit.Parse("50pt");
			T.Attributes.Add("onKeyPress","Checknum();");
			T.Attributes.Add("onChange","checkFloat(4);");
			return T;
		}

		/// <summary>
		/// Items are added as text only, so each item's value is the same as its text.
		/// </summary>
		private DropDownList NewList(string strID, string strTitle, string[] strItems) {
			DropDownList DL = new DropDownList();
			DL.ID = strID;
			foreach (string strItem in strItems) DL.Items.Add(strItem);
			DL.Attributes.Add("title", strTitle);
			return DL;
		}

		//空白加上 iFrom~iTo 的數字（補零）
		private string[] Nums(int iFrom, int iTo, string strFormat) {
			// The array length is the span plus one, plus one more for the leading blank. It
			// counts up or down toward iTo. For example, Nums(100, 96, "000") gives "", "100",
			// "099", "098", "097", "096", and Nums(1, 12, "00") gives "" then "01" to "12".
			string[] strNums = new string[Math.Abs(iTo - iFrom) + 2];
			strNums[0] = "";
			for (int i=1;i<strNums.Length;i++) strNums[i] = (iFrom + (iTo > iFrom ? i - 1 : 1 - i)).ToString(strFormat);
			return strNums;
		}
		#endregion


		#region 存檔
		/// <summary>
		/// Saving requires a real place choice rather than the prompt item. After that check, the
		/// whole save chain starts in up_pic.
		/// </summary>
		private void B_Save_Click(object sender, System.EventArgs e)
		{
			if (dlPlaceSel.SelectedValue == "-請選擇運作場所-") {
				this.Mess.InnerHtml = "<script>alert('請選擇運作場所。')</script>";
				return;
			}
			this.up_pic();
		}

		//變更明細項數後顯示明細
		private void B_Num_Click(object sender, System.EventArgs e)
		{
			// The rows were already rebuilt in Page_Load with the new count from T_num. This
			// handler only switches to the detail tab.
			lbData2_Click(sender, e);
		}

		//改為舊貯存場所清理申報，帶入已填的主要資料（wuc_JunkMain 讀取 PNO、Boss、T_Note、A0~A2）
		private void buJunk_001_Click(object sender, System.EventArgs e)
		{
			// The form kind is set to "Y" before the redirect, so the reloaded page starts with
			// the old-storage-site rows. The query string carries the entered values over. Each of
			// A0 to A2 is "Y" or empty, depending on whether the first three C_Behavior items are
			// ticked.
			Session["isFlag"] = "Y";
			Response.Redirect("Junk_App.aspx?PNO=" + Server.UrlEncode(dlPlaceSel.SelectedValue.Substring(0,8)) + "&Boss=" + Server.UrlEncode(daFormObjMain.T_Boss.Text) +
				"&T_Note=" + Server.UrlEncode(daFormObjMain.T_Note.Text) + "&A0=" + (daFormObjMain.C_Behavior.Items[0].Selected ? "Y" : "") +
				"&A1=" + (daFormObjMain.C_Behavior.Items[1].Selected ? "Y" : "") + "&A2=" + (daFormObjMain.C_Behavior.Items[2].Selected ? "Y" : ""));
		}

		/// <summary>
		/// This adds a parameter, turning a null value into "", and returns the name unchanged.
		/// That lets the name be written straight into the SQL text as it is built.
		/// </summary>
		private string AddParam(ArrayList sqlParams, string name, object value)
		{
			sqlParams.Add(new SqlParameter(name, value == null ? "" : value));
			return name;
		}

		//明細欄位值
		private string Val(System.Web.UI.Control box, string strID)
		{
			// The ID must resolve to a TextBox or DropDownList under box. Text boxes give trimmed
			// text. Lists give their selected value.
			System.Web.UI.Control ctrl = box.FindControl(strID);
			if (ctrl is TextBox) return ((TextBox)ctrl).Text.Trim();
			return ((DropDownList)ctrl).SelectedValue;
		}

		//明細：檢查後組成 insert（同 Junk_Mod、Junk_001M 的 saveDetail）
		private void saveDetail(string tempID, string strFileName)
		{
			// box is the detail user control for the current form kind. Every row value is looked
			// up under it by the IDs that AddCtrlObj created.
			bool is001 = Session["isFlag"].ToString() == "Y";
			System.Web.UI.Control box = is001 ? (System.Web.UI.Control)daFormObjDetail001 : daFormObjDetail;
			ArrayList sqlParams = new ArrayList();
			string Sql = "";
			string strMess = "";
			string strToxic = "";
			string strName = "";
			double sum_amount = 0;
			int sepSql = 0;
			// Rows with a ticked delete box are skipped. sepSql numbers the kept rows 1, 2, 3, …
			// and becomes AutoID. For example, if row 2 of 3 is deleted, rows 1 and 3 are saved
			// with AutoID 1 and 2.
			for (int n=1;n<=int.Parse(L_num.Text);n++)
			{
				if (Request["chkDel"+n] != null) continue;
				sepSql = sepSql + 1;
				// The first kept row supplies the master record's name and substance number. For
				// the old-site form, the substance number is always "00101".
				if (sepSql == 1) {
					strName = Val(box, "Junk_Name" + n);
					strToxic = is001 ? "00101" : Val(box, "Toxic_No1" + n);
				}
				if (is001) {
					if (Public.CheckString(new string[] {Val(box, "T_NUM" + n), Val(box, "Junk_Name" + n), Val(box, "MakeFac" + n), Val(box, "MakeNo" + n), Val(box, "T_Type" + n), Val(box, "Junk_Place" + n), Val(box, "Note" + n)}) != "")
						strMess = strMess + "\\nNo " + n.ToString() + " ：含有不被系統接受的字元。\\t";
					if (Val(box, "Junk_Name" + n) == "")
						strMess = strMess + "\\nNo " + n.ToString() + " ：物品名稱為必填。\\t";
					// Parameter names carry the row number, so each row's parameters are unique
					// within the one combined command.
					Sql += " Insert Junk_State_001Detail(ID,AutoID,NUM,Junk_Name,MakeFac,MakeNo,Type,MakeYM,StopDate,Junk_Place,Note) Values(@ID," + sepSql +
						"," + AddParam(sqlParams, "@NUM" + n, Val(box, "T_NUM" + n)) + "," + AddParam(sqlParams, "@Junk_Name" + n, Val(box, "Junk_Name" + n)) +
						"," + AddParam(sqlParams, "@MakeFac" + n, Val(box, "MakeFac" + n)) + "," + AddParam(sqlParams, "@MakeNo" + n, Val(box, "MakeNo" + n)) +
						"," + AddParam(sqlParams, "@Type" + n, Val(box, "T_Type" + n)) + "," + AddParam(sqlParams, "@MakeYM" + n, Val(box, "MakeY" + n) + Val(box, "MakeM" + n)) +
						"," + AddParam(sqlParams, "@StopDate" + n, Val(box, "StopDY" + n) + Val(box, "StopDM" + n) + Val(box, "StopDD" + n)) +
						"," + AddParam(sqlParams, "@Junk_Place" + n, Val(box, "Junk_Place" + n)) + "," + AddParam(sqlParams, "@Note" + n, Val(box, "Note" + n)) + ")";
				}
				else {
					if (Public.CheckString(new string[] {Val(box, "Junk_Name" + n), Val(box, "Junk_Place" + n), Val(box, "Note" + n)}) != "")
						strMess = strMess + "\\nNo " + n.ToString() + " ：含有不被系統接受的字元。\\t";
					if (Val(box, "Toxic_Quantity1" + n) == "")
						strMess = strMess + "\\nNo " + n.ToString() + " ：毒性化學物質含量為必填。" + "\\t";
					if (Val(box, "Junk_Amount" + n) == "")
						strMess = strMess + "\\nNo " + n.ToString() + " ：物品數量為必填。" + "\\t";
					// The quantity is passed through Public.IsNum with "0" and 4 before use. The
					// sum and the Junk_Amount parameter both use this result.
					string Junk_Amount = Public.IsNum(Val(box, "Junk_Amount" + n), "0", 4);
					//各項物質貯存量加總.暫時先換成公斤
					switch (Val(box, "Junk_Unit" + n))
					{
						case "公斤":
							sum_amount += double.Parse(Junk_Amount);
							break;
						case "公噸":
							sum_amount += double.Parse(Junk_Amount)*1000;
							break;
						case "公克":
							sum_amount += double.Parse(Junk_Amount)/1000;
							break;
					}
					Sql += " Insert Junk_State_Detail(ID,AutoID,Junk_Name,Toxic_No,Toxic_No2,Toxic_No3,Toxic_Quantity,Toxic_Quantity2,Toxic_Quantity3,Toxic_Unit,Toxic_Unit2,Toxic_Unit3,Junk_Amount,Junk_Unit,Junk_Place,Note) Values(@ID," + sepSql +
						"," + AddParam(sqlParams, "@Junk_Name_" + n, Val(box, "Junk_Name" + n));
					for (int k=1;k<=3;k++)
						Sql += "," + AddParam(sqlParams, "@Toxic_No" + k + "_" + n, Val(box, "Toxic_No" + k + n));
					// A substance slot with no quantity stores null for both its quantity and its
					// unit, even if a unit is selected.
					for (int k=1;k<=3;k++)
						Sql += (Val(box, "Toxic_Quantity" + k + n) == "") ? ",null" : "," + AddParam(sqlParams, "@Toxic_Quantity" + k + "_" + n, Val(box, "Toxic_Quantity" + k + n));
					for (int k=1;k<=3;k++)
						Sql += (Val(box, "Toxic_Quantity" + k + n) == "") ? ",null" : "," + AddParam(sqlParams, "@Toxic_Unit" + k + "_" + n, Val(box, "Toxic_Unit" + k + n));
					Sql += "," + AddParam(sqlParams, "@Junk_Amount_" + n, Junk_Amount) + "," + AddParam(sqlParams, "@Junk_Unit_" + n, Val(box, "Junk_Unit" + n)) +
						"," + AddParam(sqlParams, "@Junk_Place_" + n, Val(box, "Junk_Place" + n)) + "," + AddParam(sqlParams, "@Note_" + n, Val(box, "Note" + n)) + ")";
				}
			}
			// All row messages are collected first and shown in one alert. If there are any,
			// nothing is written.
			if (strMess != "")
			{
				this.Mess.InnerHtml = "<script>alert('" + strMess + "')</script>";
				return;
			}
			// Only the SQL text and parameter list are passed on. Nothing has been sent to the
			// database yet.
			this.savedata(Sql, sqlParams, tempID, strFileName, is001, strToxic, strName, sum_amount);
		}

		//主檔與明細一起存入（同 Junk_Mod 的 savedata，新增 Junk_State）
		private void savedata(string sql, ArrayList sqlParams, string tempID, string strFileName, bool is001, string strToxic, string strName, double sum_amount)
		{
			UC.wuc_JunkMain M = daFormObjMain;
			string tmp_Action = "";
			// The ticked C_Behavior values are joined with ";". For example, ticked values A and C
			// give "A;C". If nothing is ticked, the result is an empty string.
			for (int n=0;n<M.C_Behavior.Items.Count;n++)
			{
				if (M.C_Behavior.Items[n].Selected == true)
					tmp_Action = tmp_Action + M.C_Behavior.Items[n].Value + ";";
			}
			if (tmp_Action.Length > 0)
				tmp_Action = tmp_Action.Substring(0,tmp_Action.Length-1);
			string strPlace = dlPlaceSel.SelectedValue.Substring(0,8);
			double dblQty;
			// For the old-site form, a name typed in the main panel replaces the name taken from
			// the first detail row.
			if (is001 && M.T_Junk_Name.Text.Trim() != "") strName = M.T_Junk_Name.Text.Trim();

			// XACT_ABORT ON makes a run-time error roll back the whole transaction. The master row
			// and all detail rows go in together as one batch. Junk_City is the first character of
			// the place number. The amount is the typed quantity for the old-site form, with 0 if
			// it is not a number, or the kilogram total otherwise. Edit_Name reuses @Creat_Name.
			string tmpMaster = "SET XACT_ABORT ON BEGIN TRAN Insert Junk_State (ID, C_No, Place_No, Place_Action, Junk_Time, Junk_City, Junk_Toxic, Junk_Name, Junk_Amount, Junk_Unit, Photo_Name, Note, SignName, " +
				" Boss, BossID, Comp_Name, Comp_Addr, CompPlace_Addr, Toxic001_Flag, Creat_Name, Creat_Date, Edit_Name, Edit_Date) Values (@ID, " +
				AddParam(sqlParams, "@C_No", Session["CNO"].ToString()) + ", " + AddParam(sqlParams, "@Place_No", strPlace) + ", " + AddParam(sqlParams, "@Place_Action", tmp_Action) + ", " +
				AddParam(sqlParams, "@Junk_Time", M.labJunkDate.Text) + ", " + AddParam(sqlParams, "@Junk_City", strPlace.Substring(0,1)) + ", " + AddParam(sqlParams, "@Junk_Toxic", strToxic) + ", " +
				AddParam(sqlParams, "@Junk_Name", strName) + ", " +
				AddParam(sqlParams, "@Junk_Amount", is001 ? (double.TryParse(M.T_Junk_Qty.Text, out dblQty) ? dblQty : 0) : sum_amount) + ", " +
				AddParam(sqlParams, "@Junk_Unit", is001 ? M.D_Unit.SelectedValue : "公斤") + ", " + AddParam(sqlParams, "@Photo_Name", strFileName) + ", " +
				AddParam(sqlParams, "@Note", M.T_Note.Text) + ", " + AddParam(sqlParams, "@SignName", M.T_Boss.Text) + ", " + AddParam(sqlParams, "@Boss", M.L_CBoss.Text.Trim()) + ", " +
				AddParam(sqlParams, "@BossID", M.L_CBossId.Text.Trim()) + ", " + AddParam(sqlParams, "@Comp_Name", M.L_CompName.Text.Trim()) + ", " +
				AddParam(sqlParams, "@Comp_Addr", M.L_CAddr.Text.Trim()) + ", " + AddParam(sqlParams, "@CompPlace_Addr", M.L_PAddr.Text.Trim()) + ", " +
				AddParam(sqlParams, "@Toxic001_Flag", is001 ? "Y" : "N") + ", " + AddParam(sqlParams, "@Creat_Name", M.L_CNO.Text) + ", getdate(), @Creat_Name, getdate()) ";

			SqlCommand myCommand = new SqlCommand(tmpMaster + sql + " IF @@ERROR <> 0  ROLLBACK TRAN ELSE  COMMIT TRAN ", this.conn);
			// @ID is added once here and is shared by the master insert and every detail insert.
			myCommand.Parameters.Add(new SqlParameter("@ID", tempID));
			foreach (SqlParameter param in sqlParams)
				myCommand.Parameters.Add(param);
			try
			{
				conn.Open();
				myCommand.ExecuteNonQuery();
			}
			catch(SqlException exc)
			{
				this.Mess.InnerHtml = "<script>alert('資料儲存失敗。代碼：" + exc.Number.ToString() + "')</script>";
				return;
			}
			finally
			{
				conn.Close();
			}
			// After a successful save, the browser goes to the print page for this form kind, with
			// the record ID and Sub_State=A. After an SQL error, the user only sees an alert with
			// the error number.
			Response.Redirect((is001 ? "Print_001Junk.aspx" : "Print_Junk.aspx") + "?T_ID=" + tempID + "&Sub_State=A");
		}
		#endregion
	}
}
