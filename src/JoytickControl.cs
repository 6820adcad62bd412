/*
 * Turns touch input on a UI element into a virtual joystick. The pointer handlers find the touch
 * inside this element, convert it to canvas coordinates and move the thumb, and in some modes the
 * base too. Update either eases both back to their resting spot or keeps the thumb following the
 * touch. The unit offset from base to thumb is kept in Delta and given as an angle by GetAngle.
 * While no drag is active, the arrow keys place the thumb at Radius in one of eight directions,
 * and listeners hear start, move and end events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[System.Serializable]
public class JoytickControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [System.Serializable]
    public class OnMoveHandler : UnityEvent<Vector2> { }

    /// <summary>
    /// Fired once at the end of OnPointerDown, after Delta has been set for the new touch.
    /// </summary>
    public UnityEvent OnStartMove;

    /// <summary>
    /// Fired every frame of a drag through UpdateJoytick, and every frame an arrow key moves the
    /// thumb; it passes no value, so listeners read Delta or GetAngle.
    /// </summary>
    public UnityEvent OnMove;

    /// <summary>
    /// Fired on pointer up, from OnEnable, and every frame with no drag and no arrow key held.
    /// </summary>
    public UnityEvent OnEndMove;

    /// <summary>
    /// If left null, Start takes the Canvas on the parent; ConvertToCanvasPoint and CheckPoint both
    /// use its worldCamera.
    /// </summary>
    public Canvas MyCanvas;
    public RectTransform Joytick;
    public RectTransform Thumb;
    public bool IsDynamic;
    /// <summary>
    /// Maximum thumb distance from the base, which also scales the return speed in Update.
    /// </summary>
    public float Radius;
    public bool IsCustumnRadius;
    public bool UseWithKeyBoard;
    public JoytickMode JoytickMode;
    /// <summary>
    /// Unit vector from base to thumb; Unity's Normalize leaves it zero when the two coincide.
    /// </summary>
    public Vector2 Delta;

    private Vector2 _defaultPosition;
    private bool _onDrag;
    /// <summary>
    /// Last touch point in canvas coordinates, written only when a touch lies inside this element,
    /// so without touches it keeps its old value.
    /// </summary>
    private Vector2 _tempPosition;

    public bool isShowEvents = true;
    public bool isShowSprite = true;
    public bool isShowJoytickMode = true;


    //METHODS
    #region

    void OnEnable()
    {
        // Clears the drag flag and fires OnEndMove; OnPointerUp never reads its argument, so null
        // is accepted.
        OnPointerUp(null);
    }
    // Use this for initialization
    void Start()
    {
        if (MyCanvas == null)
        {
            MyCanvas = transform.parent.GetComponent<Canvas>();
        }

        _defaultPosition = Joytick.anchoredPosition;
        if (!IsCustumnRadius)
        {
            // A base 200 wide and a thumb 80 wide give (200 - 80) / 2 = 60, which keeps the
            // thumb's edge inside the base.
            Radius = Joytick.sizeDelta.x - Thumb.sizeDelta.x;
            Radius /= 2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_onDrag)
        {
            // The Lerp factor is deltaTime times Radius, clamped to 1; with Radius 60 at 60 fps it
            // is 1.0, so the base snaps home in one frame.
            Joytick.anchoredPosition3D = Vector2.Lerp(Joytick.anchoredPosition, _defaultPosition, Time.deltaTime * Radius);
            // While idle the thumb sits on the base, so any keyboard offset below starts from
            // there.
            Thumb.anchoredPosition = Joytick.anchoredPosition;
        }
        else
        {
            // Runs in every mode during a drag: it fires OnMove, then eases the thumb toward the
            // last touch.
            UpdateJoytick();
            StaticMode();
        }

        UseWithKeyBoard = true;

        // Keyboard placement overrides the idle thumb position set above for this frame.
        if (UseWithKeyBoard && !_onDrag)
        {
            //UP
            if (Input.GetKey(KeyCode.UpArrow))
            {
                // UP-RIGHT
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    // Normalizing the diagonal keeps the distance at Radius: (1,1)/√2 * 60 ≈
                    // (42.4, 42.4).
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.up + Vector2.right).normalized * Radius;
                }
                // UP-LEFT
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.up + Vector2.left).normalized * Radius;
                }
                else
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.up * Radius;
                }

                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();

                OnMove.Invoke();
            }

            //DOWN
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                // DOWN-RIGHT
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.down + Vector2.right).normalized * Radius;
                }
                // DOWN-LEFT
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.down + Vector2.left).normalized * Radius;
                }
                else
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.down * Radius;
                }

                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();

                OnMove.Invoke();
            }

            //LEFT
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                // LEFT-UP
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.left + Vector2.up).normalized * Radius;
                }
                // LEFT-DOWN
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.left + Vector2.down).normalized * Radius;
                }
                else
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.left * Radius;
                }
                Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.left * Radius;

                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();

                OnMove.Invoke();
            }

            //RIGHT
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                //RIGHT-UP
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.right + Vector2.up).normalized * Radius;
                }
                //RIGHT-DOWN
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.right + Vector2.down).normalized * Radius;
                }
                else
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + (Vector2.right + new Vector2(0, 0.001f)) * Radius;
                }

                Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                Delta.Normalize();

                OnMove.Invoke();
            }

            else
            {
                // Reached every non-drag frame with no arrow key held.
                OnEndMove.Invoke();
            }
        }
    }


    void OnDrawGizmos()
    {

    }

    void UpdateJoytick()
    {
        OnMove.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _onDrag = true;
        // Refreshes _tempPosition before any mode reads it.
        GetPosition();
        if (JoytickMode == JoytickMode.Dynamic)
        {
            StaticMode();
        }
        else if (JoytickMode == JoytickMode.Dynamic1)
        {
            // The thumb jumps to the touch, and the base is pulled along to exactly Radius behind
            // it; base (0,0), touch (100,0) and Radius 60 move the base to (40,0).
            Thumb.anchoredPosition = _tempPosition;
            if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius)
            {
                Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
            }
        }
        else if (JoytickMode == JoytickMode.Dynamic2)
        {
            // Puts the base under the touch, so the Delta computed below is zero.
            Thumb.anchoredPosition = _tempPosition;
            Joytick.anchoredPosition = _tempPosition;
        }
        else if (JoytickMode == JoytickMode.Dynamic3)
        {
            Thumb.anchoredPosition = _tempPosition;
            Joytick.anchoredPosition = _tempPosition;
        }
        Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
        Delta.Normalize();

        OnStartMove.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnEndMove.Invoke();

        _onDrag = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        _onDrag = true;

        GetPosition();

        if (JoytickMode == JoytickMode.Dynamic)
        {
            StaticMode();
        }
        else if (JoytickMode == JoytickMode.Dynamic1 || JoytickMode == JoytickMode.Dynamic3)
        {
            // The thumb eases toward the touch, and the base is dragged when the thumb gets
            // farther than Radius away, so the gap never exceeds Radius.
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, _tempPosition, Time.deltaTime * 10f);
            if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius)
            {
                Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
            }
        }
        Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
        Delta.Normalize();
    }

    void StaticMode()
    {
        // Touches beyond Radius are clamped onto the circle around the base before the thumb eases
        // there at factor deltaTime * 20.
        if ((_tempPosition - Joytick.anchoredPosition).magnitude > Radius)
        {
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, Joytick.anchoredPosition + (_tempPosition - Joytick.anchoredPosition).normalized * Radius, Time.deltaTime * 20f);
        }
        else
        {
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, _tempPosition, Time.deltaTime * 20f);

        }
    }

    void GetPosition()
    {
        // Only touches are read; the first one whose screen point lies inside this element wins.
        if (Input.touchCount > 0)
        {
            int count = Input.touchCount;
            for (int i = 0; i < count; i++)
            {
                if (CheckPoint(Input.GetTouch(i).position))
                {
                    _tempPosition = ConvertToCanvasPoint(Input.GetTouch(i).position);
                    break;
                }
            }
        }
    }

    Vector2 ConvertToCanvasPoint(Vector2 input)
    {
        Vector2 tempPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(MyCanvas.transform as RectTransform, input, MyCanvas.worldCamera, out tempPosition);
        // The local point is measured from the canvas pivot; adding half the size moves a centred
        // pivot to the bottom-left, so on a 1920x1080 canvas (0,0) becomes (960,540).
        return tempPosition + (MyCanvas.GetComponent<RectTransform>().sizeDelta / 2);
    }

    bool CheckPoint(Vector2 position)
    {
        // Tests this component's own rectangle, not the Joytick rectangle.
        if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, position, MyCanvas.worldCamera))
        {
            return true;
        }
        return false;
    }
    public float GetAngle()
    {
        // Returns degrees counterclockwise from +x, from -180 to 180; Delta (0,1) gives 90, and a
        // zero Delta gives 0.
        return Mathf.Atan2(Delta.y, Delta.x) * Mathf.Rad2Deg;
    }
    #endregion
}
