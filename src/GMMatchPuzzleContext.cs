/*
 * Holds the state of a match-three board and runs a turn as separate public steps. SwapUnit
 * exchanges two neighbouring units only when IsRemoveUnit shows a line of three or more would
 * form. MarkDeleteUnit flags lines and burst units, RemoveUnit deletes and scores the flagged
 * units, FalldownUnit closes gaps toward higher row indices, and AddNewUnit drops new units into
 * the empty top cells. The grid puzzleInfoList is indexed [column, row], and each PuzzleInfo keeps
 * posX/posY in step with the cell that holds it. Each animated step sets a shared counter,
 * PuzzleInfo's OnFinish methods count it down, and the stored step callback fires at zero.
 */
using UnityEngine;

/// <summary>
/// パズルコンテキスト
/// </summary>
public class GMMatchPuzzleContext
{
    /// <summary>
    /// パズルのデータ
    /// </summary>
    public class PuzzleInfo
    {
        /// <summary>
        /// Owning context whose grid and counters every position and completion method of this unit
        /// reads and writes.
        /// </summary>
        GMMatchPuzzleContext context;
        public GameObject obj = null;
        public int attribute = int.MaxValue;
        public int index = int.MaxValue;
        /// <summary>
        /// Both flags are rewritten by MarkUnit; a unit with is_burst set and is_delete clear stays
        /// on the board, and a later match that reaches it clears its whole row and column.
        /// </summary>
        public bool is_delete = false;
        public bool is_burst = false; // 爆発可能
        public bool is_canMove = false; // 移動可能
        /// <summary>
        /// posX/posY mirror the grid cell; negative values mean the unit sits above the board
        /// (AddNewUnit spawns at rows -1, -2, ...) and is not stored in the grid.
        /// </summary>
        public int posX;
        public int posY;

        public PuzzleInfo() { }

        /// <summary>
        /// インスタンスを生成
        /// </summary>
        /// <param name="context">親のコンテキスト</param>
        /// <param name="attribute">属性</param>
        /// <param name="gmobj">パズルのゲームオブジェクト</param>
        public PuzzleInfo(GMMatchPuzzleContext context, int attribute, GameObject gmobj)
        {
            // gmobj must carry a GMMatchPuzzleTile, because the component is fetched and given
            // this info at once; the unit starts at (-1, -1), outside the grid, until SetPosition
            // or a move places it.
            this.context = context;
            this.attribute = attribute;
            this.obj = gmobj;
            var tile = gmobj.GetComponent<GMMatchPuzzleTile>();
            tile.SetUnitInfo(this);
            posX = -1;
            posY = -1;
        }

        /// <summary>
        /// 座標を設定
        /// </summary>
        /// <param name="x">新座標</param>
        /// <param name="y">新座標</param>
        public void SetPosition(int x, int y)
        {
            // 背景から完全に離れていれば座標を設定しない
            if (x >= 0 && y >= 0)
            {
                // SetPosition never clears a previous cell, which is why it is used for first
                // placement (BuildInitialBoard, AddNewUnit) while moves go through MoveTo.
                context.puzzleInfoList[x, y] = this;
            }
            posX = x;
            posY = y;
            // 座標を設定
            obj.GetComponent<GMMatchPuzzleTile>().SetPosition(x, y);
        }

        /// <summary>
        /// 指定した座標へ移動
        /// </summary>
        /// <param name="x">新座標</param>
        /// <param name="y">新座標</param>
        public void SwapTo(int x, int y)
        {
            // The other unit moves first: its MoveTo writes it into this unit's old cell and nulls
            // (x, y), and only then is this unit written to (x, y); in the reverse order that null
            // would erase this unit from the grid.
            PuzzleInfo otherPuzzleInfo = context.puzzleInfoList[x, y];
            if (otherPuzzleInfo != null)
            {
                otherPuzzleInfo.MoveTo(posX, posY);
            }
            context.puzzleInfoList[x, y] = this;
            posX = x;
            posY = y;
            // 移動
            obj.GetComponent<GMMatchPuzzleTile>().MoveTo(x, y);
        }

