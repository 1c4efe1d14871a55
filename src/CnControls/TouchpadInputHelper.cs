using UnityEngine;

namespace CnControls
{
    /// <summary>
    /// Helper script to pass touchpad input to attached touchpad.
    /// 
    /// Also it works with mouse to simulate mobile touches. This feature can be turned off in "Unity Editor" panel (Window -&gt; Control Freak). 
    /// </summary>
    public class TouchpadInputHelper : BaseInputHelper
    {
        /// <summary>
        /// Touchpad to control.
        /// </summary>
        private Touchpad _linkedTouchpad;

        /// <summary>
        /// Cached RectTransform of attached Touchpad object.
        /// </summary>
        private RectTransform _touchpadTouchRect;

        /// <summary>
        /// Get reference and cache it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _linkedTouchpad = GetComponent<Touchpad>();
            _linkedTouchpad.CurrentEventCamera = UiRootCamera;
            _touchpadTouchRect = _linkedTouchpad.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Update attached touchpad.
        /// 
        /// Simulates touches with mouse if there is no active touches.
        /// </summary>
        public void Update()
        {
            // Each branch below returns, so at most one touch event is handled per frame, and
            // mouse emulation is skipped on that frame.
            for (int i = 0; i < CnInputManager.TouchCount; i++)
            {
                Touch touch = CnInputManager.GetTouch(i);
                PointerEventDataCache.position = touch.position;
                PointerEventDataCache.delta = touch.deltaPosition;

                // A press is taken only while nobody owns the touchpad (LastFingerId == -1), so a
                // second finger landing on it is ignored.
                if (RectTransformUtility.RectangleContainsScreenPoint(_touchpadTouchRect, touch.position, UiRootCamera) &&
                    touch.phase == TouchPhase.Began && LastFingerId == -1)
                {
                    _linkedTouchpad.OnPointerDown(PointerEventDataCache);
                    LastFingerId = touch.fingerId;
                    return;
                }

                // A release, or a cancelled touch, is accepted anywhere on screen, as long as the
                // finger is the one that pressed.
                if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touch.fingerId == LastFingerId)
                {
                    _linkedTouchpad.OnPointerUp(PointerEventDataCache);
                    LastFingerId = -1;
                    return;
                }

                if (touch.phase == TouchPhase.Moved && touch.fingerId == LastFingerId)
                {
                    _linkedTouchpad.OnDrag(PointerEventDataCache);
                    return;
                }
            }

            // emulate touchpad with mouse
            PointerEventDataCache.position = Input.mousePosition;
            PointerEventDataCache.delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
			// Mouse axis deltas are scaled by 10 before being used as drag delta; an axis value of
			// 0.3 becomes 3.
			PointerEventDataCache.delta *= 10f;

            if (RectTransformUtility.RectangleContainsScreenPoint(_touchpadTouchRect, PointerEventDataCache.position, UiRootCamera) && Input.GetMouseButtonDown(0))
            {
                _linkedTouchpad.OnPointerDown(PointerEventDataCache);
                // 255 marks the mouse as owner, so the release and drag checks below respond only
                // to the mouse.
                LastFingerId = 255;
                return;
            }

            if (Input.GetMouseButtonUp(0) && LastFingerId == 255)
            {
                _linkedTouchpad.OnPointerUp(PointerEventDataCache);
                LastFingerId = -1;
                return;
            }

            if (Input.GetMouseButton(0) && LastFingerId == 255)
            {
                // Drag is sent only when the mouse actually moved; a squared length above 1e-9
                // means a delta longer than about 3e-5.
                if (PointerEventDataCache.delta.sqrMagnitude > 1e-09f)
                {
                    _linkedTouchpad.OnDrag(PointerEventDataCache);
                }
            }
        }
    }
}
