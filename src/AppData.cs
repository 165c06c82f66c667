using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

// ==============================================
/// <summary>
/// Application 利用 Data structure base class
/// </summary>
/// <remarks>
/// classify
///     data
/// file name
///     AppData.cs
/// class name
///     AppData
/// </remarks>
public abstract class AppData : CollectionBase
{
    /// <summary>
    /// dictionary size getter
    /// </summary>
    public abstract int? Count { get; }

    /// <summary>
    /// get whether mNode is Dictionary.
    /// </summary>
    public abstract bool isMap { get; }

    /// <summary>
    /// get whether mNode is List.
    /// </summary>
    public abstract bool isArray { get; }

    /// <summary>
    /// get whether mNode is null.
    /// </summary>
    public abstract bool isNull { get; }

    /// <summary>
    /// is this exist key.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public abstract bool ContainsKey(object key);

    /// <summary>
    /// Index accessor (String)
    /// </summary>
    public abstract AppData this[string idx] { set; get; }

    /// <summary>
    /// Index accessor (int)
    /// </summary>
    public abstract AppData this[int idx] { set; get; }

    /// <summary>
    /// Index accessor by a key as keys lists it (a string key of a map, an int index of a list).
    /// </summary>
    public AppData this[object key] { get { return (key is int) ? this[(int)key] : this[key.ToString()]; } }

    /// <summary>
    /// The keys of a map, or the indexes of a list; null for a single value.
    /// </summary>
    public List<object> keys {
        get {
            if (isNull || !(isMap || isArray)) return null;
            List<object> result = new List<object>();
            int i = 0;
            foreach (object item in this) {
                if (item is KeyValuePair<object, object>) result.Add(((KeyValuePair<object, object>)item).Key);
                else result.Add(i++);
            }
            return result;
        }
    }

    /// <summary>
    /// How many levels of maps and lists this data holds (0 for a single value).
    /// </summary>
    public int Depth {
        get {
            List<object> childKeys = keys;
            if (childKeys == null) return 0;
            int depth = 0;
            foreach (object key in childKeys) depth = Math.Max(depth, this[key].Depth);
            return depth + 1;
        }
    }

    /// <summary>
    /// To convert int accessor.
    /// </summary>
    protected abstract int Int { get; }

    /// <summary>
    /// To convert long accessor.
    /// </summary>
    protected abstract long Long { get; }

    /// <summary>
    /// To convert float accessor.
    /// </summary>
    protected abstract float Float { get; }

    /// <summary>
    /// To convert double accessor.
    /// </summary>
    protected abstract double Double { get; }

    /// <summary>
    /// To convert string accessor.
    /// </summary>
    protected abstract string String { get; }

    /// <summary>
    /// To convert Boolean accessor.
    /// </summary>
    protected abstract bool Bool { get; }

    /// <summary>
    /// constructor
    /// </summary>
    protected AppData() { }

    /// <summary>
    /// keyがないか、文字列がnullか調べます
    /// </summary>
    public bool IsNullOrEmpty(string key)
    {
        // Order matters: a null node or a non-map has no keys, and the string cast runs only once
        // the key is known to exist.
        if (isNull) return true;
        if (!ContainsKey(key)) return true;
        return string.IsNullOrEmpty((string)this[key]);
    }

    /// <summary>
    /// is this value match int type pattern.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool IsInt(string key)
    {

        // Checks go through the value's string form, so "12.5" fails IsInt but passes IsFloat.
        // IsInt parses with the current culture, IsFloat with the invariant culture.
        if (IsNullOrEmpty(key)) { return false; }
        string check_val = (string)this[key];
        int out_num;

        return int.TryParse(check_val, out out_num);
    }

    /// <summary>
    /// is this value match float type pattern.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool IsFloat(string key)
    {
        if (IsNullOrEmpty(key)) { return false; }
        string check_val = (string)this[key];
        float out_float;
        return float.TryParse(check_val, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out out_float);
    }

    /// <summary>
    /// is this value match DateTime type pattern.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool IsDate(string key)
    {
        if (IsNullOrEmpty(key)) { return false; }
        string check_val = (string)this[key];
        DateTime outdate = new DateTime();
        return DateTime.TryParse(check_val, out outdate);
    }

    // ---- Cast Operator ----

    /// <summary>
    /// int Cast Accessor
    /// </summary>
    public static implicit operator int(AppData value)
    {
        // A null wrapper reads as -1 for every numeric cast. A stored -1 reads the same, so -1
        // alone cannot signal absence.
        return (value == null) ? -1 : value.Int;
    }

    /// <summary>
    /// long Cast Accessor
    /// </summary>
    public static implicit operator long(AppData value)
    {
        return (value == null) ? -1L : value.Long;
    }

    /// <summary>
    /// float Cast Accessor
    /// </summary>
    public static implicit operator float(AppData value)
    {
        return (value == null) ? -1f : value.Float;
    }

    /// <summary>
    /// double Cast Accessor
    /// </summary>
    public static implicit operator double(AppData value)
    {
        return (value == null) ? -1d : value.Double;
    }

    /// <summary>
    /// string Cast Accessor
    /// </summary>
    public static implicit operator string(AppData value)
    {
        // A null wrapper reads as a null string rather than throwing.
        return (value == null) ? null : value.String;
    }

    /// <summary>
    /// Boolean Cast Accessor
    /// </summary>
    public static implicit operator bool(AppData value)
    {
        return value.Bool;
    }

    /// <summary>
    /// DateTime Cast Accessor
    /// </summary>
    public static implicit operator DateTime(AppData value)
    {
        DateTime value_date = new DateTime();
        // Unparsable or empty text yields DateTime.MinValue rather than an exception.
        if (!DateTime.TryParse(value.String, out value_date))
        {
            value_date = DateTime.MinValue;
        }
        return value_date;
    }
    // ---- Values set into data (a scalar leaf) ----
    public static implicit operator AppData(int value) { return new TreeData(value); }
    public static implicit operator AppData(long value) { return new TreeData(value); }
    public static implicit operator AppData(float value) { return new TreeData(value); }
    public static implicit operator AppData(double value) { return new TreeData(value); }
    public static implicit operator AppData(string value) { return new TreeData(value); }
    public static implicit operator AppData(bool value) { return new TreeData(value); }

}
