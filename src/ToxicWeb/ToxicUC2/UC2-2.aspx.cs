/*
 * Web Forms page where a logged-in company reviews its own contact record and every operating
 * place referenced by its permit documents, marks each as confirmed or not, and sets passwords and
 * e-mail addresses. Page_Load checks the session and fills the company fields on first load. Past
 * the session check it then calls AddCtrl on every request, which queries the places and builds
 * one block of literal HTML and dynamic controls per place inside PanPlaceData. Because those
 * controls and arrPNO are rebuilt in Page_Load, they exist again before buOK_Click runs on
 * postback. buOK_Click concatenates the company statements and one fragment per place from strSQL
 * into a single SqlCommand, with per-place parameters given a numeric suffix. It runs that batch
 * and redirects to a message page.
 */
namespace ToxicWeb.ToxicUC2
{
	using System;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class UC2_2 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label labCno;
		protected System.Web.UI.WebControls.Label labCName;
		protected System.Web.UI.WebControls.Label labAddr;
		protected System.Web.UI.WebControls.Label labFax;
		protected System.Web.UI.WebControls.Label labConName;
		protected System.Web.UI.WebControls.Label labBID;
		protected System.Web.UI.WebControls.Label labBoss;
		protected System.Web.UI.WebControls.TextBox txtCompID;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.Panel PanPlaceData;
		protected System.Web.UI.WebControls.Button buOK;
		protected System.Web.UI.WebControls.Label labTel;
		/// <summary>
		/// Carries the number of place blocks AddCtrl built; it is rewritten during Page_Load on
		/// every postback, so buOK_Click's loop bound matches the rebuilt controls and arrPNO.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtTempNUM;
		protected System.Web.UI.WebControls.TextBox txtTempPower;
		protected System.Web.UI.WebControls.TextBox txtCCNO;
		protected System.Web.UI.WebControls.TextBox txtCCName;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.RadioButton rdoChkY;
		protected System.Web.UI.WebControls.RadioButton rdoChkN;
		protected System.Web.UI.WebControls.TextBox txtNote;
		protected System.Web.UI.WebControls.TextBox txtPkidM;
		/// <summary>
		/// Filled by AddCtrl on each request, so on postback it is rebuilt in Page_Load before
		/// buOK_Click reads it as arrPNO[i-1] for place block i.
		/// </summary>
		private System.Collections.ArrayList arrPNO=new System.Collections.ArrayList();	//本公司之運作場所編號(依畫面順序)

