// Stand-in for the CnControls on-screen controls package: not the real library, a small replacement
// of the parts that src/ uses. Virtual axes, the joystick and touchpad that set them, and the input
// helper's base.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public class VirtualAxis
    {
        public string Name;
        public float Value;
        public VirtualAxis(string name) { Name = name; }
    }

    public static class CnInputManager
    {
        static readonly List<VirtualAxis> axes = new List<VirtualAxis>();
        internal static void Register(VirtualAxis axis) => axes.Add(axis);
        internal static void Unregister(VirtualAxis axis) => axes.Remove(axis);

        /// <summary>A registered virtual axis of that name when one is not zero, else Input's axis.</summary>
        public static float GetAxisRaw(string name)
        {
            foreach (var axis in axes)
                if (axis.Name == name && axis.Value != 0) return axis.Value;
            return Input.GetAxisRaw(name);
        }

        public static int TouchCount => Input.touchCount;
        public static Touch GetTouch(int index) => Input.GetTouch(index);
    }

    /// <summary>Axes "Horizontal" and "Vertical", registered while it exists.</summary>
    public class AxisControl : MonoBehaviour
    {
        protected VirtualAxis HorizintalAxis;
        protected VirtualAxis VerticalAxis;

        void Awake()
        {
            HorizintalAxis = new VirtualAxis("Horizontal");
            VerticalAxis = new VirtualAxis("Vertical");
            CnInputManager.Register(HorizintalAxis);
            CnInputManager.Register(VerticalAxis);
        }

        void OnDestroy()
        {
            CnInputManager.Unregister(HorizintalAxis);
            CnInputManager.Unregister(VerticalAxis);
        }

        protected void SetAxes(float horizontal, float vertical)
        {
            HorizintalAxis.Value = Mathf.Clamp(horizontal, -1, 1);
            VerticalAxis.Value = Mathf.Clamp(vertical, -1, 1);
        }

        public void OnPointerUp(PointerEventData eventData) => SetAxes(0, 0);
    }

    public class SimpleJoystick : AxisControl
    {
        /// <summary>How far from its centre a drag gives a full axis.</summary>
        public float MovementRange = 50;

        /// <summary>The drag's offset from the joystick's position, divided by MovementRange, kept inside the unit circle.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            var offset = (eventData.position - (Vector2)transform.position) * (1 / MovementRange);
            if (offset.sqrMagnitude > 1) offset = offset.normalized;
            SetAxes(offset.x, offset.y);
        }
    }

    public class Touchpad : AxisControl
    {
        public Camera CurrentEventCamera;
        public void OnPointerDown(PointerEventData eventData) { }
        /// <summary>The axes follow the drag's delta.</summary>
        public void OnDrag(PointerEventData eventData) => SetAxes(eventData.delta.x, eventData.delta.y);
    }

    public class BaseInputHelper : MonoBehaviour
    {
        protected Camera UiRootCamera;
        protected PointerEventData PointerEventDataCache;
        protected int LastFingerId = -1;

        protected virtual void Awake() => PointerEventDataCache = new PointerEventData();
    }
}
