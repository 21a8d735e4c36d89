/*
 * Floating damage label handed out by HudText. initHud shows it at a fixed offset and restarts its
 * animation. Update then moves it upward until its timer ends and returns it to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    private float speed = 1.5f;//血量上浮速度
    private float time = 0.8f;//血量滞留时间


    private float timer;
    public Animator animator;
    public Text text;
    private void Update()
    {
        Scroll();
    }

    /// <summary>
    /// Shows the value with a minus sign, e.g. 25 becomes "-25".
    /// </summary>
    public void setText(int HUD)
    {
        text.text = "-"+ HUD.ToString();
    }

    public void initHud(Vector3 pos)
    {
        this.gameObject.active = true;
        time = 1;
        animator.Play("HUDAnimation");//防止出现问题
        transform.localPosition = new Vector3(0f, 175f, 0f);
    }
    private void Scroll()
    {
        if (time <= 0)
            return;
        transform.Translate(Vector3.up * speed * Time.deltaTime);
        time -= Time.deltaTime;
        if (time <= 0 && HudText.Instance)
        {
            HudText.Instance.pushPoolLand(this);
        }
    }
}
