/*
 * Holds the bookkeeping for one course block: its GameObject, its own node in a linked list, how
 * many cubes it was built with and how many have been deleted, and two property values. The
 * counters start at zero and both properties start as STANDARD.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMZigZagBlockItem
{
    public GMZigZagBlockItem(GameObject obj)
    {
        this.obj = obj;
        createCubesCount = 0;
        deleteCubesCount = 0;
        displayProp = displayPropEnum.STANDARD;
        prop = propEnum.STANDARD;
    }

    public enum displayPropEnum{
        STANDARD = 0,
        ACC,
        DEC,
        RANDOM,
    }

    public enum propEnum{
        STANDARD = 0,
        ACC,
        DEC,
        MAX,
    }

    public LinkedListNode<GMZigZagBlockItem> node {get; private set;}
    public GameObject obj {get; private set;}

    public int 	createCubesCount {get; private set;}
    public int 	deleteCubesCount {get; private set;}

    public displayPropEnum displayProp {get; private set;}
    public propEnum prop {get; private set;}

    /// <summary>
    /// Lets the item reach its own place in the list once it has been inserted.
    /// </summary>
    public void SetNode(LinkedListNode<GMZigZagBlockItem> node){this.node = node;}

    public void SetCreateCubesCount(int num){createCubesCount = num;}

    public void AddDeleteCubesCount(){++deleteCubesCount;}

    public void SetCubeDisplayProp(displayPropEnum prop){displayProp = prop;}

    public void SetCubeProp(propEnum prop){this.prop = prop;}
}
