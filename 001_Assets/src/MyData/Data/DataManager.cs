/*
 * Builds, fills and reads a set of game data tables in SQLite from query text, all through static
 * state that every caller shares. Setup runs drop, create and insert query files read from disk
 * next to Application.dataPath, in that order. Reads work differently: each takes one query text
 * per table from Resources, caches it by path, and hands it with a row factory delegate to an
 * executer that is created on first use. Lookups split by key count into whole table, one, two or
 * three keys, plus partial-key forms that return every matching row. The connection, query cache
 * and executers are static fields, so one set serves all scenes and callers.
 */
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using LitJson;
using UnityEngine.UI;

namespace MyData.Data
{
    /// <summary>
    /// The MonoBehaviour side supplies the instance_ handle and the OnDisable hook. Every query
    /// method is static and runs without a DataManager in the scene.
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this to the component that woke most recently, so with several DataManager
        /// objects the last one to wake wins. Nothing in this class clears it.
        /// </summary>
        public static DataManager instance_ = null;

        /// <summary>
        /// Awake sets this to false. The private setter means only this class can change it.
        /// </summary>
        public bool IsInit { get; private set; }

        /// <summary>
        /// Awake runs before Start, so other components can read instance_ from their Start
        /// methods. It does not open the database; OpenDb and OpenDB do that when first called.
        /// </summary>
        void Awake()
        {
            instance_ = this;
            IsInit = false;
        }

        /// <summary>
        /// Rebuilds the database from query files on disk. Drop runs first so the old tables are
        /// gone, then create, then insert, because the inserts target the tables the create step
        /// makes. A stage whose directory has no .txt file returns without running anything, so an
        /// empty drop folder does not stop the create and insert stages.
        /// </summary>
        public static void Init()
        {
            DropAllTables();
            CreateAllTables();
            InsertAllDatas();
        }

        /// <summary>
        /// Caches query text, keyed by folder plus file name. Entries are added once and never
        /// removed, so a changed resource is not read again while this static state lives.
        /// </summary>
        static Dictionary<string, string> queryDic_ = new Dictionary<string, string>();
        

        /// <summary>
        /// Returns the Resources text for folder + filename. The asset is read once, and later
        /// calls are served from queryDic_. A missing asset is logged and returns null without
        /// being cached, so every later call for that path tries Resources.Load again.
        /// </summary>
        static private string LoadText(string _folder, string _filename)
        {
            // No separator is inserted between the two parts, so the folder value must carry its
            // own trailing slash. For example, folder "A/" and name "T" give "A/T", while "A" and
            // "T" give "AT".
            var filePath = _folder + _filename;

            if (!queryDic_.ContainsKey(filePath))
            {
                // Resources.Load takes a path relative to a Resources folder, written without the
                // file extension. Asking for TextAsset means only an asset of that type is
                // returned.
                var asset = Resources.Load(filePath, typeof(TextAsset));
                if (asset == null)
                {
                    Debug.Log("Not found textAsset. path : " + filePath);
                    return null;
                }
                // Load was asked for a TextAsset, so the as-cast matches the type of the loaded
                // object.
                var qffText = asset as TextAsset;

                // The ContainsKey test above guards this Add, so this path never adds a duplicate
                // key.
                queryDic_.Add(filePath, qffText.text);
            }

            // The fresh path and the cached path both return through the dictionary, so callers
            // get the same stored string every time.
            return queryDic_[filePath];
        }

        /// <summary>
        /// Returns the contents, not the paths, of every .txt file directly inside the given
        /// directory, or null when there are none. The directory is taken relative to the parent of
        /// Application.dataPath, so this reads loose files from disk rather than from Resources.
        /// </summary>
        static private string[] LoadAllTextFiles(string _directoryPath)
        {
            // Application.dataPath has no trailing slash, so "/../" steps up to its parent. The
            // directory argument is appended right after that final slash.
            var rootPath = Application.dataPath + "/../";
            
            // The log shows the full resolved directory, which helps when Init finds no files.
            Debug.Log("DataManager: Loading Text Files Path : " + rootPath + _directoryPath);
            // Directory.GetFiles with a pattern searches only the top directory. If the directory
            // does not exist it throws DirectoryNotFoundException instead of returning an empty
            // array, and that exception passes out through Init.
            var filesPaths = Directory.GetFiles(rootPath + _directoryPath, "*.txt");

            // GetFiles gives an empty array, never null, when nothing matches, so the Length test
            // is the branch that fires. Callers treat the null this returns as having nothing to
            // run.
            if (filesPaths == null || filesPaths.Length == 0)
            {
                Debug.LogWarning("DataManager: No Text Files. path : " + _directoryPath);
                return null;
            }

            // File.ReadAllText turns each path into its full text, so the array holds query
            // strings in the order GetFiles listed the paths. No sort is applied, so that order
            // comes from the file system.
            var validFilePaths = Array.ConvertAll(filesPaths, File.ReadAllText);

            return validFilePaths;
        }

        /// <summary>
        /// Runs every create-table query file through one SQECreateTable instance, one file per
        /// Execute call.
        /// </summary>
        public static void CreateAllTables()
        {
            var sqliteQeuryExcuter = new SQECreateTable();
            // The create queries come from disk through LoadAllTextFiles, not from the Resources
            // cache used by the reads.
            var textFiles = LoadAllTextFiles(Common.CreateTableQueryResourcesDirectoryPath);

            // Null or empty means the directory had no .txt file. Nothing is created and no error
            // is raised here.
            if (textFiles == null || textFiles.Length <= 0)
            {
                return;
            }
            // Each file is run as a whole text, so one file can hold one query or several.
            for (int i = 0; i < textFiles.Length; i++)
            {
                sqliteQeuryExcuter.Execute(textFiles[i]);
            }
        }
       
        /// <summary>
        /// Uses the same loop as CreateAllTables, but with SQEDropTable and the drop directory.
        /// Init calls it before the create step.
        /// </summary>
        public static void DropAllTables()
        {
            var sqliteQeuryExcuter = new SQEDropTable();

            var textFiles = LoadAllTextFiles(Common.DropTableQueryResourcesDirectoryPath);

            if( textFiles == null || textFiles.Length <= 0 )
            {
                return;
            }
            for( int i = 0; i < textFiles.Length; i++ )
            {
                sqliteQeuryExcuter.Execute( textFiles[i] );
            }
        }

        /// <summary>
        /// Runs every insert query file through one SQEInsert, one file per call.
        /// </summary>
        public static void InsertAllDatas()
        {
            var sqliteQeuryExcuter = new SQEInsert();
            var textFiles = LoadAllTextFiles(Common.InsertQueryResourcesDirectoryPath);

            if (textFiles == null || textFiles.Length <= 0)
            {
                return;
            }
            for (int i = 0; i < textFiles.Length; i++)
            {
                // The second argument is empty here, while InsertTable passes a data asset's text
                // in that slot. The files in this directory therefore run with no separate data
                // text.
                sqliteQeuryExcuter.Execute(textFiles[i], string.Empty);
            }
        }

        /// <summary>
        /// Runs every select query file from the select directory in turn. The results of Execute
        /// are not kept, and nothing is returned to the caller.
        /// </summary>
        public static void SelectAllDatas()
        {
            var sqliteQeuryExcuter = new SQESelect();
            var textFiles = LoadAllTextFiles(Common.SelectQueryResourcesDirectoryPath);

            if (textFiles == null || textFiles.Length <= 0)
            {
                return;
            }
            for (int i = 0; i < textFiles.Length; i++)
            {
                sqliteQeuryExcuter.Execute(textFiles[i]);
            }
        }

        /// <summary>
        /// GetDatas or GetDatas_Old creates this on first use, and every later whole-table read
        /// reuses it.
        /// </summary>
        static SQESelect selectSqliteQeuryExcuter_ = null;

        /// <summary>
        /// Reads a whole table. It loads the select query named _dataName, then the executer builds
        /// each row with _getDataInstanceDelegate and returns the rows as the base AData type. The
        /// typed Get...s wrappers below copy this array into a typed one.
        /// </summary>
        static public AData[] GetDatas(string _dataName, SQESelect.GetDataInstanceDelegate _getDataInstanceDelegate)
        {
            if (selectSqliteQeuryExcuter_ == null)
            {
                selectSqliteQeuryExcuter_ = new SQESelect();
            }

            // This query text comes through the Resources cache, unlike the setup queries read
            // from disk. A missing asset gives a null query, which goes straight to Execute.
            var datasQuery = LoadText(Common.SelectQueryResourcesDirectoryPath, _dataName);
            AData[] datas = selectSqliteQeuryExcuter_.Execute(datasQuery, _getDataInstanceDelegate);

            return datas;
        }

