/*
 * Members are numbered 0 to 4 implicitly, in declaration order.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
