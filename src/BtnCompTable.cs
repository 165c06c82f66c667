/*
 * Serializable table that maps each BTN_TYPE key to an array of ButtonComponent, stored as
 * BtnCompPair entries of the generic TableBase.
 */
using UnityEngine;
using Serialize;

[System.Serializable]
public class BtnCompTable : TableBase<BTN_TYPE, ButtonComponent[], BtnCompPair>
{
    public BtnCompTable()
    {

    }
}

[System.Serializable]
public class BtnCompPair : KeyAndValue<BTN_TYPE, ButtonComponent[]>
{
    public BtnCompPair(BTN_TYPE key, ButtonComponent[] value)
        : base(key, value)
    {

    }
}
