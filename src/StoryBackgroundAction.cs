/*
 * Fades the target's UI Image to opaque in 0.05 alpha steps every 0.05 seconds, and can fade it
 * back down before deactivating the target. ChangeBackground must run first: it activates this
 * object, defaults the target to itself, caches the Image both fades use and starts the fade-in.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class StoryBackgroundAction : MonoBehaviour
{
    [SerializeField] GameObject actionTarget;
    Image targetImage;

    enum Fade
    {
        IN=0,
        OUT=1
    }

    float alphaCount;

    public void ChangeBackground(string changeImage)
    {
        gameObject.SetActive(true);

        if (actionTarget == null) actionTarget = gameObject;

        targetImage = actionTarget.GetComponent<Image>();

        FadeInAction();

    }

    public void FadeInAction()
    {
        if(alphaCount<1)
        {
            // From alpha 0 this takes 20 steps, about one second.
            alphaCount += 0.05f;

            targetImage.color = new Color(targetImage.color.r , targetImage.color.g, targetImage.color.b , alphaCount);

            CastomInvoke(FadeInAction , 0.05f );

        }
        else
        {
            alphaCount = 1;
            OnFadeInEnd();
        }
    }

    public void FadeOut()
    {
        if (alphaCount >= 0) // -1ずれているので注意
        {
            alphaCount -= 0.05f;

            targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, alphaCount);

            CastomInvoke(FadeOut, 0.05f);

        }
        else
        {
            alphaCount = 0;
            OnFadeOutaEnd();
        }
    }

    void ValueChange(float value)
    {


    }

    public void OnFadeInEnd()
    {

    }

    public void OnFadeOutaEnd()
    {
        actionTarget.SetActive(false);
    }

    void CastomInvoke(Action call, float time)
    {
        // Invoke schedules by method name, so call must be a method of this class.
        Invoke(call.Method.Name, time);
    }
}
