/*
 * A singleton that marks a clicked point. UpClickCursorPos moves it to that point, activates the
 * animator's object and restarts the named clip from time zero along with the particle effect.
 */
using UnityEngine;

public class ClickCursor : MonoBehaviour
{
    private static ClickCursor instance;
    public static ClickCursor Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access searches the scene, and the result is kept until the setter
                // replaces it.
                instance = FindObjectOfType<ClickCursor>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
    public Animator ani;
    public ParticleSystem partic;
    // Use this for initialization
    void Start ()
    {
		
	}

    public void UpClickCursorPos(Vector3 Pos)
    {
        ani.gameObject.SetActive(true);
        ani.Play("fx-jiantou",0,0);
        partic.Play();

        this.transform.position = Pos;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
