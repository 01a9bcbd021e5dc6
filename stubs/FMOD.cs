// Stand-in for FMOD Studio and its Unity integration: it makes no sound, but keeps each event made,
// whether it plays, its parameter values and its 3-D position, so the game's audio can be read back.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_PARAM
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    public struct ATTRIBUTES_3D
    {
        public Vector3 position;
    }

    public class ParameterInstance
    {
        private float value;

        public RESULT setValue(float value)
        {
            this.value = value;
            return RESULT.OK;
        }

        public RESULT getValue(out float value)
        {
            value = this.value;
            return RESULT.OK;
        }
    }

    public class EventInstance
    {
        public readonly string path;
        public bool playing;
        public Vector3 position;
        public readonly Dictionary<string, ParameterInstance> parameters = new Dictionary<string, ParameterInstance>();

        public EventInstance(string path) { this.path = path; }

        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            // An unknown name gets a new parameter and OK here, whereas FMOD reports an error for
            // a parameter the event lacks.
            if (!parameters.TryGetValue(name, out instance))
                parameters[name] = instance = new ParameterInstance();
            return RESULT.OK;
        }

        public RESULT start()
        {
            playing = true;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            // The mode is ignored: playing turns false at once, whereas FMOD's ALLOWFADEOUT lets
            // the event fade out first.
            playing = false;
            return RESULT.OK;
        }

        public RESULT set3DAttributes(ATTRIBUTES_3D attributes)
        {
            position = attributes.position;
            return RESULT.OK;
        }
    }

    public static class UnityUtil
    {
        public static void ERRCHECK(RESULT result)
        {
            if (result != RESULT.OK)
                Debug.Log("FMOD error: " + result);
        }

        public static ATTRIBUTES_3D to3DAttributes(Vector3 position)
        {
            return new ATTRIBUTES_3D { position = position };
        }
    }
}

public class FMOD_StudioSystem
{
    public static FMOD_StudioSystem instance = new FMOD_StudioSystem();

    public readonly List<FMOD.Studio.EventInstance> events = new List<FMOD.Studio.EventInstance>();

    public FMOD.Studio.EventInstance GetEvent(string path)
    {
        FMOD.Studio.EventInstance e = new FMOD.Studio.EventInstance(path);
        events.Add(e);
        return e;
    }

    public void PlayOneShot(string path, Vector3 position)
    {
        FMOD.Studio.EventInstance e = GetEvent(path);
        e.set3DAttributes(FMOD.Studio.UnityUtil.to3DAttributes(position));
        e.start();
    }
}