        /// <summary>
        /// 指定した座標へ移動
        /// </summary>
        /// <param name="x">新座標</param>
        /// <param name="y">新座標</param>
        public void MoveTo(int x, int y)
        {
            // Writes the new cell before clearing the old one, and skips either write for negative
            // coordinates, so a unit spawned above the board enters the grid only when it moves
            // onto it.
            if (x >= 0 && y >= 0)
            {
                context.puzzleInfoList[x, y] = this;
            }
            if (posX >= 0 && posY >= 0)
            {
                context.puzzleInfoList[posX, posY] = null;
            }
            posX = x;
            posY = y;
            // 移動
            obj.GetComponent<GMMatchPuzzleTile>().MoveTo(x, y);
        }

        /// <summary>
        /// 移動完了通知
        /// </summary>
        public void OnFinishMove()
        {
            // cntMove is shared by both swapped units (SwapUnit sets it to 2), so the move
            // callback fires on the call that brings it to exactly zero, the second one.
            if (--context.cntMove == 0)
            {
                context.cbOnFinishMove();
            }
        }

        /// <summary>
        /// 落下先を設定し、移動
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void FallDown(int x, int y)
        {
            // The grid is updated at once through MoveTo while the tile only animates the fall
            // afterwards, so later scans already see the final layout.
            this.MoveTo(x, y);
            obj.GetComponent<GMMatchPuzzleTile>().FallDown(x, y);
        }

        /// <summary>
        /// 落下完了通知
        /// </summary>
        public void OnFinishFalldown()
        {
            // Counts down the cntFalldown set by FalldownUnit or AddNewUnit; the callback runs
            // when the last falling unit reports.
            if (--context.cntFalldown == 0)
            {
                context.cbOnFinishFalldown();
            }
        }

        /// <summary>
        /// 消滅処理
        /// </summary>
        public void Deleted()
        {
            // 座標から削除
            if (posX >= 0 && posY >= 0)
            {
                // The cell is emptied right away so FalldownUnit can fill it; the GameObject is
                // not destroyed here, only handed to the tile's DeleteUnit.
                context.puzzleInfoList[posX, posY] = null;
            }
            obj.GetComponent<GMMatchPuzzleTile>().DeleteUnit();
        }

        /// <summary>
        /// 消滅完了通知
        /// </summary>
        public void OnFinishDelete()
        {
            // 消滅完了を知らせる
            if (--context.cntRemove == 0)
            {
                // Fires once cntRemove, set by RemoveUnit to the number of deleted units, has been
                // counted down to zero.
                context.cbOnFinishErase();
            }
        }

        /// <summary>
        /// 移動可能
        /// </summary>
        public void CanMove()
        {
        }

        /// <summary>
        /// 消滅
        /// </summary>
        public void Kill()
        {
            // ゲームオブジェクトを消去する
            if (obj != null)
            {
                // Unlike Deleted, Kill destroys the GameObject at once, with no animation and no
                // counter; ClearBoard uses it to empty the board between stages.
                Object.Destroy(obj);
            }
            // 盤面から消滅する
            context.puzzleInfoList[posX, posY] = null;
        }
    }

    // オブジェクト生成時コールバック
    public delegate GameObject CreateUnit(GMMatchPuzzleContext context, int attribute);
    // ステップ完了時コールバック
    public delegate void OnFinishStep();

    // タイマー
    public TimeCount timeCount = new TimeCount();
    // パズルの情報
    public PuzzleInfo[,] puzzleInfoList;
    // 撃破数
    public int[] delQuota;

    // パズルオブジェクト生成時コールバック
    CreateUnit cbCreateUnit = null;
    // 消滅完了時コールバック
    OnFinishStep cbOnFinishErase = null;
    // 落下完了時コールバック
    OnFinishStep cbOnFinishFalldown = null;
    // 移動完了時コールバック
    OnFinishStep cbOnFinishMove = null;
    /// <summary>
    /// Counters of animations still running for the erase, fall and move steps; each is set by the
    /// step that starts them and decremented by PuzzleInfo, and its callback fires on reaching
    /// zero.
    /// </summary>
    int cntRemove = 0;
    int cntFalldown = 0;
    int cntMove = 0;

    // ステージ情報
    public GMMatchPuzzleStage[] stageInfo =
        new GMMatchPuzzleStage[] {
            new GMMatchPuzzleStage( 3, 0, 20, 20, 20 ),
            new GMMatchPuzzleStage( 5, 10, 50, 50, 50 ),
            new GMMatchPuzzleStage( 8, 20, 0, 0, 0 )
        };

