/*
 * Fills one ingredient or product slot in a cooking row with an icon and a count label, and shows
 * an item tip while the slot is held down. Pressing starts a timed check; if the pointer is still
 * down after a quarter second, the slot asks the owning CookingWindow to show the tip at the
 * pointer. Releasing clears the down state and hides the tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CookingInfo1 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Text Text;

    private ItemTableGenerate ItemTable;
    private OptState OptState;
    private CookingWindow CookingWindow;
    /// <summary>
    /// Colors the owned count differently when it is below the needed count; for example, 2 owned
    /// of 5 needed uses the warning color and returns true, so callers can tell the recipe is
    /// short.
    /// </summary>
    public bool SetValuer(CookingWindow cooking,ItemTableGenerate item, Sprite icon, int haveNum, int needNum)
    {
        Icon.sprite = icon;
        ItemTable = item;
        CookingWindow = cooking;
        if (haveNum < needNum)
        {
            Text.text = string.Format("<color=#DC3300>{0}</color> <color=#464C15>/ {1}</color>", haveNum, needNum);
        }
        else
        {
            Text.text = string.Format("<color=#F2EEB4>{0}</color> <color=#464C15>/ {1}</color>", haveNum, needNum);
        }
        return haveNum < needNum;
    }
    public void SetValuer(CookingWindow cooking, ItemTableGenerate item, Sprite icon, int num)
    {
        Icon.sprite = icon;
        ItemTable = item;
        CookingWindow = cooking;
        Text.text = string.Format("x{0}",num);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        OptState = OptState.Down;
        // OptState is set before the coroutine starts so the delayed check can see whether the
        // press is still held.
        StartCoroutine(OnLongPress(eventData));
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        OptState = OptState.None;
        CookingWindow.HideTips();
    }
    public IEnumerator OnLongPress(PointerEventData eventData)
    {
        yield return new WaitForSeconds(0.25f);

        Vector3 vec;
        // A release within 0.25 seconds resets OptState, so no tip appears; the tip is placed at
        // the world point under the mouse inside this slot's rect, using the UI camera.
        if (OptState == OptState.Down && RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, Input.mousePosition, GameManager.Instance.UICamera, out vec))
        {
            CookingWindow.ShowTips(vec, ItemTable);
        }
    }
}
