/*
 * Shows one saved Junk_State record of the logged-in company for editing, then saves the edited
 * record back. On first load, databind fills the header labels, text boxes and C_Behavior
 * checkboxes from the master row, and AddCtrl(3) builds one table row of dynamic controls for each
 * stored detail row. On each postback, AddCtrl(1) rebuilds the same rows with the same IDs so the
 * posted values reappear in them. Saving runs B_Save_Click, up_pic, saveDetail and savedata in
 * that order: the photo is written to disk, the detail rows become parameterized inserts, and
 * savedata wraps them with history copies and a master update into one SQL batch. The shared conn
 * field, the L_tempID label holding the record ID and the L_num label holding the row count tie
 * these steps together across requests.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

namespace ToxicWeb.ToxicUC3.ToxicUC33
{
	/// <summary>
	/// Junk_Mod 的摘要描述。
	/// </summary>
	public class Junk_Mod : System.Web.UI.Page
	{
		/// <summary>
		/// Virtual folder under the upPath setting where up_pic stores photos. It goes through
		/// Server.MapPath, so the setting must form a valid virtual path. The link databind shows
		/// is built from the separate upSPath setting instead.
		/// </summary>
		protected string strFileFolder = System.Configuration.ConfigurationSettings.AppSettings["upPath"] + "/Junk/";
		protected System.Web.UI.WebControls.Label L_CNO;
		protected System.Web.UI.WebControls.CheckBoxList C_Behavior;
		protected System.Web.UI.WebControls.TextBox T_Note;
		/// <summary>
		/// Row count the user types in. AddCtrl reads it on each build and writes the final count
		/// back into it.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox T_num;
		protected System.Web.UI.WebControls.Label L_tempID;
		/// <summary>
		/// Row count of the detail table as last built by AddCtrl. saveDetail loops from 1 to this
		/// value, so it has to match the rows that were rendered.
		/// </summary>
		protected System.Web.UI.WebControls.Label L_num;
		protected System.Web.UI.WebControls.Panel panSupplier1;
		protected System.Web.UI.WebControls.Button B_GoHome;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.HtmlControls.HtmlInputFile filMyFile;
		protected System.Web.UI.HtmlControls.HtmlGenericControl Mess;
		protected System.Web.UI.WebControls.TextBox T_Boss;
		protected System.Web.UI.WebControls.Label labJunkDate;
		protected System.Web.UI.WebControls.Label labCName;
		protected System.Web.UI.WebControls.Label labAppDate;
		protected System.Web.UI.WebControls.Label labPlaceName;
		protected System.Web.UI.WebControls.Label lab_P_EPB;
		protected System.Web.UI.WebControls.Button B_Save;
		protected System.Web.UI.HtmlControls.HtmlGenericControl JS;
		protected System.Web.UI.WebControls.Label L_JunkName;
		protected System.Web.UI.WebControls.Label T_JunkAmount;
		protected System.Web.UI.WebControls.HyperLink HL_Photo;
		protected System.Web.UI.WebControls.Label L_LogName;
		protected System.Web.UI.WebControls.Label Sub_State;
		protected System.Web.UI.WebControls.Button B_Num;
		protected System.Web.UI.WebControls.TextBox L_CompName;
		

		protected System.Web.UI.WebControls.TextBox L_CAddr;
		protected System.Web.UI.WebControls.TextBox L_CBoss;
		protected System.Web.UI.WebControls.TextBox L_CBossId;
		protected System.Web.UI.WebControls.TextBox L_PAddr;

		/// <summary>
		/// One connection per page instance, shared by databind, AddCtrl and savedata. databind and
		/// savedata open and close it explicitly, while the SqlDataAdapter calls in AddCtrl open
		/// and close it themselves when it is closed.
		/// </summary>
		SqlConnection conn=  new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Toxic"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This is set before the login check, so it is stored even when the visitor is sent to
			// the login page.
			Session["PageAction"]="ToxicUC3/ToxicUC33/Q_Junk_State.aspx";
			// Both session values are required. CNO is also the company key in every query below
			// that reads or writes this record.
			if(Session["CNO"]==null||Session["CName"]==null)
			{
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>");
				// Response.Redirect ends the request here, so the rest of Page_Load does not run
				// for a visitor without a session.
				Response.Redirect("../../Login.aspx");
			}

			// Encoded because the query-string value is written into the page.
			Sub_State.Text = Server.HtmlEncode(Request["Sub_State"]);
			// The rows are built on every request. On a postback, the else branch calls
			// AddCtrl(1), which recreates the dynamic rows with the same IDs during Load. ASP.NET
			// then loads the posted values into them before B_Save_Click runs.
			if(!IsPostBack) 
			{ 
				//毒化物貯存情形新增修改(查詢明細)
				
				//取出查詢時傳送過來的T_ID
				L_tempID.Text = Request["T_ID"].ToString();
				//帶資料進去
				databind();
				// Mode 3 prefills each row from the stored detail rows. It must run after
				// databind, because AddCtrl looks up details by whatever ID databind leaves in
				// L_tempID.
				AddCtrl(3);

				// When Sub_State is 2, the displayed login name comes from the UserName query
				// value. Any other value, including none, shows the session CNO.
				if(Request["Sub_State"]!="2")
				{
					Session["PageAction"]="ToxicUC3/ToxicUC33/Q_Junk_State.aspx";
					L_LogName.Text = Session["CNO"].ToString();
				}
				else
				{
					L_LogName.Text = Server.HtmlEncode(Request["UserName"].ToString());
				}
			} 
			else 
			{ 
				//第二次進來要保存填過的東西不用再INSERT DATABASE
				AddCtrl(1);
			} 
		}

		/// <summary>
		/// Loads the master row only when both the ID and the session company match. It fills the
		/// header fields and checks the C_Behavior boxes from the stored Place_Action text. When no
		/// row matches, L_tempID is cleared, so the later details, photo and save steps do not use
		/// the requested ID.
		/// </summary>
		private void databind()
		{
			string tmp_Action="";
			string tmp_Date_y="";
			string tmp_Date_m="";
			string tmp_Date_d="";
			string sqlstr;
			// The left join keeps the row even when Junk_Toxic has no c_toxic entry. Toxic is the
			// code followed directly by the name, and a.* supplies every other column read below.
			sqlstr = " select a.*, " +
				" a.Junk_Toxic + d.cname 'Toxic' " +
				" from Junk_State a left join c_toxic d" +
				" on  a.Junk_Toxic=d.Toxic_no where a.id=@ID and a.C_No=@CNO";
			SqlCommand cmd = new SqlCommand(sqlstr,conn);
			cmd.Parameters.Add(new SqlParameter("@ID", L_tempID.Text));
			cmd.Parameters.Add(new SqlParameter("@CNO", Session["CNO"].ToString()));
			// Opened only when not already open, because conn is shared with the other methods.
			if (conn.State.ToString()!="Open")
			conn.Open();
			SqlDataReader dr = cmd.ExecuteReader();
			//有資料要bind
			if(dr.Read())
			{
				//取出容器單位資料
				this.ListData(dr["C_no"].ToString(),dr["Place_No"].ToString(),dr);
				//取出廠區資料
				this.GetPlaceData(dr["Place_No"].ToString(),dr);

				// Junk_Time is read as a fixed-width string: 3 characters of year, then 2 of month
				// and 2 of day. For example, 1120315 becomes 112/03/15. A value shorter than 7
				// characters makes Substring throw.
				tmp_Date_y = dr["Junk_Time"].ToString().Substring(0,3);
				tmp_Date_m = dr["Junk_Time"].ToString().Substring(3,2);
				tmp_Date_d = dr["Junk_Time"].ToString().Substring(5,2);
				labJunkDate.Text = tmp_Date_y + "/" + tmp_Date_m +"/"+ tmp_Date_d;
				tmp_Action = dr["Place_Action"].ToString();
				T_Note.Text = dr["Note"].ToString();
				L_JunkName.Text = Server.HtmlEncode(dr["Junk_Name"].ToString());
				// Amount and unit are joined with no separator, so 12.5 and 公斤 display as 12.5公斤.
				T_JunkAmount.Text = dr["Junk_Amount"].ToString() + dr["Junk_Unit"].ToString();
				labAppDate.Text = Public.getDateOld(DateTime.Parse(dr["Creat_Date"].ToString()));
				// The photo link appears only when a file name was saved. It points under the
				// upSPath setting, not the upPath folder that up_pic writes to.
				if(dr["Photo_Name"].ToString().Length != 0)
				{
					HL_Photo.Visible = true;
					HL_Photo.NavigateUrl = (System.Configuration.ConfigurationSettings.AppSettings["upSPath"] + @"/Junk/" + dr["Photo_Name"].ToString());
				}
				else
				{
					HL_Photo.Visible = false;
				}
			}
			else
				L_tempID.Text = "";	//不是本公司的聲明書：明細、照片與存檔都不用它的流水號
			// Both reader and connection are closed before the checkbox loop, which needs no
			// database access.
			dr.Close();
			conn.Close();
			int n;
			for (n=0;n<C_Behavior.Items.Count;n++)
			{
				// Item values must be integers for int.Parse. An item is checked when its value
				// appears in Place_Action, which savedata stores as values joined by semicolons;
				// for example, 1;3 checks items 1 and 3.
				int checkItem=int.Parse(C_Behavior.Items[n].Value);
				if (tmp_Action.IndexOf(checkItem.ToString())!=-1) 
					C_Behavior.Items[n].Selected =true;
			}
		}


		/// <summary>
		/// Fills L_CNO from the first row of the company lookup. The company name, address, boss
		/// and signer fields come from drState, the master reader the caller has already positioned
		/// on its row. None of these fields are set when the lookup returns no row. The caller, not
		/// this method, closes drState.
		/// </summary>
		private void ListData(string ACNO,string APNO,System.Data.SqlClient.SqlDataReader drState)
		{
			//容器單位資料
			System.Data.SqlClient.SqlDataReader dr = ToxicWeb.Public.DropDownListData(Session["CNO"].ToString(),"","2");
			if(dr.Read())
			{
				// savedata later writes this value as Edit_Name.
				L_CNO.Text = dr["place_no"].ToString();
				L_CompName.Text = drState["Comp_Name"].ToString();
				labCName.Text = Server.HtmlEncode(drState["Comp_Name"].ToString());
				L_CAddr.Text = drState["Comp_Addr"].ToString();
				L_CBoss.Text = drState["Boss"].ToString();
				T_Boss.Text = drState["SignName"].ToString();
				L_CBossId.Text = drState["BossID"].ToString();
			}
			dr.Close();
		}

		/// <summary>
		/// Sets the place label to place_no followed by comp_name and the county label from the
		/// place lookup, and takes the place address from the master row. Nothing is set when the
		/// lookup has no row.
		/// </summary>
		private void GetPlaceData(string PNO,System.Data.SqlClient.SqlDataReader drState)
		{
			//取出廠區資料
			System.Data.SqlClient.SqlDataReader dr = Public.DLPlaceDetailData(PNO);
			if(dr.Read())
			{
				labPlaceName.Text=dr["place_no"].ToString() + dr["comp_name"].ToString();
				lab_P_EPB.Text=dr["county_na"].ToString();

				L_PAddr.Text = drState["CompPlace_Addr"].ToString();
			}
			dr.Close();
		}

		#region Web 表單設計工具產生的程式碼
		/// <summary>
		/// InitializeComponent wires Load and the save button's Click before base.OnInit runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// 網頁設計工具需要這項呼叫。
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
			this.B_Save.Click += new System.EventHandler(this.B_Save_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 上傳照片
		/// </summary>
		private void up_pic()
		{
			// The photo takes the record ID as its base name, so a later upload for the same
			// record with the same extension replaces the earlier file.
			string tempID = this.L_tempID.Text;
			string strFileName = "";
			HttpPostedFile posted = filMyFile.PostedFile;
			try
			{
				// With no file, strFileName stays empty but saveDetail is still called, and
				// savedata then leaves Photo_Name unchanged.
				if (filMyFile.PostedFile!=null)
				{
					int nFileLen = posted.ContentLength;
					if (nFileLen>0) 
					{	//檔名.副檔名
						// The whole upload is held in memory before it is written out.
						byte[] FileBuffer = new byte[nFileLen]; 
						posted.InputStream.Read(FileBuffer,0,nFileLen);
						strFileName = System.IO.Path.GetFileName(posted.FileName); //取得檔名
						// A rejected file stops here with an alert, before saveDetail, so nothing
						// is saved on this request.
						if (!Public.IsPhoto(strFileName))
						{
							this.Mess.InnerHtml = "<script>alert('照片上傳失敗：只接受 jpg、jpeg、gif、png、bmp 圖檔。')</script>";
							return;
						}
						// Everything from the first dot onward is kept as the extension. For
						// example, photo.site.jpg for ID 57 is saved as 57.site.jpg.
						int seek = strFileName.IndexOf("."); //seek:".xxx"
						strFileName = strFileName.Substring(seek,strFileName.Length-seek); //取得副檔名
						strFileName = tempID + strFileName;

						string strPath=Server.MapPath(strFileFolder + strFileName);

						WriteToFile(strPath, ref FileBuffer);
					}
				}
			}
			catch(SqlException ex)
			{
				Response.Write("<script>alert('照片上傳失敗。代碼：" + ex.Number.ToString() + "  " + ex.Message + "');</script>");
			}

			// Runs after the file has been written, so the photo is already on disk even if
			// saveDetail then stops at its required-field check.
			this.saveDetail(tempID, strFileName);
		}
		
		/// <summary>
		/// FileMode.Create replaces any existing file at the path. The array is passed by ref, but
		/// its contents are only read.
		/// </summary>
		private void WriteToFile(string strPath, ref byte[] Buffer)
		{
			System.IO.FileStream newFile=new System.IO.FileStream(strPath,System.IO.FileMode.Create);
			newFile.Write(Buffer,0,Buffer.Length);
			newFile.Close();
		}
		
		#region 加入Control
		//加入DropDownList和TextBox的
		private void AddCtrl(int getPaht)
		{
			//LOAD PAGE時
			//1=POSTBACK =0 
			//建表格
			this.panSupplier1.Visible=true;

			// getPaht chooses how the rebuilt rows are filled. With 1, ASP.NET fills them from the
			// posted form. With 2, this method refills them from Request, except rows whose delete
			// box was checked. With 3, they are filled from the stored detail rows.
			int nNum=1;
			int lastData = 0;
			// The count comes from T_num, or from L_num when T_num is not a number; in that case
			// L_num must hold a number. The cap of 100 is applied before stored rows are counted.
			if (!int.TryParse(T_num.Text, out nNum)) nNum = int.Parse(L_num.Text);	//項數非數字：維持目前的列數
			if (nNum >100)
				nNum = 100;

		 

			// Stored detail rows are ordered by AutoID, so page row i corresponds to data row i-1.
			string sqlstr = "select a.*, b.Toxic_no+'---'+b.cname 'cname' "+
						    " from Junk_State_Detail a left join c_toxic b "+
							" on a.Toxic_no=b.Toxic_no"+
							" where a.id=@ID order by a.autoid";

			SqlDataAdapter da;
			DataSet ds=new DataSet();
			da= new SqlDataAdapter(sqlstr,this.conn);
			da.SelectCommand.Parameters.Add(new SqlParameter("@ID", L_tempID.Text));
			da.Fill(ds,"Toxic_Detail");
			da.Dispose();
			lastData = ds.Tables["Toxic_Detail"].Rows.Count;

			// The table never shows fewer rows than are stored. With T_num 2 and 5 stored rows, 5
			// rows are built. With T_num 8 and 5 stored rows, 8 rows are built and the last 3 are
			// empty. If more than 100 rows are stored, all of them still get a row.
			if (nNum<= ds.Tables["Toxic_Detail"].Rows.Count)
			{
				lastData = ds.Tables["Toxic_Detail"].Rows.Count;
				if (lastData > nNum) 
					nNum = lastData;
			}
		 
			// Both are updated so that the next postback and saveDetail see the count actually
			// rendered.
			T_num.Text = nNum.ToString();
			L_num.Text = nNum.ToString();

			// The toxic list is read once and bound to all three drop-downs of every row. Its text
			// is the code, three dashes and cname_u.
			sqlstr = "select Toxic_no , Toxic_no+'---'+cname_u  'cname'  from c_toxic order by Toxic_no";

			SqlDataAdapter dacname=new SqlDataAdapter(sqlstr,this.conn);
			DataSet ccname=new DataSet();
			dacname.Fill(ccname);

			string strTD="<td align=middle>";
			string strEndTD="</td>";

			// Each control ID is a fixed prefix followed by the row number; for example, row 3's
			// second quantity box is Toxic_Quantity23. saveDetail and savedata read posted values
			// under these same names, so Request["Toxic_No11"] is row 1's first toxic list.
			for(int i=1;i<=nNum;i++)
			{
				//控制項開始
				DropDownList DL_Toxic_No1 = new DropDownList();
				DL_Toxic_No1.ID = "Toxic_No1"+ i;
				DL_Toxic_No1.DataSource = ccname;
				DL_Toxic_No1.DataTextField = "cname";
				DL_Toxic_No1.DataValueField = "Toxic_no";
				DL_Toxic_No1.DataBind();
				// The blank first entry lets a row leave this toxic unset. It posts an empty
				// string, which saveDetail stores as is.
				DL_Toxic_No1.Items.Insert(0,"");
				DL_Toxic_No1.Attributes.Add("title", "毒化物列管編號1");

				DropDownList DL_Toxic_No2 = new DropDownList();
				DL_Toxic_No2.ID = "Toxic_No2"+ i;
				DL_Toxic_No2.DataSource = ccname;
				DL_Toxic_No2.DataTextField = "cname";
				DL_Toxic_No2.DataValueField = "Toxic_no";
				DL_Toxic_No2.DataBind();
				DL_Toxic_No2.Items.Insert(0,"");
				DL_Toxic_No2.Attributes.Add("title", "毒化物列管編號2");
				
				DropDownList DL_Toxic_No3 = new DropDownList();
				DL_Toxic_No3.ID = "Toxic_No3"+ i;
				DL_Toxic_No3.DataSource = ccname;
				DL_Toxic_No3.DataTextField = "cname";
				DL_Toxic_No3.DataValueField = "Toxic_no";
				DL_Toxic_No3.DataBind();
				DL_Toxic_No3.Items.Insert(0,"");
				DL_Toxic_No3.Attributes.Add("title", "毒化物列管編號3");
			

				TextBox T_Toxic_Quantity1 = new TextBox();
				T_Toxic_Quantity1.ID = "Toxic_Quantity1"+ i;
				T_Toxic_Quantity1.Width = Unit.Parse("50pt");
				T_Toxic_Quantity1.Attributes.Add("onKeyPress","Checknum();");
				T_Toxic_Quantity1.Attributes.Add("onChange","checkFloat(4);");
				T_Toxic_Quantity1.Attributes.Add("title", "毒化物含量1");

					
				TextBox T_Toxic_Quantity2 = new TextBox();
				T_Toxic_Quantity2.ID = "Toxic_Quantity2"+ i;
				T_Toxic_Quantity2.Width = Unit.Parse("50pt");
				T_Toxic_Quantity2.Attributes.Add("onKeyPress","Checknum();");
				T_Toxic_Quantity2.Attributes.Add("onChange","checkFloat(4);");
				T_Toxic_Quantity2.Attributes.Add("title", "毒化物含量2");

				TextBox T_Toxic_Quantity3 = new TextBox();
				T_Toxic_Quantity3.ID = "Toxic_Quantity3"+ i;
				T_Toxic_Quantity3.Width = Unit.Parse("50pt");
				T_Toxic_Quantity3.Attributes.Add("onKeyPress","Checknum();");
				T_Toxic_Quantity3.Attributes.Add("onChange","checkFloat(4);");
				T_Toxic_Quantity3.Attributes.Add("title", "毒化物含量3");
			
				DropDownList DL_Toxic_Unit1 = new DropDownList();
				DL_Toxic_Unit1.ID = "Toxic_Unit1"+ i;
				// Unit lists have fixed items whose text is also their value, so a stored or
				// posted unit is matched directly against Value.
				DL_Toxic_Unit1.Items.Insert(0,"%W/W");
				DL_Toxic_Unit1.Items.Insert(1,"V/V");
				DL_Toxic_Unit1.Attributes.Add("title", "毒化物含量單位1");

				DropDownList DL_Toxic_Unit2 = new DropDownList();
				DL_Toxic_Unit2.ID = "Toxic_Unit2"+ i;
				DL_Toxic_Unit2.Items.Insert(0,"%W/W");
				DL_Toxic_Unit2.Items.Insert(1,"V/V");
				DL_Toxic_Unit2.Attributes.Add("title", "毒化物含量單位2");

				DropDownList DL_Toxic_Unit3 = new DropDownList();
				DL_Toxic_Unit3.ID = "Toxic_Unit3"+ i;
				DL_Toxic_Unit3.Items.Insert(0,"%W/W");
				DL_Toxic_Unit3.Items.Insert(1,"V/V");
				DL_Toxic_Unit3.Attributes.Add("title", "毒化物含量單位3");
				

				

				TextBox T_Junk_Name = new TextBox();
				T_Junk_Name.ID = "Junk_Name"+ i;
				T_Junk_Name.TextMode = TextBoxMode.MultiLine;//多行輸入
				T_Junk_Name.Height = Unit.Parse("45pt");
				T_Junk_Name.Width = Unit.Parse("70pt");
				T_Junk_Name.Attributes.Add("title", "物品名稱");

				TextBox T_Junk_Amount = new TextBox();
				T_Junk_Amount.ID = "Junk_Amount"+ i;
				T_Junk_Amount.Width = Unit.Parse("50pt");
				T_Junk_Amount.Attributes.Add("onKeyPress","Checknum();");
				T_Junk_Amount.Attributes.Add("onChange","checkFloat(4);");
				T_Junk_Amount.Attributes.Add("title", "物品數量");

				DropDownList DL_Junk_Unit = new DropDownList();
				DL_Junk_Unit.ID = "Junk_Unit"+ i;
				// The text shows the unit between dashes, while Value holds the bare unit.
				// saveDetail's kilogram conversion switches on that bare value.
				DL_Junk_Unit.Items.Insert(0,"--公斤--");
				DL_Junk_Unit.Items[0].Value="公斤";
				DL_Junk_Unit.Items.Insert(1,"--公噸--");
				DL_Junk_Unit.Items[1].Value="公噸";
				DL_Junk_Unit.Items.Insert(2,"--公克--");
				DL_Junk_Unit.Items[2].Value="公克";
				DL_Junk_Unit.Attributes.Add("title", "物品數量單位");

				TextBox T_Junk_Place = new TextBox();
				T_Junk_Place.ID = "Junk_Place"+ i;
				T_Junk_Place.TextMode = TextBoxMode.MultiLine;//多行輸入
				T_Junk_Place.Height = Unit.Parse("45pt");
				T_Junk_Place.Width = Unit.Parse("90pt");
				T_Junk_Place.Attributes.Add("title", "貯存位置");

				TextBox T_Note = new TextBox();
				T_Note.ID = "Note"+ i;
				T_Note.TextMode = TextBoxMode.MultiLine;//多行輸入
				T_Note.Height = Unit.Parse("45pt");
				T_Note.Width = Unit.Parse("90pt");
				T_Note.Attributes.Add("title", "備註");
			
			
				dacname.Dispose();

				// In mode 2, values are copied back from the posted form for rows not marked for
				// deletion. A row whose delete box was checked is rebuilt empty.
				if ((getPaht ==2) &&  (Request["chkDel"+i]==null))
				{
					
					if (Request["Toxic_Quantity1"+i]!=null)
						T_Toxic_Quantity1.Text = Request["Toxic_Quantity1"+i].ToString();
					if (Request["Toxic_Quantity2"+i]!=null)
						T_Toxic_Quantity2.Text = Request["Toxic_Quantity2"+i].ToString();

					if (Request["Toxic_Quantity3"+i]!=null)
						T_Toxic_Quantity3.Text = Request["Toxic_Quantity3"+i].ToString();
						
					if (Request["Toxic_Unit1"+i]!=null)
					{
						int iSelect;
						// The list is searched for the posted value and the matching item is
						// selected. A value not in the list leaves the first item as the default.
						for (iSelect=0;iSelect<DL_Toxic_Unit1.Items.Count;iSelect++)
						if (Request["Toxic_Unit1"+i].ToString()==DL_Toxic_Unit1.Items[iSelect].Value) 
							DL_Toxic_Unit1.Items[iSelect].Selected =true;
					}
					if (Request["Toxic_Unit2"+i]!=null)
					{
						int iSelect;
						for (iSelect=0;iSelect<DL_Toxic_Unit2.Items.Count;iSelect++)
							if (Request["Toxic_Unit2"+i].ToString()==DL_Toxic_Unit2.Items[iSelect].Value) 
								DL_Toxic_Unit2.Items[iSelect].Selected =true;
					}
					if (Request["Toxic_Unit3"+i]!=null)
					{
						int iSelect;
						for (iSelect=0;iSelect<DL_Toxic_Unit3.Items.Count;iSelect++)
							if (Request["Toxic_Unit3"+i].ToString()==DL_Toxic_Unit3.Items[iSelect].Value) 
								DL_Toxic_Unit3.Items[iSelect].Selected =true;
					}
				
				
					if (Request["Junk_Amount"+i]!=null)
						T_Junk_Amount.Text = Request["Junk_Amount"+i].ToString();
					if (Request["Junk_Unit"+i]!=null)
					{
						int iSelect;
						for (iSelect=0;iSelect<DL_Junk_Unit.Items.Count;iSelect++)
							if (Request["Junk_Unit"+i].ToString()==DL_Junk_Unit.Items[iSelect].Value) 
								DL_Junk_Unit.Items[iSelect].Selected =true;
					}
					if (Request["Junk_Place"+i]!=null)
						T_Junk_Place.Text = Request["Junk_Place"+i].ToString();
					if (Request["Note"+i]!=null)
						T_Note.Text = Request["Note"+i].ToString();
				
				}

				// In mode 3, rows 1 to lastData take the values of the matching stored row, and
				// rows past the stored count stay empty. The first toxic, quantity and unit are
				// stored in columns with no numeral: Toxic_No, Toxic_Quantity and Toxic_Unit.
				if ((getPaht ==3) &&  (lastData >=(i)))
				{
					for (int s=0;s<DL_Toxic_No1.Items.Count;s++)
						if (DL_Toxic_No1.Items[s].Value==ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_No"].ToString()) 
							DL_Toxic_No1.Items[s].Selected =true;
					
					for (int s=0;s<DL_Toxic_No2.Items.Count;s++)
						if (DL_Toxic_No2.Items[s].Value==ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_No2"].ToString()) 
							DL_Toxic_No2.Items[s].Selected =true;

					for (int s=0;s<DL_Toxic_No3.Items.Count;s++)
						if (DL_Toxic_No3.Items[s].Value==ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_No3"].ToString()) 
							DL_Toxic_No3.Items[s].Selected =true;
					

					T_Toxic_Quantity1.Text = ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_Quantity"].ToString();
					T_Toxic_Quantity2.Text = ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_Quantity2"].ToString();
					T_Toxic_Quantity3.Text = ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_Quantity3"].ToString();

					for (int s=0;s<DL_Toxic_Unit1.Items.Count;s++)
						if (DL_Toxic_Unit1.Items[s].Value==ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_Unit"].ToString()) 
							DL_Toxic_Unit1.Items[s].Selected =true;
					
					for (int s=0;s<DL_Toxic_Unit2.Items.Count;s++)
						if (DL_Toxic_Unit2.Items[s].Value==ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_Unit2"].ToString()) 
							DL_Toxic_Unit2.Items[s].Selected =true;

					for (int s=0;s<DL_Toxic_Unit3.Items.Count;s++)
						if (DL_Toxic_Unit3.Items[s].Value==ds.Tables["Toxic_Detail"].Rows[i-1]["Toxic_Unit3"].ToString()) 
							DL_Toxic_Unit3.Items[s].Selected =true;

					T_Junk_Amount.Text = ds.Tables["Toxic_Detail"].Rows[i-1]["Junk_Amount"].ToString();
					for (int s=0;s<DL_Junk_Unit.Items.Count;s++)
						if (DL_Junk_Unit.Items[s].Value==ds.Tables["Toxic_Detail"].Rows[i-1]["Junk_Unit"].ToString()) 
							DL_Junk_Unit.Items[s].Selected =true;
					
					T_Junk_Name.Text = ds.Tables["Toxic_Detail"].Rows[i-1]["Junk_Name"].ToString();
					T_Junk_Place.Text = ds.Tables["Toxic_Detail"].Rows[i-1]["Junk_Place"].ToString();
					T_Note.Text = ds.Tables["Toxic_Detail"].Rows[i-1]["Note"].ToString();
				
				}


				//開始建表格
				this.panSupplier1.Controls.Add(new LiteralControl("<tr  onmouseout=highlight(this,'#ffffff') onmouseover=highlight(this,'#FFE6F4')>\n"));
				this.panSupplier1.Controls.Add(new LiteralControl(strTD));
				this.panSupplier1.Controls.Add(new LiteralControl("<font size=2>" + i.ToString()));
				this.panSupplier1.Controls.Add(new LiteralControl(strEndTD));
				// The delete box is plain HTML, not a server control, so it is read only through
				// Request["chkDel"+i]. Only its presence is tested, never its value Y.
				this.panSupplier1.Controls.Add(new LiteralControl(strTD+"<input type=checkbox value=Y id=chkDel"+i+" name=chkDel" + i +" >" + strEndTD));

				this.panSupplier1.Controls.Add(new LiteralControl(strTD));
				this.panSupplier1.Controls.Add(T_Junk_Name);
				this.panSupplier1.Controls.Add(new LiteralControl(strEndTD));


				this.panSupplier1.Controls.Add(new LiteralControl(strTD));
				this.panSupplier1.Controls.Add(DL_Toxic_No1);
				this.panSupplier1.Controls.Add(new LiteralControl("<BR>"));
				this.panSupplier1.Controls.Add(DL_Toxic_No2);
				this.panSupplier1.Controls.Add(new LiteralControl("<BR>"));
				this.panSupplier1.Controls.Add(DL_Toxic_No3);
				this.panSupplier1.Controls.Add(new LiteralControl(strEndTD + "\n" + strTD));
				this.panSupplier1.Controls.Add(T_Toxic_Quantity1);
				this.panSupplier1.Controls.Add(DL_Toxic_Unit1);
				this.panSupplier1.Controls.Add(new LiteralControl("<BR>"));
				this.panSupplier1.Controls.Add(T_Toxic_Quantity2);
				this.panSupplier1.Controls.Add(DL_Toxic_Unit2);
				this.panSupplier1.Controls.Add(new LiteralControl("<BR>"));
				this.panSupplier1.Controls.Add(T_Toxic_Quantity3);
				this.panSupplier1.Controls.Add(DL_Toxic_Unit3);

				this.panSupplier1.Controls.Add(new LiteralControl(strEndTD + "\n" + strTD));
				this.panSupplier1.Controls.Add(T_Junk_Amount);
				this.panSupplier1.Controls.Add(DL_Junk_Unit);
				this.panSupplier1.Controls.Add(new LiteralControl(strEndTD + "\n" + strTD));
				this.panSupplier1.Controls.Add(T_Junk_Place);
				this.panSupplier1.Controls.Add(new LiteralControl(strEndTD+ "\n" + strTD));
				this.panSupplier1.Controls.Add(T_Note);
				this.panSupplier1.Controls.Add(new LiteralControl(strEndTD+ "\n" + strTD));
				this.panSupplier1.Controls.Add(new LiteralControl("</tr>\n"));
				
			}
		}
		#endregion

		#region 存檔
		private string AddParam(ArrayList sqlParams, string name, object value)
		{
			sqlParams.Add(new SqlParameter(name, value == null ? "" : value));
			return name;
		}

		/// <summary>
		/// Builds the detail half of the save batch: one delete of every stored detail row for the
		/// ID, then one insert for each row whose delete box is unchecked. Kept rows are renumbered
		/// in order, so with rows 1 to 3 and row 2 marked, row 1 gets AutoID 1 and row 3 gets
		/// AutoID 2. If any row fails the required-field checks, an alert is shown and savedata is
		/// not called, so nothing reaches the database.
		/// </summary>
		private void saveDetail(string tempID, string strFileName)
		{
			// Keeps its value from one row to the next. It is replaced only when a row posts an
			// amount.
			string Junk_Amount="0";	//物品數量
			//insert detail
			string Sql;
			int sepSql=0;
			string strMess="";
			ArrayList sqlParams = new ArrayList();
			Sql = " ";
			// @ID is the first parameter in the list; savedata adds its own parameters to the same
			// list later.
			AddParam(sqlParams, "@ID", tempID);

			//先刪掉原本的，再insert
			Sql += " Delete Junk_State_Detail " +
					" WHERE ID=@ID  " ;

			// Running total of row amounts converted to kilograms. savedata writes it to the
			// master row's Junk_Amount.
			double sum_amount=0;  //各項物質貯存量加總
			// Loops over the L_num rows of the last AddCtrl build, reading each field from Request
			// under the name AddCtrl gave it.
			for(int n=1;n<=int.Parse(this.L_num.Text);n++)
			{
				//目前筆數非空白或null才存檔
				if(Request["chkDel"+n]==null)
				{
					sepSql=sepSql+1;
					if(Request["Junk_Amount" + n]!=null)
						Junk_Amount=Public.IsNum(Request["Junk_Amount" +n].ToString(),"0",4);
					
					// The doubled backslash reaches the script as \n, so each message starts on a
					// new line in the alert.
					if(Request["Toxic_Quantity1" + n]!=null)
						if(this.Request["Toxic_Quantity1" + n]=="")
							strMess = strMess + "\\nNo " + n.ToString() + " ：毒性化學物質含量為必填。" + "\\t" ; 
								
					if(Request["Junk_Amount" + n]!=null)
						if(this.Request["Junk_Amount" + n]=="")
							strMess = strMess + "\\nNo " + n.ToString() + " ：物品數量為必填。"  + "\\t"  ; 
					
					
					// sepSql is the row's new AutoID and is written into the SQL as a number.
					// Every value the user typed goes in as a parameter.
					Sql += " Insert Junk_State_Detail(ID,AutoID,Junk_Name,Toxic_No,Toxic_No2,Toxic_No3," +
						" Toxic_Quantity,Toxic_Quantity2,Toxic_Quantity3,Toxic_Unit,Toxic_Unit2,Toxic_Unit3, " +
						" Junk_Amount ,Junk_Unit ,Junk_Place , Note) " +
						" Values(@ID," + sepSql + "," + AddParam(sqlParams, "@Junk_Name_" + n, Request["Junk_Name" +n].ToString()) + " " ; 

					// A field missing from the post is stored as SQL null. A posted blank list
					// choice is stored as an empty string instead.
					if(Request["Toxic_No1" + n]!=null)
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_No1_" + n, Request["Toxic_No1"+n].ToString()) + " " ;
					else
						Sql = Sql + ",null" ;

					if(Request["Toxic_No2" + n]!=null)
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_No2_" + n, Request["Toxic_No2" + n].ToString()) + " " ;
					else
						Sql = Sql + ",null" ;

					if(Request["Toxic_No3" + n]!=null)
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_No3_" + n, Request["Toxic_No3" + n].ToString()) + " " ;
					else
						Sql = Sql + ",null" ;

					if(Request["Toxic_Quantity1" + n]!=null  && Request["Toxic_Quantity1" + n]!="")
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_Quantity1_" + n, Request["Toxic_Quantity1" + n]) ;
					else
						Sql = Sql + ",null" ;

					if(Request["Toxic_Quantity2" + n]!=null && Request["Toxic_Quantity2" + n]!="")
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_Quantity2_" + n, Request["Toxic_Quantity2" + n]) ;
					else
						Sql = Sql + ",null" ;

					if(Request["Toxic_Quantity3" + n]!=null && Request["Toxic_Quantity3" + n]!="")
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_Quantity3_" + n, Request["Toxic_Quantity3" + n]) ;
					else
						Sql = Sql + ",null" ;

					// A unit is stored only when its quantity is filled in; otherwise the unit is
					// saved as null.
					if(Request["Toxic_Quantity1" + n]!=null && Request["Toxic_Quantity1" + n]!=""  )
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_Unit1_" + n, Request["Toxic_Unit1" + n].ToString()) ;
					else
						Sql = Sql + ",null" ;

					if(Request["Toxic_Quantity2" + n]!=null && Request["Toxic_Quantity2" + n]!="" )
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_Unit2_" + n, Request["Toxic_Unit2" + n].ToString()) ;
					else
						Sql = Sql + ",null" ;

					if(Request["Toxic_Quantity3" + n]!=null  && Request["Toxic_Quantity3" + n]!="" )
						Sql = Sql + ","+ AddParam(sqlParams, "@Toxic_Unit3_" + n, Request["Toxic_Unit3" + n].ToString()) ;
					else
						Sql = Sql + ",null" ;

					// Only the kilogram, ton and gram values add to the total. For example, 2 in
					// 公噸 plus 500 in 公克 gives 2000 + 0.5 = 2000.5. Any other unit adds nothing,
					// but the amount is still inserted for the row.
					if(Request["Junk_Amount" + n]!=null  )
					{
						//各項物質貯存量加總.暫時先換成公斤
						switch (Request["Junk_Unit"+n].ToString()) 
						{
                        case "公斤":
							sum_amount +=double.Parse(Junk_Amount);
							break;
						case "公噸":
							sum_amount +=double.Parse(Junk_Amount)*1000;
							break;
						case "公克":
							sum_amount +=double.Parse(Junk_Amount)/1000; 
							break;
						}
				
						Sql = Sql + ","+ AddParam(sqlParams, "@Junk_Amount_" + n, Junk_Amount) ;
				
					}
					else
						Sql = Sql + ",0" ;

					if(Request["Junk_Unit" + n]!=null )
						Sql = Sql + ","+ AddParam(sqlParams, "@Junk_Unit_" + n, Request["Junk_Unit" + n].ToString()) ;
					else
						Sql = Sql + ",null" ;

					if(Request["Junk_Place" + n]!=null )
						Sql = Sql + ","+ AddParam(sqlParams, "@Junk_Place_" + n, Request["Junk_Place" + n].ToString()) ;
					else
						Sql = Sql + ",null" ;

					// A missing note is stored as an empty string, not null.
					if(Request["Note" + n]!=null )
						Sql = Sql + ","+ AddParam(sqlParams, "@Note_" + n, Request["Note" + n].ToString()) ;
					else
						Sql = Sql + ",''" ;

					Sql = Sql + " )" ;
				}
			}
			// Any missing required value cancels the whole save. The messages for all rows are
			// shown together in one alert.
			if (strMess!="")
			{
                this.Mess.InnerHtml = "<script>alert('" + strMess + "')</script>";
			}
			else
			{
				// Closes the transaction that savedata opens. @@ERROR reflects only the statement
				// just before it; it is the SET XACT_ABORT ON in savedata that rolls everything
				// back when an earlier statement fails.
				Sql = Sql + " IF @@ERROR <> 0  ROLLBACK TRAN ELSE  COMMIT TRAN ";
				this.savedata(Sql,sqlParams,tempID,strFileName,sum_amount);
			}
		}
		//儲存Function
		private void savedata(string sql , ArrayList sqlParams , string tempID , string strFileName , double sum_amount)
		{
			//insert
			this.L_tempID.Visible = false;
			// savedata runs one batch in this order: the ownership guard and BEGIN TRAN, history
			// copies of the master and detail rows, the master update, then saveDetail's delete
			// and inserts, and finally the commit. The history copies have to come first so they
			// capture the rows before the update and delete change them.
			this.L_num.Visible = false;
			this.L_tempID.Text = tempID;
			//頁面傳來的資料
			string tmp_Action="";
			// When the ID does not belong to the session company, the batch returns before BEGIN
			// TRAN and nothing is written. No error is raised in that case, so the success alert
			// and redirect below still run.
			string tmpSQLData="SET XACT_ABORT ON IF NOT EXISTS(SELECT id FROM Junk_State WHERE id=@ID AND C_No=" + AddParam(sqlParams, "@CNO", Session["CNO"].ToString()) + ") RETURN BEGIN TRAN ";
			int n;
			for (n=0;n<C_Behavior.Items.Count;n++)
			{
				// Selected checkbox values are joined with semicolons, for example 1;3. The
				// trailing separator is trimmed below, and no selection stores an empty string.
				if (C_Behavior.Items[n].Selected ==true)
					tmp_Action = tmp_Action + C_Behavior.Items[n].Value+ ";";
			}
			if (tmp_Action.Length > 0)
				tmp_Action = tmp_Action.Substring(0,tmp_Action.Length-1);
			// Edit_Name is the value ListData put in L_CNO.
			string strEditName = this.L_CNO.Text;
			
				


			//在Memster建涼入修改前資料
			string tmpMemster;
			// Copies the master row, as it is before this save, into Junk_State_m.
			tmpMemster = " Insert Into Junk_State_m (  " +
				" Toxic001_Flag , SignName , Place_No , Place_Action ,  " +
				" Photo_Name , Per_No , Note , Junk_Unit , Junk_Toxic ,  " +
				" Junk_Time , Junk_Name , Junk_City , Junk_Amount , ID ,  " +
				" EMail , Edit_State , Edit_Name , Edit_Date , Creat_Name ,  " +
				" Creat_Date , Contact_Tel4 , Contact_Tel3 , Contact_Tel2 , Contact_Tel1 ,  " +
				" CompPlace_Addr , Comp_Name , Comp_Addr , C_No , BossID , Boss  ) " +
				" Select  Toxic001_Flag , SignName , Place_No , Place_Action ,  " +
				" Photo_Name , Per_No , Note , Junk_Unit , Junk_Toxic ,  " +
				" Junk_Time , Junk_Name , Junk_City , Junk_Amount , ID ,  " +
				" EMail , Edit_State , Edit_Name , Edit_Date , Creat_Name ,  " +
				" Creat_Date , Contact_Tel4 , Contact_Tel3 , Contact_Tel2 , Contact_Tel1 ,  " +
				" CompPlace_Addr , Comp_Name , Comp_Addr , C_No , BossID , Boss From Junk_State " +
				" where id=@ID ";		

			// Copies the current detail rows into Junk_State_Detail_m, together with the master's
			// previous Edit_Name and Edit_Date, and sets the two deletion columns to NULL.
			tmpMemster += " Insert Into Junk_State_Detail_m (  " +
				" Toxic_Unit3 , Toxic_Unit2 , Toxic_Unit , Toxic_Quantity3 ,  " +
				" Toxic_Quantity2 , Toxic_Quantity , Toxic_No3 , Toxic_No2 , Toxic_No ,  " +
				" Note , Junk_Unit , Junk_Place , Junk_Name , Junk_Amount ,  " +
				" ID , AutoID , Edit_name , Edit_Date , Del_name , Del_Date  ) " +
				" Select  a.Toxic_Unit3 , a.Toxic_Unit2 , a.Toxic_Unit , a.Toxic_Quantity3 ,  " +
				" a.Toxic_Quantity2 , a.Toxic_Quantity , a.Toxic_No3 , a.Toxic_No2 , a.Toxic_No ,  " +
				" a.Note , a.Junk_Unit , a.Junk_Place , a.Junk_Name , a.Junk_Amount ,  " +
				" a.ID , a.AutoID , b.edit_Name , b.edit_date  , NULL , NULL  " +
				" From Junk_State_Detail a left join Junk_State b on a.id=b.id " +
				" where b.id=@ID ";	


			// Photo_Name changes only when up_pic saved a file; otherwise this clause is left out
			// of the update.
			if (strFileName!="")
				strFileName=" Photo_Name=" + AddParam(sqlParams, "@Photo_Name", strFileName) + ", "  ;	
			string tmpMasterSQL;
			// Junk_Toxic and Junk_Name come from row 1's first toxic list and name box (Toxic_No11
			// and Junk_Name1). Junk_Amount is the kilogram total written into the SQL as a number,
			// and Junk_Unit is fixed to kilograms. The company and boss values come from the
			// posted text boxes, so edits made there are saved.
			tmpMasterSQL = "update Junk_State set Place_Action=" + AddParam(sqlParams, "@Place_Action", tmp_Action)   +
				",  Junk_Toxic=" + AddParam(sqlParams, "@Junk_Toxic", this.Request["Toxic_No11"]) +  
				",Junk_Name=" + AddParam(sqlParams, "@Junk_Name", this.Request["Junk_Name1"]) +  
				",  Junk_Amount=" + sum_amount  + ", Junk_Unit='公斤',  " +   
				"" + strFileName + " Note=" + AddParam(sqlParams, "@Note", T_Note.Text) +  
				",  SignName=" + AddParam(sqlParams, "@SignName", T_Boss.Text) +    
				",Edit_Name=" + AddParam(sqlParams, "@Edit_Name", strEditName) +  
				",Edit_Date=getdate(), BossID=" + AddParam(sqlParams, "@BossID", this.L_CBossId.Text.Trim())   +
				" ,  Boss=" + AddParam(sqlParams, "@Boss", this.L_CBoss.Text.Trim())    +
				" ,CompPlace_Addr=" + AddParam(sqlParams, "@CompPlace_Addr", this.L_PAddr.Text.Trim())    +
				" ,Comp_Name=" + AddParam(sqlParams, "@Comp_Name", this.L_CompName.Text.Trim())    +
				" ,Comp_Addr=" + AddParam(sqlParams, "@Comp_Addr", this.L_CAddr.Text.Trim())    +
				"  where id =@ID " ;		

			// Concatenation order is execution order, and every statement in the batch uses
			// parameters from the shared sqlParams list.
			tmpSQLData = tmpSQLData + tmpMemster + tmpMasterSQL + sql;


			SqlCommand myCommandDetail = new SqlCommand(tmpSQLData,this.conn);
			foreach (SqlParameter param in sqlParams)
				myCommandDetail.Parameters.Add(param);


			try 
			{
				conn.Open();
				myCommandDetail.ExecuteNonQuery();

                this.Mess.InnerHtml = "<script>alert('資料處理完成。')</script>";
				AddCtrl(2);

				//顯示列印及回首頁鈕
				B_Save.Visible = false;
				B_GoHome.Visible = true;
				// Response.Redirect(string) ends the response, so the alert, the rebuilt rows and
				// the button changes above are never sent. The browser goes to the print page for
				// this ID, and the finally block still closes the connection.
				Response.Redirect("Print_Junk.aspx?T_ID=" + tempID + "&Sub_State=m");
				Response.End();
			}		
			catch(SqlException exc) 
			{
				// 2627 is SQL Server's unique-key violation. Because there is no else, that case
				// writes both alerts. Each alert then sends the browser back one page.
				if (exc.Number==2627)
					Response.Write("<script>alert('新增失敗：該筆廢棄認定聲明書已存在。');history.go(-1);</script>");
				Response.Write("<script>alert('資料儲存失敗。代碼：" + exc.Number.ToString() + "');history.go(-1);</script>");
										
			} 
			finally 
			{
				conn.Close();
			}

		}
		#endregion

		/// <summary>
		/// Starts the save chain up_pic, saveDetail, savedata. By this point Page_Load has already
		/// rebuilt the rows, and C_Behavior has been restored from the post.
		/// </summary>
		private void B_Save_Click(object sender, System.EventArgs e)
		{
			this.up_pic();
		}

	}
}
