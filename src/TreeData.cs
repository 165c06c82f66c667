/*
 * Holds a mutable tree in mNode, made of Dictionary<string, object> maps, List<object> lists and
 * scalar leaves, and is the AppData type whose indexers can write. Every value entering the tree
 * passes through getValue. Another TreeData contributes its node by reference, while any other
 * AppData is deep-converted by readAppData into fresh dictionaries, lists and string leaves.
 * Getters wrap the child node in a new TreeData that shares it, so writing through a returned
 * child changes the parent. Setters create the needed container when mNode is null, and Duplicate
 * builds a copy that shares no containers with the original.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

////////////////////////////////////////////////
/// <summary>
/// application treeノードを使うデータ構造クラスです.
/// AppData をinherit.
/// </summary>
/// <remarks>
/// {
///     "xxx":"yyyy",
///     "xxx":{
///         "hhhhh" : "wwww"
///     },
///     "xxx" : [
///         "zzzz", "qqq"
///     ],
/// }
/// </remarks>
public class TreeData : AppData {
    /// <summary>
    /// The node itself: a Dictionary&lt;string, object&gt;, a List&lt;object&gt;, a scalar, or
    /// null. Indexers, Count and iteration all switch on its runtime type.
    /// </summary>
    private object mNode;

    public TreeData (object target_node = null) {
        // A TreeData argument is shared, not copied. After new TreeData(other), both objects point
        // at the same dictionary or list, so a change through one shows in both.
        mNode = getValue(target_node);
    }

    static public TreeData Map
    {
        get
        {
            // Each read builds a new empty container, so two reads of Map never share state.
            return new TreeData(new Dictionary<string, object>());
        }
    }

    static public TreeData Array
    {
        get
        {
            return new TreeData(new List<object>());
        }
    }

    /////////////////////////////////////////////////
    // Base 処理
    /////////////////////////////////////////////////

    /// <summary>
    /// aspect new Iterator method.
    /// </summary>
    /// <returns>The iterator.</returns>
    protected override IEnumerator newIterator() {
        // A leaf or null node leaves the iterator null, which MoveNext turns into an empty
        // sequence.
        IEnumerator result = null;
        if (this.mNode is Dictionary<string, object>) {
            result = ((Dictionary<string, object>)this.mNode).GetEnumerator ();
        } else if (this.mNode is List<object>) {
            result = ((List<object>)this.mNode).GetEnumerator ();
        }
        return result;
    }

    protected override object Current(IEnumerator it) {
        if (it == null) { return null; }
        if (this.mNode is Dictionary<string, object>) {
            KeyValuePair<string, object> pair = (KeyValuePair<string, object>)it.Current;
            string key = pair.Key;
            // Map entries come out as KeyValuePair<object, object> holding a TreeData that shares
            // the child node. readAppData and AppData.keys rely on this shape.
            TreeData val = new TreeData(pair.Value);
            return new KeyValuePair<object, object>(key, val);
        }else if (this.mNode is List<object>) {
            object val = it.Current;
            return new TreeData (val);
        }
        return null;
    }

    protected override bool MoveNext(IEnumerator it){
        return (it != null) ? it.MoveNext () : false;
    }

    protected override void Reset(IEnumerator it) {
        if (it != null) {
            it.Reset ();
        }
    }


    /// <summary>
    /// dictionary size getter
    /// </summary>
    public override int? Count {
        get {
            // A leaf gives null rather than 0, which tells a scalar apart from an empty container.
            return this.mNode is List<object> ? ((List<object>)mNode).Count :
                    this.mNode is Dictionary<string, object> ? ((Dictionary<string, object>)mNode).Count : (int?)null;
        }
    }

    /// <summary>
    /// get whether mNode is Dictionary.
    /// </summary>
    public override bool isMap {
        get{ return this.mNode is Dictionary<string, object>; }
    }

    /// <summary>
    /// get whether mNode is List.
    /// </summary>
    public override bool isArray {
        get{ return this.mNode is List<object>; }
    }

    /// <summary>
    /// Gets the null.
    /// </summary>
    public override bool isNull {
        get{
            if(this.mNode == null) { return true; }
            // A leaf with empty text counts as null. readAppData uses this to turn "" into null.
            if(string.IsNullOrEmpty(this.mNode.ToString())) { return true; }
            return false;

        }
    }

    /// <summary>
    /// Determines if is null.
    /// </summary>
    /// <returns><c>true</c> if is null; otherwise, <c>false</c>.</returns>
    public override bool ContainsKey(object key) {
        if (this.mNode is Dictionary<string, object>) {
            // The key must be a string when the node is a map, or the cast throws
            // InvalidCastException.
            return ((Dictionary<string, object>)this.mNode).ContainsKey ((string)key);
        }
        return false;
    }

    /// <summary>
    /// Index accessor method.
    /// </summary>
    public override AppData this[string idx] {
        get {
            // A non-map or a missing key returns null instead of throwing. A chained read such as
            // data["a"]["b"] therefore throws NullReferenceException at the second step when "a"
            // is absent.
            if (!(this.mNode is Dictionary<string, object>)) { return null; }
            Dictionary<string, object> tmp_dict = (Dictionary<string, object>)this.mNode;
            if (!tmp_dict.ContainsKey (idx)) { return null; }
            object val = tmp_dict[idx];
            // The wrapper shares val, so data["a"]["b"] = 1 writes into the dictionary stored
            // under "a" in this tree.
            return new TreeData (val);
        }
        set {
            // Assigning a key on a TreeData with a null node turns it into a map. On a list or a
            // leaf, the assignment throws.
            if (this.mNode == null) { this.mNode = new Dictionary<string, object>(); }
            if (!(this.mNode is Dictionary<string, object>)) {
                throw new AppException (AppError.FE11111, new InvalidOperationException ());
            }
            Dictionary<string, object> tmp_dict = (Dictionary<string, object>)this.mNode;

            // keyがあるなら消しておく
            if(tmp_dict.ContainsKey(idx)) { tmp_dict.Remove(idx); }
            // Add after the Remove above overwrites any earlier entry. The value goes through
            // getValue, so a TreeData is stored by reference and any other AppData is
            // deep-converted. A primitive assigned through the AppData implicit operators is
            // stored as its boxed value, so data["n"] = 5 stores a boxed int.
            tmp_dict.Add(idx, getValue(value));
        }
    }

    /// <summary>
    /// Index accessor method.
    /// </summary>
    public override AppData this[int idx] {
        get {
            if (!(this.mNode is List<object>)) { return null; }
            List<object> tmp_list = (List<object>)this.mNode;
            if (idx < 0 || idx >= tmp_list.Count) { return null; }
            object val = tmp_list[idx];
            return new TreeData (val);
        }
        set {
            if (this.mNode == null) {
                // An index assignment on a TreeData with a null node turns it into an empty list.
                this.mNode = new List<object>();
            }
            if (!(this.mNode is List<object>)) {
                throw new AppException (AppError.FE11113, new InvalidOperationException ());
            }
            List<object> tmp_list = (List<object>)this.mNode;
            
            // Worked example with two items: index 0 or 1 replaces an item, index 2 or more
            // throws, and any negative index appends at position 2. A list grows only through
            // negative indexes.
            if (idx >=0 && idx >= tmp_list.Count) {
                throw new AppException(AppError.FE11114, new System.ArgumentOutOfRangeException());
            }
            if(idx < 0) {

                tmp_list.Add(getValue(value));
            }else{

                tmp_list[idx] = getValue(value);
            }
        }
    }

    /// <summary>
    /// Reads the app data.
    /// </summary>
    /// <returns>The app data.</returns>
    /// <param name="data">Data.</param>
    private object getValue(object data) {
        if(data != null)
        {
            // A TreeData hands over its own node reference, which is why the constructor and the
            // setters share containers instead of copying them.
            if(data is TreeData){
                var value = (TreeData)data;
                return value.mNode;
            }
            else if(data is AppData) {
                // Any other AppData, such as MiniJsonData or SQLiteData, is copied into plain
                // dictionaries, lists and strings, so the tree never holds those wrappers.
                return readAppData((AppData)data);
            }
        }
        // Plain objects are stored as given, including null, boxed numbers, strings and raw
        // containers.
        return data;

    }

    /// <summary>
    /// Reads the app data.
    /// </summary>
    /// <returns>The app data.</returns>
    /// <param name="data">Data.</param>
    private object readAppData(AppData data) {

        // The checks run map, then list, then null, then leaf. Because isNull is tested before the
        // string cast, a leaf whose text is empty becomes null rather than "".
        if(data.isMap){
            var newTreeData = new Dictionary<string, object>();
            foreach(KeyValuePair<object, object> pair in data)
            {
                // Each entry value is an AppData wrapper, as the Current overrides produce, and
                // the recursion copies it into new containers.
                object address = readAppData((AppData)pair.Value);
                newTreeData.Add((string)pair.Key, address);
            }
            return newTreeData;
        }
        else if(data.isArray){
            var newTreeData = new List<object>();
            // List items come out of the enumerator as AppData wrappers, so each one can be read
            // recursively.
            foreach(AppData value in data)
            {
                object address = readAppData(value);
                newTreeData.Add (address);
            }
            return newTreeData;
        }
        else if(data.isNull){
            return null;
        }
        // Every leaf becomes a string through the source's String conversion. A boxed int 3
        // becomes "3", a MiniJSON long 5 becomes "5", and SQLiteData leaves come out decoded.
        // Later numeric reads of such leaves take the Parse branches of Int, Long, Float and
        // Double.
        return (string)data;

    }

    /// <summary>
    /// Duplicate this instance.
    /// </summary>
    public TreeData Duplicate()
    {
        // Reading this through readAppData rebuilds every dictionary and list, so the copy shares
        // no container with the original. Numeric and boolean leaves come back as strings, for
        // example a boxed true becomes "True".
        object readData = readAppData(this);
        return new TreeData(readData);
    }

    /// <summary>
    /// Removes the key.
    /// </summary>
    /// <returns><c>true</c>, if key was removed, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    public bool RemoveKey(object key)
    {
        // ContainsKey is false for lists and leaves, so the cast below only ever runs on a map.
        if (!ContainsKey(key)) {
            return false;
        }

        Dictionary<string, object> tmp_dic = (Dictionary<string, object>)this.mNode;

        return tmp_dic.Remove((string)key);
    }

    /// <summary>
    /// Holdings the object.
    /// </summary>
    public object holdingObject {
        get{
            // This returns the raw node reference. Changes made through it alter this tree
            // directly without passing through getValue.
            return mNode;
        }
    }

    /// <summary>
    /// to convert int.
    /// </summary>
    protected override int Int {
        get {
            // Strings are parsed with the current culture and null gives -1. Anything else must be
            // a boxed int, so a value stored as 5L throws InvalidCastException here.
            return (this.mNode is string) ? int.Parse((string)this.mNode):
                   (this.mNode == null)   ? -1 : (int)this.mNode;
        }
    }

    /// <summary>
    /// to convert long.
    /// </summary>
    protected override long Long {
        get {
            // Only a boxed long unboxes, so a value stored from an int literal throws here even
            // though Int reads it fine.
            return (this.mNode is string) ? long.Parse((string)this.mNode) :
                   (this.mNode == null)   ? -1L : (long)this.mNode;
        }
    }

    /// <summary>
    /// to convert float.
    /// </summary>
    protected override float Float {
        get {
            // Only a boxed float unboxes, so a value stored as double throws. String leaves parse
            // with the invariant culture, so "2.5" gives 2.5f.
            return (this.mNode is string) ? float.Parse((string)this.mNode, CultureInfo.InvariantCulture) :
                   (this.mNode == null)   ? -1f : (float)this.mNode;

        }
    }

    /// <summary>
    /// to convert double.
    /// </summary>
    protected override double Double {
        get {
            // Only a boxed double unboxes, so a value stored as float or int throws. Strings parse
            // with the invariant culture.
            return (this.mNode is string) ? double.Parse((string)this.mNode, CultureInfo.InvariantCulture) :
                   (this.mNode == null)   ? -1d : (double)this.mNode;
        }
    }

    /// <summary>
    /// to convert string.
    /// </summary>
    protected override string String {
        get {
            // A non-string node uses ToString, so a boxed bool true gives "True" and a map gives
            // its type name.
            return (this.mNode is string) ? (string)this.mNode :
                   (this.mNode == null) ? null : this.mNode.ToString ();
        }
    }

    /// <summary>
    /// to convert Boolean.
    /// </summary>
    /// <value>To convert Boolean value.</value>
    protected override bool Bool {
        get {
            // Unlike MiniJsonData and SQLiteData, bool.Parse accepts "true" in any letter case, so
            // "True" gives true. Other text such as "1" throws FormatException.
            return (this.mNode is string) ? bool.Parse((string)this.mNode):
                   (this.mNode == null)   ? false : (bool)this.mNode;
        }
    }

    /////////////////////////////////////////////////
    // Cast Operator
    /////////////////////////////////////////////////

    public static implicit operator TreeData(int val) {
        // These let a primitive be used where a TreeData is expected. The constructor stores the
        // boxed value as a leaf, so later reads must use the matching type, as the Int, Long,
        // Float and Double getters above require.
        return new TreeData(val);
    }
    public static implicit operator TreeData(long val) {
        return new TreeData(val);
    }
    public static implicit operator TreeData(float val) {
        return new TreeData(val);
    }
    public static implicit operator TreeData(double val) {
        return new TreeData(val);
    }
    public static implicit operator TreeData(string val) {
        return new TreeData(val);
    }
    public static implicit operator TreeData(bool val) {
        return new TreeData(val);
    }
}