    /// <summary>
    /// game_time is multiplied by 1000 and truncated, e.g. 60.5f becomes 60500. The grid is
    /// allocated empty and the quota arrays are sized by maxAttrib; InitStage fills the board.
    /// </summary>
    public GMMatchPuzzleContext(float game_time, int maxAttrib, int column_count, int row_count)
    {
        playTime = (int)(game_time * 1000.0f);
        SetBoardSize(column_count, row_count);
        SetUnitAttribPattern(maxAttrib);
    }

    /// <summary>
    /// 属性数
    /// </summary>
    public int maxAttrib { get; private set; }
    /// <summary>
    /// 盤面の横座標における要素数
    /// </summary>
    public int gridColumnCount { get; private set; }
    /// <summary>
    /// 盤面の縦座標における要素数
    /// </summary>
    public int gridRowCount { get; private set; }
    /// <summary>
    /// ステージ数
    /// </summary>
    public int Stage { get; private set; }
    /// <summary>
    /// パズル削除ノルマ
    /// </summary>
    public int[] stageQuota { get; private set; }
    /// <summary>
    /// スコア
    /// </summary>
    public int totalScore { get; private set; }
    /// <summary>
    /// コンボ数
    /// </summary>
    public int comboCount { get; private set; }
    /// <summary>
    /// コンボ最大
    /// </summary>
    public int comboMax { get; private set; }
    /// <summary>
    /// Points per deleted unit before the combo multiplier, taken from stageInfo by InitStage.
    /// </summary>
    public int plusScore { get; private set; }
    /// <summary>
    /// パズルのサイズ
    /// </summary>
    public Vector3 puzzleBaseSize { get; private set; }
    /// <summary>
    /// プレイ時間
    /// </summary>
    public int playTime { get; private set; }
    /// <summary>
    /// ポーズ中
    /// </summary>
    public bool isPause { get; private set; }
    /// <summary>
    /// プレイ中
    /// </summary>
    public bool isPlay { get; private set; }

    /// <summary>
    /// ユニット生成時のコールバックを設定
    /// </summary>
    /// <param name="callback"></param>
    public void SetUnitCreateMethod(CreateUnit callback)
    {
        // Must be set before InitStage builds units, because PuzzleInfo reads a tile component
        // from the object this callback returns.
        cbCreateUnit = callback;
    }

    /// <summary>
    /// ポーズ中か
    /// </summary>
    /// <param name="is_pause"></param>
    public void SetPauseStatus(bool is_pause)
    {
        // The timer is paused or resumed only when the state actually changes, so passing the same
        // value twice has no effect on it.
        if (is_pause)
        {
            if (!isPause)
            {
                timeCount.Pause();
            }
        }
        else if (isPause)
        {
            timeCount.Resume();
        }
        isPause = is_pause;
    }

    public void SetPuzzleBaseSize( float gridFrameX )
    {
        // Cell edge = frame width / column count, e.g. 600 / 6 = 100 gives (100, 100, 1); the
        // constructor has already set the column count.
        float s = gridFrameX / gridColumnCount;
		puzzleBaseSize = new Vector3(s,s,1.0f);
    }

    /// <summary>
    /// 属性のパターン数を設定
    /// </summary>
    /// <param name="maxAttrib">属性数</param>
    void SetUnitAttribPattern(int maxAttrib)
    {
        this.maxAttrib = maxAttrib;
        ResetQuota();
    }

    /// <summary>
    /// パズルの盤面のサイズを指定
    /// </summary>
    /// <param name="width">横</param>
    /// <param name="height">高さ</param>
    void SetBoardSize(int width, int height)
    {
        this.gridColumnCount = width;
        this.gridRowCount = height;
        // Resizing replaces the grid with a new empty array.
        puzzleInfoList = new PuzzleInfo[width, height];
    }

