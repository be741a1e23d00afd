using System.Collections.Generic;

namespace MyData.Data
{
    /// <summary>
    /// DataManager 가 읽어 온 쿼리 텍스트를 DataManager.OpenDb() 의 DB 에 실행한다.
    /// 키 값은 쿼리 템플릿의 {0},{1},{2} 자리에 들어간다 (문자열 키는 템플릿에서 '{0}' 처럼 감싼다).
    /// </summary>
    public abstract class ASqliteQueryExecuter
    {
        public virtual void Execute(string _query)
        {
            var sqliteQuery = new SQLiteQuery(DataManager.OpenDb(), _query);
            sqliteQuery.Step();
            sqliteQuery.Release();
        }

        protected static string KeyToString(object _key)
        {
            if (_key is System.Enum)
            {
                return ((int)_key).ToString();
            }
            if (_key is string)
            {
                return ((string)_key).Replace("'", "''");
            }
            return _key.ToString();
        }

        protected static AData[] Select(string _query, System.Func<AData> _getDataInstance)
        {
            var datas = new List<AData>();
            var sqliteQuery = new SQLiteQuery(DataManager.OpenDb(), _query);

            while (sqliteQuery.Step())
            {
                AData data = _getDataInstance();
                data.SetData(sqliteQuery);
                datas.Add(data);
            }

            sqliteQuery.Release();
            return datas.ToArray();
        }
    }

    public class SQECreateTable : ASqliteQueryExecuter
    {
    }

    public class SQEDropTable : ASqliteQueryExecuter
    {
    }

    public class SQEInsert : ASqliteQueryExecuter
    {
        /// <summary>
        /// _query 뒤에 _data(행 값들)를 붙여 한 줄에 한 문장씩, 한 트랜잭션으로 실행한다.
        /// Insert 텍스트가 행까지 담고 있으면 _data 는 비워 둔다.
        /// </summary>
        public void Execute(string _query, string _data)
        {
            Execute("BEGIN");
            try
            {
                foreach (string line in (_query + _data).Split('\n'))
                {
                    if (line.Trim().Length > 0)
                    {
                        Execute(line);
                    }
                }
                Execute("COMMIT");
            }
            catch
            {
                Execute("ROLLBACK");
                throw;
            }
        }
    }

    public class SQESelect : ASqliteQueryExecuter
    {
        public delegate AData GetDataInstanceDelegate();

        public AData[] Execute(string _query, GetDataInstanceDelegate _getDataInstanceDelegate)
        {
            return Select(_query, () => _getDataInstanceDelegate());
        }
    }

    public class SQESelectSingleKey : ASqliteQueryExecuter
    {
        public delegate AData GetDataInstanceDelegate();

        public ASingleKeyData Execute(string _query, GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            AData[] datas = ExecuteForMulti(_query, _getDataInstanceDelegate, _key1);
            return datas.Length > 0 ? datas[0] as ASingleKeyData : null;
        }

        public AData[] ExecuteForMulti(string _query, GetDataInstanceDelegate _getDataInstanceDelegate, object _key1)
        {
            return Select(string.Format(_query, KeyToString(_key1)), () => _getDataInstanceDelegate());
        }
    }

    public class SQESelectDoubleKey : ASqliteQueryExecuter
    {
        public delegate AData GetDataInstanceDelegate();

        public ADoubleKeyData Execute(string _query, GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2)
        {
            AData[] datas = ExecuteForMulti(_query, _getDataInstanceDelegate, _key1, _key2);
            return datas.Length > 0 ? datas[0] as ADoubleKeyData : null;
        }

        public AData[] ExecuteForMulti(string _query, GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2)
        {
            return Select(string.Format(_query, KeyToString(_key1), KeyToString(_key2)), () => _getDataInstanceDelegate());
        }
    }

    public class SQESelectTripleKey : ASqliteQueryExecuter
    {
        public delegate AData GetDataInstanceDelegate();

        public ATripleKeyData Execute(string _query, GetDataInstanceDelegate _getDataInstanceDelegate, object _key1, object _key2, object _key3)
        {
            AData[] datas = Select(string.Format(_query, KeyToString(_key1), KeyToString(_key2), KeyToString(_key3)), () => _getDataInstanceDelegate());
            return datas.Length > 0 ? datas[0] as ATripleKeyData : null;
        }
    }
}

namespace MyData.Data
{
    public static class SQLiteQueryExtension
    {
        /// <summary>
        /// Step() 뒤에 쿼리가 행에 서 있는지 (행의 id 를 읽을 수 있는지)
        /// </summary>
        public static bool IsVailed(this SQLiteQuery _query)
        {
            try
            {
                return _query.GetString("id") != null;
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }
    }
}
