// Not a Unity type: the host's view of an object, in words, since the engine stand-in draws nothing.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // What a renderer would show of the object: its active parts by path, each with what is drawn of it (material
        // names and the values set on them, then after a bar those of its property blocks; a line's length; the clip or
        // animator state it plays and the animator's parameters; its text; particles that emit, with a colour or
        // lifetime of their own; a light; a camera's image effects and how far it is moved off its mount; a scale).
        public static string Describe(GameObject root)
        {
            var parts = new List<string>();
            Describe(root.transform, "", parts);
            return string.Join(", ", parts);
        }

        static void Describe(Transform t, string path, List<string> parts)
        {
            var drawn = new List<string>();
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is Renderer r && r.enabled)
                {
                    drawn.AddRange(r.sharedMaterials.Where(m => m != null).Select(m => (m.name + " " + Values(m.props)).Trim()));
                    drawn.AddRange(r.blocks.Values.Select(b => "| " + Values(b)));
                    if (r is LineRenderer line && line.points.Length > 1)
                    {
                        drawn.Add("line " + Format(Vector3.Distance(line.points[0], line.points[line.points.Length - 1])));
                    }
                }
                else if (c is Animation a && a.playing != null)
                {
                    drawn.Add(a.playing.name);
                }
                else if (c is Animator animator)
                {
                    if (animator.current.TryGetValue(0, out int state))
                    {
                        float time = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                        drawn.Add((Animator.NameOf(state) ?? state.ToString()) + (time != 0f ? "@" + Format(time) : ""));
                    }
                    drawn.AddRange(animator.Values().Select(v => v.Key + "=" + Format(v.Value)));
                }
                else if (c is TextMesh text && !string.IsNullOrEmpty(text.text))
                {
                    drawn.Add("\"" + text.text + "\"");
                }
                else if (c is ParticleSystem particles && particles.enableEmission)
                {
                    Color color = particles.main.startColor.color;
                    drawn.Add("emitting" + (color != Color.white ? " " + Format(color) : "") + (particles.startLifetime != 5f ? " " + Format(particles.startLifetime) + "s" : ""));
                }
                else if (c is Light light && light.enabled)
                {
                    drawn.Add("light");
                }
                else if (c is Camera && Format(t.localPosition.magnitude) != "0")
                {
                    drawn.Add("moved " + Format(t.localPosition.magnitude));
                }
                else if (c is Behaviour effect && effect.enabled && c.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                {
                    drawn.Add(c.GetType().Name);
                }
            }
            if (t.localScale != Vector3.one)
            {
                drawn.Add("scale " + Format(t.localScale.x) + " " + Format(t.localScale.y) + " " + Format(t.localScale.z));
            }
            drawn.RemoveAll(string.IsNullOrEmpty);
            if (path.Length > 0 || drawn.Count > 0)
            {
                parts.Add(path + (drawn.Count > 0 ? "(" + string.Join(" ", drawn) + ")" : ""));
            }
            foreach (Transform child in t.m_Children)
            {
                if (child.m_GameObject.activeSelf)
                {
                    Describe(child, path.Length > 0 ? path + "/" + child.name : child.name, parts);
                }
            }
        }

        static string Values(MaterialPropertyBlock block)
        {
            return string.Join(" ", block.values.Select(kv => Shader.NameOf(kv.Key) + "=" + Format(kv.Value)));
        }

        static string Format(object value)
        {
            return value is Color c ? "#" + ColorUtility.ToHtmlStringRGBA(c)
                : value is float f ? f.ToString("0.#", CultureInfo.InvariantCulture)
                : value is Object o ? o.name
                : System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