    public void InitStage(int stage)
    {
        // stage is a zero-based index into stageInfo (three entries here), while Stage stores it
        // plus one; NextStage passes Stage back, so InitStage(0) gives Stage 1 and NextStage then
        // loads index 1. totalScore is not reset, so the score carries across stages.
        Stage = stage + 1;
        ResetQuota();
        // Old units are destroyed before the new random board is built in the same grid.
        ClearBoard();
        BuildInitialBoard();
        comboMax = 0;
        comboCount = 0;
        plusScore = stageInfo[stage].plusScore;
        // Only the first three quota slots are filled, so maxAttrib must be at least 3; any
        // further slots stay 0 after ResetQuota.
        stageQuota[0] = stageInfo[stage].puzzle1DeleteQuota;
        stageQuota[1] = stageInfo[stage].puzzle2DeleteQuota;
        stageQuota[2] = stageInfo[stage].puzzle3DeleteQuota;
    }

    public void NextStage()
    {
        InitStage(Stage);
    }

    void ResetQuota()
    {
        // Both arrays are replaced rather than cleared, so a reference held to the old delQuota
        // array stops following the new counts.
        delQuota = new int[maxAttrib];
        stageQuota = new int[maxAttrib];
        {
            for (int i = 0; i < maxAttrib; i++)
            {
                delQuota[i] = 0;
                stageQuota[i] = 0;
            }
        }
    }

    PuzzleInfo BuildUnit()
    {
        // ランダムと属性を指定し
        int attrib = Random.Range(0, maxAttrib);
        // ゲームオブジェクトを生成
        var obj = (cbCreateUnit == null) ? null : cbCreateUnit(this, attrib);
        return new PuzzleInfo(this, attrib, obj);
    }

    /// <summary>
    /// 盤面を消去
    /// </summary>
    public void ClearBoard()
    {
        for (int y = 0; y < gridRowCount; y++)
        {
            for (int x = 0; x < gridColumnCount; x++)
            {
                PuzzleInfo up = puzzleInfoList[x, y];
                if (up != null) up.Kill();
            }
        }
    }

    /// <summary>
    /// パズルの盤面を初期化
    /// </summary>
    public void BuildInitialBoard()
    {
        for (int y = 0; y < gridRowCount; y++)
        {
            for (int x = 0; x < gridColumnCount; x++)
            {
                // Attributes are picked independently, so the starting board may already contain
                // lines; nothing here filters them out.
                PuzzleInfo info = BuildUnit();
                info.SetPosition(x, y);
            }
        }
    }

    /// <summary>
    /// パズルのうち、消すものにマークをつける
    /// </summary>
    public bool MarkDeleteUnit()
    {
        // Flags are rebuilt on every call: all is_delete marks are cleared (is_burst is kept, so
        // burst units persist), then every row and every column is scanned for runs of three or
        // more of one attribute.
        int x = 0;
        int y = 0;
        bool is_update = false;

        // マークを消去
        for (y = 0; y < gridRowCount; y++)
        {
            for (x = 0; x < gridColumnCount; x++)
            {
                puzzleInfoList[x, y].is_delete = false;
            }
        }

        // 横をチェック
        for (y = 0; y < gridRowCount; y++)
        {
            x = 0;
            while (x < gridColumnCount)
            {
                int attribute = puzzleInfoList[x, y].attribute;
                // The count includes the start cell itself, so it is at least 1 on the board.
                int count = CountSameAttrib(attribute, x, y, 1, 0);
                // 3つ以上ならば削除フラグを立てる
                {
                    if (count >= 3)
                    {
                        // In runs of 4 or more, one cell becomes a burst unit. burst_count starts
                        // at (count+1)/2 and drops before each mark, and the cell where it reaches
                        // zero is chosen: 4 gives 2 (the second cell), 5 gives 3 (the centre). A
                        // run of 3 starts at -1 and never reaches zero.
                        int burst_count = count >= 4 ? (count + 1) / 2 : -1; // 爆発数
                        while (count-- > 0)
                        {
                            MarkUnit(x, y, --burst_count == 0);
                            ++x;
                        }
                        is_update = true;
                    }
                    else
                    {
                        // A run shorter than three is skipped as a whole, since none of its cells
                        // can start a longer run.
                        x += count > 0 ? count : 1; // 0回の時は1進める
                    }
                }
            }
        }
        // 縦をチェック
        for (x = 0; x < gridColumnCount; x++)
        {
            y = 0;
            while (y < gridRowCount)
            {
                int attribute = puzzleInfoList[x, y].attribute;
                int count = CountSameAttrib(attribute, x, y, 0, 1);
                // 3つ以上ならば削除フラグを立てる
                {
                    if (count >= 3)
                    {
                        // Same choice of burst cell as the row pass; a cell the row pass made a
                        // burst unit that is matched again here goes to MarkUnit with false, so it
                        // goes off in this same call.
                        int burst_count = count >= 4 ? (count + 1) / 2 : -1;
                        while (count-- > 0)
                        {
                            MarkUnit(x, y, --burst_count == 0);
                            ++y;
                        }
                        is_update = true;
                    }
                    else
                    {
                        y += count > 0 ? count : 1; // 0回の時は1進める
                    }
                }
            }
        }
        // Consecutive calls that find lines raise comboCount by one each, and a call that finds
        // none resets it to 0; comboMax keeps the highest value reached.
        if (!is_update)
        {
            comboCount = 0;
        }
        else if (++comboCount > comboMax)
        {
            comboMax = comboCount;
        }
        return is_update;
    }

