/*
 * Brings in the ground UI one frame after start, brings in the other view's UI when the view
 * toggles, and quits or loads scenes by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Manager : MonoBehaviour {

	public UIAnimScript groundUI;
    public UIAnimScript skyUI;

	void Start ()
    {
		StartCoroutine ("StartGroundEntry");
	}

	void InactivityCoroutine()
    {

	}

	IEnumerator StartGroundEntry()
    {
		yield return null;

        groundUI.PlayerStopedInteraction (false);
	}

    public void ToggleView(bool fromGround)
    {
        Debug.Log("UI_Manager.cs: The camera should change right now");
		// Leaving the ground brings in the sky UI; otherwise the ground UI comes in.
		if (fromGround) {
			StartCoroutine(DisplayUICoroutine(skyUI));
		} else {
			StartCoroutine(DisplayUICoroutine(groundUI));
		}

    }

	IEnumerator DisplayUICoroutine(UIAnimScript animScript)
	{
		yield return null;
        animScript.BringInUI();
	}

    public void QuitGame()
    {
        Application.Quit();
    }

    public void QuitToMenu()
    {
        // Loads build index 0 here, and index 1 on Restart.
        Application.LoadLevel(0);
    }

    public void Restart()
    {
        Application.LoadLevel(1);
    }
}
