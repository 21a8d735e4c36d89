/*
 * Colours grid cells and tracks oxygen ranges while a building or a tilled plot is being placed.
 * Nothing runs unless GameManager has a current build or a chosen till. While IsChecked is false,
 * every touched grid cell turns red. Once it is checked, touching a BuildRange or Collection
 * collider clears IsLayDown on Enter and Stay, and Exit restores it; grid cells then show green at
 * order 4, red at 3, or white at 2 to match. O2range colliders are added once to BuildInfo's list,
 * or otherwise to tillItem's, with Monitor called after each add, and Exit removes them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildTrigger : MonoBehaviour
{
    /// <summary>
    /// Set from outside. While false, the trigger only paints grid cells red and skips the blocker,
    /// colour and range handling.
    /// </summary>
    public bool IsChecked;

    /// <summary>
    /// Start sets this to true. Enter and Stay clear it on BuildRange or Collection contacts, and
    /// Exit sets it back.
    /// </summary>
    public bool IsLayDown { get; set; }

    public BuildInfo BuildInfo;
    public TillItem tillItem;
    /// <summary>
    /// Only when this is set does Stay choose between green and red for grid cells; otherwise Stay
    /// paints every grid cell red.
    /// </summary>
    public bool IsO2;
	
	void Start ()
	{
	    IsLayDown = true;
    }
	
    void OnTriggerEnter(Collider other)
    {
        if (GameManager.Instance.CurrBuild == null && GameManager.Instance.curChooseTill == null) return;

        if (!IsChecked)
        {
            if (other.transform.CompareTag("Grid"))
            {
                var grid = other.transform.GetComponent<SpriteRenderer>();
                grid.color = Color.red;
                grid.sortingOrder = 3;
            }
            return;
        }


        if (other.transform.CompareTag("BuildRange") || other.transform.CompareTag("Collection"))
        {
            IsLayDown = false;
        }

        if (other.transform.CompareTag("Grid"))
        {
            if (IsLayDown)
            {
                var grid = other.transform.GetComponent<SpriteRenderer>();
                grid.color = Color.green;
                grid.sortingOrder = 4;
            }
            else
            {
                var grid = other.transform.GetComponent<SpriteRenderer>();
                grid.color = Color.red;
                grid.sortingOrder = 3;
            }
        }

        if (other.transform.CompareTag("O2range"))
        {

            // BuildInfo is tried first; tillItem is used only when BuildInfo is null or already
            // holds the object. The Contains checks keep each range object in a list once, so
            // Monitor runs only when a list grows.
            if (BuildInfo != null && BuildInfo.O2RangeObjs.Contains(other.transform.gameObject) == false)
            {
                BuildInfo.O2RangeObjs.Add(other.transform.gameObject);
                BuildInfo.Monitor();
            }else if (tillItem != null && tillItem.O2RangeObjs.Contains(other.transform.gameObject) == false)
            {
                tillItem.O2RangeObjs.Add(other.transform.gameObject);
                tillItem.Monitor();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (GameManager.Instance.CurrBuild == null && GameManager.Instance.curChooseTill == null) return;

        if (!IsChecked)
        {
            if (other.transform.CompareTag("Grid"))
            {
                var grid = other.transform.GetComponent<SpriteRenderer>();
                grid.color = Color.red;
                grid.sortingOrder = 3;
            }
            return;
        }

        if (other.transform.CompareTag("BuildRange") || other.transform.CompareTag("Collection"))
        {
            IsLayDown = true;
        }
        if (other.transform.CompareTag("Grid"))
        {
            var grid = other.transform.GetComponent<SpriteRenderer>();
            // Leaving a cell resets it to white at order 2, below the red (3) and green (4)
            // highlights.
            grid.color = Color.white;
            grid.sortingOrder = 2;
        }

        if (other.transform.CompareTag("O2range"))
        {
            if (BuildInfo != null && BuildInfo.O2RangeObjs.Contains(other.transform.gameObject))
            {
                BuildInfo.O2RangeObjs.Remove(other.transform.gameObject);
            }
            else if(tillItem != null && tillItem.O2RangeObjs.Contains(other.transform.gameObject))
            {
                tillItem.O2RangeObjs.Remove(other.transform.gameObject);
            }
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (GameManager.Instance.CurrBuild == null && GameManager.Instance.curChooseTill == null) return;

        if (!IsChecked)
        {
            if (other.transform.CompareTag("Grid"))
            {
                var grid = other.transform.GetComponent<SpriteRenderer>();
                grid.color = Color.red;
                grid.sortingOrder = 3;
            }
            return;
        }


        if (other.transform.CompareTag("BuildRange") || other.transform.CompareTag("Collection"))
        {
            IsLayDown = false;
        }

        if (other.transform.CompareTag("Grid"))
        {
            if (IsO2)
            {
                if (IsLayDown)
                {
                    var grid = other.transform.GetComponent<SpriteRenderer>();
                    grid.color = Color.green;
                    grid.sortingOrder = 4;
                }
                else
                {
                    var grid = other.transform.GetComponent<SpriteRenderer>();
                    grid.color = Color.red;
                    grid.sortingOrder = 3;
                }
            }
            else
            {
                var grid = other.transform.GetComponent<SpriteRenderer>();
                grid.color = Color.red;
                grid.sortingOrder = 3;
            }
        }
        // Stay repeats the Enter registration. Enter returns early while IsChecked is false, so a
        // range that was already overlapping when checking began is still added here.
        if (other.transform.CompareTag("O2range"))
        {

            if (BuildInfo != null && BuildInfo.O2RangeObjs.Contains(other.transform.gameObject) == false)
            {
                BuildInfo.O2RangeObjs.Add(other.transform.gameObject);
                BuildInfo.Monitor();
            }
            else if (tillItem != null && tillItem.O2RangeObjs.Contains(other.transform.gameObject) == false)
            {
                tillItem.O2RangeObjs.Add(other.transform.gameObject);
                tillItem.Monitor();
            }
        }
    }


}
