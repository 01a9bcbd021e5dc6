/*
 * Holds a numeric setting that UI buttons step up or down, and shows it as a plain number or as
 * minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingFunction : MonoBehaviour {

	public List<Vector2> incrementThresholds;
	public int defaultValue;
	public int minimumValue;
	private float currentValue;
	public bool translateToTime;
	public Text valueDisplay;

	void Start()
	{
		currentValue = defaultValue;
		WriteOnTextBox ();
	}

	public void IncrementValue(bool positiveValue)
	{
		// Decrements stop at minimumValue, and the result is clamped to it.
		if ((!positiveValue) && (currentValue <= minimumValue))
			return;
        
		if (positiveValue)
			currentValue += incrementThresholds[0].y;
		else
			currentValue = Mathf.Max(currentValue - incrementThresholds[0].y, minimumValue);

		WriteOnTextBox ();
	}

	public float GetCurrentValue()
	{
		return currentValue;
	}

	private void WriteOnTextBox()
	{
		if (translateToTime)
		{
			valueDisplay.text = ConvertToTime ();
		}
		else
		{
			valueDisplay.text = currentValue.ToString ();
		}
	}

	private string ConvertToTime()
	{
		string time = string.Empty;

		if (currentValue >= 60)
			time += Mathf.FloorToInt(currentValue / 60).ToString();
		else {
			time += "0";
		}

		time += ":";
		
		if (currentValue % 60 < 10)
			time += "0";

		// 125 gives 2:05, and 45 gives 0:45.
		time += (currentValue % 60).ToString ();

		return time;
	}
}
