/*
 * One material cell in the upgrade window. Info shows the icon and the have/need count and reports
 * whether there is enough. Holding the pointer for 0.25 s shows a tooltip through the window, and
 * drag events are passed on to the parent ScrollRect so the list still scrolls when a drag starts
 * on a cell. OptState tracks Down, Drag or None, so a press that is released or turns into a drag
 * shows no tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
public class BuildUpgradeItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
   

    [Header("UI")]
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Text Text;
    private ItemTableGenerate ItemTable;
    private BuildUpgradeWindow BuildUpgradeWindow;
    private ScrollRect ParentScroll;
    private OptState OptState;
    /// <summary>
    /// Returns true when haveNum is at least needNum: 5 of 5 returns true and 4 of 5 returns false.
    /// Each case wraps only the owned count in its own color tag.
    /// </summary>
    public bool Info(ScrollRect parentScroll, ItemTableGenerate itemTable, BuildUpgradeWindow buildUpgradeWindow,  Sprite sprite,int haveNum,int needNum)
    {
        ParentScroll = parentScroll;
        ItemTable = itemTable;
        BuildUpgradeWindow = buildUpgradeWindow;
        Icon.sprite = sprite;
        if (haveNum >= needNum)
        {
            
            Text.text = string.Format("<color=#677120>{0}</color>/{1}",haveNum,needNum);
            return true;
        }
        else
        {
            Text.text = string.Format("<color=#DF5134>{0}</color>/{1}", haveNum, needNum);
            return false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OptState = OptState.Down;
        // Each press starts a new waiting coroutine. Any coroutine still waiting checks the
        // current OptState, not the state from its own press.
        StartCoroutine(OnLongPress(eventData));
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        OptState = OptState.None;
        BuildUpgradeWindow.HideTips();
    }
    public IEnumerator OnLongPress(PointerEventData eventData)
    {
        yield return new WaitForSeconds(0.25f);
        // Release sets None and drag sets Drag, so the tooltip appears only if the pointer is
        // still held down.
        if(OptState==OptState.Down)
        {
            Vector3 globalMousePos;
            // Maps the mouse position onto this cell's plane through the UI camera. If the mapping
            // fails, no tooltip is shown.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(this.transform as RectTransform, Input.mousePosition,
            GameManager.Instance.UICamera, out globalMousePos))
            {
                BuildUpgradeWindow.ShowTips(globalMousePos, ItemTable);
            }
            
           
                
        }
            
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Hiding the tooltip at drag start keeps a tooltip from a long press from staying on
        // screen while the list scrolls.
        BuildUpgradeWindow.HideTips();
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