        /// <summary>
        /// Exact lookup for tables with one key. C# picks this overload from the SQESelectSingleKey
        /// delegate type and the single key argument.
        /// </summary>
        static public AData GetData(string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            return GetSingleKeyData(Common.SelectSingleKeyQueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1);
        }

        /// <summary>
        /// Reports whether a row exists for _key. It builds the SQL itself from the single-key
        /// query template and the shared OpenDb connection, without going through
        /// SQESelectSingleKey, then checks whether one Step lands on a row.
        /// </summary>
        public static bool ContainKey(string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key)
        {
            var datasQuery = LoadText(Common.SelectSingleKeyQueryResourcesDirectoryPath, _dataName);
            var db_ = OpenDb();

            ASingleKeyData singleKeyData = null;
            singleKeyData = _getDataInstanceDelegate() as ASingleKeyData;

            // Turns the key into the text that fills the query template.
            string _key1 = null;
            // An enum key becomes its numeric value; for example, a member whose value is 3
            // becomes "3". Unboxing to int needs the enum's underlying type to be int, or the cast
            // throws InvalidCastException.
            if (_key is System.Enum)
            {
                _key1 = ((int)_key).ToString();
            }
            else if (_key is string)
            {
                // A string key has its single quotes doubled and is wrapped in double quotes; for
                // example, it's becomes "it''s".
                _key1 = string.Format("\"{0}\"", ((string)_key).Replace("'", "''"));
            }
            else
            {
                // Any other key, such as an int, uses ToString, so 42 becomes "42".
                _key1 = _key.ToString();
            }

            // The key text fills the {0} placeholder of the loaded template. Any other brace in
            // the template must be doubled, or string.Format throws FormatException.
            datasQuery = string.Format(datasQuery, _key1);
            // Every double quote is then removed from the whole query, including the pair added
            // around a string key. So "it''s" ends up as it''s in the final SQL, and any double
            // quotes written in the template itself are removed as well.
            datasQuery = datasQuery.Replace("\"", string.Empty);

            // Prepares the query on the shared connection that OpenDb returned above.
            var sqliteQuery = new SQLiteQuery(db_, datasQuery);

            // Only one Step is taken, because an existence check needs no more than the first row.
            sqliteQuery.Step();

            // The check is read before Release, because the query object is not used after it is
            // released.
            var isContain = sqliteQuery.IsVailed();

            // Release frees the prepared query. The shared connection stays open for later calls.
            sqliteQuery.Release();

            return isContain;
        }

        /// <summary>
        /// Partial-key lookups that return every row matching one key; the suffix picks the query
        /// directory. The typed callers pass their first key to _1_of_N, their second to _2_of_N
        /// and so on. For example, GetMST_ITEM_id uses _1_of_2 and GetMST_ITEM_item_kind uses
        /// _2_of_2.
        /// </summary>
        public static AData[] GetSingleKeyData_1_of_2(string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            return GetSingleKeyDataForMulti(Common.SelectSingleKey_1_of_2_QueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1);
        }

        /// <summary>
        /// Same as the _1_of_2 form, but loads the query for the second key of a two-key table.
        /// </summary>
        public static AData[] GetSingleKeyData_2_of_2(string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            return GetSingleKeyDataForMulti(Common.SelectSingleKey_2_of_2_QueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1);
        }

        /// <summary>
        /// Three-key tables use _1_of_3 to _3_of_3 in key order, the same order the three-key
        /// GetData takes them. For MST_QUEST that order is id, kind, location.
        /// </summary>
        public static AData[] GetSingleKeyData_1_of_3(string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            return GetSingleKeyDataForMulti(Common.SelectSingleKey_1_of_3_QueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1);
        }

        /// <summary>
        /// Second position of three. GetMST_QUEST_kind sends kind here, and
        /// Getmst_product_price_google_id sends a string here.
        /// </summary>
        public static AData[] GetSingleKeyData_2_of_3(string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            return GetSingleKeyDataForMulti(Common.SelectSingleKey_2_of_3_QueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1);
        }

        /// <summary>
        /// Third position of three. Gettutorial_step_StepGroup and the apple id accessors use it.
        /// </summary>
        public static AData[] GetSingleKeyData_3_of_3(string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            return GetSingleKeyDataForMulti(Common.SelectSingleKey_3_of_3_QueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1);
        }

        /// <summary>
        /// Two-of-three lookups. The names 1_2, 1_3 and 2_3 say which key positions are matched,
        /// and the two arguments arrive in that order. For example, GetMST_QUEST_kind_location
        /// passes kind, then location, to _2_3_of_3.
        /// </summary>
        public static AData[] GetDoubleKeyData_1_2_of_3(string _dataName, SQESelectDoubleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2)
        {
            return GetDoubleKeyDataForMulti(Common.SelectDoubleKey_1_2_of_3_QueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1, _key2);
        }

        /// <summary>
        /// Matches the first and third keys and leaves the second key free.
        /// </summary>
        public static AData[] GetDoubleKeyData_1_3_of_3(string _dataName, SQESelectDoubleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2)
        {
            return GetDoubleKeyDataForMulti(Common.SelectDoubleKey_1_3_of_3_QueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1, _key2);
        }

        /// <summary>
        /// Matches the second and third keys and leaves the first key free.
        /// </summary>
        public static AData[] GetDoubleKeyData_2_3_of_3(string _dataName, SQESelectDoubleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2)
        {
            return GetDoubleKeyDataForMulti(Common.SelectDoubleKey_2_3_of_3_QueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1, _key2);
        }

        /// <summary>
        /// Exact lookup for two-key tables. C# picks this overload over the other GetData forms
        /// from the SQESelectDoubleKey delegate type and the two key arguments.
        /// </summary>
        static public AData GetData(string _dataName, SQESelectDoubleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2)
        {
            return GetDoubleKeyData(Common.SelectDoubleKeyQueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1, _key2);
        }

        /// <summary>
        /// Exact lookup for three-key tables. It is reached whenever a typed accessor passes a
        /// SQESelectTripleKey delegate with three keys.
        /// </summary>
        static public AData GetData(string _dataName, SQESelectTripleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2, object _key3)
        {
            return GetTripleKeyData(Common.SelectTripleKeyQueryResourcesDirectoryPath, _dataName, _getDataInstanceDelegate, _key1, _key2, _key3);
        }

        /// <summary>
        /// One executer per key count. Each is created on first use, and the exact and ForMulti
        /// paths for that key count share it.
        /// </summary>
        static SQESelectSingleKey sqliteQeuryExcuter_SingleKey_ = null;
        static SQESelectDoubleKey sqliteQeuryExcuter_DoubleKey_ = null;
        static SQESelectTripleKey sqliteQeuryExcuter_TripleKey_ = null;

        /// <summary>
        /// Loads the query from the given directory and runs it with one key, returning a single
        /// row object. The directory parameter lets GetData and GetData_Old share this code with
        /// different paths.
        /// </summary>
        static public ASingleKeyData GetSingleKeyData(string _queryResourcesDirectoryPath, string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key)
        {
            if (sqliteQeuryExcuter_SingleKey_ == null)
            {
                sqliteQeuryExcuter_SingleKey_ = new SQESelectSingleKey();
            }

            var datasQuery = LoadText(_queryResourcesDirectoryPath, _dataName);
            ASingleKeyData retSingleKeyQueryExcuterData = sqliteQeuryExcuter_SingleKey_.Execute(datasQuery, _getDataInstanceDelegate, _key);

            return retSingleKeyQueryExcuterData;
        }

        /// <summary>
        /// Loads the query the same way as GetSingleKeyData but calls ExecuteForMulti. That returns
        /// an array, so a key matching many rows gives all of them.
        /// </summary>
        static public AData[] GetSingleKeyDataForMulti(string _queryResourcesDirectoryPath, string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key)
        {
            if (sqliteQeuryExcuter_SingleKey_ == null)
            {
                sqliteQeuryExcuter_SingleKey_ = new SQESelectSingleKey();
            }

            var datasQuery = LoadText(_queryResourcesDirectoryPath, _dataName);
            AData[] retSingleKeyQueryExcuterData = sqliteQeuryExcuter_SingleKey_.ExecuteForMulti(datasQuery, _getDataInstanceDelegate, _key);

            return retSingleKeyQueryExcuterData;
        }

