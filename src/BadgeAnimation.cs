/*
 * Empty MonoBehaviour; attaching it adds no behaviour of its own.
 */
using UnityEngine;

public class BadgeAnimation : MonoBehaviour {
}
