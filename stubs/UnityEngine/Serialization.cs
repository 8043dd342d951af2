// Stand-in for the Unity engine (UnityEngine): the engine's serialization as far as Instantiate and Resources need it.
// Instantiate copies an object tree with its serialized field values (game scripts: public or [SerializeField] fields
// of serializable types; the stand-ins' own components: every field not marked [NonSerialized]), pointing references
// inside the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate clones in two passes. CloneTree first rebuilds the GameObject tree with new,
	/// empty components and records every original-to-copy pair in map. Each component's serialized
	/// fields are then filled through Serializer.Copy, which swaps any Object found in map for its
	/// copy, so references inside the tree point at the clones while references outside it stay
	/// shared. Fields caches its list per type, and the clones are registered with Engine before
	/// their activity is applied.
	/// </summary>
	static class Serializer
	{
		static readonly Assembly stubs = typeof(Serializer).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		internal static bool IsStub(Type t) { return t.Assembly == stubs; }

		/// <summary>The fields Unity would serialize for this type, base classes included.</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] found;
			if (cache.TryGetValue(type, out found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) && !IsStub(t)) continue;
					if (IsStub(t) ? true : ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)))
						list.Add(f);
				}
			found = list.ToArray();
			cache[type] = found;
			return found;
		}

		internal static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (IsStub(t) && t.IsValueType) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && !t.FullName.StartsWith("System.");
		}

		/// <summary>As Unity does for a new script: serialized arrays and lists are empty, not null; serialized plain classes exist.</summary>
		internal static void FillDefaults(object o)
		{
			if (IsStub(o.GetType())) return;
			foreach (FieldInfo f in Fields(o.GetType()))
				if (f.GetValue(o) == null) f.SetValue(o, DefaultOf(f.FieldType, 0));
		}
		static object DefaultOf(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			// Nested plain classes are created only down to depth 5 (six levels) and left null
			// below that, where Unity's serializer stops at ten levels.
			if (typeof(Object).IsAssignableFrom(t) || t.IsValueType || depth > 5) return null;
			object o = New(t);
			foreach (FieldInfo f in Fields(t)) if (f.GetValue(o) == null) f.SetValue(o, DefaultOf(f.FieldType, depth + 1));
			return o;
		}
		internal static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>A copy of a serialized value; Objects found in map are replaced by their copies.</summary>
		internal static object Copy(object v, Type declared, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			var o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (t.IsArray)
			{
				var src = (Array)v;
				Array a = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) a.SetValue(Copy(src.GetValue(i), t.GetElementType(), map), i);
				return a;
			}
			if (v is IList && t.IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(Copy(e, t.GetGenericArguments()[0], map));
				return list;
			}
			if (!IsSerializable(t) && !t.IsValueType) return IsStub(t) ? v : null;
			object c = t.IsValueType ? v : New(t);
			if (t.IsValueType && !IsStub(t) && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			foreach (FieldInfo f in Fields(t)) f.SetValue(c, Copy(f.GetValue(v), f.FieldType, map));
			return c;
		}
	}

	static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject;
			var comp = original as Component;
			if (go == null && comp == null)
			{
				var copy = (Object)Serializer.New(original.GetType());
				foreach (FieldInfo f in Serializer.Fields(original.GetType())) f.SetValue(copy, f.GetValue(original));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (var pair in map)
			{
				var c = pair.Key as Component;
				if (c == null || c is Transform) continue;
				foreach (FieldInfo f in Serializer.Fields(c.GetType()))
					f.SetValue(pair.Value, Serializer.Copy(f.GetValue(c), f.FieldType, map));
				if (c is Behaviour) ((Behaviour)pair.Value).enabledSelf = ((Behaviour)c).enabledSelf;
			}
			foreach (Transform t in clone.transform.GetComponentsInChildren<Transform>(true)) Engine.Register(t.gameObject);
			Engine.ApplyActivity(clone.transform.GetComponentsInChildren<Transform>(true).SelectMany(t => t.gameObject.components)
				.Select(c => new KeyValuePair<Component, bool>(c, false)).ToList());
			return go != null ? (Object)clone : map[comp];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true);
			go.layer = src.layer;
			go.tag = src.tag;
			if (!src.activeSelf) go.SetActive(false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Serializer.New(c.GetType());
				copy.Attach(go);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.destroyed) continue;
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}
	}
}
