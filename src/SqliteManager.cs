/*
 * Keeps the game's SQLite data on the device and provides its reads and writes through one
 * component that lives on the object tagged MainManager. On Awake it writes a database bundled as
 * a Resources asset into persistent storage. When the bundled copy carries a higher dbVersion, it
 * moves every table's rows from the player's file into a fresh copy, loads the default sets and
 * questions from CSV text, and swaps the files. After that, calls go through the db handle that
 * InitDB opens. The generic table helpers (count, select, insert, insert-or-replace batches,
 * update, delete) build SQL text and bind values in order, and the settings, sets, questions,
 * players, saved-game and statistics methods wrap them. Those helpers take an optional SQLiteDB
 * and fall back to db when it is null, so the upgrade can run them against the copy.
 */
#region Library

using System;
using System.Collections.Generic;
using System.IO;

#endregion

using System.Linq;
using UnityEngine;

public class SqliteManager : MonoBehaviour
{
    #region sqliteManager

    /// <summary>
    /// Base name of the player's working database file in persistentDataPath; dbExt is appended to
    /// form dbPath.
    /// </summary>
    private string dbFileName = "db_v2";

    /// <summary>
    /// Used twice: as the Resources asset name that holds the bundled database bytes, and as the
    /// base name of the scratch file those bytes are written to during Initialization.
    /// </summary>
    private string dbFileNameCopy = "copydb";

    private string dbExt = ".db";

    /// <summary>
    /// Full path of the player's database, set in Awake; every method that opens db relies on Awake
    /// having run first.
    /// </summary>
    private string dbPath;

    /// <summary>
    /// Full path of the scratch copy of the bundled database. It is rewritten on every start, and
    /// during an upgrade it is moved over dbPath.
    /// </summary>
    private string dbPathCopy;

    /// <summary>
    /// Backing field for the instance property; it stays null until the first access looks the
    /// component up.
    /// </summary>
    private static SqliteManager _instance;

    /// <summary>
    /// Lazy accessor. The first call finds the MainManager-tagged object and takes its
    /// SqliteManager, adding one if none is attached. Later calls reopen the database through
    /// InitDB if the db handle has been cleared.
    /// </summary>
    public static SqliteManager instance
    {
        get
        {
            // FindGameObjectWithTag returns null when no object carries the tag, so this path
            // needs a MainManager object in the scene before the first access.
            if (_instance == null)
            {
                GameObject mainManager = GameObject.FindGameObjectWithTag("MainManager");
                _instance = mainManager.GetComponent<SqliteManager>();
                if (!_instance)
                {
                    _instance = mainManager.AddComponent<SqliteManager>();
                }
            }
            else
            {
                // Only the null check on db is done here; a handle that was closed but not cleared
                // is returned as is.
                if (_instance.db == null)
                {
                    _instance.InitDB();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Handle used by every method when no other SQLiteDB is passed. Initialization assigns it and
    /// later closes it, so InitDB replaces it with a fresh open handle.
    /// </summary>
    private SQLiteDB db;

    private TextAsset dbCopyAssets;

    /// <summary>
    /// Bundled database bytes, kept only between Awake and Initialization; Initialization sets this
    /// to null once both files are written.
    /// </summary>
    private byte[] dbCopyBytes;

    #endregion

    private void Awake()
    {
        // Both paths live under persistentDataPath, the platform's writable app data folder,
        // because the bundled asset itself cannot be opened as a file.
        dbPath = Application.persistentDataPath + "/" + dbFileName + dbExt;
        dbPathCopy = Application.persistentDataPath + "/" + dbFileNameCopy + dbExt;
        // The bundled database is stored as a TextAsset so its raw bytes can be read; the asset is
        // unloaded right away and only the byte array is kept.
        dbCopyAssets = Resources.Load(dbFileNameCopy, typeof(TextAsset)) as TextAsset;
        dbCopyBytes = dbCopyAssets.bytes;
        Resources.UnloadAsset(dbCopyAssets);
        dbCopyAssets = null;
        Initialization();
    }

    private void Initialization()
    {
        Debug.Log("Init");
        int dbV0;
        int dbV1;
        SQLiteDB dbCopy = new SQLiteDB();
        db = new SQLiteDB();

        //copying database file to persistent data
        if (!File.Exists(dbPath))
        {
            // The bundled bytes are written to dbPath only on first run; an existing player file
            // is left alone so that saved players, games and settings survive.
            File.WriteAllBytes(dbPath, dbCopyBytes);
        }
        // The scratch copy is always deleted and rewritten from the bundled bytes, so the version
        // check compares against the current bundled data and not against a leftover from an
        // earlier run.
        if (File.Exists(dbPathCopy))
        {
            File.Delete(dbPathCopy);
        }
        File.WriteAllBytes(dbPathCopy, dbCopyBytes);
        dbCopyBytes = null;

        //creating databse
        db.Open(dbPath);
        // From here both handles are open at once: db on the player's file and dbCopy on the fresh
        // bundled copy.
        dbCopy.Open(dbPathCopy);

        //get db versions which to compare
        dbV0 = GetDBVersion();
        // GetDBVersion reads dbVersion from the setting table of each file; an upgrade runs only
        // when the bundled number is strictly higher, e.g. player 3 against bundled 4.
        dbV1 = GetDBVersion(dbCopy);

        //check new version on db
        if (dbV0 < dbV1)
        {
            Debug.Log("_" + dbV0 + "_" + dbV1 + "_");

            List<Dictionary<string, string>> retData = new List<Dictionary<string, string>>();
            List<string> valueArr = new List<string>();
            string[] fieldTable = null;

            // GetTablesName and GetFieldsName read from db, so the table list and column lists
            // come from the player's file, not from the bundled copy.
            string[] tablesNameArr = GetTablesName();
            foreach (var tableName in tablesNameArr)
            {
                // A table whose column names cannot be read is skipped and keeps whatever rows the
                // bundled copy has.
                fieldTable = GetFieldsName(tableName);

                if (fieldTable == null)
                {
                    continue;
                }


                // Reads every row of the table from the player's file as column-name to string
                // maps.
                retData = SelectTableDB(tableName, fieldTable);

                if (retData == null)
                {
                    continue;
                }

                // The copy's table is emptied, with a VACUUM statement appended, before the
                // player's rows go in, so the bundled rows of any table the player's file also has
                // are replaced by the player's data.
                TruncateTableDB(tableName, dbCopy, true);
                int i = 0;
                foreach (var row in retData)
                {
                    for (int j = 0; j < row.Count; j++)
                    {
                        // Values are added in fieldTable order, which matches the column list the
                        // batched insert uses; row.Count equals fieldTable.Length because
                        // SelectTableDB fills one key per field.
                        valueArr.Add(row[fieldTable[j]]);
                    }

                    // Flushes a batch on every multiple of 200 and on the last row. With 450 rows
                    // it flushes at i=0 (1 row), i=200 (200 rows), i=400 (200 rows) and i=449 (49
                    // rows), which together cover all 450.
                    if (i % 200 == 0 || i == retData.Count - 1)
                    {
                        Debug.Log("logger::i=" + i);
                        InsertOrReplaceArrayTableDB(tableName, fieldTable, valueArr.ToArray(), dbCopy);
                        valueArr.Clear();
                    }
                    i++;
                }
                retData.Clear();
                fieldTable = null;
            }

            // The setting table was just overwritten with the player's row, which holds the old
            // version, so dbVersion is set back to the bundled number; otherwise the upgrade would
            // run again on every start.
            Dictionary<string, string> myDic = new Dictionary<string, string>
            {
                { "dbVersion", dbV1.ToString() }
            };
            // Passing null as endQuery updates every row of the setting table in the copy.
            UpdateTableDB("setting", myDic, null, dbCopy);
            myDic.Clear();

            //initialize default quest
            initDefaultQuestAndSets(dbCopy);

            // Both handles are closed before the file work, so neither file is held open while it
            // is deleted or moved.
            DbClose(db);
            DbClose(dbCopy);

            // File.Move does not overwrite an existing target, so the old player file is removed
            // first.
            if (File.Exists(dbPath))
            {
                File.Delete(dbPath);
            }

            // After the move the upgraded copy becomes the player's database and the scratch path
            // no longer exists until the next start.
            File.Move(dbPathCopy, dbPath);

            Debug.Log("Complete update DB");
        }
        else
        {
            // Without an upgrade both handles are closed and the scratch copy stays on disk until
            // the next start deletes it.
            DbClose(dbCopy);
            DbClose(db);
        }

        // Reopens db on dbPath on both paths, so later calls find an open handle whether or not an
        // upgrade ran.
        InitDB();

        // Signals StateManager that the database is ready; this runs only after the upgrade and
        // InitDB have finished.
        StateManager.instance.isInitDB = true;

        Debug.Log("Database created and open! filename:" + dbFileName);
    }

    void OnApplicationQuit()
    {
        DbClose();
    }

    public void InitDB()
    {
        db = new SQLiteDB();
        db.Open(dbPath);
        // Default sets are recognised by ids at or above 2147480000. The count is "SELECT COUNT( *
        // ) as myCount FROM sets  WHERE idSets>=2147480000", and if it finds none the default sets
        // and questions are loaded into db.
        int count = CountRowTableDB("sets", null, " WHERE idSets>=2147480000");
        if (count == 0)
        {
            initDefaultQuestAndSets(db);
        }
    }

    /**
     *Вызов инициализации вопросов и наборов по умолчанию 
     **/
    private void initDefaultQuestAndSets(SQLiteDB localDB = null)
    {
        //sets
        TextAsset setsCSV = (TextAsset)Resources.Load("Sets", typeof(TextAsset));
        // Sets are loaded first because UpdateAndParseDefaultSets also clears the active flag on
        // the questions of the listed sets before the question CSV is applied.
        UpdateAndParseDefaultSets(setsCSV.text, localDB);
        Resources.UnloadAsset(setsCSV);

        //question
        TextAsset questionCSV = (TextAsset)Resources.Load("Question", typeof(TextAsset));
        UpdateAndParseDefaultQuestion(questionCSV.text, localDB);
        Resources.UnloadAsset(questionCSV);
    }

    /// <summary>
    /// Builds "SELECT COUNT( &lt;fields or *&gt; ) as myCount FROM &lt;table&gt; &lt;endQuery&gt;"
    /// and returns the value from the last result row, or 0 when no row comes back. endQuery is
    /// appended as raw SQL, so a caller writes its own WHERE.
    /// </summary>
    public int CountRowTableDB(string tableName, string[] fieldArray = null, string endQuery = null, SQLiteDB tempDB = null)
    {
        string fieldTable = "*";
        int retInt = 0;

        if (tempDB == null)
        {
            tempDB = db;
        }

        if (fieldArray != null)
        {
            fieldTable = String.Join(",", fieldArray);
        }

        string query = "SELECT COUNT( " + fieldTable + " ) as myCount FROM " + tableName + " " + endQuery;
        SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);
        while (queryFor.Step())
        {
            retInt = queryFor.GetInteger("myCount");
        }

        queryFor.Release();

        return retInt;
    }

    /// <summary>
    /// With no argument it closes the shared db handle; the handle is not set to null, so the
    /// instance accessor still sees it as present.
    /// </summary>
    private void DbClose(SQLiteDB tempDB = null)
    {
        if (tempDB == null)
        {
            tempDB = db;
        }

        tempDB.Close();
    }

    /// <summary>
    /// Each entry of fieldTable is a full column definition (name plus type or constraints); they
    /// are joined by commas inside CREATE TABLE IF NOT EXISTS. Any exception is logged and
    /// swallowed, so callers get no failure signal.
    /// </summary>
    public void CreateTableDB(string tableName, string[] fieldTable, SQLiteDB tempDB = null)
    {
        if (tempDB == null)
        {
            tempDB = db;
        }

        try
        {
            // String.Join leaves the definitions as given; an empty array produces "()" and the
            // resulting exception is caught below.
            string arrFieldTable = String.Join(",", fieldTable);

            string query = "CREATE TABLE IF NOT EXISTS " + tableName + " ("
                           + arrFieldTable + ");";
            SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);
            queryFor.Step();
            queryFor.Release();
            Debug.Log("Create Table " + tableName);
        }
        catch (Exception e)
        {
            Debug.Log("Not create table " + tableName + " : " + e.ToString());
        }
    }

    /// <summary>
    /// Inserts one row. For {a:"1", b:"2"} it builds "INSERT INTO t (a,b) VALUES(?,?);" and binds
    /// "1" then "2".
    /// </summary>
    public void InsertTableDB(string tableName, Dictionary<string, string> dicTable, SQLiteDB tempDB = null)
    {
        if (tempDB == null)
        {
            tempDB = db;
        }

        // Keys and values come from two enumerations of the same dictionary, so the column order
        // and the bind order line up.
        string[] fieldTable = dicTable.Select(z => z.Key).ToArray();
        string[] valueTable = dicTable.Select(z => z.Value).ToArray();
        List<string> valueUnknow = new List<string>();
        for (int i = 0; i < fieldTable.Length; i++)
        {
            valueUnknow.Add("?");
        }

        string arrValueUnknow = String.Join(",", valueUnknow.ToArray());
        string arrFieldTable = String.Join(",", fieldTable);

        //param: tableName, fieldTable, answerTable(?,?,?)
        string query = "INSERT INTO " + tableName + " (" + arrFieldTable + ") " +
                       "VALUES(" + arrValueUnknow + ");";
        SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);

        for (int i = 0; i < valueTable.Length; i++)
        {
            queryFor.Bind(valueTable[i]);
        }

        queryFor.Step();
        queryFor.Release();
    }

    /// <summary>
    /// Same statement shape as InsertTableDB but with INSERT OR REPLACE, so a row that collides on
    /// a unique key or primary key replaces the stored one instead of failing.
    /// </summary>
    public void InsertOrReplaceTableDB(string tableName, Dictionary<string, string> dicTable, SQLiteDB tempDB = null)
    {
        if (tempDB == null)
        {
            tempDB = db;
        }

        string[] fieldTable = dicTable.Select(z => z.Key).ToArray();
        string[] valueTable = dicTable.Select(z => z.Value).ToArray();
        List<string> valueUnknow = new List<string>();
        for (int i = 0; i < fieldTable.Length; i++)
        {
            valueUnknow.Add("?");
        }

        string arrValueUnknow = String.Join(",", valueUnknow.ToArray());
        string arrFieldTable = String.Join(",", fieldTable);

        //param: tableName, fieldTable, answerTable(?,?,?)
        string query = "INSERT OR REPLACE INTO " + tableName + " (" + arrFieldTable + ") " +
                       "VALUES(" + arrValueUnknow + ")";
        SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);

        for (int i = 0; i < valueTable.Length; i++)
        {
            queryFor.Bind(valueTable[i]);
        }

        queryFor.Step();
        queryFor.Release();
    }

