/*
 * A grid tile keyed by a coordinate string. upLandState turns grid x,z into a UUID of the form
 * "x/z" and picks a sprite from the last character of the land type. It then activates the tile,
 * places it at 100 by 75 units per grid cell, and finally calls InitLand to record its bounds.
 */
using UnityEngine;

public class Land1 : MonoBehaviour
{


    public SpriteRenderer spriteRenderer;
    public Sprite[] spriteArray;

    public GameObject LandObj;


    [HideInInspector]
    public string UUID;

    [HideInInspector]
    public string PreLandID;



    public Vector2 Size;

    [HideInInspector]
    public float xMin;
    [HideInInspector]
    public float xMax;
    [HideInInspector]
    public float yMin;
    [HideInInspector]
    public float yMax;

    public void InitLand(int x, int z)
    {
        xMin = transform.position.x - Size.x / 2;
        xMax = transform.position.x + Size.x / 2;
        yMin = transform.position.z - Size.y / 2;
        yMax = transform.position.z + Size.y / 2;

    

    
        // The origin tile is forced to the first sprite and the starting id, which overwrites what
        // upLandState just set.
        if (transform.position.x == 0 && transform.position.z == 0)
        {
            PreLandID = "Land10000";//初始地块
            spriteRenderer.sprite = spriteArray[0];
        }

    }

    void Start()
    {

    }

    public void upLandState(int x, int z, string type)
    {
        UUID = x + "/" + z;
        PreLandID = type;
        // The type must end in a digit from 1 to spriteArray.Length, read as a 1-based index.
        // Example: a type ending in "3" selects spriteArray[2].
        int index = int.Parse(type.Substring(type.Length - 1, 1))-1;
        spriteRenderer.sprite = spriteArray[index];

        gameObject.active = true;
        // This is a local position, for example grid (2, -1) gives (200, 0, -75). InitLand reads
        // the world position, so the bounds match these numbers only when the parent sits at the
        // origin unscaled and unrotated.
        transform.localPosition = new Vector3(x * 100, 0, z * 75);

        InitLand(x,z);


    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
