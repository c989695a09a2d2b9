using System;

namespace LitJson
{
    /// <summary>
    /// The object-typed forms are internal. The generic forms are the public way to register typed
    /// conversions.
    /// </summary>
    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
    internal delegate object ImporterFunc (object input);
    public delegate TValue ImporterFunc<TJson,TValue> (TJson input);

	/// <summary>
	/// Used to create an Object that does not implement IJsonWrapper. The "object" 
	/// does not have to be new, it can be an existing object (this is needed inorder 
	/// to allow data conversions using ExporterFunc/ImportFunc mappings). The object 
	/// cannot be null, and cannot be a primitive type. The object needs to be 
	/// inheritable.
	/// </summary>
    public delegate IJsonWrapper WrapperFactory ();

	/// <summary>
	/// Used to provide Metadata about a property, this property can be a field or 
	/// setter function, since under C# these are the same thing. The IsField 
	/// Determines the type.
	/// </summary>
	/// <remarks>
	/// This is a struct for memory optimization.
	/// </remarks>
    internal struct PropertyMetadata
    {
        /// <summary>
        /// Holds a FieldInfo when IsField is true, otherwise a PropertyInfo.
        /// </summary>
        public System.Reflection.MemberInfo Info;
        public bool IsField;
        /// <summary>
        /// This is the member's declared type. Because this is a struct, changing a copy does not
        /// change the stored entry.
        /// </summary>
        public System.Type Type;
    }
}
