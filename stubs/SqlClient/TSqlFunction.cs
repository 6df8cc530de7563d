// Stand-in for SQL Server's client (System.Data.SqlClient) on SQLite: T-SQL's functions and values.
// One SQLite function tsql('name', args...) gives T-SQL's results for the functions SQLite lacks or reads otherwise.
// Values inside are SQLite's: NULL, long, double, text, blob; a datetime is the text 'yyyy-MM-dd HH:mm:ss.fff'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
	// SQL Server's default collation: text compares without case and without trailing blanks
	[SqliteFunction(Name = "TSQL", FuncType = FunctionType.Collation)]
	internal sealed class TSqlCollation : SqliteFunction
	{
		public override int Compare(string a, string b)
		{
			return string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
		}
	}

	[SqliteFunction(Name = "tsql", Arguments = -1, FuncType = FunctionType.Scalar)]
	internal sealed class TSqlFunction : SqliteFunction
	{
		const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;
		static readonly string[] dateFormats = { DateFormat, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy/M/d", "yyyy/M/d H:m:s", "yyyy/M/d H:m", "yyyy/M/d H:m:s.fff",
			"yyyyMMdd", "yyyyMMdd H:m:s", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-M-d", "yyyy-M-d H:m:s", "yyyy.M.d", "M/d/yyyy", "M/d/yyyy H:m:s", "M/d/yyyy h:m:s tt" };

		public override object Invoke(object[] a)
		{
			string name = (string)a[0];
			object[] x = new object[a.Length - 1];
			for (int i = 1; i < a.Length; i++) x[i - 1] = a[i] == null ? DBNull.Value : a[i];
			object r = Call(name, x);
			return r is DBNull ? null : r;
		}

		static bool Null(object v) { return v == null || v is DBNull; }
		static bool Num(object v) { return v is long || v is double || v is int || v is decimal; }
		static long Int(object v)
		{
			decimal d;
			if (!(v is string)) return System.Convert.ToInt64(v, inv);
			if (decimal.TryParse(((string)v).Trim(), NumberStyles.Float, inv, out d)) return (long)d;
			throw new FormatException("Conversion failed when converting the varchar value '" + v + "' to data type int.");
		}
		static double Dbl(object v)
		{
			double d;
			if (!(v is string)) return System.Convert.ToDouble(v, inv);
			if (double.TryParse(((string)v).Trim(), NumberStyles.Float, inv, out d)) return d;
			throw new FormatException("Error converting data type varchar to float.");
		}
		internal static bool IsDate(object v) { string s = v as string; return s != null && s.Length == 23 && s[4] == '-' && s[10] == ' ' && s[19] == '.' && char.IsDigit(s[0]); }
		internal static bool IsText(string type) { type = type.ToLower(); return type.Contains("char") || type.StartsWith("text") || type.StartsWith("ntext") || type.StartsWith("uniqueidentifier"); }
		internal static bool IsDateType(string type) { type = type.ToLower(); return type.StartsWith("datetime") || type.StartsWith("smalldatetime") || type == "date"; }

		internal static DateTime Date(object v)
		{
			if (Num(v)) return new DateTime(1900, 1, 1).AddDays(Dbl(v));
			string s = v.ToString().Trim();
			DateTime d;
			if (DateTime.TryParseExact(s, dateFormats, inv, DateTimeStyles.AllowWhiteSpaces, out d) || DateTime.TryParse(s, inv, DateTimeStyles.AllowWhiteSpaces, out d)
				|| DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d) || DateTime.TryParse(s, CultureInfo.GetCultureInfo("zh-TW"), DateTimeStyles.AllowWhiteSpaces, out d)) return d;
			throw new FormatException("Conversion failed when converting date and/or time from character string.");
		}
		static string DateText(DateTime d) { return d.ToString(DateFormat, inv); }

		// A client (.NET) value in SQLite's terms
		internal static object Native(object v)
		{
			if (Null(v)) return DBNull.Value;
			if (v is string || v is long || v is double || v is byte[]) return v;
			if (v is Guid) return v.ToString().ToUpper();
			if (v is DateTime) return DateText((DateTime)v);
			if (v is bool) return (bool)v ? 1L : 0L;
			if (v is int || v is short || v is byte || v is sbyte || v is ushort || v is uint || v is Enum) return System.Convert.ToInt64(v);
			if (v is float || v is decimal || v is ulong) return System.Convert.ToDouble(v);
			return v.ToString();
		}

		// The .NET type SQL Server would give a result column: by its declared type, else by its values
		internal static Type ClientType(string decl, List<object[]> rows, int i)
		{
			string t = decl.Split('(')[0].Trim();
			switch (t)
			{
				case "int": case "integer": return typeof(int);
				case "bigint": return typeof(long);
				case "smallint": return typeof(short);
				case "tinyint": return typeof(byte);
				case "bit": return typeof(bool);
				case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
				case "float": return typeof(double);
				case "real": return typeof(float);
				case "datetime": case "smalldatetime": case "date": case "datetime2": return typeof(DateTime);
				case "image": case "binary": case "varbinary": return typeof(byte[]);
				case "uniqueidentifier": return typeof(Guid);
			}
			if (t != "") return typeof(string);
			bool ints = true, nums = true, dates = true, any = false;
			long big = 0;
			foreach (object[] r in rows)
			{
				object v = r[i];
				if (Null(v)) continue;
				any = true;
				if (v is DateTime) continue;
				if (!(v is long)) ints = false; else big = Math.Max(big, Math.Abs((long)v));
				if (!Num(v)) nums = false;
				if (!IsDate(v)) dates = false;
			}
			if (!any) return typeof(string);
			if (ints) return big > int.MaxValue ? typeof(long) : typeof(int);
			if (nums) return typeof(double);
			if (dates) return typeof(DateTime);
			return typeof(string);
		}

		// A value as the client sees it, of the given type (null: by its own kind)
		internal static object ToClient(object v, Type ty)
		{
			if (Null(v)) return DBNull.Value;
			if (ty == null) return IsDate(v) ? (object)Date(v) : v is long && Math.Abs((long)v) <= int.MaxValue ? (object)(int)(long)v : v;
			if (v.GetType() == ty) return v;
			if (ty == typeof(DateTime)) return Date(v);
			if (ty == typeof(string)) return v is double ? ((double)v).ToString("R", inv) : v is DateTime ? DateText((DateTime)v) : v.ToString();
			if (ty == typeof(Guid)) { Guid g; return Guid.TryParse(v.ToString(), out g) ? (object)g : v.ToString(); }
			if (ty == typeof(bool)) return v is string ? (object)(((string)v).Trim() == "1" || ((string)v).Trim().ToLower() == "true") : System.Convert.ToInt64(v) != 0;
			try { return System.Convert.ChangeType(v is string ? (object)((string)v).Trim() : v, ty, inv); }
			catch (Exception) { return v; }
		}

		// char(n) reads back padded to n, decimal(p,s) and money with their scale, as SQL Server gives them
		internal static object Typed(object v, string decl)
		{
			int open = decl.IndexOf('(');
			string[] args = open < 0 ? new string[0] : decl.Substring(open + 1).TrimEnd(')', ' ').Split(',');
			string t = open < 0 ? decl.Trim() : decl.Substring(0, open).Trim();
			int n;
			if (v is string && (t == "char" || t == "nchar") && args.Length == 1 && int.TryParse(args[0], out n)) return ((string)v).PadRight(n);
			if (v is decimal && (t == "money" || t == "smallmoney")) n = 4;
			else if (!(v is decimal) || !(t == "decimal" || t == "numeric") || args.Length != 2 || !int.TryParse(args[1], out n)) return v;
			return decimal.Parse(((decimal)v).ToString("F" + n, inv), inv);
		}

		static string Text(object v)
		{
			if (v is double) return Float((double)v);
			return v.ToString();
		}

		// float to text as SQL Server's CONVERT (style 0): at most six significant digits
		static string Float(double d)
		{
			string s = d.ToString("G6", inv);
			int e = s.IndexOf('E');
			if (e < 0) return s;
			int exp = int.Parse(s.Substring(e + 1), inv);
			return s.Substring(0, e) + "e" + (exp < 0 ? "-" : "+") + Math.Abs(exp).ToString("000");
		}

		static string DateStyle(DateTime d, long style)
		{
			switch (style)
			{
				case 1: return d.ToString("MM/dd/yy", inv);
				case 101: return d.ToString("MM/dd/yyyy", inv);
				case 2: return d.ToString("yy.MM.dd", inv);
				case 102: return d.ToString("yyyy.MM.dd", inv);
				case 3: return d.ToString("dd/MM/yy", inv);
				case 103: return d.ToString("dd/MM/yyyy", inv);
				case 8: case 108: return d.ToString("HH:mm:ss", inv);
				case 11: return d.ToString("yy/MM/dd", inv);
				case 111: return d.ToString("yyyy/MM/dd", inv);
				case 12: return d.ToString("yyMMdd", inv);
				case 112: return d.ToString("yyyyMMdd", inv);
				case 20: case 120: return d.ToString("yyyy-MM-dd HH:mm:ss", inv);
				case 21: case 121: return d.ToString(DateFormat, inv);
				case 23: return d.ToString("yyyy-MM-dd", inv);
				case 126: return d.ToString("yyyy-MM-ddTHH:mm:ss.fff", inv);
				default:
					string h = d.ToString("%h", inv).PadLeft(2);
					return d.ToString("MMM", inv) + " " + d.Day.ToString().PadLeft(2) + " " + d.Year + " " + h + d.ToString(":mmtt", inv);
			}
		}

		// CONVERT(type[(len)], value[, style]) and CAST
		internal static object Convert(string type, int len, object v, object style)
		{
			if (Null(v)) return DBNull.Value;
			switch (type)
			{
				case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext":
					string s;
					if (IsDate(v) || (v is string && !Null(style) && Int(style) > 0 && TryDate(v))) s = DateStyle(Date(v), Null(style) ? 0 : Int(style));
					else s = Text(v);
					if (len > 0 && s.Length > len) s = v is string ? s.Substring(0, len) : "*";
					if (len > 0 && type.EndsWith("char") && !type.Contains("var")) s = s.PadRight(len);
					return s;
				case "int": case "bigint": case "smallint": case "tinyint":
					// No range check is made for int, smallint or tinyint, where SQL Server raises
					// an arithmetic overflow, and every integer type comes back as a long.
					if (v is double) return (long)Math.Truncate((double)v);
					return Int(v);
				// A string such as 'true' or 'false' fails to convert here, whereas SQL Server's
				// CONVERT to bit accepts those words.
				case "bit": return Dbl(v) != 0 ? 1L : 0L;
				case "decimal": case "numeric": case "money": case "smallmoney": case "float": case "real":
					// Exact numeric types become double here, so this path loses exactness and
					// applies no scale, unlike SQL Server's decimal and money.
					return Dbl(v);
				case "datetime": case "smalldatetime": case "date": case "datetime2":
					DateTime d = Date(v);
					// datetime keeps whole milliseconds here, whereas SQL Server's datetime rounds
					// to steps of 1/300 second and datetime2 keeps more digits.
					return DateText(type == "date" ? d.Date : type == "smalldatetime" ? d.AddSeconds(d.Second >= 30 ? 60 - d.Second : -d.Second).AddMilliseconds(-d.Millisecond) : d);
				default: return v;
			}
		}

		static bool TryDate(object v) { try { Date(v); return true; } catch (FormatException) { return false; } }

		// a + b: numbers add, strings join, a datetime moves by days; NULL on either side gives NULL
		static object Add(object a, object b)
		{
			if (Null(a) || Null(b)) return DBNull.Value;
			if (IsDate(a) && Num(b)) return DateText(Date(a).AddDays(Dbl(b)));
			if (IsDate(b) && Num(a)) return DateText(Date(b).AddDays(Dbl(a)));
			if (a is string && b is string) return (string)a + (string)b;
			// Two longs add without an overflow check and wrap, where SQL Server would raise an
			// arithmetic overflow.
			if (a is long && b is long) return (long)a + (long)b;
			if (a is string && Num(b)) a = b is long ? (object)Int(a) : Dbl(a);
			if (b is string && Num(a)) b = a is long ? (object)Int(b) : Dbl(b);
			if (a is long && b is long) return (long)a + (long)b;
			return Dbl(a) + Dbl(b);
		}

		// Comparison as SQL Server makes it: numbers as numbers, datetimes as datetimes, text without case or trailing blanks
		static object Cmp(object a, object b)
		{
			if (Null(a) || Null(b)) return DBNull.Value;
			if (Num(a) || Num(b))
			{
				double x, y;
				if (double.TryParse(a.ToString().Trim(), NumberStyles.Float, inv, out x) && double.TryParse(b.ToString().Trim(), NumberStyles.Float, inv, out y)) return (long)x.CompareTo(y);
			}
			if ((IsDate(a) && TryDate(b)) || (IsDate(b) && TryDate(a))) return (long)Date(a).CompareTo(Date(b));
			return (long)Math.Sign(string.Compare(a.ToString().TrimEnd(' '), b.ToString().TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
		}

		static string Unit(object u)
		{
			switch (u.ToString().ToLower().Trim('\'', '[', ']'))
			{
				case "yy": case "yyyy": case "year": return "year";
				case "qq": case "q": case "quarter": return "quarter";
				case "mm": case "m": case "month": return "month";
				case "dy": case "y": case "dayofyear": return "dayofyear";
				case "dd": case "d": case "day": return "day";
				case "wk": case "ww": case "week": return "week";
				case "dw": case "w": case "weekday": return "weekday";
				case "hh": case "hour": return "hour";
				case "mi": case "n": case "minute": return "minute";
				case "ss": case "s": case "second": return "second";
				case "ms": case "millisecond": return "millisecond";
				default: throw new ArgumentException("'" + u + "' is not a recognized datepart option.");
			}
		}

		static long DatePart(string unit, DateTime d)
		{
			switch (unit)
			{
				case "year": return d.Year;
				case "quarter": return (d.Month - 1) / 3 + 1;
				case "month": return d.Month;
				case "dayofyear": return d.DayOfYear;
				case "day": return d.Day;
				// Weeks and weekdays count from Sunday, as under SQL Server's default DATEFIRST of
				// 7, and no other DATEFIRST setting is read.
				case "week": return (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1;
				case "weekday": return (int)d.DayOfWeek + 1;
				case "hour": return d.Hour;
				case "minute": return d.Minute;
				case "second": return d.Second;
				default: return d.Millisecond;
			}
		}

		static object DateAdd(string unit, long n, DateTime d)
		{
			switch (unit)
			{
				case "year": d = d.AddYears((int)n); break;
				case "quarter": d = d.AddMonths((int)n * 3); break;
				case "month": d = d.AddMonths((int)n); break;
				case "week": d = d.AddDays(n * 7); break;
				case "hour": d = d.AddHours(n); break;
				case "minute": d = d.AddMinutes(n); break;
				case "second": d = d.AddSeconds(n); break;
				case "millisecond": d = d.AddMilliseconds(n); break;
				default: d = d.AddDays(n); break;
			}
			return DateText(d);
		}

		// DATEDIFF counts the unit's boundaries crossed between the two dates
		static long DateDiff(string unit, DateTime a, DateTime b)
		{
			switch (unit)
			{
				case "year": return b.Year - a.Year;
				case "quarter": return (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3;
				case "month": return (b.Year - a.Year) * 12 + b.Month - a.Month;
				case "week": return (long)(b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7;
				case "hour": return (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
				case "minute": return (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
				case "second": return (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
				case "millisecond": return (long)(b - a).TotalMilliseconds;
				default: return (long)(b.Date - a.Date).TotalDays;
			}
		}
		static long Trunc(DateTime d, long unit) { return d.Ticks - d.Ticks % unit; }

		// STR(x[, len[, dec]]): right-justified in len, '*' when the whole part does not fit
		static string Str(double v, int len, int dec)
		{
			dec = Math.Max(0, Math.Min(dec, 16));
			string s;
			while (true)
			{
				s = Math.Round(v, dec, MidpointRounding.AwayFromZero).ToString("F" + dec, inv);
				if (s.Length <= len || dec == 0) break;
				dec = Math.Max(0, Math.Min(dec - 1, len - s.IndexOf('.') - 1));
			}
			return s.Length > len ? new string('*', len) : s.PadLeft(len);
		}

		static string Sub(string s, long start, long len)
		{
			long from = Math.Max(start, 1), to = Math.Min(start + len, s.Length + 1);
			return to <= from ? "" : s.Substring((int)from - 1, (int)(to - from));
		}

		internal static object Call(string name, object[] a)
		{
			switch (name)
			{
				case "add": return Add(a[0], a[1]);
				case "cmp": return Cmp(a[0], a[1]);
				case "dt": return Null(a[0]) || IsDate(a[0]) ? a[0] : TryDate(a[0]) ? DateText(Date(a[0])) : a[0];
				case "convert": return Convert((string)a[0], (int)Int(a[1]), a.Length > 4 && Num(a[2]) ? Dbl(a[2]).ToString("F" + Int(a[4]), inv) : a[2], a[3]);
				case "getdate": return DateText(DateTime.Now);
				case "newid": return Guid.NewGuid().ToString().ToUpper();
			}
			foreach (object v in a) if (Null(v) && name != "charindex") return DBNull.Value;
			switch (name)
			{
				case "len": return (long)Text(a[0]).TrimEnd(' ').Length;
				case "left": { string s = Text(a[0]); return s.Substring(0, (int)Math.Min(Int(a[1]), s.Length)); }
				case "right": { string s = Text(a[0]); int n = (int)Math.Min(Int(a[1]), s.Length); return s.Substring(s.Length - n); }
				case "substring": return Sub(Text(a[0]), Int(a[1]), Int(a[2]));
				case "str": return Str(Dbl(a[0]), a.Length > 1 ? (int)Int(a[1]) : 10, a.Length > 2 ? (int)Int(a[2]) : 0);
				case "year": return (long)Date(a[0]).Year;
				case "month": return (long)Date(a[0]).Month;
				case "day": return (long)Date(a[0]).Day;
				case "datepart": return DatePart(Unit(a[0]), Date(a[1]));
				case "dateadd": return DateAdd(Unit(a[0]), Int(a[1]), Date(a[2]));
				case "datediff": return DateDiff(Unit(a[0]), Date(a[1]), Date(a[2]));
				case "charindex":
					if (Null(a[0]) || Null(a[1])) return DBNull.Value;
					int from = a.Length > 2 && !Null(a[2]) ? (int)Math.Max(Int(a[2]) - 1, 0) : 0;
					string t = Text(a[1]);
					return from > t.Length ? 0L : (long)(t.IndexOf(Text(a[0]), from, StringComparison.OrdinalIgnoreCase) + 1);
				case "replace":
					string find = Text(a[1]);
					return find == "" ? Text(a[0]) : System.Text.RegularExpressions.Regex.Replace(Text(a[0]), System.Text.RegularExpressions.Regex.Escape(find), Text(a[2]).Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				// SQL Server's CHAR gives NULL for a code below 0 or above 255, whereas here the
				// number is cast to a UTF-16 character.
				case "char": return ((char)Int(a[0])).ToString();
				// A negative count raises here, whereas SQL Server's SPACE gives NULL.
				case "space": return new string(' ', (int)Int(a[0]));
				// A negative count gives an empty string here, whereas SQL Server's REPLICATE
				// gives NULL.
				case "replicate": { StringBuilder sb = new StringBuilder(); for (long i = 0; i < Int(a[1]); i++) sb.Append(Text(a[0])); return sb.ToString(); }
				// Only text that parses as a float counts here, whereas SQL Server's ISNUMERIC
				// also gives 1 for forms such as a currency sign.
				case "isnumeric": { double d; return double.TryParse(Text(a[0]), NumberStyles.Float, inv, out d) ? 1L : 0L; }
				default: throw new ArgumentException("'" + name + "' is not a recognized built-in function name.");
			}
		}
	}
}
