/*
 * Relays animation event calls from a model to the Enemy or PlayerController on this object or a
 * parent. The attack and player-finish relays fire on every call. Each other relay fires only once
 * for the component's lifetime, because its private flag is cleared after use and nothing here
 * sets it again.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour
{
    bool IsEventAttack = true;
    bool IsEventAssassination = true;
    bool IsEventAssassinationEffect = true;
    bool IsEventAssassinationFinish = true;
    bool IsEventCameraMoveFinish = true;

    public void OnEventAttack()
    {
        if (IsEventAttack)
        {
            GetComponentInParent<Enemy>().OnEventAttack();
        }
    }

    public void OnEventAssassination()
    {
        if (IsEventAssassination)
        {
            // The assassination event ends the enemy's side of the kill through
            // Enemy.OnEventAssassinationFinish.
            GetComponentInParent<Enemy>().OnEventAssassinationFinish();
            IsEventAssassination = false;
        }
    }

    public void OnEventAssassinationEffect()
    {
        if (IsEventAssassinationEffect)
        {
            GetComponentInParent<Enemy>().OnEventAssassinationEffect();
            IsEventAssassinationEffect = false;
        }
    }

    public void OnEventAssassinationFinish()
    {
        GetComponentInParent<PlayerController>().OnEventAssassinationFinish();
    }

    public void OnEventCameraMoveFinish()
    {
        if (IsEventCameraMoveFinish)
        {
            // Opens the stage panel through its Animator trigger, but only if an object named
            // Panel_Stage exists.
            GameObject panel = GameObject.Find("Panel_Stage");
            if (panel)
            {
                panel.GetComponent<Animator>().SetTrigger("Open");
            }

            IsEventCameraMoveFinish = false;
        }

    }
}
