/*
 * Wraps a value produced by MiniJSON's Json.Deserialize and exposes it through the AppData
 * interface as a read-only view. The held object is inspected on every call: a Dictionary<string,
 * object> acts as a map, a List<object> acts as a list, and anything else is a scalar leaf that
 * the Int, Long, Float, Double, String and Bool getters convert on demand. Indexers and
 * enumeration wrap each child in a new MiniJsonData that only stores the reference, so walking the
 * tree allocates one wrapper per visited node without copying containers. Enumeration runs through
 * CollectionBase, which calls newIterator once and then routes MoveNext, Current and Reset back to
 * the overrides here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

////////////////////////////////////////////////
/// <summary>
/// Mini Json data.
/// </summary>
public class MiniJsonData : AppData {
    /// <summary>
    /// The deserialized value, held as is. Its runtime type alone decides whether this instance
    /// behaves as a map, a list or a leaf.
    /// </summary>
    private object pair_dict;
    public MiniJsonData (object dict) {
        this.pair_dict = dict;
    }

    /// <summary>
    /// Deserialize the specified jsonstring.
    /// </summary>
    public static AppData Deserialize (string jsonstring) {
        // The parse result, including a null result, is wrapped without checks, so any problem
        // with the data only shows when it is read.
        return new MiniJsonData (Json.Deserialize (jsonstring));
    }

    /////////////////////////////////////////////////
    // Base 処理
    /////////////////////////////////////////////////

    /// <summary>
    /// aspect new Iterator method.
    /// </summary>
    protected override IEnumerator newIterator() {
        // For a scalar or null node the iterator stays null. MoveNext and Current treat a null
        // iterator as an empty sequence, so a foreach over a leaf runs zero times.
        IEnumerator result = null;
        if (this.pair_dict is Dictionary<string, object>) {
             result = ((Dictionary<string, object>)this.pair_dict).GetEnumerator ();
        } else if (this.pair_dict is List<object>) {
             result = ((List<object>)this.pair_dict).GetEnumerator ();
        }
        return result;
    }
    protected override System.Object Current(System.Collections.IEnumerator it) {
        if (it == null) { return null; }
        if (this.pair_dict is Dictionary<string, object>) {
            // Map entries are re-emitted as KeyValuePair<object, object> with a MiniJsonData
            // value. AppData.keys and TreeData.readAppData test for exactly this shape to tell map
            // entries from list items.
            KeyValuePair<string, object> pair = (KeyValuePair<string, object>)it.Current;
            string key = pair.Key;
            MiniJsonData val = new MiniJsonData (pair.Value);
            return new KeyValuePair<object, object> (key, val);
        }else if (this.pair_dict is List<object>) {
            object val = it.Current;
            return new MiniJsonData (val);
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
            // The list is checked first, then the map. A leaf gives null rather than 0, so callers
            // can tell an empty container (Count 0) from a scalar.
            return this.pair_dict is List<object> ? ((List<object>)pair_dict).Count :
                    this.pair_dict is Dictionary<string, object>? ((Dictionary<string, object>)pair_dict).Count :
                    (int?)null;
        }
    }

    /// <summary>
    /// get whether mNode is Dictionary.
    /// </summary>
    public override bool isMap {
        get{ return this.pair_dict is Dictionary<string, object>; }
    }

    /// <summary>
    /// get whether mNode is List.
    /// </summary>
    public override bool isArray {
        get{ return this.pair_dict is List<object>; }
    }

    /// <summary>
    /// Gets the null.
    /// </summary>
    public override bool isNull {
        get{
            if(this.pair_dict == null) { return true; }
            // A leaf whose text is empty also counts as null, so the JSON value "" gives true. An
            // empty map gives false because a Dictionary's ToString returns its type name.
            if(string.IsNullOrEmpty(this.pair_dict.ToString())) { return true; }
            return false;
        }
    }

    /// <summary>
    /// Determines if is null.
    /// </summary>
    /// <returns><c>true</c> if is null; otherwise, <c>false</c>.</returns>
    public override bool ContainsKey(object key) {
        // Only maps can contain keys. On a map the key is cast to string, so a non-string key
        // throws InvalidCastException. On a list or leaf, every key gives false.
        return isMap ? ((Dictionary<string, object>)this.pair_dict).ContainsKey ((string)key) : false;
    }

    /// <summary>
    /// Index accessor method.
    /// </summary>
    public override AppData this[string idx] {
        get {
            if (!(this.pair_dict is Dictionary<string, object>)) {
                // A non-map throws here instead of returning null as TreeData does. On a map, a
                // missing key throws KeyNotFoundException from the dictionary indexer, so callers
                // check ContainsKey first.
                throw new AppException (AppError.FE11120, new InvalidCastException ());
            }
            Dictionary<string, object> tmp_dict = (Dictionary<string, object>)this.pair_dict;
            return new MiniJsonData (tmp_dict[idx]);
        }
        set{}
    }

    /// <summary>
    /// Index accessor method.
    /// </summary>
    public override AppData this[int idx] {
        get {
            if (!(this.pair_dict is List<object>)) {
                throw new AppException (AppError.FE11121, new InvalidCastException ());
            }
            List<object> tmp_list = (List<object>)this.pair_dict;
            // An index out of range, negative ones included, returns null. Only a non-list node
            // throws.
            if (idx < 0 || idx >= tmp_list.Count) { return null; }
            return new MiniJsonData (tmp_list[idx]);
        }
        set{}
    }

    /// <summary>
    /// to convert to int.
    /// </summary>
    protected override int Int {
        get{
            if(this.pair_dict is string) {
                // Text is parsed with the current culture, so "12.5" throws FormatException.
                return int.Parse(this.pair_dict.ToString());
            }else{
                // A non-string number is unboxed as long and then narrowed, so this works only
                // when the boxed value is a long. A boxed double throws InvalidCastException.
                return (int)(long)this.pair_dict;
            }

        }
    }

    /// <summary>
    /// to convert to long.
    /// </summary>
    protected override long Long {
        get {
            if(this.pair_dict is string) {
                return long.Parse(this.pair_dict.ToString());
            }else{
                // The unboxing succeeds only for a boxed long. A boxed double or bool throws
                // InvalidCastException.
                return (long)pair_dict;
            }
        }
    }

    /// <summary>
    /// to convert to float.
    /// </summary>
    protected override float Float {
        // This shares CastDouble with Double, so it accepts both strings and any boxed number. The
        // final cast to float can drop digits that a double keeps.
        get{ return (float)CastDouble(pair_dict); }
    }

    /// <summary>
    /// to convert to double.
    /// </summary>
    protected override double Double {
        get{ return CastDouble(pair_dict); }
    }

    /// <summary>
    /// to convert to string.
    /// </summary>
    protected override string String {
        get {
            if(this.pair_dict == null) {
                return null;
            }else{

                // A non-string leaf uses ToString. For example, a boxed long 5 gives "5", a boxed
                // bool gives "True", and a map gives its type name.
                return this.pair_dict is string ? (string)this.pair_dict : this.pair_dict.ToString();
            }

        }
    }

    /// <summary>
    /// to convert to Boolean.
    /// </summary>
    /// <value>To convert Boolean value.</value>
    protected override bool Bool {
        get{
            if(this.pair_dict is string) {
                // Only the exact lowercase "true" maps to true. "True", "1" or any other text
                // gives false. A non-string leaf must be a boxed bool, or the unboxing throws.
                switch((string)this.pair_dict) {
                    case "true":
                        return true;
                    case "false":
                        return false;
                    default:
                        return false;
                }
            }else{
                 return (bool)pair_dict;
            }
        }
    }

    /////////////////////////////////////////////////////
    // Local 処理
    /////////////////////////////////////////////////////
    /// <summary>
    /// double Converter
    /// </summary>
    private double CastDouble(object val) {
        double ret_val = -1d;

        // Null input returns -1, the same sentinel the AppData cast operators use for a null
        // AppData reference.
        if(null == val) { return ret_val; }
        // val Is a value with a specific format?
        string temp = (val is string) ? (string)val : Convert.ToString(val, CultureInfo.InvariantCulture);
        // The parse uses the invariant culture and allows sign, decimal point, exponent and
        // thousands separators, so "1,234.5" gives 1234.5. On failure TryParse has already set
        // ret_val to 0, so text such as "abc" or a boxed bool ("True") returns 0, not the -1 used
        // for null.
        if (double.TryParse(temp, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret_val))
        {
            return ret_val;
        }
        return ret_val;
    }
}
