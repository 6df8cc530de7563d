// Stand-in for the EPS certificate exchange web service (I150 EPS0020.asmx), which cannot be had here.
// Served by this host as /stubs/EPS0020.asmx (proxy ToxicWeb.I150_EPSService.EPS0020, its URL in Web.config).
// It reads the DataSet XML it is sent (HeaderSection, DetailSection, AuthorizationSection) and keeps each document
// under its number in the table EPS_Document: A adds, U replaces, D withdraws. It answers false for XML it cannot read
// (or without a HeaderSection), an unknown action, an A of a number it holds, and a U or D of a number it does not hold.
namespace Stubs.EpsService
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Data.SqlClient;
	using System.IO;
	using System.Web.Services;

	[WebService(Namespace="http://tempuri.org/")]
	public class EPS0020 : WebService
	{
		[WebMethod]
		public bool CertificateWebService(string strDocNo, string strXml, string strAction)
		{
			DataSet ds = new DataSet();
			try { ds.ReadXml(new StringReader(strXml ?? "")); }
			catch (Exception) { return false; }
			if (!ds.Tables.Contains("HeaderSection") || string.IsNullOrEmpty(strDocNo)) return false;

			using (SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["Toxic"]))
			{
				conn.Open();
				SqlCommand cmd = new SqlCommand("select count(*) from EPS_Document where DocNo=@DocNo", conn);
				cmd.Parameters.Add("@DocNo", strDocNo);
				bool held = Convert.ToInt32(cmd.ExecuteScalar()) > 0;
				switch (strAction)
				{
					case "A":
						if (held) return false;
						cmd.CommandText = "insert into EPS_Document (DocNo, DocXml, ChanDate) values (@DocNo, @DocXml, getdate())";
						break;
					case "U":
						if (!held) return false;
						cmd.CommandText = "update EPS_Document set DocXml=@DocXml, ChanDate=getdate() where DocNo=@DocNo";
						break;
					case "D":
						if (!held) return false;
						cmd.CommandText = "delete from EPS_Document where DocNo=@DocNo";
						break;
					default:
						return false;
				}
				cmd.Parameters.Add("@DocXml", strXml);
				cmd.ExecuteNonQuery();
				return true;
			}
		}
	}
}