    /// <summary>
    /// パズルのマークを付ける
    /// </summary>
    /// <param name="x">横座標</param>
    /// <param name="y">縦座標</param>
    /// <param name="is_burst">爆発させるか</param>
    void MarkUnit(int x, int y, bool is_burst)
    {
        // Skips cells already flagged for deletion, and never makes an existing burst unit a burst
        // unit again, so one at the centre of a new long run stays in place.
        PuzzleInfo up = puzzleInfoList[x, y];
        if (up.is_delete || (is_burst && !up.is_delete && up.is_burst))
        {
            return;
        }
        if (up.is_burst)
        {
            // An existing burst unit reached by a match or a blast is flagged first, so the
            // recursive marking of its row and column returns at once when it reaches this cell
            // again; another burst unit in those lines clears its own row and column in turn.
            puzzleInfoList[x, y].is_delete = true;
            // 左右すべての
            for (int ix = 0; ix < gridColumnCount; ix++)
            {
                if (ix != x)
                {
                    MarkUnit(ix, y, false);
                }
            }
            // 上下すべての
            for (int iy = 0; iy < gridRowCount; iy++)
            {
                if (iy != y)
                {
                    MarkUnit(x, iy, false);
                }
            }
        }
        // Result: a normal mark sets is_delete; a new burst unit keeps is_delete false and stays
        // on the board; a burst unit that went off ends with is_delete true and is_burst false.
        up.is_delete = !is_burst;
        up.is_burst = is_burst;
    }

    /// <summary>
    /// パズルを削除
    /// </summary>
    /// <param name="callback"></param>
    public void RemoveUnit(OnFinishStep callback)
    {
        // Only cells with is_delete are removed, so burst units that have not gone off stay. Each
        // removal adds plusScore × comboCount, e.g. 20 × 2 = 40 on the second consecutive match.
        // When nothing is flagged, cntRemove stays 0 and the callback is never reached.
        cbOnFinishErase = callback;
        cntRemove = 0;
        for (int y = 0; y < gridRowCount; y++)
        {
            for (int x = 0; x < gridColumnCount; x++)
            {
                PuzzleInfo up = puzzleInfoList[x, y];
                // 削除フラグが立っていたら
                if (up.is_delete)
                {
                    // delQuota counts removals per attribute; GetQuota later clamps it to the
                    // stage quota.
                    delQuota[up.attribute]++;
                    cntRemove++;
                    totalScore += plusScore * comboCount;
                    up.Deleted();
                }
            }
        }
    }

    /// <summary>
    /// パズルを落下させる
    /// </summary>
    /// <param name="callback"></param>
    /// <returns>落下がなかったらfalse</returns>
    public bool FalldownUnit(OnFinishStep callback)
    {
        cbOnFinishFalldown = callback;
        cntFalldown = 0;
        // Each column is scanned from the bottom row upward. An empty cell takes the nearest unit
        // above it, and because MoveTo empties that unit's old cell, the gap moves up and is
        // filled later in the same scan. Example with rows 0..3 holding [A, -, B, -]: B drops to
        // 3, then A to 2, and rows 0 and 1 are left for AddNewUnit.
        for (int x = 0; x < gridColumnCount; x++)
        {
            for (int y = gridRowCount - 1; y > 0; y--)
            {
                if (puzzleInfoList[x, y] == null)
                {
                    for (int iy = y - 1; iy >= 0; iy--)
                    {
                        PuzzleInfo puzzle = puzzleInfoList[x, iy];
                        if (puzzle != null)
                        {
                            cntFalldown++;
                            puzzle.FallDown(x, y);
                            break;
                        }
                    }
                }
            }
        }
        // True when at least one unit started falling; cntFalldown holds how many.
        return cntFalldown > 0;
    }

