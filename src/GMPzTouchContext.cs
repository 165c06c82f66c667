/*
 * Holds the state and rules of a tile-matching puzzle on a grid stored row by row in one array,
 * where row 0 is the bottom and new rows are pushed in from below. Larger fruit pieces rest on top
 * of the stacks and are kept in a separate list. A tap goes through TriggerErase, which
 * flood-fills same-attribute neighbours, flags them for erasing and scores them. Later steps
 * (fall, narrow, rise) count the units they start moving and run the caller's callback once every
 * unit reports back through the matching Finish method. Settings come from SetDifficulty or
 * RestoreGame and must be in place before CreateInitialStage builds a stage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GMPzTouchContext : GameCommonContext
{
    /// <summary>
    /// Smallest connected group that TriggerErase accepts, and the divisor in AddScore.
    /// </summary>
    private const int DEFAULT_NUM_ERASE = 2;
    private const int DEFAULT_HEIGHT = 9;
    /// <summary>
    /// Floor in milliseconds for RiftUpTime, however many units have been erased.
    /// </summary>
    private const int MIN_RIFTUP_TIME = 1000;
    private const int DEFINE_CARD_SKILL_TRIGGER_COUNT = 4;
    /// <summary>
    /// Full display width in columns; narrower boards are centred by the offset (MAX_WIDTH -
    /// boardWidth) / 2 when danger columns are flashed.
    /// </summary>
    private const int MAX_WIDTH = 12;

    public float                    comboTimer;
    public int              stageSuccessCount;

    /// <summary>
    /// パズル盤の寸法
    /// </summary>
    private int  boardWidth;
    private int  boardHeight;

    public int      currentStage = 1;
    private int     numErase = DEFAULT_NUM_ERASE;

    public bool       isRestore;

    /// <summary>
    /// Each step below keeps a pair of counters: the num field is how many unit notifications are
    /// expected, and the count field is how many have arrived. When they meet, the stored callback
    /// runs.
    /// </summary>
    private int     numDie;
    private int     dieCount;
    private ContextStepFinish  callbackErase;

    private int     numFalldown;
    private int     fallCount;
    private ContextStepFinish  callbackFalldown;

    private int     numRiftUp;
    private int     riftUpCount;
    private ContextStepFinish  callbackRiftUp;

    private int     numMove;
    private int     moveCount;
    private ContextStepFinish  callbackMove;

    /// <summary>
    /// numFruit counts fruits placed through PutFruit, and fruitCount counts FruitRemove calls; the
    /// stage is cleared when they meet.
    /// </summary>
    private int     numFruit;
    private int     fruitCount;
    private int     totalCount;

    private int     comboCount;
    private int     comboBest;

    private GMPzTouchUnit  reservedUnit;

    /// <summary>
    /// Fruits in placement order. PutFruit gives each fruit its own node so that it can be unlinked
    /// directly.
    /// </summary>
    public LinkedList<GMPzTouchFruit>  lstFruit = new LinkedList<GMPzTouchFruit>();


    /// <summary>
    /// 引き上げるタイミングいろいろ
    /// ブロック落下中
    /// 消える前のフレーム
    /// 
    /// 消えてコンボカウントが増えた場合にタイマー停止
    /// 引き上げたらタイマーをリセット
    /// </summary>
    public TimeCount  riftUpTimer = new TimeCount();
    public TimeCount  playTimer = new TimeCount();

    public int Width { get { return this.boardWidth; } }
    public int Height { get { return this.boardHeight; } }
    public int Combo { get { return this.comboCount; } }
    public int BestCombo { get { return this.comboBest; } }
    public int Level { get; private set; }
    public int Score { get; private set; }
    public int RiftUpTime { get; private set; }
    public int PlayTime { get { return playTimer.Now; } }

    GMPzTouchMain gameMain;
    public GMPzTouchContext(ReceptionContext receptionContext, ReceptionGameBasePanelController ctrl, GMPzTouchMain gameMain)
    {
        this.receptionContext = receptionContext;
        this.controller = ctrl;
        this.gameMain = gameMain;
        this.InitStatus();
    }
    public GMPzTouchContext(ReceptionGameBasePanelController ctrl, GMPzTouchMain gameMain)
    {
        this.controller = ctrl;
        this.gameMain = gameMain;
        this.InitStatus();
    }

    /// <summary>
    /// ゲームの盤になるユニットの情報
    /// </summary>
    public GMPzTouchUnit [] gameBoard { get; private set; }

    /// <summary>
    /// 一連の消去が終了したときクリアとするか
    /// </summary>
    public bool isClear { get; private set; }

    /// <summary>
    /// ゲーム終了するとき
    /// </summary>
    public bool isLose { get; private set; }

    /// <summary>
    /// 消去時のパーティクル
    /// </summary>
    public List<GMPzTouchDeleteParticle> particleList { get; private set; }

    public void SetParticleToList(GMPzTouchDeleteParticle particle)
    {
        if (particleList == null)
        {
            particleList = new List<GMPzTouchDeleteParticle>();
        }
        particleList.Add(particle);
    }

    /// <summary>
    /// ゲーム開始時に盤面の情報を初期化する
    /// </summary>
    private void InitStatus()
    {
        // Order matters: the settings are zeroed first so that InitLevel copies cfRiftUpTime into
        // RiftUpTime. On the first call the board is still 0 by 0, so InitGameBoard allocates the
        // 12 by 9 array.
        this.SetDifficulty(0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, 0, 0);
        this.InitLevel();
        this.InitGameBoard (MAX_WIDTH, DEFAULT_HEIGHT);
        playTimer.Pause();
    }

    /// <summary>
    /// 盤情報と得点（レベル）が初期状態に戻ります。
    /// </summary>
    public void InitLevel()
    {
        // Resets score, level, erase total and combos, and leaves the play timer stopped at zero
        // until PlayStart is called.
        this.Score = 0;
        this.Level = 1;
        this.RiftUpTime = cfRiftUpTime;
        this.totalCount = 0;
        initCombo ();
        playTimer.Reset ();
        playTimer.Pause ();
    }

    public void SetMaxFruit(int numFruit)
    {
    }

    /// <summary>
    /// ゲームの盤面を初期化する（指定したブロック数で）
    /// </summary>
    /// <param name="width">幅</param>
    /// <param name="height">高さ</param>
    public void InitGameBoard (int width = MAX_WIDTH, int height = DEFAULT_HEIGHT )
    {
        // Existing units are destroyed using the old dimensions before the array is replaced. A
        // new array is allocated only when the size changes, and otherwise the same array is
        // cleared.
        this.numFruit = 0;
        isClear = false;
        isLose = false;
        this.fruitCount = 0;

        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < this.boardWidth; j++)
            {
                //ユニットの削除
                GMPzTouchUnit u = this.getBoard(x: j, y: i);
                if (u == null) continue;
                u.Destroy ();
            }
        }

        if (lstFruit.Count > 0)
        {
            foreach (GMPzTouchFruit f in lstFruit)
            {
                //ユニットの削除
                f.Destroy();
            }
            lstFruit.Clear();
        }
        if (width > 0 || height > 0) {
            if (this.boardWidth != width || this.boardHeight != height)
            {
                this.boardWidth = width;
                this.boardHeight = height;
                this.gameBoard = new GMPzTouchUnit [width * height];
            }
        }
        this.ClearGameBoard ();
    }

    /// <summary>
    /// リザーブするゲームオブジェクトの設定
    /// </summary>
    /// <param name="unit">Unit.</param>
    public void SetReserveTarget(GMPzTouchUnit unit)
    {
        this.reservedUnit = unit;
    }

    /// <summary>
    /// リザーブしていたゲームオブジェクトを取り出す
    /// </summary>
    /// <returns>The reserve target.</returns>
    public GMPzTouchUnit GetReserveTarget()
    {
        // The reserved unit is handed out once: the slot is cleared, so a second call without a
        // new SetReserveTarget returns null.
        GMPzTouchUnit unit = this.reservedUnit;
        this.reservedUnit = null;
        return unit;
    }

    /// <summary>
    /// ゲーム盤の情報をクリアする。
    /// </summary>
    public void ClearGameBoard ()
    {
        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < this.boardWidth; j++)
            {
                this.gameBoard [i * this.boardWidth + j] = null;
            }
        }
    }

    /// <summary>
    /// (x,y) の位置のユニットを取得する。
    /// </summary>
    /// <returns>ユニットの情報</returns>
    /// <param name="x">位置x.</param>
    /// <param name="y">位置y.</param>
    private GMPzTouchUnit getBoard (int x, int y)
    {
        if (x >= 0 && x < this.boardWidth && y >= 0 && y >= this.boardHeight)
        {
            //範囲外位置アクセス
        }
        // Cells are row-major with row 0 at the bottom. For example, on a 12-wide board, (x 3, y
        // 2) is index 2*12+3 = 27.
        return this.gameBoard [y * boardWidth + x];
    }

    /// <summary>
    /// Refuses to overwrite an occupied cell. On success it also tells the unit its new
    /// coordinates.
    /// </summary>
    public bool setBoard (int x, int y,  GMPzTouchUnit unit)
    {
        if (getBoard (x, y) != null)
        {
            //すでにブロックがあります
            return false;
        }
        gameBoard [y * boardWidth + x] = unit;
        unit.SetPos (x, y);
        return true;
    }

    public void removeBoard (int x, int y)
    {
        gameBoard [y * boardWidth + x] = null;
    }

    /// <summary>
    /// Clears from the array every cell whose unit carries the erase flag; the units themselves are
    /// not destroyed here.
    /// </summary>
    private void unitErase ()
    {
        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < this.boardWidth; j++)
            {
                GMPzTouchUnit u = getBoard (x: j, y: i);
                if (u == null) continue;

                if (u.isErase)
                {
                    //消えます
                    this.removeBoard (x: j, y: i);
                }
            }
        }
    }

    /// <summary>
    /// 落ちるべきユニットがあったら落とす。
    /// 落下があった場合にはtrueを返します。
    /// </summary>
    /// <returns><c>true</c>, a unit  was fallen down, <c>false</c> nothing.</returns>
    /// <param name="callback">Callback.</param>
    public bool UnitFalldown(ContextStepFinish callback)
    {
        // Each unit from row 1 up scans downward for the lowest row it could drop to in its
        // column. If that row is lower, the unit is told to fall and numFalldown grows by one.
        // Fruits are then checked in the same pass, so their falls count toward the same
        // FinishFalldown total. The callback is stored only when something moved, so a false
        // return means the caller must continue on its own.
        numFalldown = 0;
        fallCount = 0;
        for (int j = 1; j < this.boardHeight; j++)
        {
            for (int i = 0; i < this.boardWidth; i++)
            {
                GMPzTouchUnit u = getBoard (x: i, y: j);
                if (u == null) continue;    //ユニットなし

                int pos = j;
                for (; pos > 0; pos--)
                {
                    if (getBoard (x: i, y: pos - 1) != null)
                    {
                        break;
                    }
                }
                if (pos < j)
                {
                    numFalldown++;
                    u.FallDown (x: i, y: pos);
                }
            }
        }

        fruitFallDown();

        dispBoard ();

        //落下がなかった
        if (numFalldown == 0) return false;

        callbackFalldown = callback;
        return true;
    }

    /// <summary>
    /// フルーツユニットの落下チェック
    /// </summary>
    /// <returns>The unit falldown.</returns>
    /// <param name="callback">Callback.</param>
    public bool FruitFallDown(ContextStepFinish callback)
    {
        // Resets only numFalldown, not fallCount, so any earlier fall count carries over into this
        // step.
        numFalldown = 0;
        callbackFalldown = callback;
        bool falldown = fruitFallDown();
        //落下がなかった
        return falldown;
    }

    /// <summary>
    /// フルーツユニットの落下処理
    /// </summary>
    /// <returns><c>true</c>, if fruit fall down was unitered, <c>false</c> otherwise.</returns>
    private bool fruitFallDown()
    {
        if (lstFruit.Count == 0) return false;
        bool falldown = false;
        foreach (GMPzTouchFruit f in lstFruit)
        {
            // The resting row is the highest obstacle under the fruit's columns plus the fruit's
            // height, because posY is the fruit's top row. For example, an empty column (-1) and
            // height 2 give posY 1, so the fruit fills rows 0 and 1.
            int pos = getHighest(x: f.posX, width: f.width, myfruit: f) + f.height;
            if (pos < f.posY)
            {
                numFalldown++;
                falldown = true;
                f.Falldown(x: f.posX, y: pos);
            }
        }
        return falldown;
    }

    /// <summary>
    /// 空いた列を両端から詰めるようにユニットを移動させる
    /// </summary>
    /// <param name="callback">移動終了後に呼び出すコールバック</param>
    /// <returns>While shift</returns>
    public bool UnitNarrowing(ContextStepFinish callback)
    {
        // Every isMoving flag is cleared first so that shiftColumn counts each unit once in
        // numMove, even when several passes move it.
        bool ret = false;

        callbackMove = callback;
        numMove = 0;
        moveCount = 0;

        //移動開始フラグをすべてfalseにする
        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < this.boardWidth; j++)
            {
                GMPzTouchUnit u = getBoard (x: j, y: i);
                if (u == null) continue;
                u.isMoving = false;
            }
        }

        // Pairs the columns from the two edges inward. On a 12-wide board i runs 0 to 5, so column
        // i is handled with dir +1 and column 11-i with dir -1; an empty column pulls the columns
        // beyond it toward the centre.
        for (int i = 0; i < (boardWidth + 1) / 2; i++)
        {
            int x = i;
            int y = boardWidth - 1 - i;
            ret = narrowColumn (x: x, dir: 1) || ret;
            ret = narrowColumn (x: y, dir: -1) || ret;
        }

        return ret;
    }

    /// <summary>
    /// Moves each unit of column x one column in the direction dir. Where column x is empty, the
    /// matching destination cell is cleared instead, so the destination ends up a copy of column x.
    /// </summary>
    private bool shiftColumn (int x, int dir)
    {
        bool ret = false;

        for (int j = 0; j < this.boardHeight; j++)
        {
            GMPzTouchUnit u = getBoard (x: x, y: j);
            if (u != null)
            {
                if (!u.isMoving)
                {
                    numMove++;
                }
                u.MoveTo (x: x + dir, y: j);
                ret = true;
            }
            else
            {
                this.removeBoard (x: x + dir, y: j);
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the first empty row from the bottom, which is the height of the unbroken stack (for
    /// example, 0 for an empty column and boardHeight for a full one).
    /// </summary>
    private int getColumnHeight (int x)
    {
        for (int i = 0; i < boardHeight; i++)
        {
            GMPzTouchUnit u = getBoard (x: x, y: i);
            if (u == null)
            {
                return i;
            }
        }
        return boardHeight;
    }

    private bool isColumnEmpty (int x)
    {
        for (int i = 0; i < boardHeight; i++)
        {
            GMPzTouchUnit u = getBoard (x: x, y: i);
            if (u != null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Finds the lowest fruit resting over column x, given as posY - height, which is the row just
    /// below that fruit. It returns boardHeight when no fruit covers the column.
    /// </summary>
    private int getFruitBottom (int x)
    {
        int bottom = boardHeight;
        foreach (GMPzTouchFruit f in lstFruit)
        {
            if (x < f.posX || x >= f.posX + f.width) continue;
            if (f.posY - f.height < bottom)
            {
                bottom = f.posY - f.height;
            }
        }
        return bottom;
    }

    /// <summary>
    /// dir方向にユニットが動くことができるとき
    /// X位置列のユニットをdir方向に移動させる
    /// </summary>
    /// <returns>動作中のユニットあり</returns>
    /// <param name="x">X.</param>
    /// <param name="dir">Dir.</param>
    private bool narrowColumn (int x, int dir)
    {
        // Works only when column x is empty. It then walks outward from x, shifting each column
        // one step toward it. The walk stops at the first column whose stack is taller than the
        // gap left under a fruit over the next column, so a column is never pushed into a fruit.
        if (!isColumnEmpty (x: x))
        {
            return false;
        }
        bool ret = false;
        for (int ax = x - dir; ax >= 0 && ax < boardWidth; ax -= dir)
        {
            int sty = getColumnHeight (x: ax);
            int dt = getFruitBottom (x: ax + dir);
            if (dt + 1 < sty)
            {
                break;
            }
            ret = shiftColumn (x: ax, dir: dir) || ret;
        }
        return ret;
    }

    /// <summary>
    /// ゲームフィールドの上昇する。
    /// 先頭から２行目までブロックがありそのブロックを押し上げる。
    /// 一番下には新しいブロックを追加する。
    /// 結果としてブロック２列追加してブロック１行削除することと等価
    /// </summary>
    /// <param name="func">ユニットをワールドに出現させるときに使うメソッド</param>
    /// <param name="callback">動作終得後に発生するイベント（コールバック）</param>
    /// <returns></returns>
    public bool RiftUp(DisplayUnit func, ContextStepFinish callback)
    {
        return unitRiftUp (func:func, callback: callback);
    }

    /// <summary>
    /// フィールド上昇時にユニットを押し上げる処理
    /// </summary>
    /// <param name="func">ユニットをワールドに出現させるときに使うメソッド</param>
    /// <param name="callback">動作終得後に発生するイベント（コールバック）</param>
    /// <returns></returns>
    private bool unitRiftUp(DisplayUnit func, ContextStepFinish callback)
    {
        //ユニットの上昇個数
        numRiftUp = 0;
        // The top row of the tallest stack across the whole board (or under a fruit) decides the
        // outcome. If pushing everything up one row would reach the top row, the game is lost, the
        // columns holding units or fruits in the top row flash, and nothing moves.
        riftUpCount = 0;

        //ブロックの最高位置
        int highest = getHighest (x: 0, width: this.boardWidth);

        //一番上のブロックの位置がじめんの上にたっしたらゲームオーバー
        if (highest + 1 >= this.boardHeight)
        {
            isLose = true;
            for (int index = (boardHeight - 1) * boardWidth; index < this.boardHeight * this.boardWidth; index++)
            {
                int x = index % boardWidth;
                int y = index / boardWidth;
                foreach (GMPzTouchFruit fruit in lstFruit) 
                {
                    int _x = fruit.posX;
                    int _y = fruit.posY;
                    if(_y >= y)
                    {
                        gameMain.FlashGameOverDeadLine (_x + (MAX_WIDTH - boardWidth) / 2);
                    }
                    if(fruit.width >= 2)
                    {
                        for (int i = 1; i < fruit.width; i++) 
                        {
                            gameMain.FlashGameOverDeadLine (_x + i + (MAX_WIDTH - boardWidth) / 2);
                        }
                    }
                }

                GMPzTouchUnit u = getBoard (x: x, y: y);
                if (u == null) continue;    //ユニットなし
                gameMain.FlashGameOverDeadLine (x + (MAX_WIDTH - boardWidth) / 2);
            }            
            return false;
        }

        // Danger flashes are refreshed before the rise, from the heights as they were before the
        // move.
        CheckIfFlashUpperBlank ();

        // Rows are moved from the top down, so each unit is lifted before the unit below it takes
        // its place; the top row is skipped because the loss check above ensures it is empty.
        for (int j = (this.boardHeight - 2); j >= 0; j--)
        {
            //上位行から１行下げる。
            for (int i = 0; i < this.boardWidth; i++)
            {
                GMPzTouchUnit u = getBoard (x: i, y: j);
                if (u == null) continue;    //ユニットなし
                u.RiftUp (x: i, y: j+1);
                numRiftUp++;
            }
        }

        // The bottom row is filled only after all units have been lifted out of row 0.
        AddBottomLine (func: func);

        if (lstFruit.Count > 0)
        {
            foreach (GMPzTouchFruit fruit in lstFruit)
            {
                // Each fruit is set back on top of whatever is now under it. A fruit whose base
                // reaches the top also ends the game; in that case the method returns before the
                // callback is stored.
                int _highest = getHighest (x: fruit.posX, width: fruit.width, myfruit:fruit);
                fruit.RiftUp (x: fruit.posX, y: _highest + fruit.height);
                numRiftUp++;
                if (_highest >= this.boardHeight)
                {
                    isLose = true;
                    return false;
                }
            }
        }

        //ノーエフェクト
        if (numRiftUp == 0) return false;

        callbackRiftUp = callback;

        //ゲームオーバーになったので終了
        return !isLose;
    }

    /// <summary>
    /// Flashes a warning when the tallest stack is within two rows of the top. The flashing columns
    /// are those holding units in the top two rows and those holding fruits, with a centring
    /// offset; for example, an 8-wide board shifts every column by 2.
    /// </summary>
    public void CheckIfFlashUpperBlank ()
    {
        if (isLose)
            return;
        gameMain.EnableAllFlashImageFalse ();
        int highest = getHighest (x: 0, width: this.boardWidth);
        if (highest + 2 >= this.boardHeight)
        {
            for (int index = (boardHeight - 2) * boardWidth; index < this.boardHeight * this.boardWidth; index++)
            {
                int x = index % boardWidth;
                int y = index / boardWidth;

                GMPzTouchUnit u = getBoard (x: x, y: y);
                if (u == null) continue;    //ユニットなし

                gameMain.FlashDangerDeadLine (x + (MAX_WIDTH - boardWidth) / 2);
            }
            foreach (GMPzTouchFruit fruit in lstFruit) 
            {
                if(fruit.posY >= boardHeight - 2) 
                {
                    gameMain.FlashDangerDeadLine (fruit.posX + (MAX_WIDTH - boardWidth) / 2);
                }
                if(fruit.width >= 2)
                {
                    for (int i = 1; i < fruit.width; i++) 
                    {
                        gameMain.FlashDangerDeadLine (fruit.posX + i + (MAX_WIDTH - boardWidth) / 2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 動作終了の通知
    /// これをもとにコールバックを呼び出す
    /// </summary>
    public void FinishRiftUp()
    {
        //すべて揃うまで動作を保留する
        if ((++this.riftUpCount) < this.numRiftUp) return;

        //上昇終了
        ContextStepFinish cb = callbackRiftUp;
        // The callback is cleared before it runs, so a callback that starts the next step and
        // stores a new callback is not overwritten afterward.
        callbackRiftUp = null;
        if (cb != null) cb();
    }

    /// <summary>
    /// 移動終了通知
    /// </summary>
    public void FinishMove()
    {
        // Same counting pattern as FinishRiftUp. numMove is set in UnitNarrowing and shiftColumn.
        if ((++this.moveCount) < this.numMove) return;

        //移動終了
        ContextStepFinish cb = callbackMove;
        callbackMove = null;
        if (cb != null) cb();
    }

    /// <summary>
    /// 所定の動作終了
    /// </summary>
    public void FinishFalldown()
    {
        //あつまった
        if ((++this.fallCount) < numFalldown) return;

        // Called once per falling unit or fruit. The callback fires on the call that brings
        // fallCount up to numFalldown.
        ContextStepFinish cb = callbackFalldown;
        callbackFalldown = null;
        if (cb != null) cb();
    }

    /// <summary>
    /// 消すことができるかのチェックのため
    /// フラグを初期化する
    /// </summary>
    private void ClearCheck()
    {
        // Must run before unitLinkCount, because the flood fill marks isCheck on every unit it
        // visits and skips those already marked.
        for (int i = 0; i < boardHeight; i++)
        {
            for (int j = 0; j < this.boardWidth; j++)
            {
                GMPzTouchUnit u = this.getBoard (x: j, y: i);
                if (u == null) continue;

                u.isCheck = false;
                u.isErase = false;
            }
        }
    }

    /// <summary>
    /// ユニットをXｘY位置を指定して関係する現在動作中でないユニットを数える
    /// </summary>
    /// <returns>The link count.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    private int unitLinkCount (int attrib, int x, int y)
    {
        // Counts the connected group by depth-first flood fill over the four neighbours. It skips
        // units of another attribute and those already checked, erasing or moving, so each unit is
        // counted at most once. For example, three matching units in an L shape return 3.
        GMPzTouchUnit u = this.getBoard (x: x, y: y);
        if (u == null) return 0;    //ユニットなし
        if (u.attrib != attrib) return 0;   //属性が違う
        if (u.isCheck || u.isErase || u.isMoving)
        {
            //pass 
            return 0;
        }
        //チェック済みにする
        u.isCheck = true;

        int count = 1;
        if (x > 0)
        {
            count += this.unitLinkCount (attrib, x: x - 1, y: y);
        }
        if (x < boardWidth - 1)
        {
            count += this.unitLinkCount (attrib, x: x + 1, y: y);
        }
        if (y > 0)
        {
            count += this.unitLinkCount (attrib, x: x, y: y - 1);
        }
        if (y < boardHeight - 1)
        {
            count += this.unitLinkCount (attrib, x: x, y: y + 1);
        }
        return count;
    }

    /// <summary>
    /// Units the erase check.
    /// ユニットを消す
    /// </summary>
    private void unitEraseCheck (int attrib, int x, int y, int eraseCount)
    {
        // Walks the same group again and flags each unit for erasing. It ignores isCheck, which
        // the counting pass left set. Every unit flagged adds a score based on the whole group
        // size, so a group of 5 calls AddScore five times with 5.
        GMPzTouchUnit u = getBoard (x: x, y: y);
        if (u == null) return;    //ユニットなし
        if (u.attrib != attrib) return;   //属性が違う
        if (u.isErase || u.isMoving)
        {
            //消えるフラグが立っている.。
            return;
        }

        //ユニット消えるフラグを立てる
        u.Erase ();
        comboTimer = 0;
        AddScore(eraseCount);

        if (x > 0)
        {
            unitEraseCheck (attrib, x: x - 1, y: y, eraseCount: eraseCount);
        }
        if (x < boardWidth - 1)
        {
            unitEraseCheck (attrib, x: x + 1, y: y, eraseCount: eraseCount);
        }
        if (y > 0)
        {
            unitEraseCheck (attrib, x: x, y: y - 1, eraseCount: eraseCount);
        }
        if (y < boardHeight - 1)
        {
            unitEraseCheck (attrib, x: x, y: y + 1, eraseCount: eraseCount);
        }
    }  

    /// <summary>
    /// Looks for at least one pair of orthogonally adjacent units with the same attribute. If there
    /// is none, the board is raised at once and the next step runs when the rise finishes.
    /// Otherwise the next step runs now and the flag is reset for the following check.
    /// </summary>
    public void CheckIfCanDeleteToCurrentPuzzles(DisplayUnit callbackBuildUnit,  GMPzTouchContext.ContextStepFinish callbackNextStep)
    {
        int end = this.Width * this.Height;
        for (int index = 0; index < end; index++)
        {
            int x = index % Width;
            int y = index / Width;

            GMPzTouchUnit u = getBoard (x: x, y: y);
            if (u == null) continue;    //ユニットなし
            CheckIfCanErase ( attrib: u.attrib, x: x, y: y, isCheckBaseUnit: true);
        }
        if(!this.isExistCanEraseUnits)
        {
            this.riftUpTimer.Reset ();
            RiftUp(callbackBuildUnit, callbackNextStep);
        }
        else
        {
            callbackNextStep ();
            this.isExistCanEraseUnits = false;
        }
    }
    /// <summary>
    /// カーソルの近くのユニットの中に消せるユニットがあるかチェック
    /// </summary>
    private void CheckIfCanErase(int attrib, int x, int y, bool isCheckBaseUnit = false)
    {
        // Called with isCheckBaseUnit true for a unit, it checks only that unit's direct
        // neighbours. A neighbour of the same attribute that is not erasing sets
        // isExistCanEraseUnits; the recursion never goes further than one step.
        GMPzTouchUnit u = getBoard (x: x, y: y);
        if (u == null) return;    //ユニットなし
        if (u.attrib != attrib) return;   //属性が違う
        if (u.isErase)
        {
            //消えるフラグが立っている.。
            return;
        }

        //指定したユニットを基準として，隣接するユニットのチェックを行う
        if (isCheckBaseUnit)
        {
            if (x > 0)
            {
                CheckIfCanErase (attrib, x: x - 1, y: y);
            }
            if (x < boardWidth - 1)
            {
               CheckIfCanErase (attrib, x: x + 1, y: y);
            }
            if (y > 0)
            {
                CheckIfCanErase (attrib, x: x, y: y - 1);
            }
            if (y < boardHeight - 1)
            {
                CheckIfCanErase (attrib, x: x, y: y + 1);
            }
        }
        else
        {
            this.isExistCanEraseUnits = true;
        }
    }

    /// <summary>
    /// Combo系の初期化
    /// </summary>
    private void initCombo()
    {
        comboCount = 0;
        comboBest = 0;
    }

    /// <summary>
    /// コンボカウントを加算する
    /// </summary>
    /// <param name="num">Number.</param>
    private void addCombo(int num)
    {
        // Combos stop the rise timer until resetCombo resumes it, so the board does not rise while
        // the player keeps making matches.
        comboCount += num;
        if (comboBest < comboCount)
        {
            comboBest = comboCount;
        }
        riftUpTimer.Pause();
    }
    /// <summary>
    /// コンボカウントをリセットする
    /// </summary>
    public void resetCombo()
    {
        comboCount = 0;
        riftUpTimer.Resume();
    }

    /// <summary>
    /// 指定した位置を起点にして隣接する同じ画像のユニットを消去する処理。
    /// Controller側のクリック時のハンドラから呼び出されます。
    /// </summary>
    /// <param name="x">消した頂点位置X</param>
    /// <param name="y">消した頂点位置Y</param>
    public bool TriggerErase(int x, int y, ContextStepFinish callback)
    {
        //クリア時、ゲームオーバー時は消去しない。
        if (this.isClear || this.isLose) return false;

        //消去するアニメがまだ終わっていないとき
        if (numDie > 0) return false;

        // Clears the check flags and the pending-death counter before counting the group. Taps are
        // ignored while the previous group's erase animation is still running, which is signalled
        // by numDie being nonzero.
        ClearCheck ();
        dieCount = 0;

        GMPzTouchUnit u = getBoard (x: x, y: y);
        if (u == null) return false;    //消せるところがない。

        // A group smaller than numErase (2) ends the current combo and erases nothing.
        int count = unitLinkCount (attrib: u.attrib, x: x, y: y);
        if (count < numErase)
        {
            resetCombo ();
            return false;     //消せる数がない
        }
        int attrib = u.attrib;

        this.gameMain.ShowDeleteFlash(attrib);
        if (count >= numErase)
        {
            addCombo (1);
        }

        // Random.Range with int bounds gives 0 to 99, so the avatar chance grows by one point per
        // unit in the group.
        int randomCharaNo = UnityEngine.Random.Range (0, 100);
        if(randomCharaNo < MST_CONFIG.PZ_TOUCH_AVATAR_EEFECT_BASE_RATE + count)
        {
            this.controller.ShowAvatarChara (count);
        }
        // numDie is set to the group size so that DieFinish waits for that many units to finish
        // dying.
        callbackErase = callback;
        numDie = count;

        //再帰的に消去する
        unitEraseCheck (attrib: attrib, x: x, y: y, eraseCount: count);

        //リセットタイマーの計算
        //累計消した消去画像数で上昇時間を計算
        totalCount += count;
        // Each full cfBottomUpFaterCount units erased cuts 100 ms from the rise period. For
        // example, 5000 ms with a step of 10 and 25 units erased gives 5000 - 2*100 = 4800, never
        // going below 1000.
        this.RiftUpTime = cfRiftUpTime - (totalCount / cfBottomUpFaterCount) * 100;
        if (RiftUpTime < MIN_RIFTUP_TIME)
        {
            this.RiftUpTime = MIN_RIFTUP_TIME;
        }

        //クリアしないよ

        return true;
    }

    /// <summary>
    /// Once every unit in the group has reported, both counters go back to zero so that
    /// TriggerErase accepts taps again, and then the stored callback runs.
    /// </summary>
    public void DieFinish()
    {
        if( (++this.dieCount) < numDie) return;
        this.numDie = 0;
        this.dieCount = 0;

        ContextStepFinish cb = callbackErase;
        callbackErase = null;
        if (cb != null) cb();
    }

    /// <summary>
    /// ゲームフィールドの一番下にブロック列を追加する。
    /// 把握になるのを防ぐ処理も行う。
    /// </summary>
    /// <param name="func">ユニットをワールドに出現させるときに使うメソッド</param>
    private void AddBottomLine (DisplayUnit func)
    {
        // hollowx falls in 0 to boardWidth-3, and the next column copies its attribute. Every new
        // row therefore holds at least one matching adjacent pair. The attributes are 1 to 5.
        int hollowx = UnityEngine.Random.Range (0, boardWidth - 2);
        int attribLast = 0;

        for (int i = 0; i < boardWidth; i++)
        {
            int attrib = UnityEngine.Random.Range (1, 6);
            if (i == hollowx)
            {
                attribLast = attrib;
            }
            if (i == (hollowx + 1))
            {
                attrib = attribLast;
            }
            //新規にユニットをつくる。
            GMPzTouchUnit unit = new GMPzTouchUnit (this, attrib, x: i, y: 0);

            //ゲームボードに設定する。
            this.setBoard (x: i, y: 0, unit: unit);

            //ゲーム画面（世界）にユニットを作成して配置する。
            UnityEngine.GameObject obj = func (unit);

            //作成した画面（世界）のオブジェクトと関係づける
            unit.SetObject (obj);
        }
    }

    /// <summary>
    /// 指定した横位置に配置できる最高の高さ（ブロック単位）を取得する
    /// </summary>
    /// <param name="x">位置（横）</param>
    /// <param name="width">Width.</param>
    private int getHighest(int x, int width, GMPzTouchFruit myfruit = null)
    {
        // For each column in [x, x+width), the height is the top row of the stack that is unbroken
        // from row 0, with -1 for an empty column; the result is the maximum across those columns.
        int h = -1;
        for (int i = x; i < x + width; i++)
        {
            int _h = -1;
            for (int j = 0; j < boardHeight; j++)
            {
                GMPzTouchUnit u = getBoard (x: i, y: j);
                if (u == null)
                    break;

                _h = j;
            }
            if (_h > h)
            {
                h = _h;
            }
        }
        //フルーツの上から置きたいのでフルーツの分も加算
        foreach (GMPzTouchFruit f in lstFruit)
        {
            // Fruits overlapping these columns raise the result to their top row. When myfruit is
            // given, only fruits lying strictly lower than it count, so a fruit is never lifted by
            // itself or by a fruit above it.
            if (f == myfruit)   //自分には関係ない
                continue;

            if (myfruit != null && f.posY >= myfruit.posY) //自分より下にあるものは関係ない
                continue;

            if (f.posX < x + width && x < f.posX + f.width)
            {
                if (h < f.posY)
                {
                    h = f.posY;
                }
            }
        }

        return h;
    }

    /// <summary>
    /// フルーツが消える
    /// </summary>
    public void FruitRemove()
    {
        // Counts fruits as they are removed. Removing the last placed fruit clears the stage and
        // advances Level, which selects the next entry of cfFruitGroup and cfFruitIds.
        if ((++this.fruitCount) < this.numFruit) return;

        //ステージ終了
        isClear = true;
        isRestore = false;
        ++this.Level;
    }

    /// <summary>
    /// 指定した位置にフルーツを乗せる
    /// </summary>
    /// <param name="fruit">Fruit.</param>
    /// <param name="x">The x coordinate.</param>
    public void PutFruit(GMPzTouchFruit fruit, int x, int y)
    {
        // Clamps x so the fruit stays on the board. For example, a board 12 wide, a fruit 3 wide
        // and x = 10 give 10 + 3 - 12 = 1 column too far, so x becomes 9.
        if (x < 0)
        {
            x = 0;
        }
        if (x + fruit.width >= this.boardWidth)
        {
            x += this.boardWidth - (x + fruit.width);
        }
        // The fruit's top row is its height above the highest obstacle, and it is appended to
        // lstFruit and counted toward numFruit, which FruitRemove compares against.
        int _y = this.getHighest(x: x, width: fruit.width) ;
        int ny = _y + fruit.height;
        int nx = x;

        fruit.SetPosition (nx, ny);
        var node = this.lstFruit.AddLast(fruit);
        fruit.SetNode (node);
        this.numFruit++;
    }

    /// <summary>
    /// 指定した数のフルーツを，ランダムでしかし被らないようにそのステージに置く
    /// </summary>
    private void putFruit (DisplayFruit fruitFunc, int max, int maxId)
    {
        // _x starts at the middle and later tracks the leftmost fruit edge, and _w tracks the
        // rightmost fruit edge. Together they give the next left-side and right-side positions.
        int _x = boardWidth / 2;
        int _w = boardWidth / 2 - 1;
        int count = 0;

        /// ステージで使用するフルーツのIDをランダムで決める
        int[] fruitIds = new int[max];
        // Draws max different ids from 0 to maxId-1. Each draw uses a range reduced by the number
        // already picked and is then bumped past each picked id in sorted order. For example, with
        // maxId 5 and {1,3} picked, the range is 0 to 2, and a 2 becomes 3 and then 4.
        for (int i = 0; i < max; i++)
        {
            int fruitId = UnityEngine.Random.Range (0, maxId - i);
            int[] picked = new int[i];
            Array.Copy (fruitIds, picked, i);
            Array.Sort (picked);
            for (int j = 0; j < i; j++)
            {
                if (fruitId >= picked [j])
                {
                    fruitId++;
                }
            }
            fruitIds [i] = fruitId;
        }

        for (int i = 0; i < max; i++)
        {
            //i番目のフルーツの作成
            GMPzTouchFruit fruit = makeFruit (fruitFunc: fruitFunc, index: fruitIds[i]);

            int x = 0;
            // Cycles through three positions: centred, just left of the leftmost placed fruit, and
            // at _w. It repeats until the fruit fits with x + width strictly less than boardWidth.
            do
            {
                //中央
                x = count == 0 ? (boardWidth - fruit.width) / 2 :
                //左側に寄せる
                count == 1 ? (_x - fruit.width) :
                _w;

                //横端の次の設置方向を変更
                count = (count + 1) % 3;

                //大きめの絵がゲーム開始時から片方にくっつかないように確認
            }
            while (x < 0 || x + fruit.width >= this.boardWidth);

            // The fruit is set on whatever is below it when placed, with its top row as its
            // position.
            int y = getHighest(x: x, width: fruit.width) ;
            fruit.PutOn (x: x, y: y + fruit.height);

            if (x < _x)
            {
                _x = x;
            }
            if (x + fruit.width > _w)
            {
                _w = x + fruit.width;
            }
        }
    }

    /// <summary>
    /// index番のフルーツを作り，ゲーム上のフルーツと関係づける
    /// </summary>
    /// <param name="index">Index.</param>
    private GMPzTouchFruit makeFruit (DisplayFruit fruitFunc, int index)
    {
        // The prefab made by fruitFunc must carry a GMPzTouchFruitObj component, whose size
        // becomes the fruit's footprint in cells. The two objects are then linked both ways.
        UnityEngine.GameObject obj = fruitFunc (index);
        GMPzTouchFruitObj fruitObj = obj.GetComponent<GMPzTouchFruitObj>();

        GMPzTouchFruit gameFruit = new GMPzTouchFruit (context: this, width: fruitObj.Width, height: fruitObj.Height,  obj: obj, index: index);
        fruitObj.SetContext(context: this, fruit: gameFruit);
        return gameFruit;
    }

    public delegate void ContextStepFinish();

    public delegate UnityEngine.GameObject DisplayFruit (int index);

    public delegate UnityEngine.GameObject DisplayUnit(GMPzTouchUnit unit);

    /// <summary>
    /// 初期状態にして新しいゲームをつくる。
    /// </summary>
    /// <param name="unitFunc">ユニットをワールドに出現させるときに使うメソッド</param>
    /// <param name="fruitFunc">フルーツをワールドに出現させるときに使うメソッド</param>
    /// <param name="numFruit">一種類のフルーツの数</param>
    public void CreateInitialStage (DisplayUnit unitFunc, DisplayFruit fruitFunc, int numFruit)
    {
        // Builds the opening stack by raising an empty board cfInitialStageHeight times with no
        // callback. Fruits are added only while Level is within cfStageCount, using the entries at
        // Level-1.
        this.ClearGameBoard ();

        for (int i = 0; i < cfInitialStageHeight; i++)
        {
            this.unitRiftUp(func: unitFunc, callback: null);
        }

        if (this.Level <= this.cfStageCount)
        {
            int _numFruit = cfFruitGroup[Level-1];
            int index = cfFruitIds[Level-1];
            this.putFruit (fruitFunc: fruitFunc, max: _numFruit, maxId: index);
        }
        this.riftUpTimer.Reset ();
    }
    /// <summary>
    /// Builds a text picture of the board with the top row first, '_' for an empty cell and the
    /// attribute number for a unit.
    /// </summary>
    public void dispBoard()
    {
        string disp = string.Empty;
        for (int y = 0; y < boardHeight; y++)
        {
            string line = string.Empty;
            for (int x = 0; x < this.boardWidth; x++)
            {
                GMPzTouchUnit u = getBoard (x: x, y: y);

                line += u == null ? "_" : u.attrib.ToString ();
            }
            disp = line + "\n" + disp;
        }
    }

    #region 設定関係

    /// <summary>
    /// 演出用。最初に敷く盤の高さ
    /// </summary>
    public int cfInitialStageHeight { get; private set; }
    public int cfStageWidth { get; private set; }
    /// <summary>
    /// 下から引き上げてくる周期
    /// </summary>
    public int cfRiftUpTime { get; private set; }
    /// <summary>
    /// ステージ数（パート数）点数足しておわり
    /// </summary>
    public int cfStageCount { get; private set; }
    /// <summary>
    /// パズルの種類数（キャラの数）
    /// </summary>
    public int cfMaxPuzzleAttrib { get; private set; }
    public int cfBottomUpFaterCount { get; private set; }
    public int cfLargeUnitBonus { get; private set; }
    public int[] cfFruitGroup { get; private set; }
    public int[] cfFruitIds { get; private set; }
    public int cfBasePoint { get; private set; }
    public int cfTotalTimeLimit { get; private set; }
    public int cfComboAddPoint { get; private set; }
    public int cfAllClearBonus { get; private set; }
    public int cfMaxTapCount { get; private set; }

    private bool isExistCanEraseUnits;

    /// <summary>
    /// Stores every setting and returns true only when both fruit arrays are present and each has
    /// exactly cfStageCount entries. The zeroed call from InitStatus therefore returns false.
    /// </summary>
    public bool SetDifficulty(
        int stage_height,
        int stage_width,
        int riftup_time,
        int stage_count,
        int puzzle_count,
        int bottmo_up_faster_count,
        int large_bonus,
        int[] fruit_group,
        int[] fruit_ids,
        int base_point,
        int total_time_limit,
        int combo_add_point,
        int allclear_bonus,
        int max_tap_count
    )
    {
        cfInitialStageHeight = stage_height;
        cfStageWidth = stage_width;
        cfRiftUpTime = riftup_time;
        cfStageCount = stage_count;
        cfMaxPuzzleAttrib = puzzle_count;
        cfBottomUpFaterCount = bottmo_up_faster_count;
        cfLargeUnitBonus = large_bonus;
        cfBasePoint = base_point;
        cfTotalTimeLimit = total_time_limit;
        cfComboAddPoint = combo_add_point;
        cfAllClearBonus = allclear_bonus;
        this.cfFruitGroup = fruit_group;
        this.cfFruitIds = fruit_ids;
        this.cfMaxTapCount = max_tap_count;

        bool ret = false;
        if(cfFruitGroup !=null && cfFruitIds != null) {
            ret = cfFruitGroup.Length == cfStageCount && cfFruitIds.Length == cfStageCount;
        }
        return ret;
    }

    #endregion

    #region タイマー制御

    /// <summary>
    /// タイマーを開始する処理
    /// </summary>
    public void PlayStart()
    {
        playTimer.Resume ();
    }
    /// <summary>
    /// タイマー終了動作
    /// </summary>
    public void PlayEnd()
    {
        playTimer.Pause ();
    }

    #region タップ回数制御

    private int  tapCount;

    /// <summary>
    /// Each recorded tap feeds the tap factor in AddScore.
    /// </summary>
    public void AddTapCount()
    {
        tapCount++;
    }

    /// <summary>
    /// 得点を計算する処理
    /// </summary>
    /// <param name="eraseCount">Erase count.</param>
    public void AddScore(int eraseCount)
    {
        // Each card contributes its own score for cfBasePoint to a flat part added on every call.
        int namePoint = 0;
        for (int i = 0; i < this.controller.userCardGameDataList.Count; i++)
        {
            UserCardGameData data = this.controller.userCardGameDataList[i];
            float base_point = data.GetScore (cfBasePoint);
            namePoint += (int)base_point;
        }

        // Precedence divides the Min term by cfMaxTapCount before subtracting, and all steps use
        // integer division. For example, cfMaxTapCount 10, tapCount 3, eraseCount 5 and numErase 2
        // give 10 - 3/10 = 10 and (int)Math.Sqrt(2) = 1, adding the flat part plus 10.
        int totalPoint = namePoint + (cfMaxTapCount - Math.Min(cfMaxTapCount - tapCount, tapCount)/cfMaxTapCount ) * (int)Math.Sqrt (eraseCount / this.numErase);
        Score += totalPoint;
    }

    public void AddAllClearBonusPoint()
    {
        // Adds cfAllClearBonus percent of the current score; for example, 1000 with 20 becomes
        // 1200.
        Score += Score * cfAllClearBonus / 100;
    }

    public void AddFruitDeleteBonus()
    {
        // Sums each card's score for cfLargeUnitBonus, scaled again by cfLargeUnitBonus.
        int namePoint = 0;
        for (int i = 0; i < this.controller.userCardGameDataList.Count; i++)
        {
            UserCardGameData data = this.controller.userCardGameDataList[i];
            float large_bonus = data.GetScore(cfLargeUnitBonus);
            namePoint += (int)(large_bonus * cfLargeUnitBonus);
        }
        Score += namePoint;
    }
    #endregion
    #endregion

    /// <summary>
    /// 指定したフォーマットの数値を配列にして返す
    /// </summary>
    /// <returns>The array by string.</returns>
    /// <param name="defstr">Default string</param>
    /// <param name="strArray">string</param>
    private int[] getArrayByString(string defstr, string strArray)
    {
        // Falls back to defstr when strArray is null. It splits on commas and parses each part;
        // int.Parse throws on empty or non-numeric parts.
        string work = strArray == null ? defstr : strArray;
        string[] works = work.Split (new char[] { ',' });
        int[] array = new int[works.Length];
        for (int i = 0; i < works.Length; i++)
        {
            array[i] = int.Parse (works[i]);
        }
        return array;
    }

    /// <summary>
    /// Loads the settings from master data chosen by the restored customer's difficulty. Any
    /// exception while restoring or looking up makes it return false.
    /// </summary>
    public bool RestoreGame(AppData loadData)
    {
        try
        {
            RestoreReceptionContextData (loadData, customerType: DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL);

            MstPzTouchData mstData = Cache.mst.gm.pzTouch [(int)this.receptionContext.selectedCustomer.difficultyId];
            cfInitialStageHeight = mstData.stageHeight;
            cfStageWidth = mstData.stageWidth;
            // Master data gives times in seconds, which are converted to the milliseconds the
            // timers use; for example, 4.5 becomes 4500.
            cfRiftUpTime = (int)(mstData.bottomUpTime * 1000f);
            cfStageCount = mstData.stageCount;
            cfMaxPuzzleAttrib = mstData.puzzleCount;
            cfBottomUpFaterCount = mstData.bottomUpFasterCount;
            cfLargeUnitBonus = mstData.bigPuzzleClearBonus;

            cfBasePoint = mstData.basePoint;
            cfTotalTimeLimit = (int)(mstData.totalTimeLimit * 1000f);
            cfComboAddPoint = mstData.comboAddPoint;
            cfAllClearBonus = mstData.allClearBonus;
            this.cfFruitGroup = mstData.bigPuzzleGroup;
            this.cfFruitIds = mstData.bigPuzzleId;
            this.cfMaxTapCount = mstData.maxTapCount;

            return true;
        }
        catch
        {
            return false;
        }
    }
}
