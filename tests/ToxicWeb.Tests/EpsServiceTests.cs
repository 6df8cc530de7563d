/*
 * Calls ToxicService.asmx as the EPS system does: a SOAP 1.1 post whose CheckResult string carries
 * an X801 DataSet built from column lists. The tests then read the Trade_X801 tables, their log
 * tables and the action log. Each test starts its declaration number with a letter and 12 random
 * hex characters, and Stored lists transaction ids by that prefix, so rows from other runs do not
 * mix in. They cover storing a new message, replacement by a newer message id, refusal of non-EP
 * ids, and the description and WSDL pages.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Xunit;

namespace ToxicWeb.Tests
{
	/// <summary>ToxicService.asmx called as the EPS system calls it: SOAP 1.1 with an X801 message as DataSet XML.</summary>
	[Collection("site")]
	public class EpsServiceTests
	{
		readonly Site site;
		public EpsServiceTests(Site site) { this.site = site; }

		/// <summary>
		/// Columns of X801T1 and X801T3; Row fills each column with its own name except the few it
		/// sets.
		/// </summary>
		static readonly string[] T1 = { "transaction_id", "vanid", "copy_receiver_id", "message_function", "transport_type", "ie_indicator", "decl_no",
			"customs_message_id", "party_id", "party_name", "party_addr", "goods_declaration_date", "dateof_arrival_port", "dateof_loading", "buyer_country",
			"country", "loading_port", "locationof_goods", "conveyance_ref_no", "currency", "rateof_exchange", "marks", "document_type", "mawb", "hawb" };
		static readonly string[] T3 = { "transaction_id", "decl_item_no", "ccccode", "goods_name", "brand", "model", "spec", "product_country", "net_weight",
			"dec1_quantity", "dec1_quantity_unit", "customs_value", "certificate_no", "certificate_item_no", "duty_regime_type" };

		static string Row(string table, string[] columns, string tx, string decl, string msgId)
		{
			var x = new StringBuilder("<" + table + ">");
			foreach (string c in columns)
				x.Append("<" + c + ">" + (c == "transaction_id" ? tx : c == "decl_no" ? decl : c == "customs_message_id" ? msgId : c == "party_name" ? "甲化工公司" : c) + "</" + c + ">");
			return x.Append("</" + table + ">").ToString();
		}

		/// <summary>Posts EpsToxicWebService(Dec1No, CheckResult, state) and returns its boolean answer.</summary>
		bool Send(string msgId, string decl, string tx)
		{
			string xml = "<NewDataSet>" + Row("X801T1", T1, tx, decl, msgId) + "<X801T2><transaction_id>" + tx + "</transaction_id><container_no>CN" + tx
				+ "</container_no></X801T2>" + Row("X801T3", T3, tx, decl, msgId) + "</NewDataSet>";
			// The DataSet XML is HTML-encoded so it travels as the text of the CheckResult string,
			// not as child elements.
			string soap = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
				+ "<EpsToxicWebService xmlns=\"http://tempuri.org/\"><Dec1No>" + decl + "</Dec1No><CheckResult>" + HttpUtility.HtmlEncode(xml)
				+ "</CheckResult><state>A</state></EpsToxicWebService></soap:Body></soap:Envelope>";
			var request = (HttpWebRequest)WebRequest.Create(site.BaseUrl + "/EpsWebService/ToxicService.asmx");
			request.Method = "POST";
			request.ContentType = "text/xml; charset=utf-8";
			// SOAP 1.1 routes on this quoted header value.
			request.Headers["SOAPAction"] = "\"http://tempuri.org/EpsToxicWebService\"";
			byte[] body = Encoding.UTF8.GetBytes(soap);
			using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
			using (var response = request.GetResponse())
			{
				string answer = new StreamReader(response.GetResponseStream()).ReadToEnd();
				Assert.Contains("<EpsToxicWebServiceResult>", answer);
				// True only when the result element's text is true.
				return answer.Contains("<EpsToxicWebServiceResult>true<");
			}
		}

		string Stored(string table, string decl)
		{
			var ids = new StringBuilder();
			foreach (DataRow r in site.Query("select transaction_id from " + table + " where transaction_id like '" + decl + "%' order by transaction_id").Rows)
				ids.Append(r[0]).Append(' ');
			return ids.ToString().Trim();
		}

		[Fact]
		public void ANewMessageIsStoredAndLogged()
		{
			string decl = "N" + Guid.NewGuid().ToString("N").Substring(0, 12);
			Assert.True(Send("EP00000000000000001", decl, decl + "-1"));
			DataTable t1 = site.Query("select customs_message_id, party_name, AddDateTime from Trade_X801T1 where decl_no='" + decl + "'");
			Assert.Equal("EP00000000000000001", t1.Rows[0][0]);
			Assert.Equal("甲化工公司", t1.Rows[0][1]);
			Assert.NotEqual(DBNull.Value, t1.Rows[0][2]);
			Assert.Equal("CN" + decl + "-1", site.Query("select container_no from Trade_X801T2 where transaction_id='" + decl + "-1'").Rows[0][0]);
			Assert.Equal(decl + "-1", Stored("Trade_X801T3", decl));
			Assert.Equal(1, site.Query("select * from Login_ToxicActionLog where Type='3' and ActionMessge='新增X801:" + decl + "完成'").Rows.Count);
		}

		[Fact]
		public void ANewerMessageReplacesTheRowsAndKeepsTheOldOnesAndAnOlderOneGoesToTheLogOnly()
		{
			string decl = "U" + Guid.NewGuid().ToString("N").Substring(0, 12);
			Assert.True(Send("EP00000000000000010", decl, decl + "-1"));
			// Message ids 10, 20, then 15: 20 is the newest, so its rows stay current.
			Assert.True(Send("EP00000000000000020", decl, decl + "-2"));
			Assert.True(Send("EP00000000000000015", decl, decl + "-3"));
			foreach (string table in new[] { "Trade_X801T1", "Trade_X801T2", "Trade_X801T3" })
				Assert.Equal(decl + "-2", Stored(table, decl));
			foreach (string table in new[] { "Trade_X801T1_LOG", "Trade_X801T2_LOG", "Trade_X801T3_Log" })
				Assert.Equal(decl + "-1 " + decl + "-3", Stored(table, decl));
			// ChanDate is set on the row replaced by a newer message and empty on the one that
			// went straight to the log.
			DataTable log = site.Query("select ChanDate from Trade_X801T1_LOG where decl_no='" + decl + "' order by transaction_id");
			Assert.NotEqual(DBNull.Value, log.Rows[0][0]);
			Assert.Equal(DBNull.Value, log.Rows[1][0]);
		}

		[Fact]
		public void AMessageThatIsNotAnEpMessageIsRefused()
		{
			string decl = "X" + Guid.NewGuid().ToString("N").Substring(0, 12);
			// An XX id is refused, and so is an EP id one character shorter.
			Assert.False(Send("XX00000000000000001", decl, decl + "-1"));
			Assert.False(Send("EP0000000000000001", decl, decl + "-2"));
			Assert.Equal("", Stored("Trade_X801T1", decl) + Stored("Trade_X801T1_LOG", decl) + Stored("Trade_X801T3", decl));
		}

		[Fact]
		public void TheDescriptionPageAndWsdlAreServed()
		{
			var browser = new Browser(site);
			Assert.Contains("EpsToxicWebService", browser.Get("/EpsWebService/ToxicService.asmx").Html);
			Page wsdl = browser.Get("/EpsWebService/ToxicService.asmx?WSDL");
			Assert.Contains("<s:element minOccurs=\"0\" maxOccurs=\"1\" name=\"CheckResult\" type=\"s:string\" />", wsdl.Html);
			Assert.Contains("soapAction=\"http://tempuri.org/EpsToxicWebService\"", wsdl.Html);
		}
	}
}
