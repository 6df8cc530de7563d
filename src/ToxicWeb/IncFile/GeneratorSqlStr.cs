/*
 * Builds SQL text from field/value pairs kept in a hashtable. AddParameter records each field with
 * its value and type, checking Int and Float values as it does so. Create_Str turns the pairs into
 * an Insert, RePlace or Update for TableName, or substitutes them into ::name:: placeholders in
 * SelectTemplate. TreValue renders each value as a quoted or raw literal. Parameters, TableName
 * and Mode persist between calls, so callers clear the parameters after each statement.
 */
using System;
using System.Collections;

public class GeneratorSqlStr
{
    /// <summary>
    /// 修飾 Insert 或 Update 產生的 SQL String 在語句的最後,是否要加上分號
    /// </summary>
    public bool AutoSemicolon = false;

    /// <summary>
    /// Select的 Template
    /// </summary>
    public string SelectTemplate = string.Empty;

    /// <summary>
    /// 用來存放指令模式
    /// </summary>
    public ModeType Mode = ModeType.NoSet;

    /// <summary>
    /// 要更新的 Table 名稱
    /// </summary>
    public string TableName = string.Empty;

    /// <summary>
    /// 用來 Parser Template的字串
    /// </summary>
    public string SplitChar = "::";

    /// <summary>
    /// 用來存放要更新的 Where 條件
    /// </summary>
    public string WhereStr = string.Empty;

    /// <summary>
    /// Update 用來存放要更新的 Fields
    /// </summary>
    private Hashtable ParameterHash = new Hashtable();

    /// <summary>
    /// 定義和 Create_Str() 一起使用的指令模式，執行前必須設定要 Create 的指令
    /// </summary>
    public enum ModeType
    {
        /// <summary>
        /// The default; Create_Str throws until Mode is set to another value.
        /// </summary>
        NoSet,
        Insert,
        Update,
        /// <summary>
        /// Emits "RePlace Into" text with the same field and value lists as Insert.
        /// </summary>
        RePlace,
        Select
    }
    /// <summary>
    /// 定義資料型態 由於Sql中相當多的語法需要重現字串結構所以使用一般".ToString() 轉型為的部分請使用Mode=>Variable來取得物件值.
    /// Enum Value.<br>
    /// Varchar = 0, varchar 型態預設值.<br>
    /// Int = 1, int.<br>
    /// Float = 2, float.<br>
    /// Datetime = 3, datetime.
    /// Variable = 4, 動態變數類型 除Mode==Variable時之物件會不分類型從Object.ToString() 轉換出不做'區分..
    /// </summary>
    public enum DataType
    {
        Varchar = 0,
        /// <summary>
        /// Checked with int.Parse when added and written unquoted.
        /// </summary>
        Int = 1,
        Float = 2,
        /// <summary>
        /// Written quoted like Varchar, with no check that the text is a date.
        /// </summary>
        Datetime = 3,
        /// <summary>
        /// Written exactly as given, so SQL expressions such as getdate() are evaluated by the
        /// server.
        /// </summary>
        Variable = 4,
    }

    public GeneratorSqlStr()
    {
    }
    /// <summary>
    /// Only sets AutoSemicolon; every other setting keeps its default.
    /// </summary>
    public GeneratorSqlStr(bool AutoSemicolon)
    {
        this.AutoSemicolon = AutoSemicolon;
    }

    #region 其他
    /// <summary>
    /// 參數...
    /// </summary>
    /// <param name="FieldName">Table FieldName</param>
    /// <param name="SetData">Set Data</param>
    public void AddParameter(string FieldName, object SetData)
    {
        // Defaults to Varchar, so the value is written quoted.
        this.AddParameter(FieldName, SetData, DataType.Varchar);
    }

    /// <param name="FieldName">Table FieldName</param>
    /// <param name="SetData">Set Data</param>
    /// <param name="type">Sql內的語法型態</param>
    /// <remarks>若指定的數值形態無法於內部轉換會引發例外</remarks>
    public void AddParameter(string FieldName, object SetData, DataType type)
    {
        // Null is stored as the text "NULL", which TreValue writes as SQL Null; any value whose
        // text is "null" in any case is treated the same way.
        if (SetData == null)
            SetData = "NULL";

        // Value and type are kept together; Create_Str and Create_Select_Str read them back at
        // index 0 and 1.
        object[] _Param = { SetData, type };

        if (SetData.ToString().ToUpper() != "NULL")
        {
            switch (type)
            {
                case DataType.Int:
                    try
                    {
                        // Parsing uses the current culture: "12" passes, while "1.5" or "" throws.
                        int.Parse(SetData.ToString());
                    }
                    catch
                    {
                        throw new Exception("傳入值非正數");
                    }
                    break;
                case DataType.Float:
                    try
                    {
                        float.Parse(SetData.ToString());
                    }
                    catch
                    {
                        throw new Exception("傳入值非浮點數");
                    }
                    break;
                default:
                    break;
            }
        }

        // Adding a field name again replaces its earlier value, so each column appears once.
        if (ParameterHash.Contains(FieldName))
            ParameterHash[FieldName] = _Param;
        else
            ParameterHash.Add(FieldName, _Param);
    }

