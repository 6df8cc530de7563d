using Xunit;

namespace ToxicWeb.Tests
{
	public static class Accounts
	{
		/// <summary>A Company_PWD account: a master account (placeNo = cno, power M) or an operating place's (power P).</summary>
		public static void AddCompany(this Site site, string cno, string placeNo, string pwd, string cname, string pname, string flag = "")
		{
			// Power is M only when placeNo equals cno and P otherwise. Del is always 'N'.
			site.Sql("insert into Company_PWD (C_No, Place_No, Pwd, Power, Ccomp_name, Pcomp_name, Flag, Del) values ('" + cno + "','" + placeNo + "','"
				+ pwd + "','" + (placeNo == cno ? "M" : "P") + "',N'" + cname + "',N'" + pname + "','" + flag + "','N')");
		}

		/// <summary>Logs in through /Login.aspx (a blank place number is the master account) and returns the page it ends on.</summary>
		public static Page LogIn(this Browser browser, string cno, string placeNo, string pwd)
		{
			Page page = browser.Get("/Login.aspx");
			return browser.Post(page, "buLogin", "txtCNo", cno, "txtPlaceNo", placeNo, "txtPwd", pwd);
		}
	}
}
