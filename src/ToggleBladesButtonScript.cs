using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flips cutting on the scene's BladeController, and shows bladesOffIcon while cutting is on and
/// bladesOnIcon while it is off.
/// </summary>
public class ToggleBladesButtonScript : MonoBehaviour {

    public Sprite bladesOnIcon;
    public Sprite bladesOffIcon;

    private Image source;

    private BladeController bc;

    public ToggleBladesButtonScript()
    {
        
    }
    // Use this for initialization
    void Start () {
        source = GetComponent<Image>();

        source.sprite = bladesOnIcon;

        // Found before UpdateSprite runs, since that reads its cuttingEnabled flag.
        bc = FindObjectOfType<BladeController>();

        UpdateSprite();
	}

    public void ToggleBlades()
    {
        bc.cuttingEnabled = !bc.cuttingEnabled;
        UpdateSprite();
    }

    void UpdateSprite()
    {
        if (bc.cuttingEnabled)
            source.sprite = bladesOffIcon;
        else
            source.sprite = bladesOnIcon;
    }
}
