using ProtoBuf;
using System;

/* This is only to disable Unity warnings */
#pragma warning disable 169

[ProtoContract]
internal class PayloadItem
{
    [ProtoMember(1)]
    public string Name;

    /// <summary>
    /// Holds the value wrapped so entries with different value types share one field.
    /// </summary>
    [ProtoMember(2)]
    public DynamicValue Node { get; set; }

}

[ProtoContract]
internal class PayloadSet
{
    [ProtoMember(1)]
    public PayloadItem[] Items { get; set; }

    // The name of the incoming script message on the client side
    public static string IncomingMessageName
    {
        get { return "Client.IncomingScriptClientMessage"; }
    }
}

// Wraps values of different types so they can be serialized in the same field
// The wire names the holder of each value type that CreateDynamic makes by its type code.
[ProtoContract]
[ProtoInclude(1, typeof(PayloadHolder<int>))]
[ProtoInclude(2, typeof(PayloadHolder<ulong>))]
[ProtoInclude(3, typeof(PayloadHolder<float>))]
[ProtoInclude(4, typeof(PayloadHolder<bool>))]
[ProtoInclude(5, typeof(PayloadHolder<string>))]
[ProtoInclude(6, typeof(PayloadHolder<double>))]
public abstract class DynamicValue
{
    public abstract object Value { get; set; }

    public static PayloadHolder<T> Create<T>(T value)
    {
        var streamBuffer = new PayloadHolder<T>();
        streamBuffer.Payload = value;
        return streamBuffer;
    }

    public static DynamicValue CreateDynamic(object value)
    {
        // A null value throws here, since GetType needs an instance.
        var type = value.GetType();
        switch (Type.GetTypeCode(value.GetType()))
        {
            // Common primitives take the generic path directly and skip reflection; enums report
            // their underlying type code and land here too.
            case TypeCode.Int32:
                return Create((int)value);
            case TypeCode.UInt64:
                return Create((ulong)value);
            case TypeCode.Single:
                return Create((float)value);
            case TypeCode.Boolean:
                return Create((bool)value);
            case TypeCode.String:
                return Create((string)value);
            case TypeCode.Double:
                return Create((double)value);

            default:
                // Other types build PayloadHolder<T> by reflection for the runtime type, so the
                // holder matches the value's actual type and not a declared base.
                var typed = (DynamicValue)Activator.CreateInstance(typeof(PayloadHolder<>).MakeGenericType(type));
                typed.Value = value;
                return typed;
        }
    }
}
