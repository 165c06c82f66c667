/*
 * Exposes nested string-keyed dictionaries of strings, up to three levels deep, through the
 * AppData interface as a read-only view. Every call tests the held object against a fixed set of
 * shapes. IDictionary<string, string> and its two- and three-level nested forms act as maps,
 * object[] acts as a list, and anything else, normally a string, is a leaf. Indexing or
 * enumerating a map wraps the inner value in a new SQLiteData, so each step down peels off one
 * dictionary level until a string leaf remains. Leaf conversions parse the stored text, and the
 * string conversion also passes it through DbDataUtil.Decode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

////////////////////////////////////////////////
/// <summary>
/// Dictionary data.
/// </summary>
public class SQLiteData : AppData {
    /// <summary>
    /// The raw value, one of the shapes above or a leaf. No member changes it after construction,
    /// and every member re-checks its runtime type.
    /// </summary>
    private object pair_dict;
    public SQLiteData (object dict) {
        this.pair_dict = dict;
    }

    public static AppData Deserialize(string table_name)
    {
        return null;
    }

    /////////////////////////////////////////////////
    // Base 処理
    /////////////////////////////////////////////////
    protected override IEnumerator newIterator() {
        // A leaf leaves the iterator null. MoveNext and Current then treat the leaf as an empty
        // sequence.
        IEnumerator result = null;
        // Generic IDictionary interfaces are invariant, so a dictionary of dictionaries does not
        // also match IDictionary<string, string>. At most one map branch applies to a given node.
        if (this.pair_dict is IDictionary<string, IDictionary<string, string>>) {
            result = ((IDictionary<string, IDictionary<string, string>>)this.pair_dict).GetEnumerator ();
        }else if (this.pair_dict is IDictionary<string, IDictionary<string, IDictionary<string, string>>>) {
            result = ((IDictionary<string, IDictionary<string, IDictionary<string, string>>>)this.pair_dict).GetEnumerator ();
        }else if (this.pair_dict is IDictionary<string, string>) {
            result = ((IDictionary<string, string>)this.pair_dict).GetEnumerator ();
        }else if (this.pair_dict is object[]) {
            result = ((object[])this.pair_dict).GetEnumerator ();
        }
        return result;
    }

    protected override System.Object Current(System.Collections.IEnumerator it) {
        if (it == null) { return null; }

        if (this.pair_dict is IDictionary<string, IDictionary<string, string>>) {
            // For example, {"a": {"b": "1"}} yields the entry ("a", SQLiteData over {"b": "1"}),
            // and enumerating that value in turn yields ("b", SQLiteData over "1").
            KeyValuePair<string, IDictionary<string, string>> pair = (KeyValuePair<string, IDictionary<string, string>>)it.Current;
            string key = pair.Key;
            SQLiteData val = new SQLiteData(pair.Value);
            return new KeyValuePair<object, object>(key, val);

        }else if (this.pair_dict is IDictionary<string, IDictionary<string, IDictionary<string, string>>>) {
            KeyValuePair<string, IDictionary<string, IDictionary<string, string>>> pair = (KeyValuePair<string, IDictionary<string, IDictionary<string, string>>>)it.Current;
            string key = pair.Key;
            SQLiteData val = new SQLiteData(pair.Value);
            return new KeyValuePair<object, object>(key, val);

        }else if (this.pair_dict is IDictionary<string, string>) {
            KeyValuePair<string, string> pair = (KeyValuePair<string, string>)it.Current;
            string key = pair.Key;
            SQLiteData val = new SQLiteData(pair.Value);
            return new KeyValuePair<object, object>(key, val);

        }else if (this.pair_dict is object[]) {
            // Array items are wrapped as they are, whatever their type.
            object val = it.Current;
            return new SQLiteData (val);
        }
        return null;
    }
    protected override bool MoveNext(System.Collections.IEnumerator it) {
        return (it != null) ? it.MoveNext () : false;
    }
    protected override void Reset(System.Collections.IEnumerator it) {
        if (it != null) {
            it.Reset ();
        }
    }


    // ---- Getter/Setter ---
    /// <summary>
    /// dictionary size getter
    /// </summary>
    public override int? Count {
        get {
            // The map branches cast to the concrete Dictionary types, so this expects Dictionary
            // instances and not other IDictionary implementations. A leaf gives null rather than
            // 0.
            return
                this.pair_dict is object[] ? ((object[])pair_dict).Length :
                    pair_dict is IDictionary<string, IDictionary<string, string>> ? ((Dictionary<string, IDictionary<string, string>>)pair_dict).Count :
                    pair_dict is IDictionary<string, IDictionary<string, IDictionary<string, string>>> ? ((Dictionary<string, IDictionary<string, IDictionary<string, string>>>)pair_dict).Count :
                    pair_dict is IDictionary<string, string> ? ((Dictionary<string, string>)pair_dict).Count : (int?)null;
        }
    }

    /// <summary>
    /// check is map.
    /// </summary>
    public override bool isMap {
        get{
            // isMap covers the same three dictionary shapes that newIterator and Current
            // enumerate. object[] is the only shape that counts as a list.
            return pair_dict is IDictionary<string, string>
                || pair_dict is IDictionary<string, IDictionary<string, string>>
                || pair_dict is IDictionary<string, IDictionary<string, IDictionary<string, string>>>;
        }
    }

    /// <summary>
    /// check is array.
    /// </summary>
    public override bool isArray {
        get{ return pair_dict is object[]; }
    }

    /// <summary>
    /// Gets the null.
    /// </summary>
    public override bool isNull {
        get{
            if(this.pair_dict == null) { return true; }
            // A leaf with empty text also counts as null.
            if(string.IsNullOrEmpty(this.pair_dict.ToString())) { return true; }
            return false;
        }
    }

    /// <summary>
    /// check valid key.
    /// </summary>
    /// <returns><c>true</c> if is null; otherwise, <c>false</c>.</returns>
    public override bool ContainsKey(object key) {
        // Keys are matched by a linear scan against key.ToString(), so an int 5 finds the key "5".
        // Arrays and leaves always give false. The first two branches cast to concrete Dictionary
        // types, as Count does.
        if (pair_dict is IDictionary<string, IDictionary<string, string>>) {
            foreach (KeyValuePair<string, IDictionary<string, string>> pair in (Dictionary<string, IDictionary<string, string>>)pair_dict) {
                if (pair.Key == key.ToString()) { return true; }
            }
        }else if (pair_dict is IDictionary<string, IDictionary<string, IDictionary<string, string>>>) {
            foreach (KeyValuePair<string, IDictionary<string, IDictionary<string, string>>> pair in (Dictionary<string, IDictionary<string, IDictionary<string, string>>>)pair_dict) {
                if (pair.Key == key.ToString()) { return true; }
            }
        }else if (pair_dict is IDictionary<string, string>) {
            foreach (KeyValuePair<string, string> pair in (IDictionary<string, string>)pair_dict) {
                if (pair.Key == key.ToString()) { return true; }
            }
        }
        return false;
    }

    /// <summary>
    /// Index accessor (string).
    /// </summary>
    public override AppData this[string idx] {
        get {

            // Each branch wraps the inner value. Indexing a three-level map therefore returns a
            // two-level SQLiteData, then a one-level one, then a string leaf. A missing key throws
            // KeyNotFoundException from the dictionary indexer instead of returning null.
            if (pair_dict is IDictionary<string, string>)
            {
                IDictionary<string, string> tmp_dict1 = (IDictionary<string, string>)pair_dict;
                return new SQLiteData(tmp_dict1[idx]);
            }
            else if (pair_dict is IDictionary<string, IDictionary<string, string>>)
            {
                IDictionary<string, IDictionary<string, string>> tmp_dict2 = (IDictionary<string, IDictionary<string, string>>)pair_dict;
                return new SQLiteData(tmp_dict2[idx]);
            }
            else if (pair_dict is IDictionary<string, IDictionary<string, IDictionary<string, string>>>)
            {
                IDictionary<string, IDictionary<string, IDictionary<string, string>>> tmp_dict3 = (IDictionary<string, IDictionary<string, IDictionary<string, string>>>)pair_dict;
                return new SQLiteData(tmp_dict3[idx]);
            }
            else
            {
                // The key is logged before the exception is thrown, so the failing lookup appears
                // in the log even if a caller catches the exception.
                AppDebug.LogError("SQLiteData[" + idx + "]: it is not Map.", "AppData");
                throw new AppException(AppError.FE11140, new InvalidCastException());
            }
        }
        set {}
    }

    /// <summary>
    /// Index accessor (int).
    /// </summary>
    public override AppData this[int idx] {
        get {
            // Only object[] can be indexed by position. An index out of range, negative ones
            // included, returns null instead of throwing.
            if (!(this.pair_dict is object[])) {
                AppDebug.LogError("SQLiteData[" + idx + "]: it is not Array.", "AppData");
                throw new AppException (AppError.FE11141, new InvalidCastException ());
            }
            object[] tmp_list = (object[])this.pair_dict;
            if (idx<0 || idx>=tmp_list.Length) { return null; }
            return new SQLiteData (tmp_list[idx]);
        }
        set{}
    }

    /// <summary>
    /// To convert int.
    /// </summary>
    protected override int Int {
        get{
            // Numeric conversions parse the raw stored text (integers with the current culture,
            // floating-point values with the invariant culture) and skip
            // DbDataUtil.Decode. A non-string value throws on the cast, and bad text throws
            // FormatException.
            return int.Parse((string)pair_dict);
        }
    }

    /// <summary>
    /// To convert long.
    /// </summary>
    protected override long Long {
        get {
            return long.Parse((string)pair_dict);
        }
    }

    /// <summary>
    /// To convert float.
    /// </summary>
    protected override float Float {
        get{
            return float.Parse((string)pair_dict, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// To convert double.
    /// </summary>
    protected override double Double {
        get{
            return double.Parse((string)pair_dict, CultureInfo.InvariantCulture);
        }
    }
    /// <summary>
    /// To convert string.
    /// </summary>
    protected override string String {
        get {

            // String is the only conversion that decodes. The (string) cast means map and array
            // nodes throw InvalidCastException here, so this is for leaves only.
            // AppData.IsNullOrEmpty, IsInt, IsFloat and IsDate read through this getter, so they
            // check the decoded text.
            return this.pair_dict == null ? null : DbDataUtil.Decode((string)this.pair_dict);
        }
    }

    /// <summary>
    /// To convert Boolean.
    /// </summary>
    protected override bool Bool {
        get{

            if (pair_dict is string) {
                // Only the exact lowercase "true" maps to true, and any other text gives false. A
                // non-string node must be a boxed bool, or the unboxing throws.
                switch ((string)this.pair_dict) {
                    case "true":
                        return true;
                    case "false":
                        return false;
                    default:
                        return false;
                }
            }
            else{
                return (bool)pair_dict;
            }
        }
    }
}