    /// <summary>
    /// 空き箇所に新たなパズルを設置する
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public bool AddNewUnit(OnFinishStep callback)
    {
        // Uses the same callback slot and counter as FalldownUnit, so only one of the two fall
        // steps is tracked at a time.
        cbOnFinishFalldown = callback;
        cntFalldown = 0;
        for (int x = 0; x < gridColumnCount; x++)
        {
            // Counts the empty cells at the top of the column, which relies on FalldownUnit having
            // already packed the units downward.
            int count = 0;
            for (int y = 0; y < gridRowCount; y++)
            {
                if (puzzleInfoList[x, y] != null)
                {
                    break;
                }
                count++;
            }
            for (int y = 1; y <= count; y++)
            {
                // ユニットを生成
                PuzzleInfo puzzle = BuildUnit();
                cntFalldown++;
                // The y-th new unit starts at row -y, outside the grid, and falls to row count-y,
                // so the order is kept: with count 2, the unit at -1 lands on row 1 and the unit
                // at -2 on row 0.
                puzzle.SetPosition(x, -y);
                puzzle.FallDown(x, count - y); // 生成したユニットを落下させる
            }
        }
        return cntFalldown > 0;
    }

    /// <summary>
    /// 移動可能なパズルにフラグを付ける
    /// </summary>
    void MarkCanMove()
    {
        for (int y = 0; y < gridRowCount; y++)
        {
            for (int x = 0; x < gridColumnCount; x++)
            {
                bool is_move = false;
                // A unit counts as movable if a swap in any of the four directions would form a
                // line; once one direction succeeds, the || skips testing the rest.
                for (int i = 0; i < 4; i++)
                {
                    is_move = is_move || IsRemoveUnit(x, y, i);
                }
                puzzleInfoList[x, y].is_canMove = is_move;
            }
        }
    }

    /// <summary>
    /// 移動完了時のコールバックを設定
    /// </summary>
    /// <param name="callback"></param>
    public void SetMoveListener(OnFinishStep callback)
    {
        cbOnFinishMove = callback;
    }

    /// <summary>
    /// パズルの盤面を移動
    /// </summary>
    /// <param name="x">横座標</param>
    /// <param name="y">縦座標</param>
    /// <param name="dir">向き上から0°で時計回り</param>
    public bool SwapUnit(int x, int y, int dir)
    {
        // A swap that would not form a line of three is refused, and the board is left untouched.
        if (!IsRemoveUnit(x, y, dir))
        {
            return false;
        }
        int tx = x;
        int ty = y;
        switch (dir)
        {
            // Directions: 0 up (row-1), 1 right, 2 down (row+1), 3 left, the same as in
            // IsRemoveUnit.
            case 0: ty--; break;
            case 1: tx++; break;
            case 2: ty++; break;
            case 3: tx--; break;
        }
        PuzzleInfo puzzleInfo = puzzleInfoList[x, y];
        // Two tiles animate, so the move callback waits for both OnFinishMove calls; isPlay is
        // cleared here and becomes true again only through SetPlayActive.
        cntMove = 2;
        isPlay = false;
        puzzleInfo.SwapTo(tx, ty);
        return true;
    }

