// Stand-in for FMOD's Unity integration: RuntimeManager over the held Studio state, the listener component and the bus exception.
using System;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static StudioSystem StudioSystem { get; } = new StudioSystem();

        public static VCA GetVCA(string path)
        {
            if (!StudioSystem.vcas.TryGetValue(path, out VCA vca))
            {
                vca = new VCA { state = new VcaState { Path = path } };
                StudioSystem.vcas[path] = vca;
                StudioSystem.vcaList.Add(vca);
            }
            return vca;
        }

        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance(path);
        }

        public static void PlayOneShot(string path, Vector3 position = default(Vector3))
        {
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidbody)
        {
            if (instance.isValid())
            {
                instance.state.AttachedTo = transform;
            }
        }

        public static void DetachInstanceFromGameObject(EventInstance instance)
        {
            if (instance.state != null)
            {
                instance.state.AttachedTo = null;
            }
        }
    }

    public class StudioListener : MonoBehaviour
    {
    }

    public class BusNotFoundException : Exception
    {
        public BusNotFoundException(string path) : base("FMOD bus not found: " + path)
        {
        }
    }
}
