/*
 * Turns a filled-in transport application form into a printable preview and saves it as one header
 * row in List6App_1 plus movement rows in List6App_2. Every public method first calls PageInit,
 * which points the control fields at the page's real controls. The movement rows travel between
 * requests in the session DataTable Dt_AppData2. Its first row's AutoNumber decides between
 * updating stored rows and inserting new ones. ExecInsert gathers all values into one
 * parameterised command, asks AutoListNo and AutoListIENo for new numbers when needed, and runs
 * the SQL text that InsertApp1Data and InsertApp2Data build. For action V it also records an
 * exchange result in EPSState.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Data.SqlClient;
 

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
    /// <summary>
    /// Page code-behind. Its public control fields are placeholders until PageInit replaces them.
    /// State across requests lives in Session (Dt_AppData1, Dt_AppData2, GoodsName, Unit, PlaceNo,
    /// TrPlan, ExDoc, GetGType, GCType, CNO, EPSTF, ListState) and in ViewState (MTime, ToxCont1-3,
    /// ToxValue1-3, GovNo, OldListNo, ListIENo1-3).
    /// </summary>
    public class ShowPrintList :eps_tra
    {
        #region 宣告區
        /// <summary>
        /// The print layouts: uc is the single-sheet layout, mt the batch layout's first page and
        /// mtS its continuation page; ucV is only hidden by the code here.
        /// </summary>
        public PrintList uc = new PrintList();
        public PrintVList  ucV = new PrintVList();
        public Mtimes mt = new Mtimes();
        public MtimesS mtS = new MtimesS();
        public Label lbAppType = new Label();
        public TextBox tbCSetNo = new TextBox();
        public TextBox tbKeyinName = new TextBox();
        public TextBox tbAppDate = new TextBox();
        public CheckBox ckbAppType = new CheckBox();
        public RadioButtonList rbnlCommu = new RadioButtonList();
        public TextBox tbWdPerno = new TextBox();
        public TextBox tbTGName = new TextBox();
        public RadioButtonList rbltContUnit = new RadioButtonList();
        public Label lbToxCont = new Label();
        public DropDownList ddltToxic1 = new DropDownList();
        public DropDownList ddltToxic2 = new DropDownList();
        public DropDownList ddltToxic3 = new DropDownList();
        public TextBox tbpartN = new TextBox();
        public TextBox tbMixSecond = new TextBox();
        public TextBox tbMixThird = new TextBox();
        public TextBox tbOC_No = new TextBox();
        public TextBox tbOPerNo = new TextBox();
        public TextBox tbOCName = new TextBox();
        public TextBox tbOAddr = new TextBox();
        public TextBox tbOCIP = new TextBox();
        public TextBox tbOEmConP = new TextBox();
        public TextBox tbOTelLNo = new TextBox();
        public TextBox tbOTNo = new TextBox();
        public TextBox tbOTLExit = new TextBox();
        public RadioButtonList rbltMoveType = new RadioButtonList();
        public TextBox tbMCName = new TextBox();
        public DropDownList ddltMCity = new DropDownList();
        public DropDownList ddltMTown = new DropDownList();
        public TextBox txtMRoad = new TextBox();
        public TextBox tbMVill = new TextBox();
        public TextBox tbMNh = new TextBox();
        public TextBox tbMLane = new TextBox();
        public TextBox tbMNo = new TextBox();
        public TextBox tbMFloor = new TextBox();
        public TextBox tbMRoom = new TextBox();
        public TextBox tbMEmConP = new TextBox();
        public TextBox tbMTelLNo = new TextBox();
        public TextBox tbMTNo = new TextBox();
        public TextBox tbMTLExit = new TextBox();
        public RadioButtonList rbltAPerType = new RadioButtonList();
        public TextBox tbAC_No = new TextBox();
        public TextBox tbAPerNo = new TextBox();
        public TextBox tbACName = new TextBox();
        public TextBox tbAAddr = new TextBox();
        public TextBox tbAConP = new TextBox();
        public TextBox tbATelLNo = new TextBox();
        public TextBox tbATNo = new TextBox();
        public TextBox tbATLExit = new TextBox();
        public RadioButtonList rbltStartPCheck = new RadioButtonList();
        public TextBox tbStartC_No = new TextBox();
        public TextBox tbStartPCName = new TextBox();
        public TextBox tbStartAddr = new TextBox();
        public RadioButtonList rbltEndPCheck = new RadioButtonList();
        public TextBox tbEndC_No = new TextBox();
        public TextBox tbEndPCName = new TextBox();
        public TextBox tbEndAddr = new TextBox();
        public TextBox tbMDate = new TextBox();
        public TextBox tbMoveW = new TextBox();
        public Label lbMoveWQty = new Label();
        public TextBox tbImportDate = new TextBox();
        public DropDownList ddltMUnit = new DropDownList();
        public TextBox tbOEmail = new TextBox();
        public TextBox tbAEmail = new TextBox();
        public TextBox tbMCarNo = new TextBox();
        public TextBox tbMProfessedName = new TextBox();
        public DropDownList ddlMMinuteTime = new DropDownList();
        public DropDownList ddlMHourTime = new DropDownList();
        public RadioButtonList rbnlPack = new RadioButtonList();
        public DropDownList ddltUnit = new DropDownList();
        public RadioButtonList rbltOPerType = new RadioButtonList();
        public Button btnSend = new Button();
        public TextBox tbOldAppNo = new TextBox();
        /// <summary>
        /// One connection, built from the AppSettings key Toxic and shared by every query in the
        /// class. ExecInsert opens and closes it explicitly. The SqlDataAdapter.Fill calls
        /// elsewhere open and close it themselves whenever it is closed.
        /// </summary>
        public System.Data.SqlClient.SqlConnection ToxicConn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Toxic"]);
        /// <summary>
        /// Shared DataSet. MtsUCShow adds its preview tables to it by fixed names, and FacSession
        /// fills its table FS.
        /// </summary>
        public DataSet ds = new DataSet();
        public DataGrid dtgMoveData = new DataGrid();
        public DataGrid dtgDtAfterChg = new DataGrid();
        /// <summary>
        /// Set as a side effect by AutoListNo (22 characters) and AutoListIENo (14 characters) to
        /// the most recently generated number.
        /// </summary>
        public string FileListNo = string.Empty;
        public string FileListIENo = string.Empty;
        public RadioButtonList rbnlImportExport = new RadioButtonList();
        public TextBox tbCCCCode = new TextBox();
        public System.Web.UI.HtmlControls.HtmlInputFile File1 = new System.Web.UI.HtmlControls.HtmlInputFile();
        public System.Web.UI.HtmlControls.HtmlInputFile File2 = new System.Web.UI.HtmlControls.HtmlInputFile();
        public System.Web.UI.WebControls.RadioButton rbCarKind1 = new RadioButton();
        public System.Web.UI.WebControls.RadioButton rbCarKind2 = new RadioButton();
        public System.Web.UI.WebControls.RadioButton rbCarKind3 = new RadioButton();
        public System.Web.UI.WebControls.RadioButton rbCarKind4 = new RadioButton();
        #endregion

        #region 頁面初始化
        /// <summary>
        /// Replaces every placeholder field with the page control of the same ID. FindControl
        /// returns null for an ID the page lacks, so a later use of that field throws. Callers run
        /// this first because until then the fields hold detached controls with empty values.
        /// </summary>
        public void PageInit()
        {
             ucV = (PrintVList)this.FindControl("PrintVList1");
            uc = (PrintList)this.FindControl("PrintList1");
            mt = (Mtimes)this.FindControl("Mtimes1");
            mtS = (MtimesS)this.FindControl("MtimesS1");
            rbnlImportExport = (RadioButtonList)this.FindControl("rbnlImportExport");
            tbCSetNo = (TextBox)this.FindControl("tbCSetNo");
            tbKeyinName = (TextBox)this.FindControl("tbKeyinName");
            tbAppDate = (TextBox)this.FindControl("tbAppDate");
            ckbAppType = (CheckBox)this.FindControl("ckbAppType");
            rbnlCommu = (RadioButtonList)this.FindControl("rbnlCommu");
            tbWdPerno = (TextBox)this.FindControl("tbWdPerno");
            tbTGName = (TextBox)this.FindControl("tbTGName");
            rbltContUnit = (RadioButtonList)this.FindControl("rbltContUnit");
            ddltToxic1 = (DropDownList)this.FindControl("ddltToxic1");
            ddltToxic2 = (DropDownList)this.FindControl("ddltToxic2");
            ddltToxic3 = (DropDownList)this.FindControl("ddltToxic3");
            tbpartN = (TextBox)this.FindControl("tbpartN");
            tbMixSecond = (TextBox)this.FindControl("tbMixSecond");
            tbMixThird = (TextBox)this.FindControl("tbMixThird");
            tbOC_No = (TextBox)this.FindControl("tbOC_No");
            tbOPerNo = (TextBox)this.FindControl("tbOPerNo");
            tbOCName = (TextBox)this.FindControl("tbOCName");
            tbOAddr = (TextBox)this.FindControl("tbOAddr");
            tbOCIP = (TextBox)this.FindControl("tbOCIP");
            tbOEmConP = (TextBox)this.FindControl("tbOEmConP");
            tbOTelLNo = (TextBox)this.FindControl("tbOTelLNo");
            tbOTNo = (TextBox)this.FindControl("tbOTNo");
            tbOTLExit = (TextBox)this.FindControl("tbOTLExit");
            rbltMoveType = (RadioButtonList)this.FindControl("rbltMoveType");
            tbMCName = (TextBox)this.FindControl("tbMCName");
            tbCCCCode = (TextBox)this.FindControl("tbCCCCode");
            File1 = (System.Web.UI.HtmlControls.HtmlInputFile)this.FindControl("File1");
            File2 = (System.Web.UI.HtmlControls.HtmlInputFile)this.FindControl("File2");
            ddltMCity = (DropDownList)this.FindControl("ddltMCity");
             ddltMTown = (DropDownList)this.FindControl("ddltMTown");
            txtMRoad = (TextBox)this.FindControl("txtMRoad");
            tbMVill = (TextBox)this.FindControl("tbMVill");
            tbMNh = (TextBox)this.FindControl("tbMNh");
            tbMLane = (TextBox)this.FindControl("tbMLane");
            tbMNo = (TextBox)this.FindControl("tbMNo");
            tbMFloor = (TextBox)this.FindControl("tbMFloor");
            tbMRoom = (TextBox)this.FindControl("tbMRoom");
            tbMEmConP = (TextBox)this.FindControl("tbMEmConP");
            tbMTelLNo = (TextBox)this.FindControl("tbMTelLNo");
            tbMTNo = (TextBox)this.FindControl("tbMTNo");
            tbMTLExit = (TextBox)this.FindControl("tbMTLExit");
            rbltAPerType = (RadioButtonList)this.FindControl("rbltAPerType");
            tbAC_No = (TextBox)this.FindControl("tbAC_No");
            tbAPerNo = (TextBox)this.FindControl("tbAPerNo");
            tbACName = (TextBox)this.FindControl("tbACName");
            tbAAddr = (TextBox)this.FindControl("tbAAddr");
            tbAConP = (TextBox)this.FindControl("tbAConP");
            tbATelLNo = (TextBox)this.FindControl("tbATelLNo");
            tbATNo = (TextBox)this.FindControl("tbATNo");
            tbATLExit = (TextBox)this.FindControl("tbATLExit");
            rbltStartPCheck = (RadioButtonList)this.FindControl("rbltStartPCheck");
            tbStartC_No = (TextBox)this.FindControl("tbStartC_No");
            tbStartPCName = (TextBox)this.FindControl("tbStartPCName");
            tbStartAddr = (TextBox)this.FindControl("tbStartAddr");
            rbltEndPCheck = (RadioButtonList)this.FindControl("rbltEndPCheck");
            tbEndC_No = (TextBox)this.FindControl("tbEndC_No");
            tbEndPCName = (TextBox)this.FindControl("tbEndPCName");
            tbEndAddr = (TextBox)this.FindControl("tbEndAddr");
            tbMCarNo = (TextBox)this.FindControl("tbMCarNo");
            tbMProfessedName = (TextBox)this.FindControl("tbMProfessedName");
            ddlMMinuteTime = (DropDownList)this.FindControl("ddlMMinuteTime");
            ddlMHourTime = (DropDownList)this.FindControl("ddlMHourTime");
            tbMDate = (TextBox)this.FindControl("tbMDate");
            tbMoveW = (TextBox)this.FindControl("tbMoveW");
            lbMoveWQty = (Label)this.FindControl("lbMoveWQty");
            tbImportDate = (TextBox)this.FindControl("tbImportDate");
            ddltMUnit = (DropDownList)this.FindControl("ddltMUnit");
            tbOEmail = (TextBox)this.FindControl("tbOEmail");
            tbAEmail = (TextBox)this.FindControl("tbAEmail");
            rbnlPack = (RadioButtonList)this.FindControl("rbnlPack");
            ddltUnit = (DropDownList)this.FindControl("ddltUnit");
            rbltOPerType = (RadioButtonList)this.FindControl("rbltOPerType");
             dtgMoveData = (DataGrid)this.FindControl("dtgMoveData");
             dtgDtAfterChg = (DataGrid)this.FindControl("dtgDtAfterChg");
             tbOldAppNo = (TextBox)this.FindControl("tbOldAppNo");
            lbToxCont = (Label)this.FindControl("lbToxCont");
            rbCarKind1 = (RadioButton)this.FindControl("rbCarKind1");
            rbCarKind2 = (RadioButton)this.FindControl("rbCarKind2");
            rbCarKind3 = (RadioButton)this.FindControl("rbCarKind3");
            rbCarKind4 = (RadioButton)this.FindControl("rbCarKind4");
        }
        #endregion

        #region 顯示單一使用者控制項
        /// <summary>
        /// 顯示單一使用者控制項
        /// </summary>
        /// <param name="action">新增、變更、查詢</param>
        protected void showUserControl(string action)
        {
            
            // Rebinding must come first, or every value read below would come from the empty
            // placeholder controls.
            PageInit();
            uc.Visible = true ;//聯單
            ucV.Visible = false;
            mt.Visible = false;
            mtS.Visible = false;
            uc.Panel5.Visible = false;
            
            // Only action "1" fills the labels; any other action just leaves the single-sheet
            // layout visible with whatever it already shows.
            if (action == "1")
            {
                #region 聯單
                uc.Image1.Visible = false;
                uc.Image2.Visible = false;
                uc.Image3.Visible = false;
                uc.Image4.Visible = false;
                uc.lbCSetNo.Text = tbCSetNo.Text;
                uc.lbKeyinName.Text = tbKeyinName.Text;

                // The shown year is the Gregorian year minus 1911, so an application date of
                // 2009/3/5 prints as 98年3月5日. DateTime.Parse throws if the date box is empty or
                // not a date.
                int year = DateTime.Parse(tbAppDate.Text).Year - 1911;
                int month = DateTime.Parse(tbAppDate.Text).Month;
                int day = DateTime.Parse(tbAppDate.Text).Day;
                uc.lbAppDate.Text = year.ToString() + "年" + month.ToString() + "月" + day.ToString() + "日";
                
                // A change filing prints the old stamped number inside the type text; otherwise a
                // fixed general-filing text is shown.
                if (ckbAppType.Checked)
                    uc.lbAppType.Text = "變更申報(原聯單核章號碼:"+tbOldAppNo.Text+")";
                else
                    uc.lbAppType.Text = "一般申報";
                uc.lbCommu.Text = rbnlCommu.SelectedItem.Text;
                uc.lbWdPerno.Text  = tbWdPerno.Text;
                uc.lbTsCont.Text = lbToxCont.Text;
                uc.lbOC_No.Text = tbOC_No.Text;
                uc.lbOPerNo.Text = tbOPerNo.Text;
                uc.lbOCName.Text = tbOCName.Text;
                uc.lbOAddr.Text = tbOAddr.Text;
                uc.lbOEmConP.Text = tbOEmConP.Text;
                // Phone format is (area)number with #extension appended only when an extension is
                // given, e.g. area 02, number 12345678, extension 9 gives (02)12345678#9.
                if (tbOTLExit.Text == "")
                    uc.lbOTel.Text = "(" + tbOTelLNo.Text + ")" + tbOTNo.Text ;
                else
                    uc.lbOTel.Text = "(" + tbOTelLNo.Text + ")" + tbOTNo.Text + "#" + tbOTLExit.Text;

                //運送人
                switch (rbltMoveType.SelectedIndex.ToString())
                {
                    case "0": //同輸出入人
                        uc.lbMCName.Text = tbOCName.Text;
                        uc.lbMAddr.Text = uc.lbOAddr.Text;
                        uc.lbMTel.Text = uc.lbOTel.Text;
                        uc.lbMEmConP.Text = uc.lbOEmConP.Text;
                        break;
                    case "3": //自行運送
                        uc.lbMCName.Text = "(" + rbltMoveType.SelectedItem.Text.Substring(0, 4) + ")";
                         
                        uc.lbMAddr.Text = "";
                        uc.lbMTel.Text = "";
                        uc.lbMEmConP.Text = "";
                        break;
                    case "1": //海
                    case "2": //陸空
                        // Address is city, town, then optional village, neighbour+鄰, road, lane+巷,
                        // number+號, floor+樓 and room+室. Empty parts are skipped. For example, a
                        // city, town and road with number 5 and floor 3 give city town road 5號3樓.
                        string GMaddr = "";
                        GMaddr +=ddltMCity.SelectedItem.Text;
                        GMaddr +=ddltMTown.SelectedItem.Text;
                        if (tbMVill.Text!="")GMaddr +=tbMVill.Text;
                        if (tbMNh.Text!="")GMaddr +=tbMNh.Text + "鄰";
                        GMaddr += txtMRoad.Text;
                        if (tbMLane.Text!="")GMaddr +=tbMLane.Text + "巷";
                        if (tbMNo.Text!="")GMaddr +=tbMNo.Text + "號";
                        if (tbMFloor.Text!="")GMaddr +=tbMFloor.Text + "樓";
                        if (tbMRoom.Text!="")GMaddr +=tbMRoom.Text + "室";

                        uc.lbMAddr.Text = GMaddr;
                        uc.lbMCName.Text = tbMCName.Text;
                        uc.lbMEmConP.Text = tbMEmConP.Text;
                        // The move-type label is filled only for indexes 1 and 2; the other
                        // branches leave it as it was.
                        uc.lbMType.Text = rbltMoveType.SelectedItem.Value;
                        if (tbMTLExit.Text != "")
                            uc.lbMTel.Text = "(" + tbMTelLNo.Text + ")" + tbMTNo.Text + "#" + tbMTLExit.Text;
                        else
                            uc.lbMTel.Text = "(" + tbMTelLNo.Text + ")" + tbMTNo.Text;
                        break;
                    default:
                        // The carrier name 管線輸送 is accepted without a move-type choice. Any other
                        // name with no choice writes an alert script into the response, and the
                        // carrier labels stay unfilled.
                        if (tbMCName.Text != "管線輸送")
                            Response.Write("<script>alert('請輸入運送人資料!!')</script>");
                        break;

                }
                #region 仲介
                // Channel index 4 prints the owner (the O fields) as the agent as well; every
                // other channel uses the agent's own fields.
                if (rbnlCommu.SelectedIndex  == 4)
                {
                    uc.lbAC_No.Text = tbOC_No.Text;
                    uc.lbAPerNo.Text = tbOPerNo.Text;
                    uc.lbACName.Text = tbOCName.Text;
                    uc.lbAAddr.Text = tbOAddr.Text;
                    uc.lbAEmConP.Text = tbOEmConP.Text;
                    if (tbATLExit.Text == "")
                        uc.lbATel.Text = "(" + tbOTelLNo.Text + ")" + tbOTNo.Text;
                    else
                        uc.lbATel.Text = "(" + tbOTelLNo.Text + ")" + tbOTNo.Text + "#" + tbOTLExit.Text;
                }
                else
                {
                    uc.lbAC_No.Text = tbAC_No.Text;
                    uc.lbAPerNo.Text = tbAPerNo.Text;
                    uc.lbACName.Text = tbACName.Text;
                    uc.lbAAddr.Text = tbAAddr.Text;
                    uc.lbAEmConP.Text = tbAConP.Text;
                    if (tbATLExit.Text != "")
                        uc.lbATel.Text = "(" + tbATelLNo.Text + ")" + tbATNo.Text + "#" + tbATLExit.Text;
                    else
                        uc.lbATel.Text = "(" + tbATelLNo.Text + ")" + tbATNo.Text;
                }
                #endregion

                // The typed start-point values are copied first. Choice 0 then overwrites the
                // address with the owner's printed address. With nothing chosen, only an alert is
                // written and the typed values stay.
                uc.lbStartC_No.Text = tbStartC_No.Text;
                uc.lbStartPCName.Text = tbStartPCName.Text;
                uc.lbStartPAddr.Text = tbStartAddr.Text;
                if (rbltStartPCheck.SelectedIndex == 0 )
                    uc.lbStartPAddr.Text =  uc.lbOAddr.Text; 
                else if (rbltStartPCheck.SelectedIndex == -1)
                    Response.Write("<script>alert('請輸入起運地點資料!!')</script>");

                uc.lbEndC_No.Text = tbEndC_No.Text;
                uc.lbEndPCName.Text = tbEndPCName.Text;
                uc.lbEndPAddr.Text = tbEndAddr.Text;
                // End choice 0 takes the agent address label filled in the agent block above, so
                // that block must run before this one.
                if (rbltEndPCheck.SelectedIndex == 0)
                    uc.lbEndPAddr.Text =  uc.lbAAddr.Text;
                else if (rbltEndPCheck.SelectedIndex == -1)
                    Response.Write("<script>alert('請輸入訖運地點資料!!')</script>");
                
                // The move date, weight and vehicle come from the first row of the session
                // movement table, not from the form, so that table must exist and have a row. For
                // example, MoveDate 2009/3/5 08:05 prints as 98年3月5日 and 08時05分.
                DataRow Dr = ((DataTable)Session["Dt_AppData2"]).Rows[0];
                DateTime Mdate = DateTime.Parse(Dr[ "MoveDate" ].ToString());
                uc.lbMDate.Text = (Mdate.Year-1911).ToString() + "年" + Mdate.Month.ToString() + "月" + Mdate.Day .ToString() + "日";
                uc.lbMTime.Text = Mdate.Hour.ToString().PadLeft (2,'0') + "時" + Mdate.Minute .ToString().PadLeft(2,'0') + "分";
                uc.lbMoveW.Text = Dr["MoveWt"].ToString() + " " + Dr["WtUnit"].ToString();
                uc.lbMCarNo.Text = Dr["MCarNo"].ToString(); 
                uc.lbMProfessedName.Text = Dr[ "MovePname" ].ToString();  
                // Runs last so that empty agent, start, end and vehicle labels filled above are
                // shown as 無.
                chkDateByBlank();
                #endregion
            }
        }
        #endregion

        #region 顯示批次控制項
        /// <summary>
        /// 顯示批次控制項
        /// </summary>
        /// <param name="action">新增、變更、查詢</param>
        protected void MtsUCShow(string action)
        {
            // Batch counterpart of showUserControl: fills the mt layout from the same form fields
            // and lists every session movement row in its grid. The rows spill onto mtS after the
            // first twenty.
            PageInit();
            uc .Visible = false ;//聯單
            ucV.Visible = false;
            mt .Visible = true;
            mt.Panel5.Visible = false;
            mt.Panel6.Visible = false;
            if (action == "1")
            {
                mt.Image1.Visible = false;
                mt.Image2.Visible = false;
                mt.Image3.Visible = false;
                mt.Image4.Visible = false;
                mt.lbCSetNo.Text = tbCSetNo.Text;
                mt.lbKeyinName.Text = tbKeyinName.Text;

                int year = DateTime.Parse(tbAppDate.Text).Year - 1911;
                int month = DateTime.Parse(tbAppDate.Text).Month;
                int day = DateTime.Parse(tbAppDate.Text).Day;
                mt.lbAppDate.Text = year.ToString() + "年" + month.ToString() + "月" + day.ToString() + "日";
                // With MTime "V" the type label shows the selected import/export text. ViewState
                // MTime must be set, or ToString throws whenever the change box is unchecked.
                if (ckbAppType.Checked)
                    mt.lbAppType.Text = "變更申報(原聯單核章號碼:" + tbOldAppNo.Text + ")";
                else if (this.ViewState["MTime"].ToString() == "V")  //單筆進口聯單
                    mt.lbAppType.Text = rbnlImportExport.SelectedItem.Text;
                else
                    mt.lbAppType.Text = "一般申報";
                mt.lbCommu.Text = rbnlCommu.SelectedItem.Text;
                
                mt.lbWdPerno.Text = tbWdPerno.Text;
                mt.lbTsCont.Text = lbToxCont.Text;
                mt.lbOC_No.Text = tbOC_No.Text;
                mt.lbOPerNo.Text = tbOPerNo.Text;
                mt.lbOCName.Text = tbOCName.Text;
                mt.lbOAddr.Text = tbOAddr.Text;
                mt.lbOEmConP.Text = tbOEmConP.Text;
                if (tbOTLExit.Text == "")
                    mt.lbOTel.Text = "(" + tbOTelLNo.Text + ")" + tbOTNo.Text;
                else
                    mt.lbOTel.Text = "(" + tbOTelLNo.Text + ")" + tbOTNo.Text + "#" + tbOTLExit.Text;

                //運送人
                switch (rbltMoveType.SelectedIndex.ToString())
                {
                    case "0": //同輸出入人
                        mt.lbMCName.Text = tbOCName.Text;
                        mt.lbMAddr.Text = mt.lbOAddr.Text;
                        mt.lbMTel.Text = mt.lbOTel.Text;
                        mt.lbMEmConP.Text = mt.lbOEmConP.Text;
                        break;
                    case "3": //自行運送
                        // Unlike the single sheet, the batch layout prints the four characters
                        // without parentheses.
                        mt.lbMCName.Text = rbltMoveType.SelectedItem.Text.Substring(0, 4);
                        mt.lbMAddr.Text = "";
                        mt.lbMTel.Text = "";
                        mt.lbMEmConP.Text = "";
                        break;
                    case "1": //海
                    case "2": //陸空
                        string thisMaddr = "";
                        thisMaddr +=ddltMCity.SelectedItem.Text;
                        thisMaddr +=ddltMTown.SelectedItem.Text;
                        if (tbMVill.Text!="")thisMaddr +=tbMVill.Text;
                        if (tbMNh.Text!="")thisMaddr +=tbMNh.Text + "鄰";
                        thisMaddr += txtMRoad.Text;
                        if (tbMLane.Text!="")thisMaddr +=tbMLane.Text + "巷";
                        if (tbMNo.Text!="")thisMaddr +=tbMNo.Text + "號";
                        if (tbMFloor.Text!="")thisMaddr +=tbMFloor.Text + "樓";
                        if (tbMRoom.Text!="")thisMaddr +=tbMRoom.Text + "室";
                        mt.lbMAddr.Text = thisMaddr;
                        mt.lbMCName.Text = tbMCName.Text;
                        mt.lbMEmConP.Text = tbMEmConP.Text;
                        if (tbMTLExit.Text != "")
                            mt.lbMTel.Text = "(" + tbMTelLNo.Text + ")" + tbMTNo.Text + "#" + tbMTLExit.Text;
                        else
                            mt.lbMTel.Text = "(" + tbMTelLNo.Text + ")" + tbMTNo.Text;
                        break;
                    default:
                        Response.Write("<script>alert('請輸入運送人資料!!')</script>");
                        break;

                }

                #region 仲介
                // Here the agent source is decided by rbltAPerType, whereas showUserControl
                // decides it by channel index 4.
                if (rbltAPerType.SelectedIndex == 0)
                {
                    mt.lbAC_No.Text = tbOC_No.Text;
                    mt.lbAPerNo.Text = tbOPerNo.Text;
                    mt.lbACName.Text = tbOCName.Text;
                    mt.lbAAddr.Text = tbOAddr.Text;
                    mt.lbAEmConP.Text = tbOEmConP.Text;
                    if (tbOTLExit.Text != "")
                        mt.lbOTel.Text = "(" + tbOTelLNo.Text + ")" + tbOTNo.Text + "#" + tbOTLExit.Text;
                    else
                        mt.lbOTel.Text = "(" + tbOTelLNo.Text + ")" + tbOTNo.Text;
                }
                else
                {
                    mt.lbAC_No.Text = tbAC_No.Text;
                    mt.lbAPerNo.Text = tbAPerNo.Text;
                    mt.lbACName.Text = tbACName.Text;
                    mt.lbAAddr.Text = tbAAddr.Text;
                    mt.lbAEmConP.Text = tbAConP.Text;
                    if (tbATLExit.Text != "")
                        mt.lbATel.Text = "(" + tbATelLNo.Text + ")" + tbATNo.Text + "#" + tbATLExit.Text;
                    else
                        mt.lbATel.Text = "(" + tbATelLNo.Text + ")" + tbATNo.Text;
                }
                #endregion

                // The batch layout uses the separate ...N labels. No alert is raised when the
                // start or end choice is missing.
                mt.lbStartC_NoN.Text = tbStartC_No.Text;
                mt.lbStartPCNameN.Text = tbStartPCName.Text;
                mt.lbStartPAddrN.Text = tbStartAddr.Text;
                if (rbltStartPCheck.SelectedIndex == 0)
                    mt.lbStartPAddrN.Text = mt.lbOAddr.Text;

                mt.lbEndC_NoN.Text = tbEndC_No.Text;
                mt.lbEndPCNameN.Text = tbEndPCName.Text;
                mt.lbEndPAddrN.Text = tbEndAddr.Text;
                if (rbltEndPCheck.SelectedIndex == 0)
                    mt.lbEndPAddrN.Text = mt.lbAAddr.Text;

                // Tables.Add with a fixed name throws DuplicateNameException if this runs twice on
                // the same page instance, because ds is a field.
                DataTable dt = ds.Tables.Add("mtATableshow");
                dt.Columns.Add("TempItem");
                dt.Columns.Add("MoveDate");
                dt.Columns.Add("MoveWt");
                dt.Columns.Add("MCarNo");
                dt.Columns.Add("MProfessedName");
                dt.Columns.Add("Moditem");
                dt.Columns.Add("Mno");
                if (Session["Dt_AppData2"] != null)
                {
                    DataTable _Dt_AppData2 = (DataTable)Session["Dt_AppData2"];
                    for (int i = 0; i < _Dt_AppData2.Rows.Count; i++)
                    {
                        // TempItem numbers the rows from 1. Weight and unit are joined with no
                        // space, so 12.5 and kg give 12.5kg.
                        ds.Tables["mtATableshow"].Rows.Add(new object[] { i + 1, _Dt_AppData2.Rows[i]["MoveDate"], _Dt_AppData2.Rows[i]["MoveWt"].ToString() + _Dt_AppData2.Rows[i]["WtUnit"].ToString(), _Dt_AppData2.Rows[i]["MCarNo"], _Dt_AppData2.Rows[i]["MovePname"], _Dt_AppData2.Rows[i]["Mno"] });
                    }
                }
                int myrows = ds.Tables["mtATableshow"].Rows.Count;
                // More than 20 rows split the list: rows 1-20 go to mt and the rest go to the
                // continuation layout mtS. For example, 25 rows give 20 on mt and rows 21-25 on
                // mtS, still numbered by i + 1.
                if (myrows > 20)
                {
                    DataTable dt1 = ds.Tables.Add("mtTshow");
                    dt1.Columns.Add("TempItem");
                    dt1.Columns.Add("MoveDate");
                    dt1.Columns.Add("MoveWt");
                    dt1.Columns.Add("MCarNo");
                    dt1.Columns.Add("MProfessedName");
                    dt1.Columns.Add("Moditem");
                    dt1.Columns.Add("Mno");
                    for (int i = 0; i < 20; i++)
                    {
                        // dt is the same table as mtATableshow, so this copies its item-array
                        // positions 1 to 4 for each row.
                        ds.Tables["mtTshow"].Rows.Add (new object[] { i + 1, dt .Rows[i].ItemArray[1].ToString (), dt .Rows [i].ItemArray[2].ToString (), dt .Rows [i].ItemArray[3].ToString (), dt .Rows[i].ItemArray[4].ToString () });
                    }
                 
                    mt.dtgMoveDatashow.DataSource = ds.Tables["mtTshow"];
                    mt.dtgMoveDatashow.DataBind();
                    DataTable dt2 = ds.Tables.Add("mtTableshowS");
                    dt2.Columns.Add("TempItem");
                    dt2.Columns.Add("MoveDate");
                    dt2.Columns.Add("MoveWt");
                    dt2.Columns.Add("MCarNo");
                    dt2.Columns.Add("MProfessedName");
                    dt2.Columns.Add("Moditem");
                    dt2.Columns.Add("Mno");
                    for (int i = 20; i < myrows; i++)
                    {
                        ds.Tables["mtTableshowS"].Rows.Add (new object[] { i + 1, dt .Rows[i].ItemArray[1].ToString (), dt .Rows [i].ItemArray[2].ToString (), dt .Rows [i].ItemArray[3].ToString (), dt .Rows[i].ItemArray[4].ToString () });
                    }
                    
                    mtS.dtgMoveDatashow.DataSource = ds.Tables["mtTableshowS"];
                    mtS.dtgMoveDatashow.DataBind();
                    mtS.Visible = true;
                    mtS.Panel5.Visible = false;
                    mtS.Panel6.Visible = false;
                    mtS.Image1.Visible = false;
                    mtS.Image2.Visible = false;
                    mtS.Image3.Visible = false;
                    mtS.Image4.Visible = false;
                }
                else
                {
                    // Twenty rows or fewer fit on mt alone, and the continuation layout is hidden.
                    mt.dtgMoveDatashow.DataSource = ds.Tables["mtATableshow"];
                    mt.dtgMoveDatashow.DataBind();
                    mtS.Visible = false;
                }

                // Column 5 of both grids is shown only for a change filing that names an old
                // number.
                if (ckbAppType.Checked && tbOldAppNo.Text != "")
                {
                    mt.dtgMoveDatashow.Columns[5].Visible = true;
                    mtS.dtgMoveDatashow.Columns[5].Visible = true;
                }
                chkDateByBlank();
            }
        }
        #endregion

        #region 執行新增、修改、查詢
        /// <summary>
        /// Saves the form by building one parameterised command from the controls, Session and
        /// ViewState, then running SQL text from InsertApp1Data and InsertApp2Data on it. S and N
        /// run the header and movement statements in one batch. V also allocates numbers when
        /// needed, sends the filing to wsTradeData and stores the outcome in EPSState.
        /// </summary>
        public void ExecInsert(string action, int intLoopNum)
        {
            #region
            PageInit();
            // The lino and lieno labels hold a stored 22-character list number and a 14-character
            // import/export number. They are split only when the first movement row already has an
            // AutoNumber.
            string listNoNo = ((System.Web.UI.WebControls.Label)FindControl("lino")).Text.Trim(); 
            string listNoIENo = ((System.Web.UI.WebControls.Label)FindControl("lieno")).Text.Trim();

            string sqlCmd = "";
            DataTable _Dt_AppData2 = (DataTable)Session["Dt_AppData2"];
            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand (sqlCmd,ToxicConn);
            // Only action V carries a CCC code and keeps ListIENo values. Every other action
            // blanks the ViewState copies so stale numbers are not reused.
            if (action == "V")
                cmd.Parameters.Add ("@CCCCode", SqlDbType.Char , 15).Value = tbCCCCode.Text.Trim ();
            else
            {
                cmd.Parameters.Add ("@CCCCode", SqlDbType.Char , 15).Value = "";
                ViewState["ListIENo1"] = "";
                ViewState["ListIENo2"] = "";
                ViewState["ListIENo3"] = "";
            }
            // A stored filing splits lino 2+8+5+3+4, matching the char sizes of @ListNo1 to
            // @ListNo5. lino must be at least 22 characters or Substring throws.
            if (_Dt_AppData2.Rows[0]["AutoNumber"].ToString() != "")
            {
                cmd.Parameters.Add ("@ListNo1", SqlDbType.Char, 2).Value = listNoNo.Substring (0, 2);
                cmd.Parameters.Add ("@ListNo2", SqlDbType.Char , 8).Value= listNoNo.Substring (2, 8);
                cmd.Parameters.Add ("@ListNo3", SqlDbType.Char , 5).Value= listNoNo.Substring (10, 5);
                cmd.Parameters.Add ("@ListNo4", SqlDbType.Char , 3).Value= listNoNo.Substring (15, 3);
                cmd.Parameters.Add ("@ListNo5", SqlDbType.Char , 4).Value= listNoNo.Substring (18, 4);
            }
            else
            {
                // A new filing takes a fresh list number; AutoListNo returns its five parts in
                // ListNo1-to-ListNo5 order.
                string[] Listno = AutoListNo();
                
                cmd.Parameters.Add ("@ListNo1", SqlDbType.Char,2).Value=Listno[0].Trim ();
                cmd.Parameters.Add("@ListNo2", SqlDbType.Char, 8).Value = Listno[1].Trim();
                cmd.Parameters.Add("@ListNo3", SqlDbType.Char, 5).Value = Listno[2].Trim();
                cmd.Parameters.Add("@ListNo4", SqlDbType.Char, 3).Value = Listno[3].Trim();
                cmd.Parameters.Add("@ListNo5", SqlDbType.Char, 4).Value = Listno[4].Trim();

                
            }
            // ViewState MTime, ToxCont1-3 and ToxValue1-3 and the Session keys read below must
            // already hold values. A missing key makes ToString throw before any SQL runs.
            cmd.Parameters.Add ("@MTime", SqlDbType.Char, 1).Value =  ViewState["MTime"].ToString().Trim();
            cmd.Parameters.Add ("@SelfDesNo", SqlDbType.NVarChar, 50).Value =  tbCSetNo.Text.Trim ();
            cmd.Parameters.Add ("@AppType", SqlDbType.Char, 2).Value =  AppType ();
            cmd.Parameters.Add ("@WayType", SqlDbType.VarChar, 50).Value =  rbnlCommu.SelectedValue.Trim ();
            cmd.Parameters.Add ("@PackType", SqlDbType.Char, 4).Value =  rbnlPack.SelectedValue.Trim ();
            if (tbWdPerno.Text != "")
            {
                // GetPerno returns {number, type}, so index 1 fills the type parameter and index 0
                // the number. An empty box sends empty strings for both.
                cmd.Parameters.Add ("@GSPType", SqlDbType.Char, 1).Value = GetPerno(tbWdPerno.Text)[1].Trim();
                cmd.Parameters.Add("@GSPer_No", SqlDbType.NVarChar, 100).Value = GetPerno(tbWdPerno.Text)[0].Trim();
            }
            else
            {
                cmd.Parameters.Add ("@GSPType", SqlDbType.Char, 1).Value = "";
                cmd.Parameters.Add("@GSPer_No", SqlDbType.NVarChar, 100).Value = "";
            }
            // Goods name and unit are taken from Session rather than from the form controls.
            cmd.Parameters.Add ("@GoodsName", SqlDbType.NVarChar, 50).Value = Session["GoodsName"].ToString().Trim();
            cmd.Parameters.Add ("@ConUnit", SqlDbType.VarChar, 4).Value = Session["Unit"].ToString().Trim();
            cmd.Parameters.Add ("@Toxic_No_1", SqlDbType.VarChar , 5).Value= ViewState["ToxCont1"].ToString().Trim();
            cmd.Parameters.Add ("@ToxicCon_1", SqlDbType.VarChar, 30).Value = ViewState["ToxValue1"].ToString().Trim();
            cmd.Parameters.Add ("@Toxic_No_2", SqlDbType.VarChar , 5).Value= ViewState["ToxCont2"].ToString().Trim();
            cmd.Parameters.Add ("@ToxicCon_2", SqlDbType.VarChar , 30).Value= ViewState["ToxValue2"].ToString().Trim();
            cmd.Parameters.Add ("@Toxic_No_3", SqlDbType.VarChar , 5).Value= ViewState["ToxCont3"].ToString().Trim();
            cmd.Parameters.Add ("@ToxicCon_3", SqlDbType.VarChar, 30).Value = ViewState["ToxValue3"].ToString().Trim();
            if (tbOPerNo.Text != "")
            {
                cmd.Parameters.Add("@GOPType", SqlDbType.Char, 1).Value = GetPerno(tbOPerNo.Text)[1].Trim();
                cmd.Parameters.Add("@GOPer_No", SqlDbType.NVarChar, 50).Value = GetPerno(tbOPerNo.Text)[0].Trim();
            }
            else
            {
                cmd.Parameters.Add("@GOPType", SqlDbType.Char, 1).Value = "";
                cmd.Parameters.Add("@GOPer_No", SqlDbType.NVarChar, 50).Value = "";
            }
            cmd.Parameters.Add ("@GOC_No", SqlDbType.Char, 8).Value = tbOC_No.Text.Trim();
            cmd.Parameters.Add ("@GOName", SqlDbType.NVarChar, 50).Value = tbOCName.Text.Trim();
            cmd.Parameters.Add ("@GOAddr", SqlDbType.NVarChar, 100).Value = tbOAddr.Text.Trim();
            cmd.Parameters.Add ("@GOCIP", SqlDbType.Char, 8).Value = tbOCIP.Text.Trim();
            cmd.Parameters.Add ("@GOEc", SqlDbType.NVarChar, 50).Value = tbOEmConP.Text.Trim();
            cmd.Parameters.Add("@GOETel_Area", SqlDbType.NVarChar, 3).Value = tbOTelLNo.Text.Trim();
            cmd.Parameters.Add("@GOETel_No", SqlDbType.NVarChar, 8).Value = tbOTNo.Text.Trim();
            cmd.Parameters.Add("@GOETel_Exit", SqlDbType.NVarChar, 8).Value = tbOTLExit.Text.Trim();
            cmd.Parameters.Add ("@GOEmail", SqlDbType.NVarChar, 50).Value = tbOEmail.Text.Trim();
            //rbltMoveType
            if (rbltMoveType.SelectedIndex == 0)
                cmd.Parameters.Add("@MoveType", SqlDbType.NVarChar, 4).Value = "ID";
            else if (rbltMoveType.SelectedIndex == 1)
                cmd.Parameters.Add("@MoveType", SqlDbType.NVarChar, 4).Value = "OD";
            else if (rbltMoveType.SelectedIndex == 2)
                cmd.Parameters.Add("@MoveType", SqlDbType.NVarChar, 4).Value = "OP";
            else if (rbltMoveType.SelectedIndex == 3)
                cmd.Parameters.Add("@MoveType", SqlDbType.NVarChar, 4).Value = "AD";
            else if (rbnlCommu.SelectedIndex == 4)
                cmd.Parameters.Add("@MoveType", SqlDbType.NVarChar, 4).Value = "ZNB";
            // Just above, move-type index 0, 1, 2 and 3 become ID, OD, OP and AD, and channel
            // index 4 with no move type becomes ZNB. The carrier parameters call GetGMAddrTel once
            // each and take one position: 0 name, 1-9 address parts, 10 contact, 11-13 phone area,
            // number and extension.
            cmd.Parameters.Add("@GMName", SqlDbType.NVarChar, 50).Value = GetGMAddrTel(rbltMoveType)[0].Trim();
            cmd.Parameters.Add("@GMAddr_City", SqlDbType.NVarChar, 6).Value = GetGMAddrTel(rbltMoveType)[1].Trim();
            cmd.Parameters.Add("@GMAddr_Town", SqlDbType.NVarChar, 12).Value = GetGMAddrTel(rbltMoveType)[2].Trim(); //運送人 行政區
            cmd.Parameters.Add("@GMAddr_Road", SqlDbType.NVarChar, 50).Value = GetGMAddrTel(rbltMoveType)[3].Trim(); //運送人 路 
            cmd.Parameters.Add("@GMAddr_Village", SqlDbType.NVarChar, 50).Value = GetGMAddrTel(rbltMoveType)[4].Trim(); //運送人 村 
            cmd.Parameters.Add("@GMAddr_Neighbor", SqlDbType.VarChar, 5).Value = GetGMAddrTel(rbltMoveType)[5].Trim(); //運送人 鄰 
            cmd.Parameters.Add("@GMAddr_Lane", SqlDbType.VarChar, 5).Value = GetGMAddrTel(rbltMoveType)[6].Trim(); //運送人 巷 
            cmd.Parameters.Add("@GMAddr_No", SqlDbType.VarChar, 5).Value = GetGMAddrTel(rbltMoveType)[7].Trim(); //運送人 之 
            cmd.Parameters.Add("@GMAddr_Floor", SqlDbType.VarChar, 5).Value = GetGMAddrTel(rbltMoveType)[8].Trim(); //運送人 樓 
            cmd.Parameters.Add("@GMAddr_Room", SqlDbType.VarChar, 5).Value = GetGMAddrTel(rbltMoveType)[9].Trim(); //運送人 室 
            cmd.Parameters.Add("@GMEc", SqlDbType.NVarChar, 50).Value = GetGMAddrTel(rbltMoveType)[10].Trim();
            cmd.Parameters.Add("@GMETel_Area", SqlDbType.VarChar, 3).Value = GetGMAddrTel(rbltMoveType)[11].Trim();
            cmd.Parameters.Add("@GMETel_No", SqlDbType.VarChar, 8).Value = GetGMAddrTel(rbltMoveType)[12].Trim();
            cmd.Parameters.Add("@GMETel_Exit", SqlDbType.VarChar , 8).Value= GetGMAddrTel(rbltMoveType)[13].Trim();
            if (tbAPerNo.Text != "")
            {
                cmd.Parameters.Add ("@GAPType", SqlDbType.Char, 1).Value = GetPerno(tbAPerNo.Text)[1].Trim();
                cmd.Parameters.Add("@GAPer_No", SqlDbType.NVarChar, 50).Value = GetPerno(tbAPerNo.Text)[0].Trim();
            }
            else
            {
                cmd.Parameters.Add("@GAPType", SqlDbType.Char, 1).Value = "";
                cmd.Parameters.Add("@GAPer_No", SqlDbType.NVarChar, 50).Value = "";
            }
            cmd.Parameters.Add ("@GAC_No", SqlDbType.Char, 8).Value = tbAC_No.Text.Trim();
            cmd.Parameters.Add ("@GAName", SqlDbType.NVarChar, 50).Value = tbACName.Text.Trim();
            cmd.Parameters.Add ("@GAAddr", SqlDbType.NVarChar, 100).Value = tbAAddr.Text.Trim();
            cmd.Parameters.Add ("@GACnP", SqlDbType.NVarChar, 50).Value = tbAConP.Text.Trim();
            cmd.Parameters.Add("@GACTel_Area", SqlDbType.VarChar, 3).Value = tbATelLNo.Text.Trim();
            cmd.Parameters.Add("@GACTel_No", SqlDbType.VarChar, 8).Value = tbATNo.Text.Trim();
            cmd.Parameters.Add("@GACTel_Exit", SqlDbType.VarChar, 8).Value = tbATLExit.Text.Trim();
            cmd.Parameters.Add ("@GAEmail", SqlDbType.NVarChar, 50).Value = tbAEmail.Text.Trim();
            cmd.Parameters.Add ("@StartPtC_No", SqlDbType.Char, 8).Value = tbStartC_No.Text.Trim();
            // GetStartEndAddrTel returns {name, address}, chosen by which radio list is passed in
            // and whether its first item is selected.
            cmd.Parameters.Add ("@StartPtName", SqlDbType.NVarChar, 50).Value = GetStartEndAddrTel(rbltStartPCheck)[0].Trim();
            cmd.Parameters.Add ("@StartPtAddr", SqlDbType.NVarChar, 150).Value = GetStartEndAddrTel(rbltStartPCheck)[1].Trim();
            cmd.Parameters.Add("@EndPtC_No", SqlDbType.Char, 8).Value = tbEndC_No.Text.Trim();
            cmd.Parameters.Add("@EndPtName", SqlDbType.NVarChar, 50).Value = GetStartEndAddrTel(rbltEndPCheck)[0].Trim();
            cmd.Parameters.Add("@EndPtAddr", SqlDbType.NVarChar, 150).Value = GetStartEndAddrTel(rbltEndPCheck)[1].Trim();
            cmd.Parameters.Add ("@ApplyName", SqlDbType.NVarChar, 50).Value = tbKeyinName.Text.Trim();
            cmd.Parameters.Add ("@AppDate", SqlDbType.SmallDateTime).Value = DateTime.Now.ToString().Trim();
            // The key-in name stored in the header is the Session PlaceNo value, not the name
            // typed on the form.
            cmd.Parameters.Add ("@KeyinName", SqlDbType.NVarChar, 50).Value = Session["PlaceNo"].ToString().Trim();
            cmd.Parameters.Add ("@KeyinDate", SqlDbType.SmallDateTime).Value = DateTime.Now.ToString().Trim();
            cmd.Parameters.Add("@TrPlan", SqlDbType.VarChar, 30).Value = Session["TrPlan"].ToString();
            cmd.Parameters.Add("@ExDoc", SqlDbType.VarChar, 30).Value = Session["ExDoc"].ToString();
            if (action == "S")
                cmd.Parameters.Add("@DvePnBkWay", SqlDbType.VarChar, 10).Value = "電子檔";
            else if (action == "V")
                cmd.Parameters.Add("@DvePnBkWay", SqlDbType.VarChar, 10).Value = "電子檔";
            else
                cmd.Parameters.Add("@DvePnBkWay", SqlDbType.VarChar, 10).Value = "電子檔";
            // GrantState is given the bare permit numbers from tbWdPerno and tbOPerNo. Index 0 is
            // the flow state and index 1 the handler, so it is evaluated once for each of the two
            // parameters.
            cmd.Parameters.Add("@State", SqlDbType.Char, 1).Value = GrantState(GetPerno(tbWdPerno.Text)[0], GetPerno(tbOPerNo.Text)[0])[0].Trim();
            // ListState keeps the stored state of an existing header (Dt_AppData1 row 0) and
            // otherwise the newly computed state. The V branch uses it to choose the exchange
            // action.
            if (Session["Dt_AppData1"] != null && ((DataTable)Session["Dt_AppData1"]).Rows.Count > 0)
                Session["ListState"] = ((DataTable)Session["Dt_AppData1"]).Rows[0]["State"].ToString();
            else
                Session["ListState"] = cmd.Parameters["@State"].Value.ToString();
            cmd.Parameters.Add("@Handler", SqlDbType.VarChar, 50).Value = GrantState(GetPerno(tbWdPerno.Text)[0], GetPerno(tbOPerNo.Text)[0])[1].Trim();
            cmd.Parameters.Add("@HandleDate", SqlDbType.DateTime).Value = DateTime.Now.ToString().Trim();
            // For a change filing, @OldListNo is the old number and ViewState OldListNo joined by
            // *, when CheckbasedataModtime finds changed base data, or by ; when it finds none.
            if (ckbAppType.Checked)
                if (CheckbasedataModtime())
                    cmd.Parameters.Add("@OldListNo", SqlDbType.VarChar, 500).Value = tbOldAppNo.Text.Trim() + "*" + ViewState["OldListNo"].ToString().Trim();
                else
                    cmd.Parameters.Add("@OldListNo", SqlDbType.VarChar, 500).Value = tbOldAppNo.Text.Trim() + ";" + ViewState["OldListNo"].ToString().Trim();

            // The connection is opened only after all parameters exist. The lookups above use
            // their own Fill calls, which open and close the connection by themselves.
            ToxicConn.Open ();
            // The import/export parameters start empty. N inserts these empty values, and V
            // overwrites them below.
            cmd.Parameters.Add("@ListIENo1", SqlDbType.Char, 9).Value = "";
            cmd.Parameters.Add("@ListIENo2", SqlDbType.Char, 4).Value = "";
            cmd.Parameters.Add("@ListIENo3", SqlDbType.Char, 1).Value = "";
            #region
            switch (action)
            {
                case "S":  //批次存檔
                    // Header and movement statements go to the server as one batch in a single
                    // ExecuteNonQuery.
                    cmd.CommandText = InsertApp1Data("S") + InsertApp2Data("S", 0);
                    cmd.ExecuteNonQuery();
                    break;
                case "N":
                    cmd.CommandText = InsertApp1Data("N") + InsertApp2Data("N", 0);
                    cmd.ExecuteNonQuery();
                    break;
                case "V":  //暫存按鈕

                    // A stored V filing reuses the number shown in lieno, keeps a copy in
                    // ViewState for the exchange call below, and updates the rows in place.
                    if (_Dt_AppData2.Rows[0]["AutoNumber"].ToString() != "")
                    {
                        cmd.Parameters["@ListIENo1"].Value = listNoIENo.Substring(0, 9);
                        cmd.Parameters["@ListIENo2"].Value = listNoIENo.Substring(9, 4);
                        cmd.Parameters["@ListIENo3"].Value = listNoIENo.Substring(13, 1);
                        ViewState["ListIENo1"] = ((Label)this.FindControl("lieno")).Text.Substring(0, 9);
                        ViewState["ListIENo2"] = ((Label)this.FindControl("lieno")).Text.Substring(9, 4);
                        ViewState["ListIENo3"] = ((Label)this.FindControl("lieno")).Text.Substring(13, 1);
                        cmd.CommandText = InsertApp1Data("V") + InsertApp2Data("V", 0);
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        // A new V filing gets one import/export number that every movement row
                        // shares. Each row then receives its own list number from AutoListNo and
                        // its own header insert.
                        string[] ListIENo = AutoListIENo();
                        ViewState["ListIENo1"] = ListIENo[0];
                        ViewState["ListIENo2"] = ListIENo[1];
                        ViewState["ListIENo3"] = ListIENo[2];
                        
                        cmd.Parameters["@ListIENo1"].Value = ListIENo[0];
                        cmd.Parameters["@ListIENo2"].Value = ListIENo[1];
                        cmd.Parameters["@ListIENo3"].Value = ListIENo[2];
                        for (int i = 0; i < _Dt_AppData2.Rows.Count; i++)
                        {
                            string[] M3NO =AutoListNo();
                            cmd.Parameters ["@ListNo1"].Value = M3NO[0];
                            cmd.Parameters ["@ListNo2"].Value = M3NO[1];
                            cmd.Parameters ["@ListNo3"].Value = M3NO[2];
                            cmd.Parameters ["@ListNo4"].Value = M3NO[3];
                            cmd.Parameters ["@ListNo5"].Value = M3NO[4];
                            // The generated number is written back into the session row's Mno.
                            // InsertApp2Data("V") later splits it into list-number parts for that
                            // row, so the movement inserts must run after this loop.
                            _Dt_AppData2.Rows[i]["Mno"] = M3NO[0] + M3NO[1]+ M3NO[2]+ M3NO[3]+ M3NO[4];
                            cmd.CommandText = InsertApp1Data("V");
                            cmd.ExecuteNonQuery();
                        }
                        cmd.CommandText = InsertApp2Data("V", 0);
                        cmd.ExecuteNonQuery();
                    }
                    try
                    {
                        // State G with an existing header sends 修改, G without one sends 新增, and
                        // any other state sends 刪除. All three use the 14-character number kept in
                        // ViewState. Any exception sets EPSTF to Error instead of stopping the
                        // save.
                        if (Session["ListState"].ToString() == "G")
                            if (Session["Dt_AppData1"] != null && ((DataTable)Session["Dt_AppData1"]).Rows.Count > 0)
                                wsTradeData(ViewState["ListIENo1"].ToString() + ViewState["ListIENo2"].ToString() + ViewState["ListIENo3"].ToString(), "", "修改", "X");
                            else
                                wsTradeData(ViewState["ListIENo1"].ToString() + ViewState["ListIENo2"].ToString() + ViewState["ListIENo3"].ToString(), "", "新增", "X");
                        else
                            wsTradeData(ViewState["ListIENo1"].ToString() + ViewState["ListIENo2"].ToString() + ViewState["ListIENo3"].ToString(), "", "刪除", "X");
                    }
                    catch (Exception)
                    {
                        Session["EPSTF"] = "Error";
                    }
                    // Stores Session EPSTF into EPSState of every header carrying that
                    // import/export number. The command keeps all earlier parameters and gains two
                    // more, so Session EPSTF must hold a value here.
                    cmd.CommandText = "update list6app_1 set EPSState=@EPSState where listieno1+listieno2+listieno3=@ListIENoAll";
                    cmd.Parameters.Add("@EPSState", SqlDbType.NVarChar).Value = Session["EPSTF"].ToString();
                    cmd.Parameters.Add("@ListIENoAll", SqlDbType.NVarChar).Value = ViewState["ListIENo1"].ToString() + ViewState["ListIENo2"].ToString() + ViewState["ListIENo3"].ToString();
                    cmd.ExecuteNonQuery();
                    break;
                default:
                    break;
            }
            ToxicConn.Close();
            #endregion
            #endregion
        }
        #endregion

        #region InsertApp1Data
        /// <summary>
        /// 判斷插入ListApp1那一種SQl語法
        /// </summary>
        public string InsertApp1Data(string stract)
        {
            // Only builds header SQL text and runs nothing. It depends on the parameter names
            // ExecInsert adds to its command, and it reads the form through PageInit.
            PageInit ();
            string sqlCmd = "";
            DataTable _Dt_AppData2 = (DataTable)Session["Dt_AppData2"];
            // If the first movement row is already stored, the header exists. The old header whose
            // joined list number equals tbOldAppNo is copied to List6App_1_log with GETDATE() and
            // is then updated.
            if (_Dt_AppData2.Rows[0]["AutoNumber"].ToString() != "")
            {
                #region Log
                sqlCmd += " Insert into List6App_1_log (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5 ," +
                          "ListIENo1, ListIENo2, ListIENo3, MTime, " +
                          " SelfDesNo, AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, " +
                          " Toxic_No_3, ToxicCon_3, CCC_Code, GOPType, GOPer_No, GOC_No, GOCIP, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, " +
                          " GOEmail, MoveType, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, " +
                          " GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit, GAPType, GAPer_No, GAC_No, GAName, GAAddr, GACnP, " +
                          " GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, StartPtC_No, StartPtName, StartPtAddr, EndPtC_No, EndPtName, EndPtAddr, " +
                          " ApplyName, KeyinName, AppDate, KeyinDate, State, DvePnBkWay, HandleDate, Handler, OldListNo, Note, LogDate) " +
                          " select AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5,ListIENo1, ListIENo2, ListIENo3, MTime, SelfDesNo, AppType, " +
                          " WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, " +
                          " CCC_Code, GOPType, GOPer_No, GOC_No, GOCIP, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, MoveType, GMName, " +
                          " GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, " +
                          " GMETel_Area, GMETel_No, GMETel_Exit, GAPType, GAPer_No, GAC_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, " +
                          " GAEmail, StartPtC_No, StartPtName, StartPtAddr, EndPtC_No, EndPtName, EndPtAddr, " +
                          " ApplyName, KeyinName, AppDate, KeyinDate, State, DvePnBkWay, HandleDate, Handler, OldListNo,Note,GETDATE() from List6App_1 " +
                          " Where (ListNo1+ListNo2+ListNo3+ListNo4+ListNo5)='" + SqlText(tbOldAppNo.Text) + "' ";
                #endregion
                // The update leaves the list and import/export numbers, MTime, State, OldListNo,
                // the three toxic pairs, and the owner's permit, number, name, address and email
                // as stored.
                sqlCmd += "Update List6App_1 Set " +
                "	SelfDesNo = @SelfDesNo  , GOEc=@GOEc , GOETel_Area = @GOETel_Area,GOETel_No=@GOETel_No,GOETel_Exit=@GOETel_Exit,AppType = @AppType  , WayType = @WayType  , PackType = @PackType  ,  " +//輸送相關聯絡人
                "	GSPType = @GSPType  , GSPer_No = @GSPer_No  , GoodsName = @GoodsName  , ConUnit = @ConUnit  , MoveType = @MoveType  ,GMName = @GMName  ,GMAddr_City = @GMAddr_City  ," +//運送資料
                "	GMAddr_Town= @GMAddr_Town  , GMAddr_Road= @GMAddr_Road  , GMAddr_Village= @GMAddr_Village  , GMAddr_Neighbor= @GMAddr_Neighbor , GMAddr_Lane= @GMAddr_Lane , GMAddr_No= @GMAddr_No  , " +
                "	GMAddr_Floor= @GMAddr_Floor  , GMAddr_Room= @GMAddr_Room  , GMEc= @GMEc  , GMETel_Area= @GMETel_Area , GMETel_No= @GMETel_No  , GMETel_Exit= @GMETel_Exit  ,  " +
                "	GAPType= @GAPType  , GAPer_No= @GAPer_No  ,GAC_No = @GAC_No , GAName= @GAName  , GAAddr= @GAAddr  , GACnP= @GACnP  , GACTel_Area= @GACTel_Area  ," +
                "	GACTel_No= @GACTel_No  , GACTel_Exit= @GACTel_Exit  , GAEmail= @GAEmail  , StartPtC_No= @StartPtC_No  , StartPtName= @StartPtName  ," +
                "	StartPtAddr= @StartPtAddr  , EndPtC_No= @EndPtC_No  , EndPtName= @EndPtName  , EndPtAddr= @EndPtAddr  ,ApplyName= @ApplyName  , KeyinName= @KeyinName  , TrPlan = @TrPlan  , ExDoc = @ExDoc  ," +
                "	AppDate= @AppDate  , KeyinDate= @KeyinDate  , DvePnBkWay= @DvePnBkWay  , HandleDate= @HandleDate  , Handler= @Handler  , CCC_Code=@CCCCode  , GOCIP=@GOCIP  ";
                // S and N find the header by the five list-number parts, and V by the three
                // import/export parts; any other action code throws.
                switch (stract)
                {
                    case "S":
                    case "N":
                        sqlCmd += "Where ListNo1 = @ListNo1 And ListNo2 = @ListNo2 And ListNo3 = @ListNo3 And ListNo4 = @ListNo4 And ListNo5 = @ListNo5 ";
                        break;
                    case "V":
                        sqlCmd += "Where ListIENo1 = @ListIENo1 And ListIENo2 = @ListIENo2 And ListIENo3 = @ListIENo3 ";
                        break;
                    default:
                        throw new Exception("參數超出系統設定");
                }
            }
            else if (stract == "V")
                sqlCmd += " Insert into List6App_1 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, ListIENo1, ListIENo2, ListIENo3, CCC_Code,   "+ 
                    "  MTime, SelfDesNo, AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1,   "+ 
                    "	Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, GOPType, GOPer_No, GOC_No, GOCIP, GOName, GOAddr, GOEc,   "+ 
                    "	GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, MoveType, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road,   "+ 
                    "	GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area,   "+ 
                    "	GMETel_No, GMETel_Exit,GAPType,GAPer_No, GAC_No,GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit,   "+ 
                    "	GAEmail, StartPtC_No, StartPtName, StartPtAddr, EndPtC_No, EndPtName, EndPtAddr, ApplyName, KeyinName, AppDate,    "+ 
                    "	KeyinDate, State, DvePnBkWay, HandleDate, Handler , TrPlan , ExDoc ) VALUES(NewID(), @ListNo1, @ListNo2, @ListNo3, @ListNo4, @ListNo5,   "+
                    "	@ListIENo1, @ListIENo2, @ListIENo3, @CCCCode,  @MTime, " +
                    "	@SelfDesNo, @AppType, @WayType, @PackType, @GSPType, @GSPer_No, @GoodsName, @ConUnit, @Toxic_No_1, @ToxicCon_1,   "+ 
                    "	@Toxic_No_2, @ToxicCon_2, @Toxic_No_3, @ToxicCon_3, @GOPType, @GOPer_No, @GOC_No, @GOCIP, @GOName, @GOAddr,  "+ 
                    "	@GOEc, @GOETel_Area, @GOETel_No, @GOETel_Exit, @GOEmail, @MoveType, @GMName, @GMAddr_City, @GMAddr_Town,  "+ 
                    "	@GMAddr_Road, @GMAddr_Village, @GMAddr_Neighbor, @GMAddr_Lane, @GMAddr_No, @GMAddr_Floor, @GMAddr_Room,  "+ 
                    "	@GMEc, @GMETel_Area, @GMETel_No, @GMETel_Exit, @GAPType, @GAPer_No, @GAC_No,@GAName, @GAAddr, @GACnP, @GACTel_Area,  "+ 
                    "	@GACTel_No, @GACTel_Exit, @GAEmail, @StartPtC_No, @StartPtName, @StartPtAddr, @EndPtC_No, @EndPtName, @EndPtAddr, @ApplyName,   "+ 
                    "	@KeyinName, @AppDate, @KeyinDate, @State, @DvePnBkWay, @HandleDate, @Handler , @TrPlan , @ExDoc )";
            else if (stract == "N")
                sqlCmd += " Insert into List6App_1 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, ListIENo1, ListIENo2, ListIENo3, MTime, " +
                    " SelfDesNo, AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, " +
                    " ToxicCon_2, Toxic_No_3, ToxicCon_3, GOPType, GOPer_No, GOC_No, GOCIP, GOName, GOAddr, GOEc, GOETel_Area, " +
                    " GOETel_No, GOETel_Exit, GOEmail, MoveType, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, " +
                    " GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, " +
                    " GMETel_Exit,GAPType,GAPer_No, GAC_No,GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, "+
                    " StartPtC_No, StartPtName, StartPtAddr, EndPtC_No, EndPtName, EndPtAddr, ApplyName, KeyinName, AppDate, KeyinDate, " +
                    " State, DvePnBkWay, HandleDate, Handler , TrPlan , ExDoc ) " +
                    " VALUES(NewID(), @ListNo1, @ListNo2, @ListNo3, @ListNo4, @ListNo5, " +
                    " @ListIENo1, @ListIENo2, @ListIENo3, @MTime, " +
                    " @SelfDesNo, @AppType, @WayType, @PackType, @GSPType, @GSPer_No, @GoodsName, @ConUnit, @Toxic_No_1, @ToxicCon_1, " +
                    " @Toxic_No_2, @ToxicCon_2, @Toxic_No_3, @ToxicCon_3, @GOPType, @GOPer_No, @GOC_No, @GOCIP, @GOName, @GOAddr, @GOEc, " +
                    " @GOETel_Area, @GOETel_No, @GOETel_Exit, @GOEmail, @MoveType, @GMName, @GMAddr_City, @GMAddr_Town, @GMAddr_Road, " +
                    " @GMAddr_Village, @GMAddr_Neighbor, @GMAddr_Lane, @GMAddr_No, @GMAddr_Floor, @GMAddr_Room, @GMEc, @GMETel_Area, " +
                    " @GMETel_No, @GMETel_Exit, @GAPType, @GAPer_No, @GAC_No,@GAName, @GAAddr, @GACnP, @GACTel_Area, @GACTel_No, @GACTel_Exit, " +
                    " @GAEmail, @StartPtC_No, @StartPtName, @StartPtAddr, @EndPtC_No, @EndPtName, @EndPtAddr, @ApplyName, @KeyinName, @AppDate, " +
                    " @KeyinDate, @State, @DvePnBkWay, @HandleDate, @Handler , @TrPlan , @ExDoc )";
            else
                sqlCmd += " Insert into List6App_1 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MTime, SelfDesNo, AppType, WayType, " +
                    " PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, " +
                    " GOPType, GOPer_No, GOC_No, GOCIP, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, MoveType, GMName, " +
                    " GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, " +
                    " GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit,GAPType,GAPer_No, GAC_No,GAName, GAAddr, GACnP, GACTel_Area, " +
                    " GACTel_No, GACTel_Exit, GAEmail, StartPtC_No, StartPtName, StartPtAddr, EndPtC_No, EndPtName, EndPtAddr, ApplyName, " +
                    " KeyinName, AppDate, KeyinDate, State, DvePnBkWay, HandleDate, Handler , TrPlan , ExDoc ) " +
                    " VALUES(NewID(), @ListNo1, @ListNo2, @ListNo3, @ListNo4, @ListNo5, @MTime, @SelfDesNo, @AppType, @WayType, @PackType, " +
                    " @GSPType, @GSPer_No, @GoodsName, @ConUnit, @Toxic_No_1, @ToxicCon_1, @Toxic_No_2, @ToxicCon_2, @Toxic_No_3, @ToxicCon_3, " +
                    " @GOPType, @GOPer_No, @GOC_No, @GOCIP, @GOName, @GOAddr, @GOEc, @GOETel_Area, @GOETel_No, @GOETel_Exit, @GOEmail, " +
                    " @MoveType, @GMName, @GMAddr_City, @GMAddr_Town, @GMAddr_Road, @GMAddr_Village, @GMAddr_Neighbor, @GMAddr_Lane, " +
                    " @GMAddr_No, @GMAddr_Floor, @GMAddr_Room, @GMEc, @GMETel_Area, @GMETel_No, @GMETel_Exit, @GAPType, @GAPer_No, " +
                    " @GAC_No,@GAName, @GAAddr, @GACnP, @GACTel_Area, @GACTel_No, @GACTel_Exit, @GAEmail, @StartPtC_No, @StartPtName, " +
                    " @StartPtAddr, @EndPtC_No, @EndPtName, @EndPtAddr, @ApplyName, @KeyinName, @AppDate, @KeyinDate, @State, @DvePnBkWay, " +
                    " @HandleDate, @Handler ,  @TrPlan , @ExDoc  )";
            // New headers get NewID() as AutoNumber. V inserts the list number, the import/export
            // number and the CCC code. N inserts both numbers but no CCC code. Any other code, S
            // included, inserts only the list number.
            return sqlCmd;
        }
        #endregion

        #region InsertApp2Data
        /// <summary>
        /// 判斷插入ListApp2那一種SQL語法
        /// </summary>
        /// <param name="stract">N:新增 V:暫存修改  S:批次存檔</param>
        /// <param name="intLoopNum">次數</param>
        public string InsertApp2Data(string stract, int intLoopNum)
        {
            // Builds the movement-row SQL for the command ExecInsert runs. It reads Dt_AppData2
            // from Session and embeds row values as quoted literals through SqlText.
            PageInit();

             
            string sqlCmd = "";
            string strOldAppNo= tbOldAppNo.Text.Trim();
            // The movement rows of the old filing are copied to List6App_2_log only when the old
            // number is 22 uppercase letters or digits, or EPJ followed by 11. The same pattern
            // limits what is placed inside the quoted literal.
            if (System.Text.RegularExpressions.Regex.IsMatch(strOldAppNo, @"^([0-9A-Z]{22}|EPJ[A-Z0-9]{11})$"))
            {
                sqlCmd += "Insert Into List6App_2_log (  " +
                    "	AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5,  " +
                    "	MoveDate, MoveWt, 	WtUnit, MoveCarNo, LogDate, ModItem) Select  " +
                    "	A.AutoNumber, A.ListNo1, A.ListNo2, A.ListNo3, A.ListNo4, A.ListNo5, A.MoveDate, A.MoveWt ,  " +
                    "	A.WtUnit, A.MoveCarNo, GETDATE(), A.ModItem From List6App_2 A Join List6App_1 B On  " +
                    "	A.ListNo1 = B.ListNo1 And A.ListNo2 = B.ListNo2 And A.ListNo3 = B.ListNo3 And  " +
                    "	A.ListNo4 = B.ListNo4 And A.ListNo5 = B.ListNo5 ";
                // An EPJ number matches the header's joined import/export parts; a 22-character
                // one matches its joined list-number parts.
                if (System.Text.RegularExpressions.Regex.IsMatch(strOldAppNo, "^EPJ[A-Z0-9]{11}$"))
                    sqlCmd +=" Where B.ListIENo1 + B.ListIENo2 + B.ListIENo3 = '" + strOldAppNo + "'; ";
                else
                    sqlCmd +=" Where B.ListNo1 + B.ListNo2 + B.ListNo3 + B.ListNo4 + B.ListNo5	= '" + strOldAppNo + "'; ";
            }
            if (stract == "N" || stract=="S" )
            {
                DataTable _Dt_AppData2 = (DataTable)Session["Dt_AppData2"];
                string _AutoNumber = string.Empty;
                int intloop=_Dt_AppData2.Rows.Count ;
                // S writes only the first movement row; N writes every row in the session table.
                if (stract=="S")
                    intloop=1;
                for (int i = 0; i < intloop; i++)
                {
                    _AutoNumber = _Dt_AppData2.Rows[i]["AutoNumber"].ToString().Trim();
                    // Rows without an AutoNumber are inserted under the command's @ListNo values,
                    // so all new rows of one N call share one list number. CarKind comes from the
                    // radio buttons, not from the row.
                    if (_AutoNumber =="") {
                        sqlCmd +=  "Insert into List6App_2 ( " +
                        "		AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, " +
                        "		MoveDate, MoveWt, WtUnit, MoveCarNo, ModItem, CarKind ) Values ( " +
                        " 		NewID() , @ListNo1 , @ListNo2, @ListNo3, @ListNo4, @ListNo5, " +
                        "		'"+SqlText(_Dt_AppData2.Rows[i]["MoveDate"])+"' , '"+SqlText(_Dt_AppData2.Rows[i]["MoveWt"])+"' , '"+SqlText(_Dt_AppData2.Rows[i]["WtUnit"])+"' , " +
                        "		'"+SqlText(_Dt_AppData2.Rows[i]["MCarNo"])+"' , '"+SqlText(_Dt_AppData2.Rows[i]["ModItem"])+"', '"+chkCarKind()+"' ); " ;
                    }else{
                        // Stored rows are updated by AutoNumber. WtUnit and ModItem stay as
                        // stored, and CarKind is set from the current radio buttons.
                        sqlCmd +=  "Update List6App_2 Set " +
                                   "	MoveDate = '"+SqlText(_Dt_AppData2.Rows[i]["MoveDate"].ToString().Trim())+"' , " +
                                   "	MoveWt = '"+SqlText(_Dt_AppData2.Rows[i]["MoveWt"].ToString().Trim())+"' , " +
                                   "	MoveCarNo = '"+SqlText(_Dt_AppData2.Rows[i]["MCarNo"].ToString().Trim())+"' , " +
                                   "	CarKind = '"+chkCarKind() +"' Where AutoNumber = '"+SqlText(_AutoNumber)+"';\r\n " ;
                     
                    }
                }
            }
            if (stract == "V")
            {
                DataTable _Dt_AppData2 = (DataTable)Session["Dt_AppData2"];
                string _AutoNumber = string.Empty;
                string strValidDate = string.Empty;
                for (int i = 0; i < _Dt_AppData2.Rows.Count; i++)
                {
                    _AutoNumber = _Dt_AppData2.Rows[i]["AutoNumber"].ToString().Trim();
                    strValidDate = _Dt_AppData2.Rows[i]["ValidDate"].ToString().Trim();
                    // An empty ValidDate becomes the unquoted SQL keyword Null; any other value
                    // becomes a quoted literal, e.g. 2009/12/31 becomes '2009/12/31'.
                    if (strValidDate == "")
                        strValidDate = "Null";
                    else
                        strValidDate = "'" + SqlText(strValidDate) + "'";
                    if (_AutoNumber != "")
                    {
                        sqlCmd +=  "Update List6App_2 Set " +
                                   "	MoveDate = '"+SqlText(_Dt_AppData2.Rows[i]["MoveDate"].ToString().Trim())+"' , " +
                                   "	MoveWt = '"+SqlText(_Dt_AppData2.Rows[i]["MoveWt"].ToString().Trim())+"' , " +
                                   "	MoveCarNo = '"+SqlText(_Dt_AppData2.Rows[i]["MCarNo"].ToString().Trim())+"', " +
                                   "	CarKind = '"+chkCarKind() +"' ,  ValidDate = "+strValidDate+" Where AutoNumber = '"+SqlText(_AutoNumber) +"';\r\n " ;
                     
                    }
                    else
                    {
                        // New V rows take their list number from Mno, which ExecInsert fills. Only
                        // a 22-character Mno is split 2+8+5+3+4 as in ListNo1 to ListNo5; any
                        // other length adds no statement for that row.
                        string strMno = _Dt_AppData2.Rows[i]["Mno"].ToString().Trim();
                        if (strMno.Length == 22)
                        {
                            string[] strsrTemp = new string[] { "", strMno.Substring(0, 2), strMno.Substring(2, 8), strMno.Substring(10, 5), strMno.Substring(15, 3), strMno.Substring(18, 4) };
                            sqlCmd +=  "Insert into List6App_2 ( " +
                                        "		AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, " +
                                        "		MoveDate, MoveWt, WtUnit, MoveCarNo, ModItem, CarKind , ValidDate ) Values ( " +
                                        " 		NewID() , '" + SqlText(strsrTemp[1]) + "' , '" + SqlText(strsrTemp[2]) + "' , '" + SqlText(strsrTemp[3]) + "', '" + SqlText(strsrTemp[4]) + "' , '" + SqlText(strsrTemp[5]) + "' , " +
                                        " 		'" + SqlText(_Dt_AppData2.Rows[i]["MoveDate"]) + "' , '" + SqlText(_Dt_AppData2.Rows[i]["MoveWt"]) + "' , '" + SqlText(_Dt_AppData2.Rows[i]["WtUnit"]) + "' , " +
                                        "		'" + SqlText(_Dt_AppData2.Rows[i]["MCarNo"]) + "' , '" + SqlText(_Dt_AppData2.Rows[i]["ModItem"]) + "', '" + chkCarKind() + "' , " + strValidDate + " ); ";
                        }
                    }
                }
            }
            return sqlCmd;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Hara
        /// becomes O''Hara; null becomes an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// The buttons are tested in order 1 to 4 and each later checked one overwrites the result,
        /// so the highest checked number wins. None checked gives an empty string.
        /// </summary>
        private string chkCarKind()
        {
            string kind = "";
            if (rbCarKind1.Checked)
                kind = "1";
            if (rbCarKind2.Checked)
                kind = "2";
            if (rbCarKind3.Checked)
                kind = "3";
            if (rbCarKind4.Checked)
                kind = "4";
            return kind;
        }

        #region chkDateByBlank  如果是空值填入無
        /// <summary>
        /// 如果是空值填入無
        /// </summary>
        private void chkDateByBlank()
        {
            // Labels are looked up as lb plus each suffix inside uc only, even when MtsUCShow
            // calls this. A missing label is skipped and an empty one shows 無.
            PageInit();
            string[] strControl = { "APerNo", "AC_No", "StartC_No", "EndC_No"
                                       , "MCarNo","MProfessedName"};

            for (int i = 0; i < strControl.Length; i++)
            {
                Control x = uc.FindControl("lb" + strControl[i]);
                if (x != null && ((Label)x).Text == "")
                    ((Label)x).Text = "無";
            }

        }
        #endregion

        #region 自動給Mno號碼
        /// <summary>
        /// 自動給Mno號碼
        /// </summary>
        public string[] AutoListNo()
        {
            // Builds a new 22-character list number from the start-point county code, the facility
            // number, ToxCont1, the current year and an id from usp_List6App_GetNew_ID. It also
            // stores GovNo in ViewState for GtStateCheck and sets FileListNo.
            PageInit();
            string GovNo = "";
            string strCounty = "";
            string toxiccont = "";
            DataTable dt = new DataTable();
            string strCmd = "";
            System.Text.RegularExpressions.Regex r1;

            // Start choice 0 reads the county from the owner's address, and choices 1 or 2 from
            // the typed start address. No selection leaves it empty, which fails below.
            switch (rbltStartPCheck.SelectedIndex )
            {
                case 0:
                    strCounty = tbOAddr.Text.Trim();
                    break;
                case 1:
                case 2:
                    strCounty = tbStartAddr.Text.Trim();
                    break;
            }
            r1 = new System.Text.RegularExpressions.Regex("^(台北縣|宜蘭縣|桃園縣|新竹縣|苗栗縣|台中縣|高雄市|彰化縣|南投縣|雲林縣|嘉義縣|台南縣|高雄縣|屏東縣|台東縣|花蓮縣|澎湖縣"
                                            + "|基隆市|新竹市|台中市|嘉義市|台北市|台南市|金門縣|連江縣)");

            try
            {
                // Result("$1") keeps only the leading county name, so an address beginning with
                // 台北市 yields 台北市. If Result throws, as it does without a match, the error becomes
                // a request to enter the county.
                strCounty = r1.Match(strCounty).Result("$1");
            }
            catch
            {
                throw new Exception("請輸入起運地點縣市");
            }
            if (strCounty == "")
                throw new Exception("請輸入起運地點縣市");
            // The county name must exist in GOVT as GOVABR, or Rows[0] throws. GOVNO becomes the
            // first list-number part and is kept in ViewState.
            strCmd = "Select GOVNO , GOVNAME , GOVABR FROM GOVT Where GOVABR=@GovAbr ";
            SqlDataAdapter myda = new SqlDataAdapter(strCmd, ToxicConn);
            myda.SelectCommand.Parameters.Add("@GovAbr", SqlDbType.NVarChar).Value = strCounty;
            myda.Fill(dt);

            GovNo = dt.Rows[0]["GOVNO"].ToString();
            ViewState["GovNo"] = GovNo;
            string FacNo = "";
            if (rbltOPerType.SelectedIndex == 0)
                FacNo = Session["FacNo"].ToString();
            else
                FacNo = Session["OFacNo"].ToString();
            // The facility number passed to the procedure and used as the second list-number part
            // comes from Session CNO.
            FacNo = Session["CNO"].ToString();

            toxiccont = ViewState["ToxCont1"].ToString();
            // Year is the current year minus 1911, padded to three digits, so 2010 gives 099.
            string Year = Convert.ToString(DateTime.Now.Year - 1911).PadLeft(3, '0');
            // The procedure returns the new four-character id through an output variable, which
            // the trailing SELECT turns into a result row named New_ID.
            strCmd = " Declare @@New_ID as Char(4) " +
                " Execute usp_List6App_GetNew_ID " +
                " @Fac_No,@Year,@SGVOT,@ToxicNo,@@New_ID OUTPUT " +
                " Select @@New_ID [New_ID] ";
           
            myda.SelectCommand.CommandText = strCmd;
            myda.SelectCommand.Parameters.Add("@Fac_No", SqlDbType.Char, 8).Value = FacNo;
            myda.SelectCommand.Parameters.Add("@Year", SqlDbType.Char, 3).Value = Year;
            myda.SelectCommand.Parameters.Add("@SGVOT", SqlDbType.Char, 2).Value = GovNo;
            myda.SelectCommand.Parameters.Add("@ToxicNo", SqlDbType.Char, 5).Value = toxiccont;
            // Fill appends to the same dt, so row 0 is still the GOVT row and the new id is read
            // from row 1.
            myda.Fill(dt);

            string New_ID = dt.Rows[1]["New_ID"].ToString();
            
            // The parts follow ListNo1 to ListNo5 order with widths 2+8+5+3+4 = 22. Any other
            // total means a part had an unexpected length, and the method throws.
            string[] str = new string[] { GovNo, FacNo, toxiccont, Year, New_ID };
            this.FileListNo = str[0] + str[1] + str[2] + str[3] + str[4];
            if (FileListNo.Length != 22 )
                throw new Exception("給號過程發生系統意外");
            return  str;


        }
        #endregion

        #region AutoListIENo 自動給ListIENo號碼
        public string[] AutoListIENo()
        {
            // Builds a new 14-character import/export number: EPJ2, a one-letter county code, an
            // import/export flag, the first three characters of ToxCont1, an id from
            // usp_List6App_GetNew_ID2 and a check digit from ChkID.
            PageInit();
            string EPJ2 = "EPJ2";
            string County = "";
            string strEtr = "";
            string Cty = "";
            
            // This list differs from the one in AutoListNo: it also accepts 行政院 as the leading
            // name.
            System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex("^(台北市|台中市|基隆市|台南市|高雄市|台北縣|宜蘭縣|桃園縣|嘉義市|新竹縣|苗栗縣|台中縣|南投縣|彰化縣|新竹市|雲林縣|嘉義縣|台南縣|高雄縣|屏東縣|花蓮縣|台東縣|金門縣|澎湖縣|行政院|連江縣)");

            // Start choice 0 uses the owner's address; any other choice, including none, uses the
            // typed start address.
            if (rbltStartPCheck.SelectedIndex == 0)
                Cty = tbOAddr.Text.Trim();//當地行政區域
            else
                Cty = tbStartAddr.Text.Trim();

            try
            {
                Cty = r1.Match(Cty).Result("$1");
            }
            catch
            {
                throw new Exception("請輸入起運地點縣市");
            }
            if (Cty == "")
                throw new Exception("請輸入起運地點縣市");

            strEtr = "Select COUNTY_CO,COUNTY_NA,id FROM C_COUNTY WHERE COUNTY_NA=@CountyName";
            
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(strEtr, ToxicConn);
                da.SelectCommand.Parameters.Add("@CountyName", SqlDbType.NVarChar).Value = Cty;
                DataTable dt = new DataTable();
                da.Fill(dt);
                // COUNTY_CO is passed as a one-character value, and ChkID converts that letter to
                // a number.
                County = dt.Rows[0]["COUNTY_CO"].ToString();
                string ImportOrExport = "";
                // Import/export index 2 gives flag 1; every other index, including no selection,
                // gives 2.
                if (rbnlImportExport.SelectedIndex == 2)
                    ImportOrExport = "1";
                else
                    ImportOrExport = "2";
                // Uses the first three characters of ToxCont1, so a code shorter than three
                // characters makes Substring throw.
                string ToxicNo =  this.ViewState ["ToxCont1"].ToString().Substring (0,3);
                da.SelectCommand.CommandText = " Declare @@New_ID as Char(4) " +
                                                   " Execute usp_List6App_GetNew_ID2 " +
                                                   " @EPJ2,@GOVTNo,@ImportExport,@ToxicNo,@@New_ID OUTPUT " +
                                                   " Select @@New_ID [New_ID] ";
                da.SelectCommand.Parameters.Add("@EPJ2", SqlDbType.Char, 4).Value = EPJ2;
                da.SelectCommand.Parameters.Add("@GOVTNo", SqlDbType.Char, 1).Value = County;
                da.SelectCommand.Parameters.Add("@ImportExport", SqlDbType.Char, 1).Value = ImportOrExport;
                da.SelectCommand.Parameters.Add("@ToxicNo", SqlDbType.Char, 3).Value = ToxicNo;
                    da.Fill(dt);
                    // As in AutoListNo, the second Fill appends to dt, so the new id sits in row 1
                    // behind the county row.
                    string LIN = dt.Rows[1]["New_ID"].ToString().Trim();
                    string ChkIDNumber = ChkID(EPJ2,County,ImportOrExport,ToxicNo,LIN);
                    // The first part is 4+1+1+3 = 9 characters; with the 4-character id and 1
                    // check digit, the total is 14, as the length check below requires.
                    string ListIENo1 = EPJ2 + County + ImportOrExport +ToxicNo;
                    string[] strReturn = new string[] { ListIENo1, LIN, ChkIDNumber };
                    this.FileListIENo = strReturn[0]+ strReturn[1]+ strReturn[2];
                    if (FileListIENo.Length  != 14)
                        throw new Exception("給號過程發生系統意外");
                    return strReturn;
            
        }
        #endregion

        #region 計算檢查碼
        /// <summary>
        /// Check digit is a weighted sum of every character after a constant base for the prefix,
        /// reduced modulo 13. For example, county A, flag 1, toxic 012 and id 0034 give
        /// 387+9+8+(0+6+10)+(0+0+6+4) = 430, and 430 mod 13 = 1, so the digit is 1.
        /// </summary>
        public string ChkID(string EPJ2, string County, string ImportExport, string ToxicNo, string NewID)
        {
            //EPJ2：英文字代號固定為EPJ2，固定值為387

             
            int ChkCode = 0;
            if (EPJ2 == "EPJ2")
                ChkCode = 387;
            else
                ChkCode = 397;
            // The county letter counts by its alphabet position ('A' is 1, 'C' is 3).
            // Convert.ToChar throws unless the string is exactly one character.
            ChkCode += (Convert.ToChar(County) - 64) * 9;
            ChkCode += int.Parse(ImportExport) *8;
            ChkCode += int.Parse(ToxicNo.Substring(0, 1)) *7 + int.Parse(ToxicNo.Substring(1, 1)) *6 + int.Parse(ToxicNo.Substring(2, 1)) *5;
            ChkCode += int.Parse(NewID.Substring(0, 1)) *4 + int.Parse(NewID.Substring(1, 1)) *3 + int.Parse(NewID.Substring(2, 1)) *2 + int.Parse(NewID.Substring(3, 1));

            // Only the last digit of the remainder is kept, so remainders 10, 11 and 12 give 0, 1
            // and 2.
            ChkCode = ChkCode % 13;
            string ChkIDNumb= ChkCode.ToString().Substring (ChkCode.ToString().Length -1,1);
            return ChkIDNumb;
        }
        #endregion

        #region chkEPSState
        /// <summary>
        /// Sends the import/export number to wsTradeData as an addition. It returns true only when
        /// Session EPSTF then equals the text true, and it closes the shared connection before
        /// returning.
        /// </summary>
        private bool chkEPSState(string strState, string[] ListIENo)
        {
            bool blnState = false;
             
            wsTradeData(ListIENo[0].ToString() + ListIENo[1].ToString() + ListIENo[2].ToString(), "", "新增","X");
            if (Session["EPSTF"].ToString() == "true")
                blnState = true;
            else
                blnState = false;
            ToxicConn.Close();
            return blnState ;
        }
        #endregion

        #region FacSession
        /// <summary>
        /// 檢查業者，登錄號碼 資料等等以及取得起運地點資料
        /// </summary>
        public string FacSession(string pernotext)
        {
            // Returns the c_no of the first row whose permit number, stripped by GetPerno, appears
            // in any of the four permit tables joined by UNION; it returns an empty string when
            // none match.
            string strCNo = "";
            string udrSql = " select c_no,Per_no from permit_doc where Per_no=@PerNo";
            udrSql +=" union";
            udrSql+=" select  c_no,per_no1 from permit1_doc where Per_no1=@PerNo";
            udrSql +=" union";
            udrSql+=" select  c_no,per_no2 from permit1_doc where Per_no2=@PerNo";
            udrSql +=" union";
            udrSql+=" select c_no,Per_no from permit2_doc where Per_no=@PerNo";

            System.Data.SqlClient.SqlDataAdapter myCommand = new System.Data.SqlClient.SqlDataAdapter(udrSql, ToxicConn);
            myCommand.SelectCommand.Parameters.Add("@PerNo", SqlDbType.NVarChar).Value = GetPerno(pernotext)[0];
            // Fills table FS of the shared ds, so rows from an earlier call in the same request
            // stay in that table.
            myCommand.Fill(ds, "FS");
            if ( ds.Tables["FS"].Rows.Count ==0 )
            {
                
            }
            else
                strCNo = ds.Tables["FS"].Rows[0].ItemArray[0].ToString();
            return strCNo;
        }
        #endregion

        #region GetGAAddrTel 取得附件二(運送人)電話等資料
        /// <summary>
        /// 應用於附件二(運送人)電話等資料
        /// </summary>
        /// <param name="objrblt">傳入RadioButtonList控制項(這個控制項是同本廠或指定運送人)</param>
        /// <returns>String陣列(分別有名稱、市、鎮市區、路、村、鄰、巷、之、樓、室、e-mail、電話區域號碼、電話、分機)</returns>
        public string[] GetGMAddrTel(RadioButtonList objrblt)
        {
            // Collects the 14 carrier values in the order ExecInsert and CheckbasedataModtime
            // index them: name, city, town, road, village, neighbour, lane, number, floor, room,
            // contact, phone area, phone number and extension.
            string strGMName = "";
            string strGMAddr_City = "";
            string strGMAddr_Town = "";
            string strGMAddr_Road = "";
            string strGMAddr_Village = "";
            string strGMAddr_Neighbor = "";
            string strGMAddr_Lane = "";
            string strGMAddr_No = "";
            string strGMAddr_Floor = "";
            string strGMAddr_Room = "";
            string strGMEmConP = "";
            string strGMTelLNo = "";
            string strGMTNo = "";
            string strGMTLExit = "";
            // Choices 0 and 3 store only a name (the owner's name, or the fixed text 同受貨人) and
            // leave all address parts empty; every other choice reads the carrier's own name and
            // address.
            if (objrblt.SelectedIndex == 0 || objrblt.SelectedIndex == 3)
            {
                if (objrblt.SelectedIndex == 0)
                    strGMName = tbOCName.Text;//同輸出入人
                else
                    strGMName = "同受貨人";
            }
            else
            {
                strGMName = tbMCName.Text;
                 
                strGMAddr_City = ddltMCity.SelectedItem.Text;
                strGMAddr_Town = ddltMTown.SelectedItem.Text;
                strGMAddr_Road = txtMRoad.Text;  
                strGMAddr_Village = tbMVill .Text;
                strGMAddr_Neighbor = tbMNh .Text;
                strGMAddr_Lane = tbMLane.Text;
                strGMAddr_No = tbMNo.Text;
                strGMAddr_Floor = tbMFloor .Text;
                strGMAddr_Room = tbMRoom .Text;
            }
            // Contact and phone always come from the carrier boxes, whatever the choice.
            strGMEmConP = tbMEmConP.Text;
            strGMTelLNo = tbMTelLNo.Text;
            strGMTNo = tbMTNo.Text;
            strGMTLExit = tbMTLExit.Text;
            string[] str = {strGMName,strGMAddr_City , strGMAddr_Town , strGMAddr_Road , strGMAddr_Village , strGMAddr_Neighbor , strGMAddr_Lane , strGMAddr_No , strGMAddr_Floor ,strGMAddr_Room , strGMEmConP , strGMTelLNo , strGMTNo , strGMTLExit }; 
            return str ;
        }
        #endregion

        #region GetPerno
        /// <summary>
        /// 将許可編號 前面字母 去掉，並轉入許可編號+編號種類
        /// </summary>
        public string[] GetPerno(string PerText)
        { //取許可字號、許可類別
            //許可類型：登錄=2；核備=3
            //許可字號格式為：環廢一清字（廢）第3164號
            //請將許可字號的前**【4】個字去掉，只留下3164號傳入資料庫
             

            string strPerNo = "" ;
            // Returns {number, type}. The text must start with 許, 登 or 核 and be at least six
            // characters long, or both parts are empty. 許 drops four characters and gives type 1;
            // 登 and 核 drop five and give types 2 and 3. For example, 登ABCD123 gives {"123", "2"}.
            string strPerType = "";
            if (!System.Text.RegularExpressions.Regex.IsMatch(PerText,"^[許登核].{5}"))
            {
                return new string[] { "", ""};
            }
            else
            {
                switch (PerText.Substring(0,1))
                {
                    case "許":
                        strPerNo = PerText.Substring(4, PerText.Length - 4);
                        strPerType += "1";
                        break;
                    case "登":
                        strPerNo = PerText.Substring(5, PerText.Length - 5);
                        strPerType += "2";
                        break;
                    case "核":
                        strPerNo = PerText.Substring(5, PerText.Length - 5);
                        strPerType += "3";
                        break;
                }
                return new string[] { strPerNo.Trim(), strPerType.Trim() };
            }
        }
        #endregion

        #region GetStartEndAddrTel 起訖運地
        public string[] GetStartEndAddrTel(RadioButtonList objrblt)
        {
            // Returns {name, address} by the radio list's ID. Choice 0 takes the owner for the
            // start point and the agent for the end point. Any other choice, including none, takes
            // the typed start or end fields, and an unknown ID gives two empty strings.
            string strPName = "";
            string strPAddr = "";
            //起訖運地
            if (objrblt.SelectedIndex == 0)
            {
                // The branch is picked by control ID, so renaming either radio list in the markup
                // would make both values empty.
                switch (objrblt.ID)
                {
                    case "rbltStartPCheck":
                        strPName = tbOCName.Text;
                        strPAddr = tbOAddr.Text;
                        break;
                    case "rbltEndPCheck":
                        strPName = tbACName.Text;
                        strPAddr = tbAAddr.Text;
                        break;
                }
            }
            else
            {
                switch (objrblt.ID)
                {
                    case "rbltStartPCheck":
                        strPName = tbStartPCName.Text;
                        strPAddr = tbStartAddr.Text;
                        break;
                    case "rbltEndPCheck":
                        strPName = tbEndPCName.Text;
                        strPAddr = tbEndAddr.Text;
                        break;
                }
            }
            string[] str = { strPName, strPAddr };
            return str;
        }
        #endregion

        #region AppType  一般申報/抄聯單  傳回要存入的值
        /// <summary>
        /// Checked change box stores M, otherwise G. CheckbasedataModtime also uses this as the
        /// first value it compares.
        /// </summary>
        public string AppType()
        {
            string val = "";
            if (ckbAppType.Checked)
                val = "M";
            else
                val = "G";
            return val;
        }
        #endregion

        #region GrantState
        public string[] GrantState()
        {
            // Same as the two-argument version with empty permit numbers, so the early export
            // check cannot match.
            return GrantState("", "");
        }
        /// <summary>
        /// 依GSP表單設定取得流程狀態 20080716
        /// </summary>
        /// <returns>State、Handler</returns>
        public string[] GrantState(string GSPer_no, string GoPer_no)
        {
            // Decides the initial flow state and handler. Session GetGType and GCType must hold
            // values, or ToString throws.
            string State = "",
                   Handler = "";

            string GetGType = Session["GetGType"].ToString();
            string CType = Session["GCType"].ToString();
            string[] strRslt;
            // With import/export index 1, a permit number containing 毒販, or a pattern like
            // 123-45-C, returns W with no handler before any session setting is read.
            if (rbnlImportExport.SelectedIndex == 1)
            {
                #region GSP出口且同時出口國和:出口通關事前申請書  且毒性化學物質是列管物質   需開會審核
                if (System.Text.RegularExpressions.Regex.IsMatch(GSPer_no, "毒販") || System.Text.RegularExpressions.Regex.IsMatch(GoPer_no, "毒販")
                    || System.Text.RegularExpressions.Regex.IsMatch(GSPer_no, @"[0-9]{3}\-[0-9]{2}\-[CDEIJP]") || System.Text.RegularExpressions.Regex.IsMatch(GoPer_no, @"[0-9]{3}\-[0-9]{2}\-[CDEIJP]"))
                {
                    strRslt = new string[] { "W", "" };
                    return strRslt;
                }
                #endregion
            }
            // Only GetGType S with GCType S can give G, with the handler System, and only when
            // GtStateCheck agrees. GCType D gives W, any other GetGType gives W, and any other
            // GCType under S leaves both state and handler empty.
            switch (GetGType)
            {
                case "S":

                    switch (CType)
                    {
                        case "S":
                            if (GtStateCheck())
                            {
                                State = "G";
                                Handler = "System";
                            }
                            else
                            {
                                State = "W";
                                Handler = "";
                            }
                            break;
                        case "D":
                            State = "W";
                            Handler = "";
                            break;
                    }

                    break;
                default:
                    State = "W";
                    Handler = "";
                    break;
            }
            strRslt = new string[] { State, Handler };
            return strRslt;

        }
        #endregion

        #region GtStateCheck() 是否由系統傳送判斷
        /// <summary>
        /// Decides whether the system may pass a filing on its own. A change filing with an old
        /// number is always passed. Otherwise it reads the List6GPSet flags for the county code
        /// kept in ViewState GovNo and returns true when the chosen flag is the text 1.
        /// </summary>
        public bool GtStateCheck()
        {
            if (tbOldAppNo.Text != "" && ckbAppType.Checked == true)   //變更申報是否要故傳待查看
                return true;
            bool blnResult = false;
            string strCmd = " SELECT  SgList, SgListM, NtList, NtListM FROM List6GPSet " +
                              "where GovNo=@GovNo";
            System.Data.SqlClient.SqlDataAdapter myda = new System.Data.SqlClient.SqlDataAdapter(strCmd, ToxicConn);
            // ViewState GovNo is set by AutoListNo, so it must have run in an earlier or the same
            // request; a missing value makes ToString throw, and a county with no settings row
            // makes Rows[0] throw.
            myda.SelectCommand.Parameters.Add("@GovNo", SqlDbType.NVarChar).Value = this.ViewState["GovNo"].ToString();
            System.Data.DataSet ds = new DataSet();
            myda.Fill(ds, "GtCk");
            // Columns 0 to 3 are SgList, SgListM, NtList and NtListM. A type label of 單 or 輸
            // selects the first pair, any other the second. Within a pair the M column is used for
            // change filings with an old number.
            if (lbAppType.Text == "單" || lbAppType.Text == "輸")// 輸出聯單
                if (ckbAppType.Checked == true && tbOldAppNo.Text != "")
                    if (ds.Tables["GtCk"].Rows[0].ItemArray[1].ToString() == "1")
                        blnResult = true;
                    else
                        blnResult = false;
                else
                    if (ds.Tables["GtCk"].Rows[0].ItemArray[0].ToString() == "1")
                        blnResult = true;
                    else
                        blnResult = false;
            else if (ckbAppType.Checked == true && tbOldAppNo.Text != "")
                    if (ds.Tables["GtCk"].Rows[0].ItemArray[3].ToString() == "1")
                        blnResult = true;
                    else
                        blnResult = false;
                else
                    if (ds.Tables["GtCk"].Rows[0].ItemArray[2].ToString() == "1")
                        blnResult = true;
                    else
                        blnResult = false;
            myda.Dispose();
            return blnResult;
        }
        #endregion

        #region CheckbasedataModtime 檢測聯單修改基本所料   

        /// <summary>
        /// Reports whether the base data on the form differs from the stored header of the old
        /// number. It concatenates the stored columns in SELECT order and compares the result with
        /// values gathered from the form in that same order, so both lists must be changed
        /// together.
        /// </summary>
        private bool CheckbasedataModtime()
        {
            //檢驗修改申請基本資料
            bool CkData = false;
            string strSql = "";
            //檢查單一筆修改
            if (tbOldAppNo.Text.Substring(0, 3) != "EPJ")
            {
                // Old numbers not starting with EPJ are matched on the five list-number parts, and
                // EPJ ones on the three import/export parts; tbOldAppNo must be at least three
                // characters or Substring throws.
                strSql = " SELECT  AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3," +
                            " GOPType, GOPer_No, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, MoveType, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit, GAPType, GAPer_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, StartPtName, StartPtAddr, EndPtName, EndPtAddr FROM List6App_1";
                strSql += " where (ListNo1+ListNo2+ListNo3+ListNo4+ListNo5)=@OldAppNo";
                                     
            }
            else
            {
                strSql = " SELECT  AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3," +
                               " GOPType, GOPer_No, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, MoveType, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit, GAPType, GAPer_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, StartPtName, StartPtAddr, EndPtName, EndPtAddr FROM List6App_1";
                strSql += " where (ListIENo1+ListIENo2+ListIENo3)=@OldAppNo";
            }
            System.Data.SqlClient.SqlDataAdapter myda = new System.Data.SqlClient.SqlDataAdapter(strSql, ToxicConn);
            myda.SelectCommand.Parameters.Add("@OldAppNo", SqlDbType.NVarChar).Value = tbOldAppNo.Text.Trim();
            System.Data.DataSet ds = new DataSet();
            myda.Fill(ds, "OldData");
            string strOldData = "";
            string strNewData = "";
            // Rows[0] throws when no header matches the old number. Each stored column adds its
            // text, and DBNull adds an empty string.
            int strOldDataColumnsNum = ds.Tables["OldData"].Columns.Count;
            for (int i = 0; i < strOldDataColumnsNum; i++)
                strOldData += ds.Tables["OldData"].Rows[0].ItemArray[i].ToString();
            //判斷是否有異動
            
            strNewData += AppType(); // 一般申報：2008/9/10修改成不從畫面取得
            // Channel and packing values follow AppType in the same order as WayType and PackType
            // in the SELECT.
            strNewData += rbnlCommu.SelectedValue;
            strNewData += rbnlPack.SelectedValue;
            if (tbWdPerno.Text != "")
            {
                // Type is appended before number to match GSPType before GSPer_No; an empty permit
                // box adds nothing, as for stored empty columns.
                strNewData += GetPerno(tbWdPerno.Text)[1];
                strNewData += GetPerno(tbWdPerno.Text)[0];
            }
            strNewData += Session["GoodsName"].ToString();
            strNewData += Session["Unit"].ToString();
            strNewData += ViewState["ToxCont1"].ToString();
            // Toxic values go through decimal.Parse and back to text before comparison; an empty
            // or non-numeric ViewState value throws FormatException.
            strNewData += decimal.Parse(ViewState["ToxValue1"].ToString()).ToString();
            strNewData += ViewState["ToxCont2"].ToString();
            strNewData += decimal.Parse(ViewState["ToxValue2"].ToString()).ToString();
            strNewData += ViewState["ToxCont3"].ToString();
            strNewData += decimal.Parse(ViewState["ToxValue3"].ToString()).ToString();
            if (tbOPerNo.Text != "")
            {
                // Owner permit type and number follow the same type-then-number order as GOPType
                // and GOPer_No.
                strNewData += GetPerno(tbOPerNo.Text)[1];
                strNewData += GetPerno(tbOPerNo.Text)[0];
            }
            strNewData += tbOCName.Text;
            strNewData += tbOAddr.Text;
            strNewData += tbOEmConP.Text;
            strNewData += tbOTelLNo.Text;
            strNewData += tbOTNo.Text;
            strNewData += tbOTLExit.Text;
            strNewData += tbOEmail.Text;
            strNewData += rbltMoveType.SelectedValue;
            
            // The 14 carrier values from GetGMAddrTel line up with GMName through GMETel_Exit in
            // the SELECT.
            for (int i = 0; i < 14; i++)
                strNewData += GetGMAddrTel(rbltMoveType)[i];
            if (tbAPerNo.Text != "")
            {
                // Agent permit type and number follow the same type-then-number order as GAPType
                // and GAPer_No.
                strNewData += GetPerno(tbAPerNo.Text)[1];
                strNewData += GetPerno(tbAPerNo.Text)[0];
            }
            strNewData += tbACName.Text;
            strNewData += tbAAddr.Text;
            strNewData += tbAConP.Text;
            strNewData += tbATelLNo.Text;
            strNewData += tbATNo.Text;
            strNewData += tbATLExit.Text;
            strNewData += tbAEmail.Text;
            //起訖運地
            for (int i = 0; i < 2; i++)
                strNewData += GetStartEndAddrTel(rbltStartPCheck)[i];
            // The start pair and then the end pair match StartPtName, StartPtAddr, EndPtName and
            // EndPtAddr at the end of the SELECT.
            for (int i = 0; i < 2; i++)
                strNewData += GetStartEndAddrTel(rbltEndPCheck)[i];
            

            // Any difference at all counts as changed: editing only the agent's email makes this
            // return true, and ExecInsert then joins the old numbers with *.
            if (strOldData != strNewData)
                CkData = true;
            return CkData;
            
        }
        #endregion

    }
}
