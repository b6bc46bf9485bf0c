/*
 * Makes generic serializer code exist in ahead-of-time builds. The static constructor creates one
 * Sirenix formatter or serializer instance closed over each concrete type the project serializes,
 * so the compiler has to generate those generic instantiations. The created objects are thrown
 * away at once; only their presence in compiled code matters. Each collection or array type gets
 * the same group: the type itself, its dedicated formatter, a ReflectionFormatter and a
 * ComplexTypeSerializer. Any further serialized type of this kind needs a matching group added
 * here in the same shape.
 */
namespace Sirenix.Serialization.AOTGenerated
{
	/// <summary>
	/// Preserve stops Unity's managed code stripping from removing this class and its static
	/// constructor.
	/// </summary>
	[UnityEngine.Scripting.Preserve]
	internal static class PreventCodeStrippingViaReferences
	{
		/// <summary>
		/// Generic code is generated for instantiations that appear in compiled method bodies, so
		/// this constructor only has to be built into the player, not run.
		/// </summary>
		static PreventCodeStrippingViaReferences()
		{
			// Enum types each need only an EnumSerializer, with no collection wrapper.
			new EnumSerializer<global::FurnitureClass>();
			new EnumSerializer<global::FurnitureType>();
			// Two-dimensional arrays use MultiDimensionalArrayFormatter, whose first argument is
			// the array type and second its element type, here bool[,] and bool.
			new MultiDimensionalArrayFormatter<bool[,], bool>();
			new ReflectionFormatter<bool[,]>();
			new ComplexTypeSerializer<bool[,]>();
			// Dictionaries keyed by FurnitureClass, with one group per value type:
			// DesignHomeFurniture, DesignHomeNodeButton and Sprite.
			new System.Collections.Generic.Dictionary<global::FurnitureClass, global::DesignHomeFurniture>();
			new DictionaryFormatter<global::FurnitureClass, global::DesignHomeFurniture>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<global::FurnitureClass, global::DesignHomeFurniture>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<global::FurnitureClass, global::DesignHomeFurniture>>();
			new System.Collections.Generic.Dictionary<global::FurnitureClass, global::DesignHomeNodeButton>();
			new DictionaryFormatter<global::FurnitureClass, global::DesignHomeNodeButton>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<global::FurnitureClass, global::DesignHomeNodeButton>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<global::FurnitureClass, global::DesignHomeNodeButton>>();
			new System.Collections.Generic.Dictionary<global::FurnitureClass, UnityEngine.Sprite>();
			new DictionaryFormatter<global::FurnitureClass, UnityEngine.Sprite>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<global::FurnitureClass, UnityEngine.Sprite>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<global::FurnitureClass, UnityEngine.Sprite>>();
			// Dictionaries keyed by int, with one group each for CrapsBetPoint, GameObject,
			// Material, Sprite arrays and single Sprites.
			new System.Collections.Generic.Dictionary<int, global::CrapsBetPoint>();
			new DictionaryFormatter<int, global::CrapsBetPoint>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<int, global::CrapsBetPoint>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<int, global::CrapsBetPoint>>();
			new System.Collections.Generic.Dictionary<int, UnityEngine.GameObject>();
			new DictionaryFormatter<int, UnityEngine.GameObject>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<int, UnityEngine.GameObject>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<int, UnityEngine.GameObject>>();
			new System.Collections.Generic.Dictionary<int, UnityEngine.Material>();
			new DictionaryFormatter<int, UnityEngine.Material>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<int, UnityEngine.Material>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<int, UnityEngine.Material>>();
			new System.Collections.Generic.Dictionary<int, UnityEngine.Sprite[]>();
			new DictionaryFormatter<int, UnityEngine.Sprite[]>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<int, UnityEngine.Sprite[]>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<int, UnityEngine.Sprite[]>>();
			new System.Collections.Generic.Dictionary<int, UnityEngine.Sprite>();
			new DictionaryFormatter<int, UnityEngine.Sprite>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<int, UnityEngine.Sprite>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<int, UnityEngine.Sprite>>();
			// Object references work as keys too, here MonoBehaviour mapped to float.
			new System.Collections.Generic.Dictionary<UnityEngine.MonoBehaviour, float>();
			new DictionaryFormatter<UnityEngine.MonoBehaviour, float>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<UnityEngine.MonoBehaviour, float>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<UnityEngine.MonoBehaviour, float>>();
			// Groups for types from the Odin Inspector demos namespace, followed by string-keyed
			// dictionaries with list and string values.
			new System.Collections.Generic.Dictionary<Sirenix.OdinInspector.Demos.MyEnum, Sirenix.OdinInspector.Demos.DictionaryExamples.MyCustomType>();
			new DictionaryFormatter<Sirenix.OdinInspector.Demos.MyEnum, Sirenix.OdinInspector.Demos.DictionaryExamples.MyCustomType>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<Sirenix.OdinInspector.Demos.MyEnum, Sirenix.OdinInspector.Demos.DictionaryExamples.MyCustomType>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<Sirenix.OdinInspector.Demos.MyEnum, Sirenix.OdinInspector.Demos.DictionaryExamples.MyCustomType>>();
			new System.Collections.Generic.Dictionary<string, Sirenix.OdinInspector.Demos.ISomeInterface>();
			new DictionaryFormatter<string, Sirenix.OdinInspector.Demos.ISomeInterface>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<string, Sirenix.OdinInspector.Demos.ISomeInterface>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<string, Sirenix.OdinInspector.Demos.ISomeInterface>>();
			new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>();
			new DictionaryFormatter<string, System.Collections.Generic.List<int>>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>>();
			// Plain string-to-string dictionaries get the same four entries as the others.
			new System.Collections.Generic.Dictionary<string, string>();
			new DictionaryFormatter<string, string>();
			new ReflectionFormatter<System.Collections.Generic.Dictionary<string, string>>();
			new ComplexTypeSerializer<System.Collections.Generic.Dictionary<string, string>>();
			// GameObject appears both as a two-dimensional array and, through ArrayFormatter
			// closed over the element type, as a one-dimensional array.
			new MultiDimensionalArrayFormatter<UnityEngine.GameObject[,], UnityEngine.GameObject>();
			new ReflectionFormatter<UnityEngine.GameObject[,]>();
			new ComplexTypeSerializer<UnityEngine.GameObject[,]>();
			new ArrayFormatter<UnityEngine.GameObject>();
			new ReflectionFormatter<UnityEngine.GameObject[]>();
			new ComplexTypeSerializer<UnityEngine.GameObject[]>();
			// InfoMessageType[,] and int[,] follow the same three-line pattern as bool[,] above.
			new MultiDimensionalArrayFormatter<Sirenix.OdinInspector.InfoMessageType[,], Sirenix.OdinInspector.InfoMessageType>();
			new ReflectionFormatter<Sirenix.OdinInspector.InfoMessageType[,]>();
			new ComplexTypeSerializer<Sirenix.OdinInspector.InfoMessageType[,]>();
			new MultiDimensionalArrayFormatter<int[,], int>();
			new ReflectionFormatter<int[,]>();
			new ComplexTypeSerializer<int[,]>();
			// Lists use ListFormatter closed over the element type, paired with serializers for
			// the full List type.
			new System.Collections.Generic.List<Sirenix.OdinInspector.Demos.A>();
			new ListFormatter<Sirenix.OdinInspector.Demos.A>();
			new ReflectionFormatter<System.Collections.Generic.List<Sirenix.OdinInspector.Demos.A>>();
			new ComplexTypeSerializer<System.Collections.Generic.List<Sirenix.OdinInspector.Demos.A>>();
			new System.Collections.Generic.List<string>();
			new ListFormatter<string>();
			new ReflectionFormatter<System.Collections.Generic.List<string>>();
			new ComplexTypeSerializer<System.Collections.Generic.List<string>>();
			UnityEngine.Quaternion quaternionValue = default(UnityEngine.Quaternion);
			// Quaternion and Vector3 are single structs, so each gets its own dedicated formatter
			// instead of a collection formatter.
			new QuaternionFormatter();
			new ReflectionFormatter<UnityEngine.Quaternion>();
			new ComplexTypeSerializer<UnityEngine.Quaternion>();
			UnityEngine.Vector3 vectorValue = default(UnityEngine.Vector3);
			new Vector3Formatter();
			new ReflectionFormatter<UnityEngine.Vector3>();
			new ComplexTypeSerializer<UnityEngine.Vector3>();
			global::FurnitureClass furnitureValue = global::FurnitureClass.Painting;
		}
	}
}