		private void Page_Load(object sender, System.EventArgs e)
		{
			//-----判斷Seeion是否已過期--------------------------

			string strSession = "alert('您尚未登入!\n')";
			Session["PageAction"] = "ToxicUC2/UC2-2.aspx";
			// Without both session values the user is sent to the login page; Response.Redirect
			// ends the response, so nothing below runs in that case.
			if( Session["CNO"]== null|| Session["CName"] == null){
				RegisterStartupScript("Startup", "<script>" + strSession + "</script>");
				Response.Redirect("../Login.aspx");
			}
			if (!IsPostBack)
			{	
				// Only the first row is read; the columns used below (place_no, comp_name, pwd,
				// chkFlag, chknote and so on) must be in what this call returns.
				System.Data.SqlClient.SqlDataReader dr =Public.DropDownListData(Session["CNO"].ToString(),Session["CNO"].ToString(),"21");
				if (dr.Read()){									
					//以確認欄位顯示
					if (dr["chkFlag"].ToString().Trim()==""||dr["chkFlag"].ToString().Trim()=="N")
						Response.Write("<Script>alert('您尚未確認您的基本資料是否正確無誤.\\n\\n請至[ 廠商資料維護 ]進行資料確認. \\n確認後請勾擇[ 是 ]後再儲存．')</Script>");
					labCno.Text=dr["place_no"].ToString();
					labCName.Text=dr["comp_name"].ToString();
					labAddr.Text=dr["add3"].ToString();
					labTel.Text=dr["contact_tel"].ToString();
					labFax.Text=dr["contact_fax"].ToString();
					labBoss.Text=dr["boss"].ToString();
					labBID.Text=dr["boss_id"].ToString();
					labConName.Text=dr["contact_name"].ToString();
					txtPkidM.Text=dr["pkid"].ToString();
					txtCCNO.Text=dr["place_no"].ToString();
					txtCCName.Text=dr["comp_name"].ToString();
					txtEmail.Text=dr["email"].ToString();
					txtCompID.Text=dr["cid"].ToString();
					//以確認欄位顯示
					if (dr["chkflag"].ToString()=="Y"){
						this.rdoChkY.Checked=true;
						this.txtNote.Text="";
					}
					else if (dr["chkflag"].ToString()=="N"){
						this.rdoChkN.Checked=true;
						this.txtNote.Text=dr["chknote"].ToString();
					}
					// The stored password goes into the rendered value attribute rather than Text.
					txtPassword.Attributes.Add("value",dr["pwd"].ToString());
					// A place-level login cannot change the company e-mail, ID or password, and
					// the password value attribute is removed so it is not rendered.
					if (Session["Power"].ToString()=="P"){                                   //程式中"P"表示為新登入子公司
						txtEmail.ReadOnly = true;
						txtCompID.ReadOnly = true;
						txtEmail.BackColor = Color.Silver;
						txtCompID.BackColor = Color.Silver;
						txtPassword.ReadOnly = true;
						txtPassword.BackColor = Color.Silver;
						txtPassword.Attributes.Remove("value");
					}
				}
				dr.Close();
				// Mode 1 fills the place blocks from the database; on postback mode 2 rebuilds the
				// same blocks and refills them from the posted form.
				AddCtrl(1);
			}
			else
				AddCtrl(2);										//表示為POST
		}
		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			// 此為必要的呼叫，供 Web Form 設計工具之用。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		///		修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private static string NullToEmpty(string value){
			return value==null ? "" : value;
		}

		/// <summary>
		/// Rebuilds the per-place editor: an outer query lists the places, an inner query per place
		/// lists its documents, and literal HTML is interleaved with controls so each control lands
		/// in its table cell. getPaht 1 keeps database values; 2 copies the posted password and
		/// e-mail into the new controls. It must run before buOK_Click, which looks up PlacePWD{n}
		/// and arrPNO.
		/// </summary>
		private void AddCtrl(int getPaht){
			string strOut="",sqls="",strid="",strnum="",strt="",strTemp="",strSerial="",strname="";
			string strpower="";

			PanPlaceData.Visible=true;

			System.Data.SqlClient.SqlCommand oCmd, oCmd1 ;        				//宣告SqlCommand物件
			// Merges places and companies from op_place and op_company into one shape. contact_tel
			// is built only when the first three parts are non-empty: 02, 1234, 5678, 9 gives
			// (02)1234-5678#9, an empty fourth part gives (02)1234-5678, and a missing earlier
			// part gives an empty string.
			strOut = " select place_no,comp_name,add3,isnull(boss,'') boss,isnull(boss_id,'') boss_id,isnull(contact_name,'') contact_name, " +
				" Case When isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>''  and  isnull(contact_tel3,'')<>'' and  isnull(contact_tel4,'')<>''  then " +
				"      '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3+'#'+contact_tel4 " +
				" 	 	When  isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>''  and  isnull(contact_tel3,'')<>'' then " +
				"      '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3 " +
				"    Else '' End contact_tel,isnull(contact_fax,'') contact_fax  from op_place " +
				" union " +
				" select c_no,comp_name,add3,isnull(boss,'') boss,isnull(boss_id,'') boss_id,isnull(contact_name,'') contact_name, " +
				" Case When isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>''  and  isnull(contact_tel3,'')<>'' and  isnull(contact_tel4,'')<>''  then " +
				"      '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3+'#'+contact_tel4 " +
				" 	 	When  isnull(contact_tel1,'')<>'' and  isnull(contact_tel2,'')<>''  and  isnull(contact_tel3,'')<>'' then " +
				"      '('+contact_tel1+')'+contact_tel2+'-'+contact_tel3 " +
				"    Else '' End contact_tel,isnull(contact_fax,'') contact_fax  from op_company ";

			// Gathers the place numbers used by the four permit tables, using c_no when a document
			// has no place_no, and joins each to the address rows above. It groups by c_no,
			// aplace_no and place_no for the session company. The outer left join adds the
			// matching power P row from Company_PWD (pkid, pwd, email, chkFlag, chkNote), which is
			// null for a place with no such row yet.
			sqls= " Select a.*,b.* From (  select distinct c_no,aplace_no,place_no,max(comp_name) comp_name,max(add3) add3,max(boss) boss,max(boss_id) boss_id,max(contact_name) contact_name,max(contact_tel) contact_tel,max(contact_fax) contact_fax from (" +
				  "  select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end Aplace_no ,b.* from permit_doc a " +
				" left join ( " +strOut + " ) b " +
				"  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where (del is null or del ='') " +
				" union " +
				"  select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.* from permit1_doc  a " +
				" left join ( " +strOut + " ) b "+
				"  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where (del is null or del ='') " +
				" union " +
				"  select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.* from permit2_doc a " +
				" left join ( " +strOut + " ) b " +
				"  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no where del is null or del='4' or del='' " +
				" union " +
				"  select c_no,Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end,b.* from permit3_doc a left Join permit3_toxic c on a.per_no=c.per_no " +
				" left join ( " +strOut + " ) b " +
				"  on Case When isnull(a.place_no,'')<>'' then a.place_no else c_no end=b.place_no Where C.Del is not null or C.del='N' or C.del='' " +
				" ) QueryData where c_no=@cno" +
				" group by c_no,aplace_no,place_no " +
				" ) a " +
				" left join Company_PWD b " +
				" on b.c_no=a.c_no and a.place_no=b.place_no and power='P' and b.c_no=@cno" +
				" Order by a.c_no,a.Aplace_no";

			// Two connections are needed because myReader keeps this one busy for the whole loop,
			// and a SqlConnection without multiple active result sets allows one open reader at a
			// time; the per-place query runs on the second.
			SqlConnection myConnection= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			myConnection.Open();
			SqlConnection myConnection1= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);	//開SqlConnection物件
			myConnection1.Open();
			oCmd = new SqlCommand();
			oCmd.Connection=myConnection;
			oCmd.CommandText=sqls;
			oCmd.Parameters.Add(new SqlParameter("@cno",Session["CNO"].ToString()));
			SqlDataReader myReader =oCmd.ExecuteReader();
			// Block numbers start at 1; the same number suffixes every control and hidden field
			// name of a block and the parameters built later in strSQL.
			int Totalcnt=1;

			PanPlaceData.Controls.Add(new LiteralControl("<table width=100%  border=0 align=center cellpadding=2 cellspacing=2>" +
				"<tr><td>" +
				"<div id=Outline >"
				));
			while(myReader.Read()){
				strTemp ="";strOut="";strid="";strt="";strSerial="";
				// Lists the current place's documents by kind. A UNION takes its column names from
				// the first SELECT, so every row, including per_no1, per_no2 and the composed
				// fourth-class numbers, is read back as per_no.
				sqls=" Select * from " +
					" (" +
					" select '許可證' Kind,Case When isnull(place_no,'')<>'' then place_no else c_no end Place_no ,per_no  from permit_doc where c_no=@cno and (del='' or del is null) " +
					" Union  " +
					"  select '登記備查' Kind,Case When isnull(place_no,'')<>'' then place_no else c_no end Place_no,per_no1 from permit1_doc where c_no=@cno and per_no1 is not null and per_no1<>'' and (del='' or del is null) " +
					" Union  " +
					"  select '登記備查' Kind,Case When isnull(place_no,'')<>'' then place_no else c_no end Place_no,per_no2 from permit1_doc where c_no=@cno and per_no2 is not null and per_no2<>'' and (del='' or del is null) " +
					" Union " +
					"  select '少量核可' Kind,Case When isnull(place_no,'')<>'' then place_no else c_no end Place_no,per_no   from permit2_doc where c_no=@cno and (del='4' or del is null) " +
					" Union " +
					"  Select distinct  '第四類',Case When isnull(A.place_no,'')<>'' then A.place_no else A.c_no end Place_no,b.Doc_no+'字第'+b.Doc_no1+'號' from  PERMIT3_DOC A  " +
					"   Left Join permit3_toxic B on A.per_no=B.per_no  " +
					"  where A.c_no=@cno and (B.del='' or B.del is null) " +
					" ) QData " +
					"  Where place_no=@placeNo ";
				oCmd1 = new SqlCommand();
				oCmd1.CommandText=sqls;
				oCmd1.Connection=myConnection1;
				oCmd1.Parameters.Add(new SqlParameter("@cno",Session["CNO"].ToString()));
				oCmd1.Parameters.Add(new SqlParameter("@placeNo",myReader["Aplace_no"].ToString()));
				SqlDataReader myReader1 =oCmd1.ExecuteReader();
				while(myReader1.Read()){
					// Each kind collects into its own HTML list, one number per line, for its cell
					// in the block.
					switch (myReader1["Kind"].ToString()){
						case "許可證":
							strOut+=myReader1["per_no"].ToString() + "<BR>";
							break;
						case "登記備查":
							strTemp+=myReader1["per_no"].ToString() + "<BR>";
							break;
						case "少量核可":
							strSerial+=myReader1["per_no"].ToString() + "<BR>";
							break;
						case "第四類":
							strt+=myReader1["per_no"].ToString() + "<BR>";
							break;
					}
				}
				myReader1.Close();
				oCmd1.Dispose();
				// Hidden inputs posted back per block: the Company_PWD pkid, a fixed P, the place
				// number and the HTML-encoded place name; buOK_Click reads txtPkid{n} and
				// txtTempPNAME{n}.
				strid="<Input Type=hidden name=txtPkid" +Totalcnt.ToString()+ " value="  +myReader["pkid"].ToString()+ "> " ;
				strpower="<Input Type=hidden name=txtTempPowerP" +Totalcnt.ToString()+ " value=P > ";
				strnum="<Input Type=hidden name=txtTempPNO" +Totalcnt.ToString()+ " value="  +myReader["Aplace_no"].ToString()+ "> " ;
				strname="<Input Type=hidden name=txtTempPNAME" +Totalcnt.ToString()+ " value=\""  +HttpUtility.HtmlEncode(myReader["comp_name"].ToString())+ "\"> " ;
				// Appended in Totalcnt order, so index Totalcnt-1 holds this block's place number.
				arrPNO.Add(myReader["Aplace_no"].ToString());
				TextBox tx3;
				tx3 = new TextBox();
				tx3.TextMode=TextBoxMode.Password;
				// IDs such as PlacePWD1 must come out the same on postback, so Request lookups and
				// FindControl in buOK_Click reach the same place.
				tx3.ID="PlacePWD" + Totalcnt;
				tx3.Width=Unit.Parse("120pt"); 
				tx3.Attributes.Add("value",myReader["pwd"].ToString().Trim());
				tx3.Attributes.Add("title","運作場所密碼");

				TextBox tx4;
				tx4 = new TextBox();
				tx4.ID="PlaceEmail" + Totalcnt;
				tx4.Width=Unit.Parse("120pt"); 
				tx4.Text=myReader["email"].ToString();
				tx4.Attributes.Add("title","運作場所Email");

				RadioButton rdoChkY;
				rdoChkY = new RadioButton();
				rdoChkY.ID="PlaceChkY" + Totalcnt.ToString();
				rdoChkY.Text="是";
				// One group name per block makes the Y and N buttons of a place exclusive without
				// tying places together; buOK_Click reads the group's posted value under this
				// name.
				rdoChkY.GroupName="PlaceChk" + Totalcnt.ToString();
				rdoChkY.Attributes.Add("value","Y");

				RadioButton rdoChkN;
				rdoChkN = new RadioButton();
				rdoChkN.ID="PlaceChkN" + Totalcnt.ToString();
				rdoChkN.Text="否 (請說明：";
				rdoChkN.GroupName="PlaceChk" + Totalcnt.ToString();
				rdoChkN.Attributes.Add("value","N");

				TextBox txtNote;
				txtNote = new TextBox();
				txtNote.ID="PlaceNote" + Totalcnt.ToString();
				txtNote.Width=Unit.Parse("220pt"); 
				txtNote.Attributes.Add("title","資料不正確說明");

				if (myReader["chkFlag"].ToString()=="Y"){
					rdoChkY.Checked=true;
					txtNote.Text="";
				}
				else if (myReader["chkFlag"].ToString()=="N"){
					rdoChkN.Checked=true;
					txtNote.Text=myReader["chkNote"].ToString();
				}

				// A read-only password box set here also makes buOK_Click pass a null password for
				// that place, so its stored pwd is kept on save.
				if (Session["Power"].ToString()=="P"){                                          //程式中"P"表示為新登入子公司
					if (myReader["Aplace_no"].ToString()!=Session["PlaceNo"].ToString()){		//場所編號非登入場所編號-->不能修改.
						tx3.ReadOnly = true;
						tx4.ReadOnly = true;
						tx3.Attributes.Remove("value");
						tx3.BackColor = Color.Silver;
						tx4.BackColor = Color.Silver;
					}
				}
				// On postback the posted password and e-mail replace the database values so the
				// re-rendered form keeps what the user typed.
				if (getPaht==2){
					if (Request["PlacePWD" + Totalcnt]!=null)
						tx3.Text=Request["PlacePWD" + Totalcnt];							//運作場所密碼
					if (Request["PlaceEmail" + Totalcnt]!=null)
						tx4.Text=Request["PlaceEmail" + Totalcnt];						//運作場所E-Mail
				}

					// The right-hand side still reads the permit list collected in strOut, placing
					// it in its cell before strOut is replaced by this markup. The span toggles
					// the Out{n}d div through javamagic, and the markup stops inside the password
					// cell so tx3 can follow.
					strOut="<span id=Out" + Totalcnt.ToString()+
					" style='cursor:Hand' class=Outline onClick=javamagic(this.id,this.className) > \n" +
					"<table width=96%  border=0 align=center cellpadding=2 cellspacing=2> \n" +
					"  <tr bgcolor=#3E9EFF>                                               \n" +
					"    <td colspan=4><font color=#FFFFFF>　　運作場所（" +Totalcnt+ "） </font></td> \n" +
					"  </tr></table></span>  \n" +
					" <div  id=Out" + Totalcnt.ToString()+ "d style='display: ; ' >                 \n" +
					" <table width=96%  border=0 align=center cellpadding=2 cellspacing=2> \n" +
					"  <tr>                                                               \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>運作場所管制編號：</td>  \n" +
					"    <td colspan=3>" +myReader["Aplace_no"]+ "&nbsp;</td>               \n" +
					"  </tr>                                                              \n" +
					"  <tr>                                                               \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>運作場所名稱：</td>  \n" +
					"    <td colspan=3>" +myReader["comp_name"]+ "&nbsp;</td>               \n" +
					"  </tr>                                                              \n" +
					"  <tr>                                                               \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>運作場所地址：</td>      \n" +
					"    <td width=35%>" +myReader["add3"]+ "&nbsp;</td>                    \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>負責人姓名：</td>      \n" +
					"    <td width=35%>" +myReader["Boss"]+ "&nbsp;</td>                    \n" +
					"  </tr>                                                              \n" +
					"  <tr>                                                               \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>電話號碼：</td>        \n" +
					"    <td width=35%>" +myReader["contact_tel"]+ "&nbsp;</td>             \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>負責人身分證字號：</td>\n" +
					"    <td width=35%>" +myReader["boss_id"]+ "&nbsp;</td>                 \n" +
					"  </tr>                                                              \n" +
					"  <tr>                                                               \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>傳真號碼：</td>        \n" +
					"    <td width=35%>" +myReader["contact_fax"]+ "&nbsp;</td>             \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>聯絡人姓名：</td>      \n" +
					"    <td width=35%>" +myReader["contact_name"]+ "&nbsp;</td>            \n" +
					"  </tr>                                                              \n" +
					"  <tr>                                                               \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>許可證資料：</td>      \n" +
					"    <td width=35%>" +strOut + "&nbsp;</td>\t\t\t\t\t\t\t  \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>運作場所密碼：</td>    \n" +
					"    <td width=35%>";
				PanPlaceData.Controls.Add(new LiteralControl(strOut));
				PanPlaceData.Controls.Add(tx3);
				// The hidden fields sit right after the password box in the same cell.
				PanPlaceData.Controls.Add(new LiteralControl(strid + strpower + strnum + strname));
				strOut="&nbsp;</td>               </tr>                                                              \n" +
					"  <tr>                                                               \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>登記備查：</td>        \n" +
					"    <td width=35%>" +strTemp+ "&nbsp;</td>                           \n" +
					"    <td width=15% align=right bgcolor=#D0E8FF>E-Mail：</td>          \n" +
					"    <td width=35%>";

				
				PanPlaceData.Controls.Add(new LiteralControl(strOut));
				PanPlaceData.Controls.Add(tx4);
				strOut="&nbsp;</td>            \n" +
                    " \t</tr>                                                              \n" +
					"\t<TR>\t<TD align=right width=15% bgColor=#d0e8ff>核可字號：</TD>\t  \n" +
					"\t\t\t<TD>" +strSerial+ "&nbsp;</TD>\t\t\t\t\t\t\t\t  \n" +
					"\t\t\t<TD rowspan=2 align=center valign=middle bgcolor=#d0e8ff><FONT color=#ff0000><STRONG>資料是否確認正確無誤</STRONG></FONT></TD>\n" +
					"\t\t\t<TD rowspan=2>";
				PanPlaceData.Controls.Add(new LiteralControl(strOut));
				PanPlaceData.Controls.Add(rdoChkY);
				PanPlaceData.Controls.Add(rdoChkN);
				PanPlaceData.Controls.Add(new LiteralControl("<BR>"));
				PanPlaceData.Controls.Add(txtNote);
				// Closes the confirmation cell, adds the fourth-class row and ends this block's
				// table and div.
				strOut=")</TD>\t\t\t\t\t\t\t\t\t\n" +
					"\t</TR>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n" +
					"\t<TR>\t<TD align=right width=15% bgColor=#d0e8ff>第四類核准文號：</TD> \n" +
					"  <TD>" +strt+ "&nbsp;</TD> \n" +
					"</TR> \n" +
					"</table>    </div>                                        \n";
				
				PanPlaceData.Controls.Add(new LiteralControl(strOut));

				Totalcnt+=1;
			}
			PanPlaceData.Controls.Add(new LiteralControl("</td></tr></table></div>"));
			// Totalcnt ends one past the last block: three places leave it at 4 and i at 3. The
			// count goes to txtTempNUM and to the client-side chkEmail check, whose false return
			// cancels the submit.
			int i=Totalcnt-1;
			txtTempNUM.Text=i.ToString();
			buOK.Attributes.Add("onclick","return chkEmail(" +i.ToString()+ ")");
			myConnection.Close();
			myConnection.Dispose();
			myConnection1.Close();
			myConnection1.Dispose();
		}

		/// <summary>
		/// Reports whether Company_PWD has a row for this place, the session company and the given
		/// power; strSQL uses it to choose UPDATE or INSERT. A null place number or power is
		/// compared as an empty string.
		/// </summary>
		private bool chkExist(string No, string Name,string Power){          //檢查該場所資料是否存在
            
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]); 
			myConnection.Open();
			string strOut="Select * from Company_PWD where place_no=@placeNo and c_no=@cno and power=@power " ;
			SqlCommand oCmd = new SqlCommand();				//宣告SqlCommand物件
			oCmd.Connection=myConnection;
			oCmd.CommandText=strOut;
			oCmd.Parameters.Add(new SqlParameter("@placeNo",NullToEmpty(No)));
			oCmd.Parameters.Add(new SqlParameter("@cno",Session["CNO"].ToString()));
			oCmd.Parameters.Add(new SqlParameter("@power",NullToEmpty(Power)));
			SqlDataReader myReader =oCmd.ExecuteReader();		//將RecordSet指標設於Select Recordset的第一個
			if (myReader.Read()){
				myReader.Close();
                oCmd.Dispose();
				myConnection.Close();
				return true;
			}
			else{
				myReader.Close();
                oCmd.Dispose();
				myConnection.Close();
				return false;
			}
		}
		/// <summary>
		/// Same lookup fixed to power M; strSQL skips the t_company_new password update when the
		/// place already has such a row.
		/// </summary>
		private bool chkExistCompany(string No, string Name){		         //檢查該場所管理密碼是否存在(是否設定為管理者身分)
            
			SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]); 
			myConnection.Open();
			string strOut="Select * from Company_PWD where place_no=@placeNo and c_no=@cno and power='M' " ;
			SqlCommand oCmd = new SqlCommand();				//宣告SqlCommand物件
			oCmd.Connection=myConnection;
			oCmd.CommandText=strOut;
			oCmd.Parameters.Add(new SqlParameter("@placeNo",NullToEmpty(No)));
			oCmd.Parameters.Add(new SqlParameter("@cno",Session["CNO"].ToString()));
			SqlDataReader myReader =oCmd.ExecuteReader();		//將RecordSet指標設於Select Recordset的第一個
			if (myReader.Read()){
				myReader.Close();
                oCmd.Dispose();
				myConnection.Close();
				return true;
			}
			else{
				myReader.Close();
                oCmd.Dispose();
				myConnection.Close();
				return false;
			}
		}

		/// <summary>
		/// Appends to tmp_newstr the characters of tmp_oldstr in reverse order, each code raised by
		/// 3; with an empty tmp_newstr, "abc" gives "fed". An empty or all-space input returns
		/// tmp_newstr unchanged, while inner spaces of a non-blank input are shifted like any other
		/// character. A null tmp_oldstr would throw on Trim, so callers check for null first.
		/// </summary>
		private string chPassword(string tmp_newstr,string tmp_oldstr){          //計算密碼
			int intCheake = 0;
			char Data;
			if (tmp_oldstr.Trim()!="") {
				int tmplen=tmp_oldstr.Length;
                for (int i= tmplen; i>=1;i--) {	
					intCheake = tmp_oldstr[i - 1]+3;
					Data = (char)intCheake;
					tmp_newstr = tmp_newstr + Data;
					tmp_oldstr = tmp_oldstr.Substring(0, tmp_oldstr.Length - 1);
				}
			}
			return tmp_newstr;
		} 
		private string strSQL(SqlCommand oCmd,int idx,string Pno,string Pname,string eMail,string PWD,string Power,string Pkid,string strchkFlag,string strNote){
			string strRMK="";
			string n=idx.ToString();
            
			if ((PWD!=null && PWD!="")||(eMail!=null && eMail!="")||(strchkFlag!="")){  //這一段是防止值為null
				oCmd.Parameters.Add(new SqlParameter("@pno" +n,NullToEmpty(Pno)));
				oCmd.Parameters.Add(new SqlParameter("@pname" +n,NullToEmpty(Pname)));
				oCmd.Parameters.Add(new SqlParameter("@email" +n,NullToEmpty(eMail)));
				oCmd.Parameters.Add(new SqlParameter("@pwd" +n,NullToEmpty(PWD)));
				oCmd.Parameters.Add(new SqlParameter("@power" +n,NullToEmpty(Power)));
				// An existing place-level row is updated by its posted pkid; otherwise a new row
				// is inserted with CId null.
				if (chkExist(Pno,Pname,Power)){										    //檢查是否有該場所
					oCmd.Parameters.Add(new SqlParameter("@flag" +n,NullToEmpty(strchkFlag)));
					oCmd.Parameters.Add(new SqlParameter("@note" +n,NullToEmpty(strNote)));
					oCmd.Parameters.Add(new SqlParameter("@pkid" +n,NullToEmpty(Pkid)));
                    // A null PWD renders pwd=pwd and keeps the stored password; any other value,
                    // even an empty string, is written through @pwd{n}.
                    strRMK=" Update Company_PWD Set c_no=@cno" +	
						",Ccomp_name=@ccname" +
						",Pcomp_name=@pname" +n+
						",  Email=@email" +n+
						",pwd=" +(PWD==null ? "pwd" : "@pwd" +n)+
						",[power]=@power" +n+
						",chkFlag=@flag" +n+
						",chkNote=@note" +n+
						"  Where pkid=@pkid" +n+ " and c_no=@cno";
					// When the place has no M row, the transformed password also goes to
					// t_company_new, with the place number as c_no.
					if (PWD!=null && !chkExistCompany(Pno,Pname)){								    //檢查該場所是否存在管理者身分帳號
						string tmp_newstr=chPassword("",PWD);
						oCmd.Parameters.Add(new SqlParameter("@secret" +n,tmp_newstr));
						strRMK=strRMK + " Update t_company_new set password=@secret" +n+ " where c_no=@pno" +n+ " ";
					}
				}
				else{
					oCmd.Parameters.Add(new SqlParameter("@flag" +n,NullToEmpty(strchkFlag)));
					oCmd.Parameters.Add(new SqlParameter("@note" +n,NullToEmpty(strNote)));
					strRMK=" INSERT INTO Company_PWD( C_No, Ccomp_name, Place_No, Pcomp_name, EMail, CId, pwd, power, chkFlag, chkNote) " +
                        " VALUES(@cno," +
						"@ccname," +
						"@pno" +n+ ", " +
						"@pname" +n+ "," +
						"@email" +n+ "," +
						"null,"+
						"@pwd" +n+ "," +
						"@power" +n+ ",@flag" +n+ ",@note" +n+ ")";
						// Same t_company_new step as in the update branch, for a newly inserted
						// place.
						if (PWD!=null && !chkExistCompany(Pno,Pname)){								    //檢查該場所是否存在管理者身分帳號
						string tmp_newstr=chPassword("",PWD);
						oCmd.Parameters.Add(new SqlParameter("@secret" +n,tmp_newstr));
						strRMK=strRMK + " Update t_company_new set password=@secret" +n+ " where c_no=@pno" +n+ " ";
					}
				}
			}
			return strRMK;
		}
		/// <summary>
		/// Builds and runs the whole save as one command: statements for the company record
		/// according to the session power, then one fragment per place from strSQL, then one
		/// ExecuteNonQuery. It runs after Page_Load's AddCtrl(2), which recreates arrPNO and the
		/// PlacePWD controls used here.
		/// </summary>
		private void buOK_Click(object sender, System.EventArgs e)
		{
			string strsql="";
			string strSecret="",strFlag="",strPFlag="";
			SqlCommand oCmd =new SqlCommand();
			SqlConnection myConnection= new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			myConnection.Open();
			// The company password is transformed once here and used as @secretM for t_company_new
			// in the M case.
			strSecret=chPassword("",txtPassword.Text.Trim());
			//確認欄位
			if (this.rdoChkN.Checked==true)
				strFlag="N";
			else if (this.rdoChkY.Checked==true)
					strFlag="Y";
			oCmd.Parameters.Add(new SqlParameter("@cno",Session["CNO"].ToString()));
			oCmd.Parameters.Add(new SqlParameter("@ccname",txtCCName.Text));
			// M rewrites the whole company row, forcing place_no to c_no and power to M, and
			// stores the transformed password in t_company_new. P updates only the confirmation,
			// and only if one was chosen. Any other power adds nothing for the company row.
			switch (Session["Power"].ToString()) {
				case "M":                           //以轄區測管理部門進入
					oCmd.Parameters.Add(new SqlParameter("@pwdM",txtPassword.Text.Trim()));
					oCmd.Parameters.Add(new SqlParameter("@emailM",NullToEmpty(Request["txtEmail"])));
					oCmd.Parameters.Add(new SqlParameter("@cidM",txtCompID.Text.Trim()));
					oCmd.Parameters.Add(new SqlParameter("@flagM",strFlag));
					oCmd.Parameters.Add(new SqlParameter("@noteM",this.txtNote.Text.Trim()));
					oCmd.Parameters.Add(new SqlParameter("@pkidM",txtPkidM.Text));
					oCmd.Parameters.Add(new SqlParameter("@secretM",strSecret));
					strsql=strsql +  " Update Company_PWD Set c_no=@cno" +
							",Ccomp_name=@ccname, pwd=@pwdM" +
							",place_no=@cno" +
							",Pcomp_name=@ccname, Email=@emailM" +
							",[power]='M',CID=@cidM"+
							",chkFlag=@flagM"+
							",chkNote=@noteM"+
							"  Where pkid=@pkidM and c_no=@cno";
					strsql=strsql + " Update t_company_new set password=@secretM where c_no=@cno ";
					break;
				case "P":                           //以運作場所進入
					if (strFlag!="") {   
						oCmd.Parameters.Add(new SqlParameter("@flagM",strFlag));
						oCmd.Parameters.Add(new SqlParameter("@noteM",this.txtNote.Text.Trim()));
						oCmd.Parameters.Add(new SqlParameter("@pkidM",txtPkidM.Text));
						strsql=strsql + " Update Company_PWD Set chkFlag=@flagM" +
							",chkNote=@noteM"+
							"  Where pkid=@pkidM and c_no=@cno";
					}
					break;
			}

			// The bound comes from txtTempNUM, which AddCtrl(2) set in this request's Page_Load,
			// so it matches the size of arrPNO.
			for (int i=1;i<= int.Parse(txtTempNUM.Text);i++){
				// The group's posted value is compared with the button IDs; Y or N is recorded
				// only on a match, and anything else counts as no answer.
				if (Request["PlaceChk" + i]=="PlaceChkY" + i)
					strPFlag="Y";
				else if (Request["PlaceChk" + i]=="PlaceChkN" + i)
					strPFlag="N";
				else
					strPFlag="";
				
				// ReadOnly reflects the rule AddCtrl applied to this block; null then makes strSQL
				// write pwd=pwd.
				strsql+=strSQL(oCmd,i,arrPNO[i-1].ToString(),Request["txtTempPNAME" + i],Request["PlaceEmail" + i],
					((TextBox)PanPlaceData.FindControl("PlacePWD" + i)).ReadOnly ? null : Request["PlacePWD" + i],"P",Request["txtPkid" + i],strPFlag,Request["PlaceNote" + i]);	//不能修改之密碼不變
			}
			Session["Msg"]="";
			// All fragments run as one batch on one command; a SqlException replaces the success
			// message with an error message.
			try{
				oCmd.Connection=myConnection;				    //指定Connection物件，設定是用哪一個Connection來得到SqlDataReader物件				
				oCmd.CommandText=strsql;							//設定SqlCommand物件的CommandText
				oCmd.ExecuteNonQuery();
				Session["Msg"]="資料儲存完畢<br><br>注意: 新給予之運作場所密碼,將無法在舊版申報系統使用.";
			}
			catch(System.Data.SqlClient.SqlException){
				Session["Msg"]="資料儲存時，發生錯誤，\n\n請與系統管理人員聯絡!";
			}
			finally{
				myConnection.Close();
                Session["Title"]="廠商基本資料維護";
				Session["PageAction"]="../ToxicUC2/UC2-1.aspx";
					this.Response.Redirect("../IncFile/ShowMsg.aspx");
			}
		}
	}
}
