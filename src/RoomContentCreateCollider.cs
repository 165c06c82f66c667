/*
 * Builds PolygonCollider2D shapes for sprite renderers one request at a time, using a coroutine
 * that spreads the work over frames. Prepare creates a hidden work renderer, a queue and a cache,
 * and it must run before Generate. Generate queues a request, and Next starts CreateCollider only
 * when no other request is running. CreateCollider traces each sprite name once, stores the paths,
 * and copies them onto a trigger collider on the target before calling back. When the queue is
 * empty, the object is deactivated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背景に乗せるアバターのコライダー生成ヘルパー
/// </summary>
public class RoomContentCreateCollider : ContentsBehaviour {

    /// <summary>
    /// コライダー生成に必要な情報類
    /// </summary>
    private class Task {
        /// <summary>
        /// 作成したコライダーを返す用のコールバック
        /// </summary>
        private Action<Collider2D> onCreated;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="targetRenderer">ポリゴンコライダーを生成するスプライトをアタッチしているレンダラー</param>
        /// <param name="silhouette">ポリゴンコライダーを生成するための事前に生成したシルエットスプライト</param>
        /// <param name="onCreated">作成したコライダーを返す用のコールバック</param>
        public Task(SpriteRenderer targetRenderer, Sprite silhouette, Action<Collider2D> onCreated) {
            this.targetRenderer = targetRenderer;
            this.silhouette = silhouette;
            this.onCreated = onCreated;
        }

        /// <summary>
        /// ポリゴンコライダーを生成するスプライトをアタッチしているレンダラー
        /// </summary>
        public SpriteRenderer targetRenderer { get; private set; }

        /// <summary>
        /// ポリゴンコライダーを生成するための事前に生成したシルエットスプライト
        /// </summary>
        public Sprite silhouette { get; private set; }

        /// <summary>
        /// 有効判定
        /// </summary>
        public bool isValid {
            get {
                // This is checked again when the request is dequeued, because the renderer may be
                // destroyed or its sprite cleared while the request waits; an invalid request is
                // dropped and its callback never runs.
                return targetRenderer != null && targetRenderer.sprite != null;
            }
        }

        /// <summary>
        /// 作られたら情報を返す
        /// </summary>
        /// <param name="result">生成したポリゴンコライダー</param>
        public void OnCreated(Collider2D result) {
            if (onCreated != null) { onCreated.Invoke(result); }
        }
    }

    /// <summary>
    /// シルエット生成してしまうと、メッシュが分割された時に正しく計算されなくなるので処理用のレンダラー
    /// </summary>
    private SpriteRenderer workRenderer;

    /// <summary>
    /// 複数のアバターで共用しているスプライトは生成に時間がかかる為、一度作ったポリゴンコライダー情報は記憶しておく
    /// キーがスプライト名、値が生成したポリゴンコライダー
    /// </summary>
    private Dictionary<string, Dictionary<int, Vector2[]>> cache;

    /// <summary>
    /// チマチマ変換させるのに処理を溜めておくキュー
    /// </summary>
    private Queue<global::RoomContentCreateCollider.Task> tasks;

    /// <summary>
    /// 今動いているかフラグ
    /// </summary>
    private bool isRuntime;

    /// <summary>
    /// 破棄
    /// </summary>
    public override void OnDestroy() {
        // Requests still in the queue are left unprocessed, and their callbacks are never called.
        StopAllCoroutines();
    }

    /// <summary>
    /// 使用前にやってほしい事
    /// </summary>
    public void Prepare() {
        // シルエット生成用のレンダラーをアタッチ
        workRenderer = gameObject.AddComponent<SpriteRenderer>();
        // 複数のアバターで共用しているスプライトは生成に時間がかかる為、一度作ったポリゴンコライダー情報は記憶しておく
        cache = new Dictionary<string, Dictionary<int, Vector2[]>>();
        // チマチマ変換させるのに処理を溜めておくキュー
        tasks = new Queue<Task>();
        // フラグ初期化
        isRuntime = false;
        // 自身を非アクティブ
        UtilComponent.SetActive(this, false);
        // The work renderer only lends its sprite to new colliders so they can trace it, so it is
        // kept from drawing.
        workRenderer.enabled = false;
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="targetRenderer">ポリゴンコライダーを生成するスプライトをアタッチしているレンダラー</param>
    /// <param name="silhouette">ポリゴンコライダーを生成するための事前に生成したシルエットスプライト</param>
    /// <param name="onCreated">作成したコライダーを返す用のコールバック</param>
    public void Generate(SpriteRenderer targetRenderer, Sprite silhouette, Action<Collider2D> onCreated) {
        global::RoomContentCreateCollider.Task task = new global::RoomContentCreateCollider.Task(targetRenderer, silhouette, onCreated);
        if (task.isValid) {
            // キューに溜める
            tasks.Enqueue(task);
            Next();
        }
    }

    /// <summary>
    /// 依頼があったポリゴンコライダー生成を順番に処理
    /// </summary>
    private void Next() {
        if (tasks == null) {
            return;
        }
        // Only one CreateCollider runs at a time; the running coroutine clears isRuntime and calls
        // Next itself when it ends.
        if (isRuntime) {
            return;
        }
        // 処理する依頼がなくなったら終了
        if (0 >= tasks.Count) {
            isRuntime = false;
            UtilComponent.SetActive(gameObject, false);
            return;
        }
        // The object is activated first because a coroutine cannot be started on an inactive
        // GameObject.
        UtilComponent.SetActive(gameObject, true);
        StartCoroutine(CreateCollider(tasks.Dequeue()));
        // StartCoroutine runs the coroutine up to its first yield, and every path in
        // CreateCollider yields before it clears this flag, so setting the flag afterwards still
        // holds.
        isRuntime = true;
    }

    /// <summary>
    /// ポリゴンコライダー生成
    /// </summary>
    /// <param name="task">生成に必要な情報</param>
    /// <returns></returns>
    private IEnumerator CreateCollider(global::RoomContentCreateCollider.Task task) {
        // 生成対象のレンダラー
        SpriteRenderer renderer = task.targetRenderer;
        if (!task.isValid) {
            yield return null;
            isRuntime = false;
            Next();
            yield break;
        }
        // 生成対象のスプライト
        Sprite sprite = renderer.sprite;
        string spriteName = sprite.name;

        // シルエットスプライトを生成してしまうと、コライダーの分割が正しく行われないので一時的にスプライト（シルエットでもコライダー単体のみでも）をワークレンダラーにアタッチしてコライダーを作る
        PolygonCollider2D collider;
        // The cache is keyed by sprite name only, so a later sprite with the same name reuses the
        // first one's paths, and the silhouette is used only the first time a name is seen.
        if (!cache.ContainsKey(spriteName)) {
            Sprite s = task.silhouette;
            workRenderer.sprite = (s != null) ? s : sprite;
            // キャッシュに存在しなければここで作る
            collider = gameObject.AddComponent<PolygonCollider2D>();
            OptimizePolygonCollider2D.Reduce(collider);
            AddColliderCache(spriteName, collider);
            // 後始末
            Destroy(collider);
            workRenderer.sprite = null;
        }

        // 余裕をもって
        yield return null;
        // 見直して作成する
        renderer = task.targetRenderer;
        // The target may have been destroyed during the yielded frame; in that case the request is
        // skipped without a callback.
        if (renderer == null) {
            isRuntime = false;
            Next();
            yield break;
        }
        // With the sprite cleared, a newly added collider has nothing to trace; its shape is
        // replaced by the cached paths anyway, and the sprite captured earlier is put back.
        renderer.sprite = null;
        collider = RoomUtility.GetOrAddComponent<PolygonCollider2D>(renderer.transform);
        collider.isTrigger = true;
        renderer.sprite = sprite;

        // キャッシュしたポリゴンコライダー情報から、ポリゴンを生成する
        Dictionary<int, Vector2[]> paths = cache[spriteName];
        // pathCount is set first so that SetPath can address indices 0 to count-1; for example, a
        // cached entry with 3 paths fills keys 0, 1 and 2.
        collider.pathCount = paths.Count;
        foreach (KeyValuePair<int, Vector2[]> kvp in paths) {
            collider.SetPath(kvp.Key, kvp.Value);
        }

        task.OnCreated(collider);

        // 自身のフラグ（次が動いていいかどうかのフラグ）を戻して、次を探しに行く
        isRuntime = false;
        Next();
        yield break;
    }

    /// <summary>
    /// ポリゴンコライダーのキャッシュを作る
    /// </summary>
    /// <param name="spriteName">スプライト名</param>
    /// <param name="polygonCollider">生成したコライダー</param>
    private void AddColliderCache(string spriteName, PolygonCollider2D polygonCollider) {
        Dictionary<int, Vector2[]> paths = new Dictionary<int, Vector2[]>();
        int len = polygonCollider.pathCount;
        for (int i = 0; i < len; i++) {
            paths.Add(i, polygonCollider.GetPath(i));
        }
        // Add would throw on an existing name, but this method is only reached when the name is
        // absent.
        cache.Add(spriteName, paths);
    }
}
