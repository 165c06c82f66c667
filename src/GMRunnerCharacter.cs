/*
 * Controls the player sprite in a three-lane runner. A swipe reparents it to the neighbouring lane
 * transform and tweens it to that lane's local x of 0. Hitting an obstacle or crossing costs score
 * and speed and starts invincibility, and pickups apply score, speed or invincibility. init must
 * be called first, since Update does nothing until a context is set. Invincibility lasts 3 seconds
 * from the frame Update first sees the flag, and the sprite's alpha blinks during that time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GMRunnerCharacter : MonoBehaviour
{
    GMRunnerContext context;

    List <Transform> charaPositionList;

    bool isAlphaAction = false;

    private void Start()
    {
    }

    private void Update()
    {
        if (context == null)
        {
            return;
        }

        // isAlphaAction ensures that only one blink chain and one 3-second timer start per spell
        // of invincibility.
        if (context.character.isInvincible && !isAlphaAction)
        {
            isAlphaAction = true;
            StartInvinsibleAnimation();

            // After 3 seconds this clears both the flag and the guard, so a later hit can start a
            // new spell.
            CustomInvoke(() =>
            {
                context.character.isInvincible = false;
                isAlphaAction = false;

            }, 3.0f);
        }
    }

    public void init(GMRunnerContext context, List<Transform> charaPositionList)
    {
        this.context = context;
        context.character.isInvincible = false;
        this.charaPositionList = charaPositionList;
    }

    private void StartInvinsibleAnimation()
    {
        Color col = GetComponent<SpriteRenderer>().color;
        if (context.character.isInvincible)
        {
            // Alpha alternates between 0.2 and 0.7 every 0.3 s; any other starting alpha goes to
            // 0.2 first. The chain ends by restoring alpha to 1 once the flag is clear.
            col.a = col.a == 0.2f ? 0.7f : 0.2f;
            CustomInvoke(StartInvinsibleAnimation, 0.3f);
        }
        else
        {
            col.a = 1.0f;
        }
        GetComponent<SpriteRenderer>().color = col;
    }

    public void CharaSwipe(bool isLeft)
    {
        int position = context.character.position;
        // Lanes are 0 to 2, so a swipe off either edge is ignored.
        if (isLeft && position == 0 || !(isLeft) && position == 2)
        {
            return;
        }

        Action callback = () =>
        {
            context.character.isMove = false;
        };

        // The object is reparented before the tween, so tweening local x to 0 centres it in the
        // new lane.
        this.transform.parent = isLeft ? charaPositionList[position - 1] : charaPositionList[position + 1];
        // isMove stays true until the tween's oncomplete, which is looked up by method name on
        // this GameObject.
        context.character.isMove = true;
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.15f, "islocal", true, "oncomplete", callback.Method.Name, "oncompletetarget", gameObject));
        // The lane index is updated at once, before the tween ends.
        context.character.position = isLeft ? position - 1 : position + 1;
    }

    private void OnTriggerEnter(Collider other)
    {
   
        Debug.Log(other.name);

        GMIdentifier identifier = other.gameObject.GetComponent<GMIdentifier>();

        // Check collision
        if (identifier.ID == (int)GMRunnerConstant.FIELD_OBJECT.OBSTACLE || identifier.ID == (int)GMRunnerConstant.FIELD_OBJECT.CROSSING)
        {
            // While invincible, a hit is ignored entirely and the obstacle is left in place.
            if (context.character.isInvincible)
            {
                return;
            }

            // Speed drops by 0.01 only if it stays above base speed. With speed 0.035 and base
            // 0.03, 0.025 is not above the base, so speed is unchanged.
            if (context.gameStatus.speed - 0.01f > context.GetBaseSpeed())
            {
                context.gameStatus.speed -= 0.01f;
            }
            context.gameStatus.CalculationScore(10, false);
            context.character.isInvincible = true;

            // Crossings are not destroyed; only obstacles are.
            if(identifier.ID == (int)GMRunnerConstant.FIELD_OBJECT.CROSSING){
                return;
            }

            Destroy(other.gameObject);
        }
        // Check get item
        else if (identifier.ID == (int)GMRunnerConstant.FIELD_OBJECT.ITEM)
        {
            ItemEffectGrant(other.gameObject.GetComponent<GMRunnerItem>().item, other.gameObject);
        }
    }

    private void ItemEffectGrant(GMRunnerConstant.ITEM item, GameObject target)
    {

        switch (item)
        {
            case GMRunnerConstant.ITEM.COIN:
                context.gameStatus.CalculationScore(target.GetComponent<GMRunnerItem>().GetScore(), true);
                break;
            case GMRunnerConstant.ITEM.SPEED_UP:
                // A speed-up applies only if the result stays within max speed. With speed 0.09, a
                // 0.02 boost gives 0.11, which exceeds 0.1, so it is ignored.
                if (context.gameStatus.speed + target.GetComponent<GMRunnerItem>().GetSpeedUP() <= context.GetMaxSpeed())
                {
                    context.gameStatus.speed += target.GetComponent<GMRunnerItem>().GetSpeedUP();
                }
                break;
            case GMRunnerConstant.ITEM.INVINSIBLE:
                context.character.isInvincible = true;
                break;
        }

        // The item is destroyed whether or not its effect applied.
        Destroy(target);
    }

    private void CustomInvoke(Action callback, float time)
    {
        // MonoBehaviour.Invoke schedules a method on this component by name; the delegate object
        // itself is never called.
        Invoke(callback.Method.Name, time);
    }

    public void OnDestroy()
    {
        // Stops any lane tween still running on this object.
        iTween.Stop(gameObject);
    }

}
