/*
 * Shows one cost entry in the science window: the material's icon and an owned/needed count. It
 * opens the item tooltip after a 0.25 second press and passes drags on to the enclosing scroll
 * view. OptState links the handlers: a press sets Down, and a release or drag start changes it.
 * The delayed check opens the tooltip only if the state is still Down.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScienceItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerDownHandler,IPointerUpHandler

{
    public Image Image;
    public Text Text;

    private ItemTableGenerate ItemTable;
    private ScienceWindow ScienceWindow;
    private ScrollRect ParentScroll;
    private OptState OptState;

    public void Info(ScrollRect parentScroll, ItemTableGenerate itemTable, ScienceWindow scienceWindow,Sprite sprite,string key,int num)
    {
        ParentScroll = parentScroll;
        ItemTable = itemTable;
        ScienceWindow = scienceWindow;
        Image.sprite = sprite;
        // With that NPC buff active, the need shrinks by the buff's first parameter divided by
        // 10000, truncated: a parameter of 2000 turns 100 into 100 - 20 = 80.
        if (GameManager.Instance.PlayerData.NPCBuffID == "Buff20001")
        {
            num = num - (int)(num * (DataGenerateManager<BuffTableGenerate>.GetData("Buff20001").m_effectParam1[0] / 10000f));
        }
    


        // An owned count below the need, or an item missing from the warehouse and shown as 0,
        // gets the count wrapped in a color tag.
        if (GameManager.Instance.WarehouseData.BaseItems.ContainsKey(key))
        {
            if (GameManager.Instance.WarehouseData.BaseItems[key] >= num)
            {
                Text.text = string.Format("{0}/{1}", GameManager.Instance.WarehouseData.BaseItems[key], num);
            }
            else
            {
                Text.text = string.Format("<color=#711A1F>{0}</color>/{1}", GameManager.Instance.WarehouseData.BaseItems[key], num);
            }

        }
        else
        {
            Text.text = string.Format("<color=#711A1F>{0}</color>/{1}", 0, num);

        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OptState = OptState.Down;
        StartCoroutine(OnLongPress(eventData));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OptState = OptState.None;
        ScienceWindow.HideTips();
    }

    public IEnumerator OnLongPress(PointerEventData eventData)
    {

        yield return new WaitForSeconds(0.25f);

        if (OptState == OptState.Down)
        {
            // The tooltip is placed at the current mouse position, converted through the UI
            // camera; if the conversion fails nothing is shown.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(this.transform as RectTransform, Input.mousePosition, GameManager.Instance.UICamera, out var worldPoint))
            {
                ScienceWindow.ShowTips(worldPoint, ItemTable);
            }

        }



    }


    /// <summary>
    /// Forwarding the drag events keeps the parent scroll view scrolling when a drag starts on this
    /// item, which would otherwise take the events itself.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        ScienceWindow.HideTips();
        ParentScroll.OnBeginDrag(eventData);
        OptState = OptState.Drag;

    }




    public void OnDrag(PointerEventData eventData)
    {
        ParentScroll.OnDrag(eventData);

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ParentScroll.OnEndDrag(eventData);

    }


}
