/*
 * Holds per-level settings that LevelBased reads from the spawned prefab: materials, bonus and
 * wheel flags, floor movement and rotation, and detonator and bomb options. Its Start calls the
 * analytics and SDK start hooks.
 */
using GameAnalyticsSDK;
using UnityEngine;
using System;
using TMPro;


public class LevelInfo : MonoBehaviour
{
    public bool wheelOfFortune;
    public bool nextSetting;
    public bool hasKinematic;
    public bool bigLevel;
    public Material cubesColor;
    public Material ringColor;
    public Material planeColor;
    public Material holeColor;

    public bool bonus;

    [Header("Movement")]
    public Move move;

    [Header("Rotation")]
    public Rotation rotation = Rotation.no;
    [Header("Hole Type")]
    public Hole hole;
    /// <summary>
    /// Degrees the floor turns per frame when rotation is on.
    /// </summary>
    [Range(0, 3)] public float speed = 0.3f;

    [Range(0, 3)] public float moveSpeed = 0.3f;
    [Range(0, 3)] public float range = 0.3f;

    


    public Rigidbody rb;

    [Header("Detonator")]
    public Detonator detonate = Detonator.no;
    public GameObject pointsParent;

    [Header("Other")]
    public bool bombPulse = true;
    public float radiusOfBoom;

    void Start()
    {
        GameAnalytics.Initialize();
        VoodooSauce.OnGameStarted();
    }
}
