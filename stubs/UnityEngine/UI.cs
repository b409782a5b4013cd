// Stand-in for the Unity engine's UI and events, and for TextMesh Pro, written for this project's scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class RawImage : Component
    {
        public Texture texture;
    }

    /// <summary>Keeps its value between minValue and maxValue; a changed value fires onValueChanged.</summary>
    public class Slider : Component
    {
        float current;
        /// <summary>
        /// Changing minValue or maxValue leaves the current value as it is until the next set,
        /// whereas Unity's Slider clamps it again at once.
        /// </summary>
        public float minValue, maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                var old = current;
                SetValueWithoutNotify(value);
                if (current != old) onValueChanged.Invoke(current);
            }
        }

        public void SetValueWithoutNotify(float input) => current = Math.Clamp(input, minValue, maxValue);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
        public UnityEngine.Color color;
    }

    public class TMP_Dropdown : UnityEngine.Component
    {
        public int value;
    }

    public abstract class TMP_InputValidator : UnityEngine.ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