    /**
     * SELECT '',''; UNION ALL SELECT '','';	
     **/
    public void InsertOrReplaceArrayTableDB(string tableName, string[] fieldTable, string[] fieldValue, SQLiteDB tempDB = null)
    {
        if (tempDB == null)
        {
            tempDB = db;
        }

        string valueAll = null;

        List<string> valueUnknow = new List<string>();

        // Builds one SELECT per row, with the row count taken as fieldValue.Length /
        // fieldTable.Length; values beyond a whole number of rows are still bound below.
        for (int i = 0; i < fieldValue.Length / fieldTable.Length; i++)
        {
            // Rows after the first only need placeholders, because the column aliases set in the
            // first SELECT name the columns for the whole UNION ALL.
            if (i > 0)
            {
                valueAll += " UNION ALL SELECT ";
                for (int j = 0; j < fieldTable.Length; j++)
                {
                    valueUnknow.Add("?");
                }

                valueAll += String.Join(",", valueUnknow.ToArray());
            }
            else
            {
                valueAll += " SELECT ";
                for (int j = 0; j < fieldTable.Length; j++)
                {
                    valueAll += " ? AS " + fieldTable[j] + " , ";
                }

                // Drops the trailing ", " left by the loop. For fields {a,b} and four values, the
                // SQL becomes "INSERT OR REPLACE INTO t (a,b)  SELECT  ? AS a ,  ? AS b  UNION ALL
                // SELECT ?,?".
                valueAll = valueAll.Remove(valueAll.Length - 2);
            }

            valueUnknow.Clear();
        }

        string arrFieldTable = String.Join(",", fieldTable);

        string query = "INSERT OR REPLACE INTO " + tableName + " (" + arrFieldTable + ") " + valueAll;

        Debug.Log(query);

        SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);

        // Values are bound in order, row by row, so fieldValue must be laid out as whole rows in
        // fieldTable order.
        for (int i = 0; i < fieldValue.Length; i++)
        {
            queryFor.Bind(fieldValue[i]);
        }

