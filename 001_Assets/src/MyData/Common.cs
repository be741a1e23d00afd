/*
 * Shared constants and helpers for the table data pipeline: file and folder paths for the SQLite
 * database, table queries, data assets and a version file, plus the tables that map SQLite type
 * names to C# type names. SqliteTypeNameToCSharpTypeName, ToEnumTypeName and IsClientType all
 * handle a "C_" marker inside a column type name, either by stripping it or by detecting it.
 * Coordinate and CoordinateComparer give a row/column value that can serve as a key in hashed
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MyData
{
    public class Common
    {
        /// <summary>
        /// An absolute path built from the Unity project's data folder, Application.dataPath,
        /// unlike TableRootPath, which is written relative to the project as "Assets/...".
        /// </summary>
        public static readonly string DbFilePath = Application.dataPath + @"/2_Etc/MyData/MyResources/Generated/SqliteData.db";

        public static readonly string TableRootPath = @"Assets/2_Etc/MyData/MyResources/Generated/Table/";

        public static readonly string QueryResourcesDirectoryRootPath = TableRootPath + @"SqliteQuery/";
        /// <summary>
        /// A bare relative root with no TableRootPath prefix. Every Select* folder path below is
        /// built from it, while the create, drop and insert folders are built from
        /// QueryResourcesDirectoryRootPath.
        /// </summary>
        public static readonly string DynamicQueryResourcesDirectoryRootPath = @"SqliteQuery/";

        public static readonly string CreateTableQueryResourcesDirectoryPath = QueryResourcesDirectoryRootPath + @"CreateTable/";
        public static readonly string DropTableQueryResourcesDirectoryPath = QueryResourcesDirectoryRootPath + @"DropTable/";
        public static readonly string InsertQueryResourcesDirectoryPath = QueryResourcesDirectoryRootPath + @"Insert/";
        public static readonly string SelectQueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"Select/";
        public static readonly string SelectSingleKeyQueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectSingleKey/";
        public static readonly string SelectDoubleKeyQueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectDoubleKey/";
        public static readonly string SelectTripleKeyQueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectTripleKey/";
        public static readonly string SelectSingleKey_1_of_2_QueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectSingleKey_1_of_2/";
        public static readonly string SelectSingleKey_2_of_2_QueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectSingleKey_2_of_2/";
        public static readonly string SelectSingleKey_1_of_3_QueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectSingleKey_1_of_3/";
        public static readonly string SelectSingleKey_2_of_3_QueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectSingleKey_2_of_3/";
        public static readonly string SelectSingleKey_3_of_3_QueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectSingleKey_3_of_3/";
        public static readonly string SelectDoubleKey_1_2_of_3_QueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectDoubleKey_1_2_of_3/";
        public static readonly string SelectDoubleKey_1_3_of_3_QueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectDoubleKey_1_3_of_3/";
        public static readonly string SelectDoubleKey_2_3_of_3_QueryResourcesDirectoryPath = DynamicQueryResourcesDirectoryRootPath + @"SelectDoubleKey_2_3_of_3/";

        /// <summary>
        /// Resolves by concatenation to
        /// Assets/2_Etc/MyData/MyResources/Generated/Table/DataVersion.txt.
        /// </summary>
        public static readonly string DataVersionTextAssetPath = TableRootPath + @"DataVersion.txt";

        public static readonly string DataVersionSaveKey = "MyData.DataVersion";

        public static readonly string DataResourcesDirectoryPath = TableRootPath + @"Data/";

        /// <summary>
        /// Matches the namespace in which the row classes such as mst_tutorial are declared.
        /// </summary>
        public static readonly string DataScriptNamespaceName = "MyData.Data";

        /// <summary>
        /// Equal to the first entry of SqliteIntTypeNames, so a column with this type maps to "int"
        /// in SqliteTypeNameToCSharpTypeName.
        /// </summary>
        public static readonly string SqliteEnumTypeName = "INT";

        public static readonly string CSharpIntTypeName = "int";
        /// <summary>
        /// Matching against these lists uses exact, case-sensitive string equality, so "int" or
        /// "Integer" match no entry and yield null.
        /// </summary>
        public static readonly string[] SqliteIntTypeNames = new string[] { "INT", "INTEGER", "TINYINT", "SMALLINT", "MEDIUMINT", "BIGINT" , "UNSIGNED BIG INT", "INT2", "INT8" };

        public static readonly string CSharpFloatTypeName = "float";
        public static readonly string[] SqliteFloatTypeNames = new string[] { "REAL" };

        public static readonly string CSharpBoolTypeName = "bool";
        public static readonly string[] SqliteBoolTypeNames = new string[] { "BOOLEAN" };

        public static readonly string CSharpStringTypeName = "string";
        /// <summary>
        /// Two names map to string, so both TEXT and DESC columns become C# string.
        /// </summary>
        public static readonly string[] SqliteStringTypeNames = new string[] { "TEXT", "DESC" };

        public static readonly string CommentTypeName = @"COMMENT";

        /// <summary>
        /// The helpers below strip or detect this marker anywhere in a type name, not only at the
        /// start.
        /// </summary>
        private const string ClientColumnNamePrefix = @"C_";

        public Common ()
        {

        }

        /// <summary>
        /// Returns the C# keyword for a SQLite column type, or null if the name is in none of the
        /// four lists. The lists are checked in the order int, float, bool, string, and the first
        /// exact match wins. For example, "C_BIGINT" becomes "BIGINT" after stripping and returns
        /// "int", "REAL" returns "float", and "VARCHAR" returns null.
        /// </summary>
        public static string SqliteTypeNameToCSharpTypeName (string _sqliteTypeName)
        {
            // Replace removes every "C_" occurrence, so "C_TEXT" is matched as "TEXT"; a null
            // argument throws at this call.
            _sqliteTypeName = _sqliteTypeName.Replace (ClientColumnNamePrefix, string.Empty);

            for (int i = 0; i < SqliteIntTypeNames.Length; ++i)
            {
                if (SqliteIntTypeNames [i] == _sqliteTypeName)
                {
                    return CSharpIntTypeName;
                }
                else if (ClientColumnNamePrefix + SqliteIntTypeNames [i] == _sqliteTypeName)
                {
                    return CSharpIntTypeName;
                }
            }

            for (int i = 0; i < SqliteFloatTypeNames.Length; ++i)
            {
                if (SqliteFloatTypeNames [i] == _sqliteTypeName)
                {
                    return CSharpFloatTypeName;
                }
                else if (ClientColumnNamePrefix + SqliteFloatTypeNames [i] == _sqliteTypeName)
                {
                    return CSharpFloatTypeName;
                }
            }

            for (int i = 0; i < SqliteBoolTypeNames.Length; ++i)
            {
                if (SqliteBoolTypeNames [i] == _sqliteTypeName)
                {
                    return CSharpBoolTypeName;
                }
                else if (ClientColumnNamePrefix + SqliteBoolTypeNames [i] == _sqliteTypeName)
                {
                    return CSharpBoolTypeName;
                }
            }

            for (int i = 0; i < SqliteStringTypeNames.Length; ++i)
            {
                if (SqliteStringTypeNames [i] == _sqliteTypeName)
                {
                    return CSharpStringTypeName;
                }
                else if (ClientColumnNamePrefix + SqliteStringTypeNames [i] == _sqliteTypeName)
                {
                    return CSharpStringTypeName;
                }
            }

            return null;
        }

        /// <summary>
        /// Strips only the client marker and keeps case and all other text, so "C_eGoodsType" gives
        /// "eGoodsType".
        /// </summary>
        public static string ToEnumTypeName (string _sqliteTypeName)
        {
            return _sqliteTypeName.Replace (ClientColumnNamePrefix, string.Empty);
        }

        /// <summary>
        /// True if "C_" occurs anywhere in the name, so both "C_INT" and "ABC_INT" count.
        /// </summary>
        public static bool IsClientType (string _sqliteTypeName)
        {
            return _sqliteTypeName.Contains (ClientColumnNamePrefix);
        }

        /// <summary>
        /// A plain prefix test: any sheet name that begins with "@" is treated as a comment sheet.
        /// </summary>
        public static bool IsCommentSheet (string _sheetName)
        {
            return _sheetName.StartsWith (@"@");
        }

        /// <summary>
        /// Returns the name unchanged.
        /// </summary>
        public static string ChangeNameToCSharpFunctionNameRule (string _name)
        {
            return _name;
        }
    }

    public struct Coordinate
    {
        private int col_;
        private int row_;

        /// <summary>
        /// Takes the row first and then the column, although the fields are declared column first,
        /// so a call is written as (row, col).
        /// </summary>
        public Coordinate (int _Row, int _Col)
        {
            col_ = _Col;
            row_ = _Row;
        }

        public int Col
        {
            get
            {
                return col_;
            }

            set
            {
                col_ = value;
            }
        }

        public int Row
        {
            get
            {
                return row_;
            }

            set
            {
                row_ = value;
            }
        }
    }

    public class CoordinateComparer : System.Collections.Generic.IEqualityComparer<Coordinate>
    {
        public CoordinateComparer ()
        {
        }

        public bool Equals (Coordinate _c1, Coordinate _c2)
        {
            return _c1.Col == _c2.Col && _c1.Row == _c2.Row;
        }

        public int GetHashCode (Coordinate _c)
        {
            // The hash is the sum of column and row, so swapped pairs such as row 1 col 2 and row
            // 2 col 1 both hash to 3; Equals then tells them apart.
            return _c.Col + _c.Row;
        }
    }
}
