/*
 * Turns raw input into one discrete swipe direction per frame plus a smoothed tilt value. In the
 * editor it reads keyboard axes; on devices it tracks each finger from its start position and
 * reports a swipe once the finger moves far enough along its dominant axis, and samples the
 * accelerometer. RealInput is the direction detected this frame, while CurrentInput reports a
 * direction only on the frame it first appears. The previous direction and its time are kept so
 * IsInput can accept an input within a short window after it ended. Tilt samples are clamped,
 * normalised to -1..1 and averaged over the latest fifteen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class InputController : MonoBehaviour
{
    public static InputController Instance;

    public InputType RealInput { get; private set; }

    public InputType CurrentInput { get; private set; }

    private float CurrentInputTime { get; set; }

    /// <summary>
    /// Mean of up to fifteen samples in -1..1; returns 0 before Start has created the list or when
    /// it is empty.
    /// </summary>
    public float CurrentTilt
    {
        get
        {
            if (tilts == null)
                return 0;

            if (tilts.Count == 0)
                return 0;

            float sum = 0;
            foreach (var tilt in tilts)
            {
                sum += tilt;
            }

            return sum / tilts.Count;
        }
    }

    /// <summary>
    /// Tilt in degrees that maps to a full 1.0 reading; larger tilts are clamped.
    /// </summary>
    private const float TiltMax = 30f;

    private const float SwipeReverseCoefficient = 42;
    /// <summary>
    /// Swipe threshold in pixels, screen height / 42: a 1920-pixel-high screen gives round(45.7) =
    /// 46.
    /// </summary>
    private static int SwipeDelta;

    private InputType LastInputType { get; set; }

    private float LastInputTime { get; set; }

    public enum InputType
    {
        SwipeUp = 0,
        SwipeDown = 1,
        SwipeRight = 2,
        SwipeLeft = 3,
        None = 4,
    }

    // returns true if input is current input or was current input during last "time" seconds
    public bool IsInput(InputType inputType)
    {
        return IsInput(inputType, 0);
    }

    /// <summary>
    /// LastInputTime is when that earlier input began, so the window is measured from its start;
    /// with time 0 only the current input matches.
    /// </summary>
    public bool IsInput(InputType inputType, float time)
    {
        if (CurrentInput == inputType || (LastInputType == inputType && Time.time - LastInputTime <= time))
            return true;

        return false;
    }

    // ----------------- UnityMethods

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Set once in Start, so a later change in screen height doesn't move the threshold.
        SwipeDelta = Mathf.RoundToInt(Screen.height / SwipeReverseCoefficient);
        Touches = new List<InputTouch>();

        LastInputType = InputType.None;
        LastInputTime = 0f;
        RealInput = InputType.None;
        CurrentInput = InputType.None;
        CurrentInputTime = 0f;

        tilts = new List<float>();
    }

    private const int tiltApproximationRate = 15;
    private List<float> tilts;
    private InputType prevInput;

    private class InputTouch
    {
        public int fingerId;
        public Vector2 startPosition;
        /// <summary>
        /// Latest snapshot of this finger, refreshed through the out argument each time
        /// IsTouchExists is read.
        /// </summary>
        public Touch touch;

        public bool IsTouchExists
        {
            get
            {
                return GetTouchById(fingerId, out touch);
            }
        }

        public override string ToString()
        {
            return String.Format("St:{0} Cur:{1} Ph: {2} {3}", startPosition, touch.position, touch.phase, this.IsTouchExists);
        }
    }

    private static bool GetTouchById(int id, out Touch touch)
    {
        foreach (var touchCursor in Input.touches)
        {
            if (touchCursor.fingerId == id)
            {
                touch = touchCursor;
                return true;
            }
        }

        // A default Touch is returned when the finger is no longer on screen.
        touch = new Touch();

        return false;
    }

    private void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            UpdateInput();
        }
        else
        {
            UpdateTouches();
            UpdateAcceleration();
        }

        // Remembered so SetNewInput can tell a held direction from a new one on the next frame.
        prevInput = RealInput;

        if (RealInput == InputType.None)
        {
            // CurrentInput is cleared here, not in ResetInput, so a reported swipe lasts until a
            // frame with no input.
            CurrentInput = InputType.None;
        }
    }

    private List<InputTouch> Touches { get; set; }

    private void UpdateTouches()
    {
        // Each frame starts with no direction, so a swipe counts only on the frame it is detected.
        ResetInput();

        //RegisterNewTouches
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                Touches.Add(new InputTouch { fingerId = touch.fingerId, startPosition = touch.position });
            }
        }
        var touchesToRemove = new List<InputTouch>();

        foreach (InputTouch touch in Touches)
        {
            // A finger that vanished (a cancelled touch) is dropped without being read as a swipe.
            if (!touch.IsTouchExists || touch.touch.phase == TouchPhase.Moved || touch.touch.phase == TouchPhase.Ended)
            {
                // Reading IsTouchExists also refreshes touch.touch, so EvaluateTouch sees this
                // frame's position.
                if (!touch.IsTouchExists || EvaluateTouch(touch))
                {
                    touchesToRemove.Add(touch);
                }
            }
        }

        foreach (InputTouch touch in touchesToRemove)
        {
            Touches.Remove(touch);
        }
    }

    /// <summary>
    /// Picks the dominant axis and fires when it exceeds SwipeDelta: with SwipeDelta 46, dx 60 and
    /// dy -20 give SwipeRight; returning true stops tracking the finger, so each finger yields at
    /// most one swipe.
    /// </summary>
    private bool EvaluateTouch(InputTouch touch)
    {
        float dx = touch.touch.position.x - touch.startPosition.x;
        float dy = touch.touch.position.y - touch.startPosition.y;

        if (Mathf.Abs(dx) >= Mathf.Abs(dy))
        {
            if (dx > SwipeDelta)
            {
                // Swipe right.
                SetNewInput(InputType.SwipeRight);
                return true;
            }

            if (dx < -SwipeDelta)
            {
                // Swipe left.
                SetNewInput(InputType.SwipeLeft);
                return true;
            }
        }
        else
        {
            if (dy > SwipeDelta)
            {
                // Swipe up.
                SetNewInput(InputType.SwipeUp);
                return true;
            }

            if (dy < -SwipeDelta)
            {
                // Swipe down.
                SetNewInput(InputType.SwipeDown);
                return true;
            }
        }


        // Movement too small counts as no input; the finger keeps being tracked unless it has
        // lifted.
        ResetInput();

        if (touch.touch.phase == TouchPhase.Ended)
            return true;

        return false;
    }

    private void UpdateGyro()
    {
        float tilt = Input.gyro.rotationRate.z;

        if (tilt > TiltMax)
        {
            tilt = TiltMax;
        }

        if (tilt < -TiltMax)
        {
            tilt = -TiltMax;
        }

        AddTilt(tilt / TiltMax);
    }

    private void AddTilt(float tilt)
    {
        tilts.Add(tilt);

        // Keeps only the newest fifteen samples by dropping the oldest.
        while (tilts.Count > tiltApproximationRate)
        {
            tilts.RemoveAt(0);
        }
    }

    private void UpdateAcceleration()
    {
        float acc = 0;

        if (Application.platform == RuntimePlatform.Android)
        {
            // Android reads negated y and iPhone reads x; other platforms add a 0 sample.
            acc = -Input.acceleration.y;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            acc = Input.acceleration.x;
        }

        // Acceleration is scaled to rough degrees: 0.2 gives 18, i.e. 0.6 after normalising; 0.5
        // gives 45, clamped to 30, i.e. 1.
        float tilt = acc * 90;

        if (tilt > TiltMax)
        {
            tilt = TiltMax;
        }

        if (tilt < -TiltMax)
        {
            tilt = -TiltMax;
        }

        AddTilt(tilt / TiltMax);
    }

    private void SetNewInput(InputType inputType)
    {
        LastInputType = RealInput;
        LastInputTime = CurrentInputTime;

        RealInput = inputType;
        CurrentInputTime = Time.time;

        // Holding the same direction across frames leaves CurrentInput at None after its first
        // frame.
        if (RealInput == prevInput)
        {
            CurrentInput = InputType.None;
        }
        else
        {
            CurrentInput = RealInput;
        }
    }

    private void ResetInput()
    {
        // The previous input is saved only if there was one, so an idle frame doesn't wipe the
        // last swipe IsInput relies on.
        if (RealInput != InputType.None)
        {
            LastInputType = RealInput;
            LastInputTime = CurrentInputTime;
        }

        RealInput = InputType.None;
    }

    private void UpdateInput()
    {
        float xInput = Input.GetAxisRaw("Horizontal");
        float yInput = Input.GetAxisRaw("Vertical");

        float tilt = Input.GetAxis("Tilting");
        // Editor tilt goes in straight from the axis, without the degree clamp used on devices.
        AddTilt(tilt);

        // Horizontal wins over vertical when both keys are held.
        if (xInput > 0)
        {
            SetNewInput(InputType.SwipeRight);
        }
        else if (xInput < 0)
        {
            SetNewInput(InputType.SwipeLeft);
        }
        else if (yInput > 0)
        {
            SetNewInput(InputType.SwipeUp);
        }
        else if (yInput < 0)
        {
            SetNewInput(InputType.SwipeDown);
        }
        else
        {
            ResetInput();
        }
    }

    /// <summary>
    /// True when a finger lifted or was cancelled this frame and the first such finger is no longer
    /// tracked; false when no touch ended.
    /// </summary>
    public bool IsTouchHandled
    {
        get
        {
            List<Touch> endedTouches = Input.touches.Where(touch => touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled).ToList();
            if (!endedTouches.Any())
            {
                return false;
            }

            Touch endedTouch = endedTouches.First();
            return Touches.All(touch => endedTouch.fingerId != touch.fingerId);
        }
    }
}
