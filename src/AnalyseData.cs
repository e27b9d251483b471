/*
 * Holds analysis text and index, an optional custom size with centre offset, and a RandomBoss.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class AnalyseData : MonoBehaviour {

    public string analyseTxt;
    public int analyseIdx;
    public bool customSize;
    public Vector3 size;
    public Vector3 centerOffset;
    public RandomBoss boss;
}
