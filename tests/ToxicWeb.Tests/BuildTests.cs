/*
 * Smoke tests check that the registration menu links to the form and to password lookup, that a
 * visitor with no session gets a 302 to Login.aspx from the main menu, and that password lookup
 * refuses a company number containing an apostrophe.
 */
using Xunit;

namespace ToxicWeb.Tests
{
	[Collection("site")]
	public class BuildTests
	{
		readonly Site site;
		public BuildTests(Site site) { this.site = site; }

		[Fact]
		public void RegistrationMenuIsServed()
		{
			Page page = new Browser(site).Get("/ToxicUC1/UC1-1.aspx");
			Assert.Contains("UC1-2.aspx?ActMod=", page.Html);
			Assert.Contains("UC1-4.aspx", page.Html);
		}

		[Fact]
		public void MainMenuSendsAVisitorWhoIsNotLoggedInToLogin()
		{
			var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(site.BaseUrl + "/ToxicUC3/UC3-1.aspx");
			// Turning off redirects lets the test see the 302 status and its Location header
			// instead of the login page itself.
			request.AllowAutoRedirect = false;
			using (var response = (System.Net.HttpWebResponse)request.GetResponse())
			{
				Assert.Equal(System.Net.HttpStatusCode.Found, response.StatusCode);
				Assert.EndsWith("/Login.aspx", response.Headers["Location"]);
			}
		}

		[Fact]
		public void PasswordLookupRefusesAForbiddenCharacter()
		{
			var browser = new Browser(site);
			Page page = browser.Get("/ToxicUC1/UC1-4.aspx");
			page = browser.Post(page, "buQuyCno", "txtQuyCNo", "A1'");
			page = browser.Post(page, "buQuy1", "txtQ", "q", "txtA", "a");
			Assert.EndsWith("/IncFile/ShowMsg.aspx", page.Url.AbsolutePath);
			Assert.Contains("廠家密碼查詢", page.Html);
			Assert.Contains("查詢資料含有不合法字元", page.Html);
		}
	}
}
