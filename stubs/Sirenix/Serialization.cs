// Stand-in for the Odin serializers and formatters (Sirenix.Serialization) that the game's AOT
// reference list (src/Sirenix/Serialization/AOTGenerated) constructs to keep them from being stripped.
// Nothing serializes through them here, so they are empty.
namespace Sirenix.Serialization
{
    public class EnumSerializer<T> { }

    public class ComplexTypeSerializer<T> { }

    public class ReflectionFormatter<T> { }

    public class ArrayFormatter<T> { }

    public class ListFormatter<T> { }

    public class DictionaryFormatter<TKey, TValue> { }

    public class MultiDimensionalArrayFormatter<TArray, TElement> { }

    public class QuaternionFormatter { }

    public class Vector3Formatter { }
}
