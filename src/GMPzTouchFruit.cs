/*
 * Holds a fruit's grid cell, its size in cells, its index and its linked-list node, and passes its
 * game events between the shared GMPzTouchContext and the GMPzTouchFruitObj component on its
 * GameObject. Falldown, RiftUp and SetPosition set the position, and the first two also start the
 * matching animation. The component then calls FinishFalldown or FinishRiftUp, which report to the
 * context.
 */
using System.Collections.Generic;
using UnityEngine;

public class GMPzTouchFruit {
    public int posX { get; private set; }
    public int posY { get; private set; }
    public int width { get; private set; }
    public int height { get; private set; }
    public int index { get; private set; }
    public LinkedListNode<GMPzTouchFruit> node { get; private set; }
    public GameObject obj { get; private set; }

    private GMPzTouchContext context;

    public GMPzTouchFruit(GMPzTouchContext context, int width, int height, GameObject obj, int index) {
        this.width = width;
        this.height = height;
        this.context = context;
        this.obj = obj;
        this.index = index;
    }

    public void PutOn(int x, int y) {
        // The context handles placement first, and the object then snaps to whatever posX and posY
        // hold at that moment.
        context.PutFruit(this, x, y);
        obj.GetComponent<GMPzTouchFruitObj>().PutOn();
    }

    public void Remove() {
        // SetNode must have been called with a node that is still in its list, because node.List
        // is used to unlink it.
        context.FruitRemove();
        node.List.Remove(node);
    }

    public void Falldown(int x, int y) {
        this.posX = x;
        this.posY = y;
        obj.GetComponent<GMPzTouchFruitObj>().Falldown();
    }

    public void RiftUp(int x, int y) {
        this.posX = x;
        this.posY = y;
        obj.GetComponent<GMPzTouchFruitObj>().RiftUp();
    }

    public void SetPosition(int x, int y) {
        this.posX = x;
        this.posY = y;
    }

    public void SetNode(LinkedListNode<GMPzTouchFruit> node) {
        this.node = node;
    }

    public void FinishRiftUp() {
        context.FinishRiftUp();
    }

    public void FinishFalldown() {
        context.AddFruitDeleteBonus();
        context.FinishFalldown();
    }

    public void Destroy() {
        GameObject.Destroy(obj);
    }
}
