/*
 * Lets the player drag this piece with the first touch and snaps it onto bearPlace when released
 * within 0.5 units on both axes, else returns it to its start. Snapping sets the static locked
 * flag, which stops dragging and which GameController reads.
 */
using UnityEngine;

public class MoveCharacter : MonoBehaviour
{
    public Transform bearPlace;
    private Vector2 initialPosition;
    private float deltaX, deltaY;
    public static bool locked;
    // Start is called before the first frame update
    void Start()
    {
        initialPosition = transform.position;
        locked = false;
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
                    // OverlapPoint returns one collider at the touch, so the grab only counts when
                    // that collider is this piece's.
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition2D))
                    {
                        // Keeps the grab offset so the piece does not jump: piece at (2,1) and
                        // touch at (2.3,1.4) give delta (0.3,0.4), and a later touch at (3.3,1.4)
                        // puts the piece at (3,1).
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
                    // Checked on any touch release, even one that did not drag this piece; a piece
                    // at (4.4,3) with bearPlace at (4,3) is off by 0.4 and 0, so it snaps.
                    if (Mathf.Abs(transform.position.x - bearPlace.position.x) <= 0.5f && Mathf.Abs(transform.position.y - bearPlace.position.y) <= 0.5f)
                    {
                        transform.position = new Vector2(bearPlace.position.x, bearPlace.position.y);
                        locked = true;
                    }
                    else
                    {
                        transform.position = new Vector2(initialPosition.x, initialPosition.y);
                    }
                    break;
            }
        }
    }
}
