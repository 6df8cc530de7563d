/*
 * Loads one junk-state record of the logged-in company by the T_ID query value and fills the
 * header labels, text boxes and a grid of detail rows that are built in code. On first load
 * Page_Load calls databind, which reads the header row and calls ListData and GetPlaceData for
 * company and place fields, then AddCtrl(3) fills the rows from the database. On postback
 * AddCtrl(1) rebuilds empty rows so the posted row values can be read from the request. Save runs
 * up_pic, which stores an optional photo, then saveDetail, which builds the detail SQL, then
 * savedata. Savedata sends one batch that copies the current header and detail rows into the _m
 * tables, updates the header, replaces the detail rows and redirects to the print page.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC33
{
    using ToxicWeb;
    using System;
    using System.Collections;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Data.SqlClient;

    /// <summary>
    /// Page code-behind; the shared conn field is opened and closed in turn by databind, the
    /// AddCtrl adapter fill and savedata, so none of them expects it to stay open between calls.
    /// </summary>
    public class Junk_001M1 : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label L_tempID;
        protected System.Web.UI.WebControls.Label L_CNO;
        protected System.Web.UI.WebControls.Label labPlaceName;
        protected System.Web.UI.WebControls.CheckBoxList C_Behavior;        
        protected System.Web.UI.WebControls.Label labJunkDate;
        protected System.Web.UI.WebControls.HyperLink HL_Photo;        
        protected System.Web.UI.WebControls.TextBox T_Note;
        protected System.Web.UI.WebControls.TextBox T_Junk_Name;
        protected System.Web.UI.WebControls.TextBox T_Junk_Qty;
        protected System.Web.UI.WebControls.DropDownList D_Unit;
        protected System.Web.UI.WebControls.Label lab_P_EPB;
        protected System.Web.UI.WebControls.TextBox T_Boss;
        protected System.Web.UI.WebControls.TextBox T_num;
        protected System.Web.UI.WebControls.Label L_num;
        protected System.Web.UI.WebControls.Label L_LogName;
        protected System.Web.UI.WebControls.Label labCName;
        protected System.Web.UI.WebControls.Label labAppDate;
        protected System.Web.UI.WebControls.Panel panSupplier1;
        protected System.Web.UI.WebControls.Button BuSave;
        protected System.Web.UI.WebControls.Button B_Print;
        protected System.Web.UI.WebControls.Button B_GoHome;
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.HtmlControls.HtmlInputFile filMyFile;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Mess;
        protected System.Web.UI.HtmlControls.HtmlGenericControl JS;
        protected System.Web.UI.WebControls.Label Sub_State;
        protected System.Web.UI.WebControls.Button B_Num;
        protected System.Web.UI.WebControls.TextBox L_CAddr;
        protected System.Web.UI.WebControls.TextBox L_CBoss;
        protected System.Web.UI.WebControls.TextBox L_CBossId;
        protected System.Web.UI.WebControls.TextBox L_PAddr;
        protected System.Web.UI.WebControls.TextBox L_CompName;
        /// <summary>
        /// Built from the "Toxic" app setting once per page instance and reused by every query in
        /// this class.
        /// </summary>
        SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Toxic"]);
        /// <summary>
        /// Virtual folder for uploaded photos; up_pic maps it to a disk path with Server.MapPath,
        /// while databind builds the photo link from the separate upSPath setting.
        /// </summary>
        protected String strFileFolder = System.Configuration.ConfigurationSettings.AppSettings["upPath"] + "/Junk/";

        /// <summary>
        /// Records the return page in session, requires a login, wires client-side checks, and on
        /// first load binds the record and builds rows from the database; on postback it rebuilds
        /// empty rows with AddCtrl(1).
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            Session["PageAction"] = "ToxicUC3/ToxicUC33/Q_Junk_State.aspx";
            // Both CNO and CName must be in session; Response.Redirect with one argument ends the
            // request, so nothing below runs for a request that is not logged in.
            if ((Session["CNO"] == null) || (Session["CName"] == null))
            {
                RegisterStartupScript("Startup", "<script>alert('您尚未登入!\n')</script>");
                Response.Redirect("../../Login.aspx");
            }
            // The save button posts back only when the page's chkinput script returns true.
            T_Junk_Qty.Attributes.Add("onKeyPress", "Checknum();");
            T_Junk_Qty.Attributes.Add("onChange", "checkFloat(4);");
            BuSave.Attributes.Add("OnClick", "return chkinput()");
            // First load requires T_ID in the query string; it becomes L_tempID, the key used by
            // databind, AddCtrl and the save path.
            if (!IsPostBack)
            {
                L_tempID.Text = Request["T_ID"].ToString();
                databind();
                // Mode 3 tells AddCtrl to fill each row from the stored detail rows.
                AddCtrl(3);
                // A Sub_State of "2" shows the UserName query value, HTML-encoded because a Label
                // writes its text as raw markup; any other value shows the session company number.
                if (Request["Sub_State"] != "2")
                {
                    Session["PageAction"] = "ToxicUC3/ToxicUC33/Q_Junk_State.aspx";
                    L_LogName.Text = Session["CNO"].ToString();
                }
                else
                    L_LogName.Text = Server.HtmlEncode(Request["UserName"].ToString());
            }
            else
                AddCtrl(1);
        }

        /// <summary>
        /// Reads the header row matching both the id and the session company, so an id of another
        /// company finds no row and leaves L_tempID empty, which the save batch then uses to change
        /// nothing.
        /// </summary>
        private void databind()
        {
            string strUnitNo = "", y = "", M = "", d = "";
            string sql = " select a.*,  a.Junk_Toxic + d.cname 'Toxic'  " + 
                         "from Junk_State a left join c_toxic d "+ 
                         "on  a.Junk_Toxic=d.Toxic_no "+
                         "where a.id=@id and a.C_No=@CNO";
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@id", L_tempID.Text);
            cmd.Parameters.AddWithValue("@CNO", Session["CNO"].ToString());

            // Opens only when needed, because the reader below requires an open connection; it is
            // closed again at the end of the method.
            if (conn.State.ToString() != "Open") conn.Open();
            SqlDataReader drState = cmd.ExecuteReader();
            if (drState.Read())
            {
                ListData(drState["C_no"].ToString(), drState["Place_No"].ToString(), drState);
                GetPlaceData(drState["Place_No"].ToString(), drState);
                // Junk_Time is split at fixed positions and needs at least seven characters:
                // "1130507" gives "113", "05" and "07" and shows as 113/05/07.
                y = drState["Junk_Time"].ToString().Substring(0, 3);
                M = drState["Junk_Time"].ToString().Substring(3, 2);
                d = drState["Junk_Time"].ToString().Substring(5, 2);
                labJunkDate.Text =y + "/" + M + "/" + d;
                strUnitNo = drState["Place_Action"].ToString();
                T_Note.Text = drState["Note"].ToString();
                T_Junk_Name.Text = drState["Junk_Name"].ToString();
                T_Junk_Qty.Text = drState["Junk_Amount"].ToString();

                // Selects the unit item whose value equals the stored Junk_Unit; with no match the
                // list keeps its default selection.
                for (int j = 0; j < D_Unit.Items.Count; j++)
                    if (D_Unit.Items[j].Value == drState["Junk_Unit"].ToString() ) D_Unit.Items[j].Selected = true;

                // Creat_Date must parse as a DateTime; Public.getDateOld formats it for display.
                labAppDate.Text = Public.getDateOld(DateTime.Parse(drState["Creat_Date"].ToString()));

                // An empty Photo_Name hides the link; otherwise the link points at the stored file
                // name under the upSPath folder.
                if (drState["Photo_Name"].ToString() != "")
                {
                    HL_Photo.Visible = true;
                    HL_Photo.NavigateUrl = ConfigurationSettings.AppSettings["upSPath"] + "/Junk/" + drState["Photo_Name"].ToString();
                }
                else
                {
                    HL_Photo.Visible = false;
                }

            }
            else
                L_tempID.Text = "";     //不是本公司的聲明書：明細、照片與存檔都不用它的流水號
            drState.Close();
            conn.Close();

            // Place_Action holds the selected behavior values joined by ";" (see savedata), and
            // each item is ticked when its integer value occurs in that text, so a stored "2;5"
            // ticks items 2 and 5.
            for (int i = 0; i < C_Behavior.Items.Count; i++)
            {
                int j = int.Parse(C_Behavior.Items[i].Value);
                if (strUnitNo.IndexOf(j.ToString()) != -1)
                    C_Behavior.Items[i].Selected = true;
            }

        }

        /// <summary>
        /// Fills the company fields from the loaded header row, but only when the lookup for the
        /// session company returns a row; L_CNO takes that row's place_no and later becomes
        /// Edit_Name on save.
        /// </summary>
        private void ListData(string ACNO, string APNO, SqlDataReader drState)
        {
            SqlDataReader drLD = ToxicWeb.Public.DropDownListData(Session["CNO"].ToString(), Session["CNO"].ToString(), "2");
            if (drLD.Read())
            {
                L_CNO.Text = drLD["place_no"].ToString();                
                L_CompName.Text = drState["Comp_Name"].ToString();
                // Only the Label is encoded by hand; the TextBox controls encode their own values
                // when rendered.
                labCName.Text = Server.HtmlEncode(drState["Comp_Name"].ToString());
                L_CAddr.Text = drState["Comp_Addr"].ToString();
                L_CBoss.Text = drState["Boss"].ToString();
                T_Boss.Text = drState["SignName"].ToString();
                L_CBossId.Text = drState["BossID"].ToString();
            }
            drLD.Close();
        }

        /// <summary>
        /// Shows the place number and name plus county from the place lookup, and the place address
        /// from the header row, only when the lookup returns a row.
        /// </summary>
        private void GetPlaceData(string PNO, SqlDataReader drState)
        {
            SqlDataReader drLD = Public.DLPlaceDetailData(PNO);
            if (drLD.Read())
            {
                labPlaceName.Text = drLD["place_no"].ToString() + drLD["comp_name"].ToString();
                lab_P_EPB.Text = drLD["county_na"].ToString();
                L_PAddr.Text = drState["CompPlace_Addr"].ToString();
            }
            drLD.Close();
        }

        #region Web Form 設計工具產生的程式碼
        /// <summary>
        /// InitializeComponent hooks Load and the save Click before base.OnInit, so both handlers
        /// are attached before the page raises its load and postback events.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 此為 ASP.NET Web Form 設計工具的必要項目。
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
            this.BuSave.Click += new System.EventHandler(this.BuSave_Click);			
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Saves an uploaded photo, if any, under the record id, then always calls saveDetail,
        /// except when the extension check rejects the file and returns before the save.
        /// </summary>
        private void up_pic()
        {
            string tempID = L_tempID.Text;
            string strFileName = "";
            HttpPostedFile MyFile = filMyFile.PostedFile;
            try
            {
                if (filMyFile.PostedFile != null)
                {
                    int nFileLen = MyFile.ContentLength;
                    if (nFileLen > 0)
                    {
                        byte[] FileData = new byte[nFileLen];
                        MyFile.InputStream.Read(FileData, 0, nFileLen);
                        // Path.GetFileName drops any client-side folder part that some browsers
                        // send with the file name.
                        strFileName = Path.GetFileName(MyFile.FileName);
                        if (!Public.IsPhoto(strFileName))
                        {
                            Mess.InnerHtml = "<script>alert('照片上傳失敗：只接受 jpg、jpeg、gif、png、bmp 圖檔。')</script>";
                            return;
                        }
                        // The extension is taken from the first dot, so "a.b.jpg" with id 12
                        // becomes "12.b.jpg"; a name with no dot gives just "12".
                        Int32 idot = strFileName.IndexOf(".");
                        if (idot < 0) idot = strFileName.Length;
                        strFileName = strFileName.Substring(idot, strFileName.Length - idot);
                        strFileName = tempID + strFileName;
                        string strPath = Server.MapPath(strFileFolder + strFileName);
                        // strFileName now holds the new name, which saveDetail passes on so
                        // savedata updates Photo_Name; it stays empty when no file was posted.
                        WriteToFile(strPath, ref FileData);
                    }
                }
            }
            catch (SqlException err)
            {
                Response.Write("<script>alert('照片上傳失敗。代碼："
                                + err.Number.ToString() + "  " + err.Message + "');</script>");
            }

            saveDetail(tempID, strFileName);
        }

        //字串轉檔案搞定
        private void WriteToFile(string strPath, ref byte[] Buffer)
        {
            // 建立檔案
            System.IO.FileStream newFile = new System.IO.FileStream(strPath, System.IO.FileMode.Create);
            // FileMode.Create replaces an existing file, so a new upload with the same id and
            // extension overwrites the earlier photo.
            newFile.Write(Buffer, 0, Buffer.Length);
            newFile.Close();
        }

        //新增TextBox
        private void AddCtrl(Int32 getPaht)
        {
            // getPaht selects how the rows are filled: 1 leaves them empty, 2 refills text boxes
            // from the posted form and skips rows ticked for deletion, and 3 loads them from
            // Junk_State_001Detail.
            panSupplier1.Visible = true;
            String fontStart = "<font size=2>";
            String tdStart = "<td align=middle>";
            String tdEnd = "</td>";

            //開始新增TextBox

            Int32 num = 1, P_num = 0;
            // A non-numeric row count falls back to the count kept in L_num from the previous
            // render.
            if (!int.TryParse(T_num.Text, out num)) num = int.Parse(L_num.Text);     //項數非數字：維持目前的列數
            // Caps the row count at 100 controls per column.
            if (num > 100) num = 100;

            string strsql = "select a.* from Junk_State_001Detail a where a.id=@id order by a.autoid";
            DataSet Ds = new DataSet();
            SqlDataAdapter Da;
            Da = new SqlDataAdapter(strsql, conn);
            Da.SelectCommand.Parameters.AddWithValue("@id", L_tempID.Text);
            Da.Fill(Ds, "Toxic_Detail");
            Da.Dispose();

            // The grid never shows fewer rows than are stored: asking for 3 with 5 stored shows 5,
            // while asking for 8 shows 8 with the last three blank.
            P_num = Ds.Tables["Toxic_Detail"].Rows.Count;
            if (num <= Ds.Tables["Toxic_Detail"].Rows.Count)
            {
                P_num = Ds.Tables["Toxic_Detail"].Rows.Count;
                if (P_num > num) num = P_num;
            }

            // L_num carries the rendered row count to saveDetail, which reads back exactly that
            // many indexed rows from the request.
            T_num.Text = num.ToString();
            L_num.Text = num.ToString();

            // Each control ID ends with the row index, and saveDetail reads the posted values by
            // these same names, so the names must match in both places.
            for (Int32 i = 1; i <= num; i++)
            {

                //編號
                TextBox T_NUM = new TextBox();
                T_NUM.ID = "T_NUM" + i;
                T_NUM.TextMode = TextBoxMode.SingleLine;
                T_NUM.Height = Unit.Parse("30pt");
                T_NUM.Width = Unit.Parse("70pt");
                T_NUM.Attributes.Add("title", "編號");

                //物品名稱
                TextBox Junk_Name = new TextBox();
                Junk_Name.ID = "Junk_Name" + i;
                Junk_Name.TextMode = TextBoxMode.SingleLine;
                Junk_Name.Height = Unit.Parse("30pt");
                Junk_Name.Width = Unit.Parse("70pt");
                Junk_Name.Attributes.Add("title", "物品名稱");

                //製造廠家
                TextBox T_MakeFac = new TextBox();
                T_MakeFac.ID = "MakeFac" + i;
                T_MakeFac.TextMode = TextBoxMode.SingleLine;
                T_MakeFac.Height = Unit.Parse("30pt");
                T_MakeFac.Width = Unit.Parse("70pt");
                T_MakeFac.Attributes.Add("title", "製造廠家");

                //製造號碼
                TextBox T_MakeNo = new TextBox();
                T_MakeNo.ID = "MakeNo" + i;
                T_MakeNo.TextMode = TextBoxMode.SingleLine;
                T_MakeNo.Height = Unit.Parse("30pt");
                T_MakeNo.Width = Unit.Parse("70pt");
                T_MakeNo.Attributes.Add("title", "製造號碼");

                //型式（規格）
                TextBox T_Type = new TextBox();
                T_Type.ID = "T_Type" + i;
                T_Type.TextMode = TextBoxMode.SingleLine;
                T_Type.Height = Unit.Parse("30pt");
                T_Type.Width = Unit.Parse("70pt");
                T_Type.Attributes.Add("title", "型式（規格）");

                //製造年月
                DropDownList y = new DropDownList();
                y.ID = "MakeY" + i;
                y.Items.Insert(0, "");
                // Inserting each year at index 1 reverses the loop order: in 2024 the loop yields
                // 109 up to 113 and the list reads blank, 113, 112, 111, 110, 109, newest first; a
                // two-digit year is padded to three characters.
                for (int Y = 4; Y >= 0; Y--)
                {
                    int Year = DateTime.Now.Year - 1911 - Y;
                    string xYear = Year.ToString();
                    if (xYear.Length == 2) xYear = "0" + xYear;
                    y.Items.Insert(1, xYear);
                }
                y.Attributes.Add("title", "製造年");
                DropDownList m = new DropDownList();
                m.ID = "MakeM" + i;
                m.Items.Insert(0, "");
                // Months inserted at index 1 from 12 down to 1 end up ascending: blank, 01 to 12.
                for (int M = 12; M >= 1; M--)
                {
                    string xMont = M.ToString();
                    if (xMont.Length == 1) xMont = "0" + xMont;
                    m.Items.Insert(1, xMont);
                }
                m.Attributes.Add("title", "製造月");

                //停止使用年月日
                DropDownList StopDy = new DropDownList();
                StopDy.ID = "StopDY" + i;
                StopDy.Items.Insert(0, "");
                // Stop year offers only the current and the previous year, for example blank, 113,
                // 112 in 2024.
                for (int Y = 1; Y >= 0; Y--)
                {
                    int Year = DateTime.Now.Year - 1911 - Y;
                    string xYear = Year.ToString();
                    if (xYear.Length == 2) xYear = "0" + xYear;
                    StopDy.Items.Insert(1, xYear);
                }
                StopDy.Attributes.Add("title", "停止使用年");
                DropDownList StopDm = new DropDownList();
                StopDm.ID = "StopDM" + i;
                StopDm.Items.Insert(0, "");
                for (int M = 12; M >= 1; M--)
                {
                    string xMont = M.ToString();
                    if (xMont.Length == 1) xMont = "0" + xMont;
                    StopDm.Items.Insert(1, xMont);
                }
                StopDm.Attributes.Add("title", "停止使用月");
                DropDownList StopDd = new DropDownList();
                StopDd.ID = "StopDD" + i;
                StopDd.Items.Insert(0, "");
                // Days come out as blank, 01 to 31, whatever the chosen month.
                for (int D = 31; D >= 1; D--)
                {
                    string xDay = D.ToString();
                    if (xDay.Length == 1) xDay = "0" + xDay;
                    StopDd.Items.Insert(1, xDay);
                }
                StopDd.Attributes.Add("title", "停止使用日");

                //貯存位置
                TextBox Junk_Place = new TextBox();
                Junk_Place.ID = "Junk_Place" + i;
                Junk_Place.TextMode = TextBoxMode.SingleLine;
                Junk_Place.Height = Unit.Parse("30pt");
                Junk_Place.Width = Unit.Parse("90pt");
                Junk_Place.Attributes.Add("title", "貯存位置");

                //備註
                TextBox Note = new TextBox();
                Note.ID = "Note" + i;
                Note.TextMode = TextBoxMode.SingleLine;
                Note.Height = Unit.Parse("30pt");
                Note.Width = Unit.Parse("90pt");
                Note.Attributes.Add("title", "備註");

                //顯示資料
                if (getPaht == 2 && Request["chkDel" + i]==null)
                {
                    // Only the text boxes are refilled from the posted form here; the drop-down
                    // lists get no selection in this branch.
                    if (Request["T_NUM" + i] != null) T_NUM.Text = Request["T_NUM" + i].ToString();
                    if (Request["Junk_Name" + i] != null) Junk_Name.Text = Request["Junk_Name" + i].ToString();
                    if (Request["MakeFac" + i] != null) T_MakeFac.Text = Request["MakeFac" + i].ToString();
                    if (Request["MakeNo" + i] != null) T_MakeNo.Text = Request["MakeNo" + i].ToString();
                    if (Request["T_Type" + i] != null) T_Type.Text = Request["T_Type" + i].ToString();
                    if (Request["Junk_Place" + i] != null) Junk_Place.Text = Request["Junk_Place" + i].ToString();
                    if (Request["Note" + i] != null) Note.Text = Request["Note" + i].ToString();
                    
                }

                // Rows past the stored count stay blank; stored row i fills grid row i in autoid
                // order.
                if (getPaht == 3 && P_num >= i)
                {
                    // Padding keeps Substring from throwing on short or empty values: MakeYM
                    // "11305" gives year "113" and month "05", while an empty value becomes spaces
                    // that match no item, so the blank item stays selected.
                    string strMakeYM = Ds.Tables["Toxic_Detail"].Rows[i - 1]["MakeYM"].ToString().PadRight(5);
                    string strStopDate = Ds.Tables["Toxic_Detail"].Rows[i - 1]["StopDate"].ToString().PadRight(7);

                    for (int j = 0; j < y.Items.Count; j++)
                        if (y.Items[j].Value == strMakeYM.Substring(0, 3)) y.Items[j].Selected = true;
                    for (int j = 0; j < m.Items.Count; j++)
                        if (m.Items[j].Value == strMakeYM.Substring(3, 2)) m.Items[j].Selected = true;

                    for (int j = 0; j < StopDy.Items.Count; j++)
                        if (StopDy.Items[j].Value == strStopDate.Substring(0, 3)) StopDy.Items[j].Selected = true;
                    for (int j = 0; j < StopDm.Items.Count; j++)
                        if (StopDm.Items[j].Value == strStopDate.Substring(3, 2)) StopDm.Items[j].Selected = true;
                    for (int j = 0; j < StopDd.Items.Count; j++)
                        if (StopDd.Items[j].Value == strStopDate.Substring(5, 2)) StopDd.Items[j].Selected = true;

                    T_NUM.Text = Ds.Tables["Toxic_Detail"].Rows[i - 1]["NUM"].ToString();
                    Junk_Name.Text = Ds.Tables["Toxic_Detail"].Rows[i - 1]["Junk_Name"].ToString();
                    T_MakeFac.Text = Ds.Tables["Toxic_Detail"].Rows[i - 1]["MakeFac"].ToString();
                    T_MakeNo.Text = Ds.Tables["Toxic_Detail"].Rows[i - 1]["MakeNo"].ToString();
                    T_Type.Text = Ds.Tables["Toxic_Detail"].Rows[i - 1]["Type"].ToString();
                    Junk_Place.Text = Ds.Tables["Toxic_Detail"].Rows[i - 1]["Junk_Place"].ToString();
                    Note.Text = Ds.Tables["Toxic_Detail"].Rows[i - 1]["Note"].ToString();                  
                }


                // Each row is written as literal tr/td markup around the controls; the delete box
                // is plain HTML, so a ticked box posts chkDel{i}=Y and an unticked one posts
                // nothing, which is what the null checks test.
                panSupplier1.Controls.Add(new LiteralControl("<tr  onmouseout=highlight(this,'#ffffff') " +
                                                             "onmouseover=highlight(this,'#FFE6F4')>\n"));
                //項次
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(new LiteralControl(fontStart + i.ToString()));
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));
                //刪除                
                panSupplier1.Controls.Add(new LiteralControl(tdStart + "<input type=checkbox value=Y id=chkDel" + i + 
                                                                               " name=chkDel" + i + " >" + tdEnd));
                //編號               
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(T_NUM);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                //物品名稱              
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(Junk_Name);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                //製造廠家                
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(T_MakeFac);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                //製造號碼
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(T_MakeNo);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                //型式（規格）
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(T_Type);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                //製造年月
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(y);
                panSupplier1.Controls.Add(m);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                //停止使用
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(StopDy);
                panSupplier1.Controls.Add(StopDm);
                panSupplier1.Controls.Add(StopDd);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                //貯存位置
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(Junk_Place);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                //備註
                panSupplier1.Controls.Add(new LiteralControl(tdStart));
                panSupplier1.Controls.Add(Note);
                panSupplier1.Controls.Add(new LiteralControl(tdEnd));

                panSupplier1.Controls.Add(new LiteralControl("</tr>\n"));
            }

        }

        /// <summary>
        /// Builds the detail part of the save batch: one delete of all detail rows for the id, then
        /// one insert per row not ticked for deletion.
        /// </summary>
        private void saveDetail(String tempID, String strFileName)
        {
            int chk = 0;
            string TempMes = "";
            string strSQL = "";
            ArrayList sqlParams = new ArrayList();

            // Deleting first and reinserting every kept row lets edits, removals and reordering
            // share one path.
            strSQL = strSQL + " Delete Junk_State_001Detail WHERE ID=@ID  ";

            double P_AMT = 0;
            // AutoID comes from chk and is renumbered from 1 over the kept rows, so with row 2
            // deleted, form rows 1 and 3 are stored as AutoID 1 and 2.
            for (int i = 1; i <= int.Parse(L_num.Text); i++)
            {
                if (Request["chkDel" + i] == null)
                {
                    chk += 1;
                    // An empty posted name adds a message, and any message stops the whole save; a
                    // name that was not posted at all passes this check.
                    if (Request["Junk_Name" + i] != null && Request["Junk_Name" + i] == "") TempMes = TempMes + "\\nNo " + i.ToString() + " ：物品名稱為必填。\\t";
                    strSQL = strSQL + " Insert Junk_State_001Detail(ID,AutoID,NUM,Junk_Name,MakeFac,MakeNo,Type,  MakeYM, StopDate, Junk_Place , Note) ";
                    // Parameter names carry the form index, so each row's values stay distinct
                    // inside the single command.
                    strSQL = strSQL + " Values(@ID," + chk + ",@NUM" + i + ",@Junk_Name" + i + " ";
                    sqlParams.Add(new SqlParameter("@NUM" + i, Request["T_NUM" + i].ToString()));
                    sqlParams.Add(new SqlParameter("@Junk_Name" + i, Request["Junk_Name" + i].ToString()));
                    if (Request["MakeFac" + i] != null) { strSQL = strSQL + ",@MakeFac" + i + " "; sqlParams.Add(new SqlParameter("@MakeFac" + i, Request["MakeFac" + i].ToString())); } else strSQL = strSQL + ",null";
                    if (Request["MakeNo" + i] != null) { strSQL = strSQL + ",@MakeNo" + i + " "; sqlParams.Add(new SqlParameter("@MakeNo" + i, Request["MakeNo" + i].ToString())); } else strSQL = strSQL + ",null";
                    if (Request["T_Type" + i] != null) { strSQL = strSQL + ",@Type" + i + " "; sqlParams.Add(new SqlParameter("@Type" + i, Request["T_Type" + i].ToString())); } else strSQL = strSQL + ",null";
                    strSQL = strSQL + ",@MakeYM" + i + ",@StopDate" + i;
                    // MakeYM and StopDate are the drop-down values joined, for example "113" +
                    // "05" = "11305", the same layout AddCtrl splits when it reloads.
                    sqlParams.Add(new SqlParameter("@MakeYM" + i, Request["MakeY" + i].ToString() + Request["MakeM" + i].ToString()));
                    sqlParams.Add(new SqlParameter("@StopDate" + i, Request["StopDY" + i].ToString() + Request["StopDM" + i].ToString() + Request["StopDD" + i].ToString()));
                    if (Request["Junk_Place" + i] != null) { strSQL = strSQL + ",@Junk_Place" + i; sqlParams.Add(new SqlParameter("@Junk_Place" + i, Request["Junk_Place" + i].ToString())); } else strSQL = strSQL + ",null";                
                    // A missing note is stored as an empty string, while the other missing
                    // optional fields are stored as null.
                    if (Request["Note" + i] != null) { strSQL = strSQL + ",@Note" + i; sqlParams.Add(new SqlParameter("@Note" + i, Request["Note" + i].ToString())); } else strSQL = strSQL + ",''";
                    strSQL = strSQL + " )";
                }
                
            }
            // The "\\n" pieces become \n escapes inside the generated JavaScript string, so the
            // alert shows one message per line.
            if (TempMes != "")
            {
                Mess.InnerHtml = "<script>alert('" + TempMes + "')</script>";
            }
            else
            {
                // Closes the transaction that savedata opens with BEGIN TRAN at the front of the
                // batch.
                strSQL = strSQL + " IF @@ERROR <> 0  ROLLBACK TRAN ELSE  COMMIT TRAN ";
                savedata(strSQL, tempID, strFileName, P_AMT, sqlParams);
            }


        }

        /// <summary>
        /// Prefixes the detail SQL with the header statements and runs the whole text as one
        /// command in one transaction, then redirects to the print page.
        /// </summary>
        private void savedata(string sql, string tempID, string strFileName, double sum_amount, ArrayList sqlParams)
        {

            L_tempID.Visible = false;
            L_num.Visible = false;
            L_tempID.Text = tempID;
            string c = "", strCREID = "";
            // XACT_ABORT makes a run-time error roll back the whole transaction, and the EXISTS
            // check ends the batch before BEGIN TRAN when the id does not belong to the session
            // company.
            string strSQL = " SET XACT_ABORT ON IF NOT EXISTS(SELECT id FROM Junk_State WHERE id=@ID AND C_No=@CNO) RETURN BEGIN TRAN ";

            // Joins the ticked behavior values with ";" and drops the trailing separator, giving
            // for example "2;5", the form databind reads back.
            for (int i = 0; i < C_Behavior.Items.Count; i++) if (C_Behavior.Items[i].Selected) c = c + C_Behavior.Items[i].Value + ";";
            c = c.Substring(0, c.Length - 1);
            strCREID = L_CNO.Text;

            // Copies the header row into Junk_State_m before it is updated, keeping the prior
            // values.
            strSQL = strSQL + " Insert Into Junk_State_m (  Toxic001_Flag , SignName , Place_No , Place_Action , " + 
                                    "Photo_Name , Per_No , Note , Junk_Unit , Junk_Toxic , " + 
                                    "Junk_Time , Junk_Name , Junk_City , Junk_Amount , ID , " + 
                                    "EMail , Edit_State , Edit_Name , Edit_Date , Creat_Name , " + 
                                    "Creat_Date , Contact_Tel4 , Contact_Tel3 , Contact_Tel2 , Contact_Tel1 , " +
                                    "CompPlace_Addr , Comp_Name , Comp_Addr , C_No , BossID , " +
                                    "Boss  ) " + 
                             "Select  Toxic001_Flag , SignName , Place_No , Place_Action , " +
                                     "Photo_Name , Per_No , Note , Junk_Unit , Junk_Toxic , " +
                                     "Junk_Time , Junk_Name , Junk_City , Junk_Amount , ID , " +
                                     "EMail , Edit_State , Edit_Name , Edit_Date , Creat_Name , " +
                                     "Creat_Date , Contact_Tel4 , Contact_Tel3 , Contact_Tel2 , Contact_Tel1 , " +
                                     "CompPlace_Addr , Comp_Name , Comp_Addr , C_No , BossID , Boss From Junk_State " +
                             " where id=@ID ";

            // Copies the current detail rows into Junk_State_001Detail_m with the header's edit
            // name and date; this runs before the appended delete, so it captures the rows as they
            // were.
            strSQL = strSQL + " Insert Into Junk_State_001Detail_m (   Type , StopDate , Num , Note , " +
                                                                      "MakeYM , MakeNo , MakeFac , Junk_Place , Junk_Name , "  +
                                                                      "ID , AutoID , Edit_name , Edit_Date , Del_name , Del_Date " +
                                     "  ) Select " +
                                            "a.Type , a.StopDate , a.Num , a.Note , " +
                                            "a.MakeYM , a.MakeNo , a.MakeFac , a.Junk_Place , a.Junk_Name , "  +
                                             "a.ID , a.AutoID , b.edit_Name , b.edit_date  , NULL , NULL   "+
                                   " From Junk_State_001Detail a left join Junk_State b on a.id=b.id where b.id=@ID ";

            // An empty header name falls back to the posted name of the first detail row.
            string JNAME1 = T_Junk_Name.Text.Trim();
            if (JNAME1 == "") JNAME1 = Request["Junk_Name1"].Trim();

            string temp = "";
            // Photo_Name is set only when up_pic saved a file; otherwise the stored photo name is
            // kept.
            if (strFileName != "")              
                temp = " Photo_Name=@Photo_Name, ";

            // Junk_Toxic is written as a fixed code whatever value was loaded.
            strSQL = strSQL + "update Junk_State set Place_Action=@Place_Action,  Junk_Toxic='00101',Junk_Name=@Junk_Name,  Junk_Amount=@Junk_Amount, "+
                    "Junk_Unit=@Junk_Unit,  " + temp + " Note=@Note,  SignName=@SignName," +
                    "Edit_Name=@Edit_Name,Edit_Date=getdate(), BossID=@BossID,  Boss=@Boss "+
                ",CompPlace_Addr=@CompPlace_Addr ,Comp_Name=@Comp_Name ,Comp_Addr=@Comp_Addr "+
                    " where id =@ID ";
            // Order matters: the snapshots and header update come first, then the detail delete
            // and inserts, then the commit.
            strSQL = strSQL + sql;

            SqlCommand cmd = new SqlCommand(strSQL, conn);
            double dblQty;
            cmd.Parameters.AddWithValue("@ID", tempID);
            cmd.Parameters.AddWithValue("@CNO", Session["CNO"].ToString());
            cmd.Parameters.AddWithValue("@Place_Action", c);
            cmd.Parameters.AddWithValue("@Junk_Name", JNAME1);
            // A quantity that parses is sent as a double; any other text is sent unchanged for the
            // server to convert.
            cmd.Parameters.AddWithValue("@Junk_Amount", double.TryParse(T_Junk_Qty.Text, out dblQty) ? (object)dblQty : T_Junk_Qty.Text);
            cmd.Parameters.AddWithValue("@Junk_Unit", D_Unit.SelectedValue.Trim());
            cmd.Parameters.AddWithValue("@Photo_Name", strFileName);
            cmd.Parameters.AddWithValue("@Note", T_Note.Text);
            cmd.Parameters.AddWithValue("@SignName", T_Boss.Text);
            cmd.Parameters.AddWithValue("@Edit_Name", strCREID);
            cmd.Parameters.AddWithValue("@BossID", L_CBossId.Text.Trim());
            cmd.Parameters.AddWithValue("@Boss", L_CBoss.Text.Trim());
            cmd.Parameters.AddWithValue("@CompPlace_Addr", L_PAddr.Text.Trim());
            cmd.Parameters.AddWithValue("@Comp_Name", L_CompName.Text.Trim());
            cmd.Parameters.AddWithValue("@Comp_Addr", L_CAddr.Text.Trim());
            // The detail parameters from saveDetail are added after the header ones; their names
            // end in a row index, so they do not clash with these.
            foreach (SqlParameter p in sqlParams) cmd.Parameters.Add(p);
            try
            {
                conn.Open();
                cmd.ExecuteNonQuery();
                Mess.InnerHtml = "<script>alert('資料處理完成。')</script>";
                AddCtrl(2);
                BuSave.Visible = false;
                B_GoHome.Visible = true;
                // Sub_State "m" is passed to the print page; Response.Redirect ends the request
                // here, and the finally block still closes the connection.
                Response.Redirect("Print_001Junk.aspx?T_ID=" + tempID + "&Sub_State=m");
                Response.End();
            }
            catch (SqlException e)
            {
                // A duplicate-key error number writes an extra message, and the generic failure
                // message below is written in every case.
                if (e.Number == 2627)
                    Response.Write("<script>alert('新增失敗：該筆廢棄認定聲明書已存在。');history.go(-1);</script>");

                Response.Write("<script>alert('資料儲存失敗。代碼：" + e.Number.ToString() + "');history.go(-1);</script>");
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Save starts the chain up_pic, then saveDetail, then savedata.
        /// </summary>
        private void BuSave_Click(object sender, System.EventArgs e)
        {
            up_pic();
        }
    }
}
