/*
 * Builds a printable report of a company's handling records for one toxic substance and period,
 * drawing on the `tox_99` database. `Page_Load` builds three SQL strings. The header query reads
 * one handling record, picked by `Pkid` or by `c_no`/`place_no`. The detail query selects the
 * matching summary rows. The previous-stock query selects the last stored quantity. If no detail
 * row exists, the page alerts the user and stops. Otherwise `TitleData` fills the header labels,
 * `LastQty` may replace the previous-quantity label, and `DetailData` appends one HTML table row
 * per summary record to `Panel1`. `LastQty` reads `labSeason`, so it must run after `TitleData`.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Text;

using MagicAjax;

namespace ToxicWeb.ToxicUC3.ToxicUC31
{
	/// <summary>
	/// Summary description for UC31_MPrint.
	/// </summary>
	public class UC31_MPrint : System.Web.UI.Page
	{
	
		/// <summary>
		/// Header labels bound from the page markup and filled by `TitleData`. `labLastQty` can
		/// later be overwritten by `LastQty`, and `Panel1` receives the detail rows built by
		/// `DetailData`.
		/// </summary>
		protected System.Web.UI.WebControls.Label labAppDate;
		protected System.Web.UI.WebControls.Label labUnit;
		protected System.Web.UI.WebControls.Label labPrintDate;
		protected System.Web.UI.WebControls.Label labLastMonth;
		protected System.Web.UI.WebControls.Label labLastQty;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label labSeason;
		protected System.Web.UI.WebControls.Label labToxicNo1;
		protected System.Web.UI.WebControls.Label labToxicNo2;
		protected System.Web.UI.WebControls.Label labToxicNo3;
		protected System.Web.UI.WebControls.Label labAddr;
		protected System.Web.UI.WebControls.Label labTel;
		protected System.Web.UI.WebControls.Label labopPlace;
		protected System.Web.UI.WebControls.Label labopPlaceno;
		protected System.Web.UI.WebControls.Label labToxicNo4;
		protected System.Web.UI.WebControls.Label labCompany;
		protected System.Web.UI.WebControls.Label labBoss;
		protected System.Web.UI.WebControls.Label labApplyer;
		protected System.Web.UI.WebControls.Label labopPlaceadd;
		protected System.Web.UI.WebControls.Label labopPlacetel;
		protected System.Web.UI.WebControls.Label labPerNO1;
		protected System.Web.UI.WebControls.Label labPerNO2;
		protected System.Web.UI.WebControls.Label labPerNO3;
		protected System.Web.UI.WebControls.Label labPerNO4;
		protected System.Web.UI.WebControls.Label labPerNO5;
		protected System.Web.UI.WebControls.Label labPerNO6;
		protected System.Web.UI.WebControls.Label labOPno;
		protected System.Web.UI.WebControls.Label labOP;
		protected System.Web.UI.WebControls.Label labYS;

		/// <summary>
		/// Doubles each single quote so a value can sit inside a quoted SQL literal, and turns null
		/// into an empty string. For example, `O'Neil` becomes `O''Neil`.
		/// </summary>
		private static string SqlText(string value)
		{
			if (value == null)
				return "";
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Opens its own connection only for the `Pkid` branch, where the handling record is read
		/// here to derive the filters. The other branch only composes strings, which are run later
		/// by `TitleData` and `DetailData`.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			string strSQL = "";
			string strSQL1 = "";
			string strSQL2 = "";

			SqlConnection myConn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand myCmd=new SqlCommand();
			myCmd.Connection = myConn;
			myCmd.Connection.Open();

			// With a `Pkid`, the filters come from the stored handling record. Without one, only
			// the request's `c_no` and `place_no` are used, and `strSQL2` stays empty, so
			// `LastQty` does nothing.
			if( Request["Pkid"] != null && Request["Pkid"] != "")
			{
				string strUseNo=""; 
				string strPerNo=""; 
				string strPerNo1=""; 
				string strPerNo2=""; 
				string strPerNo3=""; 
				string strConsistenc="";

				long lPkid;
				// The parse result is ignored, so a non-numeric `Pkid` leaves `lPkid` at 0 and the
				// query looks for `Pkid=0`.
				long.TryParse(Request["Pkid"], out lPkid);

				strSQL = "Select a.*,b.cname_u,c.comp_name CName,d.comp_name PName,d.add3 PAdd,'('+d.contact_tel1+')'+d.contact_tel2+'-'+d.contact_tel3+'#'+d.contact_tel4 PTel " + 
					" From t_r_handle_new a " +
					" Left Join c_toxic b on a.toxic_no=b.toxic_no " +
					" Left Join op_company c on a.c_no=c.c_no " +
					" Left Join op_place d on a.place_no=d.place_no " +
					" where Pkid=" + lPkid;

				myCmd.CommandText = strSQL;
				SqlDataReader drTemp = myCmd.ExecuteReader();
				// If no record matches, `strSQL1` and `strSQL2` stay empty strings.
				if (drTemp.Read()) 
				{
					// Each non-empty column becomes an already quoted literal, such as ` 'ABC' `.
					// An empty column leaves its variable empty, and the matching filter below is
					// then not added.
					if(drTemp["USE_NO"].ToString() != "")
						strUseNo = " '" + SqlText(drTemp["USE_NO"].ToString()) +"' ";
					if(drTemp["PER_NO"].ToString() != "" )
						strPerNo = " '" + SqlText(drTemp["PER_NO"].ToString()) +"' ";
					if(drTemp["PER_NO_1"].ToString() != "")
						strPerNo1 = " '" + SqlText(drTemp["PER_NO_1"].ToString()) +"' ";
					if(drTemp["PER_NO1"].ToString() != "")
						strPerNo2 = " '" + SqlText(drTemp["PER_NO1"].ToString()) +"' ";
					if(drTemp["PER_NO1_1"].ToString() != "" )
						strPerNo3 = " '" + SqlText(drTemp["PER_NO1_1"].ToString()) +"' ";
					if(drTemp["consistenc"].ToString() != "")
						strConsistenc = " '" + SqlText(drTemp["consistenc"].ToString()) +"' ";

					
					// The detail and previous-stock queries share the same company, place, year,
					// season and substance filters. Every further condition below is appended to
					// both.
					strSQL1 = "Select a.* from t_r_summary_new a " +
							 " Where c_no='" + SqlText(drTemp["c_no"].ToString()) +
							 "' and place_no='" + SqlText(drTemp["place_no"].ToString()) +
							 "'    and Year='"+ SqlText(drTemp["Year"].ToString()) +
							 "' and season='" + SqlText(drTemp["season"].ToString()) +
							 "'    and toxic_no='"+SqlText(drTemp["Toxic_no"].ToString()) +
							 "' ";

		
					//年報表的季別= 5
					strSQL2 = "Select top 1 store_qty,max(serial_no) No,max(Year) Y,Max(Month) M,Max(Season) S " +
							 " from T_R_Summary_New " +
							 " Where c_no='" + SqlText(drTemp["c_no"].ToString()) +
							 "' and place_no='" + SqlText(drTemp["place_no"].ToString()) +
							 "'    and Year='"+ SqlText(drTemp["Year"].ToString()) +
							 "' and season='" + SqlText(drTemp["season"].ToString()) +
							 "'    and toxic_no='"+SqlText(drTemp["Toxic_no"].ToString()) +
							 "' and store_qty is not null ";

					// Month `13` and an empty month add no month filter. For another month, the
					// detail rows use that month and the stock query uses the month before:
					// Month=3 gives detail rows for 3 and stock from 2, and Month=1 gives 0.
					if (Request["Month"] != "" && Request["Month"] != "13")
					{
						int iMonth = int.Parse(Request["Month"]) - 1;
						strSQL1 = strSQL1 + " and Month='" + Request["Month"] + "' " ;
						strSQL2 = strSQL2 + " and Month='" + iMonth + "' " ;
					}

					if (strUseNo != "")
					{
						strSQL1 = strSQL1 + " and HD_USE_NO=" + strUseNo + " " ; 
						strSQL2 = strSQL2 + " and HD_USE_NO=" + strUseNo + " " ;   
					}
					if (strPerNo != "")
					{
						strSQL1 = strSQL1 + " and HD_PER_NO=" + strPerNo + " " ; 
						strSQL2 = strSQL2 + " and HD_PER_NO=" + strPerNo + " " ;
					}
					if (strPerNo1 != "")
					{
						strSQL1 = strSQL1 + " and HD_PER_NO_1=" + strPerNo1 + " " ; 
						strSQL2 = strSQL2 + " and HD_PER_NO_1=" + strPerNo1 + " " ; 
					}
					if (strPerNo2 != "")
					{
						strSQL1 = strSQL1 + " and HD_PER1_NO=" + strPerNo2 + " " ; 
						strSQL2 = strSQL2 + " and HD_PER1_NO=" + strPerNo2 + " " ; 
					}
					if (strPerNo3 != "")
					{
						strSQL1 = strSQL1 + " and HD_PER1_NO_1=" + strPerNo3 + " " ; 
						strSQL2 = strSQL2 + " and HD_PER1_NO_1=" + strPerNo3 + " " ; 
					}
					if (strConsistenc != "")
					{
						strSQL1 = strSQL1 + " and consistenc=" + strConsistenc + " " ; 
						strSQL2 = strSQL2 + " and consistenc=" + strConsistenc + " " ; 
					}
					if (drTemp["Status"].ToString() != "")
					{
						strSQL1 = strSQL1 + " and Status='" + SqlText(drTemp["Status"].ToString()) + "' " ;
						strSQL2 = strSQL2 + " and Status='" + SqlText(drTemp["Status"].ToString()) + "' " ;
					}

					// Sorting by year, season, month and serial number fixes the order of the
					// printed rows.
					strSQL1 += " Order by year,season,month,serial_no ";
					// Grouping by `store_qty` gives each distinct quantity its latest year,
					// season, month and serial. `top 1` after the descending sort keeps the
					// quantity whose latest occurrence is newest.
					strSQL2 += " Group by store_qty order by Y desc ,S desc ,M desc ,NO desc " ; 
				}				
				drTemp.Close();
				myCmd.Dispose();
		
			}			
			else
			{
				// Same columns as the `Pkid` query, but filtered by company and place only.
				// `TitleData` reads just the first row returned.
				strSQL = "Select a.*,b.cname_u,c.comp_name CName,d.comp_name PName,d.add3 PAdd,'('+d.contact_tel1+')'+d.contact_tel2+'-'+d.contact_tel3+'#'+d.contact_tel4 PTel " +
					" From t_r_handle_new a " +
					" Left Join c_toxic b on a.toxic_no=b.toxic_no " +
					" Left Join op_company c on a.c_no=c.c_no " +
					" Left Join op_place d on a.place_no=d.place_no " +
					" where a.c_no='" + SqlText(Request["c_no"]) + "' and a.place_no='" + SqlText(Request["place_no"]) + "'  " ;
				// Lists every summary row for the company and place, with no period filter and no
				// explicit ordering.
				strSQL1 = " Select * From t_r_summary_new where c_no='" + SqlText(Request["c_no"]) + "' and place_no='" + SqlText(Request["place_no"]) + "'  ";
			}
			myConn.Close();
			

			SqlDataReader sd;
			sd = Public.DataRd(strSQL1);			
			// An empty result means there is nothing to print for the chosen month.
			if (!sd.Read())		
			{
                 // Shows the alert, goes back one page and ends the response, so the header and
                 // detail steps never run.
                 Response.Write("<script>alert('無申報資料，請重新選擇列印月份!');history.go(-1);</script>");
				 Response.End();
			}
			sd.Close();
			
			// Order matters: `TitleData` sets `labSeason`, which `LastQty` then checks.
			TitleData(strSQL);
			LastQty(strSQL2);
			DetailData(strSQL1);
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Runs the header query on a new connection and copies the first row's columns into the
		/// labels. If no row is returned, only the print time is set.
		/// </summary>
		private void TitleData(string strSQL)
		{
			SqlConnection myConn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand myCmd=new SqlCommand();
			myCmd.Connection = myConn;
			myCmd.Connection.Open();

			myCmd.CommandText = strSQL;
			SqlDataReader drTemp = myCmd.ExecuteReader();

			
			labPrintDate.Text = System.DateTime.Now.ToString();
			SqlDataReader srtemp;

			if( drTemp.Read() ) 
			{
				// Season `5` prints an annual title. Season `0` with a month prints a monthly
				// title, or the year alone for month `13`. Any other case prints year and season.
				if (drTemp["Season"].ToString()=="5")							
					labYS.Text ="民國" + drTemp["Year"].ToString() + "　年報 " ; 
				else if (Request["Month"]!="" && drTemp["Season"].ToString()=="0")
				{
					if (Request["Month"] == "13")
						labYS.Text ="民國" + drTemp["Year"].ToString() + "年" ; 	
					else                        
						labYS.Text ="民國" + drTemp["Year"].ToString() + "年　"+ Request["Month"].ToString() + "月" ; 
				}
				else
				{
					labYS.Text ="民國" + drTemp["Year"].ToString() + "年　第" + drTemp["Season"].ToString() + "季" ; 
				}
				
				labSeason.Text=drTemp["Season"].ToString().Trim();
				// `APP_DATE` is read as three year digits, two month digits and two day digits.
				// For example, `1120315` becomes 民國112年03月15日. A value shorter than seven
				// characters makes `Substring` throw.
				labAppDate.Text  = "民國" + drTemp["APP_DATE"].ToString().Substring(0,3) +"年"+ drTemp["APP_DATE"].ToString().Substring(3,2) + "月" + drTemp["APP_DATE"].ToString().Substring(5,2)+  "日";
				
				labToxicNo1.Text=drTemp["cname_u"].ToString();
				labToxicNo2.Text=drTemp["toxic_no"].ToString();
				labToxicNo3.Text=HttpUtility.HtmlEncode(drTemp["consistenc"].ToString());
				labToxicNo4.Text=drTemp["Status"].ToString();

				//申報人資料
				srtemp = Public.DropDownListData(drTemp["C_no"].ToString(),"","21");
				labOP.Text = drTemp["CName"].ToString();
				labOPno.Text = drTemp["C_no"].ToString();
				// The applicant's address and phone come from the first row of the reader returned
				// by `Public.DropDownListData`. With no row, both labels are blanked.
				if (srtemp.Read())
				{
					labAddr.Text = srtemp["add3"].ToString() ;
					labTel.Text  = srtemp["contact_tel"].ToString() ;
				}
				else
				{
					labAddr.Text = "";
					labTel.Text = "";
				}

				if (drTemp["Boss"].ToString()!="")
					labBoss.Text = HttpUtility.HtmlEncode(drTemp["Boss"].ToString()) ;
					                    
				//專責人員資料
				labopPlace.Text = drTemp["PName"].ToString();
				// The place name, address and phone come from the `op_place` join, so they are
				// empty when no place matches.
				labopPlaceno.Text = drTemp["place_no"].ToString();
				labopPlaceadd.Text = drTemp["PAdd"].ToString();
				labopPlacetel.Text = drTemp["Ptel"].ToString();
				
				labCompany.Text = "";
				labApplyer.Text = HttpUtility.HtmlEncode(drTemp["wname"].ToString());
				labUnit.Text = drTemp["last_unit"].ToString();

				// These are the stored previous-period figures. `LastQty` may replace the quantity
				// for monthly reports.
				labLastMonth.Text = drTemp["last_Month"].ToString();
				labLastQty.Text = drTemp["last_Qty"].ToString();
								
				labPerNO1.Text = "";
				labPerNO2.Text = "";
				labPerNO3.Text = "";
				labPerNO4.Text = "";
				labPerNO5.Text = "";
				labPerNO6.Text = "";

				labPerNO1.Text = drTemp["PER_NO"].ToString();
				labPerNO2.Text = drTemp["PER_NO_1"].ToString();
				labPerNO3.Text = drTemp["PER_NO1"].ToString();
				labPerNO4.Text = drTemp["PER_NO1_1"].ToString();
				labPerNO5.Text = drTemp["USE_NO"].ToString();
				labPerNO6.Text = drTemp["FourNo"].ToString();
					


				srtemp.Close();
			}

										
			drTemp.Close();
			
			
			myCmd.Dispose();
			myConn.Close();
		}

		/// <summary>
		/// Reads each summary row and emits one `TR` per row: a month cell, thirteen marker cells
		/// with `ˇ` in the column for the kind of movement, then five value cells. Only `TR`
		/// elements are built, and the string is added to `Panel1` unchanged as a literal.
		/// </summary>
		private void DetailData(string strSQL)
		{
			// The character placed in the marker column that applies to a row.
			string strTrueValue = "ˇ" ;
			string strHtml = "" ;

			// 大小
			string colEmpty = " <TD width=13x>&nbsp;</TD> \n ";

			// 填入值
			string strQtys="";
			string strNotes = "" ;
			string strExp ="";
			string strStoreQty = "" ;


			
			int ii;

			SqlConnection myConn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand myCmd=new SqlCommand();
			myCmd.Connection = myConn;
			myCmd.Connection.Open();

			myCmd.CommandText = strSQL;
			SqlDataReader drTemp = myCmd.ExecuteReader();




			// Only the first non-empty quantity column, checked in the order make, import, export,
			// sell, use, save, junk, other, decides the marker. A row with none of them gets no
			// marker cells, so it has eight cells instead of nineteen.
			while (drTemp.Read()) 
			{
				strHtml =  strHtml +
					" <TR align=center valign=middle> \n " +
					"<TD width=13px>" + drTemp["MONTH"].ToString()+ "</TD> \n";

				// 製造
				if (drTemp["MAKE_QTY"].ToString() != "")
				{
					// Each branch emits exactly thirteen marker cells. Here the mark is in column
					// 1, followed by twelve empty cells.
					strHtml = strHtml + " <TD width=13px>" + strTrueValue +"</TD> \n" ;
					for (ii=1 ; ii <= 12 ; ii++)
						strHtml = strHtml + colEmpty ;
				}
				// 進口
				else if (drTemp["import_qty"].ToString() != "")
				{
					strHtml = strHtml + colEmpty + " <TD width=13px>" + strTrueValue +"</TD> \n" ;
					for (ii=1 ; ii <= 11 ; ii++)
						strHtml = strHtml + colEmpty ;
				}
				// 輸出
				else if (drTemp["export_qty"].ToString() != "")
				{
					strHtml = strHtml + colEmpty + colEmpty + " <TD width=13px>" + strTrueValue +"</TD> \n" ;
					for (ii=1 ; ii <= 10 ; ii++)
						strHtml = strHtml + colEmpty ;
				}
				//銷售
				else if (drTemp["sell_qty"].ToString() != "")
				{
					strHtml = strHtml + colEmpty + colEmpty + colEmpty + " <TD width=13px>" + strTrueValue +"</TD> \n" ;
					for (ii=1 ; ii <= 9 ; ii++)
						strHtml = strHtml + colEmpty ;
				}
				//使用
				else if (drTemp["use_qty"].ToString() != "")
				{
					strHtml = strHtml + colEmpty + colEmpty + colEmpty + colEmpty + " <TD width=13px>" + strTrueValue +"</TD> \n" ;
					for (ii=1 ; ii <= 8 ; ii++)
						strHtml = strHtml + colEmpty ;
				}
				//貯存
				else if (drTemp["save_qty"].ToString() != "")
				{
					// Storage puts the mark in column 6: five empty cells, the mark, then seven
					// empty cells.
					for (ii=1 ; ii <= 5 ; ii++)
						strHtml = strHtml + colEmpty ;
					strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD width=15px> \n" + 
						colEmpty + colEmpty ;
					for (ii=1 ; ii <= 5 ; ii++)
						strHtml = strHtml + colEmpty ;
				}
				//廢棄
				else if (drTemp["junk_qty"].ToString() != "")
				{
					// Disposal puts the mark in column 7, after six empty cells and before six
					// more.
					for (ii=1 ; ii <= 6 ; ii++)
						strHtml = strHtml + colEmpty ;
					strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD> \n"+ colEmpty ;
					for (ii=1 ; ii <= 5 ; ii++)
						strHtml = strHtml + colEmpty ;
				}
				//其他
				else if (drTemp["other_qty"].ToString() != "")
				{
					// Other movements start with seven empty cells, so the `other_desc` value
					// chooses among columns 8 to 13.
					for (ii=1 ; ii <= 7 ; ii++)
						strHtml = strHtml + colEmpty ;
					// The mark goes in column 8 for `購買`/`購入`, 9 for `撥入`, 10 for `撥出`, 11 for
					// `轉入` and 12 for `轉出`. The remaining named values mark column 13. An unknown
					// value adds six empty cells and no mark.
					switch (drTemp["other_desc"].ToString())
					{
						case "運送損失":
						{
							for (ii=1 ; ii <= 5 ; ii++)
								strHtml = strHtml + colEmpty ;
							strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD> \n";
						}
						break;
						case "退貨":
						{
							for (ii=1 ; ii <= 5 ; ii++)
								strHtml = strHtml + colEmpty ;
							strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD> \n";
						}
						break;
						case "盤點" :
						{
							for (ii=1 ; ii <= 5 ; ii++)
								strHtml = strHtml + colEmpty ;
							strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD> \n";
						}
						break;
						case "其他" :
						{
							for (ii=1 ; ii <= 5 ; ii++)
								strHtml = strHtml + colEmpty ;
							strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD> \n";
						}
						break;
						// Both spellings share one column.
						case "購買":
						case "購入":
						{
							strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD> \n" ;
							for (ii=1 ; ii <= 5 ; ii++)
								strHtml = strHtml + colEmpty ;
						}
							break;
						case "提貨":
						{
							for (ii=1 ; ii <= 5 ; ii++)
								strHtml = strHtml + colEmpty ;
							strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD> \n";
						}
							break;
						case "撥入":
						{
							strHtml = strHtml + colEmpty + " <TD width=13px>" + strTrueValue + "</TD> \n";
							for (ii=1 ; ii <= 4 ; ii++)
								strHtml = strHtml + colEmpty ;
						}
							break;
						case "撥出":
						{
							strHtml = strHtml + colEmpty + colEmpty + " <TD width=13px>" + strTrueValue + "</TD> \n";
							for (ii=1 ; ii <= 3 ; ii++)
								strHtml = strHtml + colEmpty ;
						}
							break;
						case "轉入":
						{
							strHtml = strHtml + colEmpty + colEmpty + colEmpty + " <TD width=13px>" + strTrueValue + "</TD> \n";
							for (ii=1 ; ii <= 2 ; ii++)
								strHtml = strHtml + colEmpty ;
						}
							break;
						case "轉出":
						{
							strHtml = strHtml + colEmpty + colEmpty + colEmpty + colEmpty + " <TD width=13px>" + strTrueValue + "</TD> \n" + colEmpty ;
						}
							break;
						case "運作量無變動":
						{
							for (ii=1 ; ii <= 5 ; ii++)
								strHtml = strHtml + colEmpty ;
							strHtml = strHtml + " <TD width=13px>" + strTrueValue + "</TD> \n";
						}
							break;
						// Fills the remaining six columns so the row still has thirteen marker
						// cells.
						default:
						{
							for (ii=1 ; ii <= 6 ; ii++)
								strHtml = strHtml + colEmpty ;
						}
							break;
					}
				}


				// The quantity columns are trimmed and joined with no separator. A row with one
				// filled quantity shows just that value, but several would run together.
				strQtys = drTemp["MAKE_QTY"].ToString().Trim() +
					drTemp["import_qty"].ToString().Trim() +
					drTemp["export_qty"].ToString().Trim() +
					drTemp["sell_qty"].ToString().Trim() +
					drTemp["use_qty"].ToString().Trim() +
					drTemp["save_qty"].ToString().Trim() +
					drTemp["junk_qty"].ToString().Trim() +
					drTemp["other_qty"].ToString().Trim();

				// Underscores become spaces, except in `per_no_mak`, where they become ` ;`. The
				// joined text is HTML-encoded before output.
				strNotes = HttpUtility.HtmlEncode(drTemp["per_no_mak"].ToString().Trim().Replace("_"," ;") + " " + 
					drTemp["per_no_imp"].ToString().Trim().Replace("_"," ") + " " +
					drTemp["per_no_sel"].ToString().Trim().Replace("_"," ") + " " +
					drTemp["use_goal_c"].ToString().Trim().Replace("_"," ") + " " +
					drTemp["per_no_exp"].ToString().Trim().Replace("_"," ") + " " +
					drTemp["per_no_sav"].ToString().Trim().Replace("_"," ") + " " +
					drTemp["per_no_oth"].ToString().Trim().Replace("_"," ") + " " +
					drTemp["use_desc"].ToString().Trim().Replace("_"," ")) ;
					

				strStoreQty = drTemp["store_qty"].ToString().Trim() ;

				// For `撥入`, `撥出`, `轉入`, `轉出` and `購買`, the explanation cell is left blank. For any
				// other description, notes and description are joined, or the description alone if
				// it equals the notes, so it is not shown twice.
				if ( drTemp["other_desc"].ToString().Trim() != "撥入" &&
					drTemp["other_desc"].ToString().Trim() != "撥出" && 
					drTemp["other_desc"].ToString().Trim() != "轉入" && 
					drTemp["other_desc"].ToString().Trim() != "轉出" && 
					drTemp["other_desc"].ToString().Trim() != "購買"
					) 
				{
				
				
					if ( drTemp["notes"].ToString().Trim() != drTemp["other_desc"].ToString().Trim())
						strExp = HttpUtility.HtmlEncode(drTemp["notes"].ToString().Trim() + drTemp["other_desc"].ToString().Trim()) ;
				    else
						strExp = HttpUtility.HtmlEncode(drTemp["other_desc"].ToString().Trim()) ;
				}
				  else
					strExp = "" ;

				// Blank values become `&nbsp;` so no cell is empty.
				if (strQtys.Trim()=="")
					strQtys="&nbsp;";
				
				if (strStoreQty.Trim()=="")
					strStoreQty="&nbsp;";

				if (strNotes.Trim()=="")
					strNotes="&nbsp;";

				if (strExp.Trim()=="")
					strExp="&nbsp;";

				// Closes the row with five cells: quantity, stored quantity, target place
				// (encoded), notes and explanation.
				strHtml = strHtml  +
					" <TD width=50px>" + strQtys + "</TD> \n "+
					"<TD width=50px>" + strStoreQty + "</TD> \n " +
					"<TD width=202px>" + HttpUtility.HtmlEncode(drTemp["targetplace"].ToString().Trim()) + "</TD>\n "+
					"<TD width=202px>" + strNotes + "</TD> \n " +
					"<TD width=71px>" + strExp + "</TD> \n "+
					"</TR> \n" ;
			}
				
			// The panel is shown even when the query returns no rows.
			Panel1.Visible = true;
			Panel1.Controls.Add(new LiteralControl(strHtml));
			
			drTemp.Close();
			myCmd.Dispose();
			myConn.Close();
		}

		/// <summary>
		/// Runs the previous-stock query when one was built. It only replaces `labLastQty` for a
		/// monthly report, meaning season `0` and a month other than `13`. With no row, the value
		/// set by `TitleData` stays.
		/// </summary>
		private void LastQty(string strSQL)
		{
			if(strSQL!="")
			{
				SqlConnection myConn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
				SqlCommand myCmd=new SqlCommand();
				myCmd.Connection = myConn;
				myCmd.Connection.Open();

				myCmd.CommandText = strSQL;
				SqlDataReader drTemp = myCmd.ExecuteReader();
				if( drTemp.Read() ) 
				{
					// `labSeason` holds the trimmed season set by `TitleData`, so that method must
					// have run first.
					if(labSeason.Text.Trim() =="0" && Request["Month"] !="13")  
						labLastQty.Text = drTemp["store_qty"].ToString();
				}
				
				myConn.Close();
				myConn.Dispose();
			}
		}



	}




}
