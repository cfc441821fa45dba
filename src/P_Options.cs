/*
 * Lets the player set volume and graphics quality with two sliders and toggle fullscreen. Both
 * slider values are saved to PlayerPrefs on every change and loaded back in Start. Start then
 * applies them directly, so the labels and settings match the stored values.
 */
using UnityEngine;

public class P_Options : GuiALRORIO<P_Options>
{
    

    [TooltipAttribute("This is the label for Quality")]
    [SerializeField]
    private UILabel _qualityLabel;

    [TooltipAttribute("This is the actual slider for quality")]
    [SerializeField]
    private UISlider _qualitySlider;

    [TooltipAttribute("this is the label for the quality slider")]
    [SerializeField]
    private UILabel _qualitySliderLabel;

    [TooltipAttribute("This is the label for volume")]
    [SerializeField]
    private UILabel _volumeLabel;

    [TooltipAttribute("This is the slider for volume")]
    [SerializeField]
    private UISlider _volumeSlider;

    [TooltipAttribute("This is the label for the volume slider"), SerializeField]
    private UILabel _volumeSliderLabel;
    
	private void Start()
	{
		// This line sets the quality to level 4 for desktop
		QualitySettings.SetQualityLevel(4);
		
		_volumeSlider.onChange.Add(new EventDelegate(OnVolumeSliderChange));
		_qualitySlider.onChange.Add(new EventDelegate(OnQualitySliderChange));

		// On first run the defaults are full volume and a stored quality value of 6.
		_volumeSlider.value = PlayerPrefs.GetFloat("Volume", 1f);
		_qualitySlider.value = PlayerPrefs.GetFloat("Quality", 6f);

	    // The quality call runs after the fixed level set above, so the slider's level is the one
	    // that stays in effect.
	    OnVolumeSliderChange();
		OnQualitySliderChange();
		
	}

    public void ToggleFullscreen()
    {
        if (Screen.fullScreen)
        {
            // Leaving fullscreen always drops to an 800 by 600 window; entering it uses the
            // current desktop resolution and refresh rate.
            Screen.SetResolution(800, 600, false);
        }
        else
        {
            var resolution = Screen.currentResolution;
            Screen.SetResolution(resolution.width, resolution.height, true, resolution.refreshRate);
        }
    }

    public void OnVolumeSliderChange()
    {
        // A value of 0.456 shows "46", and exactly 0 shows "Off".
        _volumeSliderLabel.text = _volumeSlider.value > 0 ? Mathf.RoundToInt(_volumeSlider.value * 100).ToString() : "Off";
        AudioListener.volume = _volumeSlider.value;
        PlayerPrefs.SetFloat("Volume", _volumeSlider.value);
    }

    public void OnQualitySliderChange()
    {
        // Maps the 0 to 1 slider onto a step index: with 6 steps, a value of 0.6 gives round(3.0)
        // = 3, labelled "4" because the label counts from 1.
        int qualityStep = Mathf.RoundToInt(_qualitySlider.value * (_qualitySlider.numberOfSteps - 1));
        _qualitySliderLabel.text = (qualityStep + 1).ToString();
        QualitySettings.SetQualityLevel(qualityStep);

        PlayerPrefs.SetFloat("Quality", _qualitySlider.value);

    }

	public void Back()
	{
		ALRORIOSingleton<GuiManager>.I.GoBack();
	}
}
