/*
 * Drags this object under the first touch and returns it to its starting position whenever any
 * touch ends; there is no snapping to bearPlace here.
 */
using UnityEngine;

public class MoveCharacter2 : MonoBehaviour
{
    [SerializeField]
    private Transform bearPlace;
    private Vector2 initialPosition;
    private float deltaX, deltaY;
    /// <summary>
    /// A static flag belonging to MoveCharacter2 alone, shared by all its instances; a true value
    /// stops all dragging and nothing here clears it.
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
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition2D))
                    {
                        deltaX = touchPosition2D.x - transform.position.x;
                        // Offset from the object's position to the touch, subtracted while moving:
                        // a touch 0.2 right of centre keeps the object's centre 0.2 left of the
                        // finger.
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
