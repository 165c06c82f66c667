/*
 * A serializable key and value pair, the entry type that TableBase lists are built from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Serialize
{
    /// <summary>
    /// キーと値がセットになったデータ.
    /// </summary>
    [Serializable]
    public class KeyAndValue<TKey,TValue>
    {
        public TKey Key;
        public TValue Value;

        public KeyAndValue(TKey key, TValue value) {
           Key = key;
           Value = value;
        }

        /// <summary>
        /// Copies both fields from a dictionary entry.
        /// </summary>
        public KeyAndValue(KeyValuePair<TKey, TValue> pair) {

            Key = pair.Key;
            Value = pair.Value;

        }

    }
}
