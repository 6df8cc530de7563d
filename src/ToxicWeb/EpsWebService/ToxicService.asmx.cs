/*
 * Receives a check-result XML string, loads it into a DataSet and saves its X801T1 record through
 * the cs_Trade helper, logging the outcome. db_Process_X801 picks a Trade_X801 mode from whether a
 * row with the same decl_no exists and how the two message ids compare.
 */
namespace ToxicWeb
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.IO;
	using System.Web;
	using System.Web.Services;
	using System.Configuration;    

	/// <summary>
	/// ToxicService 的摘要描述
	/// </summary>
	public class ToxicService : System.Web.Services.WebService
	{
		private SqlConnection conn = new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
		cs_Trade classTrade = new cs_Trade();		
		public ToxicService()
		{
			//CODEGEN: 此為 ASP.NET Web 服務設計工具所必須的呼叫。
			InitializeComponent();
		}	

		private IContainer components = null;
				
		private void InitializeComponent()
		{
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		/// <summary>
		/// Returns whatever db_Process_X801 returns; Dec1No and state are not read. Only
		/// HttpException is caught and turned into false with a log entry; other exceptions leave
		/// the method after the DataSet is disposed.
		/// </summary>
		[WebMethod]
		public bool EpsToxicWebService(string Dec1No, string CheckResult,string state )
		{
			DataSet dsTrade = new DataSet();
			bool blnFlag = false;
			try
			{
				StringReader stream = new StringReader(CheckResult);
				dsTrade.ReadXml(stream);
				blnFlag = db_Process_X801(dsTrade);
				
				if(blnFlag)
					classTrade.ClientAction_log("1","EpsEAWebService:回傳單證比對訊息儲存成功.","成功");
				else
					classTrade.ClientAction_log("1","EpsEAWebService:回傳單證比對訊息無法存入." + blnFlag,"失敗");
				return blnFlag;
			}
			catch(HttpException)
			{
				classTrade.ClientAction_log("1","EpsEAWebService:回傳單證比對訊息,程式發生異常.","失敗");
				return false;
			}
			finally
			{
				dsTrade.Dispose();
			}
		}
		private bool db_Process_X801(DataSet dsTrade)
		{
			bool blnFlag = false;			
			// Only ids starting with "EP" and 19 characters long after trimming are processed; any
			// other id returns false without a query. Only the first X801T1 row is used.
			if(dsTrade.Tables["X801T1"].Rows[0]["customs_message_id"].ToString().Substring(0,2)=="EP" && dsTrade.Tables["X801T1"].Rows[0]["customs_message_id"].ToString().Trim().Length==19)
			{
				//查詢指定有傳過來的單號
				SqlDataReader dr = classTrade.getDataReader("Select * From Trade_X801T1 Where decl_no='" + dsTrade.Tables["X801T1"].Rows[0]["decl_no"].ToString().Replace("'", "''") +"' ");
				//若有資料，則修改，否則新增
				if(dr.Read())
				{
					// Substring(2,17) takes the 17 characters after the prefix, so
					// "EP00000000000000012" parses to 12; an incoming id equal to or above the
					// stored one picks "U", a lower one picks "C".
					double new_no = double.Parse(dsTrade.Tables["X801T1"].Rows[0]["customs_message_id"].ToString().Substring(2,17));
					double old_no = double.Parse(dr["customs_message_id"].ToString().Substring(2,17));
					dr.Close();
					classTrade.conn.Close();
					if(new_no>=old_no)
						//修改X801資料
						blnFlag = classTrade.Trade_X801(dsTrade,"U");
					else
						//還原X801資料
						blnFlag = classTrade.Trade_X801(dsTrade,"C");
				}
				else
				{
					dr.Close();
					classTrade.conn.Close();
					//新增X801資料
					blnFlag = classTrade.Trade_X801(dsTrade,"A");
				}
			}
			return blnFlag;			
		}
		
	}
}
