/*
 * Renders a printable report for one handling record and its monthly summary rows. Page_Load
 * builds two SQL strings. With a Pkid it reads that record and builds a summary query keyed on the
 * record's company, place, year, season and toxic number, plus whichever permit, use, consistency
 * and status values are non-empty. Without a Pkid, both queries filter only by the c_no and
 * place_no request values. TitleData fills the header labels from the first row of the first
 * query, and DetailData writes every summary row as HTML table rows into Panel1, each helper
 * opening its own connection from the tox_99 setting.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace ToxicWeb.ToxicUC3.ToxicUC31
{
	/// <summary>
	/// UC31_Print 的摘要描述。
	/// </summary>
	public class UC31_Print : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label labAppDate;
		protected System.Web.UI.WebControls.Label labToxicNo;
		protected System.Web.UI.WebControls.Label labOP;
		protected System.Web.UI.WebControls.Label labAddr;
		protected System.Web.UI.WebControls.Label labTel;
		protected System.Web.UI.WebControls.Label labCompany;
		protected System.Web.UI.WebControls.Label labBoss;
		protected System.Web.UI.WebControls.Label labApplyer;
		protected System.Web.UI.WebControls.Label labPerNO2;
		protected System.Web.UI.WebControls.Label labPerNO1;
		protected System.Web.UI.WebControls.Label labPerNO3;
		protected System.Web.UI.WebControls.Label labPerNO4;
		protected System.Web.UI.WebControls.Label labPerNO5;
		protected System.Web.UI.WebControls.Label labUnit;
		protected System.Web.UI.WebControls.Label labPrintDate;
		protected System.Web.UI.WebControls.Label labLastMonth;
		protected System.Web.UI.WebControls.Label labLastQty;
		protected System.Web.UI.WebControls.Label labopPlace;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label labPerNO6;
		protected System.Web.UI.WebControls.Label labYS;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string strT="";
			string strD="";
			
			// This connection serves only the Pkid lookup below; TitleData and DetailData each
			// open and close their own.
			SqlConnection cn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=cn;
			cmd.Connection.Open();

			// A non-numeric Pkid makes Convert.ToInt64 throw, so only a numeric key is put into
			// the SQL text.
			if (Request["Pkid"]!=null && Request["Pkid"]!="")
			{
				string Hd1="";
				string Hd2="";
				string Hd3="";
				string Hd4="";
				string Hd5="";
				string Hd6="";
				strT="Select a.*,b.cname_u,c.comp_name CName,d.comp_name PName From t_r_handle_new a " +
					 " Left Join c_toxic b on a.toxic_no=b.toxic_no " +
					 " Left Join op_company c on a.c_no=c.c_no " +
					 " Left Join op_place d on a.place_no=d.place_no " +
					 " where Pkid="+Convert.ToInt64(Request["Pkid"]);
				cmd.CommandText = strT;
				SqlDataReader dr = cmd.ExecuteReader();
				if(dr.Read())
				{
					// Each Hd value is either empty or a quoted literal padded with spaces. For
					// example, a USE_NO of ab'c becomes  'ab''c' . An empty column leaves its Hd
					// empty, so the matching condition is left out of the summary query.
					if (dr["USE_NO"].ToString()!="") Hd1=" '"+SqlText(dr["USE_NO"].ToString())+"' ";
					if (dr["PER_NO"].ToString()!="")  Hd2=" '"+SqlText(dr["PER_NO"].ToString())+"' ";
					if (dr["PER_NO_1"].ToString()!="")  Hd3=" '"+SqlText(dr["PER_NO_1"].ToString())+"' ";
					if (dr["PER_NO1"].ToString()!="")  Hd4=" '"+SqlText(dr["PER_NO1"].ToString())+"' ";
					if (dr["PER_NO1_1"].ToString()!="")  Hd5=" '"+SqlText(dr["PER_NO1_1"].ToString())+"' ";
					if (dr["consistenc"].ToString()!="")  Hd6=" '"+SqlText(dr["consistenc"].ToString())+"' ";
						strD= "Select a.* from t_r_summary_new a " +
						   " Where c_no='"+SqlText(dr["c_no"].ToString())+"' and place_no='"+SqlText(dr["place_no"].ToString())+"'"+
						   "    and Year='"+SqlText(dr["Year"].ToString())+"' and season='"+SqlText(dr["season"].ToString())+"'"+
						   "    and toxic_no='"+SqlText(dr["Toxic_no"].ToString())+"' ";
						// The column names do not match one to one: PER_NO1 is compared with
						// HD_PER1_NO and PER_NO1_1 with HD_PER1_NO_1.
						if (Hd1!="")   strD  = strD + " and HD_USE_NO="+Hd1+" ";
						if (Hd2!="")   strD  = strD + " and HD_PER_NO="+Hd2+" ";
						if (Hd3!="")   strD  = strD + " and HD_PER_NO_1="+Hd3+" ";
						if (Hd4!="")   strD  = strD + " and HD_PER1_NO="+Hd4+" ";
						if (Hd5!="")   strD  = strD + " and HD_PER1_NO_1="+Hd5+" ";
						if (Hd6!="")   strD  = strD + " and consistenc="+Hd6+" ";
						if (dr["Status"].ToString()!="")   strD  = strD + " and Status='"+SqlText(dr["Status"].ToString())+"' ";
						// The summary rows are ordered chronologically by year, season and month,
						// with serial_no breaking ties within a month.
						strD  = strD +" Order by year,season,month,serial_no ";

					
				}
				dr.Close();
			}
			else
			{
				// In this branch TitleData shows only the first handling row found for the company
				// and place. The summary query has no ORDER BY, so rows appear in the order the
				// server returns them.
				strT= " Select a.*,b.cname_u,c.comp_name CName,d.comp_name PName From t_r_handle_new a " +
					  " Left Join c_toxic b on a.toxic_no=b.toxic_no " +
					  " Left Join op_company c on a.c_no=c.c_no " +
					  " Left Join op_place d on a.place_no=d.place_no where "+
					  "a.c_no='"+SqlText(Request["c_no"])+"'"+
					  " and a.place_no='"+SqlText(Request["place_no"])+"'  ";
				strD= " Select * From t_r_summary_new where "+
					  "c_no='"+SqlText(Request["c_no"])+"'"+
					  " and place_no='"+SqlText(Request["place_no"])+"'  ";
			}

			TitleData(strT);
			DetailData(strD);
			
			cmd.Dispose();
			cn.Close();
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 做為設計工具之支援所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
		/// 來修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region 執行事件副程式
		private void TitleData(string strSQL)
		{
			SqlConnection cn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=cn;
			cmd.Connection.Open();
			cmd.CommandText = strSQL;
			SqlDataReader dr = cmd.ExecuteReader();
			// The print date is set before the read, so it appears even when the query returns no
			// row and the other labels stay unchanged.
			labPrintDate.Text=System.DateTime.Now.ToString();
			// A Season of "5" gets the annual heading instead of a quarter number. APP_DATE is
			// sliced as a seven-character string, year 0-2, month 3-4 and day 5-6, so "0980315"
			// prints as 098, 03, 15; a shorter value makes Substring throw.
			if(dr.Read())
			{
				//季別設定
				if (dr["Season"].ToString()=="5")
					labYS.Text ="民國"+dr["Year"].ToString()+"　年報 ";
				else
					labYS.Text ="民國"+dr["Year"].ToString()+"　第"+dr["Season"].ToString()+"季";


				//申請日期
				labAppDate.Text="民國"+dr["APP_DATE"].ToString().Substring(0,3)+"年"+dr["APP_DATE"].ToString().Substring(3,2)+"月"+dr["APP_DATE"].ToString().Substring(5,2)+"日";
				//應回報免辦登記毒性化學物質名稱
				labToxicNo.Text=HttpUtility.HtmlEncode(dr["toxic_no"].ToString()+" - "+dr["cname_u"].ToString()+"（"+dr["Status"].ToString()+"）"+dr["consistenc"].ToString());
				//事業單位基本資料
				SqlDataReader drOP=Public.DropDownListData(dr["C_no"].ToString(),"","21");
				// The company reader comes from Public.DropDownListData with mode "21" and
				// supplies only address and phone. When it has no row, both labels are blanked.
				labOP.Text=dr["C_no"].ToString()+" - "+dr["CName"].ToString();
				if (drOP.Read())
				{
					labAddr.Text=drOP["add3"].ToString();
					labTel.Text=drOP["contact_tel"].ToString();
				}
				else
				{
					labAddr.Text="";
					labTel.Text="";
				}
				// Boss only overwrites the label when non-empty; otherwise the label keeps its
				// previous text.
				if (dr["Boss"].ToString()!="") labBoss.Text=HttpUtility.HtmlEncode(dr["Boss"].ToString());
				labopPlace.Text=dr["place_no"].ToString()+" - "+dr["PName"].ToString();
				labCompany.Text="";
				// Only the toxic line, Boss and wname are HTML-encoded here; the other labels are
				// written as stored.
				labApplyer.Text=HttpUtility.HtmlEncode(dr["wname"].ToString());
				//回報單位&累積量
				labUnit.Text=dr["last_unit"].ToString();
				labLastMonth.Text=dr["last_Month"].ToString();
				labLastQty.Text=dr["last_Qty"].ToString();
				//回報員工
				labPerNO1.Text="";
				// The labels are cleared and then filled in this order: 1 PER_NO, 2 PER_NO_1, 3
				// PER_NO1, 4 PER_NO1_1, 5 USE_NO, 6 FourNo.
				labPerNO2.Text="";
				labPerNO3.Text="";
				labPerNO4.Text="";
				labPerNO5.Text="";
				labPerNO6.Text="";
				labPerNO1.Text=dr["PER_NO"].ToString();
				labPerNO2.Text=dr["PER_NO_1"].ToString();
				labPerNO3.Text=dr["PER_NO1"].ToString();
				labPerNO4.Text=dr["PER_NO1_1"].ToString();
				labPerNO5.Text=dr["USE_NO"].ToString();
				labPerNO6.Text=dr["FourNo"].ToString();
				// drOP is closed inside the block because it exists only when a handling row was
				// read.
				drOP.Close();
			}
			dr.Close();
			cmd.Dispose();
			cn.Close();
		}
		/// <summary>
		/// Each summary row becomes one TR: a month cell, eight activity cells (make, import,
		/// export, sell, use, save, junk, other) with a mark in one of them, then total, store
		/// quantity, target place, permit numbers and notes.
		/// </summary>
		private void DetailData(string strSQL)
		{
			//打勾符號
			string Yok="ˇ";
			// All rows accumulate in strTR and are added to Panel1 once, after the loop.
			string strTR="";
			// This is a blank cell that fills each of the eight activity slots without the mark.
			string _TD=" <TD width=15px>&nbsp;</TD> \n ";
			string strTotal="";
			string AQty="";
			string ANote="";
			string strPerNO ="";
			int A;
		
			SqlConnection cn = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection=cn;
			cmd.Connection.Open();
			cmd.CommandText = strSQL;
			SqlDataReader dr = cmd.ExecuteReader();
			// The first non-empty quantity in the order make, import, export, sell, use, save,
			// junk, other wins the mark. If all eight are empty, no activity cells are written and
			// the row has six cells instead of fourteen.
			while(dr.Read())
			{
				strTR=strTR+" <TR align=center valign=middle> \n "+
							"<TD width=15px>"+dr["MONTH"].ToString()+"</TD> \n";
				// Worked case: MAKE_QTY empty and import_qty "3" gives one blank, the mark, then
				// six blanks, so the mark sits in slot 2 of 8.
				if(dr["MAKE_QTY"].ToString()!="")
				{
					strTR=strTR+" <TD width=15px>"+Yok+"</TD> \n";
					for (A=1;A<=7;A++) strTR = strTR+ _TD;  
				}
				else if(dr["import_qty"].ToString()!="")
				{
					strTR=strTR+ _TD  +" <TD width=15px>"+Yok+"</TD> \n" ;
					for (A=1;A<=6;A++) strTR = strTR+ _TD;  
				}
				else if(dr["export_qty"].ToString()!="")
				{
					strTR=strTR+ _TD + _TD +" <TD width=15px>"+Yok+"</TD> \n" ;
					for (A=1;A<=5;A++) strTR = strTR+ _TD;  
				}
				else if(dr["sell_qty"].ToString()!="")
				{
					strTR=strTR+ _TD + _TD + _TD +" <TD width=15px>"+Yok+"</TD> \n" ;
					for (A=1;A<=4;A++) strTR = strTR+ _TD;  
				}
				else if(dr["use_qty"].ToString()!="")
				{
					strTR=strTR+ _TD + _TD + _TD + _TD +" <TD width=15px>"+Yok+"</TD> \n" ;
					for (A=1;A<=3;A++) strTR = strTR+ _TD;  
				}
				else if(dr["save_qty"].ToString()!="")
				{
					// For save, five blanks, the mark and two blanks put the mark in slot 6.
					for (A=1;A<=5;A++) strTR = strTR+ _TD;  
					strTR=strTR+" <TD width=15px>"+Yok+"</TD width=15px> \n"+
							_TD+_TD ;
				}
				else if(dr["junk_qty"].ToString()!="")
				{
					for (A=1;A<=6;A++) strTR = strTR+ _TD;  
					strTR=strTR+ " <TD width=15px>"+Yok+"</TD> \n"+_TD;
				}
				else if(dr["other_qty"].ToString()!="")
				{
					for (A=1;A<=7;A++) strTR = strTR+ _TD;  
					strTR=strTR+" <TD width=15px>"+Yok+"</TD> \n" ;
				}
				// This is string concatenation of the trimmed quantities, not a sum; with one
				// non-empty column it shows that value verbatim, e.g. "" + "12.5" + "" gives
				// "12.5".
				strTotal=dr["MAKE_QTY"].ToString().Trim()	+dr["import_qty"].ToString().Trim()+	dr["export_qty"].ToString().Trim()+
						dr["sell_qty"].ToString().Trim()+dr["use_qty"].ToString().Trim()+   dr["save_qty"].ToString().Trim()+
						dr["junk_qty"].ToString().Trim()+dr["other_qty"].ToString().Trim()	;
				
				AQty=dr["store_qty"].ToString().Trim();	
				// Underscores inside each field become spaces (" ;" for per_no_mak), the eight
				// fields are joined with single spaces, and the whole string is HTML-encoded.
				strPerNO=HttpUtility.HtmlEncode(dr["per_no_mak"].ToString().Trim().Replace("_"," ;")+" "+
						 dr["per_no_imp"].ToString().Trim().Replace("_"," ")+" "+
						 dr["per_no_sel"].ToString().Trim().Replace("_"," ")+" "+
						 dr["use_goal_c"].ToString().Trim().Replace("_"," ")+" "+
						 dr["per_no_exp"].ToString().Trim().Replace("_"," ")+" "+
						 dr["per_no_sav"].ToString().Trim().Replace("_"," ")+" "+
						 dr["per_no_oth"].ToString().Trim().Replace("_"," ")+" "+
						 dr["use_desc"].ToString().Trim().Replace("_"," "));
				
				// When notes and other_desc differ they are joined with no separator; when equal,
				// only other_desc is shown, so the same text never prints twice.
				if (dr["notes"].ToString().Trim()!=dr["other_desc"].ToString().Trim())
					ANote=HttpUtility.HtmlEncode(dr["notes"].ToString().Trim()+dr["other_desc"].ToString().Trim());
				else
					ANote=HttpUtility.HtmlEncode(dr["other_desc"].ToString().Trim());
				// Empty values become &nbsp; so no cell is empty. This runs after encoding, so the
				// entity is emitted as markup.
				if (strTotal.Trim()=="") strTotal="&nbsp;";
				if (AQty.Trim()=="") AQty="&nbsp;";
				if (strPerNO.Trim()=="") strPerNO="&nbsp;";
				if (ANote.Trim()=="") ANote="&nbsp;";
				strTR=strTR+   " <TD width=50px>"+strTotal+"</TD> \n"+
							   " <TD width=50px>"+AQty+"</TD> \n"+
							   " <TD width=202px>"+HttpUtility.HtmlEncode(dr["targetplace"].ToString().Trim())+"</TD>\n"+
							   " <TD width=202px>"+strPerNO+"</TD> \n"+
							   " <TD width=71px>"+ANote+"</TD> \n"+
						" </TR> \n";
			}
			// Panel1 is shown even when the query returns no rows, in which case the added literal
			// is empty.
			Panel1.Visible=true;
			Panel1.Controls.Add(new LiteralControl(strTR));
			dr.Close();
			cmd.Dispose();
			cn.Close();
		}
		/// <summary>
		/// Null becomes an empty string and each single quote is doubled, e.g. O'Neil becomes
		/// O''Neil, so the value can sit inside a '...' SQL literal.
		/// </summary>
		private string SqlText(string strValue)
		{
			if (strValue==null) return "";
			return strValue.Replace("'","''");
		}
		#endregion
	}
}
