/*
 * Declares UnityEvent types that carry a picked Color or three HSV floats.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;

[System.Serializable]
public class ColorChangedEvent : UnityEvent<Color> { }
public class HSVChangedEvent : UnityEvent<float, float, float> { }
