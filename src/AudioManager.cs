/*
 * Drives three FMOD Studio events: background music mixed from three layer weights, wind whose two
 * parameters drift at random, and a mower sound kept at the main camera. Start fetches each event
 * and its parameter handles, which the public methods then use. The mower plays only between
 * PlayMowerAudio and StopMowerAudio, tracked by a flag that Update reads each frame.
 */
using FMOD.Studio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static float defaultLayer1Percent = 1; // Only a public static cause it needs to be referenced before AudioManager is created.
    /// <summary>
    /// Left unset, these stay 0, so by default only layer 1 sounds.
    /// </summary>
    public static float defaultLayer2Percent;
    public static float defaultLayer3Percent;

    private EventInstance m_bgMusic;
    private ParameterInstance m_Layer1Percent;
    private ParameterInstance m_Layer2Percent;
    private ParameterInstance m_Layer3Percent;

    private EventInstance m_windAudio;
    private ParameterInstance m_windSpeed;
    private ParameterInstance m_windIntensity;

    private EventInstance m_mowAudio;
    private ParameterInstance m_mowAudioSpeed;
    /// <summary>
    /// Guards against starting or stopping the mower event twice, and tells Update whether to move
    /// it.
    /// </summary>
    private bool m_mowAudioPlaying = false;

    // Use this for initialization
    void Start()
    {
        // Sound initialization
        m_bgMusic = FMOD_StudioSystem.instance.GetEvent("event:/Music/bg_music");
        //parameter names
        m_bgMusic.getParameter("layer1", out m_Layer1Percent);
        m_bgMusic.getParameter("layer2", out m_Layer2Percent);
        m_bgMusic.getParameter("layer3", out m_Layer3Percent);

        m_Layer1Percent.setValue(defaultLayer1Percent);
        m_Layer2Percent.setValue(defaultLayer2Percent);
        m_Layer3Percent.setValue(defaultLayer3Percent);

        //play the music
        m_bgMusic.start();

        m_windAudio = FMOD_StudioSystem.instance.GetEvent("event:/SFX/wind");
        m_windAudio.getParameter("windSpeed", out m_windSpeed);
        m_windAudio.getParameter("windIntensity", out m_windIntensity);

        m_windAudio.start();
        // Each parameter gets its own endless chain of drift coroutines, so speed and intensity
        // move independently.
        StartCoroutine(VaryWindParam(m_windSpeed));
        StartCoroutine(VaryWindParam(m_windIntensity));

        m_mowAudio = FMOD_StudioSystem.instance.GetEvent("event:/SFX/mower");
        m_mowAudio.getParameter("speed", out m_mowAudioSpeed);
    }

    private void Update()
    {
        if (m_mowAudioPlaying)
            UpdatePosition(m_mowAudio, Camera.main.transform.position);
    }

    public void UpdateMusicLayerValues(float layer1Percent, float layer2Percent, float layer3Percent)
    {
        // The three weights must sum to 1 within 0.01, else the call is ignored: 0.5, 0.3, 0.2
        // applies, while 0.5, 0.5, 0.5 changes nothing.
        if (Mathf.Abs(layer1Percent + layer2Percent + layer3Percent - 1) < 0.01f)
        {
            m_Layer1Percent.setValue(layer1Percent);
            m_Layer2Percent.setValue(layer2Percent);
            m_Layer3Percent.setValue(layer3Percent);
        }
    }

    public void UpdateMowerBladeSpeed(float speed)
    {
        FMOD.Studio.UnityUtil.ERRCHECK(m_mowAudioSpeed.setValue(speed));
    }

    public void PlayMowerAudio()
    {
        if (!m_mowAudioPlaying)
        {
            UpdatePosition(m_mowAudio, Camera.main.transform.position);
            FMOD.Studio.UnityUtil.ERRCHECK(m_mowAudio.start());
            m_mowAudioPlaying = true;
        }
    }

    public void StopMowerAudio()
    {
        if (m_mowAudioPlaying)
        {
            FMOD.Studio.UnityUtil.ERRCHECK(m_mowAudio.stop(STOP_MODE.ALLOWFADEOUT));
            m_mowAudioPlaying = false;
        }
    }

    void UpdatePosition(EventInstance evnt, Vector3 newPosition)
    {
        FMOD.Studio.UnityUtil.ERRCHECK(evnt.set3DAttributes(UnityUtil.to3DAttributes(newPosition)));
    }

    IEnumerator VaryWindParam(ParameterInstance param)
    {
        float curVal;
        param.getValue(out curVal);
        // The int overload of Random.Range picks a whole-number target from 0 to 9; at 3 seconds
        // per unit, drifting from 2 to 7 takes 15 seconds.
        float end = Random.Range(0, 10);
        float dif = Mathf.Abs(curVal - end);
        float time = dif * 3;
        float t = 0;

        while (t < time)
        {
            // Lerping from the already updated value moves fast early and slows near the target.
            curVal = Mathf.Lerp(curVal, end, t / time);
            param.setValue(curVal);
            t += Time.deltaTime;
            yield return null;
        }

        // Starting a fresh coroutine with a new target keeps the wind varying for as long as this
        // object runs.
        StartCoroutine(VaryWindParam(param));
    }
}
