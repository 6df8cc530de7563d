/*
 * Drives the site's login paths through Browser against the shared Site fixture and checks where
 * each visitor lands and what the page then says. Each test seeds its own company numbers, because
 * every test in the "site" collection shares one running site and one database. A new Browser
 * starts with an empty cookie container, so a session exists only after LogIn on that same
 * Browser.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace ToxicWeb.Tests
{
	/// <summary>
	/// The "site" collection gives these tests the one Site fixture and keeps them from running in
	/// parallel with other tests in the collection.
	/// </summary>
	[Collection("site")]
	public class LoginTests
	{
		readonly Site site;
		public LoginTests(Site site) { this.site = site; }

		[Fact]
		public void MasterAndPlaceAccountsLogInAndAreGreeted()
		{
			site.AddCompany("A1000001", "A1000001", "pw1", "甲化學公司", "甲總公司");
			site.AddCompany("A1000001", "A1000011", "pw2", "甲化學公司", "甲一廠");
			// The master account logs in with an empty place number and the place account with its
			// own, although both share company number A1000001.
			Page page = new Browser(site).LogIn("A1000001", "", "pw1");
			Assert.EndsWith("/ToxicUC3/UC3-1.aspx", page.Url.AbsolutePath);
			Assert.Contains("甲化學公司，歡迎光臨", page.Html);
			page = new Browser(site).LogIn("A1000001", "A1000011", "pw2");
			Assert.Contains("甲一廠，歡迎光臨", page.Html);
			// The vote link joins the place number and the place name with no separator.
			Assert.Contains("../Vote/default.aspx?P_no=A1000011甲一廠", page.Html);
			// Each of the two logins leaves one motion_apply row for the company.
			Assert.Equal(2, site.Query("select * from motion_apply where User_Id='A1000001'").Rows.Count);
		}

		[Fact]
		public void WrongOrLostPasswordIsRefusedWithoutASession()
		{
			site.AddCompany("A1000002", "A1000002", "pw", "乙公司", "乙公司");
			site.AddCompany("A1000003", "A1000003", "", "丙公司", "丙公司");
			var browser = new Browser(site);
			Assert.Contains("帳號或密碼錯誤", browser.LogIn("A1000002", "", "bad").Html);
			// The blank-password account gets the lost-password message instead of the
			// wrong-password one.
			Assert.Contains("密碼遺失", browser.LogIn("A1000003", "", " ").Html);
			Assert.Contains("不合法字元", browser.LogIn("A1000002", "", "p'w").Html);
			// After three refused logins the same Browser still has no session, so the protected
			// page sends it to Login.aspx.
			Assert.EndsWith("/Login.aspx", browser.Get("/ToxicUC3/UC3-1.aspx").Url.AbsolutePath);
		}

		[Fact]
		public void SelfRegisteredUnitEndsOnItsMenu()
		{
			// The unit exists only in T_COMPANY_NEW, and it logs in by name, company ID and boss
			// ID instead of by password.
			site.Sql("insert into T_COMPANY_NEW (C_NO, COMP_NAME, Comp_ID, Boss_ID) values ('0Z000091', N'丁國小', '12345678', 'A123456789')");
			var browser = new Browser(site);
			Page page = browser.Get("/Login.aspx");
			page = browser.Post(page, "buLogin0Z", "txtCompName", "丁國小", "txtCompID", "12345678", "txtBossID", "A123456789");
			Assert.EndsWith("/ToxicUC3/UC3-index.aspx", page.Url.AbsolutePath);
			Assert.Contains("丁國小，歡迎光臨", page.Html);
		}

		[Fact]
		public void LoginReturnsToThePageThatSentTheVisitor()
		{
			site.AddCompany("A1000004", "A1000004", "pw", "戊公司", "戊公司");
			var browser = new Browser(site);
			Assert.EndsWith("/Login.aspx", browser.Get("/ToxicUC2/UC2-1.aspx").Url.AbsolutePath);
			// The address that sent the visitor to Login.aspx is kept between requests, so the
			// login returns there.
			Assert.EndsWith("/ToxicUC2/UC2-1.aspx", browser.LogIn("A1000004", "", "pw").Url.AbsolutePath);
		}

		[Fact]
		public void MenuEntriesReachTheirPages()
		{
			site.AddCompany("A1000005", "A1000005", "pw", "己公司", "己公司");
			var browser = new Browser(site);
			Page menu = browser.LogIn("A1000005", "", "pw");
			foreach (string entry in new[] { "lbtnDeliveOne", "lbtnListMod", "lbtnListSeePrint" })
			{
				// Takes the first &quot;-quoted address ending in .aspx (with any query) that
				// follows the entry's id inside its tag.
				string target = Regex.Match(menu.Html, "id=\"" + entry + "\"[^>]*?&quot;([^&]+\\.aspx[^&]*)&quot;").Groups[1].Value;
				// The null button adds no button field, so only __EVENTTARGET names the entry, as
				// a link with a PostBackUrl would post.
				Page page = browser.PostTo(menu, target, null, "__EVENTTARGET", entry);
				Assert.EndsWith(target.Split('?')[0], page.Url.AbsolutePath);
			}
		}

		[Fact]
		public void HeaderSendsAPlaceToEmsWithItsEncryptedNumber()
		{
			site.AddCompany("A1000006", "A1000016", "pw", "庚公司", "庚一廠");
			var browser = new Browser(site);
			// Without a session, the header page offers no EMS link.
			Assert.DoesNotContain("lbEMS", browser.Get("/top.aspx").Html);
			browser.LogIn("A1000006", "A1000016", "pw");
			Page top = browser.Get("/top.aspx");
			Page answer = browser.PostBack(top, "lbEMS");
			Assert.Contains("top.location.href='https://ems.epa.gov.tw/Anonymous/XsystemLogin.aspx?EUIC_no=", answer.Html);
			// The cipher is URL-decoded from the script and then HTML-encoded to sit inside the
			// SOAP XML.
			string cipher = HttpUtility.UrlDecode(Regex.Match(answer.Html, @"EUIC_no=([^']+)'").Groups[1].Value);
			string soap = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
				+ "<Decrypt xmlns=\"http://tempuri.org/\"><data>" + HttpUtility.HtmlEncode(cipher) + "</data></Decrypt></soap:Body></soap:Envelope>";
			Page plain = browser.Send(new System.Uri(site.BaseUrl + "/stubs/WSStringExchange.asmx"), "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(soap), "http://tempuri.org/Decrypt");
			// The number decrypts to "T" followed by the place number.
			Assert.Contains("<DecryptResult>TA1000016</DecryptResult>", plain.Html);
		}

		[Fact]
		public void TheMessagePageOpenedWithoutASessionLeadsBack()
		{
			Page page = new Browser(site).Get("/IncFile/ShowMsg.aspx");
			// Even without a session, the message page renders a back link that calls
			// history.go(-1).
			Assert.Matches(@"<a [^>]*OnClick=""history.go\(-1\)""[^>]*><U>回上一頁</U></a>", page.Html);
		}
	}
}
