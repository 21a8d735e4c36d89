/*
 * Keeps a camera alive across scenes that moves along its forward axis on a two-finger pinch. It
 * also raises a day-state refresh when the camera enters land on the player's own star. Update
 * calls CameraZoom only while OpenCtrl is true and more than one touch is down. CameraZoom
 * compares the current finger spread with the positions saved in oposition1 and oposition2 on the
 * previous move to choose the direction.
 */
using UnityEngine;

public class CameraCtl : MonoBehaviour
{
    /// <summary>
    /// Direction of travel: 1 moves forward when the fingers spread, -1 moves back when they close,
    /// and 0 holds until the first two-finger move.
    /// </summary>
    int isforward = 0;
    [HideInInspector]
    public bool OpenCtrl { get; set; }
    Vector2 oposition1;
    Vector2 oposition2;
    long LandUUID = 0;

    void Start()
    {
        OpenCtrl = false;
        Input.multiTouchEnabled = true;

        // Because the object is kept across scene loads, OpenCtrl and the saved touch positions
        // survive a scene change.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (OpenCtrl)
        {
            if (Input.touchCount > 1)
            {
                CameraZoom();
            }
        }

    }
    /// <summary>
    /// Compares the straight-line distance between the old finger pair with that of the new pair;
    /// an equal spread counts as shrinking.
    /// </summary>
    bool IsEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));

        if (leng1 < leng2)
        {
            //放大
            return true;
        }
        else
        {
            //缩小
            return false;
        }
    }

    private void CameraZoom()
    {
        Vector2 pos1 = new Vector2();
        Vector2 pos2 = new Vector2();
        Vector2 deltaPosition1 = new Vector2();
        Vector2 deltaPosition2 = new Vector2();

        for (int i = 0; i < 2; i++)
        {
            Touch touch = Input.touches[i];
            // A lifted finger ends the loop for this frame; a touch that is not Moved leaves its
            // position and delta at zero.
            if (touch.phase == TouchPhase.Ended) break;
            if (touch.phase == TouchPhase.Moved)
            {
                if (i == 0)
                {
                    pos1 = touch.position;
                    deltaPosition1 = touch.deltaPosition;
                }
                else
                {
                    pos2 = touch.position;
                    deltaPosition2 = touch.deltaPosition;
                    if (IsEnlarge(oposition1, oposition2, pos1, pos2))
                    {
                        //放大
                        isforward = 1;
                    }
                    else
                    {
                        //缩小
                        isforward = -1;
                    }
                    oposition1 = pos1;
                    oposition2 = pos2;
                }
            }
            // Called once per touch, so one frame can move the camera twice. Speed is
            // |dx1-dx2|+|dy1-dy2|; fingers moving in opposite directions add, e.g. dx of +5 and
            // -5 contribute 10.
            Camera.main.transform.Translate(isforward * Vector3.forward * Time.deltaTime * (Mathf.Abs(deltaPosition2.x - deltaPosition1.x) + Mathf.Abs(deltaPosition1.y - deltaPosition2.y)));
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Land") && GameManager.Instance.isSelfStar)
        {
            // Fires only for colliders tagged Land, and only while isSelfStar is set.
            GlobalEvent.DispatchEvent(UIEventType.RefreshDayState);
        }
    }
    void OnTriggerExit(Collider other)
    {
        
    }
}
