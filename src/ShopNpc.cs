/*
 * Shop NPC that reacts to how far away the Player-tagged object is. Within 7 units it shows its
 * name label and greets once per approach through the RefreshShopDialog event. There, a click also
 * anchors the build tips panel to its "toggle" child; farther away, a click only posts a
 * notification. The greeting bubble hides once timer drops below zero. The handler is added in
 * OnEnable and removed in OnDisable, so a disabled NPC stops receiving it.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class ShopNpc : MonoBehaviour
{
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Dialog;
    [SerializeField]
    private GameObject DialogObj;

    /// <summary>
    /// Seconds the greeting bubble stays up. Update hides the bubble once this goes negative and
    /// refills it on each approach.
    /// </summary>
    float timer = 2.5f;
    /// <summary>
    /// Set after greeting and cleared when the player leaves range, so each new approach greets
    /// once.
    /// </summary>
    private bool isShowDialog;

    void Start()
    {
        if (Name != null)
        {
            Name.text = GameManager.Instance.GetLanguageByString("ShopNpc_10001");
        }
        DialogObj.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        GlobalEvent.AddEvent(UIEventType.RefreshShopDialog, RefreshShopDialog);
    }
    void OnDisable()
    {
        GlobalEvent.RemoveEvent(UIEventType.RefreshShopDialog, RefreshShopDialog);
    }
    /// <summary>
    /// Shows the bubble with the DiaD_20025 line; the countdown in Update hides it again.
    /// </summary>
    private void RefreshShopDialog(object[] args)
    {
        DialogObj.gameObject.SetActive(true);
        Dialog.text = GameManager.Instance.GetLanguageByString("DiaD_20025");
    }
    private GameObject tipsPosObj;

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            DialogObj.gameObject.SetActive(false);
        }
        // The player is looked up by tag every frame, and the 7-unit radius switches between near
        // and far behaviour.
        if (Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Player").transform.position) < 7)
        {
            Name.gameObject.SetActive(true);

            if (!isShowDialog)
            {
                timer = 2.5f;
                GlobalEvent.DispatchEvent(UIEventType.RefreshShopDialog);
                isShowDialog = true;
            }
            if (Input.GetMouseButtonDown(0))
            {
                foreach (var item in RaycastAll())
                {
                    if (item.transform.CompareTag("ShopNPC"))
                    {
                        // Acts only when CheckUiObject reports nothing blocking. The toggle child
                        // then becomes the anchor that the tips panel follows below.
                        if (CheckUiObject() == false)
                        {
                            GameManager.Instance.Buildinfo = null;

                            GameObject toggle = transform.Find("toggle").gameObject;
                            tipsPosObj = toggle;

                        }

                    }
                }
            }

            // Converts the anchor's world position to screen space with the main camera, then into
            // the local space of the panel's parent using the UI camera. This keeps the panel over
            // the NPC every frame.
            if ((bool)GameManager.Instance.BuildTipsParent && (bool)tipsPosObj)
            {

                Vector2 vector2 = Vector2.zero;
                Vector2 vector1 = UnityEngine.Camera.main.WorldToScreenPoint(tipsPosObj.transform.position);

                RectTransformUtility.ScreenPointToLocalPointInRectangle(GameManager.Instance.BuildTipsParent.transform.parent.GetComponent<RectTransform>(), vector1, GameManager.Instance.UICamera, out vector2);
                GameManager.Instance.BuildTipsParent.GetComponent<RectTransform>().anchoredPosition3D = vector2;
            }
        }
        else
        {
            Name.gameObject.SetActive(false);
            if (Input.GetMouseButtonDown(0))
            {
                foreach (var item in RaycastAll())
                {
                    if (item.transform.CompareTag("ShopNPC"))
                    {
                        if (CheckUiObject() == false)
                        {
                            GameManager.Instance.Buildinfo = null;
                            // Out of range, a click only shows the Shop_10001 notification for 1.8
                            // seconds.
                            GUIData.AddNotifyData(GameManager.Instance.GetLanguageByString("Shop_10001"), 1.8f,false);
                        }
                    }
                }
            }
            // Leaving range drops the anchor, so the panel stops following the NPC.
            if ((bool)GameManager.Instance.BuildTipsParent && (bool)tipsPosObj)
            {
                tipsPosObj = null;
            }

            isShowDialog = false;
        }
    }

    private UnityEngine.RaycastHit[] RaycastAll()
    {
        Vector2 vector2 = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
        Vector3 point = new Vector3(vector2.x, vector2.y, 0.0f);
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(point);
        return Physics.RaycastAll(ray);
    }

    private UnityEngine.RaycastHit Raycast()
    {
        Vector2 vector2 = Input.GetTouch(0).position;
        Vector3 point = new Vector3(vector2.x, vector2.y, 0.0f);
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(point);
        RaycastHit hitInfo;
        Physics.Raycast(ray, out hitInfo);
        return hitInfo;
    }

    bool isOnUI;
    /// <summary>
    /// Returns true when touch 0 began over a UI element, or when a 2D collider tagged ShopNPC lies
    /// under the mouse position. The 2D raycast with a zero direction only tests that one point.
    /// </summary>
    private bool CheckUiObject()
    {
        isOnUI = false;
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)))
        {
            if (Input.touchCount > 0)
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                { isOnUI = true; }
            }
            else { isOnUI = false; }
        }
        UnityEngine.RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.CompareTag("ShopNPC"))
            {
                isOnUI = true;
            }
        }
        return isOnUI;
    }
}
