using System;

namespace EasyDrive.Service.Annotations
{
    /// <summary>
    /// Indicates that the value of the marked element could be <c>null</c> sometimes,
    /// so the check for <c>null</c> is necessary before its usage.
    /// </summary>
    /// <example><code>
    /// [CanBeNull] public object Test() { return null; }
    /// public void UseTest() {
    ///   var p = Test();
    ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
      AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class CanBeNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the value of the marked element could never be <c>null</c>.
    /// <example><code>
    /// [NotNull] public object Foo() {
    ///   return null; // Warning: Possible 'null' assignment
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
      AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class NotNullAttribute : Attribute { }

    /// <summary>
    /// Can be appplied to symbols of types derived from IEnumerable as well as to symbols of Task
    /// and Lazy classes to indicate that neither the items of the collection
    /// nor the result of Task or Lazy could be <c>null</c>.
    /// Could be applied to the type of property,
    /// to the field or to the return type of a method.
    /// <example><code>
    /// [NotNull, ItemNotNull]
    /// public IEnumerable&lt;string> Bar() {
    ///   yield return null; // Warning: Possible 'null' assignment
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
      AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class ItemNotNullAttribute : Attribute { }

    /// <summary>
    /// Can be appplied to symbols of types derived from IEnumerable as well as to symbols of Task
    /// and Lazy classes to indicate that the value of a collection item, of the Task.Result property
    /// or of the Lazy.Value property could be <c>null</c>.
    /// Could be applied to the type of property,
    /// to the field or to the return type of a method.
    /// <example><code>
    /// [NotNull] public IEnumerable&lt;string> Bar() {
    ///   return new[] { "a", null, "b" };
    /// }
    /// [ItemNotNull]
    /// public IEnumerable&lt;string> Foo() {
    ///   return ...
    /// }
    /// // Warning: Possible System.NullReferenceException
    /// foreach (var s in Bar()) {...}
    /// // No warnings
    /// foreach (var s in Foo()) {
    ///   if (s != null) {...}
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
      AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class ItemCanBeNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked method builds string by format pattern and (optional) arguments.
    /// Parameter, which contains format string, should be given in constructor.
    /// The format string should be in <see cref="string.Format(IFormatProvider,string,object[])"/>-like form.
    /// <example><code>
    /// [StringFormatMethodAttribute("message")]
    /// public void ShowError(string message, params object[] args) { /* do something */ }
    /// public void Foo() {
    ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method |
      AttributeTargets.Property | AttributeTargets.Delegate)]
    public sealed class StringFormatMethodAttribute : Attribute {
      /// <summary>
      /// formatParameterName must equal the name of the method's format-string parameter, which is
      /// "message" in the example above. Renaming that parameter without updating this string
      /// breaks the check.
      /// </summary>
      public StringFormatMethodAttribute(string formatParameterName) {
        FormatParameterName = formatParameterName;
      }

      /// <summary>
      /// The private setter means the name is fixed once the attribute is constructed. These
      /// attributes have no runtime behaviour and only guide static analysis.
      /// </summary>
      public string FormatParameterName { get; private set; }
    }
}
