/*
 * Keeps a Unity-serialized list of key and value entries and serves it as a dictionary built on
 * first request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Serialize
{
    /// <summary>
    /// Dictionaryのシリアライズに対応したTableのベースクラス.
    /// 
    /// Unityエディタ上でシリアライズされるのはListで、
    /// GetTableから実際に通信等で入力されるのはディクショナリとなります.
    /// </summary>
    [Serializable]
    public class TableBase<TKey, TValue,Type> where Type : KeyAndValue<TKey, TValue>
    {

        [SerializeField]
        List<Type> list;
        Dictionary<TKey, TValue> table;

        /// <summary>
        /// マスタデータを取得.
        /// （継承前には直接参照できた変数に変わる物なので使うべき）.
        /// </summary>
        /// <returns>『キーと値のディクショナリ』.</returns>
        public Dictionary<TKey, TValue> GetTable()
        {
            // The dictionary is built once and cached, so later changes to the list are not
            // reflected. A duplicate key makes Dictionary.Add throw, and a null list throws in the
            // loop.
            if (table == null)
            {
                Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();
                foreach (KeyAndValue<TKey, TValue> element in list)
                {
                    dic.Add(element.Key, element.Value);
                }
                table = dic;
            }
            return table;
        }

        /// <summary>
        /// シリアルデータを取得.
        /// </summary>
        /// <returns>シリアライズされた配列.</returns>
        public List<Type> GetList()
        {
            // Returns the serialized list instance itself, not a copy.
            return list;
        }
    }
}
