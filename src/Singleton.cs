/// <summary>
/// One instance of T, made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance => instance ??= new T();
}

/// <summary>
/// The same instance as Singleton&lt;T&gt;, under the other name the pages use.
/// </summary>
public class Singletion<T> : Singleton<T> where T : class, new()
{
}