        /// <summary>
        /// Two-key exact lookup. It shares sqliteQeuryExcuter_DoubleKey_ with the ForMulti form
        /// below.
        /// </summary>
        static public ADoubleKeyData GetDoubleKeyData(string _queryResourcesDirectoryPath, string _dataName, SQESelectDoubleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2)
        {
            if (sqliteQeuryExcuter_DoubleKey_ == null)
            {
                sqliteQeuryExcuter_DoubleKey_ = new SQESelectDoubleKey();
            }

            var datasQuery = LoadText(_queryResourcesDirectoryPath, _dataName);
            ADoubleKeyData retDoubleKeyQueryExcuterData = sqliteQeuryExcuter_DoubleKey_.Execute(datasQuery, _getDataInstanceDelegate, _key1, _key2);

            return retDoubleKeyQueryExcuterData;
        }

        /// <summary>
        /// Two-key partial lookup on a three-key table that returns every match. The directory
        /// decides which two key positions the arguments fill.
        /// </summary>
        static public AData[] GetDoubleKeyDataForMulti(string _queryResourcesDirectoryPath, string _dataName, SQESelectDoubleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2)
        {
            if (sqliteQeuryExcuter_DoubleKey_ == null)
            {
                sqliteQeuryExcuter_DoubleKey_ = new SQESelectDoubleKey();
            }

            var datasQuery = LoadText(_queryResourcesDirectoryPath, _dataName);
            AData[] retDoubleKeyQueryExcuterData = sqliteQeuryExcuter_DoubleKey_.ExecuteForMulti(datasQuery, _getDataInstanceDelegate, _key1, _key2);

            return retDoubleKeyQueryExcuterData;
        }

        /// <summary>
        /// Three-key exact lookup, used by every three-argument GetData call, such as the one in
        /// GetMST_QUEST.
        /// </summary>
        static public ATripleKeyData GetTripleKeyData(string _queryResourcesDirectoryPath, string _dataName, SQESelectTripleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2, object _key3)
        {
            if (sqliteQeuryExcuter_TripleKey_ == null)
            {
                sqliteQeuryExcuter_TripleKey_ = new SQESelectTripleKey();
            }

            var datasQuery = LoadText(_queryResourcesDirectoryPath, _dataName);
            ATripleKeyData retTripleKeyQueryExcuterData = sqliteQeuryExcuter_TripleKey_.Execute(datasQuery, _getDataInstanceDelegate, _key1, _key2, _key3);

            return retTripleKeyQueryExcuterData;
        }

        /// <summary>
        /// The single shared connection. ContainKey uses it, and so does any caller of OpenDb or
        /// OpenDB. Null means it is closed or not yet opened.
        /// </summary>
        static SQLiteDB db_ = null;

        /// <summary>
        /// Opens the database file at Common.DbFilePath on the first call and returns the same
        /// connection on later calls. If opening fails, it logs, closes the failed object and
        /// returns null, leaving db_ null so the next call tries again.
        /// </summary>
        static public SQLiteDB OpenDb()
        {
            if (db_ == null)
            {
                UnityEngine.Debug.Log("OpenDb");
                db_ = new SQLiteDB();

                try
                {
                    db_.Open(Common.DbFilePath);
                    db_.Open(Common.DbFilePath);
                    UnityEngine.Debug.Log("OPenDB :: " + Common.DbFilePath);
                }
                catch (Exception e)
                {
                    // LogException keeps the exception's stack trace, and the next line names the
                    // path that was being opened.
                    UnityEngine.Debug.LogException(e);
                    UnityEngine.Debug.Log("OPenDB Failed :: " + Common.DbFilePath);
                    // The failed object is closed and dropped, so a later call starts with a fresh
                    // SQLiteDB.
                    db_.Close();
                    db_ = null;
                }
            }
            return db_;
        }

        /// <summary>
        /// Opens the database from a byte image held in memory instead of a file. Both open methods
        /// check db_ first, so whichever runs first decides the source. Once a connection exists,
        /// bytes passed later are ignored until ClearDB resets it.
        /// </summary>
        static public SQLiteDB OpenDB(byte[] bytes)
        {
            if (db_ == null)
            {
                UnityEngine.Debug.Log("OpenDB");
                db_ = new SQLiteDB();

                try
                {
                    // The bytes are copied into a growable MemoryStream, so the caller's array is
                    // not referenced after the copy.
                    var ms = new MemoryStream();
                    ms.Write(bytes, 0, bytes.Length);
                    // The stream is opened under the name "stream2". No other method here uses
                    // that name.
                    db_.OpenStream("stream2", ms);
                    UnityEngine.Debug.Log("OPenDB :: " + bytes.Length);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                    UnityEngine.Debug.Log("OPenDB Failed :: " + Common.DbFilePath);
                    db_.Close();
                    db_ = null;
                }
            }
            return db_;
        }

        /// <summary>
        /// Closes and forgets the shared connection, so the next OpenDb or OpenDB call opens a new
        /// one, for example to switch from the file to a byte image. The query cache and executers
        /// are left as they are.
        /// </summary>
        public static void ClearDB()
        {
            if (db_ != null)
            {
                db_.Close();
                db_ = null;
            }
        }

        /// <summary>
        /// Unity calls this when the component is disabled or destroyed. Because db_ is static,
        /// this closes the connection for every caller, not only this component, and the next open
        /// call reopens it.
        /// </summary>
        void OnDisable()
        {
            if (db_ != null)
            {
                db_.Close();
                db_ = null;
            }
        }

