// Stand-in for the game engine's UI, event and text-mesh types, and the store's enums and interfaces:
// they hold state only (nothing is drawn); events call their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
    public class UnityEvent<T0, T1, T2>
    {
        readonly List<Action<T0, T1, T2>> listeners = new List<Action<T0, T1, T2>>();
        public void AddListener(Action<T0, T1, T2> call) => listeners.Add(call);
        public void Invoke(T0 a, T1 b, T2 c) { foreach (var l in listeners.ToArray()) l(a, b, c); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; public int fontSize = 14; }
    /// <summary>
    /// SetNativeSize has an empty body here; Unity resizes the image's RectTransform to the
    /// sprite's pixel size.
    /// </summary>
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; public void SetNativeSize() { } }

    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float v;
        public float minValue, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get => v;
            set { float n = Mathf.Clamp(value, minValue, maxValue); if (n != v) { v = n; onValueChanged.Invoke(n); } }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on = true;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn { get => on; set { if (on != value) { on = value; onValueChanged.Invoke(value); } } }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public interface IStoreController { }
    public interface IExtensionProvider { }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component { public string text = ""; public UnityEngine.Color color = UnityEngine.Color.white; }
}
