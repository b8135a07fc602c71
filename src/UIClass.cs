/*
 * Pairs a UI type with the GameObject created for it.
 */
using UnityEngine;

public class UIClass {
    public UIType type;
    public GameObject obj;
}
