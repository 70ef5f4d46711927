namespace Velnelin.Core {
  /// <summary>
  /// Performes casting of an object to a specified type.
  /// </summary>
  public struct cast {
    /// <summary>
    /// Performes casting of an object to a specified type.
    /// </summary>
    /// <typeparam name="T">The type to cast to.</typeparam>
    /// <param name="o">The object to be cast.</param>
    /// <returns>The cast object.</returns>
    public static T to<T>(object o) where T : class {
      // Plain cast: a mismatched type throws InvalidCastException and null passes through as null.
      return (T) o;
    }
  }
}
