using System.Collections;

/// <summary>
/// コレクションング基底クラス.
/// </summary>
public abstract class CollectionBase : IEnumerable
{
    /// <summary>
    /// Subclasses supply the raw iterator and interpret each step. newIterator may return null, and
    /// the hooks must then treat the collection as empty.
    /// </summary>
    protected abstract IEnumerator newIterator();
    protected abstract object Current(IEnumerator it);
    protected abstract bool MoveNext(IEnumerator it);
    protected abstract void Reset(IEnumerator it);

    /// <summary>
    /// CollectionBase コンストラクタ。<br/>
    /// https://msdn.microsoft.com/ja-jp/library/system.collections.ienumerator(v=vs.110).aspx
    /// </summary>
    protected CollectionBase()
    {
    }

    /// <summary>
    /// IEnumerable 派生クラスの実装。本移譲クラス.
    /// </summary>
    /// <returns>The enumerator.</returns>
    public IEnumerator GetEnumerator()
    {
        // Each call creates a fresh inner iterator, so nested or repeated foreach loops over the
        // same collection do not share position.
        return new Enumerator(this, newIterator());
    }

    /// <summary>
    /// コレクションの列挙子.
    /// </summary>
    private class Enumerator : IEnumerator
    {
        /// <summary>
        /// Keeps the owner so Current can wrap each raw item in the owner's own data type.
        /// </summary>
        private CollectionBase dat;
        private IEnumerator it;

        /// <summary>
        /// 明示的なconstructor
        /// </summary>
        internal Enumerator(CollectionBase app, IEnumerator core_it)
        {
            this.dat = app;
            this.it = core_it;
        }

        /// <summary>
        /// Gets the current.
        /// currentプロパティ 現在のアイテムを返します.
        /// </summary>
        /// <value>The current.</value>
        public object Current { get { return dat.Current(this.it); } }

        /// <summary>
        /// Moves the next.
        /// MoveNextメソッドは、次のアイテムのインデックスをすすめます.
        /// </summary>
        /// <returns><c>true</c>, if next was moved, <c>false</c> otherwise.</returns>
        public bool MoveNext() { return dat.MoveNext(this.it); }

        /// <summary>
        /// Reset this instance.
        /// コレクションのインデックスを初期化して、resetを実行します.
        /// </summary>
        public void Reset() { dat.Reset( this.it); }
    }
}
