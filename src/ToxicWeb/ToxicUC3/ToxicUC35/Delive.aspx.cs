/*
 * Runs a Web Forms page where a logged-in user fills in a toxic-chemical transport manifest:
 * source permit, goods composition, owner, carrier, consignee, start and end points, and a grid of
 * move rows. The user then previews and submits it. The query string value L sets the mode on
 * first load, and ViewState["MTime"] keeps it afterwards ("N" for many trips, "S" for one trip,
 * "V" for import/export). CheckDataAll and then BindPrintList must pass before the print panel
 * appears, and btnSend_Click inserts through Exec and redirects to ResponseInfo.aspx. Move rows
 * live in the session table behind AppData2, while AppData1 holds the header row of an existing
 * manifest, and a non-empty AppData1 marks change mode. Changing a manifest runs btnChange_Click,
 * CheckMPower, Mod, ModData and BindModData, which reload the form and lock parts of it by move
 * date and change count.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC35 {
    using System;
    using System.Data;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using System.ComponentModel;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Configuration;

    public class Delive : ShowPrintList {
        /// <summary>
        /// Receives the source permit text after btnGetCont_Click loads the permit's components. As
        /// an instance field it lasts only for the current request, because a new page object
        /// serves each postback.
        /// </summary>
        private string strPermitTemp = "";

        private SqlDataReader objDataReader;
        private SqlCommand objCmd = new SqlCommand();

        //Dataset
        private DataSet ds = new DataSet();
        /// <summary>
        /// ModData fills this DataSet with two tables. "Mod1" holds the manifest header and "Mod2"
        /// holds its move rows, newest first. BindModData, Mod, ModMtimesList and ChemicalCont read
        /// them by name and by column position.
        /// </summary>
        public DataSet dsMod = new DataSet();
        public string strFileFolder = "../ToxicUC35/UpLoadPB/";

        public PrintList uc = new PrintList();
        public PrintVList ucV = new PrintVList();
        public Mtimes mt = new Mtimes();

        public string strGetToxCont;
        /// <summary>
        /// Collects validation messages during CheckDataAll and CheckAddr. The "\\n" sequences
        /// become a backslash-n inside the generated JavaScript string, so each message starts on a
        /// new line in the alert box.
        /// </summary>
        private string strMes = "";
        /// <summary>
        /// Computed once when the page object is built. RemoveMtData reuses this field as its loop
        /// counter, which overwrites the value.
        /// </summary>
        private int i = DateTime.Now.Year - 1911;
        protected Panel pnlBtn;
        public Label lbOPerNo;
        public Label lbOCName;
        public Button Button4;
        public HtmlButton btnOCNoCh;
        public HtmlInputHidden HidFacNo;
        protected Panel pnlTitle;
        protected Panel pnlPrintList;
        protected Button btnBack;
        protected HtmlInputHidden HidNa;
        protected HtmlInputHidden HidAddr;
        protected HtmlInputHidden HidContN, HidContEmail;
        protected HtmlInputHidden HidContTelLNo, HidContTelTNo, HidContTelExit;
        protected Button btnGiveup;
        protected Button btnAppSend;
        protected Button btnBackMain;
        protected HtmlGenericControl MarkStSending;
        protected Label lbAppType;
        protected Button btnSend;
        protected Panel pnlTable;
        protected TextBox tbCSetNo;
        protected TextBox tbKeyinName;
        protected Label lbAppDate;
        protected TextBox tbAppDate;
        protected Label lbSN;
        protected Label lbTemp;
        protected RadioButtonList rbnlImportExport;
        protected CheckBox ckbAppType;
        protected Label Label1;
        protected TextBox tbOldAppNo;
        protected Button btnChange;
        protected RadioButtonList rbnlCommu;
        protected RadioButtonList rbnlPack;
        protected TextBox tbWdPerno;
        protected Button btnGetCont;
        protected Button btnKeyinChem;
        protected Panel pnlInputChem;
        protected Label lblInptSt;
        protected TextBox tbTGName;
        protected RadioButtonList rbltContUnit;
        protected DropDownList ddltToxic1;
        protected TextBox tbpartN;
        protected RangeValidator RangeValidator1;
        protected DropDownList ddltToxic2;
        protected TextBox tbMixSecond;
        protected RangeValidator RangeValidator3;
        protected DropDownList ddltToxic3;
        protected TextBox tbMixThird;
        protected RangeValidator RangeValidator4;
        protected Button btnSaveChem;
        protected Label lbToxCont;
        protected Panel pnlCCCCode;
        protected Label lbCCCCode;
        protected TextBox tbCCCCode;
        protected Button btnCCCCode;
        protected RadioButtonList rbltOPerType;
        protected TextBox tbOCName;
        protected TextBox tbOAddr;
        protected TextBox tbOEmConP;
        protected TextBox tbOTelLNo;
        protected TextBox tbOTNo;
        protected TextBox tbOTLExit;
        protected TextBox tbMCName;
        protected DropDownList ddltMCity;
        protected DropDownList ddltMTown;
        protected TextBox tbMVill;
        protected TextBox tbMNh;
        protected TextBox txtMRoad;
        protected TextBox tbMLane;
        protected TextBox tbMNo;
        protected TextBox tbMFloor;
        protected TextBox tbMRoom;
        protected TextBox tbMEmConP;
        protected TextBox tbMTelLNo;
        protected TextBox tbMTNo;
        protected TextBox tbMTLExit;
        protected RadioButtonList rbltAPerType;
        protected TextBox tbACName;
        protected TextBox tbAAddr;
        protected TextBox tbAConP;
        protected TextBox tbATelLNo;
        protected TextBox tbATNo;
        protected TextBox tbATLExit;
        protected RadioButtonList rbltStartPCheck;
        protected TextBox tbStartPCName;
        protected RadioButtonList rbltEndPCheck;
        protected DataGrid dtgMoveData;
        protected HtmlTable tabPeople;
        protected HtmlTable tabMove;
        protected Panel pnlUpFile2;
        protected Panel pnlUpFile1;
        protected Label lbErrorMsg;
        protected RadioButtonList rbltMoveType;
        protected TextBox tbEndPCName;
        protected Panel pnlIETabel;
        protected Label lbMoveWQty;
        protected Label lbImportDate;
        protected Label lbImportDateMemo;
        protected TextBox tbImportDate;
        protected Label lbMoveWQtyMemo;
        protected Panel pnlCarKind;
        protected RadioButton rbCarKind1;
        protected RadioButton rbCarKind2;
        protected RadioButton rbCarKind3;
        protected RadioButton rbCarKind4;
        protected TextBox tbAEmail;
        protected TextBox tbOEmail;
        protected Button btnEndData;
        protected HtmlInputHidden tbImportExport;
        protected TextBox tbEndAddr;
        protected TextBox tbStartAddr;
        protected Button btnStartData;
        protected Label Label6;
        protected Label lino;
        protected Label lieno;
        protected Label Label7;
        protected TextBox tbAC_No, tbOC_No;
        protected Label lblEMsg;
        protected Label lblCommu;
        protected TextBox tbStartC_No, tbEndC_No;
        protected DataGrid dtgPerToxics;
        protected HtmlInputFile upfExDoc;
        protected HtmlInputFile upfTrPlan;
        protected Button btnTrPlan;
        protected Button btnExDoc;
        protected TextBox tbOPerNo;
        protected HtmlInputHidden IOSearFac;
        protected TextBox tbAPerNo;
        protected Panel pnlOCIP;
        protected TextBox tbOCIP;
        protected HyperLink lblTrPlan;
        protected HyperLink lblExDoc;
        protected Panel pnlImportExport;
        protected Label Label2;
        protected HtmlInputHidden stck;
        protected HtmlInputHidden edck;
        protected Label lbAppText;

        /// <summary>
        /// Runs on every request. It sets up session defaults and checks login, does the
        /// mode-specific setup only on the first load, and re-applies the client-side attributes
        /// that must be present on every render.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e) {
            // Gives Session["comm"] a default of "S" so later readers of that key never see null.
            if (Session["comm"] == null) {
                Session["comm"] = "S";
            }

            // Shows the two source-type flags as "GetGType@GCType". If either session entry is
            // missing, ToString throws and the label is blanked instead.
            try {
                Label7.Text = Session["GetGType"].ToString();
                Label7.Text += "@" + Session["GCType"].ToString();
            } catch {
                Label7.Text = "";
            }

            // With no CNO or company name in the session, the user is sent to the login page. The
            // one-argument Response.Redirect ends the request, so none of the code below runs for
            // an anonymous visitor.
            if (Session["CNO"] == null || Session["CName"] == null) {
                this.RegisterStartupScript("Startup", "<script>alert('您尚未登入!\n')</script>");
                Response.Redirect("../../Login.aspx");
            }

            // Stores the page URL including its L value for later use. If the query string has no
            // L, the ToString call throws NullReferenceException, so every entry link must carry
            // L.
            Session["PageAction"] = "ToxicUC3/ToxicUC35/Delive.aspx?L=" + Request.QueryString["L"].ToString();
            // Session["lfu"] is "true" only while a change of an existing manifest is requested
            // and a number has been typed. BindModData reads it, together with Session["ii"] ==
            // "V", to decide whether to restore the stored CCC code.
            if (ckbAppType.Checked) {
                if (tbOldAppNo.Text != "") {
                    Session["lfu"] = "true";
                } else {
                    Session["lfu"] = "false";
                }
            } else {
                Session["lfu"] = "false";
            }

            // First-load initialisation. It resets the owner controls, sets the hidden
            // import/export marker to "A" (domestic), and clears both session tables so rows from
            // an earlier visit do not carry over.
            if (!IsPostBack) {
                ObjPlaceCheckControl(true, System.Drawing.Color.White, "O");
                tbImportExport.Value = "A";
                // An empty AppData1 means "new manifest". outchk, ObjPlaceCheckControl("StP") and
                // the county check in CheckDataAll test its row count to tell new entry from
                // change mode.
                Session["Dt_AppData1"] = new DataTable();
                InitDt_AppData2();
                dtgMoveData.DataSource = AppData2;
                dtgMoveData.DataBind();
                Session["FacNo"] = "";
                Session["OFacNo"] = "";
                string Act;
                Act = Request.QueryString["L"].ToString();

                // Maps L to ViewState["MTime"]: "More" sets "N", "One" sets "S" and "Import" sets
                // "V". Any other L value leaves MTime unset, and later
                // ViewState["MTime"].ToString() calls in btnAppSend_Click, BindPrintList and
                // btnSend_Click would then throw.
                switch (Act) {
                    case "More":	//多次申請
                        dtgMoveData.Visible = true;
                        lbTemp.Visible = false;
                        rbnlImportExport.Visible = false;
                        lbSN.Visible = true;
                        pnlUpFile2.Visible = false;
                        pnlIETabel.Visible = false;
                        lbAppType.Text = "多";
                        //申報週期分二種
                        ViewState["MTime"] = "N";
                        pnlImportExport.Visible = false;
                        break;

                    case "One":	//單次申請
                        lbTemp.Visible = true;
                        rbnlImportExport.Visible = true;
                        pnlUpFile2.Visible = false;
                        pnlIETabel.Visible = false;
                        ViewState["MTime"] = "S";
                        pnlImportExport.Visible = true;
                        Response.Write("<script>alert('「輸出入者，請套印運送聯單至直轄市、縣(市)環保局核章」')</script>");
                        break;

                    case "Import":	//輸出入管制
                        lbTemp.Visible = true;
                        lbSN.Visible = false;
                        pnlCCCCode.Visible = true;
                        pnlUpFile2.Visible = true;
                        pnlIETabel.Visible = true;

                        ViewState["MTime"] = "V";
                        lbAppType.Text = "輸";
                        lbAppText.Text = "出 輸 入";
                        pnlImportExport.Visible = true;
                        break;
                }
                // InsType starts as "AdNew" and becomes "MdOld" after Mod loads an old manifest.
                // GCType and GetGType start as "S"; btnSaveChem_Click sets GCType to "D", and
                // BindAddrData takes contact data from the session when GetGType is "D".
                ViewState["InsType"] = "AdNew";
                ViewState["ModState"] = "NMod";
                Session["GCType"] = "S";
                Session["GetGType"] = "S";
                ViewState["CkToxItem"] = "";

                // Clicking these date boxes opens the client-side calendar picker.
                tbAppDate.Attributes.Add("onclick", "javascript:calendar(this)");
                tbMDate.Attributes.Add("onclick", "javascript:calendar(this)");
                tbImportDate.Attributes.Add("onclick", "javascript:calendar(this)");

                // The first argument passed to the client picker is 'X' when the third
                // import/export option (export) is selected and 'S' otherwise. outchk sets the
                // same attribute again whenever the selection changes.
                if (rbnlImportExport.SelectedIndex == 2) {
                    tbWdPerno.Attributes.Add("onclick", "javascript:onSelectClick_OP('X','',tbWdPerno,'','','','','','','','')");
                } else {
                    tbWdPerno.Attributes.Add("onclick", "javascript:onSelectClick_OP('S','',tbWdPerno,'','','','','','','','')");
                }

                // The owner and consignee permit boxes pass the ids of their related name, address
                // and phone boxes, plus the import/export marker, so the client picker can fill
                // the whole group in one step.
                tbOPerNo.Attributes.Add("onclick", "javascript:onSelectClick_OP('O',tbImportExport,tbOPerNo,tbWdPerno,'',tbOCName,tbOAddr,tbOEmConP,tbOTelLNo,tbOTNo,tbOTLExit)");
                tbAPerNo.Attributes.Add("onclick", "javascript:onSelectClick_OP('A',tbImportExport,tbAPerNo,tbWdPerno,'',tbACName,tbAAddr,tbAConP,tbATelLNo,tbATNo,tbATLExit)");

                // The start and end lookup windows receive the user's CNO from the session. These
                // handlers do not return false, so the server click handlers btnStartData_Click
                // and btnEndData_Click still post back and clear the fields.
                btnStartData.Attributes.Add("OnClick", "window.open('./incFile/noquery.asp?dor=start&col=place_no&Kind=licB&UserCID=" + Session["CNO"].ToString() + "&formEPS=', 'dowin','scrollbars=yes,toolbar=yes,width=800,height=800,left=0,top=0,status=yes,resizable=yes');");
                btnEndData.Attributes.Add("OnClick", "window.open('./incFile/noquery.asp?dor=end&col=place_no&Kind=licB&UserCID=" + Session["CNO"].ToString() + "&formEPS=', 'dowin','scrollbars=yes,toolbar=yes,width=800,height=800,left=0,top=0,status=yes,resizable=yes');");


                // The application date is today's short date string in the server culture. Mod and
                // ModMtimesList later read it back with DateTime.Parse, so the format must
                // round-trip under the same culture.
                lbAppDate.Text = DateTime.Now.ToShortDateString();
                tbAppDate.Text = lbAppDate.Text;
                lbErrorMsg.Text = "";
            } //If Not Page.IsPostBack Then
            // Runs on every request, so the old-manifest number box follows the checkbox even on
            // postbacks where CheckedChanged did not fire.
            if (ckbAppType.Checked) {
                tbOldAppNo.Enabled = true;
                tbOldAppNo.BackColor = System.Drawing.Color.FromName("#FFFFF");
            } else {
                tbOldAppNo.Enabled = false;
                tbOldAppNo.BackColor = System.Drawing.Color.LightGray;
            }

            // A disabled submit button is not posted with the form. The explicit postback
            // reference therefore posts back with btnSend as the event target, which still raises
            // btnSend_Click after the button has greyed itself out to block double submits.
            btnSend.Attributes.Add("onclick", "this.disabled=true;this.value='資料處理中請稍候..';" + this.Page.GetPostBackEventReference(this.btnSend) + "; ");

            //Call from keyin for chem mat
            btnGetCont.Attributes.Add("onClick", "return true;");
            btnKeyinChem.Attributes.Add("onClick", "return true;");
            btnSaveChem.Attributes.Add("onClick", "return true;");
        }

        #region 取得表格資料
        /// <summary>
        /// Submit-for-preview handler. It runs CheckDataAll first and shows every collected message
        /// in one alert if that fails; otherwise it stamps the import date onto the move rows and
        /// checks that the permits agree before calling BindPrintList.
        /// </summary>
        private void btnAppSend_Click(object sender, System.EventArgs e) {
            if (!CheckDataAll()) {
                Response.Write("<script>alert('" + strMes + "')</script>");
            } else {
                // When an import date is entered, it is copied into the ValidDate column of each
                // move row in AppData2, and ExecInsert can later save it with the rows.
                if (tbImportDate.Text.Trim() != "") {
                    for (int i = 0; i < AppData2.Rows.Count; i++) {
                        AppData2.Rows[i]["ValidDate"] = tbImportDate.Text.Trim();
                    }
                }

                // Import/export manifests skip the permit consistency check. The other modes
                // require that the three-digit toxic number taken by PerNoToxicNo from the source,
                // owner and consignee permits is identical. For example, "AB012-0001" on all three
                // gives "012" each time. If none of the three matches the pattern, all return ""
                // and the check also passes.
                if (ViewState["MTime"].ToString() == "V") {
                    BindPrintList();
                } else {
                    if (PerNoToxicNo(tbWdPerno) == PerNoToxicNo(tbOPerNo) && PerNoToxicNo(tbWdPerno) == PerNoToxicNo(tbAPerNo)) {
                        BindPrintList();
                    } else {
                        Response.Write("<script>alert('貨源、所有人、受貨人許可資料之毒化物編號不一致，\\n貨源許可資料毒化物編號為" + PerNoToxicNo(tbWdPerno) + "請重新輸入')</script>");
                    }
                }
            } //if (CheckDataAll() == false)
        }

        #endregion

        #region Web 表單產生的程式碼

        /// <summary>
        /// InitializeComponent attaches the handlers, including Page_Load, before base.OnInit runs,
        /// so they are in place before the Load event fires.
        /// </summary>
        override protected void OnInit(EventArgs e) {
            //
            // 設計工具所需的呼叫。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent() {
            rbnlImportExport.SelectedIndexChanged += new System.EventHandler(this.rbnlImportExport_SelectedIndexChanged);
            ckbAppType.CheckedChanged += new System.EventHandler(this.ckbAppType_CheckedChanged);
            btnChange.Click += new System.EventHandler(this.btnChange_Click);
            rbnlCommu.SelectedIndexChanged += new System.EventHandler(this.rbnlCommu_SelectedIndexChanged);
            rbnlPack.SelectedIndexChanged += new System.EventHandler(this.rbnlPack_SelectedIndexChanged);
            tbWdPerno.TextChanged += new System.EventHandler(this.tbWdPerno_TextChanged);
            btnGetCont.Click += new System.EventHandler(this.btnGetCont_Click);
            btnKeyinChem.Click += new System.EventHandler(this.btnKeyinChem_Click);
            dtgPerToxics.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgPerToxics_ItemCommand);
            btnSaveChem.Click += new System.EventHandler(this.btnSaveChem_Click);
            rbltOPerType.SelectedIndexChanged += new System.EventHandler(this.rbltOPerType_SelectedIndexChanged);
            rbltMoveType.SelectedIndexChanged += new System.EventHandler(this.rbltMoveType_SelectedIndexChanged);
            tbMCName.TextChanged += new System.EventHandler(this.tbMCName_TextChanged);
            ddltMCity.SelectedIndexChanged += new System.EventHandler(this.ddltMCity_SelectedIndexChanged);
            rbltAPerType.SelectedIndexChanged += new System.EventHandler(this.rbltAPerType_SelectedIndexChanged);
            rbltStartPCheck.SelectedIndexChanged += new System.EventHandler(this.rbltStartPCheck_SelectedIndexChanged);
            btnStartData.Click += new System.EventHandler(this.btnStartData_Click);
            rbltEndPCheck.SelectedIndexChanged += new System.EventHandler(this.rbltEndPCheck_SelectedIndexChanged);
            btnEndData.Click += new System.EventHandler(this.btnEndData_Click);
            dtgMoveData.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgMoveData_ItemCommand);
            dtgMoveData.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dtgMoveData_ItemDataBound);
            btnTrPlan.Click += new EventHandler(FsUpLoad_Click);
            btnExDoc.Click += new EventHandler(FsUpLoad_Click);
            btnAppSend.Click += new System.EventHandler(this.btnAppSend_Click);
            btnGiveup.Click += new System.EventHandler(this.btnGiveup_Click);
            btnBackMain.Click += new System.EventHandler(this.btnBackMain_Click);
            btnSend.Click += new System.EventHandler(this.btnSend_Click);
            btnBack.Click += new System.EventHandler(this.btnBack_Click);
            stck.ServerChange += new System.EventHandler(this.stck_ServerChange);
            edck.ServerChange += new System.EventHandler(this.edck_ServerChange);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion


        #region 輸入狀態判斷
        /// <summary>
        /// 輸入狀態判斷BindPrint
        /// </summary>
        private bool CheckDataAll() {
            // Clears strMes and then runs every check in sequence, appending one line per problem.
            // The method returns true only if no message was added. CheckAddr, called partway
            // through, appends to the same buffer.
            strMes = "";
            // A move row left open in edit mode blocks submission, because its typed values reach
            // AppData2 only when the user presses Update.
            if (dtgMoveData.EditItemIndex >= 0) {
                strMes += "運送資料未完成編輯\\n";
            }
            //20061011
            if (rbnlImportExport.SelectedIndex == 1 || rbnlImportExport.SelectedIndex == 2) {
                // rbnlImportExport index 1 sets the hidden marker to "I" (import) and index 2 sets
                // "O" (export) in rbnlImportExport_SelectedIndexChanged. Both of these require a
                // CCC code.
                if (tbCCCCode.Text == "") {
                    strMes += "-請輸入C.C.C.CODE!!\\n";
                }
            }
            if (tbKeyinName.Text == "") {
                strMes += "-請輸入填表人!!\\n";
            }
            //申請類型 (輸入或輸出)
            if (rbnlImportExport.Visible && rbnlImportExport.SelectedValue == "") {
                strMes += "\\n-請選擇申報項目為輸入或輸出!";
            }

            // lbToxCont holds the composition text built by dtgPerToxics_ItemCommand,
            // btnSaveChem_Click or ChemicalCont. An empty label means no composition has been
            // chosen yet.
            if (lbToxCont.Text == "") {
                strMes += "\\n-請輸入毒性化學物質貨源成分資料!";
            }

            //指定的值才OK
            if (ViewState["CkToxItem"].ToString() == "N") {
                strMes += "\\n毒性化學物質貨源成分百分比值輸入不完整，\\n請重新修改帶入之資料或自行輸入!!";
            }

            //20061012
            if (rbnlImportExport.SelectedIndex == 1 || rbnlImportExport.SelectedIndex == 2) {
                if (tbOCIP.Text == "") {
                    strMes += "\\n-所有人統一編號填寫不完整!!";
                } else {
                    // The pattern is not anchored, so any text containing eight consecutive digits
                    // passes. For example, "AB12345678" passes and "1234567" fails.
                    if (!Regex.IsMatch(tbOCIP.Text, "[0-9]{8}")) {//20070524
                        strMes += "\\n-所有人統一編號格式錯誤!!";
                    }
                }
            }
            //所有人資料檢查
            if (tbOEmConP.Text == "") {
                strMes += "\\n-所有人資料填寫不完整:\\n\\t未填寫緊急聯絡人";
            }
            if (tbOTelLNo.Text == "") {
                strMes += "\\n\\t未填寫緊急聯絡電話區號";
            }
            if (tbOTNo.Text == "") {
                strMes += "\\n\\t未填寫緊急聯絡電話號碼";
            }
            // Phone parts may contain only whitespace, digits, '?', '、' and '-'. "{0,}" accepts an
            // empty value, which is why emptiness is checked separately above. "02-1234 5678"
            // passes and "ext12" fails.
            if (! (Regex.IsMatch(tbOTelLNo.Text, "^[\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbOTNo.Text, "^[\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbOTLExit.Text, "^[\\s0-9?、?-]{0,}$"))) {
                strMes += "\\n-所有人緊急聯絡電話號碼填入格式錯誤!!";
            }//20070709


            //運送人資料檢查
            //運送方式20071015
            if (rbnlCommu.SelectedIndex != 4) {
                // Move types 1 and 2 are the ones where the carrier fields are editable and the
                // city list is bound. Types 0 and 3 copy their data from the owner or the
                // consignee.
                if (rbltMoveType.SelectedIndex == 1 || rbltMoveType.SelectedIndex == 2) {
                    if (tbMCName.Text == "") {
                        strMes += "\\n-運送人名稱未填寫";
                    }
                }
            }
            // CheckAddr writes its own detail lines into strMes before this extra marker line is
            // added.
            if (!CheckAddr(rbltMoveType, txtMRoad, tbMNo)) {
                strMes += "\\n-Error1";
            }
            // Each carrier address part may be empty or contain CJK ideographs from U+4E00 to
            // U+9FA5, whitespace, digits, '?', '、' and '-'. Latin letters make the check fail.
            if (! (Regex.IsMatch(tbMVill.Text, "^[\\u4e00-\\u9fa5\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbMNh.Text, "^[\\u4e00-\\u9fa5\\s0-9?、?-]{0,}$") && Regex.IsMatch(txtMRoad.Text, "^[\\u4e00-\\u9fa5\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbMLane.Text, "^[\\u4e00-\\u9fa5\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbMNo.Text, "^[\\u4e00-\\u9fa5\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbMFloor.Text, "^[\\u4e00-\\u9fa5\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbMRoom.Text, "^[\\u4e00-\\u9fa5\\s0-9?、?-]{0,}$"))) {
                strMes += "\\n-運送人地址資料填寫不完整:\\n\\t地址不可為中文、數字以外文字!!";
            }
            //20071015
            if (rbnlCommu.SelectedIndex != 4) {
                if (tbMEmConP.Text == "") {
                    strMes += "\\n-運送人聯絡資料填寫不完整:\\n\\t未填寫緊急聯絡人";
                }
                if (tbMTelLNo.Text == "") {
                    strMes += "\\n\\t未填寫緊急聯絡電話區號";
                }
                if (tbMTNo.Text == "") {
                    strMes += "\\n\\t未填寫緊急聯絡電話號碼";
                }
            }
            if (!(Regex.IsMatch(tbMTelLNo.Text, "^[\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbMTNo.Text, "^[\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbMTLExit.Text, "^[\\s0-9?、?-]{0,}$"))) {
                strMes += "\\n-運送人緊急聯絡電話號碼填入格式錯誤!!";
            }//20070709

            //受貨人資料檢查
            if (tbAConP.Text == "") {
                strMes += "\\n-受貨人聯絡資料填寫不完整:\\n\\t未填寫聯絡人";
            }
            if (tbATelLNo.Text == "") {
                strMes += "\\n\\t未填寫聯絡電話區號";
            }
            if (tbATNo.Text == "") {
                strMes += "\\n\\t未填寫聯絡電話號碼";
            }
            if (! (Regex.IsMatch(tbATelLNo.Text, "^[\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbATNo.Text, "^[\\s0-9?、?-]{0,}$") && Regex.IsMatch(tbATLExit.Text, "^[\\s0-9?、?-]{0,}$"))) {
                strMes += "\\n-受貨人緊急聯絡電話號碼填入格式錯誤!!";
            }//20070709

            //起運地點
            if (tbStartPCName.Text == "") {
                strMes += "\\n-起運地點名稱未填寫";
            }
            //訖運地點

            if (tbEndPCName.Text == "") {
                strMes += "\\n-訖運地點名稱未填寫";
            }

            // For imports the import date is required and is compared with every move row. A row
            // whose move date is earlier than the import date adds a message, once per such row.
            // An unparsable import date, or a row with an empty MoveDate, makes DateTime.Parse
            // throw instead of adding a message.
            if (rbnlImportExport.SelectedIndex == 1) {
                if (tbImportDate.Text != "") {
                    for (int i = 0; i < AppData2.Rows.Count; i++) {
                        if (DateTime.Compare(DateTime.Parse(tbImportDate.Text), DateTime.Parse(AppData2.Rows[i]["MoveDate"].ToString())) > 0) {
                            strMes += "\\n-進口日期不可以小於運送日期!!";
                        }
                    }
                } else {
                    strMes += "\\n-進口日期未填寫!!";
                }
            }
            //20071024
            if (rbnlCommu.SelectedIndex == 0 && !rbCarKind1.Checked && !rbCarKind2.Checked && !rbCarKind3.Checked && !rbCarKind4.Checked) {
                strMes += "\\n-運送方式為公路運送時，至少選擇一種槽車類別!!";
            }

            // Accepts an optional prefix of up to three digits, then one of the listed county or
            // city names, then at least three more characters (the end is not anchored).
            // "100台北市中正區..." matches; "台北市中" fails because only one character follows the name.
            Regex re3 = new Regex("^([0-9]{0,3})(台北市|台中市|基隆市|台南市|高雄市|台北縣|宜蘭縣|桃園縣|嘉義市|新竹縣|苗栗縣|台中縣|南投縣|彰化縣|新竹市|雲林縣|嘉義縣|台南縣|高雄縣|屏東縣|花蓮縣|台東縣|金門縣|澎湖縣|連江縣).{3}");
            // The expected start and end counties come from the hidden stck and edck fields.
            // Regex.Escape makes any punctuation in them match literally.
            Regex re4 = new Regex("^([0-9]{0,3})(" + Regex.Escape(stck.Value) + ").{3}");
            Regex re5 = new Regex("^([0-9]{0,3})(" + Regex.Escape(edck.Value) + ").{3}");

            // An import must start, and an export must end, at an address that begins with the
            // county stored in the matching hidden field.
            if (rbnlImportExport.SelectedIndex == 1 && !re4.IsMatch(tbStartAddr.Text)) {
                strMes += "\\n-起運地點地址錯誤!!";
            }
            if (rbnlImportExport.SelectedIndex == 2 && !re5.IsMatch(tbEndAddr.Text)) {
                strMes += "\\n-迄運地點地址錯誤!!";
            }
            // Any non-empty start or end address must begin with a recognised county or city name.
            if (tbStartAddr.Text != "" && !re3.IsMatch(tbStartAddr.Text)) {
                strMes += "\\n-起運地點地址錯誤!!";
            }
            if (tbEndAddr.Text != "" && !re3.IsMatch(tbEndAddr.Text)) {
                strMes += "\\n-迄運地點地址錯誤!!";
            }
            // In change mode, row 0 of AppData1 is the original manifest. The first three
            // characters of the start and end addresses must stay the same, so "台北市..." may not
            // become "台中市...". With a numeric prefix, those three characters are the digits, as in
            // "100台北市".
            if (AppData1.Rows.Count > 0 && AppData1.Rows[0]["StartPtAddr"].ToString().Length >= 3 && AppData1.Rows[0]["EndPtAddr"].ToString().Length >= 3 && tbStartAddr.Text.Length >= 3 && tbEndAddr.Text.Length >= 3) {
                if (AppData1.Rows[0]["StartPtAddr"].ToString().Substring(0, 3) != tbStartAddr.Text.Substring(0, 3)) {
                    strMes += "\\n-起運地點縣市不能變更!!";
                }
                if (AppData1.Rows[0]["EndPtAddr"].ToString().Substring(0, 3) != tbEndAddr.Text.Substring(0, 3)) {
                    strMes += "\\n-迄運地點縣市不能變更!!";
                }
            }

            // The result depends only on whether any check appended text.
            if (strMes != "") {
                return false;
            } else {
                return true;
            }
        }

        #endregion

        #region 呼叫Panel-5 and Check
        /// <summary>
        /// 輸入狀態判斷BindPrint
        /// </summary>
        public void BindPrintList() {
            // CheckContData must pass before any other check. If it fails, it has already shown
            // its own alert and this method adds a generic one.
            if (CheckContData()) {
                if (ViewState["MTime"].ToString() == "S") {
                    // When the carrier name is 管線輸送 (set by the pipeline option), the move-type
                    // list is left out of the required selections. Single-trip manifests then need
                    // at least one move row with a MoveDate before showUserControl("1") renders
                    // the preview.
                    if (tbMCName.Text.Trim() != "管線輸送") {
                        if (CheckBCPointData(rbltOPerType) && CheckBCPointData(rbltMoveType) && CheckBCPointData(rbltAPerType) && CheckBCPointData(rbltStartPCheck) && CheckBCPointData(rbltEndPCheck)) {
                            // AppData2 row 0 is the first move row. A new row added but never
                            // updated has an empty MoveDate and counts as no move data.
                            if (AppData2.Rows.Count == 0 || AppData2.Rows[0]["MoveDate"].ToString() == "") {
                                Response.Write("<script>alert('請輸入運送資料')</script>");
                            } else {
                                showUserControl("1");
                                ObjVisibControl();

                            }
                        }
                    } else {
                        if (CheckBCPointData(rbltOPerType) && CheckBCPointData(rbltAPerType) && CheckBCPointData(rbltStartPCheck) && CheckBCPointData(rbltEndPCheck)) {
                            if (AppData2.Rows.Count == 0 || AppData2.Rows[0]["MoveDate"].ToString() == "") {
                                Response.Write("<script>alert('請輸入運送資料')</script>");
                            } else {
                                showUserControl("1");
                                ObjVisibControl();
                            }
                        }
                    }
                } else {
                    // Multi-trip and import/export manifests also go through CheckMoreWtData and
                    // preview through MtsUCShow("1") instead of showUserControl.
                    if (tbMCName.Text.Trim() != "管線輸送") {
                        if (CheckBCPointData(rbltOPerType) && CheckBCPointData(rbltMoveType) && CheckBCPointData(rbltAPerType) && CheckBCPointData(rbltStartPCheck) && CheckBCPointData(rbltEndPCheck) && CheckMoreWtData()) {
                            MtsUCShow("1");
                            ObjVisibControl();
                        }
                    } else {
                        if (CheckBCPointData(rbltOPerType) && CheckBCPointData(rbltAPerType) && CheckBCPointData(rbltStartPCheck) && CheckBCPointData(rbltEndPCheck) && CheckMoreWtData()) {
                            MtsUCShow("1");
                            ObjVisibControl();
                        }
                    }
                }
            } else {
                Response.Write("<script>alert('系統發生未預期的錯誤，資料未傳送...')</script>");
            }

        }

        /// <summary>
        /// 物件顯示控管
        /// </summary>
        private void ObjVisibControl() {
            // Hides the entry panels and shows the print preview. btnBack_Click restores them.
            pnlTitle.Visible = false;
            pnlTable.Visible = false;
            pnlBtn.Visible = false;
            pnlPrintList.Visible = true;

        }

        /// <summary>
        /// Builds ViewState["SltNote"] describing a date change and a quantity change against the
        /// stored originals. ViewState["SMDate"], ["SMoveW"] and ["SMUnit"] must be present,
        /// because ToString on a missing entry throws NullReferenceException.
        /// </summary>
        private void SingListNote() {
            ViewState["SltNote"] = "";
            if (ViewState["SMDate"].ToString() != tbMDate.Text) {
                ViewState["SltNote"] = ViewState["SltNote"] + "日期變更:[由" + ViewState["SMDate"].ToString() + "改為" + DateTime.Parse(tbMDate.Text + " " + ddlMHourTime.SelectedItem.Value.Trim() + ":" + ddlMMinuteTime.SelectedItem.Value + ":00") + "];";
            }
            if (ViewState["SMoveW"].ToString() != tbMoveW.Text) {
                ViewState["SltNote"] = ViewState["SltNote"] + "數量變更:[由" + ViewState["SMoveW"].ToString().Trim() + ViewState["SMUnit"].ToString() + "改為" + tbMoveW.Text + ddltUnit.SelectedItem.Text + "];";
            }
        }

        /// <summary>
        /// Returns true when the list has a selection. With no selection, an unset owner type is
        /// treated as acceptable. Move type, start and end alert before returning false, except
        /// that the move-type alert is suppressed for pipeline transport. Other lists, such as
        /// rbltAPerType, return false with no alert.
        /// </summary>
        private bool CheckBCPointData(RadioButtonList objrbl) {
            bool strCk = false;
            if (objrbl.SelectedIndex == -1) {
                switch (objrbl.ID) {
                    case "rbltOPerType":
                        return true;
                    case "rbltMoveType":
                        if (tbMCName.Text.Trim() != "管線輸送") {
                            Response.Write("<script>alert('請輸入運送人資料')</script>");
                        }
                        break;
                    case "rbltStartPCheck":
                        Response.Write("<script>alert('請輸入起運地點資料')</script>");
                        break;
                    case "rbltEndPCheck":
                        Response.Write("<script>alert('請輸入訖運地點資料')</script>");
                        break;

                }
                strCk = false;
            } else {
                strCk = true;
            }//	if (objrbl.SelectedIndex == -1)
            return strCk;
        }

        //20070409
        private bool CheckMoreWtData() {
            // Counts the rows rendered in dtgMoveData, not the rows in AppData2. In mode "N", one
            // to four rows return false with an alert telling the user to file a single-trip
            // manifest, and five or more pass. In mode "V", any positive count passes. Zero rows
            // always alert and return false.
            bool strCk = false;
            if (dtgMoveData.Items.Count > 0) {
                if (dtgMoveData.Items.Count < 5 && ViewState["MTime"].ToString() == "N") {
                    Response.Write("<script>alert('運送資料筆數未超過5次，改以申請單次運送聯單\\n或繼續輸入運送資料')</script>");
                    strCk = false;
                } else {
                    strCk = true;
                }
            } else {
                Response.Write("<script>alert('請輸入運送資料')</script>");
            }
            return strCk;
        }

        /// <summary>
        /// 檢查商品內容物與成分
        /// </summary>
        private bool CheckContData() {
            // All three component checks must pass, and each check alerts on its own failure.
            bool strCk = false;
            if (CheckToxValue(ddltToxic1, tbpartN, "一") && CheckToxValue(ddltToxic2, tbMixSecond, "二") && CheckToxValue(ddltToxic3, tbMixThird, "三")) {
                strCk = true;
            }
            return strCk;
        }

        /// <summary>
        /// Index -1 (no items) and index 0 (the "---未選擇---" placeholder inserted by BindToxic) mean
        /// the component is not used and pass. A real selection requires a non-empty percentage
        /// box.
        /// </summary>
        private bool CheckToxValue(DropDownList objddlt, TextBox objtb, string i) {
            bool strCk = true;
            if ((objddlt.SelectedIndex != -1) && (objddlt.SelectedIndex != 0)) {
                if (objtb.Text == "") {
                    Response.Write("<script>alert('請輸入成分" + i + "百分比值')</script>");
                    strCk = false;
                } else {
                    strCk = true;
                }
            }
            return strCk;
        }

        /// <summary>
        /// Returns true in every case.
        /// </summary>
        private bool CheckSPModValue() {
            return true;
        }

        //三種毒化物百分色成分加總----------------------------
        private bool CheckTox123Add(string strTox1, string strTox2, string strTox3) {
            // Adds the three component values stored by setToxViewState. Empty strings count as 0,
            // and decimal.Parse throws on non-numeric text. For example, 60 + 30 + 15 = 105
            // exceeds 100 and fails with an alert, while 60 + 40 + "" = 100 passes.
            bool strCk = false;
            decimal TCont1 = 0;
            decimal TCont2 = 0;
            decimal TCont3 = 0;
            if (strTox1 != "") {
                TCont1 = decimal.Parse(strTox1);
            }
            if (strTox2 != "") {
                TCont2 = decimal.Parse(strTox2);
            }
            if (strTox3 != "") {
                TCont3 = decimal.Parse(strTox3);
            }
            decimal SAdd = TCont1 + TCont2 + TCont3;

            if (SAdd > 100) {
                Response.Write("<script>alert('三種成分總合超過100，請重新輸入!!')</script>");
                strCk = false;
            } else {
                strCk = true;
            }

            return strCk;
        }


        /// <summary>
        /// 檢查地點資料
        /// </summary>
        /// <param name="objType">地點類別</param>
        /// <param name="objRoad">道路名稱</param>
        /// <param name="objNo">路門號碼</param>
        /// <returns>是否正確</returns>
        private bool CheckAddr(RadioButtonList objType, TextBox objRoad, TextBox objNo) {
            // Chooses the address rule by the list's control ID. The road name and house number
            // are required only when the list selects a manually entered address: move types 1 or
            // 2, or start or end index 1. Missing parts append detail lines to strMes and make the
            // result false. Unknown IDs return true.
            bool strCk = true;
            switch (objType.ID) {
                case "rbltMoveType":
                    if (rbltMoveType.SelectedIndex == 1 || rbltMoveType.SelectedIndex == 2) {
                        if (objRoad.Text == "" || objNo.Text == "") {
                            strMes += "\\n-運送人地址填寫不完整：";
                            if (objRoad.Text == "") {
                                strMes += "\\n\\t未填寫道路名稱";
                                strCk = false;
                            }
                            if (objNo.Text == "") {
                                strMes += "\\n\\t未填寫門牌號碼";
                                strCk = false;
                            }
                        }
                    }
                    break;

                case "rbltStartPCheck":
                    if (rbltStartPCheck.SelectedIndex == 1) {
                        if (objRoad.Text == "" || objNo.Text == "") {
                            strMes += "\\n-起運地地址填寫不完整：";
                            if (objRoad.Text == "") {
                                strMes += "\\n\\t未填寫道路名稱";
                                strCk = false;
                            }
                            if (objNo.Text == "") {
                                strMes += "\\n\\t未填寫門牌號碼";
                                strCk = false;
                            }
                        }
                    }
                    break;

                case "rbltEndPCheck":
                    if (rbltEndPCheck.SelectedIndex == 1) {
                        if (objRoad.Text == "" || objNo.Text == "") {
                            strMes += "\\n-訖運地地址填寫不完整：";
                            if (objRoad.Text == "") {
                                strMes += "\\n\\t未填寫道路名稱";
                                strCk = false;
                            }
                            if (objNo.Text == "") {
                                strMes += "\\n\\t未填寫門牌號碼";
                                strCk = false;
                            }
                        }
                    }
                    break;
            }
            return strCk;
        }
        #endregion

        #region Common Fact

        /// <summary>
        /// 貨源的許可證字號只含毒化物編號
        /// </summary>
        /// <param name="objtxtPerno">貨源的許可證
        /// </param>
        /// <returns>返回貨源的許可證字號只含毒化物編號</returns>
        private string PerNoToxicNo(TextBox objtxtPerno) {
            // Takes the toxic number from a permit string. The regex needs a non-digit, then
            // exactly three digits, then a hyphen, and returns those digits. "AB012-0001" gives
            // "012". When there is no match, Groups[1].Value is "".
            string val = objtxtPerno.Text;

            return Regex.Match(val, "[^0-9]([0-9]{3})\\-").Groups[1].Value;
        }

        /// <summary>
        /// Converts a quantity to kilograms: 公噸 is multiplied by 1000, 公斤 is kept as is and 公克 is
        /// divided by 1000. "2.5" 公噸 gives 2500. An unknown unit returns 0, and non-numeric text
        /// makes double.Parse throw.
        /// </summary>
        private double CheckMoveAmt(string strAmt, string unit) {
            double strMoveAmt = 0;
            switch (unit) {
                case "公噸":
                    strMoveAmt = double.Parse(strAmt) * 1000;
                    break;
                case "公斤":
                    strMoveAmt = double.Parse(strAmt);
                    break;
                case "公克":
                    strMoveAmt = double.Parse(strAmt) / 1000;
                    break;
            }
            return strMoveAmt;
        }

        /// <summary>
        /// Sets enabled state and background colour for one form group, chosen by Place: "O" owner,
        /// "A" consignee, "M" carrier, "StP" start, "End" end. An unknown Place changes nothing.
        /// </summary>
        private void ObjPlaceCheckControl(bool TF, System.Drawing.Color color, string Place) {
            switch (Place) {
                case "O":
                    tbOPerNo.Enabled = TF;
                    tbOPerNo.BackColor = color;
                    // The owner's contact and phone boxes stay editable whatever TF is, while the
                    // company name and address are greyed. Only the permit box takes the given
                    // colour.
                    tbOEmConP.Enabled = true;
                    tbOTelLNo.Enabled = true;
                    tbOTNo.Enabled = true;
                    tbOTLExit.Enabled = true;

                    tbOCName.Enabled = TF;
                    tbOAddr.Enabled = TF;
                    tbOCName.BackColor = System.Drawing.Color.LightGray;
                    tbOAddr.BackColor = System.Drawing.Color.LightGray;
                    break;
                case "A":
                    tbAPerNo.Enabled = TF;
                    tbAPerNo.BackColor = color;
                    if (tbOCIP.Text == "" || tbOCIP.Text == null) {
                        tbOCIP.Enabled = true;
                    }
                    tbAConP.Enabled = true;
                    tbATelLNo.Enabled = true;
                    tbATNo.Enabled = true;
                    tbATLExit.Enabled = true;

                    tbACName.Enabled = TF;
                    tbAAddr.Enabled = TF;
                    tbACName.BackColor = System.Drawing.Color.LightGray;
                    tbAAddr.BackColor = System.Drawing.Color.LightGray;
                    break;
                case "M":
                    tbMCName.Enabled = TF;
                    ddltMCity.Enabled = TF;
                    ddltMTown.Enabled = TF;
                    txtMRoad.Enabled = TF;
                    tbMVill.Enabled = TF;
                    tbMNh.Enabled = TF;
                    tbMLane.Enabled = TF;
                    tbMNo.Enabled = TF;
                    tbMFloor.Enabled = TF;
                    tbMRoom.Enabled = TF;

                    tbMCName.BackColor = color;
                    ddltMCity.BackColor = color;
                    ddltMTown.BackColor = color;
                    txtMRoad.BackColor = color;
                    tbMVill.BackColor = color;
                    tbMNh.BackColor = color;
                    tbMLane.BackColor = color;
                    tbMNo.BackColor = color;
                    tbMFloor.BackColor = color;
                    tbMRoom.BackColor = color;

                    break;
                // In change mode (AppData1 has rows) the start lookup button keeps its current
                // visibility, because the original start county must not be reselected.
                case "StP":
                    tbStartAddr.BackColor = color;
                    if (AppData1.Rows.Count <= 0) {
                        btnStartData.Visible = TF;
                    }
                    break;

                case "End":
                    tbEndAddr.BackColor = color;
                    btnEndData.Visible = TF;
                    break;
            }
        }
        /// <summary>
        /// Fills a component dropdown with items whose text is "TOXIC_NO---CNAME". With "Y" the
        /// list is limited to numbers whose first three characters equal ToxicTypeFromPerm, usually
        /// the result of PerNoToxicNo. With "N" every toxic is listed.
        /// </summary>
        private void BindToxic(DropDownList objddlt, string ToxicTypeFromPerm, string strLimitType) {
            string strsql = "";

            // Any strLimitType other than "Y" or "N" leaves the SQL empty.
            switch (strLimitType) {
                case "Y":
                    strsql = strsql + " select TOXIC_NO,(TOXIC_NO+'---'+CNAME) as 'Tox' from C_TOXIC where substring(TOXIC_NO,1,3)=@ToxicType order by TOXIC_NO ";
                    break;

                case "N":
                    strsql = strsql + " select TOXIC_NO,(TOXIC_NO+'---'+CNAME) as 'Tox' from C_TOXIC order by TOXIC_NO ";
                    break;
            }
            // The @ToxicType parameter is added in both cases. The "N" query simply does not
            // reference it.
            SqlDataAdapter myCommand = new SqlDataAdapter(strsql, ToxicConn);
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@ToxicType", ToxicTypeFromPerm));
            DataSet myDataSet = new DataSet();
            myCommand.Fill(myDataSet, "Tox");
            objddlt.DataSource = myDataSet.Tables["Tox"];
            objddlt.DataTextField = "Tox";
            objddlt.DataValueField = "TOXIC_NO";
            objddlt.DataBind();
            // The placeholder goes in at index 0 after binding. This is why CheckToxValue and
            // OutPutToxicCont treat index 0 as "no component", and why real toxics start at index
            // 1.
            objddlt.Items.Insert(0, "---未選擇---");
            ToxicConn.Close();
        }
        /// <summary>
        /// Looks up the goods and their up to three components for the source permit in three
        /// permit table pairs joined by UNION. It shows them in dtgPerToxics, where the user picks
        /// one row. For each component the quantity text is the exact value if set, otherwise
        /// "value以上", otherwise "value以下", otherwise the range "from至to".
        /// </summary>
        private void BindPerData() {
            string strsql;

            strsql = "";
            strsql = @"Declare @per_no Varchar(150); Declare @c_no varchar(100); Set @per_no = @PerNo; 
																	Set @c_no = @CNo;  
											select 
											a.cname,a.content_no1+b.Cname content_no1,
											case when a.qty1 is null then  
												case when a.qty2 is null then
													case when a.qty3 is null then a.qty4+'至'+a.qty5 else a.qty3+'以下' end
												 else a.qty2+'以上' end 
											else a.qty1 end as	qty1	,a.content_no2+c.Cname content_no2,
											case when a.qty6 is null then  
												case when a.qty7 is null then
													case when a.qty8 is null then a.qty9+'至'+a.qty10 else a.qty8+'以下' end 
												else a.qty7+'以上' end 
											else a.qty6 end as qty2,
											a.content_no3+d.Cname content_no3,
											case when a.qty11 is null then  
												case when a.qty12 is null then
													case when a.qty13 is null then a.qty14+'至'+a.qty15 else a.qty13+'以下' end 
												else a.qty12+'以上' end 
											else a.qty11 end as qty3	,a.qty_unit 
											from permit_toxic a Join permit_doc ma On ma.per_no = a.per_no 
											left join c_Toxic b on a.content_no1=b.Toxic_No
											left join c_Toxic c on a.content_no2=c.Toxic_No
											left join c_Toxic d on a.content_no3=d.Toxic_No
											where a.per_no=@per_no and a.toxic_no=substring(a.content_no1,1,3) 
											union 
											select a.cname,a.content_no1+b.Cname content_no1,
											case when a.qty1 is null then  
												case when a.qty2 is null then
													case when a.qty3 is null then a.qty4+'至'+a.qty5 else a.qty3+'以下' end
												else a.qty2+'以上' end 
											else a.qty1 end as	qty1	,a.content_no2+c.Cname content_no2,
											case when a.qty6 is null then  
												case when a.qty7 is null then
													case when a.qty8 is null then a.qty9+'至'+a.qty10 else a.qty8+'以下' end 
												else a.qty7+'以上' end 
											else a.qty6 end as qty2,
											a.content_no3+d.Cname content_no3,
											case when a.qty11 is null then  
												case when a.qty12 is null then
													case when a.qty13 is null then a.qty14+'至'+a.qty15 else a.qty13+'以下' end 
												else a.qty12+'以上' end 
											else a.qty11 end as qty3	,a.qty_unit 
											from permit2_toxic a Join permit2_doc ma On a.per_no = ma.per_no 
											left join c_Toxic b on a.content_no1=b.Toxic_No
											left join c_Toxic c on a.content_no2=c.Toxic_No
											left join c_Toxic d on a.content_no3=d.Toxic_No
											where a.per_no = @per_no and a.toxic_no=substring(a.content_no1,1,3) 
											union 
											select a.cname,a.content_no1+b.Cname content_no1,
											case when a.qty1 is null then  
												case when a.qty2 is null then
													case when a.qty3 is null then a.qty4+'至'+a.qty5 else a.qty3+'以下' end
												else a.qty2+'以上' end 
											else a.qty1 end as	qty1	,a.content_no2+c.Cname content_no2,
											case when a.qty6 is null then  
												case when a.qty7 is null then
													case when a.qty8 is null then a.qty9+'至'+a.qty10 else a.qty8+'以下' end 
												else a.qty7+'以上' end 
											else a.qty6 end as qty2,
											a.content_no3+d.Cname content_no3,
											case when a.qty11 is null then  
												case when a.qty12 is null then
													case when a.qty13 is null then a.qty14+'至'+a.qty15 else a.qty13+'以下' end 
												else a.qty12+'以上' end 
											else a.qty11 end as qty3	,a.qty_unit 
											from permit1_toxic a Join permit1_doc ma On IsNull(a.per_no1,'') = IsNull(ma.per_no1,'') And IsNull(a.per_no2,'') = IsNull(ma.per_no2,'')
											left join c_Toxic b on a.content_no1=b.Toxic_No
											left join c_Toxic c on a.content_no2=c.Toxic_No
											left join c_Toxic d on a.content_no3=d.Toxic_No
											where ( a.per_no1 = @per_no Or a.per_no2 = @per_no )and a.toxic_no=substring(a.content_no1,1,3) ";
            //傳回證照的毒化物成分
            SqlDataAdapter myCommand = new SqlDataAdapter(strsql, ToxicConn);
            // GetPerno converts the typed permit text, and the first element of its result is the
            // permit number used in all three WHERE clauses.
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PerNo", GetPerno(tbWdPerno.Text.Trim())[0]));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@CNo", Session["CNO"].ToString().Trim()));
            DataSet myDataSet = new DataSet();
            myCommand.Fill(myDataSet, "PerData");

            // With no rows, the user is told to enter the composition by hand through
            // btnKeyinChem.
            if (myDataSet.Tables["PerData"].Rows.Count == 0) {
                Response.Write("<script>alert('查無該證的商品成分資料，請透過方式2自行輸入，謝謝!!')</script>");
            } else {
                dtgPerToxics.DataSource = myDataSet.Tables["PerData"];
                int iTotalRow = myDataSet.Tables["PerData"].Rows.Count;
                dtgPerToxics.DataBind();

                //在此控制Datagrid Row的可見性
                for (int i = 0; i < iTotalRow; i++) {
                    string ToxVal1 = dtgPerToxics.Items[i].Cells[9].Text;
                    string ToxVal2 = dtgPerToxics.Items[i].Cells[10].Text;
                    string ToxVal3 = dtgPerToxics.Items[i].Cells[11].Text;
                    if (ToxVal1 != null && ToxVal1 != "&nbsp;" && !CheckGoodsWtRange(ToxVal1)) {
                        dtgPerToxics.Items[i].Cells[3].FindControl("txtValue1").Visible = true;
                        dtgPerToxics.Items[i].Cells[3].FindControl("lblValue1").Visible = false;
                    } else if (ToxVal1 == "&nbsp;" && dtgPerToxics.Items[i].Cells[2].Text != "&nbsp;") {
                        dtgPerToxics.Items[i].Cells[3].FindControl("txtValue1").Visible = true;
                        dtgPerToxics.Items[i].Cells[3].FindControl("lblValue1").Visible = false;
                    } else {
                        dtgPerToxics.Items[i].Cells[3].FindControl("txtValue1").Visible = false;
                        dtgPerToxics.Items[i].Cells[3].FindControl("lblValue1").Visible = true;
                    }

                    if (ToxVal2 != null && ToxVal2 != "&nbsp;" && !CheckGoodsWtRange(ToxVal2)) {
                        dtgPerToxics.Items[i].Cells[5].FindControl("txtValue2").Visible = true;
                        dtgPerToxics.Items[i].Cells[5].FindControl("lblValue2").Visible = false;
                    } else if (ToxVal2 == "&nbsp;" && dtgPerToxics.Items[i].Cells[4].Text != "&nbsp;") {
                        dtgPerToxics.Items[i].Cells[5].FindControl("txtValue2").Visible = true;
                        dtgPerToxics.Items[i].Cells[5].FindControl("lblValue2").Visible = false;
                    } else {
                        dtgPerToxics.Items[i].Cells[5].FindControl("txtValue2").Visible = false;
                        dtgPerToxics.Items[i].Cells[5].FindControl("lblValue2").Visible = true;
                    }

                    if (ToxVal3 != null && ToxVal3 != "&nbsp;" && !CheckGoodsWtRange(ToxVal3)) {
                        dtgPerToxics.Items[i].Cells[7].FindControl("txtValue3").Visible = true;
                        dtgPerToxics.Items[i].Cells[7].FindControl("lblValue3").Visible = false;
                    } else if (ToxVal3 == "&nbsp;" && dtgPerToxics.Items[i].Cells[6].Text != "&nbsp;") {
                        dtgPerToxics.Items[i].Cells[7].FindControl("txtValue3").Visible = true;
                        dtgPerToxics.Items[i].Cells[7].FindControl("lblValue3").Visible = false;
                    } else {
                        dtgPerToxics.Items[i].Cells[7].FindControl("txtValue3").Visible = false;
                        dtgPerToxics.Items[i].Cells[7].FindControl("lblValue3").Visible = true;
                    }

                }
                dtgPerToxics.Visible = true;
            }
        }//private void BindPerData()

        /// <summary>
        /// Returns true for any input, so callers accept every value as a valid quantity.
        /// </summary>
        private bool CheckGoodsWtRange(string strToxicWt) {
            bool strCk = true;
            return strCk;
        }

        private void SetFocus(Control obj) {
            string strObj = "";
            string strField = "";

            strObj += "<script language='javascript'>";
            strObj += "document.getElementById('" + strField + "').focus();";
            strObj += "</script>";
            this.RegisterStartupScript("setfocus", strObj);
        }
        #endregion

        #region 點選動作
        /// <summary>
        /// Index 0 is self transport: the carrier is greyed, named 自行運送 and given the owner's
        /// emergency contact. Indexes 1 and 2 clear the carrier for manual entry and bind the city
        /// list. Index 3 copies the consignee's contact under the name 同受貨人.
        /// </summary>
        private void rbltMoveType_SelectedIndexChanged(object sender, EventArgs e) {
            switch (rbltMoveType.SelectedIndex.ToString()) {
                case "0":
                    ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "M");
                    tbMCName.Text = "自行運送";
                    tbMEmConP.Text = tbOEmConP.Text;
                    tbMTelLNo.Text = tbOTelLNo.Text;
                    tbMTNo.Text = tbOTNo.Text;
                    tbMTLExit.Text = tbOTLExit.Text;
                    ddltMCity.Items.Clear();
                    ddltMTown.Items.Clear();
                    break;
                case "1":
                    ObjPlaceCheckControl(true, System.Drawing.Color.White, "M");
                    tbMCName.Text = "";
                    tbMTelLNo.Text = "";
                    tbMEmConP.Text = "";
                    tbMTNo.Text = "";
                    tbMTLExit.Text = "";

                    BindCity(ddltMCity, ddltMTown, null);
                    break;
                case "2":
                    ObjPlaceCheckControl(true, System.Drawing.Color.White, "M");
                    tbMCName.Text = "";
                    tbMEmConP.Text = "";
                    tbMTelLNo.Text = "";
                    tbMTNo.Text = "";
                    tbMTLExit.Text = "";

                    BindCity(ddltMCity, ddltMTown, null);
                    break;
                case "3":
                    ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "M");
                    tbMCName.Text = "同受貨人";
                    tbMEmConP.Text = tbAConP.Text;
                    tbMTelLNo.Text = tbATelLNo.Text;
                    tbMTNo.Text = tbATNo.Text;
                    tbMTLExit.Text = tbATLExit.Text;
                    ddltMCity.Items.Clear();
                    ddltMTown.Items.Clear();
                    break;
            }
            // After the postback the page scrolls back to the carrier section.
            RegisterStartupScript("go", "<script language='javascript'>gotoanchor('ArM');</script>");
        }

        /// <summary>
        /// Index 0 uses the owner's name and address as the start point and locks it. Any other
        /// index clears the fields and shows the lookup button.
        /// </summary>
        private void rbltStartPCheck_SelectedIndexChanged(object sender, EventArgs e) {
            if (rbltStartPCheck.SelectedIndex == 0) {
                ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "StP");
                tbStartPCName.Text = tbOCName.Text;
                tbStartAddr.Text = tbOAddr.Text;
                tbStartPCName.Enabled = false;
                btnStartData.Visible = false;
            } else {
                ObjPlaceCheckControl(true, System.Drawing.Color.White, "StP");
                tbStartPCName.Text = "";
                tbStartAddr.Text = "";
                tbStartPCName.Enabled = true;
                btnStartData.Visible = true;
            }
            RegisterStartupScript("go", "<script language='javascript'>gotoanchor('ArStart');</script>");
        }

        /// <summary>
        /// Index 0 uses the consignee's name and address as the end point and makes the name
        /// read-only. Any other index clears it for manual entry.
        /// </summary>
        private void rbltEndPCheck_SelectedIndexChanged(object sender, EventArgs e) {
            if (rbltEndPCheck.SelectedIndex == 0) {
                btnEndData.Visible = false;
                ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "End");
                tbEndPCName.Text = tbACName.Text;
                tbEndAddr.Text = tbAAddr.Text;
                tbEndPCName.ReadOnly = true;
                btnEndData.Visible = false;
            } else {
                ObjPlaceCheckControl(true, System.Drawing.Color.White, "End");
                tbEndPCName.Text = "";
                tbEndAddr.Text = "";
                tbEndPCName.ReadOnly = false;
                tbEndPCName.Enabled = true;
                btnEndData.Visible = true;
            }
            RegisterStartupScript("go", "<script language='javascript'>gotoanchor('ArEnd');</script>");
        }

        /// <summary>
        /// 綁城市資料
        /// </summary>
        /// <param name="ddltCity">要綁的city</param>
        /// <param name="ddltTown">要綁的市街道</param>
        /// <param name="Selected">預設的value</param>
        private void BindCity(DropDownList ddltCity, DropDownList ddltTown, string Selected) {
            // Binds cities first, then the towns of whichever city is now selected. With nothing
            // preselected, that is the first city in the list.
            BindDropDownList(ddltCity, " SELECT CityCode Code, CityName Name FROM CityCode ", Selected);
            BindArea(ddltTown, ddltCity.SelectedValue, null);
        }

        /// <summary>
        /// 綁城市資料
        /// </summary>
        /// <param name="ddltTown">要綁的市街道</param>
        /// <param name="strCityCode">city的code</param>
        /// <param name="Selected">預設的Value</param>
        private void BindArea(DropDownList ddltTown, string strCityCode, string Selected) {
            // Clears the shared command's parameters first so only one @CityCode is sent.
            // BindDropDownList then runs the query with that parameter.
            objCmd.Parameters.Clear();
            objCmd.Parameters.Add(new SqlParameter("@CityCode", strCityCode));
            BindDropDownList(ddltTown, " SELECT PostCode Code, PostName Name FROM PostCode WHERE CityCode = @CityCode ", Selected);
        }

        /// <summary>
        /// 綁地址資料
        /// </summary>
        /// <param name="ddl">要綁的dropdownlist</param>
        /// <param name="SelectCmd">接下來的搜尋條件</param>
        /// <param name="Selected">預設的值</param>
        private void BindDropDownList(DropDownList ddl, string SelectCmd, string Selected) {
            // Reloads the list from SelectCmd through the shared objCmd. The query must return
            // columns named Code and Name. The connection is opened explicitly and closed after
            // the reader is closed.
            ddl.Items.Clear();
            objCmd.Connection = ToxicConn;

            objCmd.Connection.Open();//這確認SQLCONNECTION已展開

            objCmd.CommandText = SelectCmd;
            objDataReader = objCmd.ExecuteReader();
            while (objDataReader.Read()) {
                // The item text is always HTML-encoded. The value is encoded only when the name
                // and code differ, and is kept raw when they are equal.
                if (objDataReader["Name"].ToString() != objDataReader["Code"].ToString()) {
                    ddl.Items.Add(new ListItem(Server.HtmlEncode(objDataReader["Name"].ToString()), Server.HtmlEncode(objDataReader["Code"].ToString())));
                } else {
                    ddl.Items.Add(new ListItem(Server.HtmlEncode(objDataReader["Name"].ToString()), objDataReader["Code"].ToString()));
                }
            }//End While
            objDataReader.Close();
            objCmd.Dispose();

            ToxicConn.Close();

            // FindByValue returns null when no item has that value, and the assignment then throws
            // NullReferenceException, so callers must pass a value that exists or null.
            if (Selected != null) {
                ddl.Items.FindByValue(Selected).Selected = true;
            }
        }

        /// <summary>
        /// Changing the carrier city rebinds the town list for that city and scrolls back to the
        /// carrier section.
        /// </summary>
        private void ddltMCity_SelectedIndexChanged(object sender, EventArgs e) {
            BindArea(ddltMTown, ddltMCity.SelectedValue, null);
            RegisterStartupScript("go", "<script language='javascript'>gotoanchor('ArM');</script>");
        }

        /// <summary>
        /// Requires a source permit, then shows that permit's components in dtgPerToxics in place
        /// of the manual entry panel. The composition label is hidden until a row is picked.
        /// </summary>
        private void btnGetCont_Click(object sender, System.EventArgs e) {
            if (tbWdPerno.Text == "") {
                Response.Write("<script>alert('請先輸入毒性化學物質貨源資料\\n許可證字號或核可號碼!!')</script>");
            } else {
                pnlInputChem.Visible = false;
                BindPerData();
                strPermitTemp = tbWdPerno.Text;
            }
            lbToxCont.Visible = false;
        }

        /// <summary>
        /// Adds up the grid's quantity cell (2) and unit cell (3), converted to kilograms by
        /// CheckMoveAmt. Rows of 1 公噸 and 500 公斤 give 1500.
        /// </summary>
        private void SumMoveWQty() {
            float intTmp = 0.0f;
            for (int i = 0; i < dtgMoveData.Items.Count; i++) {
                intTmp += float.Parse(CheckMoveAmt(dtgMoveData.Items[i].Cells[2].Text, dtgMoveData.Items[i].Cells[3].Text).ToString());
            }
            lbMoveWQty.Text = Public.IsNum(intTmp.ToString(), "0", 1) + " 公斤";

        }

        /// <summary>
        /// Handles a row pick in dtgPerToxics. It builds the composition text "goods(含name，value
        /// unit、...)" in lbToxCont, stores each component in ViewState through ToxicCont, and fills
        /// the CCC code from the first component's name.
        /// </summary>
        private void dtgPerToxics_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {

            if (e.CommandArgument.ToString() == "Click") {
                if (CheckGoodsWtRange(((TextBox)e.Item.FindControl("txtValue1")).Text) && CheckGoodsWtRange(((TextBox)e.Item.FindControl("txtValue2")).Text) && CheckGoodsWtRange(((TextBox)e.Item.FindControl("txtValue3")).Text)) {
                    string strToxInf = "";
                    if (e.Item.Cells[1].Text != null) {
                        strToxInf = strToxInf + e.Item.Cells[1].Text + "(";
                        Session["GoodsName"] = e.Item.Cells[1].Text;
                    }

                    //去掉毒化物編號
                    if (e.Item.FindControl("txtValue1").Visible) {
                        // Cell 2 holds the toxic number followed by the name (content_no1 + Cname
                        // in BindPerData). Substring(5) is the name and Substring(0, 5) is the
                        // number, so "12301XYZ" gives "XYZ" and "12301". The value comes from the
                        // textbox when it is visible, otherwise from the label.
                        strToxInf = strToxInf + "含" + ToxicCont(e.Item.Cells[2].Text.Substring(5, e.Item.Cells[2].Text.Length - 5), e.Item.Cells[2].Text.Substring(0, 5), ((TextBox)e.Item.FindControl("txtValue1")).Text, e.Item.Cells[8].Text, "一");
                    } else {
                        strToxInf = strToxInf + "含" + ToxicCont(e.Item.Cells[2].Text.Substring(5, e.Item.Cells[2].Text.Length - 5), e.Item.Cells[2].Text.Substring(0, 5), ((Label)e.Item.FindControl("lblValue1")).Text, e.Item.Cells[8].Text, "一");
                    }

                    // A missing second or third component resets its ViewState entries to an empty
                    // number and "0", so CheckTox123Add sees 0 for it.
                    if (e.Item.Cells[4].Text != "" && e.Item.Cells[4].Text != "&nbsp;") {
                        strToxInf += ToxicCont(e.Item.Cells[4].Text.Substring(5, e.Item.Cells[4].Text.Length - 5), e.Item.Cells[4].Text.Substring(0, 5), (e.Item.FindControl("txtValue2").Visible ? ((TextBox)e.Item.FindControl("txtValue2")).Text : ((Label)e.Item.FindControl("lblValue2")).Text), e.Item.Cells[8].Text, "二");
                    } else {
                        setToxViewState("二", "", "0");
                    }
                    if (e.Item.Cells[6].Text != "" && e.Item.Cells[6].Text != "&nbsp;") {
                        strToxInf += ToxicCont(e.Item.Cells[6].Text.Substring(5, e.Item.Cells[6].Text.Length - 5), e.Item.Cells[6].Text.Substring(0, 5), (e.Item.FindControl("txtValue3").Visible ? ((TextBox)e.Item.FindControl("txtValue3")).Text : ((Label)e.Item.FindControl("lblValue3")).Text), e.Item.Cells[8].Text, "三");
                    } else {
                        setToxViewState("三", "", "0");
                    }
                    // Replaces the last "、" with the closing bracket, turning "G(含XYZ，30%w/w、"
                    // into "G(含XYZ，30%w/w)". GCType "S" records that the composition came from a
                    // permit.
                    lbToxCont.Text = strToxInf.Substring(0, strToxInf.Length - 1) + ")";
                    Session["GCType"] = "S";
                    dtgPerToxics.Visible = false;
                    lbToxCont.Visible = true;
                    // The CCC code is looked up by the first component's name in a separate
                    // database named by the tox_99 app setting. The first match fills tbCCCCode as
                    // "number;name", and with no match the box keeps its text.
                    string strsql1 = " select * from CCC_Code where ccc_name = @ccc_name ";
                    SqlCommand cmdCCC = new SqlCommand(strsql1, new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]));
                    cmdCCC.Parameters.Add(new SqlParameter("@ccc_name", e.Item.Cells[2].Text.Substring(5, e.Item.Cells[2].Text.Length - 5)));
                    cmdCCC.Connection.Open();
                    // CloseConnection closes the SqlConnection when the reader is closed below.
                    SqlDataReader dr = cmdCCC.ExecuteReader(CommandBehavior.CloseConnection);
                    if (dr.Read()) {
                        tbCCCCode.Text = dr["ccc_no"].ToString() + ";" + dr["ccc_name"].ToString();
                    }
                    btnCCCCode.Enabled = true;
                    dr.Close();
                } else {
                    Response.Write("<script>alert('貨源資料的百分比數值，不可含有文字或特殊符號如:\\n-，、,%~...等')</script>");
                }

            }
        }
        /// <summary>
        /// 毒化物
        /// </summary>
        /// <returns></returns>
        private string ToxicCont(string strItemCont, string strItemContsub5, string strItemValue, string unit, string ToxItem) {
            // Builds one component's text piece "name，value unit、" and stores the component in
            // ViewState. For example, name "XYZ", number "12301", value "30" and unit "%W/W" give
            // "XYZ，30%w/w、", ToxCont1 = "12301" and ToxValue1 = "30".
            string strToxVal = "";
            string Toxunit = "";
            if (unit != "") {
                // The unit is compared in lower case, so only "%w/w" and "v/v" are recognised. Any
                // other non-empty unit leaves no unit text and stores "" in Session["Unit"].
                switch (unit.ToLower()) {
                    case "%w/w":
                        ViewState["Toxunit"] = "%w/w";
                        Toxunit = "%w/w";
                        break;
                    case "v/v":
                        ViewState["Toxunit"] = "v/v";
                        Toxunit = "v/v";
                        break;
                }//	switch(unit.ToLower().ToString() )
                Session["Unit"] = Toxunit;
            }

            // Without a component name, or without a value, the component is stored as an empty
            // number with value "0", and in the second case the name is still appended.
            if (strItemCont != null && strItemCont != "&nbsp;") {
                strToxVal += strItemCont;
                setToxViewState(ToxItem, strItemContsub5, "0");
                if (strItemValue != null && strItemValue != "&nbsp;") {
                    strToxVal = strToxVal + "，" + strItemValue + Toxunit + "、";
                    setToxViewState(ToxItem, strItemContsub5, strItemValue);
                } else {
                    setToxViewState(ToxItem, "", "0");
                }
            } else {
                setToxViewState(ToxItem, "", "0");
            }
            return strToxVal;
        }//	private string ToxicCont(string strItemCont,string strItemContsub5,string strItemValue)
        /// <summary>
        /// Stores one component's number and value in ViewState under ToxCont1–3 and ToxValue1–3,
        /// chosen by "一", "二" or "三". btnSaveChem_Click reads these back for the 100 percent check,
        /// and ChemicalCont writes the same keys in change mode.
        /// </summary>
        private void setToxViewState(string ToxItem, string ToxCont, string ToxValue) {
            switch (ToxItem) {
                case "一":
                    ViewState["ToxCont1"] = ToxCont;
                    ViewState["ToxValue1"] = ToxValue;
                    break;
                // Component two turns an empty or null number into "" with value "0".
                case "二":
                    if (ToxCont == "" || ToxCont == null) {
                        ViewState["ToxCont2"] = "";
                        ViewState["ToxValue2"] = "0";
                    } else {
                        ViewState["ToxCont2"] = ToxCont;
                        ViewState["ToxValue2"] = ToxValue;
                    }
                    break;
                // Components one and three store the number and value as given.
                case "三":
                    if (ToxCont == "" && ToxCont == null) {
                        ViewState["ToxCont3"] = "";
                        ViewState["ToxValue3"] = "0";
                    } else {
                        ViewState["ToxCont3"] = ToxCont;
                        ViewState["ToxValue3"] = ToxValue;
                    }
                    break;
            }
        }


        /// <summary>
        /// 是否由收貨人填寫基本資料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbltOPerType_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Index 0 means the owner is the source permit holder. The permit is copied and
            // BindAddrData fills the owner's company and contact data. If the consignee is also
            // index 0, the owner's data is copied on to the consignee. Any other index clears the
            // owner group for manual entry.
            if (rbltOPerType.SelectedIndex == 0) {
                tbOPerNo.Text = tbWdPerno.Text;
                if (ckbAppType.Checked && tbOldAppNo.Text != "") {
                    // When changing an existing manifest, characters 3 to 10 of its number
                    // (Substring(2, 8)) become the company key used by BindAddrData. For example,
                    // "XY12345678..." gives "12345678".
                    Session["FacNo"] = tbOldAppNo.Text.Substring(2, 8);
                }
                BindAddrData(tbOC_No, tbOCName, tbOAddr, tbOEmConP, tbOEmail, tbOTelLNo, tbOTNo, tbOTLExit, tbOCIP);

                ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "O");
                if (rbltAPerType.SelectedIndex == 0) {
                    tbAC_No.Text = tbOC_No.Text;
                    tbAPerNo.Text = tbOPerNo.Text;
                    tbACName.Text = tbOCName.Text;
                    tbAAddr.Text = tbOAddr.Text;
                    tbAConP.Text = tbOEmConP.Text;
                    tbATelLNo.Text = tbOTelLNo.Text;
                    tbATNo.Text = tbOTNo.Text;
                    tbATLExit.Text = tbOTLExit.Text;
                    tbAEmail.Text = tbOEmail.Text;

                    ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "A");
                }
            } else {
                tbOC_No.Text = "";
                tbOPerNo.Text = "";
                tbOCName.Text = "";
                tbOAddr.Text = "";
                tbOCIP.Text = "";
                tbOEmConP.Text = "";
                tbOTelLNo.Text = "";
                tbOTNo.Text = "";
                tbOTLExit.Text = "";
                tbOEmail.Text = "";
                ObjPlaceCheckControl(true, System.Drawing.Color.White, "O");
            }
            RegisterStartupScript("go", "<script language='javascript'>gotoanchor('ArO');</script>");
        }

        /// <summary>
        /// 是否由受貨人填寫基本資料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbltAPerType_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Index 0 copies the owner's permit, company, address and contact into the consignee
            // group and locks it. The first assignment is immediately overwritten by the owner's
            // permit. The empty catch swallows any exception raised while copying.
            if (rbltAPerType.SelectedIndex == 0) {
                tbAPerNo.Text = tbWdPerno.Text;
                try {
                    tbAPerNo.Text = tbOPerNo.Text;
                    tbAC_No.Text = tbOC_No.Text;
                    tbACName.Text = tbOCName.Text;
                    tbAAddr.Text = tbOAddr.Text;
                    tbAConP.Text = tbOEmConP.Text;
                    tbATelLNo.Text = tbOTelLNo.Text;
                    tbATNo.Text = tbOTNo.Text;
                    tbATLExit.Text = tbOTLExit.Text;
                    tbAEmail.Text = tbOEmail.Text;
                    ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "A");
                } catch {
                }
            } else {
                tbAPerNo.Text = "";
                tbAC_No.Text = "";
                tbACName.Text = "";
                tbAAddr.Text = "";
                tbAConP.Text = "";
                tbATelLNo.Text = "";
                tbATNo.Text = "";
                tbATLExit.Text = "";
                tbAEmail.Text = "";
                ObjPlaceCheckControl(true, System.Drawing.Color.White, "A");
            }
            RegisterStartupScript("go", "<script language='javascript'>gotoanchor('ArA');</script>");
        }

        /// <summary>
        /// 抓地址的資料
        /// </summary>
        /// <param name="objtbC_No"></param>
        /// <param name="objtbCName"></param>
        /// <param name="objtbAddr"></param>
        /// <param name="objconp"></param>
        /// <param name="objtbemail"></param>
        /// <param name="objtbLNo"></param>
        /// <param name="objtbTNo"></param>
        /// <param name="objtbExit"></param>
        private void BindAddrData(TextBox objtbC_No, TextBox objtbCName, TextBox objtbAddr, TextBox objconp, TextBox objtbemail, TextBox objtbLNo, TextBox objtbTNo, TextBox objtbExit, TextBox objtbCIP) {
            // Fills one company group. When GetGType is "D", the data comes from session entries
            // that must already hold FacNo and the Hid* values. Otherwise the op_company row for
            // Session["FacNo"] is read.
            try {
                if (Session["GetGType"].ToString() == "D") {
                    if (Session["FacNo"].ToString() != "") {
                        objtbC_No.Text = Session["FacNo"].ToString();
                        objtbCName.Text = Session["HidNa"].ToString();
                        objtbAddr.Text = Session["HidAddr"].ToString();
                        objconp.Text = Session["HidContN"].ToString();
                        objtbemail.Text = Session["HidContEmail"].ToString();
                        objtbLNo.Text = Session["HidContTelLNo"].ToString();
                        objtbTNo.Text = Session["HidContTelTNo"].ToString();
                        objtbExit.Text = Session["HidContTelExit"].ToString();
                    } else {
                        Response.Write("<script>alert('請先輸入毒性化學物質貨源資料\\n許可證字號或核可號碼!!')</script>");
                    }
                } else {
                    // Columns are read back by position: 0 name, 1 address, 2 contact, 3 email, 4
                    // area code, 5 the two middle phone parts joined, 6 extension, 7 company ID.
                    // The SELECT order must not change without updating the indexes below.
                    string strsql = " select comp_name,add3,contact_name,email,contact_tel1 as 'LNo',contact_tel2+contact_tel3 as 'TNo',contact_tel4 as'Exit',Comp_ID from op_company where c_no=@FacNo";
                    SqlDataAdapter myCommand = new SqlDataAdapter(strsql, ToxicConn);
                    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@FacNo", Session["FacNo"].ToString()));
                    DataSet myDataSet = new DataSet();
                    myCommand.Fill(myDataSet, "FacData");
                    ToxicConn.Close();

                    objtbC_No.Text = Session["FacNo"].ToString();
                    // If no company row exists, Rows[0] throws, and the catch below shows the
                    // "enter the source permit first" alert.
                    objtbCName.Text = myDataSet.Tables["FacData"].Rows[0].ItemArray[0].ToString();
                    objtbAddr.Text = myDataSet.Tables["FacData"].Rows[0].ItemArray[1].ToString();

                    if (myDataSet.Tables["FacData"].Rows[0].ItemArray[7].ToString() == null) {
                        tbOCIP.Enabled = true;
                    }
                    objtbCIP.Text = myDataSet.Tables["FacData"].Rows[0].ItemArray[7].ToString();
                    objconp.Text = myDataSet.Tables["FacData"].Rows[0].ItemArray[2].ToString();
                    objtbemail.Text = myDataSet.Tables["FacData"].Rows[0].ItemArray[3].ToString();
                    objtbLNo.Text = myDataSet.Tables["FacData"].Rows[0].ItemArray[4].ToString();
                    objtbTNo.Text = myDataSet.Tables["FacData"].Rows[0].ItemArray[5].ToString();
                    objtbExit.Text = myDataSet.Tables["FacData"].Rows[0].ItemArray[6].ToString();
                }

            } catch {
                // Any failure in either branch, including a missing session entry or company row,
                // ends up here.
                Response.Write("<script>alert('請先輸入毒性化學物質貨源資料\\n許可證字號或核可號碼!!')</script>");
            }
        }
        /// <summary>
        /// Warns when component one no longer matches the value kept in ViewState["Toxic1"]. It
        /// throws if that entry was never set.
        /// </summary>
        private void ddltToxic1_SelectedIndexChanged(object sender, EventArgs e) {
            if (ddltToxic1.SelectedValue != ViewState["Toxic1"].ToString()) {
                Response.Write("<script>alert('修改由系統帶出的成份一資料，')</script>");
            }
        }

        /// <summary>
        /// Final submit from the preview. It saves through Exec and then redirects to
        /// ResponseInfo.aspx with the manifest number, the import/export number and the mode in the
        /// query string.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e) {
            ViewState["SltNote"] = "";
            string strcont = "";
            strcont = ViewState["MTime"].ToString();

            // The uploaded file names travel to the next page through the session.
            Session["TrPlan"] = lblTrPlan.Text;
            Session["ExDoc"] = lblExDoc.Text;

            string listnovalue = "";
            string typeflow = "";
            string listieNoValue = "";
            string oValue = "";
            string stateValue = "";

            // For "S", a changed manifest reports the old number as both o and Lno, while a new
            // one reports FileListNo, read only after Exec() has run. For "N", a change reports
            // the numbers shown in lino and lieno.
            switch (strcont) {
                case "S":
                    Exec();
                    typeflow = "S";
                    if (ckbAppType.Checked) {
                        oValue = tbOldAppNo.Text;
                        listnovalue = tbOldAppNo.Text;
                        typeflow = "S";
                    } else {
                        listnovalue = FileListNo;
                    }
                    break;
                case "N":
                    Exec();
                    typeflow = "N";
                    if (ckbAppType.Checked) {
                        listnovalue = lino.Text;
                        listieNoValue = lieno.Text;
                    } else {
                        listnovalue = FileListNo;
                    }

                    break;
                case "V":
                    typeflow = "V";
                    Exec();
                    // The import/export number comes from lieno when shown, otherwise from the
                    // three ViewState parts ListIENo1–3 joined, otherwise "".
                    string tempListieNo = string.Empty;
                    if (lieno.Text != "") {
                        tempListieNo = lieno.Text;
                    } else if (ViewState["ListIENo1"] != null) {
                        tempListieNo = this.ViewState["ListIENo1"].ToString()
                                      + this.ViewState["ListIENo2"].ToString()
                                      + this.ViewState["ListIENo3"].ToString();
                    } else {
                        tempListieNo = "";
                    }

                    FileListNo = "";
                    // Every move row's number is joined with a trailing comma, so rows "A1" and
                    // "A2" give "A1,A2,".
                    for (int i = 0; i < AppData2.Rows.Count; i++) {
                        FileListNo = FileListNo + AppData2.Rows[i]["Mno"].ToString() + ",";
                    }
                    listnovalue = FileListNo;
                    oValue = FileListNo;
                    listieNoValue = tempListieNo;
                    break;
            }

            if (Session["ListState"] != null) {
                stateValue = Session["ListState"].ToString();
            }

            // The redirect ends this request, so nothing after it runs.
            Response.Redirect("ResponseInfo.aspx?o=" + oValue + "&Lno=" + listnovalue + "&Lieno=" + listieNoValue + "&LnoType=" + typeflow + "&State=" + stateValue);
        }

        /// <summary>
        /// Maps ViewState["MTime"] to ExecInsert with an offset of 0. Any other mode value inserts
        /// nothing.
        /// </summary>
        private void Exec() {
            string strcont = "";
            strcont = ViewState["MTime"].ToString();
            switch (strcont) {
                case "S":
                    ExecInsert("S", 0);
                    break;
                case "N":
                    ExecInsert("N", 0);
                    break;
                case "V":
                    ExecInsert("V", 0);
                    break;
            }
        }

        #endregion

        #region 編輯運送資料
        /// <summary>
        /// 編輯運送資料
        /// </summary>
        private void dtgMoveData_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
            // Edits AppData2 through the grid's commands. e.Item.ItemIndex is used directly as the
            // AppData2 row index, so the grid must stay bound to AppData2 in row order, with no
            // paging or sorting.
            lblEMsg.Text = "";
            switch (e.CommandName) {
                // Opens the clicked row for editing by rebinding with that edit index.
                case "Edit":
                    dtgMoveData.EditItemIndex = e.Item.ItemIndex;
                    dtgMoveData.DataSource = AppData2;
                    dtgMoveData.DataBind();
                    break;

                case "Update":
                    string strErrMsg = string.Empty;
                    // Rebuilds the move time from the date box and the hour and minute dropdowns
                    // as "date HH:MM", for example "YYYY/MM/DD 08:45".
                    string strDate = ((TextBox)e.Item.FindControl("txtMoveDateDD")).Text.Trim() + " " + ((DropDownList)e.Item.FindControl("ddlMoveDateHH")).SelectedValue + ":" + ((DropDownList)e.Item.FindControl("ddlMoveDateMM")).SelectedValue;
                    string strWt = ((TextBox)e.Item.FindControl("txtMoveWt")).Text.Trim();
                    string strNum = AppData2.Rows[e.Item.ItemIndex]["AutoNumber"].ToString().Trim();
                    string strUnit = ((DropDownList)e.Item.FindControl("ddlWtUnit")).SelectedValue;
                    // Accepts whole numbers or up to three decimals. "12.5" and "12." pass;
                    // "1.2345" and "1,2" fail.
                    if (!Regex.IsMatch(strWt, @"^[0-9]+(|\.[0-9]{0,3})$")) strErrMsg += "運送數量錯誤.";
                    DateTime dtMove = DateTime.Now;
                    DateTime dtMoveDb = DateTime.Now;
                    try {
                        dtMove = DateTime.Parse(strDate);
                        // A row with an AutoNumber is a saved row, and its stored date is parsed
                        // for comparison. For new rows dtMoveDb stays "now".
                        if (strNum != "") dtMoveDb = DateTime.Parse(AppData2.Rows[e.Item.ItemIndex]["MoveDate"].ToString());
                    } catch {
                        strErrMsg = strErrMsg + "運送時間格式錯誤!!";
                    }
                    // Saved rows may change only the time of day and keep their date. New rows
                    // must be scheduled no earlier than the current time.
                    if (strNum != "") {
                        if (dtMove.ToString("yyyy-MM-dd") != dtMoveDb.ToString("yyyy-MM-dd")) {
                            strErrMsg = strErrMsg + "只能修改時間不能修改日期!!";
                        }
                    } else if (dtMove < dtMoveDb) strErrMsg = strErrMsg + "運送時間需晚於現在!!";
                    // On success, the time is written back and IsAdd is cleared, so a later Cancel
                    // no longer deletes the row. Saved rows keep their weight and unit.
                    if (strErrMsg == "") {
                        AppData2.Rows[e.Item.ItemIndex]["MoveDate"] = strDate;
                        AppData2.Rows[e.Item.ItemIndex]["IsAdd"] = "";
                        if (strNum == "") {
                            AppData2.Rows[e.Item.ItemIndex]["MoveWt"] = strWt;
                            AppData2.Rows[e.Item.ItemIndex]["WtUnit"] = strUnit;
                        }
                        dtgMoveData.DataSource = AppData2;
                        dtgMoveData.EditItemIndex = -1;
                        dtgMoveData.DataBind();
                    } else {
                        lblEMsg.Visible = true;
                        lblEMsg.Text = strErrMsg;
                    }
                    break;

                // AppData2 rows are created with NewRow and Rows.Add and are in the Added state,
                // so Delete removes them at once and later rows shift up one index.
                case "Delete":
                    AppData2.Rows[e.Item.ItemIndex].Delete();
                    dtgMoveData.DataSource = AppData2;
                    dtgMoveData.EditItemIndex = -1;
                    dtgMoveData.DataBind();
                    break;

                // Cancel discards a row only if it was added and never updated. An existing row
                // simply leaves edit mode.
                case "Cancel":
                    if (AppData2.Rows[e.Item.ItemIndex]["IsAdd"].ToString() == "1") {
                        AppData2.Rows[e.Item.ItemIndex].Delete();
                    }
                    dtgMoveData.DataSource = AppData2;
                    dtgMoveData.EditItemIndex = -1;
                    dtgMoveData.DataBind();
                    break;

                // A new blank row flagged IsAdd = "1" is appended and opened for editing, but only
                // when no other row is being edited.
                case "Add":
                    if (dtgMoveData.EditItemIndex < 0) {
                        DataRow row = AppData2.NewRow();
                        row["IsAdd"] = "1";
                        AppData2.Rows.Add(row);
                        dtgMoveData.DataSource = AppData2;
                        dtgMoveData.EditItemIndex = AppData2.Rows.Count - 1;
                        dtgMoveData.DataBind();
                    }
                    break;
            }
            RegisterStartupScript("go", "<script language='javascript'>gotoanchor('Appdata2');</script>");
        }



        /// <summary>
        /// 原始資料(計算出檢查事項)
        /// </summary>
        private DataTable AppData1 {
            // The original manifest header in change mode, kept in the session across postbacks.
            // Reading it creates an empty table when none exists, so callers get an empty table
            // instead of null.
            get {
                if (Session["Dt_AppData1"] == null) {
                    Session["Dt_AppData1"] = new DataTable();
                }
                return (DataTable)Session["Dt_AppData1"];
            }
            set {
                Session["Dt_AppData1"] = value;
            }
        }

        /// <summary>
        /// 运送資料
        /// </summary>
        private DataTable AppData2 {
            // The move rows for the form, kept in the session. Reading it creates the empty table
            // on first use.
            get {
                if (Session["Dt_AppData2"] == null)
                    InitDt_AppData2();
                return (DataTable)Session["Dt_AppData2"];
            }
            set {
                Session["Dt_AppData2"] = value;
            }
        }

        /// <summary>
        /// 初始化运送資料
        /// </summary>
        private void InitDt_AppData2() {
            // Replaces the session table with an empty one whose columns are all strings. Code
            // that needs dates or weights parses the text itself, as dtgMoveData_ItemDataBound and
            // CheckDataAll do.
            DataTable objTable = new DataTable("Dt_AppData2");
            string[] cols = {"AutoNumber", "MoveDate", "MoveWt", "WtUnit", "MCarNo", "ModItem", 
								"CarKind", "Mno", "MovePname", "ValidDate", "IsAdd"};
            DataColumn objCol;
            for (int i = 0; i < cols.Length; i++) {
                objCol = new DataColumn();
                objCol.DataType = Type.GetType("System.String");
                objCol.ColumnName = cols[i];
                objTable.Columns.Add(objCol);
            }
            Session["Dt_AppData2"] = objTable;
        }
        /// <summary>
        /// Copies the grid's visible cells into a temporary table, removes row e and rebinds the
        /// grid sorted by MoveDate. Because MoveDate is a string column, the sort is textual and
        /// matches time order for the "yyyy/MM/dd HH:mm" format produced by ModData.
        /// </summary>
        private void RemoveMtData(int e) {
            DataTable mtTable = ds.Tables.Add("mtTbtmp");
            mtTable.Columns.Add("MoveDate");
            mtTable.Columns.Add("MoveWt");
            mtTable.Columns.Add("WtUnit");
            mtTable.Columns.Add("MCarNo");
            mtTable.Columns.Add("ModItem");
            mtTable.Columns.Add("Mno");

            // In change mode six cell values are copied and the delete, group and mod-item
            // controls are hidden. Otherwise five values are given for six columns, so the last
            // column stays null.
            if (ckbAppType.Checked && tbOldAppNo.Text != "") {
                for (i = 0; i < dtgMoveData.Items.Count; i++) {
                    ds.Tables["mtTbtmp"].Rows.Add(new object[] {dtgMoveData.Items[i].Cells[1].Text,
										dtgMoveData.Items[i].Cells[2].Text,dtgMoveData.Items[i].Cells[3].Text,
										dtgMoveData.Items[i].Cells[4].Text,dtgMoveData.Items[i].Cells[7].Text,
										dtgMoveData.Items[i].Cells[8].Text});
                }
                for (int mtDg = 0; mtDg < mtTable.Rows.Count; mtDg++) {
                    dtgMoveData.Items[mtDg].Cells[7].FindControl("btnDe").Visible = false;
                    dtgMoveData.Items[mtDg].Cells[7].FindControl("btnGp").Visible = false;
                    dtgMoveData.Items[mtDg].Cells[7].FindControl("lblModItem").Visible = false;
                }
            } else {
                for (i = 0; i < dtgMoveData.Items.Count; i++) {
                    ds.Tables["mtTbtmp"].Rows.Add(new object[] {dtgMoveData.Items[i].Cells[1].Text,
										dtgMoveData.Items[i].Cells[2].Text,dtgMoveData.Items[i].Cells[3].Text,
										dtgMoveData.Items[i].Cells[4].Text,""});
                }
                for (int mtDg = 0; mtDg < mtTable.Rows.Count; mtDg++) {
                    dtgMoveData.Items[mtDg].Cells[7].FindControl("btnGp").Visible = false;
                }
            }
            // Index e refers to the grid order, which equals the temporary table's order at this
            // point.
            ds.Tables["mtTbtmp"].Rows.RemoveAt(e);

            DataView dv = new DataView();
            dv = ds.Tables["mtTbtmp"].DefaultView;
            dv.Sort = "MoveDate";
            dtgMoveData.DataSource = dv;
            dtgMoveData.DataBind();

        }

        #endregion

        #region stateChange
        /// <summary>
        /// Clears the move rows and reloads the page. Mode "N" returns to L=More; every other mode,
        /// including "V", returns to L=One.
        /// </summary>
        private void btnGiveup_Click(object sender, System.EventArgs e) {
            string strCont = "";
            InitDt_AppData2();

            switch (ViewState["MTime"].ToString()) {
                case "N":
                    strCont = "More";
                    break;

                default:
                    strCont = "One";
                    break;
            }
            string strTo = "Delive.aspx?L=" + strCont;
            Response.Redirect(strTo);
        }

        /// <summary>
        /// Opens the manual composition panel. Component one is limited to toxics matching the
        /// permit's three-digit number, and components two and three list every toxic.
        /// </summary>
        private void btnKeyinChem_Click(object sender, System.EventArgs e) {
            if (tbWdPerno.Text.Length == 0) {
                Response.Write("<script>alert('請先輸入毒性化學物質貨源資料\\n許可證字號或核可號碼!!')</script>");
            } else {
                pnlInputChem.Visible = true;
                dtgPerToxics.Visible = false;
                BindToxic(ddltToxic1, PerNoToxicNo(tbWdPerno), "Y");
                BindToxic(ddltToxic2, "", "N");
                BindToxic(ddltToxic3, "", "N");
            }
            lbToxCont.Visible = false;
        }

        /// <summary>
        /// Saves a hand-entered composition. It requires a goods name, a unit and component one,
        /// builds the composition text and stores each component in ViewState. The label is
        /// accepted only when the three percentages total at most 100.
        /// </summary>
        private void btnSaveChem_Click(object sender, System.EventArgs e) {
            btnCCCCode.Enabled = true;
            string strTxtCt = "";
            string strSUnit = "";

            if (tbTGName.Text == "") {
                Response.Write("<script>alert('請輸入商品名!!')</script>");
            } else {
                strTxtCt = strTxtCt + tbTGName.Text + "(含";
                Session["GoodsName"] = tbTGName.Text;
                // No selected unit gives the "enter a unit" alert, and no component one gives the
                // "no components entered" alert.
                if (rbltContUnit.SelectedIndex != -1) {
                    if (ddltToxic1.SelectedIndex != 0 && ddltToxic1.SelectedIndex != -1) {
                        strSUnit = rbltContUnit.SelectedItem.Text;
                        Session["Unit"] = rbltContUnit.SelectedItem.Text;
                        if (ddltToxic1.SelectedIndex == 0) {
                            Response.Write("<script>alert('請輸入成分一之資料!!')</script>");
                        } else if (tbpartN.Text == "") {
                            Response.Write("<script>alert('請輸入成分一之比值資料!!')</script>");
                        } else {
                            strTxtCt += OutPutToxicCont(ddltToxic1, tbpartN, "一", strSUnit);
                            strTxtCt += OutPutToxicCont(ddltToxic2, tbMixSecond, "二", strSUnit);
                            strTxtCt += OutPutToxicCont(ddltToxic3, tbMixThird, "三", strSUnit);
                            strTxtCt = strTxtCt.Substring(0, strTxtCt.Length - 1) + ")";
                            // The values come from ViewState entries that OutPutToxicCont just
                            // wrote, so unused components are "0".
                            string strTox1 = ViewState["ToxValue1"].ToString();
                            string strTox2 = ViewState["ToxValue2"].ToString();
                            string strTox3 = ViewState["ToxValue3"].ToString();
                            // When the sum is over 100, CheckTox123Add alerts and the panel stays
                            // open for correction.
                            if (CheckTox123Add(strTox1, strTox2, strTox3)) {
                                lbToxCont.Text = strTxtCt;
                                pnlInputChem.Visible = false;
                            }
                            // GCType "D" marks the composition as entered by hand.
                            Session["GCType"] = "D";
                            lbToxCont.Visible = true;
                        }
                    }else{
							Response.Write("<script>alert('尚未輸入商品毒化物成分!!')</script>");
                    }
                }else{
						Response.Write("<script>alert('請輸入成分單位，謝謝!!')</script>");
                }
            }
        }
        /// <summary>
        /// Returns "name，value unit、" for one dropdown and records it with setToxViewState.
        /// Dropdown text has the shape "TOXIC_NO---CNAME" from BindToxic. With a five-character
        /// number, Substring(8) skips the number and the three dashes, and Substring(0, 5) keeps
        /// the number. "12301---XYZ" with "40" and "%w/w" gives "XYZ，40%w/w、".
        /// </summary>
        private string OutPutToxicCont(DropDownList objddt, TextBox objtxt, string stri, string Unit) {
            string strTxtCt = "";
            if (objddt.SelectedIndex == 0) {
                setToxViewState(stri, "", "0");
                if (objtxt.Text.Length > 0) {
                    Response.Write("<script>alert('請輸入成分" + stri + "成分，謝謝!!')</script>");
                }
            } else {
                if (objtxt.Text.Length == 0) {
                    Response.Write("<script>alert('請輸入成分" + stri + "百分比值，謝謝!!')</script>");
                    setToxViewState(stri, "", "0");
                } else {
                    // No toxic selected with a value typed, or a toxic selected without a value,
                    // produces an alert, and the component is stored as empty with value "0".
                    strTxtCt += objddt.SelectedItem.Text.Substring(8, objddt.SelectedItem.Text.Length - 8) + "，" + objtxt.Text + Unit + "、";
                    setToxViewState(stri, objddt.SelectedItem.Text.Substring(0, 5), objtxt.Text);
                }
            }
            return strTxtCt;
        }
        /// <summary>
        /// Returns from the print preview to the entry form.
        /// </summary>
        private void btnBack_Click(object sender, System.EventArgs e) {
            pnlPrintList.Visible = false;
            pnlTitle.Visible = true;
            pnlTable.Visible = true;
            pnlBtn.Visible = true;
        }

        /// <summary>
        /// 檔案寫入處理
        /// </summary>
        public void WriteToFile(string strPath, ref byte[] Buffer) {
            // Create a file
            FileStream newFile = new FileStream(strPath, FileMode.Create);
            // FileMode.Create overwrites any file already at strPath, and the whole buffer is
            // written in one call.
            newFile.Write(Buffer, 0, Buffer.Length);
            newFile.Close();
        }
        #endregion

        #region 聯單變更
        /*-----------------
		 * 此為聯單變更
		 -----------------*/


        private void btnChange_Click(object sender, System.EventArgs e) {
            // Starts a change of an existing manifest. CheckMPower validates the number and
            // ownership, the move rows are reset, and Mod reloads the form. Controls that may not
            // change are then locked according to the loaded header in AppData1.
            if (ckbAppType.Checked) {
                if (CheckMPower()) {
                    rbnlImportExport.Enabled = false;
                    tbWdPerno.ReadOnly = true;
                    // The move rows are cleared so that ModData can rebuild them from the database
                    // without leftover rows.
                    InitDt_AppData2();
                    dtgMoveData.DataSource = null;
                    dtgMoveData.DataBind();

                    Session["opncw"] = "0";
                    Session["lfu"] = "true";
                    EnableGroup("StP", true);
                    EnableGroup("End", true);
                    EnableGroup("M", true);
                    Label6.Text = dtgMoveData.Items.Count.ToString();

                    // Mod runs the CheckMPower query again and fills AppData1 and AppData2. If no
                    // header row was loaded, the method stops here.
                    Mod();
                    if (AppData1.Rows.Count == 0) return;
                    rbnlImportExport.ClearSelection();
                    btnGetCont.Enabled = false;
                    btnKeyinChem.Enabled = false;
                    tbWdPerno.Attributes.Add("onclick", "alert('不能修改!!');return false;");
                    tbWdPerno.Attributes.Add("onclick", "alert('不能修改!!');return false;");
                    tbOPerNo.Attributes.Add("onclick", "alert('不能修改!!');return false;");
                    tbAPerNo.Attributes.Add("onclick", "alert('不能修改!!');return false;");
                    rbltAPerType.Visible = false;
                    btnStartData.Visible = false;
                    btnEndData.Visible = false;
                    // PackType "SM" allows only tanker kind 1. Any other pack type allows kinds 2
                    // to 4 and disables kind 1.
                    if (AppData1.Rows[0]["PackType"].ToString() == "SM") {
                        rbCarKind1.Enabled = true;
                        for (int i = 2; i < 5; i++) {
                            ((CheckBox)this.FindControl("rbCarKind" + i)).Enabled = false;
                        }
                    } else {
                        rbCarKind1.Enabled = false;
                        for (int i = 2; i < 5; i++) {
                            ((CheckBox)this.FindControl("rbCarKind" + i)).Enabled = true;
                        }
                    }
                    // In change mode the start and end points are always manual entries, and their
                    // choice lists are hidden.
                    rbltStartPCheck.SelectedIndex = 1;
                    rbltStartPCheck.Visible = false;
                    rbltEndPCheck.SelectedIndex = 1;
                    rbltEndPCheck.Visible = false;
                    btnStartData.Visible = false;
                    btnEndData.Visible = false;
                    // The import date is restored from the ValidDate of the first move row, which
                    // is the newest because ModData orders by MoveDate descending.
                    tbImportDate.Text = AppData2.Rows[0]["ValidDate"].ToString();

                    lblExDoc.Text = AppData1.Rows[0]["ExDoc"].ToString();
                    lblExDoc.NavigateUrl = GetFileUrl(lblExDoc.Text);
                    lblTrPlan.Text = AppData1.Rows[0]["TrPlan"].ToString();
                    lblTrPlan.NavigateUrl = GetFileUrl(lblTrPlan.Text);
                    // IOType is the sixth character of the import/export number. A "1" or "2"
                    // marks an import/export manifest, which gets the extra transport options and
                    // the CCC code fields. A "1" selects the third option, the one
                    // rbnlImportExport_SelectedIndexChanged maps to "O"; any other value selects
                    // the import option with its import date.
                    if (Regex.IsMatch(AppData1.Rows[0]["IOType"].ToString(), "[12]")) {
                        if (rbnlCommu.Items.Count < 4) {
                            rbnlCommu.Items.Add(new ListItem("本國航空運送", "本國航空運送"));
                            rbnlCommu.Items.Add(new ListItem("輸入、輸出管線輸送", "輸入、輸出管線輸送"));
                            rbnlCommu.SelectedIndex = rdbSelectIndex(rbnlCommu, AppData1.Rows[0]["WayType"].ToString().Trim(), "Text");
                        }
                        btnCCCCode.Enabled = true;
                        tbCCCCode.Enabled = true;
                        btnCCCCode.Attributes.Add("onClick", "noquery('CCC_Code.asp?qstr= ','RemoteWindow','330','480');return false;");
                        pnlCCCCode.Visible = true;
                        pnlOCIP.Visible = true;
                        // For this case, the end point lookup opens the shore pickup list and the
                        // transport plan upload is shown.
                        if (Regex.IsMatch(AppData1.Rows[0]["IOType"].ToString(), "[1]")) {
                            rbnlImportExport.Items[2].Selected = true;
                            pnlUpFile2.Visible = true;
                            btnEndData.Visible = true;
                            btnEndData.Text = "岸邊提貨";
                            btnEndData.Attributes.Add("OnClick", "window.open('./incFile/outlist.asp?type=end', 'dowin','scrollbars=yes,toolbar=yes,width=200,height=300,left=0,top=0,status=yes,resizable=yes');return false;");
                        } else {
                            lbImportDate.Visible = true;
                            tbImportDate.Visible = true;
                            lbImportDateMemo.Visible = true;
                            pnlUpFile2.Visible = false;
                            rbnlImportExport.Items[1].Selected = true;
                            btnStartData.Visible = true;
                            btnStartData.Attributes.Add("OnClick", "window.open('./incFile/outlist.asp?type=start', 'dowin','scrollbars=yes,toolbar=yes,width=200,height=300,left=0,top=0,status=yes,resizable=yes');return false;");
                        }
                    } else {
                        rbnlImportExport.Items[0].Selected = true;
                    }
                } else {
                    // The alert then reloads the current URL. JavaScriptStringEncode escapes the
                    // URL so it can sit inside the JavaScript string literal.
                    RegisterStartupScript("NoCh", "<script language=JavaScript>alert('查無可變更資料');location.href = '" + HttpUtility.JavaScriptStringEncode(Page.Request.RawUrl.ToString()) + "';</script>");
                }
            }
        }//private void btnChange_Click(object sender, System.EventArgs e)

        /// <summary>
        /// 檢查輸入的聯單字號是否正確(Check Mod Power)
        /// </summary>
        private bool CheckMPower() {
            // Accepts a manifest number of 22 uppercase letters or digits, or "EPJ" followed by 11
            // of them. It checks that a manifest with state 'G' and that number exists for the
            // current PlaceNo. On success it overwrites ViewState["MTime"] and Session["ii"] with
            // the stored mode, so change mode follows the old manifest, not the page's L value.
            string strOldAppNo = tbOldAppNo.Text.Trim();
            string strSql = "";
            string strOF = "";

            if (!Regex.IsMatch(strOldAppNo, @"^([0-9A-Z]{22}|EPJ[A-Z0-9]{11})$")) {
                return false;
            } else {
                strSql = "Select * From List6app_1 Where state='G' And KeyinName = @KeyinName ";
                // For an EPJ number, the sixth character becomes the direction flag in
                // Session["iot"]. For example, "EPJAB1..." gives "1". The number is compared with
                // the three import/export number parts joined; other numbers are compared with the
                // five manifest number parts joined, and the flag is "0".
                if (Regex.IsMatch(strOldAppNo, @"^EPJ[A-Z0-9]{11}$")) {
                    strOF = strOldAppNo.Substring(5, 1);
                    strSql += "	And (Listieno1+Listieno2+Listieno3) = @OldAppNo; ";
                } else {
                    //輸出
                    strOF = "0";
                    strSql += "	And (ListNo1+ListNo2+ListNo3+ListNo4+ListNo5) = @OldAppNo ";
                }

                SqlDataAdapter myCommand = new SqlDataAdapter(strSql, ToxicConn);
                // Session["PlaceNo"] must be set, or ToString throws before the query runs.
                myCommand.SelectCommand.Parameters.Add(new SqlParameter("@KeyinName", Session["PlaceNo"].ToString().Trim()));
                myCommand.SelectCommand.Parameters.Add(new SqlParameter("@OldAppNo", strOldAppNo));
                DataSet sds = new DataSet();
                myCommand.Fill(sds, "ct");
                // The first matching row supplies the mode.
                if (sds.Tables[0].Rows.Count > 0) {
                    Session["iot"] = strOF;
                    Session["ii"] = sds.Tables[0].Rows[0]["MTime"].ToString();
                    ViewState["MTime"] = sds.Tables[0].Rows[0]["MTime"].ToString();
                    outchk();
                    return true;
                } else {
                    return false;
                }
            }
        }//private bool CheckPower()

        /// <summary>
        /// 檢查是否為可更改之聯單資料
        /// </summary>
        private void CheckListnoModable() {
            // Applies only to multi-trip ("多") or import/export ("V") manifests. Each earlier
            // change left a '*' in OldListNo. With three or more, for example "***", the basic
            // data is locked and only move rows may change; with "**" the form stays editable.
            if ((lbAppType.Text == "多") || (Session["ii"].ToString() == "V")) {
                string strSql = "";
                if (!ckbAppType.Checked) {
                    strSql = "select OldListNo,PackType from List6App_1 where (ListNo1+ListNo2+ListNo3+ListNo4+ListNo5)=@ListNo";
                } else {
                    strSql = "select OldListNo,PackType from List6App_1 where (ListNo1+ListNo2+ListNo3+ListNo4+ListNo5)=@OldAppNo or (listieno1+listieno2+listieno3)=@OldAppNo";
                }
                SqlDataAdapter myCommand = new SqlDataAdapter(strSql, ToxicConn);
                myCommand.SelectCommand.Parameters.Add(new SqlParameter("@ListNo", tbOldAppNo.Text));
                myCommand.SelectCommand.Parameters.Add(new SqlParameter("@OldAppNo", tbOldAppNo.Text.Trim()));
                DataSet myDataSet = new DataSet();
                myCommand.Fill(myDataSet, "Modable");

                // Rows[0] throws if the manifest number no longer matches a row.
                int StrLen = myDataSet.Tables["Modable"].Rows[0].ItemArray[0].ToString().Length;
                int StrCo = 0;

                for (int i = 0; i < StrLen; i++) {
                    if (myDataSet.Tables["Modable"].Rows[0].ItemArray[0].ToString().Substring(i, 1) == "*") {
                        StrCo++;
                    }//if (myDataSet.Tables["Modable"].Rows[0].ItemArray[0].ToString().Substring(i,1).ToString()=="*")
                }//for(int i=0;i<StrLen;i++)

                //此為判斷更改次數超過三次及其他
                if (StrCo >= 3) {
                    EnableGroup("M", false);
                    ModobjVisionControl(false);
                    ObjPlaceCheckControl(false, System.Drawing.Color.White, "O");
                    ObjPlaceCheckControl(false, System.Drawing.Color.White, "A");
                    Response.Write("<script>alert('[" + tbOldAppNo.Text + "]該聯單已經變更過3次，無法變更基本資料!!\\n僅可進行運送資料變更')</script>");
                }
            }
        }


        /// <summary>
        /// Copies the old manifest's header (Mod1 row 0) and its move rows into the form. Choice
        /// lists are matched by text or value through rdbSelectIndex and ddlSelectIndex, which fall
        /// back to the first item when nothing matches.
        /// </summary>
        public void BindModData() {
            if (dsMod.Tables["Mod1"].Rows.Count > 0) {
                DataRow dr = dsMod.Tables["Mod1"].Rows[0];

                // WayType matches the transport list by item text and PackType matches the pack
                // list by item value.
                rbnlCommu.SelectedIndex = rdbSelectIndex(rbnlCommu, dr["WayType"].ToString().Trim(), "Text");
                rbnlPack.SelectedIndex = rdbSelectIndex(rbnlPack, dr["PackType"].ToString().Trim(), "Value");

                tbWdPerno.Text = dr["GSPType"].ToString() + dr["GSPer_No"].ToString();
                tbTGName.Text = dr["GoodsName"].ToString();
                if (dr["ConUnit"].ToString() == "%w/w") rbltContUnit.SelectedIndex = 0;
                if (dr["ConUnit"].ToString() == "v/v") rbltContUnit.SelectedIndex = 1;

                lbToxCont.Text = ChemicalCont();

                // The owner counts as the source permit holder when the owner's type prefix plus
                // number equals the source permit text. ModData builds both with the same prefix
                // labels, so a match means the same permit.
                if (dr["GOPType"].ToString() + dr["GOPer_No"].ToString() == tbWdPerno.Text) {
                    rbltOPerType.SelectedIndex = 0;
                    ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "O");
                } else {
                    rbltOPerType.SelectedIndex = 1;
                    tbOPerNo.Text = "";
                    tbOCName.Text = "";
                    tbOAddr.Text = "";
                    tbOEmConP.Text = "";
                    tbOTelLNo.Text = "";
                    tbOTNo.Text = "";
                    tbOTLExit.Text = "";
                    tbOEmail.Text = "";
                    ObjPlaceCheckControl(true, System.Drawing.Color.White, "O");
                }
                tbOPerNo.Text = dr["GOPType"].ToString() + dr["GOPer_No"].ToString();
                tbOCName.Text = dr["GOName"].ToString();
                tbOC_No.Text = dr["goc_no"].ToString();
                tbOCIP.Text = dr["GOCIP"].ToString();
                tbOAddr.Text = dr["GOAddr"].ToString();
                tbOEmConP.Text = dr["GOEc"].ToString();
                tbOTelLNo.Text = dr["GOETel_Area"].ToString();
                tbOTNo.Text = dr["GOETel_No"].ToString();
                tbOTLExit.Text = dr["GOETel_Exit"].ToString();
                tbOEmail.Text = dr["GOEmail"].ToString();

                // The first move row's CarKind number names the radio button to check, so "2"
                // checks rbCarKind2. An empty value leaves all four as they are.
                if (dsMod.Tables["Mod2"].Rows[0]["CarKind"].ToString() != "") {
                    ((RadioButton)this.FindControl("rbCarKind" + dsMod.Tables["Mod2"].Rows[0]["CarKind"].ToString())).Checked = true;
                }

                // The first two characters of the stored MoveType are used as the list's item
                // value.
                rbltMoveType.SelectedValue = dr["MoveType"].ToString().Substring(0, 2);
                // Only move types 1 and 2 have a carrier address. The city list is bound, the
                // stored city is selected by name, and then the towns for that city are bound and
                // selected.
                if (rbltMoveType.SelectedIndex == 1 || rbltMoveType.SelectedIndex == 2) {
                    BindCity(ddltMCity, ddltMTown, null);
                    ddltMCity.SelectedIndex = ddlSelectIndex(ddltMCity, dr["GMAddr_City"].ToString().Trim(), "Text");
                    BindArea(ddltMTown, ddltMCity.SelectedValue, null);
                    ddltMTown.SelectedIndex = ddlSelectIndex(ddltMTown, dr["GMAddr_Town"].ToString().Trim(), "Text");
                }
                if (rbltMoveType.SelectedIndex == 0 || rbltMoveType.SelectedIndex == 4) {
                    ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "M");
                }

                tbMCName.Text = dr["GMName"].ToString().Trim();

                txtMRoad.Text = dr["GMAddr_Road"].ToString();
                tbMVill.Text = dr["GMAddr_Village"].ToString();
                tbMNh.Text = dr["GMAddr_Neighbor"].ToString();
                tbMLane.Text = dr["GMAddr_Lane"].ToString();
                tbMNo.Text = dr["GMAddr_No"].ToString();
                tbMFloor.Text = dr["GMAddr_Floor"].ToString();
                tbMRoom.Text = dr["GMAddr_Room"].ToString();

                tbMEmConP.Text = dr["GMEc"].ToString();
                tbMTelLNo.Text = dr["GMETel_Area"].ToString();
                tbMTNo.Text = dr["GMETel_No"].ToString();
                tbMTLExit.Text = dr["GMETel_Exit"].ToString();

                // The CCC code is restored only for an import/export change request.
                if (Session["lfu"].ToString() == "true" && Session["ii"].ToString() == "V") {
                    tbCCCCode.Text = dr["ccc_code"].ToString();
                }

                if (dr["GAPType"].ToString() + dr["GAPer_No"].ToString() == tbWdPerno.Text) {
                    rbltAPerType.SelectedIndex = 0;
                    ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "A");
                } else {
                    rbltAPerType.SelectedIndex = 1;
                    tbAPerNo.Text = "";
                    tbACName.Text = "";
                    tbAAddr.Text = "";
                    tbAConP.Text = "";
                    tbATelLNo.Text = "";
                    tbATNo.Text = "";
                    tbATLExit.Text = "";
                    tbAEmail.Text = "";
                    ObjPlaceCheckControl(true, System.Drawing.Color.White, "A");
                }
                tbAPerNo.Text = dr["GAPType"].ToString() + dr["GAPer_No"].ToString();
                tbACName.Text = dr["GAName"].ToString();
                tbAC_No.Text = dr["gac_no"].ToString();
                tbAAddr.Text = dr["GAAddr"].ToString();
                tbAConP.Text = dr["GACnP"].ToString();
                tbATelLNo.Text = dr["GACTel_Area"].ToString();
                tbATNo.Text = dr["GACTel_No"].ToString();
                tbATLExit.Text = dr["GACTel_Exit"].ToString();
                tbAEmail.Text = dr["GAEmail"].ToString();

                // The stored start and end points are shown as manual entries (index 1), with
                // their lookup buttons controlled by ObjPlaceCheckControl.
                rbltStartPCheck.SelectedIndex = 1;
                tbStartAddr.Text = dr["StartPtAddr"].ToString();
                ObjPlaceCheckControl(true, System.Drawing.Color.White, "StP");
                tbStartPCName.Text = dr["StartPtName"].ToString();
                tbStartC_No.Text = dr["startptc_no"].ToString();
                
                rbltEndPCheck.SelectedIndex = 1;
                tbEndAddr.Text = dr["EndPtAddr"].ToString().Trim();
                ObjPlaceCheckControl(true, System.Drawing.Color.White, "End");
                tbEndC_No.Text = dr["endptc_no"].ToString().Trim();
                tbEndPCName.Text = dr["EndPtName"].ToString().Trim();
                
                // The original weight, unit and vehicle of the newest move row are kept in
                // ViewState for comparison when the change is submitted.
                dtgMoveData.DataSource = AppData2;
                ViewState["SMoveW"] = AppData2.Rows[0]["MoveWt"].ToString();
                ViewState["SMUnit"] = AppData2.Rows[0]["WtUnit"].ToString();
                ViewState["SMCarNo"] = AppData2.Rows[0]["MCarNo"].ToString();
                dtgMoveData.DataBind();

                // The original owner key is characters 3 to 10 of the old manifest number. When
                // the owner is not the source holder, FacNo comes from FacSession for the source
                // permit instead.
                if (rbltOPerType.SelectedIndex == 0) {
                    Session["OFacNo"] = tbOldAppNo.Text.Substring(2, 8);
                    Session["FacNo"] = tbOldAppNo.Text.Substring(2, 8);
                }//見是否為所有人自行填寫
                else {
                    Session["OFacNo"] = tbOldAppNo.Text.Substring(2, 8);
                    Session["FacNo"] = FacSession(tbWdPerno.Text);
                }
            } else if (lbAppType.Text == "單") {
                // These alerts are shown when Mod1 has no rows, and they tell the user the number
                // belongs to the other manifest type.
                Response.Write("<script>alert('[" + tbOldAppNo.Text + "]該聯單號碼屬於多次運送聯單\\n請至正確介面進行變更申報!!')</script>");
            } else {
                Response.Write("<script>alert('[" + tbOldAppNo.Text + "]該聯單號碼屬於單次運送聯單\\n請至正確介面進行變更申報!!')</script>");
            }
        }


        /// <summary>
        /// 抓聯單資料(含成分資料及數量)
        /// </summary>
        public void ModData() {
            // Loads one manifest header into dsMod "Mod1" and its move rows into "Mod2". It then
            // sets lino and lieno, AppData1, and rebuilds AppData2 from the move rows with trimmed
            // text.
            string strsql1 = "";
            string strsql2 = "";

            // The permit type codes 1, 2 and 3 are turned into the same label prefixes the form
            // displays, so that a prefix plus number can be compared with tbWdPerno. IOType is the
            // sixth character of listieno1.
            strsql1 += "Select " +
                       "	WayType, PackType, " +
                       "	case " +
                       "		GSPType " +
                       "			When '1' Then '許可證:' " +
                       "			When '2' then '登記備查:' " +
                       "			When '3' then '核可文件:' " +
                       "	End [GSPType], " +
                       "	GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, " +
                       "	Case GOPType " +
                       "		When '1' then '許可證:' " +
                       "		When '2' then '登記備查:' " +
                       "		When '3' then '核可文件:' " +
                       "	End [GOPType], " +
                       "	GOPer_No, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, MoveType, GMName, GMAddr_City " +
                       "	, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, " +
                       "	GMEc, GMETel_Area, GMETel_No, GMETel_Exit " +
                       "	, Case GAPType " +
                       "		When '1' Then '許可證:' " +
                       "		When '2' then '登記備查:' " +
                       "		When '3' then '核可文件:' " +
                       "	End [GAPType] " +
                       "	, GAPer_No,GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, StartPtName, " +
                       "	EndPtName, ApplyName " +
                       "	, MTime , OldListNo , DvePnBkWay , GOCIP , startptc_no , endptc_no , " +
                       "	goc_no , gac_no , StartPtAddr , EndPtAddr , ccc_code , " +
                       "	listno1+listno2+listno3+listno4+listno5 [listno] , " +
                       "	IsNull(listieno1,'')+IsNull(listieno2,'')+IsNull(listieno3,'') [listieno] , " +
                       "	SubString(listieno1,6,1) [IOType] , TrPlan , ExDoc , State " +
                       "From List6App_1 ";
            // MoveDate comes back as "yyyy/MM/dd HH:mm" (style 20 cut to 16 characters, with '-'
            // replaced by '/'). dtgMoveData_ItemDataBound splits the time by these positions.
            // str(MoveWt, 10, 3) gives a padded number with three decimals.
            strsql2 += " select RePlace(Convert(Varchar(16),MoveDate,20),'-','/') [MoveDate] , " +
                       " str(B.MoveWt,10,3) MoveWt, B.WtUnit,B.MoveCarNo MCarNo,B.ModItem,CarKind, " +
                       " (B.listno1+B.listno2+B.listno3+B.listno4+B.listno5) Mno , " +
                       "  B.AutoNumber , MovePname , Replace(Convert(varchar(10),ValidDate,20),'-','/') [ValidDate] " +
                       " from List6App_1 A Join List6App_2 B On " +
                       "		A.ListNo1 = B.ListNo1 And A.ListNo2 = B.ListNo2 And A.ListNo3 = B.ListNo3 And " +
                       "		A.ListNo4 = B.ListNo4 And A.ListNo5 = B.ListNo5 ";
            // Numbers starting with "EPJ" are import/export numbers and are matched against the
            // import/export number parts. Others are matched against the manifest number parts.
            // Mod calls this only after CheckMPower has accepted the number, so it has at least 14
            // characters.
            if (tbOldAppNo.Text.Substring(0, 3) != "EPJ") {
                strsql1 += " Where (ListNo1+ListNo2+ListNo3+ListNo4+ListNo5)=@OldAppNo";
                strsql2 += " Where (A.ListNo1+A.ListNo2+A.ListNo3+A.ListNo4+A.ListNo5)=@OldAppNo";
            } else {
                strsql1 += " Where (ListIENo1+ListIENo2+ListIENo3)=@OldAppNo";
                strsql2 += " Where (A.ListIENo1+A.ListIENo2+A.ListIENo3)=@OldAppNo";
            }
            // Unless the form is in single-trip mode, only multi-trip headers (MTime 'N') are
            // loaded.
            if (lbAppType.Text != "單") {
                strsql1 += " And MTime='N' ";
            }
            strsql2 += " order by MoveDate desc ";
            SqlDataAdapter myCommand = new SqlDataAdapter(strsql1, ToxicConn);
            SqlDataAdapter myCommand2 = new SqlDataAdapter(strsql2, ToxicConn);
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@OldAppNo", tbOldAppNo.Text.Trim()));
            myCommand2.SelectCommand.Parameters.Add(new SqlParameter("@OldAppNo", tbOldAppNo.Text.Trim()));
            myCommand.Fill(dsMod, "Mod1");
            myCommand2.Fill(dsMod, "Mod2");
            // When no header is found, lino and lieno are cleared and btnSend_Click reports empty
            // numbers.
            if (dsMod.Tables["Mod1"] != null && dsMod.Tables["Mod1"].Rows.Count > 0) {
                lino.Text = dsMod.Tables["Mod1"].Rows[0]["listno"].ToString().Trim();
                lieno.Text = dsMod.Tables["Mod1"].Rows[0]["listieno"].ToString().Trim();
            } else {
                lino.Text = "";
                lieno.Text = "";
            }
            // AppData1 gets the header table even when it is empty. An empty AppData1 makes
            // btnChange_Click stop after Mod.
            if (dsMod.Tables["Mod1"] != null) AppData1 = dsMod.Tables["Mod1"];
            if (dsMod.Tables["Mod2"] != null) {
                InitDt_AppData2();
                DataTable mod_dt = dsMod.Tables["Mod2"];
                DataTable objDt = (DataTable)Session["Dt_AppData2"];
                string[] colNames = { "MoveDate", "MoveWt", "WtUnit", "MCarNo", "ModItem", "CarKind", "Mno", "AutoNumber", "MovePname", "ValidDate" };
                // Removes a decimal part made only of zeros, so "12.000" becomes "12", while
                // "12.500" stays "12.500".
                Regex reg = new Regex(@"\.[0]+$");
                string colVal = string.Empty;
                for (int i = 0; i < mod_dt.Rows.Count; i++) {
                    DataRow dr = objDt.NewRow();
                    for (int j = 0; j < colNames.Length; j++) {
                        colVal = mod_dt.Rows[i][colNames[j]].ToString().Trim();
                        if (colNames[j] == "MoveWt") colVal = reg.Replace(colVal, "");
                        dr[colNames[j]] = colVal;
                    }
                    objDt.Rows.Add(dr);
                }

            }

        } //public void ModData()

        /// <summary>
        /// Enables or disables a whole group, including its choice list and contact fields, without
        /// touching colours. "StP" covers only the start company number box, and unknown groups do
        /// nothing.
        /// </summary>
        public void EnableGroup(string Place, bool TF) {
            switch (Place) {
                case "O":
                    rbltOPerType.Enabled = TF;
                    tbOPerNo.Enabled = TF;
                    tbOC_No.Enabled = TF;
                    tbOCName.Enabled = TF;
                    tbOAddr.Enabled = TF;
                    //20061012
                    tbOCIP.Enabled = TF;
                    tbOEmConP.Enabled = TF;
                    tbOTelLNo.Enabled = TF;
                    tbOTNo.Enabled = TF;
                    tbOTLExit.Enabled = TF;
                    break;

                case "A":
                    rbltAPerType.Enabled = TF;
                    tbAPerNo.Enabled = TF;
                    tbAC_No.Enabled = TF;
                    tbACName.Enabled = TF;
                    tbAAddr.Enabled = TF;
                    tbAConP.Enabled = TF;
                    tbATelLNo.Enabled = TF;
                    tbATNo.Enabled = TF;
                    tbATLExit.Enabled = TF;
                    break;

                case "End":
                    tbEndC_No.Enabled = TF;
                    rbltEndPCheck.Enabled = TF;
                    tbEndPCName.Enabled = TF;
                    break;

                case "StP":
                    tbStartC_No.Enabled = TF;
                    break;

                case "M":
                    rbltMoveType.Enabled = TF;
                    tbMCName.Enabled = TF;
                    ddltMCity.Enabled = TF;
                    ddltMTown.Enabled = TF;
                    tbMVill.Enabled = TF;
                    tbMNh.Enabled = TF;
                    txtMRoad.Enabled = TF;
                    tbMLane.Enabled = TF;
                    tbMNo.Enabled = TF;
                    tbMFloor.Enabled = TF;
                    tbMRoom.Enabled = TF;

                    tbMEmConP.Enabled = TF;
                    tbMTelLNo.Enabled = TF;
                    tbMTNo.Enabled = TF;
                    tbMTLExit.Enabled = TF;
                    break;

            }

        }

        /// <summary>
        /// Loads an old manifest and decides how much of it may change. ModState is chosen from the
        /// days between the application date and the newest move date, together with the pack type,
        /// and the single-trip or multi-trip rules then bind and lock the form. The date, weight
        /// and unit boxes of the single-move entry are disabled in all cases.
        /// </summary>
        public void Mod() {
            ModobjVisionControl(true);
            if (CheckMPower()) {
                CheckListnoModable();

                ModData();
                // Mod2 is ordered newest first, so row 0 is the latest move. Mod2 must have at
                // least one row or Rows[0] throws.
                DateTime dtThis = DateTime.Parse(lbAppDate.Text);
                DateTime dtIns = DateTime.Parse(dsMod.Tables["Mod2"].Rows[0].ItemArray[0].ToString());
                TimeSpan ts = dtThis - dtIns;
                int intTotal = ts.Days;
                // TimeSpan.Days counts whole days and truncates, so 1 day and 23 hours counts as
                // 1. For the pack option at index 1 (found by value), a latest move 1 to 3 days
                // back gives "M1" and more than 3 gives "M2". Other pack types give "M3" once the
                // move date has passed. Same day or later gives "M".
                if (intTotal > 0) {
                    int intSelectIndex = rdbSelectIndex(rbnlPack, dsMod.Tables["Mod1"].Rows[0].ItemArray[1].ToString().Trim(), "Value");
                    if (intSelectIndex == 1) {
                        if (intTotal <= 3) {
                            ViewState["ModState"] = "M1";
                        } else {
                            ViewState["ModState"] = "M2";
                        }
                    } else {
                        ViewState["ModState"] = "M3";
                    }
                } else {
                    ViewState["ModState"] = "M";
                }

                // Single-trip manifests that are not import/export go through ModSingleList.
                // Everything else goes through ModMtimesList.
                if ((lbAppType.Text == "單") && (Session["ii"].ToString() != "V")) {
                    ModSingleList(ViewState["ModState"].ToString());
                } else {
                    ModMtimesList(ViewState["ModState"].ToString());
                }

                ViewState["InsType"] = "MdOld";

                if (dsMod.Tables["Mod1"].Rows.Count != 0)
                    ViewState["OldListNo"] = dsMod.Tables["Mod1"].Rows[0]["OldListNo"].ToString();
            }
            // These controls belong to the single-move entry area and stay disabled in change
            // mode. ckbAppType_CheckedChanged enables them again.
            tbMDate.Enabled = false;
            tbMoveW.Enabled = false;
            ddltUnit.Enabled = false;
        }

        /// <summary>
        /// "M" binds the old data as editable and "M1" binds it with basic data locked. "M2" and
        /// "M3" only alert, so nothing is loaded.
        /// </summary>
        private void ModSingleList(string ModState) {
            switch (ModState) {
                case "M":
                    BindModData();
                    break;

                case "M1":
                    BindModData();
                    ModobjVisionControl(false);
                    ObjPlaceCheckControl(false, System.Drawing.Color.White, "O");
                    ObjPlaceCheckControl(false, System.Drawing.Color.White, "A");
                    break;

                case "M2":
                    Response.Write("<script>alert('[" + tbOldAppNo.Text + "]該聯單為散裝運送，\\n唯運送日期皆已超過法定3日，無法進行變更')</script>");
                    break;

                case "M3":
                    Response.Write("<script>alert('[" + tbOldAppNo.Text + "]該聯單之運送日期已過，\\n無法進行變更')</script>");
                    break;
            }
        }

        /// <summary>
        /// Unlike Mod, this method measures days from the oldest move, the last row of Mod2. An
        /// empty Mod2 makes Rows[i - 1] throw.
        /// </summary>
        private void ModMtimesList(string ModState) {
            int i = dsMod.Tables["Mod2"].Rows.Count;
            DateTime dtThis = DateTime.Parse(lbAppDate.Text);
            DateTime dtIns = DateTime.Parse(dsMod.Tables["Mod2"].Rows[i - 1]["MoveDate"].ToString());
            TimeSpan ts = dtThis - dtIns;
            int intTotal = ts.Days;
            switch (ModState) {
                case "M":
                    BindModData();
                    break;

                case "M1":
                    rbnlPack.Enabled = false;
                    BindModData();
                    ModobjVisionControl(false);
                    ObjPlaceCheckControl(false, System.Drawing.Color.White, "O");
                    ObjPlaceCheckControl(false, System.Drawing.Color.White, "A");
                    break;

                case "M2":
                    // "M2" still allows a locked change when the oldest move is at most 3 days
                    // before the application date. For example, 2 days back is allowed and 4 days
                    // back is refused.
                    if (intTotal <= 3) {
                        BindModData();
                        ModobjVisionControl(false);
                        ObjPlaceCheckControl(false, System.Drawing.Color.White, "O");
                        ObjPlaceCheckControl(false, System.Drawing.Color.White, "A");
                    } else {
                        Response.Write("<script>alert('[" + tbOldAppNo.Text + "]該聯單為散裝運送，\\n唯運送日期皆已超過法定3日，無法進行變更')</script>");
                    }
                    rbnlPack.Enabled = false;
                    break;

                case "M3":
                    // "M3" allows a change only when the oldest move date is at least one whole
                    // day ahead. A move less than a day ahead gives Days = 0 and is refused.
                    if (intTotal < 0) {
                        BindModData();
                        ModobjVisionControl(false);
                        ObjPlaceCheckControl(false, System.Drawing.Color.White, "O");
                        ObjPlaceCheckControl(false, System.Drawing.Color.White, "A");
                    } else {
                        Response.Write("<script>alert('[" + tbOldAppNo.Text + "]該聯單之運送日期已過，\\n無法進行變更')</script>");
                    }
                    rbnlPack.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Returns true in every case.
        /// </summary>
        private bool CheckMDDateResonal() {
            bool Can = true;
            return Can;
        }

        /// <summary>
        /// Enables or disables the transport, permit, owner, carrier, consignee and place controls
        /// together. Change mode calls it with false to keep only the move rows editable.
        /// </summary>
        private void ModobjVisionControl(bool TF) {
            rbnlCommu.Enabled = TF;
            rbnlPack.Enabled = TF;
            tbWdPerno.Enabled = TF;
            btnGetCont.Visible = TF;
            btnKeyinChem.Visible = TF;

            rbltOPerType.Enabled = TF;
            tbOPerNo.Enabled = TF;
            // Attributes.Clear removes every attribute on the permit boxes, including the client
            // picker onclick, so the picker no longer opens.
            tbOPerNo.Attributes.Clear();
            tbOCName.Enabled = TF;
            tbOAddr.Enabled = TF;
            tbOEmConP.Enabled = TF;
            tbOTelLNo.Enabled = TF;
            tbOTNo.Enabled = TF;
            tbOTLExit.Enabled = TF;
            tbOEmail.Enabled = TF;

            rbltMoveType.Enabled = TF;
            tbMCName.Enabled = TF;
            ddltMCity.Enabled = TF;
            ddltMTown.Enabled = TF;
            txtMRoad.Enabled = TF;
            tbMVill.Enabled = TF;
            tbMNh.Enabled = TF;
            tbMLane.Enabled = TF;
            tbMNo.Enabled = TF;
            tbMFloor.Enabled = TF;
            tbMRoom.Enabled = TF;

            tbMEmConP.Enabled = TF;
            tbMTelLNo.Enabled = TF;
            tbMTNo.Enabled = TF;
            tbMTLExit.Enabled = TF;

            rbltAPerType.Enabled = TF;
            tbAPerNo.Attributes.Clear();
            tbAPerNo.Enabled = TF;
            tbACName.Enabled = TF;
            tbAAddr.Enabled = TF;
            tbAConP.Enabled = TF;
            tbATelLNo.Enabled = TF;
            tbATNo.Enabled = TF;
            tbATLExit.Enabled = TF;
            tbAEmail.Enabled = TF;

            rbltStartPCheck.Enabled = TF;
            tbStartPCName.Enabled = TF;
            rbltEndPCheck.Enabled = TF;
            tbEndPCName.Enabled = TF;

            if (lbAppType.Text == "單") {
                tbMDate.Enabled = TF;
            }
        }

        /// <summary>
        /// 毒化物成分計算
        /// </summary>
        private string ChemicalCont() {
            // Rebuilds the composition text from the Mod1 header by column position: 4 goods name,
            // 5 unit, 6/7 first number and value, 8/9 second, 10/11 third. For example, it gives
            // "G(含XYZ，30%w/w、ABC，20%w/w)". It writes the same ViewState and session keys as the
            // other two composition paths.
            string strTxtCt = "";
            strTxtCt = strTxtCt + dsMod.Tables["Mod1"].Rows[0].ItemArray[4].ToString() + "(";
            strTxtCt = strTxtCt + "含" + Toxic(dsMod.Tables["Mod1"].Rows[0].ItemArray[6].ToString()) + "，" + dsMod.Tables["Mod1"].Rows[0].ItemArray[7].ToString() + dsMod.Tables["Mod1"].Rows[0].ItemArray[5].ToString();
            ViewState["ToxCont1"] = dsMod.Tables["Mod1"].Rows[0].ItemArray[6].ToString();
            ViewState["ToxValue1"] = dsMod.Tables["Mod1"].Rows[0].ItemArray[7].ToString();
            Session["GoodsName"] = dsMod.Tables["Mod1"].Rows[0].ItemArray[4].ToString();
            Session["Unit"] = dsMod.Tables["Mod1"].Rows[0].ItemArray[5].ToString();

            // The second and third components are included only when their stored value is not the
            // text "0". Otherwise they are stored as empty with value "0".
            if (dsMod.Tables["Mod1"].Rows[0].ItemArray[9].ToString() != "0") {
                ViewState["ToxCont2"] = dsMod.Tables["Mod1"].Rows[0].ItemArray[8].ToString();
                ViewState["ToxValue2"] = dsMod.Tables["Mod1"].Rows[0].ItemArray[9].ToString();
                strTxtCt = strTxtCt + "、" + Toxic(dsMod.Tables["Mod1"].Rows[0].ItemArray[8].ToString()) + "，" + dsMod.Tables["Mod1"].Rows[0].ItemArray[9].ToString() + dsMod.Tables["Mod1"].Rows[0].ItemArray[5].ToString();
            } else {
                ViewState["ToxCont2"] = "";
                ViewState["ToxValue2"] = "0";
            }
            if (dsMod.Tables["Mod1"].Rows[0].ItemArray[11].ToString() != "0") {
                ViewState["ToxCont3"] = dsMod.Tables["Mod1"].Rows[0].ItemArray[10].ToString();
                ViewState["ToxValue3"] = dsMod.Tables["Mod1"].Rows[0].ItemArray[11].ToString();
                strTxtCt = strTxtCt + "、" + Toxic(dsMod.Tables["Mod1"].Rows[0].ItemArray[10].ToString()) + "，" + dsMod.Tables["Mod1"].Rows[0].ItemArray[11].ToString() + dsMod.Tables["Mod1"].Rows[0].ItemArray[5].ToString();
            } else {
                ViewState["ToxCont3"] = "";
                ViewState["ToxValue3"] = "0";
            }
            strTxtCt = strTxtCt + ")";
            return strTxtCt;
        }

        /// <summary>
        /// Returns the toxic's name for a toxic number. If the number is not found, Rows[0] throws.
        /// </summary>
        private string Toxic(string strToxicNo) {
            string strsql = "";
            strsql = strsql + " select CNAME as 'Tox' from C_TOXIC  where TOXIC_NO=@ToxicNo";
            SqlDataAdapter myCommand = new SqlDataAdapter(strsql, ToxicConn);
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@ToxicNo", strToxicNo));
            DataSet myDataSet = new DataSet();
            myCommand.Fill(myDataSet, "Tox");
            string strTxt = myDataSet.Tables["Tox"].Rows[0].ItemArray[0].ToString();
            return strTxt;

        }

        /// <summary>
        /// Returns the index of the last item whose trimmed text or value equals strSelectData.
        /// When nothing matches, or strType is neither "Text" nor "Value", it returns 0, which
        /// silently selects the first item.
        /// </summary>
        private int rdbSelectIndex(RadioButtonList objrdb, string strSelectData, string strType) {
            int LocationNo = 0;
            switch (strType) {
                case "Text":
                    for (int i = 0; i < objrdb.Items.Count; i++) {
                        if (objrdb.Items[i].Text.Trim() == strSelectData) {
                            LocationNo = i;
                        }
                    }
                    break;

                case "Value":
                    for (int i = 0; i < objrdb.Items.Count; i++) {
                        if (objrdb.Items[i].Value.Trim() == strSelectData) {
                            LocationNo = i;
                        }
                    }
                    break;
            }
            return LocationNo;
        }

        /// <summary>
        /// Same matching rule as rdbSelectIndex, applied to a DropDownList: the last match wins and
        /// no match gives 0.
        /// </summary>
        private int ddlSelectIndex(DropDownList objrdb, string strSelectData, string strType) {
            int LocationNo = 0;
            switch (strType) {
                case "Text":
                    for (int i = 0; i < objrdb.Items.Count; i++) {
                        if (objrdb.Items[i].Text.Trim() == strSelectData) {
                            LocationNo = i;
                        }
                    }
                    break;

                case "Value":
                    for (int i = 0; i < objrdb.Items.Count; i++) {
                        if (objrdb.Items[i].Value.Trim() == strSelectData) {
                            LocationNo = i;
                        }
                    }
                    break;
            }
            return LocationNo;
        }
        #endregion

        #region 先離開
        /// <summary>
        /// The second argument false keeps the page lifecycle running after the redirect is queued.
        /// </summary>
        private void btnBackMain_Click(object sender, System.EventArgs e) {
            Response.Redirect("../UC3-1.aspx", false);
        }
        #endregion

        #region 改
        /// <summary>
        /// Unchecking the change box returns to new-manifest entry. Single-trip pages re-enable
        /// their controls in place, while multi-trip and import/export pages reload fresh.
        /// </summary>
        private void ckbAppType_CheckedChanged(object sender, System.EventArgs e) {
            btnChange.Enabled = true;
            if (ckbAppType.Checked == false) {
                string L_No_State = "";
                // The URL is built while L_No_State is still empty, and the mode name is appended
                // in each case, so "多" redirects to "Delive.aspx?L=More".
                string URL = "Delive.aspx?L=" + L_No_State;
                switch (lbAppType.Text) {
                    case "單":
                        L_No_State = "One";
                        ModobjVisionControl(true);
                        tbMDate.Enabled = true;
                        tbMoveW.Enabled = true;
                        ddltUnit.Enabled = true;
                        break;

                    case "多":
                        L_No_State = "More";
                        URL = URL + L_No_State;
                        Response.Redirect(URL);
                        break;

                    case "輸":
                        L_No_State = "Import";
                        URL = URL + L_No_State;
                        Response.Redirect(URL);
                        break;
                }
            }
        }

        private void btnAdd_Click(object sender, System.EventArgs e) {
            ViewState["InsType"] = "AdNew";
        }

        private void tbWdPerno_TextChanged(object sender, System.EventArgs e) {

        }
        #endregion






        private void rbnlImportExport_SelectedIndexChanged(object sender, System.EventArgs e) {
            InitDt_AppData2();
            dtgMoveData.DataSource = AppData2;
            dtgMoveData.DataBind();
            dtgMoveData.Visible = true;
            switch (rbnlImportExport.SelectedIndex) {
                case 0:
                    pnlCCCCode.Visible = false;
                    pnlUpFile2.Visible = false;
                    ddltUnit.Enabled = true;
                    lbImportDate.Visible = false;
                    tbImportDate.Visible = false;
                    lbImportDateMemo.Visible = false;
                    pnlIETabel.Visible = false;
                    tbImportExport.Value = "A";

                    // Domestic manifests use single-trip mode and lose the two import/export
                    // transport options.
                    ViewState["MTime"] = "S";
                    Session["cai"] = "pp";
                    // These remove the two options added for import/export, matched on the same
                    // text and value they were created with.
                    rbnlCommu.Items.Remove("本國航空運送");
                    rbnlCommu.Items.Remove("輸入、輸出管線輸送");
                    outchk();
                    ObjPlaceCheckControl(true, System.Drawing.Color.White, "M");
                    tbMCName.Text = "";
                    tbMTelLNo.Text = "";
                    tbMEmConP.Text = "";
                    tbMTNo.Text = "";
                    tbMTLExit.Text = "";
                    BindCity(ddltMCity, ddltMTown, null);

                    rbltMoveType.Visible = true;
                    Label2.Visible = true;

                    rbltAPerType.Enabled = true;
                    break;

                case 1:
                    pnlCCCCode.Visible = true;
                    pnlUpFile2.Visible = false;
                    ddltUnit.Enabled = false;
                    lbImportDate.Visible = true;
                    tbImportDate.Visible = true;
                    lbImportDateMemo.Visible = true;
                    pnlIETabel.Visible = true;
                    tbImportExport.Value = "I";
                    // Import and export force the move unit to the second list item and lock it.
                    ddltUnit.SelectedIndex = 1;
                    ViewState["MTime"] = "V";
                    Session["cai"] = "in";
                    // The two extra transport options are added only while the list has fewer than
                    // four items, so repeated switching does not add them twice.
                    if (rbnlCommu.Items.Count < 4) {
                        rbnlCommu.Items.Add(new ListItem("本國航空運送", "本國航空運送"));
                        rbnlCommu.Items.Add(new ListItem("輸入、輸出管線輸送", "輸入、輸出管線輸送"));
                        btnCCCCode.Attributes.Add("onClick", "noquery('CCC_Code.asp?qstr= ','RemoteWindow','330','480');return false;");
                    }
                    outchk();
                    rbltAPerType.Enabled = true;
                    break;

                case 2:
                    pnlCCCCode.Visible = true;
                    pnlUpFile2.Visible = true;
                    ddltUnit.Enabled = false;
                    lbImportDate.Visible = false;
                    tbImportDate.Visible = false;
                    lbImportDateMemo.Visible = false;
                    pnlIETabel.Visible = true;
                    outchk();
                    tbImportExport.Value = "O";
                    ddltUnit.SelectedIndex = 1;
                    ViewState["MTime"] = "V";
                    Session["cai"] = "out";
                    if (rbnlCommu.Items.Count < 4) {
                        rbnlCommu.Items.Add(new ListItem("本國航空運送", "本國航空運送"));
                        rbnlCommu.Items.Add(new ListItem("輸入、輸出管線輸送", "輸入、輸出管線輸送"));
                        btnCCCCode.Attributes.Add("onClick", "noquery('CCC_Code.asp?qstr= ','RemoteWindow','330','480');return false;");
                    }
                    outchk();
                    // For an export the consignee is the owner. Its data is copied from the owner
                    // group, which is then locked, and the empty catch ignores any error while
                    // copying.
                    tbAPerNo.Text = tbWdPerno.Text;
                    rbltAPerType.SelectedIndex = 0;
                    rbltAPerType.Enabled = false;
                    try {
                        tbAPerNo.Text = tbOPerNo.Text;
                        tbAC_No.Text = tbOC_No.Text;
                        tbACName.Text = tbOCName.Text;
                        tbAAddr.Text = tbOAddr.Text;
                        tbAConP.Text = tbOEmConP.Text;
                        tbATelLNo.Text = tbOTelLNo.Text;
                        tbATNo.Text = tbOTNo.Text;
                        tbATLExit.Text = tbOTLExit.Text;
                        tbAEmail.Text = tbOEmail.Text;
                        ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "A");
                    } catch {
                    }
                    break;
            } //switch(rbnlImportExport.SelectedIndex)
        } //		private void rbnlImportExport_SelectedIndexChanged(object sender, System.EventArgs e)

        /// <summary>
        /// Road transport (index 0) shows the tanker kinds required by CheckDataAll. Index 4 is
        /// pipeline transport. Any other index re-enables the carrier group and rebinds the city
        /// list.
        /// </summary>
        private void rbnlCommu_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (rbnlCommu.SelectedIndex == 0) {
                pnlCarKind.Visible = true;
            } else {
                pnlCarKind.Visible = false;
                // Pipeline transport forces self transport, locks the carrier group and writes
                // 管線輸送 as the carrier name. BindPrintList and CheckBCPointData test for that name
                // to skip the carrier checks.
                if (rbnlCommu.SelectedIndex == 4) {
                    rbltMoveType.SelectedIndex = 0;
                    rbltMoveType.Enabled = false;

                    ObjPlaceCheckControl(false, System.Drawing.Color.LightGray, "M");
                    Label2.Visible = false;
                    tbMCName.Text = "管線輸送";
                    tbMEmConP.Text = "";
                    tbMTelLNo.Text = "";
                    tbMTNo.Text = "";
                    tbMTLExit.Text = "";
                    ddltMCity.Items.Clear();
                    ddltMTown.Items.Clear();
                } else {
                    ObjPlaceCheckControl(true, System.Drawing.Color.White, "M");
                    tbMCName.Text = "";
                    tbMTelLNo.Text = "";
                    tbMEmConP.Text = "";
                    tbMTNo.Text = "";
                    tbMTLExit.Text = "";
                    BindCity(ddltMCity, ddltMTown, null);
                    rbltMoveType.Visible = true;
                    Label2.Visible = true;
                }
            }

        }

        /// <summary>
        /// Pack index 0 allows tanker kinds 2 to 4 and clears kind 1. Any other pack allows only
        /// kind 1 and checks it.
        /// </summary>
        private void rbnlPack_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (rbnlPack.SelectedIndex == 0) {
                rbCarKind1.Enabled = false;
                rbCarKind1.Checked = false;
                rbCarKind2.Enabled = true;
                rbCarKind3.Enabled = true;
                rbCarKind4.Enabled = true;

            } else {
                rbCarKind1.Enabled = true;
                rbCarKind1.Checked = true;
                rbCarKind2.Enabled = false;
                rbCarKind2.Checked = false;
                rbCarKind3.Enabled = false;
                rbCarKind3.Checked = false;
                rbCarKind4.Enabled = false;
                rbCarKind4.Checked = false;
            }
        }

        /// <summary>
        /// Runs only when the client onclick allows the postback. The Page_Load handlers do, while
        /// the outchk handlers end with return false and do not.
        /// </summary>
        private void btnEndData_Click(object sender, System.EventArgs e) {
            tbEndC_No.Text = "";
            tbEndPCName.Text = "";
            tbEndAddr.Text = "";
        }

        /// <summary>
        /// Same rule as btnEndData_Click, applied to the start point fields.
        /// </summary>
        private void btnStartData_Click(object sender, System.EventArgs e) {
            tbStartC_No.Text = "";
            tbStartPCName.Text = "";
            tbStartAddr.Text = "";
        }
        /// <summary>
        /// Sets the consignee, start and end controls and the client lookup handlers for the
        /// current import/export choice. In change mode the choice lists are forced to manual entry
        /// and hidden before the per-option settings run.
        /// </summary>
        private void outchk() {
            int iTmp = rbnlImportExport.SelectedIndex;
            rbltAPerType.Visible = true;
            if ((AppData1 != null) && (AppData1.Rows.Count > 0)) {
                rbltAPerType.SelectedIndex = 1;
                rbltStartPCheck.SelectedIndex = 1;
                rbltEndPCheck.SelectedIndex = 1;
                rbltAPerType.Visible = false;
                rbltStartPCheck.Visible = false;
                rbltEndPCheck.Visible = false;
            } else {
                rbltAPerType.Visible = true;
                rbltStartPCheck.Visible = true;
                rbltEndPCheck.Visible = true;
            }
            // Domestic: the consignee and end names are editable, both lookup buttons are hidden
            // and the company ID panel is hidden.
            switch (iTmp) {
                case 0:
                    tbACName.ReadOnly = false;
                    tbAAddr.ReadOnly = false;
                    tbEndPCName.ReadOnly = false;
                    btnEndData.Text = "訖運地點資料帶入";
                    if (ckbAppType.Checked == false) {
                        tbWdPerno.Attributes.Add("onclick", "javascript:onSelectClick_OP('S','',tbWdPerno,'','','','','','','','');return false;");
                    }
                    btnEndData.Visible = false;
                    btnStartData.Visible = false;
                    pnlOCIP.Visible = false;
                    tbAPerNo.Attributes.Add("onclick", "javascript:onSelectClick_OP('A',tbImportExport,tbAPerNo,tbWdPerno,'',tbACName,tbAAddr,tbAConP,tbATelLNo,tbATNo,tbATLExit);return false;");
                    btnEndData.Attributes.Add("OnClick", "window.open('./incFile/noquery.asp?dor=end&col=place_no&Kind=licB&UserCID=" + Session["CNO"].ToString() + "&formEPS=', 'dowin','scrollbars=yes,toolbar=yes,width=800,height=800,left=0,top=0,status=yes,resizable=yes');return false;");
                    btnStartData.Attributes.Add("OnClick", "window.open('./incFile/noquery.asp?dor=start&col=place_no&Kind=licB&UserCID=" + Session["CNO"].ToString() + "&formEPS=', 'dowin','scrollbars=yes,toolbar=yes,width=800,height=800,left=0,top=0,status=yes,resizable=yes');return false;");
                    break;

                // Import: the start point is always a manual entry chosen from the outlist start
                // window, and the company ID panel is shown. The start lookup button appears only
                // for a new manifest.
                case 1:
                    tbACName.ReadOnly = false;
                    tbAAddr.ReadOnly = false;
                    tbEndPCName.ReadOnly = false;
                    btnEndData.Text = "訖運地點資料帶入";
                    if (ckbAppType.Checked == false) {
                        tbWdPerno.Attributes.Add("onclick", "javascript:onSelectClick_OP('S','',tbWdPerno,'','','','','','','','');return false;");
                    }
                    tbStartPCName.Enabled = true;
                    if ((AppData1 == null) || (AppData1.Rows.Count <= 0)) {
                        btnStartData.Visible = true;
                    }
                    btnEndData.Visible = false;
                    rbltAPerType.Visible = true;
                    rbltStartPCheck.Visible = false;
                    pnlOCIP.Visible = true;
                    rbltStartPCheck.SelectedIndex = 1;
                    tbAPerNo.Attributes.Add("onclick", "javascript:onSelectClick_OP('A',tbImportExport,tbAPerNo,tbWdPerno,'',tbACName,tbAAddr,tbAConP,tbATelLNo,tbATNo,tbATLExit);return false;");
                    btnEndData.Attributes.Add("OnClick", "window.open('./incFile/noquery.asp?dor=end&col=place_no&Kind=licB&UserCID=" + Session["CNO"].ToString() + "&formEPS=', 'dowin','scrollbars=yes,toolbar=yes,width=800,height=800,left=0,top=0,status=yes,resizable=yes');return false;");
                    btnStartData.Attributes.Add("OnClick", "window.open('./incFile/outlist.asp?type=start', 'dowin','scrollbars=yes,toolbar=yes,width=200,height=300,left=0,top=0,status=yes,resizable=yes');return false;");
                    break;

                // Export: the end point is shore pickup from the outlist end window, and the end
                // name is read-only. The consignee is editable except for its name and address,
                // which the 'AO' picker fills.
                case 2:
                    if (ckbAppType.Checked == false) {
                        tbWdPerno.Attributes.Add("onclick", "javascript:onSelectClick_OP('X','',tbWdPerno,'','','','','','','','');return false;");
                    }
                    rbltStartPCheck.SelectedIndex = 1;
                    btnStartData.Visible = true;
                    rbltEndPCheck.Visible = false;
                    tbEndPCName.ReadOnly = true;
                    btnEndData.Visible = true;
                    btnEndData.Text = "岸邊提貨";
                    rbltAPerType.Visible = true;
                    rbltAPerType.SelectedIndex = 1;
                    rbltEndPCheck.SelectedIndex = 1;
                    EnableGroup("A", true);
                    tbACName.ReadOnly = true;
                    pnlOCIP.Visible = true;
                    tbAAddr.ReadOnly = true;
                    tbAPerNo.Attributes.Add("onclick", "javascript:onSelectClick_OP('AO',tbImportExport,tbAPerNo,tbWdPerno,'',tbACName,tbAAddr,tbAConP,tbATelLNo,tbATNo,tbATLExit);return false;");
                    btnStartData.Attributes.Add("OnClick", "window.open('./incFile/noquery.asp?dor=start&col=place_no&Kind=licB&UserCID=" + Session["CNO"].ToString() + "&formEPS=', 'dowin','scrollbars=yes,toolbar=yes,width=800,height=800,left=0,top=0,status=yes,resizable=yes');return false;");
                    btnEndData.Attributes.Add("OnClick", "window.open('./incFile/outlist.asp?type=end', 'dowin','scrollbars=yes,toolbar=yes,width=200,height=300,left=0,top=0,status=yes,resizable=yes');return false;");
                    break;
            }
        }

        /// <summary>
        /// Formats dtgMoveData rows. It shows column 1 only for saved import/export rows, and it
        /// locks past or saved rows. It fills the time dropdowns for the edit row and computes the
        /// total weight in the footer.
        /// </summary>
        private void dtgMoveData_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) {
            DataRowView drv;
            switch (e.Item.ItemType) {
                // The header decides column 1's visibility from AppData2 row 0: it needs an
                // AutoNumber and the import or export option.
                case ListItemType.Header:
                    if ((AppData2.Rows.Count > 0) && (AppData2.Rows[0]["AutoNumber"].ToString() != "") && ((rbnlImportExport.SelectedIndex == 1) || (rbnlImportExport.SelectedIndex == 2))) {
                        dtgMoveData.Columns[1].Visible = true;
                    } else {
                        dtgMoveData.Columns[1].Visible = false;
                    }
                    break;

                case ListItemType.AlternatingItem:
                case ListItemType.Item:
                    // Item rows need a parseable MoveDate. A new blank row is only shown as the
                    // edit row, where it is not parsed.
                    drv = (DataRowView)e.Item.DataItem;
                    DateTime dtMoveDate = DateTime.Parse(drv["MoveDate"].ToString());
                    LinkButton lbn = (LinkButton)e.Item.FindControl("lbnEdit");
                    LinkButton lbd = (LinkButton)e.Item.FindControl("lbnDelete");
                    // Once the move time has passed, the row can no longer be edited. Only rows
                    // without an AutoNumber, meaning not yet saved, get a delete link.
                    if (DateTime.Now > dtMoveDate) {
                        lbn.Enabled = false;
                    }
                    lbd.Visible = (drv["AutoNumber"].ToString() == "");
                    break;

                // The edit row fills the hour (00–23) and minute (00–59) lists before selecting
                // the stored time, because SelectedValue needs the item to exist.
                case ListItemType.EditItem:
                    drv = (DataRowView)e.Item.DataItem;
                    DropDownList ddl = (DropDownList)e.Item.FindControl("ddlWtUnit");
                    TextBox txtW = (TextBox)e.Item.FindControl("txtMoveWt");
                    TextBox txtMDateDd = (TextBox)e.Item.FindControl("txtMoveDateDD");
                    DropDownList ddlMDateHh = (DropDownList)e.Item.FindControl("ddlMoveDateHH");
                    DropDownList ddlMDateMm = (DropDownList)e.Item.FindControl("ddlMoveDateMM");
                    for (int i = 0; i < 24; i++) ddlMDateHh.Items.Add(i.ToString().PadLeft(2, '0'));
                    for (int j = 0; j < 60; j++) ddlMDateMm.Items.Add(j.ToString().PadLeft(2, '0'));
                    if (drv["MoveDate"].ToString() != "") {
                        // MoveDate is split by position: "YYYY/MM/DD 08:45" gives date
                        // "YYYY/MM/DD", hour "08" and minute "45".
                        txtMDateDd.Text = drv["MoveDate"].ToString().Substring(0, 10);
                        ddlMDateHh.SelectedValue = drv["MoveDate"].ToString().Substring(11, 2);
                        ddlMDateMm.SelectedValue = drv["MoveDate"].ToString().Substring(14, 2);
                    }
                    // Saved rows keep their date, unit and weight fixed, matching the Update rule
                    // in dtgMoveData_ItemCommand. New rows get the calendar picker.
                    if (drv["AutoNumber"].ToString() != "") {
                        txtMDateDd.ReadOnly = true;
                    } else {
                        txtMDateDd.Attributes.Add("onclick", "javascript:calendar(this)");
                    }
                    // The default selection is cleared before SelectedValue is set. An unknown
                    // unit throws, which the empty catch ignores, leaving nothing explicitly
                    // selected.
                    ddl.SelectedItem.Selected = false;
                    try {
                        ddl.SelectedValue = drv["WtUnit"].ToString().Trim();
                    } catch {
                    }
                    if (drv["AutoNumber"].ToString() != "") {
                        ddl.Enabled = false;
                        txtW.ReadOnly = true;
                    }
                    break;

                // The footer, which holds the add controls, is hidden in change mode and while a
                // row is being edited. It is also hidden for a domestic single-trip manifest that
                // already has a row, since that manifest takes one move.
                case ListItemType.Footer:
                    e.Item.Visible = true;
                    if ((tbOldAppNo.Text != "") || (ckbAppType.Checked) || (dtgMoveData.EditItemIndex >= 0)) {
                        e.Item.Visible = false;
                    }
                    if ((rbnlImportExport.SelectedIndex == 0) && (Request["L"] != null) && (Request["L"].ToString() == "One") && (AppData2.Rows.Count > 0)) {
                        e.Item.Visible = false;
                    }
                    // Totals the weights in kilograms: 1.5 公噸 + 200 公斤 + 500 公克 = 1500 + 200 + 0.5
                    // = 1700.5. The footer label shows it rounded to one decimal, or blank when
                    // the total is 0.
                    double tot = 0.0;
                    for (int j = 0; j < AppData2.Rows.Count; j++) {
                        if (AppData2.Rows[j]["MoveWt"].ToString() != "") {
                            tot += (double.Parse(AppData2.Rows[j]["MoveWt"].ToString()) * (AppData2.Rows[j]["WtUnit"].ToString() == "公噸" ? 1000.0 : AppData2.Rows[j]["WtUnit"].ToString() == "公克" ? 0.001 : 1.0));
                        }
                    }//for
                    if (tot > 0.0) {
                        lbMoveWQty.Text = Math.Round(tot, 1).ToString();
                        lbMoveWQty.Visible = true;
                    } else {
                        lbMoveWQty.Text = "";
                    }
                    break;
            }
        }
        #region btnTrPlan_btnExDoc_Click
        /// <summary>
        /// Handles both upload buttons. The button's CommandArgument picks the file input and link
        /// pair ("TrPlan" or "ExDoc"), and any other argument returns at once.
        /// </summary>
        private void FsUpLoad_Click(object sender, System.EventArgs e) {
            HtmlInputFile upfFile;
            HyperLink lblFile;
            switch (((Button)sender).CommandArgument) {
                case "TrPlan":
                    upfFile = upfTrPlan;
                    lblFile = lblTrPlan;
                    break;
                case "ExDoc":
                    upfFile = upfExDoc;
                    lblFile = lblExDoc;
                    break;
                default:
                    return;
            }

            string strMsg = string.Empty;
            string CNO = Session["CNO"].ToString().Trim().ToUpper();
            string strFileName = lblFile.Text;
            if (upfFile.PostedFile.ContentLength < 0) strMsg += "未選擇上傳檔案\\n";
            // 3145728 bytes is 3 × 1024 × 1024, the 3 MB limit named in the message.
            if (upfFile.PostedFile.ContentLength > 3145728) strMsg += "檔案不能超過3MB\\n";
            // The extension test runs on the upper-cased file name, so "plan.pdf" passes and
            // "plan.docx" fails.
            if (!Regex.IsMatch(upfFile.PostedFile.FileName.ToUpper(), @"\.(JPG|GIF|DOC|PDF)$")) strMsg += "檔案只限(JPG,GIF,DOC,PDF)等格式\\n";

            if (strMsg != string.Empty)
                RegisterStartupScript("fa", "<script>gotoanchor('FsUpLoad');alert('" + strMsg + "');</script>");
            else {
                // A re-upload reuses the name already on the link, so it overwrites the earlier
                // file. A first upload gets CNO, then "_yyyyMMddHHmmss", then the original
                // extension.
                if (strFileName == "") strFileName = CNO + DateTime.Now.ToString("_yyyyMMddHHmmss") + Path.GetExtension(upfFile.PostedFile.FileName);
                // SavePath creates the target folders if needed before the file is saved.
                upfFile.PostedFile.SaveAs(this.SavePath + strFileName);
                lblFile.Text = strFileName;
                lblFile.NavigateUrl = GetFileUrl(strFileName);
                RegisterStartupScript("fa", "<script>gotoanchor('FsUpLoad');</script>");
            }
        }
        /// <summary>
        /// Resolves upPath/DeliveList/&lt;first three characters of CNO&gt;/&lt;CNO&gt;/ to a
        /// physical path and creates both folder levels. A CNO shorter than three characters makes
        /// Substring throw.
        /// </summary>
        private string SavePath {
            get {
                string strPath = Server.MapPath(ConfigurationSettings.AppSettings["upPath"] + "/DeliveList/"); //先定義根目錄所在
                string localPath = strPath + Session["CNO"].ToString().Trim().ToUpper().Substring(0, 3) + "/";
                string localPath1 = localPath + Session["CNO"].ToString().Trim().ToUpper() + "/";

                // CreateDirectory is called only for folders that do not exist yet.
                if (!Directory.Exists(localPath))
                    Directory.CreateDirectory(localPath);
                if (!Directory.Exists(localPath1))
                    Directory.CreateDirectory(localPath1);

                return localPath1;
            }
        }
        /// <summary>
        /// Builds the link from the file name itself: the first three characters and the first
        /// eight characters give the two folder levels. This matches SavePath when CNO is eight
        /// characters, so "AB123456_..." maps to AB1/AB123456/. Names that do not start with eight
        /// uppercase letters or digits get an empty link.
        /// </summary>
        private string GetFileUrl(string FileName) {
            if (Regex.IsMatch(FileName, @"^[A-Z0-9]{8}")) {
                string strPath = ConfigurationSettings.AppSettings["upPath"] + "/DeliveList/";    //先定義根目錄所在
                string localPath = strPath + FileName.Substring(0, 3) + @"/";
                string localPath1 = localPath + FileName.Substring(0, 8) + @"/";
                return localPath1 + FileName;
            } else return "";
        }
        #endregion
        private void tbMCName_TextChanged(object sender, System.EventArgs e) {

        }

        /// <summary>
        /// Nothing runs on change. CheckDataAll reads stck.Value and edck.Value directly when it
        /// builds the county patterns.
        /// </summary>
        private void stck_ServerChange(object sender, EventArgs e) {
        }

        private void edck_ServerChange(object sender, EventArgs e) {
        }
    }
}
