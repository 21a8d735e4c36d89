/*
 * Eases this object toward targetPlayer each frame, closing about five times deltaTime of the gap,
 * which is one twelfth at 60 fps; until Init sets a target, it stays still.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    Transform cameratransform;
    [HideInInspector]
    public Transform targetPlayer;
    // Use this for initialization
    void Start () {
        cameratransform = gameObject.GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update () {
        if (targetPlayer == null)
        {
            return;
        }

        Vector3 vector3 = new Vector3(0, 0, 0) + targetPlayer.position;
        cameratransform.position = Vector3.Lerp(cameratransform.position, vector3, Time.deltaTime * 5);
    }

    public void Init(Transform t)
    {
        targetPlayer = t;
    }
}
