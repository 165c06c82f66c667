/*
 * Represents one puzzle piece on the board grid, holding its cell, its attribute and its erase,
 * check and moving flags. Moves are recorded through the context's board, and animations are
 * handed to GMPzTouchUnitObj. The component reports back through FinishMove, FinishRiftUp and
 * FinishFalldown, while Die clears the board cell and Finish releases the object.
 */
using UnityEngine;


public class GMPzTouchUnit {
    GMPzTouchContext context;

    public int posX { get; private set; }
    public int posY { get; private set; }
    public int attrib { get; private set; }
    public GameObject obj { get; private set; }
    public bool isErase;
    public bool isCheck;
    public bool isMoving;

    

    public GMPzTouchUnit(GMPzTouchContext context, int attrib, int x, int y) {
        this.context = context;
        SetPos(x, y);
        this.attrib = attrib;

        isErase = false;
        isCheck = false;
        isMoving = false;
    }

    public void SetPos(int x, int y) {
        posX = x;
        posY = y;
    }

    void movePos(int x, int y) {
        int prevX = posX;
        int prevY = posY;

        // アイテムの新しい位置に移動出来るかチェックする。
        if (context.setBoard(x, y, this)) {
            context.removeBoard(prevX, prevY);

            // 移動出来たのでアイテムの位置を更新する。
            SetPos(x, y);

        }
        else {
            Debug.Log("bad position");
            // 移動出来なかったら何もしない
        }
    }

    public void MoveTo(int x, int y) {
        // isMoving stays true until FinishMove, and the animation starts even when the move was
        // refused.
        isMoving = true;

        movePos(x, y);
        obj.GetComponent<GMPzTouchUnitObj>().MoveTo();
    }


    public void RiftUp(int x, int y) {
        movePos(x, y);
        obj.GetComponent<GMPzTouchUnitObj>().RiftUp();
    }


    public void FallDown(int x, int y) {
        movePos(x, y);
        obj.GetComponent<GMPzTouchUnitObj>().FallDown();
    }

    public void FinishRiftUp() {
        context.FinishRiftUp();
    }

    public void FinishMove() {
        isMoving = false;
        context.FinishMove();
    }

    public void FinishFalldown() {
        context.FinishFalldown();
    }

    public void Erase() {
        isErase = true;
        obj.GetComponent<GMPzTouchUnitObj>().Erase();
    }

    public void SetObject(GameObject obj) {
        this.obj = obj;
    }

    public bool TriggerErase(GMPzTouchContext.ContextStepFinish finish) {
        return context.TriggerErase(posX, posY, finish);
    }

    public void Die() {
        context.removeBoard(posX, posY);
    }

    public void Finish() {
        context.DieFinish();
        // Destroy uses obj, so it must run before Finish sets obj to null.
        obj = null;
    }

    public void Destroy() {
        UnityEngine.Object.Destroy(obj);
    }
}
