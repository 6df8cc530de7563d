/*
 * Prints change forms for transport records listed in a repeater, and writes the chosen changes to
 * the database. Each repeater row has five radio buttons that pick the kind of change.
 * rbSelectIndex turns that choice into a display text or an index string, and both the print path
 * and the insert path branch on it. showUserControl builds PositionData rows from the page and the
 * repeater and binds them to the PrintFList control's table. ExecInsert builds one SQL batch from
 * InsertApp3Data and InsertApp2Data, then fills its parameters from the shared app2Params table,
 * from AutoListNo's number parts and from GrantState before running it. AutoListNo has to run
 * before GrantState, because GtStateCheck reads the GovNo that AutoListNo leaves in ViewState.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Data.SqlClient;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
    /// <summary>
    /// Code-behind for a user control. Each method that reads the page's controls first calls
    /// PageInit, so the control fields are looked up again by ID before they are read, whatever
    /// order the methods are called in.
    /// </summary>
    public class ShowPrintFList : eps_tra
    {
        /// <summary>
        /// Overwritten by each AutoListNo call with the five number parts joined together, which is
        /// 2+8+5+3+4 = 22 characters when every part has its full length.
        /// </summary>
        public string FileListNo;
        public string FileListNoAll;
        /// <summary>
        /// Replaced in PageInit by the control with ID PrintFList1. Its rptTable is the repeater
        /// that the print rows are bound to.
        /// </summary>
        public PrintFList uc = new PrintFList();
        /// <summary>
        /// One connection per control instance, built from the Toxic entry in appSettings.
        /// ExecInsert opens and closes it around the insert batch. The data adapters in AutoListNo
        /// and GtStateCheck also fill through it, and Fill opens and closes a closed connection by
        /// itself.
        /// </summary>
        public SqlConnection ToxicConn = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
        public DataSet ds = new DataSet();
        /// <summary>
        /// Collects the PositionData rows for printing. showUserControl only appends to it, so a
        /// second call on the same instance adds the rows again.
        /// </summary>
        private ArrayList rptData = new ArrayList();
        /// <summary>
        /// Parameter names and values for the List6App_2 statements. InsertApp2Data clears and
        /// refills it, and ExecInsert copies it into the command, so it must be filled before that
        /// copy.
        /// </summary>
        private Hashtable app2Params = new Hashtable();
        /// <summary>
        /// PageInit replaces most of these placeholder instances with the page controls of the same
        /// ID. tbMoveW, tbMDate and rdlModType are not among them; the methods here read the
        /// per-row controls with those IDs from repeater items through locals instead.
        /// </summary>
        public TextBox tbKeyinName = new TextBox();
        public TextBox tbOldAppNo = new TextBox();
        public TextBox tbMoveW = new TextBox();
        public TextBox tbAppDate = new TextBox();
        public TextBox tbCSetNo = new TextBox();
        public TextBox tbMDate = new TextBox();
        public TextBox tbOCName = new TextBox();
        public TextBox tbOEmConP = new TextBox();
        public TextBox tbOTelLNo = new TextBox();
        public TextBox tbOTLExit = new TextBox();
        public TextBox tbOTLNo = new TextBox();
        public Repeater rptModData = new Repeater();
        public Label lbAppType = new Label();
        public Label lbAppDate = new Label();
        public Panel pnlBtn = new Panel();
        public Panel pnlTitle = new Panel();
        public Panel pnlTable = new Panel();
        public Panel pnlPrintList = new Panel();
        public RadioButtonList rdlModType = new RadioButtonList();
        /// <summary>
        /// 列印申請書及明細表類別建構物
        /// </summary>
        public class PositionData
        {
            /// <summary>
            /// One printed row. The fields hold the values exactly as passed, and the read-only
            /// B-prefixed properties expose them for binding. In the calls here the first three
            /// arguments are empty strings; MDate, MoveW and MUnit carry the values before the
            /// change, and the C-suffixed ones carry the values after it.
            /// </summary>
            private string lbGoV, lbGrantNo, lbGrantDate, CSetNo, AppDate, KeyinName, OldAppNo, OCName, OEmConP, OTelLNo, OTLNo, OTLExit, AppType, MDate, MoveW, MUnit, MDateC, MoveWC, MUnitC;
            /// <summary>
            /// Takes all nineteen values by position, so arguments must follow the order of this
            /// parameter list. Swapping two strings still compiles, but each value then prints in
            /// the other's place.
            /// </summary>
            public PositionData(string lbGoV, string lbGrantNo, string lbGrantDate, string CSetNo, string AppDate, string KeyinName, string OldAppNo, string OCName, string OEmConP, string OTelLNo, string OTLNo, string OTLExit, string AppType, string MDate, string MoveW, string MUnit, string MDateC, string MoveWC, string MUnitC)
            {
                this.lbGoV = lbGoV;
                this.lbGrantNo = lbGrantNo;
                this.lbGrantDate = lbGrantDate;
                this.CSetNo = CSetNo;
                this.AppDate = AppDate;
                this.KeyinName = KeyinName;
                this.OldAppNo = OldAppNo;
                this.OCName = OCName;
                this.OEmConP = OEmConP;
                this.OTelLNo = OTelLNo;
                this.OTLNo = OTLNo;
                this.OTLExit = OTLExit;
                this.AppType = AppType;
                this.MDate = MDate;
                this.MoveW = MoveW;
                this.MUnit = MUnit;
                this.MDateC = MDateC;
                this.MoveWC = MoveWC;
                this.MUnitC = MUnitC;
            }
            /// <summary>
            /// Only getters are defined, so a PositionData cannot change after it is constructed.
            /// </summary>
            public string BGoV
            {
                get { return lbGoV; }
            }
            public string BGrantNo
            {
                get { return lbGrantNo; }
            }
            public string BGrantDate
            {
                get { return lbGrantDate; }
            }
            public string BCSetNo
            {
                get { return CSetNo; }
            }
            public string BAppDate
            {
                get { return AppDate; }
            }
            public string BKeyinName
            {
                get { return KeyinName; }
            }
            public string BOldAppNo
            {
                get { return OldAppNo; }
            }
            public string BOCName
            {
                get { return OCName; }
            }
            public string BOEmConP
            {
                get { return OEmConP; }
            }
            public string BOTelLNo
            {
                get { return OTelLNo; }
            }
            public string BOTLNo
            {
                get { return OTLNo; }
            }
            public string BOTLExit
            {
                get { return OTLExit; }
            }
            public string BAppType
            {
                get { return AppType; }
            }
            public string BMDate
            {
                get { return MDate; }
            }
            public string BMoveW
            {
                get { return MoveW; }
            }
            public string BMUnit
            {
                get { return MUnit; }
            }
            public string BMDateC
            {
                get { return MDateC; }
            }
            public string BMoveWC
            {
                get { return MoveWC; }
            }
            public string BMUnitC
            {
                get { return MUnitC; }
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void PageInit()
        {
            // FindControl looks up each control by ID. A missing ID leaves the field null, and a
            // control of another type makes the cast throw InvalidCastException, so the markup
            // must keep these IDs and types.
            uc = (PrintFList)this.FindControl("PrintFList1");
            tbKeyinName = (TextBox)this.FindControl("tbKeyinName");
            tbOldAppNo = (TextBox)this.FindControl("tbOldAppNo");
            tbAppDate = (TextBox)this.FindControl("tbAppDate");
            tbCSetNo = (TextBox)this.FindControl("tbCSetNo");
            tbOCName = (TextBox)this.FindControl("tbOCName");
            tbOEmConP = (TextBox)this.FindControl("tbOEmConP");
            tbOTelLNo = (TextBox)this.FindControl("tbOTelLNo");
            tbOTLExit = (TextBox)this.FindControl("tbOTLExit");
            tbOTLNo = (TextBox)this.FindControl("tbOTLNo");
            rptModData = (Repeater)this.FindControl("rptModData");
            lbAppType = (Label)this.FindControl("lbAppType");
            lbAppDate = (Label)this.FindControl("lbAppDate");
            pnlPrintList = (Panel)this.FindControl("pnlPrintList");
            pnlBtn = (Panel)this.FindControl("pnlBtn");
            pnlTitle = (Panel)this.FindControl("pnlTitle");
            pnlTable = (Panel)this.FindControl("pnlTable");
        }
        /// <summary>
        /// 顯示使用者控制項
        /// </summary>
        protected void showUserControl(string action)
        {
            //action="1"，顯示申請書及明細表
            if (action == "1")
            {
                // Only action "1" does anything. The print panel and the PrintFList control are
                // made visible before the rows are built.
                PageInit();
                pnlPrintList.Visible = true;
                uc.Visible = true;

                //一次跑一筆
                for (int i = 0; i <= rptModData.Items.Count - 1; i++)
                {
                    // Each repeater row yields at most one print row. rbSelectIndex("Index")
                    // returns "4" when rb5 is the checked button, and such rows are hidden instead
                    // of printed.
                    RadioButtonList rdlModType = (RadioButtonList)rptModData.Items[i].FindControl("rdlModType");
                    if (rbSelectIndex("Index", i) != "4")
                    {
                        Label lbMDate = (Label)rptModData.Items[i].FindControl("lbMDate");
                        Label lbMoveW = (Label)rptModData.Items[i].FindControl("lbMoveW");
                        Label lbMUnit = (Label)rptModData.Items[i].FindControl("lbMUnit");
                        TextBox tbMDate = (TextBox)rptModData.Items[i].FindControl("tbMDate");
                        TextBox tbMoveW = (TextBox)rptModData.Items[i].FindControl("tbMoveW");
                        DropDownList ddlMUnit = (DropDownList)rptModData.Items[i].FindControl("ddlMUnit");
                        RadioButton rb1 = (RadioButton)rptModData.Items[i].FindControl("rb1");
                        RadioButton rb2 = (RadioButton)rptModData.Items[i].FindControl("rb2");
                        RadioButton rb3 = (RadioButton)rptModData.Items[i].FindControl("rb3");
                        RadioButton rb4 = (RadioButton)rptModData.Items[i].FindControl("rb4");
                        RadioButton rb5 = (RadioButton)rptModData.Items[i].FindControl("rb5");
                        // The after-change values start from the row's edit controls: the typed
                        // date, the typed weight and the selected unit's display text. ddlMUnit
                        // must have items, or SelectedItem is null and reading Text throws
                        // NullReferenceException.
                        string MDate = tbMDate.Text;
                        string MoveW = tbMoveW.Text;
                        string MUnit = ddlMUnit.SelectedItem.Text;
                        // The checked button decides which parts fall back to the original labels:
                        // rb2 keeps the original weight and unit, rb3 the original date, and rb4
                        // all three, while with rb1 every typed value is used. Example: with rb3
                        // checked, lbMDate "2012/03/05" and tbMDate "2012/04/01", MDate ends up
                        // "2012/03/05".
                        if (rb2.Checked)
                        {
                            MoveW = lbMoveW.Text;
                            MUnit = lbMUnit.Text;
                        }
                        else if (rb3.Checked)
                        {
                            MDate = lbMDate.Text;
                        }
                        else if (rb4.Checked)
                        {
                            MDate = lbMDate.Text;
                            MoveW = lbMoveW.Text;
                            MUnit = lbMUnit.Text;
                        }
                        else if (rb5.Checked)
                        {
                            MDate = lbMDate.Text;
                            MoveW = lbMoveW.Text;
                            MUnit = lbMUnit.Text;
                        }

                        // The dates are cut at fixed positions: characters 0-3 are the year, 5-6
                        // the month and 8-9 the day. The text must therefore be at least ten
                        // characters, as in "2012/03/05", or Substring throws
                        // ArgumentOutOfRangeException. For type V, the application date, the
                        // original change date and the typed after-change date are all converted
                        // to the Republic of China year by subtracting 1911, so "2012/03/05"
                        // becomes "101年03月05日".
                        string AppDate, MycentData, MoveDate1;
                        //新開
                        if (lbAppType.Text != "V")
                        {
                            // Any type other than V prints the application date with its Gregorian
                            // year, so "2012/03/05" becomes "2012年03月05日". The original-value
                            // columns take the labels' text unchanged.
                            AppDate = lbAppDate.Text.Substring(0, 4) + "年" + lbAppDate.Text.Substring(5, 2) + "月" + lbAppDate.Text.Substring(8, 2) + "日"; ;

                            //原編號
                            rptData.Add(new PositionData("", "", "", this.tbCSetNo.Text, AppDate, this.tbKeyinName.Text,
                            ((Label)this.rptModData.Items[i].FindControl("lbListNo")).Text, this.tbOCName.Text, this.tbOEmConP.Text, this.tbOTelLNo.Text, this.tbOTLNo.Text, this.tbOTLExit.Text, rbSelectIndex("Text", i),
                                lbMDate.Text, lbMoveW.Text, lbMUnit.Text, MDate, MoveW, MUnit));
                        }
                        //更新
                        else
                        {
                            //計算申請日為民國年
                            AppDate = (int.Parse(lbAppDate.Text.Substring(0, 4)) - int.Parse("1911")) + "年" + lbAppDate.Text.Substring(5, 2) + "月" + lbAppDate.Text.Substring(8, 2) + "日";
                            //計算異動日為民國年
                            MoveDate1 = (int.Parse(lbMDate.Text.Substring(0, 4)) - int.Parse("1911")) + "年" + lbMDate.Text.Substring(5, 2) + "月" + lbMDate.Text.Substring(8, 2) + "日";
                            //計算異動後日期為民國年
                            MycentData = (int.Parse(MDate.Substring(0, 4)) - int.Parse("1911")) + "年" + MDate.Substring(5, 2) + "月" + MDate.Substring(8, 2) + "日"; ;

                            //原編號
                            rptData.Add(new PositionData("", "", "", this.tbCSetNo.Text, AppDate, this.tbKeyinName.Text,
                            ((Label)this.rptModData.Items[i].FindControl("lbListNo")).Text, this.tbOCName.Text, this.tbOEmConP.Text, this.tbOTelLNo.Text, this.tbOTLNo.Text, this.tbOTLExit.Text, rbSelectIndex("Text", i),
                                MoveDate1, lbMoveW.Text, lbMUnit.Text, MycentData, MoveW, MUnit));
                        }
                    }
                    else
                        rptModData.Items[i].Visible = false;
                }
                // The print table is bound once, after every repeater row has been handled.
                uc.rptTable.DataSource = rptData;
                uc.rptTable.DataBind();
            }
        }
        /// <summary>
        /// 執行增加
        /// </summary>
        /// <param name="index">data grid index</param>
        public void ExecInsert(int index)
        {
            // Works on one repeater row. index must lie within rptModData.Items, or the indexer
            // throws ArgumentOutOfRangeException.
            PageInit();
            // The two SQL pieces are joined into one string. C# evaluates the left operand first,
            // so the List6App_3 insert comes before the List6App_2 statements in the batch. Type N
            // builds the N variant and V builds the V variant; any other type, including an empty
            // label, builds the S variant.
            string SQLStr = "";
            //新開
            if (lbAppType.Text == "N")
                SQLStr = InsertApp3Data("") + InsertApp2Data("N",index);
            //補發
            else if (lbAppType.Text != "V")
                SQLStr = InsertApp3Data("") + InsertApp2Data("S", index);
            else
                SQLStr = InsertApp3Data("") + InsertApp2Data("V", index);
           
           
            // app2Params is copied only after InsertApp2Data has refilled it while the string
            // above was built. Copying it before that would bind the previous row's values, or
            // none.
            SqlCommand InsertCommand = new SqlCommand(SQLStr, ToxicConn);
            foreach (DictionaryEntry param in app2Params)
                InsertCommand.Parameters.AddWithValue((string)param.Key, param.Value);
            // Each part comes from a separate AutoListNo call, and each call runs
            // usp_List6App_GetNew_ID again. The Char lengths 2, 8, 5, 3 and 4 match the parts
            // GovNo, FacNo, ToxicNo, year and returned number. These calls also store GovNo in
            // ViewState, which GrantState below needs.
            InsertCommand.Parameters.Add("@ListNo1", SqlDbType.Char, 2).Value = this.AutoListNo(index)[0];
            InsertCommand.Parameters.Add("@ListNo2", SqlDbType.Char, 8).Value = this.AutoListNo(index)[1];
            InsertCommand.Parameters.Add("@ListNo3", SqlDbType.Char, 5).Value = this.AutoListNo(index)[2];
            InsertCommand.Parameters.Add("@ListNo4", SqlDbType.Char, 3).Value = this.AutoListNo(index)[3];
            InsertCommand.Parameters.Add("@ListNo5", SqlDbType.Char, 4).Value = this.AutoListNo(index)[4];
            //更新時，紀錄原清理業編號
            if (lbAppType.Text == "V")
            {
                // Only type V records tbOldAppNo as ListIENo; the other types store an empty
                // string. FListNo comes from the row's ono label in both cases.
                InsertCommand.Parameters.Add("@ListIENo", SqlDbType.Char, 14).Value = this.tbOldAppNo.Text.Trim();
                InsertCommand.Parameters.Add("@FListNo", SqlDbType.VarChar, 36).Value = ((Label)(this.rptModData.Items[index].FindControl("ono"))).Text;
            }
            else
            {
                InsertCommand.Parameters.Add("@ListIENo", SqlDbType.Char, 14).Value = "";
                InsertCommand.Parameters.Add("@FListNo", SqlDbType.VarChar, 36).Value = ((Label)(this.rptModData.Items[index].FindControl("ono"))).Text;
            }
            // Contact fields are trimmed before they are stored. SqlClient sends at most Size
            // characters of a string value, so a longer entry is cut to the NVarChar or VarChar
            // size given here.
            InsertCommand.Parameters.Add("@SelfDesNo", SqlDbType.NVarChar, 50).Value = this.tbCSetNo.Text.Trim();
            InsertCommand.Parameters.Add("@CName", SqlDbType.NVarChar, 100).Value = this.tbOCName.Text.Trim();
            InsertCommand.Parameters.Add("@CEc", SqlDbType.NVarChar, 100).Value = this.tbOEmConP.Text.Trim();
            InsertCommand.Parameters.Add("@CETel_Area", SqlDbType.VarChar, 6).Value = this.tbOTelLNo.Text.Trim();
            InsertCommand.Parameters.Add("@CETel_No", SqlDbType.VarChar, 16).Value = this.tbOTLNo.Text.Trim();
            InsertCommand.Parameters.Add("@CETel_Exit", SqlDbType.VarChar, 16).Value = this.tbOTLExit.Text.Trim();
            // GrantState queries List6GPSet and sets ViewState HandleDate. It runs again for
            // @Handler, and @HandleDate reads the value left by that second call.
            InsertCommand.Parameters.Add("@State", SqlDbType.Char, 1).Value = GrantState()[0];
            InsertCommand.Parameters.Add("@AppType", SqlDbType.NVarChar, 100).Value = rbSelectIndex("Text",index);
            InsertCommand.Parameters.Add("@ApplyName", SqlDbType.NVarChar, 100).Value = this.tbKeyinName.Text.Trim();
            // The label text is converted to DateTime when the command executes, so it must parse
            // as a date.
            InsertCommand.Parameters.Add("@AppDate", SqlDbType.DateTime).Value = lbAppDate.Text;
            InsertCommand.Parameters.Add("@Handler", SqlDbType.NVarChar, 100).Value = GrantState()[1];
            // An empty HandleDate becomes DBNull, so the column gets NULL instead of failing a
            // date conversion.
            InsertCommand.Parameters.Add("@HandleDate", SqlDbType.DateTime).Value = ViewState["HandleDate"].ToString() == "" ? (object)DBNull.Value : ViewState["HandleDate"].ToString();
            // Session PlaceNo must be set; calling ToString on a missing entry throws
            // NullReferenceException.
            InsertCommand.Parameters.Add("@KeyInName", SqlDbType.NVarChar, 20).Value = Session["PlaceNo"].ToString();
            // The current time is passed as text and converted to DateTime like @AppDate, using
            // the current culture's format both ways.
            InsertCommand.Parameters.Add("@KeyInDate", SqlDbType.DateTime).Value = System.DateTime.Now.ToString();

            //記錄申請書編號
            string ListNo = "";
            //新開跟補發編號是打上去的
            if (lbAppType.Text == "N" || lbAppType.Text == "S")
                ListNo = Session["flistno"].ToString();
            //更新編號是由系統給予
            else
                ListNo = this.AutoListNo(index)[0] + this.AutoListNo(index)[1] + this.AutoListNo(index)[2] + this.AutoListNo(index)[3] + this.AutoListNo(index)[4];

            // One ExecuteNonQuery runs the whole batch, sending the List6App_3 insert together
            // with the List6App_2 update and insert in this single command.
            ToxicConn.Open();
            InsertCommand.ExecuteNonQuery();
            ToxicConn.Close();
        }
        /// <summary>
        /// 載入list6App_3 insert語法
        /// </summary>
        /// <param name="stract">是否為變更異動</param>
        /// <returns></returns>
        public string InsertApp3Data(string stract)
        {
            // NewID() lets the server generate AutoNumber. The other twenty columns are parameters
            // that ExecInsert supplies under these exact names.
            PageInit();
            string SQLStr = "";
            SQLStr += " INSERT INTO List6App_3(AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, ListIENo, FListNo, SelfDesNo, State, AppType, ApplyName, CName, CEc, CETel_Area, CETel_No, CETel_Exit, AppDate, HandleDate, KeyInDate, KeyInName)";
            SQLStr += " VALUES(NewID(), @ListNo1, @ListNo2, @ListNo3, @ListNo4, @ListNo5, @ListIENo, @FListNo, @SelfDesNo, @State, @AppType, @ApplyName, @CName, @CEc, @CETel_Area, @CETel_No, @CETel_Exit, @AppDate, @HandleDate, @KeyInDate, @KeyInName)";
            return SQLStr;
        }
        /// <summary>
        /// 記錄List6App_2 insert語法所用的值
        /// </summary>
        private void SetApp2Params(string moveDate, string moveWt, string wtUnit, string modItem, string oNumber, string carKind)
        {
            // Each call overwrites all six keys, so the last call before ExecInsert copies the
            // table decides the values. The callers pass MoveWt through float.Parse first, which
            // normalises it; for example "10.50" becomes "10.5".
            app2Params["@MoveDate"] = moveDate;
            app2Params["@MoveWt"] = moveWt;
            app2Params["@WtUnit"] = wtUnit;
            app2Params["@ModItem"] = modItem;
            app2Params["@ONumber"] = oNumber;
            app2Params["@CarKind"] = carKind;
        }
        /// <summary>
        /// 載入list6App_2 insert語法
        /// </summary>
        /// <returns></returns>
        public string InsertApp2Data(string stract, int index)
        {
            PageInit();
            // Clearing first keeps keys from an earlier row, such as @OldAutoNumber or @OldListNo,
            // out of this row's command, since ExecInsert adds every key it finds here.
            app2Params.Clear();
            string SQLStr = "";
            Label lbONumber = null, lbMDate = null, lbMoveW = null, lbMUnit = null, ck = null, ono = null, modItem = null;
            TextBox tbMDate = null, tbMoveW = null;
            DropDownList ddlMUnit = null;
            // All row controls are looked up by ID in the chosen repeater item. A missing ID
            // leaves the local null, and the first member access on it throws
            // NullReferenceException.
            lbONumber = (Label)this.rptModData.Items[index].FindControl("lbONumber");
            ck = (Label)this.rptModData.Items[index].FindControl("ck");
            ono = (Label)this.rptModData.Items[index].FindControl("ono");               
            modItem = (Label)this.rptModData.Items[index].FindControl("ModItem");                
            lbMDate = (Label)this.rptModData.Items[index].FindControl("lbMDate");
            lbMoveW = (Label)this.rptModData.Items[index].FindControl("lbMoveW");
            lbMUnit = (Label)this.rptModData.Items[index].FindControl("lbMUnit");
            tbMDate = (TextBox)this.rptModData.Items[index].FindControl("tbMDate");
            tbMoveW = (TextBox)this.rptModData.Items[index].FindControl("tbMoveW");
            ddlMUnit = (DropDownList)this.rptModData.Items[index].FindControl("ddlMUnit");

            //異動事項
            if (tbMoveW.Text == "") { tbMoveW.Text = "0"; }
            // An empty weight box is set to "0" first, so the float.Parse calls below do not throw
            // FormatException; this also writes back into the page control. ModItemTmp then starts
            // with the checked button's text and a colon.
            string ModItemTmp = rbSelectIndex("Text", index) + ":";
            // If no button is checked, both calls return "", no case matches and ModItemTmp stays
            // ":".
            switch (rbSelectIndex("Index", index))
            {
                case "0":
                    // Index "0" records both the old and new date and weight. Example with dates
                    // 2012/03/05 and 2012/04/01, weights 10 and 12 in kg and old number X:
                    // "text:[由2012/03/05;10kg改為2012/04/01;12kg](X)". Index "1" records only the
                    // date pair, "2" only the weight pair, and "3" and "4" only the old number in
                    // parentheses.
                    ModItemTmp += "[由" + lbMDate.Text + ";" + lbMoveW.Text + lbMUnit.Text + "改為" + tbMDate.Text + ";" + tbMoveW.Text + ddlMUnit.SelectedItem.Text + "](" + this.tbOldAppNo.Text + ")";
                     break;
                case "1":
                    ModItemTmp += "[由" + lbMDate.Text + "改為" + tbMDate.Text + "](" + this.tbOldAppNo.Text + ")";
                     break;
                case "2":
                    ModItemTmp += "[由" + lbMoveW.Text + lbMUnit.Text + "改為" + tbMoveW.Text + ddlMUnit.SelectedItem.Text + "](" + this.tbOldAppNo.Text + ")";
                    // For index "2", "3" and "4" the date box is reset to the original date, so
                    // later branches that read tbMDate write the unchanged date.
                    tbMDate.Text = lbMDate.Text;
                     break;
                 case "3":
                    ModItemTmp += "(" + this.tbOldAppNo.Text + ")";
                     tbMDate.Text = lbMDate.Text;
                     break;
                case "4":
                    ModItemTmp += "(" + this.tbOldAppNo.Text + ")";
                    tbMDate.Text = lbMDate.Text;
                     break;
            }
            //新開
            if(stract=="N"){
                //取消運送
                app2Params["@OldAutoNumber"] = lbONumber.Text.Trim();
                // The old List6App_2 row, found by the AutoNumber in lbONumber, is tagged by
                // appending a note to moditem: one note when rb4 is checked, and the other note
                // for any other choice. The new row's values depend on the button. rb4 copies
                // date, weight and unit from the labels. rb2 takes the typed date with the
                // original weight and unit. rb3 takes the original date with the typed weight and
                // unit. rb1 or rb5 takes the typed values, where for rb5 the date box already
                // holds the original date.
                if (((RadioButton)rptModData.Items[index].FindControl("rb4")).Checked)
                    SQLStr += " update List6App_2 set moditem=moditem+'(取消運送)'  where AutoNumber=@OldAutoNumber";
                else
                    SQLStr += " update List6App_2 set moditem=moditem+'(副聯變更)'  where AutoNumber=@OldAutoNumber";

                // The four INSERT texts are identical; only the values passed to SetApp2Params
                // differ. After the branch, the page-level listno label gets the generated number
                // plus a comma, and for N the oan label gets the old AutoNumber plus a comma.
                // Repeated calls therefore build comma-separated lists, and each AutoListNo call
                // there runs the stored procedure again.
                if (((RadioButton)rptModData.Items[index].FindControl("rb4")).Checked)
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(lbMDate.Text, float.Parse(lbMoveW.Text).ToString(), lbMUnit.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }
                else if (((RadioButton)rptModData.Items[index].FindControl("rb2")).Checked )
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(tbMDate.Text, float.Parse(lbMoveW.Text).ToString(), lbMUnit.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }
                else if (((RadioButton)rptModData.Items[index].FindControl("rb3")).Checked)
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(lbMDate.Text, float.Parse(tbMoveW.Text).ToString(), ddlMUnit.SelectedItem.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }
                else
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(tbMDate.Text, float.Parse(tbMoveW.Text).ToString(), ddlMUnit.SelectedItem.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }

                ((Label)(FindControl("listno"))).Text = ((Label)FindControl("listno")).Text 
                    + this.AutoListNo(index)[0]
                    + this.AutoListNo(index)[1]
                    + this.AutoListNo(index)[2]
                    + this.AutoListNo(index)[3]
                    + this.AutoListNo(index)[4] + ",";

                ((Label)(FindControl("oan"))).Text = ((Label)FindControl("oan")).Text + ((Label)this.rptModData.Items[index].FindControl("lbONumber")).Text.Trim() + ",";

            }
            //更新
            else if (stract == "V")
            {
                //取消運送
                app2Params["@OldAutoNumber"] = lbONumber.Text.Trim();
                // Type V runs the same tagging update and picks the same values per button as type
                // N. It appends to listno but leaves oan unchanged.
                if (((RadioButton)rptModData.Items[index].FindControl("rb4")).Checked)
                    SQLStr += " update List6App_2 set moditem=moditem+'(取消運送)'  where AutoNumber=@OldAutoNumber";
                else
                    SQLStr += " update List6App_2 set moditem=moditem+'(副聯變更)'  where AutoNumber=@OldAutoNumber";

                if (((RadioButton)rptModData.Items[index].FindControl("rb4")).Checked)
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(lbMDate.Text, float.Parse(lbMoveW.Text).ToString(), lbMUnit.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }
                else if (((RadioButton)rptModData.Items[index].FindControl("rb2")).Checked)
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(tbMDate.Text, float.Parse(lbMoveW.Text).ToString(), lbMUnit.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }
                else if (((RadioButton)rptModData.Items[index].FindControl("rb3")).Checked )
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(lbMDate.Text, float.Parse(tbMoveW.Text).ToString(), ddlMUnit.SelectedItem.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }
                else
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(tbMDate.Text, float.Parse(tbMoveW.Text).ToString(), ddlMUnit.SelectedItem.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }

                ((Label)(FindControl("listno"))).Text = ((Label)FindControl("listno")).Text
                    + this.AutoListNo(index)[0]
                    + this.AutoListNo(index)[1]
                    + this.AutoListNo(index)[2]
                    + this.AutoListNo(index)[3]
                    + this.AutoListNo(index)[4] + ",";
            }
            //補發
            else if (stract == "S")
            {
                //取消運送
                app2Params["@OldAutoNumber"] = lbONumber.Text.Trim();
                // Type S matches type V: the same update and the same per-button values, and only
                // listno is appended.
                if (((RadioButton)rptModData.Items[index].FindControl("rb4")).Checked)
                    SQLStr += " update List6App_2 set moditem=moditem+'(取消運送)'  where AutoNumber=@OldAutoNumber";
                else
                    SQLStr += " update List6App_2 set moditem=moditem+'(副聯變更)'  where AutoNumber=@OldAutoNumber";

                if (((RadioButton)rptModData.Items[index].FindControl("rb4")).Checked)
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(lbMDate.Text, float.Parse(lbMoveW.Text).ToString(), lbMUnit.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }
                else if (((RadioButton)rptModData.Items[index].FindControl("rb2")).Checked)
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(tbMDate.Text, float.Parse(lbMoveW.Text).ToString(), lbMUnit.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                 }
                else if (((RadioButton)rptModData.Items[index].FindControl("rb3")).Checked)
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(lbMDate.Text, float.Parse(tbMoveW.Text).ToString(), ddlMUnit.SelectedItem.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                 }
                else
                {
                    SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                    SQLStr += " VALUES(NewID(),@ListNo1,@ListNo2,@ListNo3,@ListNo4,@ListNo5,@MoveDate, @MoveWt,@WtUnit,@ModItem,@ONumber,@CarKind)";
                    SetApp2Params(tbMDate.Text, float.Parse(tbMoveW.Text).ToString(), ddlMUnit.SelectedItem.Text, ModItemTmp, ono.Text.Trim(), ck.Text);
                }

                ((Label)(FindControl("listno"))).Text = ((Label)FindControl("listno")).Text
                    + this.AutoListNo(index)[0]
                    + this.AutoListNo(index)[1]
                    + this.AutoListNo(index)[2]
                    + this.AutoListNo(index)[3]
                    + this.AutoListNo(index)[4] + ",";
            }
            //重發
            else
            {
                // Any other stract value inserts a row from the date box, which is already reset
                // for index "2" to "4", and from the typed weight and unit, with trimmed text and
                // no tagging update. It then renumbers the List6App_1 row whose five joined parts
                // equal lbListNo, setting them to the new ListNo parameters that ExecInsert
                // supplies.
                SQLStr += " Insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem ,ONumber,carkind)";
                SQLStr += " VALUES(NewID(), @ListNo1, @ListNo2, @ListNo3, @ListNo4, @ListNo5,@MoveDate, @MoveWt, @WtUnit,@ModItem,@ONumber,@CarKind)";
                SetApp2Params(tbMDate.Text.Trim(), float.Parse(tbMoveW.Text).ToString(), ddlMUnit.SelectedItem.Text.Trim(), ModItemTmp.Trim(), ono.Text.Trim(), ck.Text);
                SQLStr += " Update List6App_1 set Listno1=@ListNo1,Listno2=@ListNo2,listno3=@ListNo3,listno4=@ListNo4,listno5=@ListNo5 where listno1+listno2+listno3+listno4+listno5=@OldListNo";
                // The old number is compared with the trimmed label text, so lbListNo must hold
                // the full joined number for the WHERE clause to match.
                app2Params["@OldListNo"] = ((Label)this.rptModData.Items[index].FindControl("lbListNo")).Text.Trim();
            }
            // The returned text is a batch fragment. Besides the app2Params keys, it needs ListNo1
            // to ListNo5, which the caller must add.
            return SQLStr;
        }
        /// <summary>
        /// 自動產生申請書編號
        /// </summary>
        public string[] AutoListNo(int index)
        {
            // Takes the first three parts from an existing number: for type V from the row's
            // lbListNo label, otherwise from tbOldAppNo. The positions are fixed: 0-1 is GovNo,
            // 2-9 is FacNo and 10-14 is ToxicNo. The source text therefore needs at least 15
            // characters, or Substring throws ArgumentOutOfRangeException.
            PageInit();
            //取得處理機關=GovNo
            string GovNo = "";
            //新開
            if (lbAppType.Text != "V")
                GovNo = this.tbOldAppNo.Text.Substring(0, 2);
            else
                GovNo = ((Label)this.rptModData.Items[index].FindControl("lbListNo")).Text.Substring(0, 2);
            // Stored in ViewState so that GtStateCheck, which takes no arguments, can read it.
            // GrantState fails if this has not run first.
            this.ViewState["GovNo"] = GovNo;
            if (GovNo == "")
                Response.Redirect("DeliveFList.aspx");

            string FacNo = "";
            if (lbAppType.Text != "V")
                FacNo = this.tbOldAppNo.Text.Substring(2, 8);
            else
                FacNo = ((Label)this.rptModData.Items[index].FindControl("lbListNo")).Text.Substring(2, 8);

            string ToxicNo = "";
            if (lbAppType.Text != "V")
                ToxicNo = this.tbOldAppNo.Text.Substring(10, 5);
            else
                ToxicNo = ((Label)this.rptModData.Items[index].FindControl("lbListNo")).Text.Substring(10, 5);

            //年份
            string Year = "";
            // The year part is the current Gregorian year minus 1911, written with three digits.
            // For example, 2010 gives 99, padded to "099", and 2012 gives "101". Padding is needed
            // only before 2011, because from then on the result already has three digits.
            int intYear = System.DateTime.Now.Year;
            int iYear = intYear - 1911;
            if (intYear < 2011)
                Year = "0" + iYear.ToString();
            else
                Year = iYear.ToString();

            //取得自動編號
            string AutoNumber = "";
            SqlDataAdapter da;

            string SQLStr = "";
            // The batch declares local variables of fixed Char lengths, copies the parameter
            // values into them, calls usp_List6App_GetNew_ID with them and an output variable, and
            // selects that output as a one-row result. Assigning to a Char variable pads shorter
            // values with spaces and cuts longer ones.
            SQLStr += " Declare @@New_ID as Char(4), @Fac_No Char(8),@Year Char(3),@SGVOT Char(2),@ToxicNo char(5)";
            SQLStr += " Set @Fac_No=@FacNoValue";
            SQLStr += " Set @Year=@YearValue";
            SQLStr += " Set @SGVOT=@GovNoValue";
            SQLStr += " Set @ToxicNo=@ToxicNoValue";
            SQLStr += " Execute usp_List6App_GetNew_ID  @Fac_No,@Year,@SGVOT,@ToxicNo,@@New_ID OUTPUT ";
            SQLStr += " Select @@New_ID";
            da = new SqlDataAdapter(SQLStr, ToxicConn);
            da.SelectCommand.Parameters.AddWithValue("@FacNoValue", FacNo);
            da.SelectCommand.Parameters.AddWithValue("@YearValue", Year);
            da.SelectCommand.Parameters.AddWithValue("@GovNoValue", GovNo);
            da.SelectCommand.Parameters.AddWithValue("@ToxicNoValue", ToxicNo);
            DataSet ds = new DataSet();
            da.Fill(ds, "NewID");
            // Reads the first column of the first row. An empty result makes Rows[0] throw
            // IndexOutOfRangeException.
            AutoNumber = ds.Tables["NewID"].Rows[0].ItemArray[0].ToString();

            // The parts are ordered GovNo, FacNo, ToxicNo, year and new number, and ExecInsert
            // maps them to ListNo1 to ListNo5 in that order.
            string[] ListNo = { GovNo, FacNo, ToxicNo, Year, AutoNumber };
            FileListNo = ListNo[0] + ListNo[1] + ListNo[2] + ListNo[3] + ListNo[4];
            return ListNo;
        }
        /// <summary>
        /// 取得核發狀態及handle
        /// </summary>
        public string[] GrantState()
        {
            // Returns { State, Handler }. When GtStateCheck returns true, that is "G" and
            // "System", with HandleDate set to the current time as text. Otherwise it is "W" and
            // an empty handler, with HandleDate empty. ExecInsert reads ViewState["HandleDate"]
            // after this, so this call is what sets it.
            string State = "";
            string Handler = "";
            if (GtStateCheck())
            {
                State = "G";
                Handler = "System";
                ViewState["HandleDate"] = System.DateTime.Now.ToString();
            }
            else
            {
                State = "W";
                Handler = "";
                ViewState["HandleDate"] = "";
            }

            string[] GrantState = { State, Handler };
            return GrantState;
        }
        /// <summary>
        /// 檢查是否為自動核發
        /// </summary>
        /// <returns></returns>
        public bool GtStateCheck()
        {
            // Reads FList from List6GPSet for the GovNo that AutoListNo saved, and returns true
            // only when the first row's value is "1". ViewState["GovNo"] must be set, or ToString
            // on null throws. A GovNo with no matching row makes Rows[0] throw
            // IndexOutOfRangeException.
            bool GtState = false;
            //檢查SQL
            string OrTmp = " SELECT FList FROM List6GPSet where GovNo=@GovNo";
            SqlDataAdapter OrTmpDA = new SqlDataAdapter(OrTmp, ToxicConn);
            OrTmpDA.SelectCommand.Parameters.AddWithValue("@GovNo", ViewState["GovNo"].ToString());
            DataSet ds = new DataSet();
            OrTmpDA.Fill(ds, "GtCk");
            if (ds.Tables["GtCk"].Rows[0].ItemArray[0].ToString() == "1")//自動核發為1
            { GtState = true; }
            else
            { GtState = false; }

            return GtState;
        }
        /// <summary>
        /// 取得radio button list選到的值的index
        /// </summary>
        private int rdbSelectIndex(RadioButtonList objrdb, string strSelectData, string strType)
        {
            // Returns the index of the last item whose trimmed Text (strType "Text") or trimmed
            // Value (strType "Value") equals strSelectData. For example, items "A", "B", "A"
            // searched for "A" give 2. No match, or any other strType, returns 0, the same as a
            // match at index 0.
            int a = 0;
            switch (strType)
            {
                //比對TEXT
                case "Text":
                    for (int i = 0; i < objrdb.Items.Count; i++)
                    {
                        if (objrdb.Items[i].Text.Trim() == strSelectData)
                        {
                            a = i;
                        }
                    }
                    break;
                case "Value":
                    for (int i = 0; i < objrdb.Items.Count; i++)
                    {
                        if (objrdb.Items[i].Value.Trim() == strSelectData)
                        {
                            a = i;
                        }
                    }
                    break;
            }
            return a;
        }
        /// <summary>
        /// 屬性方法 取得radio button list選到的Text
        /// </summary>
        /// <param name="strType">Text or index</param>
        /// <param name="Index">data grid index</param>
        /// <returns></returns>
        public string rbSelectIndex(string strType, int Index)
        {
            // Checks rb1 to rb5 in that order and reports the first checked one: strType "Text"
            // gives its Text, and "Index" gives "0" to "4". With none checked, or any other
            // strType, the result is an empty string. Callers compare with these exact strings,
            // such as "4" for rb5 in showUserControl and the cases of the switch in
            // InsertApp2Data.
            PageInit();
            string a = "";
            RadioButton rb1 = null, rb2 = null, rb3 = null, rb4 = null, rb5 = null;
            rb1 = (RadioButton)rptModData.Items[Index].FindControl("rb1");
            rb2 = (RadioButton)rptModData.Items[Index].FindControl("rb2");
            rb3 = (RadioButton)rptModData.Items[Index].FindControl("rb3");
            rb4 = (RadioButton)rptModData.Items[Index].FindControl("rb4");
            rb5 = (RadioButton)rptModData.Items[Index].FindControl("rb5");
            switch (strType)
            {
                case "Text":
                    if (rb1.Checked)
                        a = rb1.Text;
                    else if (rb2.Checked)
                        a = rb2.Text;
                    else if (rb3.Checked)
                        a = rb3.Text;
                    else if (rb4.Checked)
                        a = rb4.Text;
                    else if (rb5.Checked)
                        a = rb5.Text;
                    break;
                case "Index":
                    if (rb1.Checked)
                        a = "0";
                    else if (rb2.Checked)
                        a = "1";
                    else if (rb3.Checked)
                        a = "2";
                    else if (rb4.Checked)
                        a = "3";
                    else if (rb5.Checked)
                        a = "4";
                    break;
            }
            return a;
        }
    }
}
