/*
 * Certificate policy that accepts a server certificate only when no certificate problem is
 * reported.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Data.SqlClient;

namespace ToxicWeb.I150_EPS
{
	public class MyPolicy : ICertificatePolicy 
	{
		public MyPolicy()
		{
		}

		#region ICertificatePolicy Members

		public bool CheckValidationResult(ServicePoint srvPoint,
			X509Certificate certificate,
			WebRequest request,
			int certificateProblem)
		{
			// A certificateProblem of zero means no problem was reported; any nonzero code rejects
			// the certificate.
			return certificateProblem == 0;
		}

		#endregion 
	
	}
} 
