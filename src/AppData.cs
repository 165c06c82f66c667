using System;
using System.Collections;
using System.Collections.Generic;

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
        // Parsing follows the current culture.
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
        return float.TryParse(check_val, out out_float);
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
    public static explicit operator int(AppData value)
    {
        // A null wrapper reads as -1 for every numeric cast. A stored -1 reads the same, so -1
        // alone cannot signal absence.
        return (value == null) ? -1 : value.Int;
    }

    /// <summary>
    /// long Cast Accessor
    /// </summary>
    public static explicit operator long(AppData value)
    {
        return (value == null) ? -1L : value.Long;
    }

    /// <summary>
    /// float Cast Accessor
    /// </summary>
    public static explicit operator float(AppData value)
    {
        return (value == null) ? -1f : value.Float;
    }

    /// <summary>
    /// double Cast Accessor
    /// </summary>
    public static explicit operator double(AppData value)
    {
        return (value == null) ? -1d : value.Double;
    }

    /// <summary>
    /// string Cast Accessor
    /// </summary>
    public static explicit operator string(AppData value)
    {
        // A null wrapper reads as a null string rather than throwing.
        return (value == null) ? null : value.String;
    }

    /// <summary>
    /// Boolean Cast Accessor
    /// </summary>
    public static explicit operator bool(AppData value)
    {
        return value.Bool;
    }

    /// <summary>
    /// DateTime Cast Accessor
    /// </summary>
    public static explicit operator DateTime(AppData value)
    {
        DateTime value_date = new DateTime();
        // Unparsable or empty text yields DateTime.MinValue rather than an exception.
        if (!DateTime.TryParse(value.String, out value_date))
        {
            value_date = DateTime.MinValue;
        }
        return value_date;
    }
}
