// Stand-in for the FMOD Studio API: events, banks and VCAs that hold their paths, parameters, volumes and playback state; no sound is played.
using System.Collections.Generic;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_EVENT_NOTFOUND,
        ERR_INVALID_HANDLE
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED
    }

    public struct EventDescription
    {
        internal string path;

        public RESULT getPath(out string path)
        {
            path = this.path;
            return this.path == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
    }

    internal sealed class EventState
    {
        public string Path;
        public bool Released;
        public PLAYBACK_STATE State = PLAYBACK_STATE.STOPPED;
        public readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
        public UnityEngine.Transform AttachedTo;
    }

    public struct EventInstance
    {
        internal EventState state;

        internal EventInstance(string path)
        {
            state = new EventState { Path = path };
        }

        public bool isValid()
        {
            return state != null && !state.Released;
        }

        public RESULT start()
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.State = PLAYBACK_STATE.PLAYING;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.State = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.Released = true;
            return RESULT.OK;
        }

        public RESULT setParameterByName(string name, float value, bool ignoreSeekSpeed = false)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.Parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getDescription(out EventDescription description)
        {
            description = new EventDescription { path = isValid() ? state.Path : null };
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE playbackState)
        {
            playbackState = isValid() ? state.State : PLAYBACK_STATE.STOPPED;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }

    internal sealed class VcaState
    {
        public string Path;
        public float Volume = 1f;
    }

    public struct VCA
    {
        internal VcaState state;

        public RESULT getPath(out string path)
        {
            path = state?.Path;
            return state == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT setVolume(float volume)
        {
            if (state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.Volume = volume;
            return RESULT.OK;
        }

        public RESULT getVolume(out float volume, out float finalVolume)
        {
            volume = finalVolume = state == null ? 0f : state.Volume;
            return state == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
    }

    // A bank lists every VCA created so far through RuntimeManager.GetVCA.
    public struct Bank
    {
        internal List<VCA> vcas;

        public RESULT getVCAList(out VCA[] array)
        {
            array = vcas == null ? new VCA[0] : vcas.ToArray();
            return RESULT.OK;
        }

        public RESULT getVCACount(out int count)
        {
            count = vcas == null ? 0 : vcas.Count;
            return RESULT.OK;
        }
    }

    // The Studio system: any non-empty event path resolves; global parameters are held by name.
    public sealed class StudioSystem
    {
        internal readonly Dictionary<string, VCA> vcas = new Dictionary<string, VCA>();
        internal readonly List<VCA> vcaList = new List<VCA>();
        internal readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public RESULT getEvent(string path, out EventDescription description)
        {
            description = new EventDescription { path = string.IsNullOrEmpty(path) ? null : path };
            return description.path == null ? RESULT.ERR_EVENT_NOTFOUND : RESULT.OK;
        }

        public RESULT getBank(string path, out Bank bank)
        {
            bank = new Bank { vcas = vcaList };
            return RESULT.OK;
        }

        public RESULT setParameterByName(string name, float value, bool ignoreSeekSpeed = false)
        {
            parameters[name] = value;
            return RESULT.OK;
        }
    }
}
