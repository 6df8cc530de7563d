/*
 * Holds static helpers for the ToxicUC33 pages, while the page itself does nothing on load. Dates
 * use Minguo years (Gregorian year minus 1911), padded to three digits. getDataID combines getDate
 * with a database lookup to number declarations. DLPlaceDetailData and getDataID each open their
 * own connection from the "tox_99" setting.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC33 {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;

	/// <summary>
	///		Public 的摘要描述。
	/// </summary>
	public class Public : System.Web.UI.Page {
		private void Page_Load(object sender, System.EventArgs e) 
		{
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Returns today as seven digits YYYMMDD: 2024-03-05 gives 113, 03 and 05, so "1130305"; a
		/// two-digit year such as 88 becomes "088".
		/// </summary>
		public static string getDate(){
			int iY=DateTime.Now.Year-1911;
			string strY = iY.ToString();
			string strM=DateTime.Now.Month.ToString();
			string strD=DateTime.Now.Day.ToString();
			if(strY.Length==2)			strY="0"+strY;
			if(strM.Length==1)			strM="0"+strM;
			if(strD.Length==1)			strD="0"+strD;
			string strToday=strY+strM+strD;
			return strToday ;
		}

		/// <summary>
		/// Uses the same padding as getDate but joins the parts with 年, 月 and 日, giving for example
		/// "113年03月05日".
		/// </summary>
		public static string getDateOld(DateTime D1){
			int iY=D1.Year-1911;
			string strY =iY.ToString();
			string strM=D1.Month.ToString();
			string strD=D1.Day.ToString();
			if(strY.Length==2)			strY="0"+strY;
			if(strM.Length==1)			strM="0"+strM;
			if(strD.Length==1)			strD="0"+strD;
			string strToday=strY +"年"+ strM +"月"+ strD +"日";
			return strToday ;
		}

		/// <summary>
		/// n becomes 10 to the power floatNum (2 gives 100). The value is scaled, rounded to a long
		/// by Convert.ToInt64 (nearest, ties to even) and divided back, so "3.14159" becomes 314
		/// and then 3.14. Input that does not parse, including null, throws inside the try and
		/// returns errNum.
		/// </summary>
		public static string IsNum(string strNum, string errNum, int floatNum) {
			//依參數floatNum回傳小數點後幾位 0<=floatNum<=6
			//strNum:轉換數字,errNum:為空則回傳此值，floatNum=[0,1,2,3,4,5,6]
			if (strNum=="") return errNum;
			
			double n=10 ;
			double returnNum=0;
			long mNum=0;
			if (floatNum >6 || floatNum <0 ) floatNum=2; //預設回傳到2位數
			
			try {
				// Adding 0.0000001 pushes exact halves upward, so "2.5" becomes 3 instead of the
				// ties-to-even 2.
				if (floatNum==0)
					returnNum=Convert.ToInt64( double.Parse(strNum)+.0000001 ); //.0000001 沒有此值會發生無條件抓到0的狀況
				else{
					for (int i=1 ;i<floatNum ;i++ )	{
						n=n*10;
					}
					mNum=Convert.ToInt64(double.Parse(strNum)*n);
					strNum=mNum.ToString(); 
					returnNum= double.Parse(strNum)/n;
				}
			} catch {
				return errNum;
			}
			// double.ToString drops trailing zeros, so "2.5" with floatNum 2 returns "2.5", not
			// "2.50".
			return returnNum.ToString();
		}

		public static string getPath(string strKind){ 
			string strPath="";
			return strPath;
		}
		/// <summary>
		/// 檢查字串是否合規
		/// </summary>
		public static string CheckString(string[] strInstr)
		{
			// Returns "ERR" as soon as any string contains any listed character, and "" otherwise.
			// An empty array gives "", and a null element throws on ToString.
			char[] chkStr={'\'','\"','/','\\','<','>','=','?','!','&','@','?','*' }; // ['],["],/,\,<,>,=,?,!,&,@,?,* :禁止輸入
			for (int i=0 ;i<= strInstr.GetLength(0)-1;i++)
			{
				for (int j=0 ;j<=chkStr.GetLength(0)-1;j++ )
					if (strInstr.GetValue(i).ToString().IndexOf(chkStr.GetValue(j).ToString())!=-1) 
						return "ERR" ;
			}
			return "";
		}
		/// <summary>
		/// 上傳的照片是否為圖檔（依副檔名）：其他檔案不存入上傳資料夾
		/// </summary>
		public static bool IsPhoto(string fileName)
		{
			// The extension is lower-cased before the lookup, so "A.JPG" passes, while a name with
			// no extension yields "" and fails.
			return Array.IndexOf(new string[] {".jpg", ".jpeg", ".gif", ".png", ".bmp"}, System.IO.Path.GetExtension(fileName).ToLower()) >= 0;
		}
		/// <summary>
		/// Returns an open reader; CloseConnection ties the connection to it, so the caller must
		/// close the reader to release the connection. The county name comes from joining the first
		/// character of place_no to county_co.
		/// </summary>
		public static SqlDataReader DLPlaceDetailData(string PNO) {
			string SQL="";
			SqlCommand myCommand = new SqlCommand();
			SQL = " Select place_no,comp_name,add3,b.county_na " +
				" From op_place a " +
				" Left Join c_county b on left(a.place_no,1)=b.county_co  "+
				" Where place_no=@PNO " ;
			SqlConnection myConnection = new  SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			myConnection.Open();
			myCommand.Connection = myConnection;
			myCommand.CommandText = SQL;
			myCommand.Parameters.Add(new SqlParameter("@PNO", PNO));

			SqlDataReader DR;
			DR = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return DR;
		}//DLPlaceDetailData
		/// <summary>
		/// Builds the next ID as Pno plus today's getDate plus a three-digit sequence. The sequence
		/// comes from the highest final three characters among IDs whose first 15 characters equal
		/// Pno plus the date, which can only match when Pno is eight characters long.
		/// </summary>
		public static string getDataID(string Pno){
			string  strToday= getDate();
			string  strSQL="";
			string strDataID="";
			SqlCommand myCommand = new SqlCommand();
			strSQL=" Select max(right(ID,3)) AID "+
				" From Junk_State " +
				" Where left(ID,15)=@PrefixID ";
			SqlConnection conn = new  SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			conn.Open();
			myCommand.Connection = conn;
			myCommand.CommandText= strSQL;
			myCommand.Parameters.Add(new SqlParameter("@PrefixID", Pno + strToday));

			SqlDataReader DR;
			DR = myCommand.ExecuteReader();
			// MAX over no rows still returns one row holding NULL, whose ToString is empty, so the
			// day's first ID ends in 001.
			if (DR.Read()){
				if(DR["AID"]!=null && DR["AID"].ToString()!="")
				{
					int iNextNo=int.Parse(DR["AID"].ToString().Trim() )+1;
					// The number is padded and only the last three digits are kept: a previous
					// maximum of 7 gives 8, then "0008", then "008", while 999 gives 1000, then
					// "0001000", then "000".
					string strNextNo="000"+iNextNo.ToString();
					strDataID=Pno+strToday+strNextNo.Substring(strNextNo.Length-3,3);
				}
				else
					strDataID=Pno+strToday+"001";

			}
			DR.Close();
			conn.Close();
			return strDataID;
		}
	}
}