    /// <summary>
    /// 清除 Insert 或 Update 的 Key 名稱集合
    /// </summary>
    public void ClearParameter()
    {
        // Only the parameters are cleared; TableName, Mode, WhereStr and SelectTemplate keep their
        // values.
        ParameterHash.Clear();
    }

    #endregion

    #region 啟動 method.

    /// <summary>
    /// 啟動 CreatSql method,但不用輸入語法 semicolon
    /// </summary>
    /// <returns>回傳 SQL 語法字串</returns>
    private string Create_Select_Str()
    {
        // Each ::Field:: placeholder becomes the field's literal. Example: template "Select * From
        // T Where id = ::id::" with id "a'b" as Varchar gives "... id = 'a''b'". Placeholders with
        // no parameter stay as they are.
        string _SqlStr = SelectTemplate;
        foreach (object _Key in ParameterHash.Keys)
        {
            string FieldName = _Key.ToString();
            object SetData = ((object[])ParameterHash[_Key])[0];
            DataType type = (DataType)((object[])ParameterHash[_Key])[1];
            string ValueStr = TreValue(SetData, type);

            _SqlStr = _SqlStr.Replace(SplitChar + FieldName + SplitChar, ValueStr);
        }

        return AutoSemicolon ? _SqlStr + ";" : _SqlStr;
    }

    /// <summary>
    /// 啟動 CreatSql method
    /// </summary>
    /// <returns>回傳 SQL 語法字串</returns>
    public string Create_Str()
    {
        if (Mode == ModeType.NoSet)
            throw new Exception("尚未設定執行模式");

        if ((SelectTemplate == "") && (Mode == ModeType.Select))
            throw new Exception("未指定查詢的");

        // Select takes its table from the template, so only the write modes need TableName.
        if (TableName == "")
            if (Mode == ModeType.Update || Mode == ModeType.Insert || Mode == ModeType.RePlace)
                throw new Exception("未指定操作的Table");

        if ((Mode == ModeType.Update) && (WhereStr == ""))
            throw new Exception("Update 未設定 Where 條件");

        if (Mode == ModeType.Select)
            return this.Create_Select_Str();
        else
        {
            string FieldsStr = string.Empty;
            string ValuesStr = string.Empty;
            string SetStr = string.Empty;

            // Hashtable order is not insertion order, but each field and its value are appended in
            // the same pass, so columns and values stay paired.
            foreach (object _Key in ParameterHash.Keys)
            {
                string FieldName = _Key.ToString();
                object SetData = ((object[])ParameterHash[_Key])[0];
                DataType type = (DataType)((object[])ParameterHash[_Key])[1];
                string ValueStr = TreValue(SetData, type);

                switch (Mode)
                {
                    case ModeType.Insert:
                    case ModeType.RePlace:
                        // Example: a = "x" (Varchar) and b = 5 (Int) give "a , b" and "'x' , 5",
                        // in either order.
                        FieldsStr += (FieldsStr == "") ? FieldName : " , " + FieldName;
                        ValuesStr += (ValuesStr == "") ? ValueStr : " , " + ValueStr;
                        break;
                    case ModeType.Update:
                        SetStr += (SetStr == "") ? FieldName + " = " + ValueStr : " , " + FieldName + " = " + ValueStr;
                        break;
                    default:
                        break;
                }
            }

            switch (Mode)
            {
                case ModeType.Insert:
                    // With no parameters this yields "Insert Into T() Values ();".
                    SetStr = "Insert Into " + TableName + "(" + FieldsStr + ") " + "Values (" + ValuesStr + ");";
                    break;
                case ModeType.RePlace:
                    SetStr = "RePlace Into " + TableName + "(" + FieldsStr + ") " + "Values (" + ValuesStr + ");";
                    break;
                case ModeType.Update:
                    SetStr = "Update " + TableName + " Set " + SetStr + " Where " + WhereStr + ";";
                    break;
                default:
                    SetStr = "";
                    break;
            }
            // The statements above already end in a semicolon, so AutoSemicolon true adds a second
            // one.
            return AutoSemicolon ? SetStr + ";" : SetStr;
        }
    }

    #endregion

    #region Static method

    /// <summary>
    /// 將傳進來的值轉換成 SQL 語法字串
    /// </summary>
    /// <param name="SetData">要 check 的物件</param>
    /// <returns>回傳check完資料庫相關字串語法的物件值</returns>
    public static string TreValue(object SetData)
    {
        return TreValue(SetData, DataType.Varchar);
    }

    /// <summary>
    /// 將傳進來的值根據不同格式轉換成 SQL 語法字串
    /// </summary>
    /// <param name="SetData">要 check 的物件</param>
    /// <param name="type">物件地型態</param>
    /// <returns>回傳check完資料庫相關字串語法的物件值</returns>
    public static string TreValue(object SetData, DataType type)
    {
        // AddParameter never stores null, but a direct call with null throws here.
        string ValueStr = SetData.ToString();
        if (ValueStr.ToUpper() == "NULL")
            return "Null";
        else
        {
            switch (type)
            {
                case DataType.Varchar:
                case DataType.Datetime:
                    // Example: O'Neil becomes 'O''Neil'.
                    return "'" + ValueStr.Replace("'", "''") + "'";                    
                case DataType.Variable:
                    return ValueStr;                
                default:
                    // Int, Float and any other type are written raw, without quotes.
                    return ValueStr;                
            }
        }
    }
    #endregion
}