    /// <summary>
    /// 移動させたときにパズルを削除できるかどうか調べる
    /// </summary>
    /// <param name="x">横座標</param>
    /// <param name="y">縦座標</param>
    /// <param name="dir">向き</param>
    /// <returns>削除できるのならtrue </returns>
    public bool IsRemoveUnit(int x, int y, int dir)
    {
        int tx = x; int ty = y;
        switch (dir)
        {
            case 0: ty--; break;
            case 1: tx++; break;
            case 2: ty++; break;
            case 3: tx--; break;
        }
        // 盤面外なら移動不可
        if (tx < 0 || tx >= gridColumnCount)
        {
            return false;
        }
        if (ty < 0 || ty >= gridRowCount)
        {
            return false;
        }
        // Both cells must hold units. The grid entries are swapped for the check because the side
        // runs read the cells around each position and the partner cell is one of them; both are
        // restored before returning, so no tile moves.
        PuzzleInfo pA = puzzleInfoList[x, y];
        PuzzleInfo pB = puzzleInfoList[tx, ty];
        // 一時的にパズルを入れ替える
        puzzleInfoList[x, y] = pB;
        // Example: in the row A A B A, moving B right puts A at column 2, where the left run adds
        // 2 and the right cell, now holding B, adds 0, so 3 ≥ 3 and the swap is allowed.
        puzzleInfoList[tx, ty] = pA;
        // 本当に3つ以上つながっているか
        int attribA = GetLinkCount(x, y, pB.attribute);
        // 本当に3つ以上つながっているか
        int attribB = GetLinkCount(tx, ty, pA.attribute);
        // パズルを元に戻す
        puzzleInfoList[x, y] = pA;
        puzzleInfoList[tx, ty] = pB;

        // どちらかが3つ以上つながっているか
        return (attribA >= 3) || (attribB >= 3);
    }

    /// <summary>
    /// つながっている数を調べる
    /// </summary>
    /// <param name="attribute"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    int GetLinkCount(int x, int y, int attribute)
    {
        // 横で調べる
        int countX = GetLinkCountHorizontal(x, y, attribute);
        // 縦で調べる
        int countY = GetLinkCountVertical(x, y, attribute);
        // Returns the longer of the two lines, not their sum, so an L of three and three reports
        // 3.
        return (countX > countY) ? countX : countY;
    }

    /// <summary>
    /// 横方向につながっている数を数える
    /// </summary>
    /// <param name="attribute"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    int GetLinkCountHorizontal(int x, int y, int attribute)
    {
        // The cell at (x, y) is counted as having the given attribute without being read; only the
        // runs on either side are checked.
        int count = 1; // 自身を含める
        {
            count += CountSameAttrib(attribute, x + 1, y, 1, 0);
            count += CountSameAttrib(attribute, x - 1, y, -1, 0);
        }
        return count;
    }

    /// <summary>
    /// 縦方向につながっている数を数える
    /// </summary>
    /// <returns></returns>
    int GetLinkCountVertical(int x, int y, int attribute)
    {
        int count = 1; // 自身を含める
        {
            count += CountSameAttrib(attribute, x, y + 1, 0, 1);
            count += CountSameAttrib(attribute, x, y - 1, 0, -1);
        }
        return count;
    }
    /// <summary>
    /// 指定方向に指定属性と同じものが続く数を数える
    /// </summary>
    /// <param name="attribute"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="dx"></param>
    /// <param name="dy"></param>
    /// <returns></returns>
    int CountSameAttrib(int attribute, int x, int y, int dx, int dy)
    {
        // Recursive: returns 0 off the board or at the first different attribute, otherwise 1 plus
        // the count one step further along (dx, dy), so the depth is at most the board length in
        // that direction; every cell visited must hold a unit.
        if (x < 0 || x >= gridColumnCount)
        {
            return 0;
        }
        // 盤面外なら数えない
        if (y < 0 || y >= gridRowCount)
        {
            return 0;
        }
        // 属性が違えば数えない
        if (puzzleInfoList[x, y].attribute != attribute)
        {
            return 0;
        }
        int count = 1;
        count += CountSameAttrib(attribute, x + dx, y + dy, dx, dy);
        return count;
    }

    /// <summary>
    /// ノルマの残りを取得
    /// </summary>
    /// <param name="attribute"></param>
    /// <returns></returns>
    public int GetQuota(int attribute)
    {
        // Clamps delQuota to the quota and writes the clamped value back, so the remainder never
        // goes negative: quota 20 with 23 removed stores 20 and returns 0. A quota of 0 always
        // gives 0.
        if (delQuota[attribute] > stageQuota[attribute])
        {
            delQuota[attribute] = stageQuota[attribute];
        }
        int qt = stageQuota[attribute] - delQuota[attribute];
        return qt;
    }



    public void SetPlayActive(bool is_play) 
    {
        // isPlay is cleared by SwapUnit, and this is the only way to set it true again.
        isPlay = is_play;
    }
}
