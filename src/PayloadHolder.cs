/*
 * Wraps one value of type T as protobuf field 1 and exposes it untyped through Value. Setting
 * Value casts the object to T.
 */
using ProtoBuf;

[ProtoContract]
public sealed class PayloadHolder<T> : DynamicValue
{

    private T sp;

    [ProtoMember(1)]
    public T Payload
    {
        get { return sp; }
        set { sp = value; }
    }


    public override object Value { get { return Payload; } set { Payload = (T)value; } }
}
