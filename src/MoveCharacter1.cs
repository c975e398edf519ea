/*
 * Lets the player drag this object with the first touch, but on every touch release puts it back
 * at the position it had at Start, so it never stays where it was dropped.
 */
using UnityEngine;

public class MoveCharacter1 : MonoBehaviour
{
    [SerializeField]
    private Transform bearPlace;
    private Vector2 initialPosition;
    private float deltaX, deltaY;
    /// <summary>
    /// This class's own static flag, separate from MoveCharacter.locked; while it is true, touches
    /// are ignored, and Start does not reset it.
    /// </summary>
    public static bool locked;
    void Start()
    {
        initialPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0 && !locked)
        {
            var touch = Input.GetTouch(0);

            var touchPosition = Camera.main.ScreenToWorldPoint(touch.position);

            
            var touchPosition2D = (Vector2)touchPosition;

                        switch (touch.phase)
            {
                case TouchPhase.Began:
                    // Dragging only happens when the collider found at the touch point is this
                    // object's; the stored offset keeps the grab point under the finger.
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition2D))
                    {
                        deltaX = touchPosition2D.x - transform.position.x;
                        deltaY = touchPosition2D.y - transform.position.y;
                    }
                    break;
                case TouchPhase.Moved:
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition2D))
                    { 
                        transform.position = new Vector2(touchPosition2D.x - deltaX, touchPosition2D.y - deltaY);
                    }
                    break;
                case TouchPhase.Ended:
                    transform.position = new Vector2(initialPosition.x, initialPosition.y);
                    break;
            }
        }
    }
}
