/*
 * Debug panel that shows the player's speed and damage from improvements each frame and lets
 * sliders set the speed and damage improvement levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugImpro : MonoBehaviour
{

    Player player;

    public Slider sliderBody;
    public Slider sliderFL;
    public Slider sliderHL;
    public Slider sliderSpeed;
    public Slider sliderDamage;
    public Text txtDebugSpeedDamage;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    void Update()
    {
        // Skips the text update when no player was found in Start.
        if (player != null)
        {
            txtDebugSpeedDamage.text = "Speed: " + player.GetSpeedFromImprove() + "\nDamage: " + player.GetDamageFromImprove();
        }
    }

    public void ChangeBody()
    {
    }

    public void ChangeFL()
    {
    }

    public void ChangeHL()
    {
    }

    public void ChangeSpeed()
    {
        // The slider value is truncated to an int, so 2.7 sets level 2.
        player.ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Speed, (int)sliderSpeed.value);
    }

    public void ChangeDamage()
    {
        player.ImproveParam.SetImproveParam(ImproveParams.ImproveParamTypes.Damage, (int)sliderDamage.value);
    }

}
