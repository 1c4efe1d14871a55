/*
 * Remaps the base joystick's axis values after each drag: each magnitude goes through
 * SensitivityCurve and its sign is restored, so the curve only has to cover 0 to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    /// <summary>
    /// Joystick with SensitivityCurve. Result input is transformed less or more
    /// depends on SensitivityCurve.
    /// </summary>
    public class SensitiveJoystick : SimpleJoystick
    {
        /// <summary>
        /// The default is a straight line from (0,0) to (1,1) with slope 1, so input passes through
        /// unchanged.
        /// </summary>
        public AnimationCurve SensitivityCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            float origHorizontal = HorizintalAxis.Value;
            float origVertical = VerticalAxis.Value;
            float signHorizontal = Mathf.Sign(origHorizontal);
            float signVertical = Mathf.Sign(origVertical);
            // For example, a curve mapping 0.5 to 0.25 turns an axis of -0.5 into -0.25.
            HorizintalAxis.Value = signHorizontal * SensitivityCurve.Evaluate(signHorizontal * origHorizontal);
            VerticalAxis.Value = signVertical * SensitivityCurve.Evaluate(signVertical * origVertical);
        }
    }
}
