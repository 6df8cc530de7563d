/*
 * Shows a printable waste declaration for the company in Session["CNO"], with a detail table that
 * groups up to three toxic substances and their quantities into each row. On the first request
 * Page_Load chooses view or edit mode from Sub_State. On every request it then calls BindData for
 * the header labels and photo, and BindDetail for the rows appended to panSupplier1. BindData
 * opens the shared conn and BindDetail closes it, so the order matters. BindData also empties L_ID
 * when the declaration belongs to another company, which leaves BindDetail with no rows to show.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC33 {
    using System;
    using System.Data;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using System.Configuration;

    public class Print_Junk : System.Web.UI.Page {
        /// <summary>
        /// Each page instance builds its own connection from the "Toxic" app setting; BindData
        /// opens it and BindDetail closes it.
        /// </summary>
        private SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);

        protected Label L_CNO;
        protected Label L_CompName;
        protected Label L_CAddr;
        protected Label L_CBoss;
        protected Label L_CBossId;
        protected Label L_PlaceNo;
        protected Label L_PermitNo;
        protected Label L_PCompName;
        protected Label L_PAddr;
        protected Label T_TEL;
        protected Label L_PEmail;
        protected Label L_Time;
        protected Label L_Toxic;
        protected Label L_Amount;
        protected Label L_City;
        protected Label L_ID;
        protected Panel panSupplier1;
        protected Label L_Note;
        protected Label L_Behavior;
        protected Label L_PCompN;
        protected Button buMod;
        protected Label labCname;
        protected Button buBack;
        protected System.Web.UI.WebControls.Image Image1;
        protected Label labBoss;
        protected Label labAppDate;
        protected Label labID;
        protected Panel panID;
        protected Panel panNote1;
        protected Panel panNote2;
        protected Button buPrint;

        /// <summary>
        /// Filled only on a first request with Sub_State "A"; BindDetail writes it after the detail
        /// rows.
        /// </summary>
        private string strAlert = "";
        private void Page_Load(object sender, System.EventArgs e) {
            // Without a CNO session value the request is redirected to login, and
            // Response.Redirect ends it, so nothing further is rendered.
            if (Session["CNO"] == null || Session["CNO"].ToString() == null) {
                this.RegisterStartupScript("Startup", "<script>alert('您尚未登入!\n')</script>");
                Response.Redirect("../../Login.aspx");
            }
            // The client-side handler prints and then goes back one page in the browser history.
            buPrint.Attributes.Add("OnClick", "print();history.go(-1);");
            // This 350 by 350 default lasts only when no declaration matches, because BindData
            // resizes the image whenever it finds a row.
            Image1.Height = 350; Image1.Width = 350;
            if (!Page.IsPostBack) {
                // Read on the first request only; afterwards view state carries the label's value
                // into BindData and BindDetail on postbacks.
                L_ID.Text = Request["T_ID"].ToString();
                // "1" gives the view-only layout, with no modify button, labID visible and the ID
                // and note panels hidden; any other value shows the editing controls.
                if (Request["Sub_State"].ToString() == "1") {//查看
                    buBack.Visible = true;
                    buMod.Visible = false;
                    buPrint.Visible = true;
                    labID.Visible = true;
                    panID.Visible = false;
                    panNote1.Visible = false;
                    panNote2.Visible = false;
                } else {
                    buBack.Visible = true;
                    buMod.Visible = true;
                    buPrint.Visible = true;
                    labID.Visible = false;
                    panID.Visible = true;
                    panNote1.Visible = true;
                    panNote2.Visible = true;
                    // The encoded ID is embedded in a script calling noquery with AddShow.aspx, a
                    // window name and a 500 by 180 size.
                    if (Request["Sub_State"].ToString() == "A")//異動後查詢
                        strAlert = "<Script>noquery('AddShow.aspx?T_ID=" + HttpUtility.JavaScriptStringEncode(L_ID.Text.Trim()) + "','RemoteWindow',500,180)</Script>";
                }
            }
            // Both bind methods run on postbacks as well, since the detail rows are dynamic
            // controls that view state does not rebuild.
            BindData();
            BindDetail();
        }

        /// <summary>
        /// Both ID and C_No must match, so a company sees only its own declaration. Boss falls back
        /// to op_company's value when the declaration's own is null or empty. Place_Action "12"
        /// becomes 製造使用. Junk_Time "1130305" becomes 113年03月05日.
        /// </summary>
        private void BindData() {
            string SQL="" +
                " SELECT  a.Comp_Addr,a.Junk_Name,a.SignName,a.ID,a.Creat_Date,a.C_No, a.Comp_Name , b.Add3, "+
                " Case when a.boss is null or a.boss='' then b.boss else a.boss end boss, "+
                " a.Photo_Name, a.BossID Boss_ID , a.Place_No,  a.Per_No, "+
                " Replace(Replace(Replace(a.Place_Action,'1','製造') ,'2','使用'),'3' , '貯存' )  'Place_Action' , "+
                " c.Comp_Name 'P_Comp_Name' , a.CompPlace_Addr 'P_Add3'  ,  "+
                " '(' + a.contact_tel1 + ')' + a.contact_tel2 + '-' + a.contact_tel3 + '分機' + a.contact_tel4 'contact_tel' , "+
                " a.Email , "+
                " left(a.Junk_Time,3) +'年'  +  substring(a.Junk_Time ,4,2) + '月' + right(Junk_Time,2) +'日'  'Junk_Time' , "+
                " a.Junk_Toxic ,  a.Junk_Amount  ,a.Junk_Unit  , e.County_na , a.note";
            SQL+=" From  Junk_State a left join op_company b on a.C_no=b.C_no "+
                " left join op_place c on  a.place_No=c.Place_No left join C_county e on a.Junk_City=e.county_Co ";
            SQL+=" Where a.ID=@ID and a.C_No=@CNO ";

            SqlCommand myCommand = new SqlCommand(SQL, conn);
            myCommand.Parameters.Add(new SqlParameter("@ID", L_ID.Text));
            myCommand.Parameters.Add(new SqlParameter("@CNO", Session["CNO"].ToString()));
            // The connection is left open after the reader closes, for BindDetail's use.
            if( conn.State == System.Data.ConnectionState.Closed ) conn.Open();
            
            SqlDataReader DR;
            DR = myCommand.ExecuteReader();

            if (DR.Read()){
                labID.Text = "網路申報流水號：" + DR["ID"].ToString();
                L_CNO.Text = DR["C_No"].ToString();
                L_CompName.Text = Server.HtmlEncode(DR["Comp_Name"].ToString());
                labCname.Text = Server.HtmlEncode(DR["Comp_Name"].ToString());
                L_CAddr.Text = Server.HtmlEncode(DR["Comp_Addr"].ToString());
                L_CBoss.Text = Server.HtmlEncode(DR["boss"].ToString());
                L_CBossId.Text = Server.HtmlEncode(DR["Boss_ID"].ToString());
                L_PlaceNo.Text = DR["Place_No"].ToString();
                L_Behavior.Text= DR["Place_Action"].ToString();
                L_PCompN.Text = DR["P_Comp_Name"].ToString();
                L_PAddr.Text = Server.HtmlEncode(DR["P_Add3"].ToString());
                L_Time.Text = DR["Junk_Time"].ToString();
                // Only the fields passed through HtmlEncode are shown literally, because label
                // text is written as markup.
                L_Toxic.Text = Server.HtmlEncode(DR["Junk_Name"].ToString()) + "等聲明廢棄物品，詳明細表";
                L_Amount.Text= DR["Junk_Amount"].ToString() + DR["Junk_Unit"].ToString();
                L_City.Text = DR["County_na"].ToString();
                // <pre> around the encoded note keeps its line breaks and spacing.
                L_Note.Text = "<pre>" + Server.HtmlEncode(DR["Note"].ToString()) + "</pre>";
                labBoss.Text = Server.HtmlEncode(DR["SignName"].ToString());
                // Creat_Date is parsed back from its string form and shown as a Minguo-year date
                // through getDateOld.
                labAppDate.Text = Public.getDateOld(DateTime.Parse(DR["Creat_Date"].ToString()));
                // NULL reads as DBNull with an empty ToString, so such rows get the 50 by 50
                // white.jpg; otherwise the upload from the upSPath setting's Junk folder is shown
                // at 200 by 170.
                if( DR["Photo_Name"].ToString() != "" && DR["Photo_Name"]!=null ) {
                    Image1.Height = 170;
                    Image1.Width = 200;

                    Image1.ImageUrl = ConfigurationSettings.AppSettings["upSPath"] + "/Junk/" + DR["Photo_Name"].ToString();
                } else {
                    Image1.Height = 50;
                    Image1.Width = 50;
                    Image1.ImageUrl =  "white.jpg";
                }
            } else
                L_ID.Text = "";	//不是本公司的聲明書：明細（BindDetail）也不顯示
            DR.Close();
            myCommand.Dispose();
        }

        /// <summary>
        /// Selects eleven columns per detail record and turns them into seven cells. Toxic joins a
        /// substance code with its c_toxic name, and its lack of isnull means an unmatched code
        /// yields NULL, which reads as an empty string. Toxic2, Toxic3 and the quantity columns use
        /// isnull, so a missing part gives ''. A quantity of 12.5 with unit kg gives "12.5kg", but
        /// if either part is NULL the whole value becomes ''. An empty L_ID returns no rows.
        /// </summary>
        private void BindDetail() {
            string SQL="" +
                " Select a.autoid, a.Junk_Name,a.Toxic_No + b.cname 'Toxic',isnull(a.Toxic_No2 + c.cname,'') 'Toxic2',isnull(a.Toxic_No3 + d.cname,'') 'Toxic3', "+
                "        isnull(cast( a.Toxic_Quantity as varchar(25))+a.Toxic_Unit,'') QU1,isnull(cast( a.Toxic_Quantity2 as varchar(25))+ a.Toxic_Unit2,'') QU2,"+
                "isnull(cast(a.Toxic_Quantity3 as varchar(25))+ a.Toxic_Unit3,'') QU3 , "+
                "        isnull(cast(a.Junk_Amount as varchar(25))+ a.Junk_Unit,'') JQU , a.Junk_Place , a.Note"+
                " From Junk_State_Detail a " +
                "  Left Join  c_toxic  b ON  a.Toxic_No=b.Toxic_no "+
                "  Left Join  c_toxic  c ON  a.Toxic_No2=c.Toxic_no "+
                "  Left Join  c_toxic  d ON  a.Toxic_No3=d.Toxic_no "+
                " Where a.ID=@ID "+
                " Order By a.autoid " ;
            
            SqlDataAdapter myCommand = new SqlDataAdapter (SQL, conn);
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@ID", L_ID.Text));
            DataSet myDataSet = new DataSet ();
            // Fill reuses the connection BindData opened and leaves it open, so the conn.Close at
            // the end is what frees it.
            myCommand.Fill (myDataSet);
            string strTR="";
            string strTD1="";
            string strTD2="";
            for (int i=0;i<myDataSet.Tables[0].Rows.Count;i++) {
                strTR = "\n<TR align=left >";
                for (int j=0;j<myDataSet.Tables[0].Columns.Count;j++)
                {
                    // Both buffers are reset for every column, so a merged cell never carries text
                    // over from an earlier row or column.
                    strTD1="";
                    strTD2="";

                    // Index map: 0 autoid, 1 Junk_Name, 8 JQU, 9 Junk_Place and 10 Note each get
                    // their own cell. Case 2 gathers columns 2 to 4 and case 5 gathers columns 5
                    // to 7. Indexes 3, 4, 6 and 7 have no case and emit nothing, which leaves
                    // seven cells per row.
                    switch(j.ToString())
                    {
                        case "0":
                        case "1":
                        case "8":
                        case "9":
                        case "10":
                            strTR += "<TD><FONT size=2 >" + Server.HtmlEncode(myDataSet.Tables[0].Rows[i][j].ToString().Trim())   + "</FONT></TD>";
                            break;

                        case "2":
                            // Non-empty parts are joined with <BR>. For example, Toxic "A", an
                            // empty Toxic2 and Toxic3 "C" give "A<BR>C", while an empty first part
                            // with a non-empty second starts the cell with <BR>.
                            if(myDataSet.Tables[0].Rows[i][2].ToString().Trim()!=null && myDataSet.Tables[0].Rows[i][2].ToString().Trim()!="")
                                strTD1 +=Server.HtmlEncode(myDataSet.Tables[0].Rows[i][2].ToString().Trim() );

                            if(myDataSet.Tables[0].Rows[i][3].ToString().Trim()!=null && myDataSet.Tables[0].Rows[i][3].ToString().Trim()!="")
                                strTD1 +="<BR>"+Server.HtmlEncode(myDataSet.Tables[0].Rows[i][3].ToString().Trim() );

                            if(myDataSet.Tables[0].Rows[i][4].ToString().Trim()!=null && myDataSet.Tables[0].Rows[i][4].ToString().Trim()!="")
                                strTD1 +="<BR>"+Server.HtmlEncode(myDataSet.Tables[0].Rows[i][4].ToString().Trim() );

                            strTR += "<TD><FONT size=2 >" + strTD1 + "</FONT></TD>";
                            break;
                        case "5":
                            // The three quantity-and-unit strings are merged the same way as the
                            // toxic names, one per line.
                            if(myDataSet.Tables[0].Rows[i][5].ToString().Trim()!=null && myDataSet.Tables[0].Rows[i][5].ToString().Trim()!="")
                                strTD2 +=Server.HtmlEncode(myDataSet.Tables[0].Rows[i][5].ToString().Trim() );

                            if(myDataSet.Tables[0].Rows[i][6].ToString().Trim()!=null && myDataSet.Tables[0].Rows[i][6].ToString().Trim()!="")
                                strTD2 +="<BR>"+Server.HtmlEncode(myDataSet.Tables[0].Rows[i][6].ToString().Trim() );

                            if(myDataSet.Tables[0].Rows[i][7].ToString().Trim()!=null && myDataSet.Tables[0].Rows[i][7].ToString().Trim()!="")
                                strTD2 +="<BR>"+Server.HtmlEncode(myDataSet.Tables[0].Rows[i][7].ToString().Trim() );

                            strTR += "<TD><FONT size=2 >" + strTD2 + "</FONT></TD>";
                            break;
                    }
                }
                strTR+= "</TR>"  ;
                panSupplier1.Controls.Add(new LiteralControl(strTR));
            }
            // The script goes in after the last row, so it follows the table in the output.
            panSupplier1.Controls.Add(new LiteralControl(strAlert));
            conn.Close();
            myDataSet.Dispose();
            myCommand.Dispose();
        }

        #region Web Form 設計工具產生的程式碼。
        override protected void OnInit(EventArgs e) {
            //
            // CODEGEN: 此呼叫為 ASP.NET Web Form 設計工具所必須。
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        ///		這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.buPrint.Click += new System.EventHandler(this.buPrint_Click);
            this.buBack.Click += new System.EventHandler(this.buBack_Click);
            this.buMod.Click += new System.EventHandler(this.buMod_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void buBack_Click(object sender, System.EventArgs e) {
            Response.Redirect("../UC3-1.aspx");
            Response.End();
        }

        private void buMod_Click(object sender, System.EventArgs e) {
            // Sends the ID to Junk_Mod.aspx together with Sub_State=1.
            Response.Redirect("Junk_Mod.aspx?T_ID=" + L_ID.Text + "&Sub_State=1");
            Response.End();
        }

        private void buPrint_Click(object sender, System.EventArgs e)
        {
		
        }
    }
}