        queryFor.Step();
        queryFor.Release();
    }

    /// <summary>
    /// Returns one dictionary per result row, keyed by the requested field names. endQuery is
    /// appended raw after the table name and may hold WHERE, ORDER BY, LIMIT or a JOIN clause.
    /// </summary>
    public List<Dictionary<string, string>> SelectTableDB(string tableName, string[] fieldTable, string endQuery = null, SQLiteDB tempDB = null)
    {
        if (tempDB == null)
        {
            tempDB = db;
        }

        List<Dictionary<string, string>> retData = new List<Dictionary<string, string>>();

        string arrFieldTable = null;
        for (int i = 0; i < fieldTable.Length; i++)
        {
            arrFieldTable += fieldTable[i] + ",";
        }

        // Drops the trailing comma; fieldTable must hold at least one name, since an empty array
        // leaves the string null and Substring then throws.
        arrFieldTable = arrFieldTable.Substring(0, arrFieldTable.Length - 1);


        string query = "SELECT " + arrFieldTable + " FROM " + tableName + " " + endQuery;
        SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);
        while (queryFor.Step())
        {
            Dictionary<string, string> rowDic = new Dictionary<string, string>();
            for (int i = 0; i < fieldTable.Length; i++)
            {
                // Each value is read by the same name used in the SELECT list, so a field must
                // come back under that exact name.
                rowDic.Add(fieldTable[i], queryFor.GetUniversal(fieldTable[i]));
            }

            retData.Add(rowDic);
        }

        queryFor.Release();

        return retData;
    }

    /**
     * 
     * Dictonary - column - value
     * 
     **/
    public void UpdateTableDB(string tableName, Dictionary<string, string> dicTable, string endQuery = null, SQLiteDB tempDB = null)
    {
        if (tempDB == null)
        {
            tempDB = db;
        }

        // Builds "a=?,b=?" from the dictionary keys and binds the values in the same order. With
        // endQuery null there is no WHERE, so every row is updated, which the setting-table
        // writers depend on.
        string[] fieldTable = dicTable.Select(z => z.Key).ToArray();
        string[] valueTable = dicTable.Select(z => z.Value).ToArray();
        string arrValueUnknow = null;
        for (int i = 0; i < fieldTable.Length; i++)
        {
            arrValueUnknow += fieldTable[i] + "=?,";
        }

        // Removes the trailing comma; an empty dictionary leaves the string null and this call
        // throws.
        arrValueUnknow = arrValueUnknow.Substring(0, arrValueUnknow.Length - 1);

        string query = "UPDATE " + tableName +
                       " SET " + arrValueUnknow + " " + endQuery + " ";
        SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);
        //данные для подстановки в unknow ?
        for (int i = 0; i < valueTable.Length; i++)
        {
            queryFor.Bind(valueTable[i]);
        }

        queryFor.Step();
        queryFor.Release();
    }

    /// <summary>
    /// With endQuery null every row of the table is deleted.
    /// </summary>
    public void DeleteTableDB(string tableName, string endQuery = null, SQLiteDB tempDB = null)
    {
        if (tempDB == null)
        {
            tempDB = db;
        }

        string query = "DELETE FROM " + tableName + " " + endQuery;
        SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);
        queryFor.Step();
        queryFor.Release();
    }

    /// <summary>
    /// Empties the whole table. With isVacuum the text becomes "DELETE FROM t; VACUUM;", passed to
    /// the wrapper as one statement string.
    /// </summary>
    public void TruncateTableDB(string tableName, SQLiteDB tempDB = null, bool isVacuum = false)
    {
        string queryVacuum = null;

        if (tempDB == null)
        {
            tempDB = db;
        }

        if (isVacuum)
        {
            queryVacuum = "; VACUUM;";
        }

        string query = "DELETE FROM " + tableName + queryVacuum;
        SQLiteQuery queryFor = new SQLiteQuery(tempDB, query);
        queryFor.Step();
        queryFor.Release();
    }

    /// <summary>
    /// Reads dbVersion from the first setting row of the given database, or of db when sqlDB is
    /// null. If the table has no such row the value stays null and Int32.Parse throws, so both
    /// files need a dbVersion.
    /// </summary>
    public int GetDBVersion(SQLiteDB sqlDB = null)
    {
        string retValue = null;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("dbVersion");
        retSql = SelectTableDB("setting", tableField.ToArray(), null, sqlDB);
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            retValue = retSql[0][tableField[0]];
        }

        return Int32.Parse(retValue);
    }

    /*
     * Узнать имена всех таблиц 
     */
    public string[] GetTablesName()
    {
        List<string> retData = new List<string>();
        // sqlite_master lists every table in the schema, including any internal sqlite_ tables.
        string query = "select tbl_name from sqlite_master where type = 'table'";
        SQLiteQuery queryFor = new SQLiteQuery(db, query);

        while (queryFor.Step())
        {
            retData.Add(queryFor.GetUniversal("tbl_name"));
        }

        queryFor.Release();

        return retData.ToArray();
    }

    /*
     * Узнать имена всех колонок 
     */
    public string[] GetFieldsName(string tbName)
    {
        // Reads at most one row only to get the result's column names from the wrapper, so the
        // table's data is not scanned.
        string query = "select * from " + tbName + " LIMIT 1";
        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        queryFor.Step();
        string[] retValue = queryFor.GetFieldsName();
        queryFor.Release();

        return retValue;
    }

    /* Обновить авторизационный хеш
     * @param string value - хеш
     */
    public void UpdateAuthHash(string value)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        //update authUser
        myDic.Add("authUser", value);
        // Writes the hash into every row of the setting table.
        UpdateTableDB("setting", myDic, null);
    }

    /*
     * Обновить флаг setActive - сбросить в 0 
     */
    public void UpdateSetsDisableActive()
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        myDic.Add("setActive", "0");
        // Clears the active flag only on sets that have setActive=1; rows with other values keep
        // them.
        UpdateTableDB("sets", myDic, " WHERE setActive=1");
    }

    /*
     * Обновить флаг active у секции вопросов -сбросить в 0
     * @param int idSets идентификатор набора
     */
    public void UpdateQuestionDisableActive(int idSets)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        myDic.Add("active", "0");
        // idSets is placed into the SQL text as an integer, so no binding is needed for it.
        UpdateTableDB("question", myDic, " WHERE idSets=" + idSets);
    }

    /*
     * Обновить статус музыкального оформления 
     */
    public void UpdateIsMusic(int value)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        //update isMusic
        myDic.Add("isMusic", value.ToString());
        UpdateTableDB("setting", myDic, null);
    }

    /*
     * Обновить статус инструкции при запуске при игре
     */
    public void UpdateIsReadmeOn(int value)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        myDic.Add("isReadmeOn", value.ToString());
        UpdateTableDB("setting", myDic, null);
    }

    /*
     * Обновить текущ.активный язык приложения
     */
    public void UpdateLocale(int value)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        //update locale
        myDic.Add("language", value.ToString());
        UpdateTableDB("setting", myDic, null);
    }

    /*
     * Обновить время вывода окна RateUs
     */
    public void UpdateTimeRateUs(ulong value)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        myDic.Add("timeRateUs", value.ToString());
        UpdateTableDB("setting", myDic, null);
    }

    /*
     * Обновить статус нажатия на кнопку окна RateUs
     */
    public void UpdateRateUsClicked(bool clicked)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        // Stores the flag as 0 or 1, which GetRateUsClicked turns back into a bool.
        myDic.Add("rateUsClicked", Convert.ToInt32(clicked).ToString());
        UpdateTableDB("setting", myDic, null);
    }

    /*
     * Обновить статус окна помощи, т.е. было ли оно уже показано на данном устройстве 
     */
    public void UpdateFirstHelpView(int value)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();
        myDic.Add("firstHelpView", value.ToString());
        UpdateTableDB("setting", myDic, null);
    }
    /// <summary>
    /// setsText is CSV that CSVReader turns into a grid indexed [column, row]. Row 0 and the last
    /// row are skipped, and columns 0 to 4 are read in the order of setsField.
    /// </summary>
    public void UpdateAndParseDefaultSets(string setsText, SQLiteDB localDB = null)
    {
        string tableName = "sets";
        string endQuery = "WHERE ";
        List<string> valueUnknown = new List<string>();

        string[,] setsArrTable = CSVReader.SplitCsvGrid(setsText);
        Dictionary<string, string> myDic = new Dictionary<string, string>();

        myDic.Add("active", "0");

        // Builds the OR list of the listed set ids. For rows with ids 5 and 6 the text becomes
        // "WHERE  idSets=5 OR idSets=6 OR".
        for (int i = 1; i < setsArrTable.GetLength(1) - 1; i++)
        {
            endQuery = endQuery + " idSets=" + setsArrTable[0, i] + " OR";
        }

        // Removes the trailing " OR", giving "WHERE  idSets=5 OR idSets=6".
        endQuery = endQuery.Remove(endQuery.Length - 3);

        // Questions of the listed sets are deactivated first; the question CSV loaded afterwards
        // writes its own active values for the rows it contains.
        UpdateTableDB("question", myDic, endQuery, localDB);
        myDic.Clear();

        var setsField = new string[] { "idSets", "titleSets", "idLang", "version", "setActive" };
        for (int i = 1; i < setsArrTable.GetLength(1) - 1; i++)
        {
            for (int j = 0; j < setsField.Length; j++)
            {
                valueUnknown.Add(setsArrTable[j, i]);
            }

            // Flushes on each multiple of 250 and on the last data row, which is GetLength(1) - 2
            // because the final grid row is skipped; the first flush at i=250 therefore holds 250
            // rows (rows 1 to 250).
            if (i % 250 == 0 || i == setsArrTable.GetLength(1) - 2)
            {
                InsertOrReplaceArrayTableDB(tableName, setsField, valueUnknown.ToArray(), localDB);
                valueUnknown.Clear();
            }

        }

        setsArrTable = null;
    }

    /// <summary>
    /// Same grid layout as the sets CSV: row 0 and the last row are skipped, and columns 0 to 11
    /// map in order to cuestionField.
    /// </summary>
    public void UpdateAndParseDefaultQuestion(string questionText, SQLiteDB localDB = null)
    {
        List<string> valueUnknown = new List<string>();
        string[] cuestionField =
        {
            "idQuestion",
            "idDifficulty",
            "idSets",
            "question",
            "questionPhoto",
            "answerCorrect",
            "answerCorrectPhoto",
            "answerIncorrect",
            "answerIncorrectPhoto",
            "answerIncorrectTwo",
            "answerIncorrectTwoPhoto",
            "active"
        };

        string[,] questionArrTable = CSVReader.SplitCsvGrid(questionText);
        string tableName = "question";
        for (int i = 1; i < questionArrTable.GetLength(1) - 1; i++)
        {
            for (int j = 0; j < cuestionField.Length; j++)
            {
                valueUnknown.Add(questionArrTable[j, i]);
            }

            // Batches of up to 200 rows. The loop starts at 1, so the first flush at i=200 holds
            // rows 1 to 200, and the last flush happens at the final data row.
            if (i % 200 == 0 || i == questionArrTable.GetLength(1) - 2)
            {
                Debug.Log("logger::i=" + i);
                InsertOrReplaceArrayTableDB(tableName, cuestionField, valueUnknown.ToArray(), localDB);
                valueUnknown.Clear();
            }
        }

        questionArrTable = null;
    }

    /// <summary>
    /// Parses one set from JSON and stores it through INSERT OR REPLACE with setActive 0, so a set
    /// that is already stored is written as inactive.
    /// </summary>
    public void InsertOrReplaceSets(string answer)
    {
        CheckQuestionVersion jsonTemp = JsonUtility.FromJson<CheckQuestionVersion>(answer);
        Dictionary<string, string> myDic = new Dictionary<string, string>();

        myDic.Add("idSets", jsonTemp.id_sets.ToString());
        myDic.Add("titleSets", jsonTemp.title_sets.ToString());
        myDic.Add("idLang", jsonTemp.lang.ToString());
        myDic.Add("version", jsonTemp.version.ToString());
        myDic.Add("setActive", 0.ToString());
        InsertOrReplaceTableDB("sets", myDic);
    }

    /// <summary>
    /// Parses a list of questions from JSON and writes them into db in batches, the fields added in
    /// the same order as cuestionField.
    /// </summary>
    public void InsertOrReplaceQuestion(string answer)
    {
        Debug.Log("answer::" + answer);
        AllQuestionCustom jsonTemp = JsonUtility.FromJson<AllQuestionCustom>(answer);
        List<string> valueUnknow = new List<string>();
        string[] cuestionField =
        {
            "idQuestion",
            "idDifficulty",
            "idSets",
            "question",
            "questionPhoto",
            "answerCorrect",
            "answerCorrectPhoto",
            "answerIncorrect",
            "answerIncorrectPhoto",
            "answerIncorrectTwo",
            "answerIncorrectTwoPhoto",
            "active"
        };
        string tableName = "question";
        for (int i = 0; i < jsonTemp.items.Count; i++)
        {
            valueUnknow.Add(jsonTemp.items[i].idQuestion);
            valueUnknow.Add(jsonTemp.items[i].idDifficulty);
            valueUnknow.Add(jsonTemp.items[i].idSets);
            valueUnknow.Add(jsonTemp.items[i].question);
            valueUnknow.Add(jsonTemp.items[i].questionPhoto);
            valueUnknow.Add(jsonTemp.items[i].answerCorrect);
            valueUnknow.Add(jsonTemp.items[i].answerCorrectPhoto);
            valueUnknow.Add(jsonTemp.items[i].answerIncorrect);
            valueUnknow.Add(jsonTemp.items[i].answerIncorrectPhoto);
            valueUnknow.Add(jsonTemp.items[i].answerIncorrectTwo);
            valueUnknow.Add(jsonTemp.items[i].answerIncorrectTwoPhoto);
            valueUnknow.Add(jsonTemp.items[i].active.ToString());
            // Here i starts at 0, so the first flush holds only item 0 and later flushes hold 200
            // items each, e.g. 250 items flush as 1, 200 and 49.
            if (i % 200 == 0 || i == jsonTemp.items.Count - 1)
            {
                Debug.Log("loggerCustomQuestion::i=" + i);
                InsertOrReplaceArrayTableDB(tableName, cuestionField, valueUnknow.ToArray());
                valueUnknow.Clear();
            }
        }
    }

    /// <summary>
    /// Rows of items are players and columns are item indexes. Each cell becomes one row
    /// (idPlayer[i], j, count, typeItem), so idItem is the column index; a 2 by 3 array gives 6
    /// rows in a single statement.
    /// </summary>
    public void InsertOrReplaceItems(int[] idPlayer, int[,] items, int typeItem)
    {
        List<string> valueUnknow = new List<string>();
        string[] itemsField = new string[] { "idPlayer", "idItem", "countItem", "typeItem" };
        string tableName = "items";

        // idPlayer must have at least items.GetLength(0) entries, since it is indexed by the row
        // of items.
        for (int i = 0; i < items.GetLength(0); i++)
        {
            for (int j = 0; j < items.GetLength(1); j++)
            {
                valueUnknow.Add(idPlayer[i].ToString());
                valueUnknow.Add(j.ToString());
                valueUnknow.Add(items[i, j].ToString());
                valueUnknow.Add(typeItem.ToString());
            }
        }

        InsertOrReplaceArrayTableDB(tableName, itemsField, valueUnknow.ToArray());
        valueUnknow.Clear();
    }

    /* Вытаскиваем авторизационный хеш из бд */
    public string GetAuthHash()
    {
        string retValue = null;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("authUser");
        retSql = SelectTableDB("setting", tableField.ToArray());
        // Only the first setting row is read; the result is null when the table is empty.
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            retValue = retSql[0][tableField[0]];
        }

        return retValue;
    }

    /* Вытаскиваем id активного набора в текущей локали*/
    public int GetActiveIdSets()
    {
        int retIdSets = 0;
        string query = null;
        // Prefers a set that is active (setActive=1), visible and in the current locale;
        // Locale.LocaleFolder is cast to int to match idLang.
        int countSets = CountRowTableDB("sets", null, " WHERE setActive=1 AND idLang=" + (int)Locale.LocaleFolder + " AND visible=1 LIMIT 1");

        if (countSets > 0)
        {
            query = "SELECT idSets FROM sets WHERE setActive=1 " +
                    " AND idLang=" + (int)Locale.LocaleFolder + " AND visible=1 " +
                    " LIMIT 1";
        }
        else
        {
            // Fallback: the first set in the locale with setActive=2, with no visible check. If
            // neither query finds a row the method returns 0.
            query = "SELECT idSets FROM sets WHERE setActive=2" +
                    " AND idLang=" + (int)Locale.LocaleFolder +
                    " LIMIT 1";
        }

        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        // Each step overwrites retIdSets; with LIMIT 1 at most one row comes back.
        while (queryFor.Step())
        {
            retIdSets = queryFor.GetInteger("idSets");
        }

        queryFor.Release();

        return retIdSets;
    }

    /* Вытаскиваем id всех наборов и их версий */
    public string GetAllIdSets()
    {
        string retIdSets = null;
        List<string> tableId = new List<string>();
        List<string> tableVersion = new List<string>();

        string query = null;
        query = "SELECT idSets, version FROM sets";
        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            tableId.Add(queryFor.GetInteger("idSets").ToString());
            tableVersion.Add(queryFor.GetInteger("version").ToString());
        }

        queryFor.Release();

        if (tableId.Count > 0)
        {
            for (int i = 0; i < tableId.Count; i++)
            {
                // Joins id and version per set. Sets (5, version 3) and (7, version 1) give
                // "5_3;7_1;", and the Substring below drops the final ";".
                retIdSets = retIdSets + tableId[i] + "_" + tableVersion[i] + ";";
            }

            return retIdSets.Substring(0, retIdSets.Length - 1);
        }
        else
        {
            // With no sets the fixed text "0_0" is returned instead of an empty string.
            return "0_0";
        }
    }

    //@for load
    /* Вытаскиваем id сохраненной игры*/
    public int GetActiveIdGame()
    {
        int retIdGame = 0;

        string query = null;
        // endGame is compared as the text '0'; the first unfinished game's id is returned, or 0
        // when there is none.
        query = "SELECT idGame FROM game WHERE endGame='0' LIMIT 1";
        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            retIdGame = queryFor.GetInteger("idGame");
        }

        queryFor.Release();

        return retIdGame;
    }

    /* Вытаскиваем все вопросы данного набора по локали для статистики*/
    public string[,] GetAllQuestion()
    {
        // Reads the questions of the set GetActiveIdSets picks, ordered by idDifficulty.
        int idSets = GetActiveIdSets();
        List<string> queryField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        string[,] retTable = null;

        queryField.Add("idDifficulty");
        queryField.Add("question");
        queryField.Add("questionPhoto");
        queryField.Add("answerCorrect");
        queryField.Add("answerCorrectPhoto");
        queryField.Add("answerIncorrect");
        queryField.Add("answerIncorrectPhoto");
        queryField.Add("answerIncorrectTwo");
        queryField.Add("answerIncorrectTwoPhoto");
        queryField.Add("idQuestion");

        retSql = SelectTableDB("question", queryField.ToArray(), " WHERE idSets=" + idSets + " ORDER by idDifficulty ASC");
        // The result is [11, rowCount], with the column index first, matching the CSV grid layout;
        // index 1 holds the computed position and index 10 the question id.
        retTable = new string[11, retSql.Count];

        Debug.Log("Count Question::" + retSql.Count);

        int quesNum = 1;
        if (retSql.Count > 0)
        {
            for (int i = 0; i < retSql.Count; i++)
            {
                // The position restarts at 1 whenever idDifficulty changes from the previous row.
                // Difficulties 1,1,2,2,2 give positions 1,2,1,2,3, which is correct only because
                // of the ORDER BY on idDifficulty.
                if (i > 0 && retSql[i][queryField[0]] != retSql[i - 1][queryField[0]])
                {
                    quesNum = 1;
                }
                retTable[0, i] = retSql[i][queryField[0]]; //idDifficulty
                retTable[1, i] = quesNum.ToString(); //pos
                retTable[2, i] = retSql[i][queryField[1]]; //quest
                retTable[3, i] = retSql[i][queryField[2]]; //questPhoto
                retTable[4, i] = retSql[i][queryField[3]]; //answerCor
                retTable[5, i] = retSql[i][queryField[4]]; //answerCorPhoto
                retTable[6, i] = retSql[i][queryField[5]]; //answerIncor
                retTable[7, i] = retSql[i][queryField[6]]; //answerIncorPhoto
                retTable[8, i] = retSql[i][queryField[7]]; //answerIncorTwo
                retTable[9, i] = retSql[i][queryField[8]]; //answerIncorTwoPhoto
                retTable[10, i] = retSql[i][queryField[9]]; //idQuestion
                Debug.Log(retTable[10, i] + "::" + retTable[0, i] + "::" + retTable[1, i] + "::" + retTable[2, i] + "::" + retTable[3, i] + "::" + retTable[4, i] + "::" + retTable[5, i] + "::" + retTable[6, i] + "::" + retTable[7, i] + "::" + retTable[8, i] + "::" + retTable[9, i]);
                quesNum++;
            }
        }

        return retTable;
    }

    /* Вытаскиваем все наборы по id языка */
    public string[,] GetAllInfoSetsByLang(int idLang)
    {
        int sActive = GetActiveIdSets();

        string query = null;
        string[,] retValue = null;
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        // LEFT JOIN keeps sets without questions, with a count of 0; sets are grouped by id and
        // title and listed newest id first.
        query = "SELECT t1.idSets as id, t1.titleSets as title, COUNT(t2.idQuestion) as count_question " +
                " FROM sets t1 LEFT JOIN question t2 ON t1.idSets = t2.idSets " +
                " WHERE t1.idLang=" + idLang + " AND visible=1 " +
                " GROUP BY 1, 2 ORDER by t1.idSets DESC ";

        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            Dictionary<string, string> rowDic = new Dictionary<string, string>();
            rowDic.Add("id", queryFor.GetUniversal("id"));
            rowDic.Add("title", queryFor.GetUniversal("title"));
            rowDic.Add("count_question", queryFor.GetUniversal("count_question"));
            retSql.Add(rowDic);
        }
        queryFor.Release();

        retValue = new string[retSql.Count, 4];
        Debug.Log("test::" + retSql.Count);

        if (retSql.Count > 0)
        {
            for (int i = 0; i < retSql.Count; i++)
            {
                retValue[i, 0] = retSql[i]["id"];
                retValue[i, 1] = retSql[i]["title"];
                retValue[i, 2] = retSql[i]["count_question"];
                // Column 3 is "1" for the set GetActiveIdSets returns and "0" for the rest. Here
                // the result is [rowCount, 4], row index first, unlike GetAllQuestion.
                retValue[i, 3] = Int32.Parse(retValue[i, 0]) == sActive ? 1.ToString() : 0.ToString();
            }
        }
        return retValue;
    }

    //@for user statistic
    /* Вытаскиваем всю статистику пользователей для вывода в меню статистики первого уровня */
    public string[,] GetAllUserStatistics()
    {
        int sActive = GetActiveIdSets();

        string query = null;
        string[,] retValue = null;
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();


        //выбираем игроков и количество их игр
        query = "SELECT t1.idPlayer as idPlayer, t1.namePlayer as namePlayer " +
                ", COUNT(t3.endGame) as countGame" +
                " FROM player " +
                " t1 LEFT JOIN game t3 ON t3.playerIdOne = t1.idPlayer OR t3.playerIdTwo = t1.idPlayer OR t3.playerIdThree = t1.idPlayer OR t3.playerIdFour = t1.idPlayer" +
                " GROUP BY 1  ORDER by t1.idPlayer DESC";

        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            Dictionary<string, string> rowDic = new Dictionary<string, string>();
            // A player with no games still appears through the LEFT JOIN, and an empty value is
            // shown as "0".
            string countGame = String.IsNullOrEmpty(queryFor.GetUniversal("countGame")) ? "0" : queryFor.GetUniversal("countGame");
            rowDic.Add("idPlayer", queryFor.GetUniversal("idPlayer"));
            rowDic.Add("namePlayer", queryFor.GetUniversal("namePlayer"));
            rowDic.Add("countGame", countGame);
            retSql.Add(rowDic);
        }
        queryFor.Release();

        // Result is [players, 6]: running number, id, name, game count, then answer count and
        // correct count filled from the second query.
        retValue = new string[retSql.Count, 6];

        //выборка игроков и количество их игр
        if (retSql.Count > 0)
        {
            for (int i = 0; i < retSql.Count; i++)
            {
                // Column 0 is a 1-based position in the descending-id order, not the player id.
                retValue[i, 0] = (i + 1).ToString();
                retValue[i, 1] = retSql[i]["idPlayer"];
                retValue[i, 2] = retSql[i]["namePlayer"];
                retValue[i, 3] = retSql[i]["countGame"];
            }
        }

        retSql.Clear();


        //выбираем из playerAnswer информацию по правильным ответам id:countCorrect
        query = "SELECT t1.idPlayer as idPlayer" +
                ", COUNT(t2.idAnswer) as countOfQuestion " +
                ", SUM(t2.isCorrect) as countIsCorrect " +
                " FROM player " +
                " t1 LEFT JOIN playerAnswer" +
                " t2 ON t2.idPlayer = t1.idPlayer GROUP BY 1  ORDER by t1.idPlayer DESC";

        queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            Dictionary<string, string> rowDic = new Dictionary<string, string>();
            // COUNT yields a value for every player, while SUM over no answers is NULL, so only
            // the correct count needs the null-or-empty check.
            string countOfQuestion = queryFor.GetUniversal("countOfQuestion").Length > 0 ? queryFor.GetUniversal("countOfQuestion") : "0";
            string countIsCorrect = String.IsNullOrEmpty(queryFor.GetUniversal("countIsCorrect")) ? "0" : queryFor.GetUniversal("countIsCorrect");
            rowDic.Add("idPlayer", queryFor.GetUniversal("idPlayer"));
            rowDic.Add("countOfQuestion", countOfQuestion);
            rowDic.Add("countIsCorrect", countIsCorrect);
            retSql.Add(rowDic);
        }

        queryFor.Release();

        //присоединяем к выходному массиву information about countOfQuestion and countIsCorrect
        if (retSql.Count > 0)
        {
            for (int i = 0; i < retSql.Count; i++)
            {
                // Both queries list the same player rows grouped by idPlayer in descending order.
                // On an id match, columns 4 and 5 of row j are filled from row j of the second
                // result.
                for (int j = 0; j < retValue.GetLength(0); j++)
                {
                    if (retSql[i]["idPlayer"] == retValue[j, 1])
                    {
                        retValue[j, 4] = retSql[j]["countOfQuestion"];
                        retValue[j, 5] = retSql[j]["countIsCorrect"];
                    }
                }
            }
        }

        return retValue;
    }

    /* Вытаскиваем всю статистику пользователей для вывода в меню статистики второго уровня */
    public string[,] GetAllUserStatisticsLvl2(bool isLast, int player)
    {
        string query = null;
        string limitField = null;
        string[,] retValue = null;
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        // With isLast only the newest game remains, because the rows are ordered by idGame
        // descending.
        if (isLast)
        {
            limitField = "LIMIT 1";
        }

        // One row per game the player took part in (any of the four slots), with that player's
        // answer count and correct count. idDifficulty is not aggregated, so SQLite takes it from
        // one row of the group.
        query =
                "SELECT t1.idGame as idGame, t2.titleSets, t2.idLang as idLang, t3.idDifficulty" +
                ", COUNT(t4.idAnswer) as countOfQuestion " +
                ", SUM(t4.isCorrect) as countIsCorrect " +
                " FROM game " +
                " t1 LEFT JOIN sets" +
                " t2 ON t2.idSets = t1.idSets" +
                " LEFT JOIN playerAnswer" +
                " t4 ON t4.idPlayer = " + player + " AND t4.idGame = t1.idGame " +
                " LEFT JOIN question" +
                " t3 on t3.idQuestion = t4.idQuestion " +
                " WHERE t1.playerIdOne = " + player + " OR t1.playerIdTwo = " + player + " OR t1.playerIdThree = " + player + " " +
                " OR t1.playerIdFour = " + player + " " +
                " GROUP BY 1  ORDER by t1.idGame DESC " + limitField;

        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            Dictionary<string, string> rowDic = new Dictionary<string, string>();
            string countOfQuestion = queryFor.GetUniversal("countOfQuestion").Length > 0 ? queryFor.GetUniversal("countOfQuestion") : "0";
            string countIsCorrect = String.IsNullOrEmpty(queryFor.GetUniversal("countIsCorrect")) ? "0" : queryFor.GetUniversal("countIsCorrect");
            rowDic.Add("idGame", queryFor.GetUniversal("idGame"));
            rowDic.Add("titleSets", queryFor.GetUniversal("titleSets"));
            rowDic.Add("idLang", queryFor.GetUniversal("idLang"));
            // A game with no answers has no joined question, so its difficulty is reported as "0".
            rowDic.Add("idDifficulty", String.IsNullOrEmpty(queryFor.GetUniversal("idDifficulty")) ? "0" : queryFor.GetUniversal("idDifficulty"));
            rowDic.Add("countOfQuestion", countOfQuestion);
            rowDic.Add("countIsCorrect", countIsCorrect);
            retSql.Add(rowDic);
        }

        queryFor.Release();

        // Result is [games, 7]: running number, game id, language, difficulty, set title, answer
        // count, correct count.
        retValue = new string[retSql.Count, 7];
        Debug.Log("test::" + retSql.Count);

        if (retSql.Count > 0)
        {
            for (int i = 0; i < retSql.Count; i++)
            {
                retValue[i, 0] = (i + 1).ToString();
                retValue[i, 1] = retSql[i]["idGame"];
                retValue[i, 2] = retSql[i]["idLang"];
                retValue[i, 3] = retSql[i]["idDifficulty"];
                retValue[i, 4] = retSql[i]["titleSets"];
                retValue[i, 5] = retSql[i]["countOfQuestion"];
                retValue[i, 6] = retSql[i]["countIsCorrect"];
            }
        }
        return retValue;
    }

    /* Вытаскиваем всю статистику пользователей для вывода в меню статистики третьего уровня */
    public string[,] GetAllUserStatisticsLvl3(int idGame, int player)
    {
        string query = null;
        string[,] retValue = null;
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        // One row per answer the player gave in that game, joined to the question text; a LEFT
        // JOIN keeps answers whose question no longer exists, with empty question fields.
        query =
                "SELECT t1.isCorrect " +
                ", t1.isIncorrectOne" +
                ", t1.isIncorrectTwo" +
                ", t2.question" +
                ", t2.questionPhoto" +
                ", t2.answerCorrect" +
                ", t2.answerCorrectPhoto" +
                ", t2.answerIncorrect" +
                ", t2.answerIncorrectPhoto" +
                ", t2.answerIncorrectTwo" +
                ", t2.answerIncorrectTwoPhoto " +
                " FROM playerAnswer " +
                " t1 " +
                " LEFT JOIN question" +
                " t2 ON t2.idQuestion = t1.idQuestion " +
                " WHERE t1.idPlayer=" + player + " AND t1.idGame=" + idGame;

        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            Dictionary<string, string> rowDic = new Dictionary<string, string>();
            rowDic.Add("isCorrect", queryFor.GetUniversal("isCorrect"));
            rowDic.Add("isIncorrectOne", queryFor.GetUniversal("isIncorrectOne"));
            rowDic.Add("isIncorrectTwo", queryFor.GetUniversal("isIncorrectTwo"));
            rowDic.Add("question", queryFor.GetUniversal("question"));
            rowDic.Add("questionPhoto", queryFor.GetUniversal("questionPhoto"));
            rowDic.Add("answerCorrect", queryFor.GetUniversal("answerCorrect"));
            rowDic.Add("answerCorrectPhoto", queryFor.GetUniversal("answerCorrectPhoto"));
            rowDic.Add("answerIncorrect", queryFor.GetUniversal("answerIncorrect"));
            rowDic.Add("answerIncorrectPhoto", queryFor.GetUniversal("answerIncorrectPhoto"));
            rowDic.Add("answerIncorrectTwo", queryFor.GetUniversal("answerIncorrectTwo"));
            rowDic.Add("answerIncorrectTwoPhoto", queryFor.GetUniversal("answerIncorrectTwoPhoto"));
            retSql.Add(rowDic);
        }

        queryFor.Release();

        // Result is [answers, 11], with the three answer flags first and the question texts and
        // photos after them in select order.
        retValue = new string[retSql.Count, 11];
        Debug.Log("test::" + retSql.Count);

        if (retSql.Count > 0)
        {
            for (int i = 0; i < retSql.Count; i++)
            {
                retValue[i, 0] = retSql[i]["isCorrect"];
                retValue[i, 1] = retSql[i]["isIncorrectOne"];
                retValue[i, 2] = retSql[i]["isIncorrectTwo"];
                retValue[i, 3] = retSql[i]["question"];
                retValue[i, 4] = retSql[i]["questionPhoto"];
                retValue[i, 5] = retSql[i]["answerCorrect"];
                retValue[i, 6] = retSql[i]["answerCorrectPhoto"];
                retValue[i, 7] = retSql[i]["answerIncorrect"];
                retValue[i, 8] = retSql[i]["answerIncorrectPhoto"];
                retValue[i, 9] = retSql[i]["answerIncorrectTwo"];
                retValue[i, 10] = retSql[i]["answerIncorrectTwoPhoto"];
            }
        }
        return retValue;
    }

    /* Удалить набор по id */
    public void DeleteSets(int id)
    {
        // Sets with ids at or above 2147480000 are the defaults InitDB checks for; they are never
        // hidden.
        if (id >= 2147480000)
        {
            return;
        }

        Dictionary<string, string> myDic = new Dictionary<string, string>();

        // The row is kept but hidden and deactivated, so GetActiveIdSets and GetAllInfoSetsByLang
        // skip it through their visible filter.
        myDic.Add("visible", "0");
        myDic.Add("setActive", "0");

        UpdateTableDB("sets", myDic, " WHERE idSets=" + id);
    }

    /* Установить активный набор по id и локали */
    public void SetActiveSets(int id, int lang)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();

        //disable all sets
        myDic.Add("setActive", "0");
        // Clears only the currently active set of that language; sets with setActive=2 stay as
        // they are and remain the fallback in GetActiveIdSets.
        UpdateTableDB("sets", myDic, " WHERE setActive=1 and idLang=" + lang);
        myDic.Clear();

        //set one true
        if (id < 2147480000)
        {
            // Default ids at or above 2147480000 are never set to 1, so choosing one leaves the
            // language with no setActive=1 set and GetActiveIdSets falls back to setActive=2.
            myDic.Add("setActive", "1");
            UpdateTableDB("sets", myDic, " WHERE idSets=" + id + " and idLang=" + lang);
        }
    }

    /* Получить статус музыкального оформления */
    public int GetIsMusic()
    {
        int retValue = 0;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("isMusic");
        retSql = SelectTableDB("setting", tableField.ToArray());
        // Returns 0 when the setting table is empty; a non-numeric value makes Int32.Parse throw.
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            retValue = Int32.Parse(retSql[0][tableField[0]]);
        }


        return retValue;
    }

    /* Получить статус вывода инструкции при запуске приложения */
    public int GetIsReadmeOn()
    {
        int retValue = 0;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("isReadmeOn");
        retSql = SelectTableDB("setting", tableField.ToArray());
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            retValue = Int32.Parse(retSql[0][tableField[0]]);
        }

        return retValue;
    }

    /* Получить id активного набора в текущей локали*/
    public CheckQuestionVersion GetActiveSets()
    {
        CheckQuestionVersion sqlTable = new CheckQuestionVersion();
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("idSets");
        tableField.Add("titleSets");
        tableField.Add("idLang");
        tableField.Add("version");
        tableField.Add("setActive");
        // Unlike GetActiveIdSets this ignores language and visible and takes the first set with
        // setActive=1. If none is found the returned object keeps its default field values.
        retSql = SelectTableDB("sets", tableField.ToArray(), " WHERE  setActive=1 LIMIT 1");

        if (retSql.Count > 0)
        {
            sqlTable.id_sets = retSql[0][tableField[0]];
            sqlTable.lang = retSql[0][tableField[2]];
            sqlTable.version = retSql[0][tableField[3]];
            sqlTable.active = retSql[0][tableField[4]];
            sqlTable.title_sets = retSql[0][tableField[1]];
        }

        return sqlTable;
    }

    /* Получить текущую активную локаль */
    public int GetLocale()
    {
        Debug.Log("GetLocale:");
        // -1 is returned when no setting row exists, which lets a caller tell "never saved" apart
        // from a stored language value.
        int retValue = -1;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("language");
        retSql = SelectTableDB("setting", tableField.ToArray());
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            retValue = Int32.Parse(retSql[0][tableField[0]]);
        }

        return retValue;
    }

    /* Получить время повторного вывода окна RateUs */
    public ulong GetTimeRateUs()
    {
        ulong retValue = 0;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("timeRateUs");
        retSql = SelectTableDB("setting", tableField.ToArray());
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            // Parsed as an unsigned 64-bit number, matching the ulong written by UpdateTimeRateUs;
            // 0 when no row exists.
            retValue = UInt64.Parse(retSql[0][tableField[0]]);
        }

        return retValue;
    }

    /* Получить статус нажатия на кнопку окна RateUs */
    public bool GetRateUsClicked()
    {
        bool retValue = false;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("rateUsClicked");
        retSql = SelectTableDB("setting", tableField.ToArray());
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            // Stored as 0 or 1; any nonzero number reads as true.
            retValue = Convert.ToBoolean(Int32.Parse(retSql[0][tableField[0]]));
        }

        return retValue;
    }

    /* Получить статус окна помощи, т.е. было ли оно уже показано на данном устройстве */
    public int GetFirstHelpView()
    {
        int retValue = 0;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("firstHelpView");
        retSql = SelectTableDB("setting", tableField.ToArray());
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            retValue = Int32.Parse(retSql[0][tableField[0]]);
        }

        return retValue;
    }

    /*
     * Вставка новой игры данными об игроках и активном сете 
     * @param Player[1] playerArr - массив игроков
     */
    public void InsertGame(Player[] playerArr)
    {
        //delete unend game
        DeleteTableDB("game", "WHERE endGame='0'");
        // Before a new game starts, any unfinished game and all per-player progress rows are
        // removed, so at most one unfinished game exists after this call.
        TruncateTableDB("tempGame");

        Dictionary<string, string> myDic = new Dictionary<string, string>();

        //the number of players are limited to length of Player[1] array
        int activeSetsId = GetActiveIdSets();
        // Array index i selects the slot column: 0 to playerIdOne through 3 to playerIdFour.
        // Players past index 3 get no slot, though countPlayer still counts them.
        for (int i = 0; i < playerArr.Length; i++)
        {
            switch (i)
            {
                case 1:
                    myDic.Add("playerIdTwo", playerArr[i].playerIdDB.ToString());
                    break;
                case 2:
                    myDic.Add("playerIdThree", playerArr[i].playerIdDB.ToString());
                    break;
                case 3:
                    myDic.Add("playerIdFour", playerArr[i].playerIdDB.ToString());
                    break;
                case 0:
                    myDic.Add("playerIdOne", playerArr[i].playerIdDB.ToString());
                    break;
            }
        }

        myDic.Add("idSets", activeSetsId.ToString());
        myDic.Add("endGame", 0.ToString());
        myDic.Add("winnerPlayerId", 0.ToString());
        myDic.Add("countPlayer", playerArr.Count().ToString());
        myDic.Add("turnPlayer", 0.ToString());
        // typeGame stores StateManager's isSecondLine flag as 0 or 1.
        myDic.Add("typeGame", Convert.ToInt32(StateManager.instance.isSecondLine).ToString());
        InsertTableDB("game", myDic);
        myDic.Clear();
        List<string> valueUnknow = new List<string>();
        string[] cuestionField =
        {
            "idPlayer",
            "state",
            "wayPoint",
            "zooPassed"
        };

        // Each player starts with state Waiting, waypoint 0 and zooPassed 0.
        for (int i = 0; i < playerArr.Length; i++)
        {
            Debug.Log("tempGame::Insert" + i);
            valueUnknow.Add(playerArr[i].playerIdDB.ToString());
            valueUnknow.Add(((int)Player.CurrentState.Waiting).ToString());
            valueUnknow.Add("0");
            valueUnknow.Add("0");
        }

        Debug.Log("tempGame::Insert");
        // All players' starting rows go in one batched statement, four values per player in
        // cuestionField order.
        InsertOrReplaceArrayTableDB("tempGame", cuestionField, valueUnknow.ToArray());
        valueUnknow.Clear();
    }

    /*
     * Запись об игроке выигравшем этам игру, недоработана в связи с не использованием
     */
    public void InsertGameWinner(int idPlayer)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();

        myDic.Add("winnerPlayerId", idPlayer.ToString());
        myDic.Add("endGame", 1.ToString());
        // Marks every unfinished game as ended with the given winner.
        UpdateTableDB("game", myDic, "WHERE endGame='0'");
    }

    /// <summary>
    /// Stores one answer of a player in a game; isAnswer is always written as 0 and the three flags
    /// are stored as the ints passed in.
    /// </summary>
    public void InsertPlayerAnswer(int idQuestion, int idPlayer, int idGame, int correct, int inCorrectOne
                                   , int inCorrectTwo)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();

        myDic.Add("idQuestion", idQuestion.ToString());
        myDic.Add("idPlayer", idPlayer.ToString());
        myDic.Add("isAnswer", 0.ToString());
        myDic.Add("idGame", idGame.ToString());
        myDic.Add("isCorrect", correct.ToString());
        myDic.Add("isIncorrectOne", inCorrectOne.ToString());
        myDic.Add("isIncorrectTwo", inCorrectTwo.ToString());

        InsertTableDB("playerAnswer", myDic);
    }

    /// <summary>
    /// Saves each player's state, waypoint number and zoo flag (as 0 or 1) in one statement;
    /// whether existing rows are replaced depends on the unique keys of the tempGame table.
    /// </summary>
    public void InsertOrReplaceTempGame(List<Player> player)
    {
        List<string> valueUnknow = new List<string>();
        string[] cuestionField =
        {
            "idPlayer",
            "state",
            "wayPoint",
            "zooPassed"
        };

        string tableName = "tempGame";
        for (int i = 0; i < player.Count; i++)
        {
            valueUnknow.Add(player[i].playerIdDB.ToString());
            valueUnknow.Add(((int) player[i].state).ToString());
            valueUnknow.Add(player[i].waypoint.number.ToString());
            valueUnknow.Add(Convert.ToInt32(player[i].zooShown).ToString());
        }

        InsertOrReplaceArrayTableDB(tableName, cuestionField, valueUnknow.ToArray());
        valueUnknow.Clear();
    }

    /// <summary>
    /// Returns the saved progress of one player, or an empty dictionary when none exists.
    /// </summary>
    public Dictionary<string, string> LoadTempGame(int idPlayer)
    {
        Dictionary<string, string> dicTemp = new Dictionary<string, string>();

        string query = "SELECT state, wayPoint, zooPassed FROM tempGame " +
                       " WHERE idPlayer=" + idPlayer;
        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            // Expects at most one row per player; a second row would make Dictionary.Add throw on
            // the repeated key.
            dicTemp.Add("state", queryFor.GetUniversal("state"));
            dicTemp.Add("wayPoint", queryFor.GetUniversal("wayPoint"));
            dicTemp.Add("zooPassed", queryFor.GetUniversal("zooPassed"));
        }

        queryFor.Release();

        return dicTemp;
    }

    /// <summary>
    /// Updates the unfinished game with the current turn, player count and line type, and with the
    /// set that GetActiveIdSets picks at the moment of saving.
    /// </summary>
    public void UpdateSaveGameData(int countPlayer, int isSecondLine, int turn)
    {
        Dictionary<string, string> myDic = new Dictionary<string, string>();

        myDic.Add("typeGame", isSecondLine.ToString());
        myDic.Add("turnPlayer", turn.ToString());
        myDic.Add("countPlayer", countPlayer.ToString());
        myDic.Add("idSets", GetActiveIdSets().ToString());

        UpdateTableDB("game", myDic, "WHERE endGame='0'");
    }

    /// <summary>
    /// Returns the first unfinished game's data, or an empty dictionary when none exists.
    /// </summary>
    public Dictionary<string, string> LoadSaveGameData()
    {
        Dictionary<string, string> retValue = new Dictionary<string, string>();

        string query = "SELECT idGame, idSets, typeGame, turnPlayer, countPlayer FROM game " +
                       " WHERE endGame='0' LIMIT 1";
        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            int countPlayer = Convert.ToInt32(queryFor.GetUniversal("countPlayer"));
            int turnPlayer = Convert.ToInt32(queryFor.GetUniversal("turnPlayer"));
            retValue.Add("idGame", queryFor.GetUniversal("idGame"));
            retValue.Add("idSets", queryFor.GetUniversal("idSets"));
            retValue.Add("typeGame", queryFor.GetUniversal("typeGame"));
            retValue.Add("countPlayer", queryFor.GetUniversal("countPlayer"));

            // A stored turn beyond the player count wraps to 0; with countPlayer 3 and turnPlayer
            // 3, "0" is returned.
            retValue.Add("turnPlayer", turnPlayer >= countPlayer ? 0.ToString() : turnPlayer.ToString());
        }

        queryFor.Release();

        return retValue;
    }

    public void DeletePlayerAnswerGame(int idGame)
    {
        // Goes through the instance property, which reopens the database when the handle is null.
        instance.DeleteTableDB("playerAnswer", " WHERE idGame=" + idGame);
    }

    /* Проверка сохраненной игры */
    public bool GetSaveGame()
    {
        bool retValue = false;
        //game not ended
        int count = CountRowTableDB("game", null, "WHERE endGame='0'");
        // True when at least one unfinished game row exists.
        if (count > 0)
        {
            retValue = true; //Save game exist
        }

        return retValue;
    }

    /// <summary>
    /// Doubles each single quote so a value can sit inside a '...' SQL literal: O'Neil becomes
    /// O''Neil. Null stays null.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    //@for player name

    public List<string> GetFullPlayerNames(string firstName = null, string secondName = null, string thirdName = null)
    {
        List<string> valueArr = new List<string>();
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("namePlayer");
        // A null name concatenates as an empty string, so an omitted name becomes namePlayer!=''
        // and excludes only rows with an empty name.
        retSql = SelectTableDB("player", tableField.ToArray(), " WHERE " + tableField[0] + "!='" + EscapeSqlText(firstName) + "' " +
                                                               "AND " + tableField[0] + "!='" + EscapeSqlText(secondName) + "'" +
                                                               " AND " + tableField[0] + "!='" + EscapeSqlText(thirdName) + "'");
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            for (int i = 0; i < retSql.Count; i++)
            {
                valueArr.Add(retSql[i][tableField[0]]);
            }
        }

        return valueArr;
    }

    /// <summary>
    /// Returns every player id as text in the order the query returns them.
    /// </summary>
    public List<string> GetAllPlayerIds()
    {
        List<string> retValueArr = new List<string>();
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("idPlayer");
        retSql = SelectTableDB("player", tableField.ToArray());
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            for (int i = 0; i < retSql.Count; i++)
            {
                retValueArr.Add(retSql[i][tableField[0]]);
            }
        }

        return retValueArr;
    }

    /// <summary>
    /// Returns 0 when no player has that exact name.
    /// </summary>
    public int GetIdPlayerName(string playerName)
    {
        int playerId = 0;

        string query = "SELECT idPlayer FROM player " +
                       " WHERE namePlayer='" + EscapeSqlText(playerName) + "' LIMIT 1";

        Debug.Log(query);

        SQLiteQuery queryFor = new SQLiteQuery(db, query);
        while (queryFor.Step())
        {
            playerId = queryFor.GetInteger("idPlayer");
        }

        queryFor.Release();

        return playerId;
    }

    //@for RestorePlayer
    /*
     * Определение имени последнего игрока, по его номеру 
     * @tableName game
     * @tableName player
     */
    public string GetLastPlayerNameByNumber(int numberPlayer)
    {
        string retValue = null;
        string whereValue = null;
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        // Maps the slot number to a game column: 1, 2 and 3 pick the second to fourth slot, and
        // any other value, including 0, picks the first.
        switch (numberPlayer)
        {
            case 1:
                whereValue = "game.playerIdTwo";
                break;
            case 2:
                whereValue = "game.playerIdThree";
                break;
            case 3:
                whereValue = "game.playerIdFour";
                break;
            default:
                whereValue = "game.playerIdOne";
                break;
        }

        tableField.Add("namePlayer");
        // The JOIN clause is passed as endQuery and lands right after FROM player, so only the
        // player in that slot of an unfinished game is selected; null when there is none.
        retSql = SelectTableDB("player", tableField.ToArray(), " JOIN game ON player.idPlayer=" + whereValue +
                                                               " and game.endGame=0");
        if (retSql.Count > 0 && retSql[0].ContainsKey(tableField[0]))
        {
            retValue = retSql[0][tableField[0]];
        }

        return retValue;
    }

    /*
     * Выборка всех предметов, прошедших все игры и не удаленных игроком
     */
    public List<Dictionary<string, string>> GetItemsPlayer(int idPlayer)
    {
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("idPlayer");
        tableField.Add("idItem");
        tableField.Add("countItem");
        tableField.Add("typeItem");
        // Returns all item rows of the player with the four columns keyed by name; the list is
        // empty when the player has none.
        retSql = SelectTableDB("items", tableField.ToArray(), " WHERE idPlayer=" + idPlayer);

        return retSql;
    }

    /*
     * Проверка существует ли данное имя игрока в системе
     * @param name
     */
    public bool ExistPlayerName(string name)
    {
        bool retValue = false;
        //count row player search data

        int count;

        // The name is quote-escaped and matched exactly.
        string query = "WHERE namePlayer='" + EscapeSqlText(name) + "'";
        count = CountRowTableDB("player", null, query);
        if (count > 0)
        {
            retValue = true;
        }

        return retValue;
    }

    public void InsertPlayerName(string name)
    {
        Dictionary<string, string> dicTable = new Dictionary<string, string>();
        dicTable.Clear();
        dicTable.Add("namePlayer", name);
        InsertTableDB("player", dicTable);
    }

    /// <summary>
    /// All four columns are always written, so a parameter left at its default stores -1 (or a null
    /// name) instead of keeping the old value.
    /// </summary>
    public void UpdatePlayer(int idPlayer = -1, int sex = -1, int difficulty = -1,
                             int colorId = -1, string playerName = null)
    {
        Dictionary<string, string> dicTable = new Dictionary<string, string>();
        dicTable.Add("namePlayer", playerName);
        dicTable.Add("sex", sex.ToString());
        dicTable.Add("color", colorId.ToString());
        dicTable.Add("difficulty", difficulty.ToString());

        UpdateTableDB("player", dicTable, " WHERE idPlayer=" + idPlayer);
    }

    public int[] GetIDLastPlayers()
    {
        int retInt;
        List<int> playersDID = new List<int>();
        string query = "SELECT playerIdOne, playerIdTwo, playerIdThree," +
                       " playerIdFour FROM game  WHERE endGame=0";
        Debug.Log(query);
        // The count is checked first so Step and the reads run only when an unfinished game
        // exists.
        if (CountRowTableDB("game", null, "WHERE endGame=0") > 0)
        {
            SQLiteQuery queryFor = new SQLiteQuery(db, query);
            queryFor.Step();
            retInt = queryFor.GetInteger("playerIdOne");
            // Slots holding 0 or less are left out, so the result has one id per filled slot in
            // slot order.
            if (retInt > 0)
            {
                playersDID.Add(retInt);
            }

            retInt = queryFor.GetInteger("playerIdTwo");
            if (retInt > 0)
            {
                playersDID.Add(retInt);
            }

            retInt = queryFor.GetInteger("playerIdThree");
            if (retInt > 0)
            {
                playersDID.Add(retInt);
            }

            retInt = queryFor.GetInteger("playerIdFour");
            if (retInt > 0)
            {
                playersDID.Add(retInt);
            }

            queryFor.Release();
        }

        return playersDID.ToArray();
    }

    public Dictionary<string, string> GetInfoLoadPlayer(int idPlayer)
    {
        Dictionary<string, string> playerInfo = GetInfoLastPlayer(idPlayer);
        Dictionary<string, string> tempInfo = LoadTempGame(idPlayer);
        // Merges player data and saved progress into one dictionary; on a shared key the player
        // value is kept, since it comes first and First() picks it.
        Dictionary<string, string> retValue =
            playerInfo.Concat(tempInfo).GroupBy(d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);
        return retValue;
    }

    public Dictionary<string, string> GetInfoLastPlayer(int idPlayer)
    {
        List<string> tableField = new List<string>();
        List<Dictionary<string, string>> retSql = new List<Dictionary<string, string>>();

        tableField.Add("idPlayer");
        tableField.Add("namePlayer");
        tableField.Add("sex");
        tableField.Add("color");
        tableField.Add("difficulty");
        retSql = SelectTableDB("player", tableField.ToArray(), " WHERE idPlayer=" + idPlayer);

        // Throws when no player has that id, because the list is then empty.
        return retSql[0];
    }

    /// <summary>
    /// Closes the shared handle when the component is destroyed, as OnApplicationQuit also does;
    /// both call Close on the same db.
    /// </summary>
    void OnDestroy()
    {
        DbClose();
    }
}
