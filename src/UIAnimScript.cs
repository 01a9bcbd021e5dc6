/*
 * Slides listed UI elements between start and end anchored positions with cubic easing. Start
 * places them at their start positions. Bringing in moves them to their end positions and removing
 * moves them back, each through its own coroutine that interpolates every frame for animTime
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UIAnimElement
{
    public RectTransform objectToMove;
    public Vector2 startPosition;
    public Vector2 endPosition;
	/// <summary>
	/// Togglable elements stay put when an animation runs with hasAnchors true.
	/// </summary>
	public bool togglable;
}

public class UIAnimScript : MonoBehaviour {

    public List<UIAnimElement> animatedObjects;

    public float animTime;

    private void SetFinalPositions()
    {
        foreach(UIAnimElement obj in animatedObjects)
        {
            obj.objectToMove.anchoredPosition = obj.endPosition;
        }
    }

    void Start()
    {
        foreach (UIAnimElement obj in animatedObjects)
        {
            obj.objectToMove.anchoredPosition = obj.startPosition;
        }
    }

    public void BringInUI()
    {
        StartCoroutine(BringInMissingUICoroutine(false));
    }

	public void PlayerStopedInteraction(bool hasAnchors)
	{
		StartCoroutine (BringInMissingUI (hasAnchors));
	}

    /// <summary>
    /// Delays the animation by one frame.
    /// </summary>
    private IEnumerator BringInMissingUI(bool hasAnchors)
    {
        yield return null;

        StartCoroutine(BringInMissingUICoroutine(hasAnchors));
    }

    private IEnumerator BringInMissingUICoroutine(bool hasAnchors)
    {
        float timePassed = 0;

        do
        {
            yield return null;
            timePassed += Time.deltaTime;

            // Goes from 1 to 0, so elements stay near start at first: halfway through, 1 - 0.5³ =
            // 0.875 of the way from end to start.
            float animTransition = (1 - Mathf.Pow(timePassed / animTime, 3));

            AnimateUI(animTransition, hasAnchors);
        } while (timePassed < animTime);
    }

    private IEnumerator RemoveUICoroutine(bool hasAnchors)
    {
        float timePassed = 0;

        do
        {
            yield return null;
            timePassed += Time.deltaTime;

            float animTransition = Mathf.Pow(timePassed / animTime, 3);

            AnimateUI(animTransition, hasAnchors);
        } while (timePassed < animTime);
    }

    private void AnimateUI(float animTransition, bool hasAnchors)
    {
        foreach (UIAnimElement obj in animatedObjects)
        {
			if (hasAnchors && obj.togglable)
				continue;
			
            // Vector2.Lerp clamps its factor, so an overshoot on the last frame lands exactly on
            // the end or start position.
            obj.objectToMove.anchoredPosition = Vector2.Lerp(obj.endPosition, obj.startPosition, animTransition);
        }
    }

    public void GetRidOfUI(bool hasAnchors)
    {
        StartCoroutine(RemoveUICoroutine(hasAnchors));
    }
}
