// Instantiate's copier: clones an object tree and its components' serialized fields, remapping references inside the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (srcGo == null)
            {
                Object copy = original is Material material ? new Material(material) : New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.m_Name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    Engine.SendLifecycle(copy, "Awake");
                    Engine.SendLifecycle(copy, "OnEnable");
                }
                return copy;
            }
            Transform st = srcGo.transform;
            GameObject root = Build(srcGo, map);
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            root.m_Name = srcGo.m_Name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (position.HasValue)
                {
                    rt.position = position.Value;
                    rt.rotation = rotation.Value;
                }
                else if (worldStays)
                {
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                }
            }
            else if (position.HasValue)
            {
                rt.m_LocalPosition = position.Value;
                rt.m_LocalRotation = Quaternion.Normalize(rotation.Value);
            }
            else
            {
                rt.m_LocalPosition = st.position;
                rt.m_LocalRotation = st.rotation;
            }
            if (parent == null || !parent.gameObject.m_IsAsset) Engine.Activate(root);
            return map[original];
        }

        static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name, true) { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer, isStatic = src.isStatic, hideFlags = src.hideFlags };
            map[src] = go;
            Transform s = src.m_Transform, t = go.m_Transform;
            map[s] = t;
            t.m_LocalPosition = s.m_LocalPosition;
            t.m_LocalRotation = s.m_LocalRotation;
            t.m_LocalScale = s.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)New(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (copy is MonoBehaviour mb) Engine.ComponentAdded(mb);
                map[c] = copy;
            }
            foreach (Transform child in s.m_Children)
            {
                if (child.m_Destroyed) continue;
                Transform ct = Build(child.m_GameObject, map).m_Transform;
                ct.m_Parent = t;
                t.m_Children.Add(ct);
            }
            return go;
        }

        static Object New(Type type)
        {
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return (Object)RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // Engine-side fields (declared in this assembly) are all copied; the game's fields follow Unity's serialization rules.
        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] r)) return r;
                var l = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(CompilerGeneratedAttribute), false) && t.Assembly != engine) continue;
                        if (t.Assembly == engine ? !f.IsInitOnly : Serialized(f)) l.Add(f);
                    }
                r = l.ToArray();
                fieldCache[type] = r;
                return r;
            }
        }
        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral) return false;
            if (!f.IsPublic)
            {
                bool attr = false;
                foreach (CustomAttributeData a in f.CustomAttributes) if (a.AttributeType.Name == "SerializeField") attr = true;
                if (!attr) return false;
            }
            return SerializableType(f.FieldType, 0);
        }
        static bool SerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == engine && t.IsValueType) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && depth == 0 && SerializableType(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && SerializableType(t.GetGenericArguments()[0], 1);
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return Ser(t) || t.Assembly == engine && !t.IsValueType;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            bool engineObj = src.GetType().Assembly == engine;
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                bool engineField = f.DeclaringType.Assembly == engine;
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, engineField, 0));
            }
        }
        static object Copy(object v, Type type, Dictionary<Object, Object> map, bool engineField, int depth)
        {
            if (v == null)
            {
                if (engineField || depth > 6) return null;
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
                if (!typeof(Object).IsAssignableFrom(type) && type.IsClass && Ser(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    return Activator.CreateInstance(type);
                return null;
            }
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType && vt.Assembly == engine) return v;
            if (v is Array a)
            {
                Type et = vt.GetElementType();
                Array r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), et, map, engineField, depth + 1), i);
                return r;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                var r = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) r.Add(Copy(e, et, map, engineField, depth + 1));
                return r;
            }
            if (engineField && !vt.IsValueType && vt.Assembly != engine)
            {
                Type def = vt.IsGenericType ? vt.GetGenericTypeDefinition() : null;
                return def == typeof(Dictionary<,>) || def == typeof(HashSet<>) ? Activator.CreateInstance(vt, v) : v;
            }
            if (depth > 6 || !Ser(vt) && vt.Assembly != engine) return engineField ? v : null;
            if (v is Delegate || !vt.IsValueType && !SerializableType(vt, 0)) return v;
            object copy = vt.IsValueType ? v : CreatePlain(vt);
            if (copy == null) return v;
            foreach (FieldInfo f in Fields(vt)) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, map, engineField || f.DeclaringType.Assembly == engine, depth + 1));
            return copy;
        }
        static bool Ser(Type t) => t.IsDefined(typeof(SerializableAttribute), false);
        static object CreatePlain(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }
}