	    /// <summary>
	    /// Typed whole-table accessor. Each Get...s method below has this shape: pass the table
	    /// name and its row factory, then copy the rows into a typed array.
	    /// </summary>
	    public static Description_Mail[] GetDescription_Mails()
	    {
		    // The name here is the query file name looked up under the select directory.
		    // GetInstance is the factory the executer calls to make a row object.
		    AData[] datas = GetDatas("Description_Mail", Description_Mail.GetInstance);
		    Description_Mail[] rets = new Description_Mail[datas.Length];
		    // Array.Copy casts each element to Description_Mail and throws InvalidCastException if
		    // any row object has another type. An empty result gives an empty typed array.
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Typed single-row accessor. The int key selects the single-key GetData overload through
	    /// the delegate type.
	    /// </summary>
	    public static Description_Mail GetDescription_Mail(int _msg_index)
	    {
		    AData data = GetData("Description_Mail", Description_Mail.GetInstance, _msg_index);
		    
		    // A null from GetData returns early. Otherwise the as-cast below gives null only if
		    // the row is some other AData type.
		    if(data == null)
		    {
			    return null;
		    }

		    return data as Description_Mail;
	    }


	    public static MST_BOAST_REWARD[] GetMST_BOAST_REWARDs()
	    {
		    AData[] datas = GetDatas("MST_BOAST_REWARD", MST_BOAST_REWARD.GetInstance);
		    MST_BOAST_REWARD[] rets = new MST_BOAST_REWARD[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// The same pattern keyed by one int id. Reward tables such as this one differ only in
	    /// table name and row type.
	    /// </summary>
	    public static MST_BOAST_REWARD GetMST_BOAST_REWARD(int _id)
	    {
		    AData data = GetData("MST_BOAST_REWARD", MST_BOAST_REWARD.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_BOAST_REWARD;
	    }


	    public static MST_BOOKING_REWARD[] GetMST_BOOKING_REWARDs()
	    {
		    AData[] datas = GetDatas("MST_BOOKING_REWARD", MST_BOOKING_REWARD.GetInstance);
		    MST_BOOKING_REWARD[] rets = new MST_BOOKING_REWARD[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_BOOKING_REWARD GetMST_BOOKING_REWARD(int _id)
	    {
		    AData data = GetData("MST_BOOKING_REWARD", MST_BOOKING_REWARD.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_BOOKING_REWARD;
	    }


	    public static MST_CBT_REWARD[] GetMST_CBT_REWARDs()
	    {
		    AData[] datas = GetDatas("MST_CBT_REWARD", MST_CBT_REWARD.GetInstance);
		    MST_CBT_REWARD[] rets = new MST_CBT_REWARD[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_CBT_REWARD GetMST_CBT_REWARD(int _id)
	    {
		    AData data = GetData("MST_CBT_REWARD", MST_CBT_REWARD.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_CBT_REWARD;
	    }


	    public static MST_CLEAR_REWARD[] GetMST_CLEAR_REWARDs()
	    {
		    AData[] datas = GetDatas("MST_CLEAR_REWARD", MST_CLEAR_REWARD.GetInstance);
		    MST_CLEAR_REWARD[] rets = new MST_CLEAR_REWARD[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// The stage number fills the same single-key query slot that id fills in the other tables.
	    /// </summary>
	    public static MST_CLEAR_REWARD GetMST_CLEAR_REWARD(int _stage)
	    {
		    AData data = GetData("MST_CLEAR_REWARD", MST_CLEAR_REWARD.GetInstance, _stage);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_CLEAR_REWARD;
	    }


	    public static MST_CONFIG[] GetMST_CONFIGs()
	    {
		    AData[] datas = GetDatas("MST_CONFIG", MST_CONFIG.GetInstance);
		    MST_CONFIG[] rets = new MST_CONFIG[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// MST_CONFIG rows are also found by one int id through the single-key directory.
	    /// </summary>
	    public static MST_CONFIG GetMST_CONFIG(int _id)
	    {
		    AData data = GetData("MST_CONFIG", MST_CONFIG.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_CONFIG;
	    }


	    public static MST_DAILYRUBY_REWARD[] GetMST_DAILYRUBY_REWARDs()
	    {
		    AData[] datas = GetDatas("MST_DAILYRUBY_REWARD", MST_DAILYRUBY_REWARD.GetInstance);
		    MST_DAILYRUBY_REWARD[] rets = new MST_DAILYRUBY_REWARD[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_DAILYRUBY_REWARD GetMST_DAILYRUBY_REWARD(int _id)
	    {
		    AData data = GetData("MST_DAILYRUBY_REWARD", MST_DAILYRUBY_REWARD.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_DAILYRUBY_REWARD;
	    }


	    public static MST_DAILY_REWARD[] GetMST_DAILY_REWARDs()
	    {
		    AData[] datas = GetDatas("MST_DAILY_REWARD", MST_DAILY_REWARD.GetInstance);
		    MST_DAILY_REWARD[] rets = new MST_DAILY_REWARD[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_DAILY_REWARD GetMST_DAILY_REWARD(int _id)
	    {
		    AData data = GetData("MST_DAILY_REWARD", MST_DAILY_REWARD.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_DAILY_REWARD;
	    }


	    public static MST_INVITE_REWARD[] GetMST_INVITE_REWARDs()
	    {
		    AData[] datas = GetDatas("MST_INVITE_REWARD", MST_INVITE_REWARD.GetInstance);
		    MST_INVITE_REWARD[] rets = new MST_INVITE_REWARD[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_INVITE_REWARD GetMST_INVITE_REWARD(int _id)
	    {
		    AData data = GetData("MST_INVITE_REWARD", MST_INVITE_REWARD.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_INVITE_REWARD;
	    }


	    public static MST_ITEM[] GetMST_ITEMs()
	    {
		    AData[] datas = GetDatas("MST_ITEM", MST_ITEM.GetInstance);
		    MST_ITEM[] rets = new MST_ITEM[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// MST_ITEM has two keys, so this goes to the double-key GetData. The eItemKind value is
	    /// boxed as an object key, and the executer turns it into query text.
	    /// </summary>
	    public static MST_ITEM GetMST_ITEM(int _id, eItemKind _item_kind)
	    {
		    AData data = GetData("MST_ITEM", MST_ITEM.GetInstance, _id, _item_kind);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_ITEM;
	    }

	    /// <summary>
	    /// Returns every MST_ITEM row that has this id, across all item kinds, using the
	    /// first-of-two query.
	    /// </summary>
	    public static MST_ITEM[] GetMST_ITEM_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("MST_ITEM", MST_ITEM.GetInstance, _id);
		    MST_ITEM[] rets = new MST_ITEM[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Returns the rows for one eItemKind across all ids, using the second-of-two query. The
	    /// enum travels boxed as the key.
	    /// </summary>
	    public static MST_ITEM[] GetMST_ITEM_item_kind(eItemKind _item_kind)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("MST_ITEM", MST_ITEM.GetInstance, _item_kind);
		    MST_ITEM[] rets = new MST_ITEM[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static MST_ITEM_ADD_TURN[] GetMST_ITEM_ADD_TURNs()
	    {
		    AData[] datas = GetDatas("MST_ITEM_ADD_TURN", MST_ITEM_ADD_TURN.GetInstance);
		    MST_ITEM_ADD_TURN[] rets = new MST_ITEM_ADD_TURN[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// The argument is a shop id, used as the table's only key.
	    /// </summary>
	    public static MST_ITEM_ADD_TURN GetMST_ITEM_ADD_TURN(int _shop_id)
	    {
		    AData data = GetData("MST_ITEM_ADD_TURN", MST_ITEM_ADD_TURN.GetInstance, _shop_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_ITEM_ADD_TURN;
	    }


	    public static MST_ITEM_RANDOM[] GetMST_ITEM_RANDOMs()
	    {
		    AData[] datas = GetDatas("MST_ITEM_RANDOM", MST_ITEM_RANDOM.GetInstance);
		    MST_ITEM_RANDOM[] rets = new MST_ITEM_RANDOM[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_ITEM_RANDOM GetMST_ITEM_RANDOM(int _id)
	    {
		    AData data = GetData("MST_ITEM_RANDOM", MST_ITEM_RANDOM.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_ITEM_RANDOM;
	    }


	    public static MST_ITEM_SHOP[] GetMST_ITEM_SHOPs()
	    {
		    AData[] datas = GetDatas("MST_ITEM_SHOP", MST_ITEM_SHOP.GetInstance);
		    MST_ITEM_SHOP[] rets = new MST_ITEM_SHOP[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// An exact match needs both the shop id and the item price. The _shop_id and _item_price
	    /// forms below each relax this to one key.
	    /// </summary>
	    public static MST_ITEM_SHOP GetMST_ITEM_SHOP(int _shop_id, int _item_price)
	    {
		    AData data = GetData("MST_ITEM_SHOP", MST_ITEM_SHOP.GetInstance, _shop_id, _item_price);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_ITEM_SHOP;
	    }

	    /// <summary>
	    /// Returns every shop row with this shop id, whatever its price.
	    /// </summary>
	    public static MST_ITEM_SHOP[] GetMST_ITEM_SHOP_shop_id(int _shop_id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("MST_ITEM_SHOP", MST_ITEM_SHOP.GetInstance, _shop_id);
		    MST_ITEM_SHOP[] rets = new MST_ITEM_SHOP[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_ITEM_SHOP[] GetMST_ITEM_SHOP_item_price(int _item_price)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("MST_ITEM_SHOP", MST_ITEM_SHOP.GetInstance, _item_price);
		    MST_ITEM_SHOP[] rets = new MST_ITEM_SHOP[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static MST_OBNENIX_INVITE[] GetMST_OBNENIX_INVITEs()
	    {
		    AData[] datas = GetDatas("MST_OBNENIX_INVITE", MST_OBNENIX_INVITE.GetInstance);
		    MST_OBNENIX_INVITE[] rets = new MST_OBNENIX_INVITE[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_OBNENIX_INVITE GetMST_OBNENIX_INVITE(int _id)
	    {
		    AData data = GetData("MST_OBNENIX_INVITE", MST_OBNENIX_INVITE.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_OBNENIX_INVITE;
	    }


	    public static MST_OBNENIX_RESERVATION[] GetMST_OBNENIX_RESERVATIONs()
	    {
		    AData[] datas = GetDatas("MST_OBNENIX_RESERVATION", MST_OBNENIX_RESERVATION.GetInstance);
		    MST_OBNENIX_RESERVATION[] rets = new MST_OBNENIX_RESERVATION[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_OBNENIX_RESERVATION GetMST_OBNENIX_RESERVATION(int _id)
	    {
		    AData data = GetData("MST_OBNENIX_RESERVATION", MST_OBNENIX_RESERVATION.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_OBNENIX_RESERVATION;
	    }


	    public static mst_product_all[] Getmst_product_alls()
	    {
		    AData[] datas = GetDatas("mst_product_all", mst_product_all.GetInstance);
		    mst_product_all[] rets = new mst_product_all[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// mst_product_all pairs id with product_id, and both must match for a row to be returned.
	    /// </summary>
	    public static mst_product_all Getmst_product_all(int _id, int _product_id)
	    {
		    AData data = GetData("mst_product_all", mst_product_all.GetInstance, _id, _product_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_product_all;
	    }

	    public static mst_product_all[] Getmst_product_all_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("mst_product_all", mst_product_all.GetInstance, _id);
		    mst_product_all[] rets = new mst_product_all[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Returns all rows with one product_id across every id.
	    /// </summary>
	    public static mst_product_all[] Getmst_product_all_product_id(int _product_id)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("mst_product_all", mst_product_all.GetInstance, _product_id);
		    mst_product_all[] rets = new mst_product_all[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static mst_product_price[] Getmst_product_prices()
	    {
		    AData[] datas = GetDatas("mst_product_price", mst_product_price.GetInstance);
		    mst_product_price[] rets = new mst_product_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Three keys that mix one int with two strings. The strings are passed as object keys to
	    /// the triple-key executer.
	    /// </summary>
	    public static mst_product_price Getmst_product_price(int _id, string _google_id, string _apple_id)
	    {
		    AData data = GetData("mst_product_price", mst_product_price.GetInstance, _id, _google_id, _apple_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_product_price;
	    }

	    public static mst_product_price[] Getmst_product_price_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_3("mst_product_price", mst_product_price.GetInstance, _id);
		    mst_product_price[] rets = new mst_product_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// A string key through the second-of-three query returns every row with this google id.
	    /// </summary>
	    public static mst_product_price[] Getmst_product_price_google_id(string _google_id)
	    {
		    AData[] datas = GetSingleKeyData_2_of_3("mst_product_price", mst_product_price.GetInstance, _google_id);
		    mst_product_price[] rets = new mst_product_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_product_price[] Getmst_product_price_apple_id(string _apple_id)
	    {
		    AData[] datas = GetSingleKeyData_3_of_3("mst_product_price", mst_product_price.GetInstance, _apple_id);
		    mst_product_price[] rets = new mst_product_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Matches id and google id together and leaves apple id free.
	    /// </summary>
	    public static mst_product_price[] Getmst_product_price_id_google_id(int _id, string _google_id)
	    {
		    AData[] datas = GetDoubleKeyData_1_2_of_3("mst_product_price", mst_product_price.GetInstance, _id, _google_id);
		    mst_product_price[] rets = new mst_product_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_product_price[] Getmst_product_price_id_apple_id(int _id, string _apple_id)
	    {
		    AData[] datas = GetDoubleKeyData_1_3_of_3("mst_product_price", mst_product_price.GetInstance, _id, _apple_id);
		    mst_product_price[] rets = new mst_product_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Matches the second and third keys and leaves id free.
	    /// </summary>
	    public static mst_product_price[] Getmst_product_price_google_id_apple_id(string _google_id, string _apple_id)
	    {
		    AData[] datas = GetDoubleKeyData_2_3_of_3("mst_product_price", mst_product_price.GetInstance, _google_id, _apple_id);
		    mst_product_price[] rets = new mst_product_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static MST_QUEST[] GetMST_QUESTs()
	    {
		    AData[] datas = GetDatas("MST_QUEST", MST_QUEST.GetInstance);
		    MST_QUEST[] rets = new MST_QUEST[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// An exact lookup needs id, kind and location in that order, which is the order the
	    /// three-key query expects.
	    /// </summary>
	    public static MST_QUEST GetMST_QUEST(int _id, int _kind, int _location)
	    {
		    AData data = GetData("MST_QUEST", MST_QUEST.GetInstance, _id, _kind, _location);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as MST_QUEST;
	    }

	    public static MST_QUEST[] GetMST_QUEST_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_3("MST_QUEST", MST_QUEST.GetInstance, _id);
		    MST_QUEST[] rets = new MST_QUEST[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_QUEST[] GetMST_QUEST_kind(int _kind)
	    {
		    AData[] datas = GetSingleKeyData_2_of_3("MST_QUEST", MST_QUEST.GetInstance, _kind);
		    MST_QUEST[] rets = new MST_QUEST[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_QUEST[] GetMST_QUEST_location(int _location)
	    {
		    AData[] datas = GetSingleKeyData_3_of_3("MST_QUEST", MST_QUEST.GetInstance, _location);
		    MST_QUEST[] rets = new MST_QUEST[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Matches id and kind and returns the rows for every location.
	    /// </summary>
	    public static MST_QUEST[] GetMST_QUEST_id_kind(int _id, int _kind)
	    {
		    AData[] datas = GetDoubleKeyData_1_2_of_3("MST_QUEST", MST_QUEST.GetInstance, _id, _kind);
		    MST_QUEST[] rets = new MST_QUEST[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_QUEST[] GetMST_QUEST_id_location(int _id, int _location)
	    {
		    AData[] datas = GetDoubleKeyData_1_3_of_3("MST_QUEST", MST_QUEST.GetInstance, _id, _location);
		    MST_QUEST[] rets = new MST_QUEST[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static MST_QUEST[] GetMST_QUEST_kind_location(int _kind, int _location)
	    {
		    AData[] datas = GetDoubleKeyData_2_3_of_3("MST_QUEST", MST_QUEST.GetInstance, _kind, _location);
		    MST_QUEST[] rets = new MST_QUEST[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static mst_stage[] Getmst_stages()
	    {
		    AData[] datas = GetDatas("mst_stage", mst_stage.GetInstance);
		    mst_stage[] rets = new mst_stage[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// The key order is stage index, then chapter index, so swapping the arguments looks up a
	    /// different row.
	    /// </summary>
	    public static mst_stage Getmst_stage(int _stage_index, int _chapter_index)
	    {
		    AData data = GetData("mst_stage", mst_stage.GetInstance, _stage_index, _chapter_index);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_stage;
	    }

	    public static mst_stage[] Getmst_stage_stage_index(int _stage_index)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("mst_stage", mst_stage.GetInstance, _stage_index);
		    mst_stage[] rets = new mst_stage[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Returns every stage row in one chapter, using the second-of-two query.
	    /// </summary>
	    public static mst_stage[] Getmst_stage_chapter_index(int _chapter_index)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("mst_stage", mst_stage.GetInstance, _chapter_index);
		    mst_stage[] rets = new mst_stage[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static achievement[] Getachievements()
	    {
		    AData[] datas = GetDatas("achievement", achievement.GetInstance);
		    achievement[] rets = new achievement[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// A single int key. When GetData finds no row, the null is passed on to the caller.
	    /// </summary>
	    public static achievement Getachievement(int _id)
	    {
		    AData data = GetData("achievement", achievement.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as achievement;
	    }


	    public static build_grade[] Getbuild_grades()
	    {
		    AData[] datas = GetDatas("build_grade", build_grade.GetInstance);
		    build_grade[] rets = new build_grade[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Build grades use id plus grade as a composite key. Getbuild_grade_id below lists every
	    /// grade for one id.
	    /// </summary>
	    public static build_grade Getbuild_grade(int _id, int _grade)
	    {
		    AData data = GetData("build_grade", build_grade.GetInstance, _id, _grade);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as build_grade;
	    }

	    public static build_grade[] Getbuild_grade_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("build_grade", build_grade.GetInstance, _id);
		    build_grade[] rets = new build_grade[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static build_grade[] Getbuild_grade_grade(int _grade)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("build_grade", build_grade.GetInstance, _grade);
		    build_grade[] rets = new build_grade[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static chapter_boss[] Getchapter_bosss()
	    {
		    AData[] datas = GetDatas("chapter_boss", chapter_boss.GetInstance);
		    chapter_boss[] rets = new chapter_boss[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// chapter_boss rows are keyed by the chapter number alone.
	    /// </summary>
	    public static chapter_boss Getchapter_boss(int _chapter)
	    {
		    AData data = GetData("chapter_boss", chapter_boss.GetInstance, _chapter);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as chapter_boss;
	    }


	    public static chapter_opening[] Getchapter_openings()
	    {
		    AData[] datas = GetDatas("chapter_opening", chapter_opening.GetInstance);
		    chapter_opening[] rets = new chapter_opening[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// chapter_opening keys are id, then chapter. The two single-key forms below each match one
	    /// of them.
	    /// </summary>
	    public static chapter_opening Getchapter_opening(int _id, int _chapter)
	    {
		    AData data = GetData("chapter_opening", chapter_opening.GetInstance, _id, _chapter);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as chapter_opening;
	    }

	    public static chapter_opening[] Getchapter_opening_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("chapter_opening", chapter_opening.GetInstance, _id);
		    chapter_opening[] rets = new chapter_opening[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static chapter_opening[] Getchapter_opening_chapter(int _chapter)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("chapter_opening", chapter_opening.GetInstance, _chapter);
		    chapter_opening[] rets = new chapter_opening[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static language[] Getlanguages()
	    {
		    AData[] datas = GetDatas("language", language.GetInstance);
		    language[] rets = new language[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Returns the exact row for one id in one system language code. The code is passed as a
	    /// string key.
	    /// </summary>
	    public static language Getlanguage(int _id, string _system_language_code)
	    {
		    AData data = GetData("language", language.GetInstance, _id, _system_language_code);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as language;
	    }

	    public static language[] Getlanguage_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("language", language.GetInstance, _id);
		    language[] rets = new language[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Returns all rows for one language code, across every id.
	    /// </summary>
	    public static language[] Getlanguage_system_language_code(string _system_language_code)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("language", language.GetInstance, _system_language_code);
		    language[] rets = new language[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static mst_ad_reward[] Getmst_ad_rewards()
	    {
		    AData[] datas = GetDatas("mst_ad_reward", mst_ad_reward.GetInstance);
		    mst_ad_reward[] rets = new mst_ad_reward[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_ad_reward Getmst_ad_reward(int _id)
	    {
		    AData data = GetData("mst_ad_reward", mst_ad_reward.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_ad_reward;
	    }


	    public static mst_attendance_event[] Getmst_attendance_events()
	    {
		    AData[] datas = GetDatas("mst_attendance_event", mst_attendance_event.GetInstance);
		    mst_attendance_event[] rets = new mst_attendance_event[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Attendance rows need id, day id and event id, in that order, for an exact match.
	    /// </summary>
	    public static mst_attendance_event Getmst_attendance_event(int _id, int _day_id, int _event_id)
	    {
		    AData data = GetData("mst_attendance_event", mst_attendance_event.GetInstance, _id, _day_id, _event_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_attendance_event;
	    }

	    public static mst_attendance_event[] Getmst_attendance_event_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_3("mst_attendance_event", mst_attendance_event.GetInstance, _id);
		    mst_attendance_event[] rets = new mst_attendance_event[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Returns the rows for one day id across all ids and events.
	    /// </summary>
	    public static mst_attendance_event[] Getmst_attendance_event_day_id(int _day_id)
	    {
		    AData[] datas = GetSingleKeyData_2_of_3("mst_attendance_event", mst_attendance_event.GetInstance, _day_id);
		    mst_attendance_event[] rets = new mst_attendance_event[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_attendance_event[] Getmst_attendance_event_event_id(int _event_id)
	    {
		    AData[] datas = GetSingleKeyData_3_of_3("mst_attendance_event", mst_attendance_event.GetInstance, _event_id);
		    mst_attendance_event[] rets = new mst_attendance_event[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_attendance_event[] Getmst_attendance_event_id_day_id(int _id, int _day_id)
	    {
		    AData[] datas = GetDoubleKeyData_1_2_of_3("mst_attendance_event", mst_attendance_event.GetInstance, _id, _day_id);
		    mst_attendance_event[] rets = new mst_attendance_event[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_attendance_event[] Getmst_attendance_event_id_event_id(int _id, int _event_id)
	    {
		    AData[] datas = GetDoubleKeyData_1_3_of_3("mst_attendance_event", mst_attendance_event.GetInstance, _id, _event_id);
		    mst_attendance_event[] rets = new mst_attendance_event[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Matches day id and event id and leaves id free.
	    /// </summary>
	    public static mst_attendance_event[] Getmst_attendance_event_day_id_event_id(int _day_id, int _event_id)
	    {
		    AData[] datas = GetDoubleKeyData_2_3_of_3("mst_attendance_event", mst_attendance_event.GetInstance, _day_id, _event_id);
		    mst_attendance_event[] rets = new mst_attendance_event[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static mst_capsule[] Getmst_capsules()
	    {
		    AData[] datas = GetDatas("mst_capsule", mst_capsule.GetInstance);
		    mst_capsule[] rets = new mst_capsule[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_capsule Getmst_capsule(int _id)
	    {
		    AData data = GetData("mst_capsule", mst_capsule.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_capsule;
	    }


	    public static mst_capsule_rate[] Getmst_capsule_rates()
	    {
		    AData[] datas = GetDatas("mst_capsule_rate", mst_capsule_rate.GetInstance);
		    mst_capsule_rate[] rets = new mst_capsule_rate[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_capsule_rate Getmst_capsule_rate(int _id)
	    {
		    AData data = GetData("mst_capsule_rate", mst_capsule_rate.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_capsule_rate;
	    }


	    public static mst_chapter_clear_reward[] Getmst_chapter_clear_rewards()
	    {
		    AData[] datas = GetDatas("mst_chapter_clear_reward", mst_chapter_clear_reward.GetInstance);
		    mst_chapter_clear_reward[] rets = new mst_chapter_clear_reward[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// The key parameter is named reward_id, but it still fills the single-key slot.
	    /// </summary>
	    public static mst_chapter_clear_reward Getmst_chapter_clear_reward(int _reward_id)
	    {
		    AData data = GetData("mst_chapter_clear_reward", mst_chapter_clear_reward.GetInstance, _reward_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_chapter_clear_reward;
	    }


	    public static mst_character[] Getmst_characters()
	    {
		    AData[] datas = GetDatas("mst_character", mst_character.GetInstance);
		    mst_character[] rets = new mst_character[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_character Getmst_character(int _id)
	    {
		    AData data = GetData("mst_character", mst_character.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_character;
	    }


	    public static mst_character_exp[] Getmst_character_exps()
	    {
		    AData[] datas = GetDatas("mst_character_exp", mst_character_exp.GetInstance);
		    mst_character_exp[] rets = new mst_character_exp[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_character_exp Getmst_character_exp(int _id)
	    {
		    AData data = GetData("mst_character_exp", mst_character_exp.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_character_exp;
	    }


	    public static mst_character_randombox[] Getmst_character_randomboxs()
	    {
		    AData[] datas = GetDatas("mst_character_randombox", mst_character_randombox.GetInstance);
		    mst_character_randombox[] rets = new mst_character_randombox[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_character_randombox Getmst_character_randombox(int _id)
	    {
		    AData data = GetData("mst_character_randombox", mst_character_randombox.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_character_randombox;
	    }


	    public static mst_character_skill[] Getmst_character_skills()
	    {
		    AData[] datas = GetDatas("mst_character_skill", mst_character_skill.GetInstance);
		    mst_character_skill[] rets = new mst_character_skill[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_character_skill Getmst_character_skill(int _id)
	    {
		    AData data = GetData("mst_character_skill", mst_character_skill.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_character_skill;
	    }


	    public static mst_package_all[] Getmst_package_alls()
	    {
		    AData[] datas = GetDatas("mst_package_all", mst_package_all.GetInstance);
		    mst_package_all[] rets = new mst_package_all[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// mst_package_all is keyed by id plus package_id. The two forms below split that pair.
	    /// </summary>
	    public static mst_package_all Getmst_package_all(int _id, int _package_id)
	    {
		    AData data = GetData("mst_package_all", mst_package_all.GetInstance, _id, _package_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_package_all;
	    }

	    public static mst_package_all[] Getmst_package_all_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("mst_package_all", mst_package_all.GetInstance, _id);
		    mst_package_all[] rets = new mst_package_all[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_package_all[] Getmst_package_all_package_id(int _package_id)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("mst_package_all", mst_package_all.GetInstance, _package_id);
		    mst_package_all[] rets = new mst_package_all[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static mst_package_price[] Getmst_package_prices()
	    {
		    AData[] datas = GetDatas("mst_package_price", mst_package_price.GetInstance);
		    mst_package_price[] rets = new mst_package_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// The first key of mst_package_price is buy_check rather than an id, and it still takes
	    /// the first-of-three slot.
	    /// </summary>
	    public static mst_package_price Getmst_package_price(int _buy_check, string _google_id, string _apple_id)
	    {
		    AData data = GetData("mst_package_price", mst_package_price.GetInstance, _buy_check, _google_id, _apple_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_package_price;
	    }

	    public static mst_package_price[] Getmst_package_price_buy_check(int _buy_check)
	    {
		    AData[] datas = GetSingleKeyData_1_of_3("mst_package_price", mst_package_price.GetInstance, _buy_check);
		    mst_package_price[] rets = new mst_package_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_package_price[] Getmst_package_price_google_id(string _google_id)
	    {
		    AData[] datas = GetSingleKeyData_2_of_3("mst_package_price", mst_package_price.GetInstance, _google_id);
		    mst_package_price[] rets = new mst_package_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_package_price[] Getmst_package_price_apple_id(string _apple_id)
	    {
		    AData[] datas = GetSingleKeyData_3_of_3("mst_package_price", mst_package_price.GetInstance, _apple_id);
		    mst_package_price[] rets = new mst_package_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Matches buy_check and google id together, ignoring apple id.
	    /// </summary>
	    public static mst_package_price[] Getmst_package_price_buy_check_google_id(int _buy_check, string _google_id)
	    {
		    AData[] datas = GetDoubleKeyData_1_2_of_3("mst_package_price", mst_package_price.GetInstance, _buy_check, _google_id);
		    mst_package_price[] rets = new mst_package_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_package_price[] Getmst_package_price_buy_check_apple_id(int _buy_check, string _apple_id)
	    {
		    AData[] datas = GetDoubleKeyData_1_3_of_3("mst_package_price", mst_package_price.GetInstance, _buy_check, _apple_id);
		    mst_package_price[] rets = new mst_package_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_package_price[] Getmst_package_price_google_id_apple_id(string _google_id, string _apple_id)
	    {
		    AData[] datas = GetDoubleKeyData_2_3_of_3("mst_package_price", mst_package_price.GetInstance, _google_id, _apple_id);
		    mst_package_price[] rets = new mst_package_price[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static mst_product_daily_all[] Getmst_product_daily_alls()
	    {
		    AData[] datas = GetDatas("mst_product_daily_all", mst_product_daily_all.GetInstance);
		    mst_product_daily_all[] rets = new mst_product_daily_all[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_product_daily_all Getmst_product_daily_all(int _id)
	    {
		    AData data = GetData("mst_product_daily_all", mst_product_daily_all.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_product_daily_all;
	    }


	    public static mst_product_set[] Getmst_product_sets()
	    {
		    AData[] datas = GetDatas("mst_product_set", mst_product_set.GetInstance);
		    mst_product_set[] rets = new mst_product_set[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// mst_product_set uses the same int-plus-two-strings key layout as mst_product_price.
	    /// </summary>
	    public static mst_product_set Getmst_product_set(int _id, string _google_id, string _apple_id)
	    {
		    AData data = GetData("mst_product_set", mst_product_set.GetInstance, _id, _google_id, _apple_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_product_set;
	    }

	    public static mst_product_set[] Getmst_product_set_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_3("mst_product_set", mst_product_set.GetInstance, _id);
		    mst_product_set[] rets = new mst_product_set[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_product_set[] Getmst_product_set_google_id(string _google_id)
	    {
		    AData[] datas = GetSingleKeyData_2_of_3("mst_product_set", mst_product_set.GetInstance, _google_id);
		    mst_product_set[] rets = new mst_product_set[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_product_set[] Getmst_product_set_apple_id(string _apple_id)
	    {
		    AData[] datas = GetSingleKeyData_3_of_3("mst_product_set", mst_product_set.GetInstance, _apple_id);
		    mst_product_set[] rets = new mst_product_set[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_product_set[] Getmst_product_set_id_google_id(int _id, string _google_id)
	    {
		    AData[] datas = GetDoubleKeyData_1_2_of_3("mst_product_set", mst_product_set.GetInstance, _id, _google_id);
		    mst_product_set[] rets = new mst_product_set[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_product_set[] Getmst_product_set_id_apple_id(int _id, string _apple_id)
	    {
		    AData[] datas = GetDoubleKeyData_1_3_of_3("mst_product_set", mst_product_set.GetInstance, _id, _apple_id);
		    mst_product_set[] rets = new mst_product_set[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_product_set[] Getmst_product_set_google_id_apple_id(string _google_id, string _apple_id)
	    {
		    AData[] datas = GetDoubleKeyData_2_3_of_3("mst_product_set", mst_product_set.GetInstance, _google_id, _apple_id);
		    mst_product_set[] rets = new mst_product_set[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static mst_randombox_grade[] Getmst_randombox_grades()
	    {
		    AData[] datas = GetDatas("mst_randombox_grade", mst_randombox_grade.GetInstance);
		    mst_randombox_grade[] rets = new mst_randombox_grade[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_randombox_grade Getmst_randombox_grade(int _id)
	    {
		    AData data = GetData("mst_randombox_grade", mst_randombox_grade.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_randombox_grade;
	    }


	    public static mst_randombox_kind[] Getmst_randombox_kinds()
	    {
		    AData[] datas = GetDatas("mst_randombox_kind", mst_randombox_kind.GetInstance);
		    mst_randombox_kind[] rets = new mst_randombox_kind[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_randombox_kind Getmst_randombox_kind(int _id)
	    {
		    AData data = GetData("mst_randombox_kind", mst_randombox_kind.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_randombox_kind;
	    }


	    public static mst_smart_balance[] Getmst_smart_balances()
	    {
		    AData[] datas = GetDatas("mst_smart_balance", mst_smart_balance.GetInstance);
		    mst_smart_balance[] rets = new mst_smart_balance[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_smart_balance Getmst_smart_balance(int _id)
	    {
		    AData data = GetData("mst_smart_balance", mst_smart_balance.GetInstance, _id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_smart_balance;
	    }


	    public static mst_tutorial[] Getmst_tutorials()
	    {
		    AData[] datas = GetDatas("mst_tutorial", mst_tutorial.GetInstance);
		    mst_tutorial[] rets = new mst_tutorial[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// The tutorial id is the only key of mst_tutorial.
	    /// </summary>
	    public static mst_tutorial Getmst_tutorial(int _tuto_id)
	    {
		    AData data = GetData("mst_tutorial", mst_tutorial.GetInstance, _tuto_id);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_tutorial;
	    }


	    public static mst_village_restore[] Getmst_village_restores()
	    {
		    AData[] datas = GetDatas("mst_village_restore", mst_village_restore.GetInstance);
		    mst_village_restore[] rets = new mst_village_restore[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Village restore rows need id, chapter and build number, in that order.
	    /// </summary>
	    public static mst_village_restore Getmst_village_restore(int _id, int _chapter, int _build_num)
	    {
		    AData data = GetData("mst_village_restore", mst_village_restore.GetInstance, _id, _chapter, _build_num);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as mst_village_restore;
	    }

	    public static mst_village_restore[] Getmst_village_restore_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_3("mst_village_restore", mst_village_restore.GetInstance, _id);
		    mst_village_restore[] rets = new mst_village_restore[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_village_restore[] Getmst_village_restore_chapter(int _chapter)
	    {
		    AData[] datas = GetSingleKeyData_2_of_3("mst_village_restore", mst_village_restore.GetInstance, _chapter);
		    mst_village_restore[] rets = new mst_village_restore[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_village_restore[] Getmst_village_restore_build_num(int _build_num)
	    {
		    AData[] datas = GetSingleKeyData_3_of_3("mst_village_restore", mst_village_restore.GetInstance, _build_num);
		    mst_village_restore[] rets = new mst_village_restore[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_village_restore[] Getmst_village_restore_id_chapter(int _id, int _chapter)
	    {
		    AData[] datas = GetDoubleKeyData_1_2_of_3("mst_village_restore", mst_village_restore.GetInstance, _id, _chapter);
		    mst_village_restore[] rets = new mst_village_restore[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static mst_village_restore[] Getmst_village_restore_id_build_num(int _id, int _build_num)
	    {
		    AData[] datas = GetDoubleKeyData_1_3_of_3("mst_village_restore", mst_village_restore.GetInstance, _id, _build_num);
		    mst_village_restore[] rets = new mst_village_restore[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// Returns every row for a chapter and build number, across ids.
	    /// </summary>
	    public static mst_village_restore[] Getmst_village_restore_chapter_build_num(int _chapter, int _build_num)
	    {
		    AData[] datas = GetDoubleKeyData_2_3_of_3("mst_village_restore", mst_village_restore.GetInstance, _chapter, _build_num);
		    mst_village_restore[] rets = new mst_village_restore[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static review_stage[] Getreview_stages()
	    {
		    AData[] datas = GetDatas("review_stage", review_stage.GetInstance);
		    review_stage[] rets = new review_stage[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// review_stage keys are id, then stage.
	    /// </summary>
	    public static review_stage Getreview_stage(int _id, int _stage)
	    {
		    AData data = GetData("review_stage", review_stage.GetInstance, _id, _stage);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as review_stage;
	    }

	    public static review_stage[] Getreview_stage_id(int _id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_2("review_stage", review_stage.GetInstance, _id);
		    review_stage[] rets = new review_stage[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static review_stage[] Getreview_stage_stage(int _stage)
	    {
		    AData[] datas = GetSingleKeyData_2_of_2("review_stage", review_stage.GetInstance, _stage);
		    review_stage[] rets = new review_stage[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }


	    public static tutorial_step[] Gettutorial_steps()
	    {
		    AData[] datas = GetDatas("tutorial_step", tutorial_step.GetInstance);
		    tutorial_step[] rets = new tutorial_step[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    /// <summary>
	    /// tutorial_step keys are tuto id, Step and StepGroup. The capitalised names are kept as
	    /// they appear in the table accessors.
	    /// </summary>
	    public static tutorial_step Gettutorial_step(int _tuto_id, int _Step, int _StepGroup)
	    {
		    AData data = GetData("tutorial_step", tutorial_step.GetInstance, _tuto_id, _Step, _StepGroup);
		    
		    if(data == null)
		    {
			    return null;
		    }

		    return data as tutorial_step;
	    }

	    public static tutorial_step[] Gettutorial_step_tuto_id(int _tuto_id)
	    {
		    AData[] datas = GetSingleKeyData_1_of_3("tutorial_step", tutorial_step.GetInstance, _tuto_id);
		    tutorial_step[] rets = new tutorial_step[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static tutorial_step[] Gettutorial_step_Step(int _Step)
	    {
		    AData[] datas = GetSingleKeyData_2_of_3("tutorial_step", tutorial_step.GetInstance, _Step);
		    tutorial_step[] rets = new tutorial_step[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static tutorial_step[] Gettutorial_step_StepGroup(int _StepGroup)
	    {
		    AData[] datas = GetSingleKeyData_3_of_3("tutorial_step", tutorial_step.GetInstance, _StepGroup);
		    tutorial_step[] rets = new tutorial_step[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static tutorial_step[] Gettutorial_step_tuto_id_Step(int _tuto_id, int _Step)
	    {
		    AData[] datas = GetDoubleKeyData_1_2_of_3("tutorial_step", tutorial_step.GetInstance, _tuto_id, _Step);
		    tutorial_step[] rets = new tutorial_step[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static tutorial_step[] Gettutorial_step_tuto_id_StepGroup(int _tuto_id, int _StepGroup)
	    {
		    AData[] datas = GetDoubleKeyData_1_3_of_3("tutorial_step", tutorial_step.GetInstance, _tuto_id, _StepGroup);
		    tutorial_step[] rets = new tutorial_step[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

	    public static tutorial_step[] Gettutorial_step_Step_StepGroup(int _Step, int _StepGroup)
	    {
		    AData[] datas = GetDoubleKeyData_2_3_of_3("tutorial_step", tutorial_step.GetInstance, _Step, _StepGroup);
		    tutorial_step[] rets = new tutorial_step[datas.Length];
		    Array.Copy(datas, rets, datas.Length);

		    return rets;
	    }

        /// <summary>
        /// Reads this table through GetDatas_Old, which loads its query from the select directory
        /// path with Common.TableRootPath removed.
        /// </summary>
        public static string_table_Intro[] Getstring_table_Intros()
        {
            AData[] datas = GetDatas_Old("string_table_Intro", string_table_Intro.GetInstance);
            string_table_Intro[] rets = new string_table_Intro[datas.Length];
            Array.Copy(datas, rets, datas.Length);

            return rets;
        }

        /// <summary>
        /// Unlike most accessors, this one takes a string id and passes it through GetData_Old.
        /// </summary>
        public static string_table_Intro Getstring_table_Intro(string _id)
        {
            AData data = GetData_Old("string_table_Intro", string_table_Intro.GetInstance, _id);

            if (data == null)
            {
                return null;
            }

            return data as string_table_Intro;
        }

        // Table을 다 가져오다.
        public static AData[] GetDatas_Old(string _dataName, SQESelect.GetDataInstanceDelegate _getDataInstanceDelegate)
        {
            // Shares the whole-table executer with GetDatas, so both paths create it at most once.
            if (selectSqliteQeuryExcuter_ == null)
            {
                selectSqliteQeuryExcuter_ = new SQESelect();
            }

            // Replace removes every occurrence of Common.TableRootPath from the select directory
            // path, so the query is looked up under the shorter path. LoadText caches it under
            // that shorter key, apart from any entry GetDatas made.
            var datasQuery = LoadText(Common.SelectQueryResourcesDirectoryPath.Replace(Common.TableRootPath, string.Empty), _dataName);
            AData[] datas = selectSqliteQeuryExcuter_.Execute(datasQuery, _getDataInstanceDelegate);

            return datas;
        }

        // SingleKey을 가져오다.
        public static AData GetData_Old(string _dataName, SQESelectSingleKey.GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            // Trims the single-key directory path the same way, then runs the shared single-key
            // lookup.
            return GetSingleKeyData(Common.SelectSingleKeyQueryResourcesDirectoryPath.Replace(Common.TableRootPath, string.Empty), _dataName, _getDataInstanceDelegate, _key1);
        }

        /// <summary>
        /// <para>It means contain the key value in string_table.</para>
        /// <para>It mainly uses in checking string table sanity.</para>
        /// </summary>
        /// <param name="key">What is key value, if not has in string_table always return false.</param>
        /// <param name="_languageCode">Language Code(ex : KOR, ENG)</param>
        /// <returns></returns>
        public static bool string_table_IsKey(string key, string _languageCode)
        {
            // Finds the string table type for the language by name, gets a row instance from its
            // GetInstance method, and hands that instance to ContainKey as the factory. The
            // MethodInfo is cached per language code, but the Type lookup runs on every call.
            System.Reflection.MethodInfo getInstanceMethodInfo = null;
            // For example, "ENG" gives MyData.Data.string_table_ENG, and the query file name
            // becomes string_table_ENG.
            var targetStringTableName = "MyData.Data.string_table_" + _languageCode;
            // Type.GetType with a name that has no assembly part searches only the calling
            // assembly and the core library. The string table classes must therefore sit in this
            // assembly, or the result is null.
            var targetStringTableType = Type.GetType(targetStringTableName);

            if (!dicStringTableMethodInfo_.ContainsKey(_languageCode))
            {
                // GetInstance is looked up as a static method, public or not. If there is none,
                // GetMethod returns null, and that null is cached like a found method.
                getInstanceMethodInfo = targetStringTableType.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                dicStringTableMethodInfo_.Add(_languageCode, getInstanceMethodInfo);
            }
            else
            {
                getInstanceMethodInfo = dicStringTableMethodInfo_[_languageCode];
            }

            // For a static method the target argument is ignored, so passing the Type there has no
            // effect. The null argument list fits a GetInstance that takes no parameters.
            var aData = (AData)getInstanceMethodInfo.Invoke(targetStringTableType, null);

            // The lambda returns the instance made above, so ContainKey gets a factory that needs
            // no further reflection call.
            return ContainKey("string_table_" + _languageCode, () => { return aData; }, key);
        }

        /// <summary>
        /// Maps each language code to its GetInstance MethodInfo. An entry is added on the first
        /// use of each code and is never removed.
        /// </summary>
        static private Dictionary<string, MethodInfo> dicStringTableMethodInfo_ = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Runs one insert with the query from one TextAsset and the data text from another.
        /// InsertAllDatas instead reads files from disk and passes empty data text.
        /// </summary>
        public static void InsertTable(TextAsset query, TextAsset data)
        {
            var sqliteQeuryExcuter = new SQEInsert();

            sqliteQeuryExcuter.Execute(query.text, data.text);

        }
        /// <summary>
        /// Runs one create-table query held in a TextAsset. The variable has the base type
        /// ASqliteQueryExecuter, so Execute is called through that type.
        /// </summary>
        public static void CreateTable(TextAsset text)
        {
            ASqliteQueryExecuter sqliteQeuryExcuter = new SQECreateTable();

            sqliteQeuryExcuter.Execute(text.text);
        }

        /// <summary>
        /// The drop counterpart of CreateTable. Init drops before it creates, and the same order
        /// applies when rebuilding one table with these two methods.
        /// </summary>
        public static void DropTable(TextAsset text)
        {
            ASqliteQueryExecuter sqliteQeuryExcuter = new SQEDropTable();

            sqliteQeuryExcuter.Execute(text.text);

        }
    }
}
