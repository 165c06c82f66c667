/*
 * Converts between the AppData tree and plain forms: JSON or MiniMsgPack files, string arrays,
 * nested List<object>/IDictionary<object, object> graphs, and "key=value&key=value" strings. The
 * nested Simple class reshapes a table-like data set with "cols", optional "pks" and "rows"
 * entries. Every Simple overload funnels through ReShape(valRows, columnNames, dataAction), which
 * turns each row array into a map keyed by column name, appends it to an array and hands it to a
 * callback. The callbacks then build nested dictionaries keyed by primary-key columns, creating TD
 * objects through a constructor that takes the row map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UtilAppData 
{
    public static AppData   LoadJsonData(string filePath)
    {
        AppData        appData = null;

        // A missing file yields null rather than an exception.
        if(File.Exists(filePath)==false)    return appData;


        // Reading sits outside the try, so an I/O error while reading propagates to the caller. If
        // Deserialize throws, null is returned; if DumpData throws after a successful parse, the
        // parsed data is still returned.
        string      json = File.ReadAllText(filePath);

        try 
        {
            appData = MiniJsonData.Deserialize(json);
            AppDataDump.DumpData(appData);
        }
        catch // if any error occur
        {
            return appData;
        }

        return appData;
    }

    public static AppData   LoadMiniMsgPackData(string filePath)
    {
        AppData        appData = null;

        if (File.Exists(filePath) == false) return appData;

        
        // Same flow as LoadJsonData, but the raw bytes are handed to the MiniMsgPack deserializer.
        byte[]      json = File.ReadAllBytes(filePath);

        try
        {
            appData = MiniMsgPackData.Deserialize(json);
            AppDataDump.DumpData(appData);
        }
        catch // if any error occur
        {
            return appData;
        }

        return appData;
    }

    /// <summary>
    /// AppData의 형태가 Element의 모든 값이 string 인 array라면 string[]으로 변환하여 전달한다.
    /// </summary>
    public static string[]  ConvertArray(AppData data)
    {
        // Anything that isn't an array gives null; an empty array gives an empty string[]. Each
        // element goes through AppData's explicit string conversion.
        if (data.isArray == false)  return null;


        List<string>        convertList = new List<string>();
        foreach(AppData item in data)
        {
            convertList.Add((string)item);
        }

        return convertList.ToArray();
    }

    /// <summary>
    /// Object 형태의 Dictionary와 List를 AppData 객체로 변환하여 전달한다.
    /// </summary>
    public static AppData   GetAppData(object item)
    {
        // Null input yields an empty TreeData wrapping null rather than null itself.
        AppData     appData = new TreeData(null);
        if (item == null)   return appData;


        // List<string> is checked first because it is not a List<object>. It is widened so it can
        // reuse the list overload. A Dictionary<string, object> is not an IDictionary<object,
        // object>, so it falls through to the leaf branch.
        if (item is List<string>)
        {
            appData = GetAppData((item as List<string>).ConvertAll<object>(value => value));
        }
        else if (item is List<object>)
        {
            appData = GetAppData(item as List<object>);
        }
        else if (item is IDictionary<object, object>)
        {
            appData = GetAppData(item as IDictionary<object, object>);
        }
        else
        {
            appData = new TreeData(item);
        }

        return appData;
    }

    /// <summary>
    /// List<object> 형태의 값을 AppData 객체로 변환하여 전달한다.
    /// </summary>
    public static AppData   GetAppData(List<object> list)
    {
        // A null list returns this array with no elements.
        AppData     appData = TreeData.Array;
        if (list == null)   return appData;


        for(int i = 0; i < list.Count; i++)
        {
            // Assigning to index -1 is how every array in this file is filled element by element,
            // so the result follows the list order.
            appData[-1] = GetAppData(list[i]);
        }

        return appData;
    }

    /// <summary>
    /// IDictionary<object, object> 형태의 값을 AppData 객체로 변환하여 전달한다.
    /// </summary>
    public static AppData   GetAppData(IDictionary<object, object> dictionary)
    {
        TreeData        appData = new TreeData(null);
        if (dictionary == null) return appData;


        foreach (var item in dictionary)
        {
            // Keys are turned into strings, so an int key 1 and a string key "1" end up under the
            // same name.
            string      key = item.Key.ToString();
            AppData     value = GetAppData(item.Value);

            appData[key] = value;
        }

        return appData;
    }

    /// <summary>
    /// AppData를 Object 형태(Dictionary, List)로 변환한다.
    /// </summary>
    public static object    ReadAppData(AppData appData)
    {
        object        data = null;

        // Maps come back as Dictionary<object, object> with string keys and arrays as
        // List<object>. Both recurse through their elements.
        if (appData.isMap == true)
        {
            Dictionary<object, object>      dictionary = new Dictionary<object, object>();

            foreach(KeyValuePair<object, object> item in appData)
            {
                object        value = ReadAppData((AppData)item.Value);
                dictionary.Add(item.Key.ToString(), value);
            }

            return dictionary;
        }
        else if (appData.isArray == true)
        {
            List<object>    list = new List<object>();

            foreach(AppData item in appData)
            {
                object        value = ReadAppData(item);
                list.Add(value);
            }

            return list;
        }
        else if (appData.isNull == true)
        {
            return null;
        }
        else
        {
            // Every non-null leaf comes back as a string, so numbers read from a file return as
            // their text.
            data = ((string)appData);
        }

        return data;
    }

    /// <summary>
    /// 파라미터 형태의 값일 때 지정한 타입으로 AppData 객체로 변환하여 전달한다.
    /// </summary>
    /// <param name="splitType">"key=value&key=value..." 형태일 경우 splitType은 &</param>
    /// <param name="arraySplitType">"key=[value,vlaue,vlaue...]" 형태일 경우 arraySplitType은 , (기본값:)</param>
    public static AppData   GetAppDataParameter(string param, string splitType = "&", string arraySplitType = "")
    {
        TreeData        mapData = new TreeData(null);

        // Example: "a=1&b=x,y" with arraySplitType "," gives the map {a: "1", b: ["x", "y"]}.
        if (string.IsNullOrEmpty(param) == true)    return mapData;


        // Each character of the separator strings is a separate separator, so splitType "&;"
        // splits on either character.
        char[]      splitStringSeparators = splitType.ToCharArray();
        char[]      arrayStringSeparators = arraySplitType.ToCharArray();

        string[]    splitValueString = param.Split(splitStringSeparators);

        foreach(string item in splitValueString)
        {
            string      splitTrim = item.Trim();
            // Empty segments, such as the one after a trailing "&", are skipped.
            if (string.IsNullOrEmpty(splitTrim) == true) continue;


            // Pieces after the first '=' are re-joined with '=', so "t=a=b" gives key "t" and
            // value "a=b". A segment with no '=' gets an empty value. The key is only trimmed as
            // part of the whole segment.
            string[]    splitKeyandValue = splitTrim.Split('=');

            string      splitKey = splitKeyandValue[0];
            string      splitValue = string.Empty;

            for (int i = 1; i < splitKeyandValue.Length; i++)
            {
                if (i > 1)  splitValue += "=";
                splitValue += splitKeyandValue[i];
            }

            // A value becomes an array only when arraySplitType is non-empty and the value
            // contains that whole string. The split itself then uses its individual characters.
            if (string.IsNullOrEmpty(arraySplitType) == false && splitValue.Contains(arraySplitType) == true)
            {
                string[]    arraySplitValueString = splitValue.Split(arrayStringSeparators);
                AppDebug.Log(splitValue + " count=" + arraySplitValueString.Length);

                AppData     arrayData = TreeData.Array;
                for (int i = 0; i < arraySplitValueString.Length; i++)
                {
                    arrayData[-1] = (TreeData)arraySplitValueString[i];
                }

                mapData[splitKey] = arrayData;
            }
            else
            {
                mapData[splitKey] = (TreeData)splitValue;
            }
        }

        return mapData;
    }

    /// <summary>
    /// GetAppDataParameter 함수와 반대 기능의 함수로 AppData 타입이 map일 때 String 형태로 가져온다.
    /// </summary>
    public static string    GetStringParameter(AppData paramData)
    {
        string      param = string.Empty;
        if (paramData.isMap == false)   return param;


        List<string>        split = new List<string>();
        foreach(KeyValuePair<object, object> item in paramData)
        {
            // Each map entry becomes key=value in the order the map enumerates them, joined with
            // '&'. For example, {a: "1", b: "2"} gives "a=1&b=2".
            split.Add(string.Format("{0}={1}", (string)item.Key, (string)((AppData)item.Value)));
        }

        return string.Join("&", split.ToArray());
    }

    /// <summary>
    /// AppData 객체 내의 지정된 Key 목록에 대한 데이터 누락 체크
    /// NOTE: AppData 객체 및 지정된 Key의 AppData 값이 null 일 경우는 누락으로 체크
    /// </summary>
    public static bool      ContentsKeys(AppData data, params object[] keys)
    {
        // Walks the keys as a path, descending one level per key. For example, ContentsKeys(d,
        // "rows", 0) is true when d has "rows" and that value has index 0.
        if (data == null)   return false;

        AppData     item = data;
        foreach (object key in keys)
        {
            // A null key fails the check. Keys that are neither string nor int are skipped without
            // descending, and an empty key list returns true.
            if (key == null)    return false;

            if (key.GetType().Equals(typeof(string)))
            {
                string      name = (string)key;
                if (item.ContainsKey(name) == false) return false;
                item = item[name];
            }
            else if (key.GetType().Equals(typeof(int)))
            {
                int         index = (int)key;
                if (item.ContainsKey(index) == false) return false;
                item = item[index];
            }
        }

        return true;
    }

    #region :::::: Util Simple :::::

    /// <summary>
    /// 데이터베이스의 Datatable 형태의 AppData를 쉽게 변환처리할 수 있도록 도운다.
    /// </summary>
    public static class Simple
    {
        /// <summary>
        /// 데이터베이스의 DataSet을 이차원 object 배열로 리턴한다.
        /// </summary>
        public static AppData   ReShape(AppData dataSet)
        {
            // Pulls "rows", "cols" and "pks" from the data set. Without "pks" the result is a
            // plain array of row maps.
            return ReShape(GetRows(dataSet), GetColumn(dataSet), GetPKNames(dataSet));
        }

        #region :::::: ReShape ::::::
        /// <summary>
        /// 데이터베이스의 DataSet의 rows(=datarows)의 데이터를 이차원 object 배열로 리턴한다.
        /// pkNames은 이차원 object 배열 인덱스를 배치하기 위한 배열로 사용된다.
        /// </summary>
        public static AppData   ReShape(AppData valRows, string[] columnNames, string[] pkNames = null)
        {
            bool        isPkNameEmpty = (pkNames == null || pkNames.Length.Equals(0));

            if(isPkNameEmpty)
            {
                // With no primary keys the callback does nothing, so the result is the array of
                // column-keyed row maps built by the core overload.
                return ReShape(valRows, columnNames, (appData) =>
                {
                    // Append 처리 : dataAction 형태가 null이므로 

                });
            }

            if (isPkNameEmpty == false)
            {
                // Every primary-key name must also be a column name; otherwise the error is logged
                // and null is returned.
                foreach(string pkName in pkNames)
                {
                    // string[]에서 해당 문자열의 인덱스를 구한다. pkName에 있는 항목은 columnNames에 항상 있어야한다.
                    if(Array.IndexOf(columnNames, pkName) < 0)
                    {
                        Debug.LogError("ColumnNames don't have pkName");
                        return null;
                    }
                }
            }

            TreeData    dictList = TreeData.Map;
            ReShape(valRows, columnNames, (appData) => 
            {
                // The leading primary keys build nested maps, and the last one places the row. For
                // example, with pks ["a", "b"] the row {a: "1", b: "2", c: "x"} ends up at
                // dictList["1"]["2"]. A later row with the same key values is assigned to the same
                // slot.
                TreeData     currentNode = dictList;
                for (int depth = 0; depth < pkNames.Length - 1; depth++)
                {
                    string       pkName = pkNames[depth];
                    string       col = (string) appData[pkName];

                    if(currentNode.ContainsKey(col) == false)
                    {
                        currentNode[col] = TreeData.Map;
                    }

                    currentNode = (TreeData) currentNode[col];
                }

                string       lastPkName = pkNames[pkNames.Length - 1];
                string       lastCol = (string)appData[lastPkName];

                currentNode[lastCol] = appData;
            });

            // Only the nested map is returned; the array built by the core overload is discarded.
            return dictList;
        }

        public static AppData   ReShape(AppData valRows, string[] columnNames, Action<TreeData> dataAction)
        {
            // A non-array valRows is logged and gives null. Bad rows inside it are logged and
            // skipped instead of aborting.
            if(valRows.isArray == false)
            {
                Debug.LogError("valRow isn't type of array");
                return null;
            }

            TreeData        outer = TreeData.Array;
            foreach (AppData row in valRows)
            {
                if (row.isArray == false)
                {
                    Debug.LogError("valRow isn't type of array");
                    continue;
                }

                // row.Count.HasValue는 Nullable 타입을 확인하기 위한 코드
                // ref: https://msdn.microsoft.com/en-us/library/2cf62fcy.aspx
                if (row.Count.GetValueOrDefault() != columnNames.Length || row.Count.HasValue == false)
                {
                    // Reached when Count is null or differs from the column count.
                    // GetValueOrDefault turns null into 0, so the HasValue test is what rejects a
                    // null Count when columnNames is empty.
                    Debug.LogError("Mismatch columnNames.Length and row.length");
                    continue;
                }

                TreeData    inner = TreeData.Map;

                int index = 0;
                foreach(string columnName in columnNames)
                {
                    // Columns are matched to row cells purely by position.
                    inner[columnName] = row[index];
                    index++;
                }

                outer[-1] = inner;

                if(dataAction != null)
                {
                    // The callback runs after the row map is appended, once per accepted row, in
                    // row order.
                    dataAction(inner);
                }
            }

            // combind
            return outer;
        }
        #endregion

        #region :::::: ReShapeList :::::
        /// <summary>
        /// 데이터베이스의 DataSet의 rows(=datarows)의 데이터를 List<object> 형태로 리턴한다.
        /// </summary>
        public static IList<TD>         ReShapeList<TD>(AppData dataSet) where TD : class
        {
            return ReShapeList<TD>(GetRows(dataSet), GetColumn(dataSet));
        }

        /// <summary>
        /// 데이터베이스의 DataSet의 rows(=datarows)의 데이터를 List<object> 형태로 리턴한다.
        /// </summary>
        public static IList<TD>         ReShapeList<TD>(AppData valRows, string[] columnNames) where TD : class
        {
            // Primary keys are ignored here; the list holds one TD per accepted row in row order.
            IList<TD>   result = new List<TD>();

            
            ReShape(valRows, columnNames, (appData) =>
            {
                TD      data = CreateInstance<TD>(appData);
                result.Add(data);
            });
            
            return result;
        }
        #endregion

        #region :::::: ReShape<Class Type, Indexer 1> :::::
        /// <summary>
        /// 데이터베이스의 DataSet의 rows(=datarows)의 데이터를 Dictionary(TD is Class type) 형태로 리턴한다.
        /// </summary>
        public static IDictionary<T1, TD>       ReShape<TD, T1>(AppData dataSet) where TD : class where T1 : IConvertible
        {
            return ReShape<TD, T1>(GetRows(dataSet), GetColumn(dataSet), GetPKNames(dataSet));
        }

        /// <summary>
        /// 데이터베이스의 DataSet의 rows(=datarows)의 데이터를 Dictionary(TD is Class type) 형태로 리턴한다.
        /// </summary>
        public static IDictionary<T1, TD>       ReShape<TD, T1>(AppData valRows, string[] columnNames, string[] pkNames) where TD : class where T1 : IConvertible
        {
            IDictionary<T1, TD>         result = new Dictionary<T1, TD>();

            ReShape(valRows, columnNames, (appData) =>
            {
                // pkNames needs at least one entry, and only the first one is used. A repeated
                // first-key value makes Dictionary.Add throw ArgumentException.
                T1          firstIndexer = CastKey<T1>((string)appData[pkNames[0]]);
                TD          data = CreateInstance<TD>(appData);

                result.Add(firstIndexer, data);
            }
            );

            return result;
        }

        /// <summary>
        /// 데이터베이스의 DataSet의 rows(=datarows)의 데이터를 Dictionary(TD is List<object> type) 형태로 리턴한다.
        /// </summary>
        public static IDictionary<T1, IList<TD>>            ReShapeList<TD, T1>(AppData dataSet) where TD : class where T1 : IConvertible
        {
            return ReShapeList<TD, T1>(GetRows(dataSet), GetColumn(dataSet), GetPKNames(dataSet));
        }
        /// <summary>
        /// 데이터베이스의 DataSet의 rows(=datarows)의 데이터를 Dictionary(TD is List<object> type) 형태로 리턴한다.
        /// </summary>
        public static IDictionary<T1, IList<TD>>            ReShapeList<TD, T1>(AppData valRows, string[] columnNames, string[] pkNames) where TD : class where T1 : IConvertible
        {
            IDictionary<T1, IList<TD>>   result = new Dictionary<T1, IList<TD>>();

            ReShape(valRows, columnNames, (appData) =>
            {
                T1          firstIndexer = CastKey<T1>((string)appData[pkNames[0]]);
                TD          data = CreateInstance<TD>(appData);

                // Rows that share a first-key value are collected into the same list, in row
                // order.
                if (result.ContainsKey(firstIndexer) == false) result.Add(firstIndexer, new List<TD>());

                result[firstIndexer].Add(data);

            }
            );

            return result;
        }
        #endregion

        #region :::::: ReShape<Class Type, Indexer 2> :::::
        public static IDictionary<T1, IDictionary<T2, TD>>      ReShape<TD, T1, T2>(AppData dataSet) where TD : class where T1 : IConvertible where T2 : IConvertible
        {
            return ReShape<TD, T1, T2>(GetRows(dataSet), GetColumn(dataSet), GetPKNames(dataSet));
        }

        public static IDictionary<T1, IDictionary<T2, TD>>      ReShape<TD, T1, T2>(AppData valRows, string[] columnNames, string[] pkNames) where TD : class where T1 : IConvertible where T2 : IConvertible
        {
            IDictionary<T1, IDictionary<T2, TD>>   result = new Dictionary<T1, IDictionary<T2, TD>>();

            ReShape(valRows, columnNames, (appData) =>
            {
                T1      firstIndexer = CastKey<T1>((string)appData[pkNames[0]]);
                T2      secondIndexer = CastKey<T2>((string)appData[pkNames[1]]);
                TD      data = CreateInstance<TD>(appData);


                if(result.ContainsKey(firstIndexer) == false)   result.Add(firstIndexer, new Dictionary<T2, TD>());

                // pkNames needs two entries. A repeated pair of key values makes Dictionary.Add
                // throw.
                result[firstIndexer].Add(secondIndexer, data);
            }
            );

            return result;
        }
        #endregion

        #region :::::: ReShape<Class Type, Indexer 3> :::::
        public static IDictionary<T1, IDictionary<T2, IDictionary<T3, TD>>>        ReShape<TD, T1, T2, T3>(AppData dataSet) where TD : class where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible
        {
            return ReShape<TD, T1, T2, T3>(GetRows(dataSet), GetColumn(dataSet), GetPKNames(dataSet));
        }

        /// <summary>
        /// NOTE: Deep-Nest 형태의 리턴 형태이며, Binding 형태로 ListView나 Grid View 형태로 첫 계층의 첫 계층을 Element로 받아서 바인딩하는 경우에만 사용한다.
        /// </summary>
        public static IDictionary<T1, IDictionary<T2, IDictionary<T3, TD>>>        ReShape<TD, T1, T2, T3>(AppData valRows, string[] columnNames, string[] pkNames) where TD : class where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible
        {
            IDictionary<T1, IDictionary<T2, IDictionary<T3, TD>>>        result = new Dictionary<T1, IDictionary<T2, IDictionary<T3, TD>>>();

            ReShape(valRows, columnNames, (appData) =>
            {
                T1      firstIndexer = CastKey<T1>((string)appData[pkNames[0]]);
                T2      secondIndexer = CastKey<T2>((string)appData[pkNames[1]]);
                T3      thirdIndexer = CastKey<T3>((string)appData[pkNames[2]]);
                TD      data = CreateInstance<TD>(appData);

                if (result.ContainsKey(firstIndexer) == false)   result.Add(firstIndexer, new Dictionary<T2, IDictionary<T3, TD>>());
                // Each inner level is created the first time its key appears. A repeated triple of
                // key values throws at the final Add.
                if (result[firstIndexer].ContainsKey(secondIndexer) == false)   result[firstIndexer].Add(secondIndexer, new Dictionary<T3, TD>());


                result[firstIndexer][secondIndexer].Add(thirdIndexer, data);
            }
            );

            return result;
        }
        #endregion
        #region :::::: Cast, Create ::::::
        private static T        CastKey<T>(string key)
        {
            object      castKey = key;

            // Only int and Int64 are parsed, and non-numeric text throws FormatException. For
            // example, T = long with "42" gives 42L. For any other T the string itself is
            // returned, so T must be string or the cast throws InvalidCastException.
            if(typeof(T).Equals(typeof(int)))
            {
                castKey = int.Parse(key);
            }
            if(typeof(T).Equals(typeof(Int64)))
            {
                castKey = Int64.Parse(key);
            }

            return (T)castKey;
        }

        private static T        CreateInstance<T>(AppData data)
        {
            // TD needs a public constructor taking one AppData argument; otherwise Activator
            // throws MissingMethodException.
            return (T)Activator.CreateInstance(typeof(T), new object[] { data });
        }
        #endregion

        #region :::::: PKNames, Columns, Rows ::::::

        public static string[]  GetColumn(AppData dataSet)
        {
            // Column names come from "cols"; a non-array value gives null.
            return ConvertArray(dataSet["cols"]);
        }

        public static string[]  GetPKNames(AppData dataSet)
        {
            // "pks" is optional; an empty array makes the non-generic ReShape return rows as a
            // plain array.
            if (dataSet.ContainsKey("pks") == true)
            {
                return ConvertArray(dataSet["pks"]);
            }

            return new string[0];
        }

        public static AppData   GetRows(AppData dataSet)
        {
            // Returned unchecked; ReShape validates that it is an array of arrays.
            return dataSet["rows"];
        }
        #endregion
    }
    #endregion
}
